// Stand-in for the planar-graph, noding and polygon-building parts of the old generic
// NetTopologySuite branch (GisSharpBlog.NetTopologySuite.Algorithm, .GeometriesGraph, .Noding and
// .Operation.Overlay): generic wrappers over the NetTopologySuite 2.6.0 classes of the same names,
// which do the intersecting, noding, graph building and polygon building.
using System;
using System.Collections.Generic;
using System.Linq;
using GeoAPI.Coordinates;
using GeoAPI.Geometries;
using GisSharpBlog.NetTopologySuite.Geometries;
using NetTopologySuite.Coordinates;
using NA = global::NetTopologySuite.Algorithm;
using NG = global::NetTopologySuite.Geometries;
using NGG = global::NetTopologySuite.GeometriesGraph;
using NN = global::NetTopologySuite.Noding;
using NO = global::NetTopologySuite.Operation.Overlay;

namespace GisSharpBlog.NetTopologySuite.Algorithm
{
  public class LineIntersector<TCoordinate>
  {
    internal LineIntersector(NA.LineIntersector lineIntersector)
    {
      Nts = lineIntersector;
    }

    internal NA.LineIntersector Nts { get; }

    public IPrecisionModel<TCoordinate> PrecisionModel
    {
      set { Nts.PrecisionModel = ((PrecisionModel<TCoordinate>)value).Nts; }
    }
  }

  public static class CGAlgorithms<TCoordinate>
    where TCoordinate : ICoordinate<TCoordinate>
  {
    public static LineIntersector<TCoordinate> CreateRobustLineIntersector(IGeometryFactory<TCoordinate> geoFactory)
    {
      // The geometry factory is not passed on, so the intersector keeps NetTopologySuite's default
      // precision model until PrecisionModel is set, unlike the library, whose intersector is
      // built with that factory.
      return new LineIntersector<TCoordinate>(new NA.RobustLineIntersector());
    }
  }
}

namespace GisSharpBlog.NetTopologySuite.GeometriesGraph
{
  /// <summary>Locations on and to the left and right of a component of one geometry.</summary>
  public struct TopologyLocation
  {
    public static readonly TopologyLocation None = new TopologyLocation(Locations.None, Locations.None, Locations.None);

    public TopologyLocation(Locations on, Locations left, Locations right)
    {
      On = on;
      Left = left;
      Right = right;
    }

    internal Locations On { get; }

    internal Locations Left { get; }

    internal Locations Right { get; }
  }

  /// <summary>
  /// Topology locations for two geometries. A value type, as the callers expect; Flip and Merge
  /// give new labels, computed by NetTopologySuite's Label.
  /// </summary>
  public struct Label
  {
    private readonly TopologyLocation _G0;
    private readonly TopologyLocation _G1;

    public Label(TopologyLocation geometry0, TopologyLocation geometry1)
    {
      _G0 = geometry0;
      _G1 = geometry1;
    }

    public Locations this[int geomIndex, Positions position]
    {
      get
      {
        TopologyLocation t = geomIndex == 0 ? _G0 : _G1;
        // Any position other than Left gives the Right location here, Positions.On included; the
        // library's label gives the On location for On.
        return position == Positions.Left ? t.Left : t.Right;
      }
    }

    public Label Flip()
    {
      NGG.Label l = ToNts();
      l.Flip();
      return FromNts(l);
    }

    public Label Merge(Label other)
    {
      NGG.Label l = ToNts();
      l.Merge(other.ToNts());
      return FromNts(l);
    }

    internal NGG.Label ToNts()
    {
      NGG.Label l = new NGG.Label(0, (NG.Location)_G0.On, (NG.Location)_G0.Left, (NG.Location)_G0.Right);
      Write(l, 1, _G1);
      return l;
    }

    /// <summary>Writes these locations into an existing NetTopologySuite label.</summary>
    internal void WriteTo(NGG.Label label)
    {
      Write(label, 0, _G0);
      Write(label, 1, _G1);
    }

