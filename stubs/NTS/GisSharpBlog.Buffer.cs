// Stand-in for GisSharpBlog.NetTopologySuite.Operation.Buffer of the old generic NetTopologySuite
// branch: generic wrappers over NetTopologySuite 2.6.0's BufferSubgraph and SubgraphDepthLocater,
// which the package keeps internal and so are created and called through reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GeoAPI.Coordinates;
using GisSharpBlog.NetTopologySuite.GeometriesGraph;
using NG = global::NetTopologySuite.Geometries;
using NGG = global::NetTopologySuite.GeometriesGraph;

namespace GisSharpBlog.NetTopologySuite.Operation.Buffer
{
  /// <summary>A connected part of the graph; subgraphs order by the X of their rightmost coordinate.</summary>
  public class BufferSubgraph<TCoordinate> : IComparable<BufferSubgraph<TCoordinate>>
    where TCoordinate : ICoordinate<TCoordinate>
  {
    internal static readonly Type NtsType = typeof(NG.Geometry).Assembly.GetType("NetTopologySuite.Operation.Buffer.BufferSubgraph");
    private ICoordinateFactory<TCoordinate> _Factory;

    internal object Nts { get; } = Activator.CreateInstance(NtsType);

    internal static object Invoke(object nts, string name, BindingFlags kind, params object[] args)
    {
      return nts.GetType().InvokeMember(name, kind, null, nts, args);
    }

    /// <summary>
    /// Each read builds a new list of new wrappers around the edges, unlike NetTopologySuite, which
    /// hands out its stored list, so adding to the result changes nothing in the subgraph.
    /// </summary>
    public IEnumerable<DirectedEdge<TCoordinate>> DirectedEdges
    {
      get { return ((IEnumerable<NGG.DirectedEdge>)Invoke(Nts, "DirectedEdges", BindingFlags.GetProperty)).Select(de => new DirectedEdge<TCoordinate>(de)).ToList(); }
    }

    public IEnumerable<Node<TCoordinate>> Nodes
    {
      get { return ((IEnumerable<NGG.Node>)Invoke(Nts, "Nodes", BindingFlags.GetProperty)).Select(n => new Node<TCoordinate>(_Factory, n)).ToList(); }
    }

    public TCoordinate RightMostCoordinate
    {
      get
      {
        // Before Create, NetTopologySuite returns null here, so c.X throws a
        // NullReferenceException where that class would just give null.
        NG.Coordinate c = (NG.Coordinate)Invoke(Nts, "RightMostCoordinate", BindingFlags.GetProperty);
        return _Factory.Create(c.X, c.Y);
      }
    }

    public void Create(Node<TCoordinate> node)
    {
      _Factory = node.Factory;
      Invoke(Nts, "Create", BindingFlags.InvokeMethod, node.Nts);
    }

    public void ComputeDepth(int outsideDepth)
    {
      Invoke(Nts, "ComputeDepth", BindingFlags.InvokeMethod, outsideDepth);
    }

    public void FindResultEdges()
    {
      Invoke(Nts, "FindResultEdges", BindingFlags.InvokeMethod);
    }

    public int CompareTo(BufferSubgraph<TCoordinate> other)
    {
      return ((IComparable)Nts).CompareTo(other.Nts);
    }
  }

  /// <summary>Finds the depth at a point from the given subgraphs.</summary>
  public class SubgraphDepthLocater<TCoordinate>
    where TCoordinate : ICoordinate<TCoordinate>
  {
    private readonly object _Nts;

    public SubgraphDepthLocater(List<BufferSubgraph<TCoordinate>> subgraphs)
    {
      IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(BufferSubgraph<TCoordinate>.NtsType));
      foreach (BufferSubgraph<TCoordinate> subgraph in subgraphs)
        list.Add(subgraph.Nts);
      _Nts = Activator.CreateInstance(typeof(NG.Geometry).Assembly.GetType("NetTopologySuite.Operation.Buffer.SubgraphDepthLocater"), list);
    }

    public int GetDepth(TCoordinate p)
    {
      return (int)BufferSubgraph<TCoordinate>.Invoke(_Nts, "GetDepth", BindingFlags.InvokeMethod, new NG.Coordinate(p[Ordinates.X], p[Ordinates.Y]));
    }
  }
}
