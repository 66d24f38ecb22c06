// Stand-in for the native ActiveX 3D player control (NorvaNoClass), which cannot be created here:
// there is no COM to load it. This plain managed player plays the part of the control and the
// runtime for the event plumbing only: it is a connection point container with one connection
// point for _NorvaNoEvents, which keeps the sinks advised on it and calls each of them when the
// player raises an event. It answers no INorvaNo/INorvaNo2 calls; the native control serves those.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace NorvaNo
{
  /// <summary>A player that raises the control's events on the sinks advised on it.</summary>
  public sealed class StandInPlayer : IConnectionPointContainer
  {
    /// <summary>CONNECT_E_NOCONNECTION: no connection point or connection of that id.</summary>
    internal const int CONNECT_E_NOCONNECTION = unchecked((int)0x80040200);

    private readonly StandInConnectionPoint events;

    public StandInPlayer()
    {
      events = new StandInConnectionPoint(this, typeof(_NorvaNoEvents).GUID);
    }

    public void FindConnectionPoint(ref Guid riid, out IConnectionPoint ppCP)
    {
      if (riid != typeof(_NorvaNoEvents).GUID)
        throw new COMException("The player has no connection point for " + riid, CONNECT_E_NOCONNECTION);
      ppCP = events;
    }

    public void EnumConnectionPoints(out IEnumConnectionPoints ppEnum)
    {
      throw new NotImplementedException();
    }

    public void RaiseObjectLoaded()
    {
      foreach (_NorvaNoEvents sink in events.Sinks())
        sink.ObjectLoaded();
    }

    /// <summary>Each sink gets the value the one before it left; the last one's comes back.</summary>
    public void RaiseClick(ref int SubAnimIndex)
    {
      foreach (_NorvaNoEvents sink in events.Sinks())
        sink.Click(ref SubAnimIndex);
    }

    public void RaiseSubObjectPicked(int Index, string LocalName, string DatabaseName, ref string DisplayName)
    {
      foreach (_NorvaNoEvents sink in events.Sinks())
        sink.SubObjectPicked(Index, LocalName, DatabaseName, ref DisplayName);
    }
  }

  /// <summary>One connection point: the advised sinks by cookie, cookies 1, 2, ... in advise order.</summary>
  internal sealed class StandInConnectionPoint : IConnectionPoint
  {
    private readonly IConnectionPointContainer container;
    private readonly Guid iid;
    private readonly SortedDictionary<int, _NorvaNoEvents> sinks = new SortedDictionary<int, _NorvaNoEvents>();
    private int lastCookie;

    internal StandInConnectionPoint(IConnectionPointContainer container, Guid iid)
    {
      this.container = container;
      this.iid = iid;
    }

    /// <summary>The sinks advised now, in advise order; a sink may unadvise while they are called.</summary>
    internal List<_NorvaNoEvents> Sinks()
    {
      return new List<_NorvaNoEvents>(sinks.Values);
    }

    public void GetConnectionInterface(out Guid pIID)
    {
      pIID = iid;
    }

    public void GetConnectionPointContainer(out IConnectionPointContainer ppCPC)
    {
      ppCPC = container;
    }

    public void Advise(object pUnkSink, out int pdwCookie)
    {
      sinks.Add(++lastCookie, (_NorvaNoEvents)pUnkSink);
      pdwCookie = lastCookie;
    }

    public void Unadvise(int dwCookie)
    {
      if (!sinks.Remove(dwCookie))
        throw new COMException("No connection has cookie " + dwCookie, StandInPlayer.CONNECT_E_NOCONNECTION);
    }

    public void EnumConnections(out IEnumConnections ppEnum)
    {
      throw new NotImplementedException();
    }
  }
}