    private static void Write(NGG.Label label, int geomIndex, TopologyLocation t)
    {
      label.SetLocation(geomIndex, NG.Position.On, (NG.Location)t.On);
      label.SetLocation(geomIndex, NG.Position.Left, (NG.Location)t.Left);
      label.SetLocation(geomIndex, NG.Position.Right, (NG.Location)t.Right);
    }

    internal static Label FromNts(NGG.Label label)
    {
      return new Label(Read(label, 0), Read(label, 1));
    }

    private static TopologyLocation Read(NGG.Label label, int geomIndex)
    {
      return new TopologyLocation((Locations)label.GetLocation(geomIndex, NG.Position.On),
                                  (Locations)label.GetLocation(geomIndex, NG.Position.Left),
                                  (Locations)label.GetLocation(geomIndex, NG.Position.Right));
    }
  }

  /// <summary>A graph edge; it is the NetTopologySuite edge itself, with the label as a value.</summary>
  public class Edge<TCoordinate> : NGG.Edge
    where TCoordinate : ICoordinate<TCoordinate>
  {
    public Edge(IGeometryFactory<TCoordinate> geoFactory, ICoordinateSequence<TCoordinate> coordinates, Label label)
      : base(CoordinateSequence<TCoordinate>.ToNts(coordinates), label.ToNts())
    {
    }

    public new Label? Label
    {
      get { return GeometriesGraph.Label.FromNts(base.Label); }
      set { value.Value.WriteTo(base.Label); }
    }
  }

  public class EdgeList<TCoordinate>
    where TCoordinate : ICoordinate<TCoordinate>
  {
    private readonly NGG.EdgeList _Nts = new NGG.EdgeList();

    public IEnumerable<Edge<TCoordinate>> Edges
    {
      get { return _Nts.Edges.Cast<Edge<TCoordinate>>(); }
    }

    public void Add(Edge<TCoordinate> e)
    {
      _Nts.Add(e);
    }

    public Edge<TCoordinate> FindEqualEdge(Edge<TCoordinate> e)
    {
      return (Edge<TCoordinate>)_Nts.FindEqualEdge(e);
    }
  }

  public class Node<TCoordinate>
    where TCoordinate : ICoordinate<TCoordinate>
  {
    internal Node(ICoordinateFactory<TCoordinate> factory, NGG.Node node)
    {
      Factory = factory;
      Nts = node;
    }

    internal ICoordinateFactory<TCoordinate> Factory { get; }

    internal NGG.Node Nts { get; }

    public bool IsVisited
    {
      get { return Nts.IsVisited; }
    }
  }

  public class EdgeEnd<TCoordinate>
  {
    internal EdgeEnd(NGG.EdgeEnd edgeEnd)
    {
      Nts = edgeEnd;
    }

    internal NGG.EdgeEnd Nts { get; }
  }

  public class DirectedEdge<TCoordinate> : EdgeEnd<TCoordinate>
  {
    internal DirectedEdge(NGG.DirectedEdge directedEdge) : base(directedEdge) { }
  }

  /// <summary>The planar graph of the edges, with overlay nodes (whose edges are directed-edge stars).</summary>
  public class PlanarGraph<TCoordinate>
    where TCoordinate : ICoordinate<TCoordinate>
  {
    private readonly NGG.PlanarGraph _Nts = new NGG.PlanarGraph(new NO.OverlayNodeFactory());
    private readonly ICoordinateFactory<TCoordinate> _Factory;

    public PlanarGraph(IGeometryFactory<TCoordinate> geoFactory)
    {
      _Factory = geoFactory.CoordinateFactory;
    }

    public IEnumerable<Node<TCoordinate>> Nodes
    {
      // Each read wraps the nodes anew, so two reads give different Node objects over the same
      // NetTopologySuite nodes; the library's graph hands out the nodes it holds.
      get { return _Nts.Nodes.Select(n => new Node<TCoordinate>(_Factory, n)).ToList(); }
    }

    public void AddEdges(IEnumerable<Edge<TCoordinate>> edges)
    {
      _Nts.AddEdges(edges.Cast<NGG.Edge>().ToList());
    }
  }
}

namespace GisSharpBlog.NetTopologySuite.Noding
{
  using GisSharpBlog.NetTopologySuite.Algorithm;

  public interface ISegmentString<TCoordinate>
  {
  }

