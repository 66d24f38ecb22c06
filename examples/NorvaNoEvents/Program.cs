// Runs the player's event plumbing on the stand-in player: subscribes handlers through the
// interop's event provider, has the player raise its events and shows what reaches the handlers.
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using NorvaNo;

namespace NorvaNoEvents
{
  public static class Program
  {
    public static void Main()
    {
      var player = new StandInPlayer();

      // The runtime's part on an RCW: the event interface names its provider, which is built on
      // the object and takes the add_X/remove_X calls.
      var info = (ComEventInterfaceAttribute)Attribute.GetCustomAttribute(typeof(_NorvaNoEvents_Event), typeof(ComEventInterfaceAttribute));
      // The provider is constructed with the player as its single argument; NonPublic is in the
      // binding flags so that a constructor that is not public is found as well.
      var events = (_NorvaNoEvents_Event)Activator.CreateInstance(info.EventProvider,
        BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { player }, null);
      Console.WriteLine("provider: " + info.EventProvider.Name + " for " + info.SourceInterface.Name);

      events.add_ObjectLoaded(() => Console.WriteLine("  ObjectLoaded handler called"));
      _NorvaNoEvents_ClickEventHandler first = (ref int SubAnimIndex) =>
      {
        Console.WriteLine("  first Click handler: SubAnimIndex " + SubAnimIndex + ", sets it to " + (SubAnimIndex + 1));
        SubAnimIndex = SubAnimIndex + 1;
      };
      _NorvaNoEvents_ClickEventHandler second = (ref int SubAnimIndex) =>
      {
        Console.WriteLine("  second Click handler: SubAnimIndex " + SubAnimIndex + ", sets it to " + (SubAnimIndex * 10));
        SubAnimIndex = SubAnimIndex * 10;
      };
      // Both Click handlers take the index by ref, so whatever the first leaves is what the second
      // sees if they run in the order added.
      events.add_Click(first);
      events.add_Click(second);
      events.add_SubObjectPicked((int Index, string LocalName, string DatabaseName, ref string DisplayName) =>
      {
        Console.WriteLine("  SubObjectPicked handler: Index " + Index + ", LocalName " + LocalName + ", DatabaseName " + DatabaseName + ", DisplayName " + DisplayName);
        DisplayName = LocalName + " (" + DatabaseName + ")";
      });

      Console.WriteLine("player raises ObjectLoaded");
      player.RaiseObjectLoaded();

      int index = 2;
      Console.WriteLine("player raises Click with SubAnimIndex " + index);
      // With first and then second running, 2 becomes 3 and then 30, and that last value is what
      // index holds afterwards.
      player.RaiseClick(ref index);
      Console.WriteLine("player got SubAnimIndex " + index + " back");

      string display = "wheel";
      Console.WriteLine("player raises SubObjectPicked with DisplayName " + display);
      // The handler replaces DisplayName, so display comes back as "wheel_fl (car.db)" instead of
      // "wheel".
      player.RaiseSubObjectPicked(3, "wheel_fl", "car.db", ref display);
      Console.WriteLine("player got DisplayName " + display + " back");

      events.remove_Click(first);
      // Reset because the previous raise wrote its result into index; with only second left, 2
      // comes back as 20.
      index = 2;
      Console.WriteLine("first Click handler removed; player raises Click with SubAnimIndex " + index);
      player.RaiseClick(ref index);
      Console.WriteLine("player got SubAnimIndex " + index + " back");
    }
  }
}
