/*
 * Checks the drawing layer of the geometry library against hand-worked numbers: a viewer's merged
 * world box and zoom to fit, hit testing at a point, an arc's box under a translation, GDI
 * painting into bitmaps, and key handling for mouse-key interactions. Each test builds its own
 * objects and shares no state with the others. The GDI test paints on white bitmaps and reads
 * pixels back, so any other checked color can only come from what was drawn.
 */
using System.Drawing;
using System.Windows.Forms;
using BelleRex.Geometry;
using BelleRex.Geometry.Controls;
using BelleRex.Geometry.Curve;
using BelleRex.Geometry.Draw;
using BelleRex.Geometry.Math;
using BelleRex.Geometry.Surface;
using Xunit;

namespace Tests.Geometry
{
  public class DrawTests
  {
    /// <summary>
    /// A closed rectangle outline of five points, the last repeating the first, with corners (x0,
    /// y0) and (x1, y1).
    /// </summary>
    static PolyCurve2d Rect (double x0, double y0, double x1, double y1) =>
      new PolyCurve2d (new[] { new Point3d (x0, y0), new Point3d (x1, y0), new Point3d (x1, y1), new Point3d (x0, y1), new Point3d (x0, y0) });

    [Fact]
    public void ViewerMergesWorldBoxAndZoomAllFitsIt ()
    {
      var viewer = new Viewer ();
      viewer.Camera.Viewport = new Viewport (800, 600);
      viewer.AddDrawable (new GeometryDrawable (new Line2d (new Point3d (0, 0), new Point3d (90, 0))));
      viewer.AddDrawable (new GeometryDrawable (new Line2d (new Point3d (10, 90), new Point3d (10, 30))));

      // The first line spans X 0..90 at Y 0 and the second spans Y 30..90 at X 10, so the merged
      // box runs 0..90 both ways.
      Assert.Equal (90, viewer.WorldBoundingBox.SizeX, 9);
      Assert.Equal (90, viewer.WorldBoundingBox.SizeY, 9);
      viewer.ZoomAll ();
      // Height is the tighter side, 600/90 ≈ 6.67 against 800/90 ≈ 8.89; the expected 6 maps 90
      // units to 540 pixels, less than 600, and the position is the box centre (45, 45).
      Assert.Equal (6, viewer.Camera.ScaleFactor, 9);
      Assert.Equal (45, viewer.Camera.Position.X, 9);
      Assert.Equal (45, viewer.Camera.Position.Y, 9);

      // The camera position maps to the origin of the view.
      Point3d centre = viewer.Camera.GetModelViewMatrix () * viewer.Camera.Position;
      Assert.Equal (0, centre.X, 9);
      Assert.Equal (0, centre.Y, 9);
      Assert.Equal (0, centre.Z, 9);
    }

    [Fact]
    public void HitTestFindsOnlyTheDrawableUnderThePoint ()
    {
      var near = new GeometryDrawable (new Line2d (new Point3d (0, 0), new Point3d (10, 10)));
      var far = new GeometryDrawable (new Line2d (new Point3d (50, 50), new Point3d (60, 60)));
      var hit = new HitTest (new Point3d (5, 4));

      // (5, 4) is |5 − 4|/√2 ≈ 0.71 units from the line through (0, 0) and (10, 10), and over 60
      // units from the other line, which starts at (50, 50).
      Assert.True (((HitResult) hit.Execute (near)).Hit);
      Assert.False (((HitResult) hit.Execute (far)).Hit);
    }

    [Fact]
    public void BoundingBoxCollectorGivesTheBoxOfAnArcUnderTheTransform ()
    {
      // Quarter circle of radius 10 about the origin, from 0 to 90 degrees, moved by (100, 0).
      var arc = new Arc2d (new Point3d (10, 0), new Point3d (0, 10), new Point3d (0, 0), false);
      // From 0 to 90 degrees the arc's extremes are its end points (10, 0) and (0, 10), so its box
      // is 0..10 each way; the translation moves X to 100..110.
      BoundingBox3d box = new GeometryDrawable (arc).GetBoundingBox (Matrix3d.Translate (100, 0, 0));

      Assert.Equal (100, box.LowerLeftCorner.X, 6);
      Assert.Equal (0, box.LowerLeftCorner.Y, 6);
      Assert.Equal (110, box.UpperRightCorner.X, 6);
      Assert.Equal (10, box.UpperRightCorner.Y, 6);
    }