  public class NodedSegmentString<TCoordinate> : ISegmentString<TCoordinate>
    where TCoordinate : ICoordinate<TCoordinate>
  {
    public NodedSegmentString(ICoordinateSequence<TCoordinate> coordinates, object context)
      : this(((CoordinateSequence<TCoordinate>)coordinates).Factory,
             new NN.NodedSegmentString(CoordinateSequence<TCoordinate>.ToNts(coordinates), context))
    {
    }

    internal NodedSegmentString(ICoordinateFactory<TCoordinate> factory, NN.ISegmentString segmentString)
    {
      Factory = factory;
      Nts = segmentString;
    }

    internal ICoordinateFactory<TCoordinate> Factory { get; }

    internal NN.ISegmentString Nts { get; }

    public object Context
    {
      get { return Nts.Context; }
    }

    public ICoordinateSequence<TCoordinate> Coordinates
    {
      get { return new CoordinateSequence<TCoordinate>(Factory, Nts.Coordinates); }
    }
  }

  public interface INoder<TCoordinate>
  {
    IEnumerable<ISegmentString<TCoordinate>> Node(IEnumerable<ISegmentString<TCoordinate>> segmentStrings);
  }

  public class IntersectionAdder<TCoordinate>
  {
    public IntersectionAdder(LineIntersector<TCoordinate> li)
    {
      Nts = new NN.IntersectionAdder(li.Nts);
    }

    internal NN.IntersectionAdder Nts { get; }
  }

  /// <summary>Nodes segment strings with NetTopologySuite's MCIndexNoder; the pieces keep their context.</summary>
  public class MonotoneChainIndexNoder<TCoordinate> : INoder<TCoordinate>
    where TCoordinate : ICoordinate<TCoordinate>
  {
    private readonly IGeometryFactory<TCoordinate> _GeoFactory;
    private readonly IntersectionAdder<TCoordinate> _Adder;

    public MonotoneChainIndexNoder(IGeometryFactory<TCoordinate> geoFactory, IntersectionAdder<TCoordinate> adder)
    {
      _GeoFactory = geoFactory;
      _Adder = adder;
    }

    public IEnumerable<ISegmentString<TCoordinate>> Node(IEnumerable<ISegmentString<TCoordinate>> segmentStrings)
    {
      NN.MCIndexNoder noder = new NN.MCIndexNoder(_Adder.Nts);
      // Only NodedSegmentString inputs work here, as each is cast to reach its NetTopologySuite
      // string; the library's noder takes any segment string.
      noder.ComputeNodes(segmentStrings.Select(s => ((NodedSegmentString<TCoordinate>)s).Nts).ToList());
      return noder.GetNodedSubstrings()
        .Select(s => (ISegmentString<TCoordinate>)new NodedSegmentString<TCoordinate>(_GeoFactory.CoordinateFactory, s))
        .ToList();
    }
  }
}

namespace GisSharpBlog.NetTopologySuite.Operation.Overlay
{
  using GisSharpBlog.NetTopologySuite.GeometriesGraph;

  /// <summary>Builds polygons from the result edges with NetTopologySuite's overlay PolygonBuilder.</summary>
  public class PolygonBuilder<TCoordinate>
    where TCoordinate : ICoordinate<TCoordinate>
  {
    private readonly GeometryFactory<TCoordinate> _GeoFactory;
    private readonly NO.PolygonBuilder _Nts;

    public PolygonBuilder(IGeometryFactory<TCoordinate> geoFactory)
    {
      _GeoFactory = (GeometryFactory<TCoordinate>)geoFactory;
      _Nts = new NO.PolygonBuilder(_GeoFactory.Nts);
    }

    public IEnumerable<IGeometry> Polygons
    {
      get { return _Nts.Polygons.Select(p => _GeoFactory.Wrap(p)).ToList(); }
    }

    public void Add(IEnumerable<EdgeEnd<TCoordinate>> dirEdges, IEnumerable<Node<TCoordinate>> nodes)
    {
      _Nts.Add(dirEdges.Select(e => e.Nts).ToList(), nodes.Select(n => n.Nts).ToList());
    }
  }
}
