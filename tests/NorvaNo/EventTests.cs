/*
 * Checks the COM event provider that the _NorvaNoEvents_Event interface names, driven by a player
 * object whose Raise methods fire the events. Events builds that provider over the player. Each
 * test then adds or removes handlers and raises events, checking the arguments passed, ref values
 * written back, that removing one handler spares another, that events reach only their own
 * handlers, and that disposing disconnects the provider.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using NorvaNo;
using Xunit;

namespace Tests.NorvaNo
{
  public class EventTests
  {
    // The event provider built on the player as the runtime builds it for an RCW.
    static _NorvaNoEvents_Event Events (StandInPlayer player)
    {
      // The interface's ComEventInterfaceAttribute names the provider type, whose constructor
      // takes the event source. The binding flags let CreateInstance reach that constructor
      // whether or not it is public.
      var info = (ComEventInterfaceAttribute)Attribute.GetCustomAttribute (typeof (_NorvaNoEvents_Event), typeof (ComEventInterfaceAttribute));
      return (_NorvaNoEvents_Event)Activator.CreateInstance (info.EventProvider,
        BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { player }, null);
    }

    [Fact]
    public void RaisedEventReachesItsHandlerWithItsArguments ()
    {
      var player = new StandInPlayer ();
      string got = null;
      Events (player).add_SubObjectPicked ((int Index, string LocalName, string DatabaseName, ref string DisplayName) =>
        got = Index + " " + LocalName + " " + DatabaseName + " " + DisplayName);

      string display = "wheel";
      player.RaiseSubObjectPicked (3, "wheel_fl", "car.db", ref display);

      // All four arguments arrive in order, the ref one included.
      Assert.Equal ("3 wheel_fl car.db wheel", got);
    }

    [Fact]
    public void RefValueSetByTheHandlerReturnsToThePlayer ()
    {
      var player = new StandInPlayer ();
      Events (player).add_Click ((ref int SubAnimIndex) => SubAnimIndex = SubAnimIndex * 10);

      int index = 2;
      player.RaiseClick (ref index);

      // The handler writes 2 * 10 into the ref argument, and the caller sees 20 after raising.
      Assert.Equal (20, index);
    }

    [Fact]
    public void RemovingOneOfTwoHandlersLeavesTheOtherConnected ()
    {
      var player = new StandInPlayer ();
      var events = Events (player);
      string calls = "";
      _NorvaNoEvents_ClickEventHandler first = (ref int i) => calls += "first ";
      _NorvaNoEvents_ClickEventHandler second = (ref int i) => calls += "second ";
      events.add_Click (first);
      events.add_Click (second);

      events.remove_Click (first);
      int index = 0;
      player.RaiseClick (ref index);

      // Only the second handler runs once the first is removed.
      Assert.Equal ("second ", calls);
    }

    [Fact]
    public void EventWithoutHandlerIsNotDeliveredElsewhere ()
    {
      var player = new StandInPlayer ();
      var events = Events (player);
      int calls = 0;
      events.add_Click ((ref int i) => calls++);
      events.add_SubObjectPicked ((int Index, string LocalName, string DatabaseName, ref string DisplayName) => calls++);

      player.RaiseObjectLoaded ();

      // ObjectLoaded has no handler here, so neither of the other handlers is called.
      Assert.Equal (0, calls);
    }

    [Fact]
    public void DisposedProviderDeliversNoMoreEvents ()
    {
      var player = new StandInPlayer ();
      var events = Events (player);
      int calls = 0;
      events.add_Click ((ref int i) => calls++);
      events.add_ObjectLoaded (() => calls++);

      // Only a real COM object passes Marshal.ReleaseComObject; on the stand-in it throws after
      // every sink is unadvised.
      Assert.Throws<ArgumentException> (() => ((IDisposable)events).Dispose ());
      int index = 0;
      player.RaiseClick (ref index);
      player.RaiseObjectLoaded ();

      // Even though Dispose throws, no event reaches a handler afterwards.
      Assert.Equal (0, calls);
    }
  }
}