    [Fact]
    public void GdiDrawerPaintsALineAndAFaceWithAHoleIntoABitmap ()
    {
      using (var bmp = new Bitmap (100, 50))
      using (Graphics g = Graphics.FromImage (bmp))
      {
        g.Clear (Color.White);
        var drawer = new GDIDrawer (new GDISurface ());
        drawer.Graphics = g;
        drawer.DrawState.LineColor = Color.Red;
        drawer.DrawState.LineThickness = 3;
        drawer.DrawLine (new Line2d (new Point3d (10, 20), new Point3d (90, 20)));

        // The 3-pixel line runs along row 20 from column 10 to 90: column 50 lies on it, row 35 is
        // 15 rows away and column 5 is left of its start.
        Assert.Equal (Color.Red.ToArgb (), bmp.GetPixel (50, 20).ToArgb ());
        Assert.Equal (Color.White.ToArgb (), bmp.GetPixel (50, 35).ToArgb ());
        Assert.Equal (Color.White.ToArgb (), bmp.GetPixel (5, 20).ToArgb ());

        drawer.DrawState.DrawStyle = DrawStyle.Fill;
        drawer.DrawState.FillColor = Color.Blue;
        // Outer rectangle 5..45 by 25..49 with a hole 20..30 by 30..40: (10, 35) is inside the
        // outer ring only and gets filled, while (25, 35) is in the hole and stays white.
        drawer.DrawFace (new Face2d (Rect (5, 25, 45, 49), Rect (20, 30, 30, 40)));
        Assert.Equal (Color.Blue.ToArgb (), bmp.GetPixel (10, 35).ToArgb ());
        Assert.Equal (Color.White.ToArgb (), bmp.GetPixel (25, 35).ToArgb ());

        // The text box covers the text drawn with Y up: middle is centred on pos, top hangs below it.
        Font font = SystemFonts.DefaultFont;
        float h = g.MeasureString ("HHHH", font).Height;
        BoundingBox3d middle = drawer.TextBoundingBox ("HHHH", font, Point3d.Origin, new Vector3d (1, 0), TextAlign.Left, TextAlignV.Middle);
        Assert.Equal (-h / 2, middle.LowerLeftCorner.Y, 3);
        Assert.Equal (h / 2, middle.UpperRightCorner.Y, 3);
        BoundingBox3d top = drawer.TextBoundingBox ("HHHH", font, Point3d.Origin, new Vector3d (1, 0), TextAlign.Left, TextAlignV.Top);
        Assert.Equal (-h, top.LowerLeftCorner.Y, 3);
        Assert.Equal (0, top.UpperRightCorner.Y, 3);
      }

      // A repaint of part of the surface still draws a line inside that part.
      var surface = new GDISurface { BackColor = Color.White, CoordinateAxis = false, CoordinateGrid = false };
      surface.Resize (new Size (100, 100));
      var line = new GeometryDrawable (new Line2d (new Point3d (-40, 40), new Point3d (-10, 40)));
      line.DrawState.LineColor = Color.Red;
      line.DrawState.LineThickness = 3;
      surface.Viewer.AddDrawable (line);
      using (var bmp = new Bitmap (100, 100))
      using (Graphics g = Graphics.FromImage (bmp))
      {
        // Only the top-left 50 by 50 corner is repainted; a view centred on the origin at one
        // pixel per unit with Y up puts the line (−40, 40)..(−10, 40) on row 10, columns 10..40,
        // inside it.
        surface.Paint (g, new Rectangle (0, 0, 50, 50));
        Assert.Equal (Color.Red.ToArgb (), bmp.GetPixel (25, 10).ToArgb ());
      }
    }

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
