using System.Drawing;
using System.Windows.Forms;
using BelleRex.Geometry;
using BelleRex.Geometry.Controls;
using BelleRex.Geometry.Math;
using Xunit;

namespace Tests.Geometry
{
  public class DrawTests
  {
    [Fact]
    public void MouseKeyHandlerFiresOnItsKeyAndEscapeClearsPressedState ()
    {
      var handler = new MouseKeyHandler ();
      int fired = 0;
      handler.RegisterMouseKeyInteraction (new MouseKeyInteraction (Keys.Z,
        MouseKeyInteractionFireOn.PressedMouseKey, i => fired++, false));

      handler.HandleKeyDownEvent (new KeyEventArgs (Keys.A));
      Assert.Equal (0, fired);
      handler.HandleKeyDownEvent (new KeyEventArgs (Keys.Z));
      handler.HandleKeyDownEvent (new KeyEventArgs (Keys.Z));
      Assert.Equal (1, fired);
      // Z is still held, so only after Escape clears the pressed keys does it fire again.
      handler.HandleKeyDownEvent (new KeyEventArgs (Keys.Escape));
      handler.HandleKeyDownEvent (new KeyEventArgs (Keys.Z));
      Assert.Equal (2, fired);
    }
  }
}
