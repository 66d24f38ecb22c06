// Stand-in for GisSharpBlog.NetTopologySuite.Operation.Buffer of the old generic NetTopologySuite
// branch: the buffer subgraph (with its rightmost-edge finder) and the subgraph depth locater, which
// NetTopologySuite 2.6.0 keeps internal. This is a port of NetTopologySuite's BufferSubgraph,
// RightmostEdgeFinder and SubgraphDepthLocater onto its public graph classes (directed-edge stars,
// edge depths), made generic for the callers.
//
// NetTopologySuite is distributed under the BSD 3-Clause licence:
// Copyright (c) 2006-2024 NetTopologySuite team, and the JTS Topology Suite authors (Vivid
// Solutions, Martin Davis). All rights reserved.
// Redistribution and use in source and binary forms, with or without modification, are permitted
// provided that the following conditions are met: (1) Redistributions of source code must retain
// the above copyright notice, this list of conditions and the following disclaimer.
// (2) Redistributions in binary form must reproduce the above copyright notice, this list of
// conditions and the following disclaimer in the documentation and/or other materials provided
// with the distribution. (3) Neither the name of the copyright holder nor the names of its
// contributors may be used to endorse or promote products derived from this software without
// specific prior written permission.
// THIS SOFTWARE IS PROVIDED BY THE COPYRIGHT HOLDERS AND CONTRIBUTORS "AS IS" AND ANY EXPRESS OR
// IMPLIED WARRANTIES, INCLUDING, BUT NOT LIMITED TO, THE IMPLIED WARRANTIES OF MERCHANTABILITY AND
// FITNESS FOR A PARTICULAR PURPOSE ARE DISCLAIMED. IN NO EVENT SHALL THE COPYRIGHT HOLDER OR
// CONTRIBUTORS BE LIABLE FOR ANY DIRECT, INDIRECT, INCIDENTAL, SPECIAL, EXEMPLARY, OR CONSEQUENTIAL
// DAMAGES (INCLUDING, BUT NOT LIMITED TO, PROCUREMENT OF SUBSTITUTE GOODS OR SERVICES; LOSS OF USE,
// DATA, OR PROFITS; OR BUSINESS INTERRUPTION) HOWEVER CAUSED AND ON ANY THEORY OF LIABILITY, WHETHER
// IN CONTRACT, STRICT LIABILITY, OR TORT (INCLUDING NEGLIGENCE OR OTHERWISE) ARISING IN ANY WAY OUT
// OF THE USE OF THIS SOFTWARE, EVEN IF ADVISED OF THE POSSIBILITY OF SUCH DAMAGE.
using System;
using System.Collections.Generic;
using System.Linq;
using GeoAPI.Coordinates;
using GisSharpBlog.NetTopologySuite.GeometriesGraph;
using NA = global::NetTopologySuite.Algorithm;
using NG = global::NetTopologySuite.Geometries;
using NGG = global::NetTopologySuite.GeometriesGraph;

namespace GisSharpBlog.NetTopologySuite.Operation.Buffer
{
  /// <summary>
  /// A connected part of the graph: its directed edges, nodes and rightmost coordinate. Depths are
  /// computed outward from the rightmost edge; subgraphs order by the X of that coordinate.
  /// </summary>
  public class BufferSubgraph<TCoordinate> : IComparable<BufferSubgraph<TCoordinate>>
    where TCoordinate : ICoordinate<TCoordinate>
  {
    private readonly RightmostEdgeFinder _Finder = new RightmostEdgeFinder();
    private readonly List<NGG.DirectedEdge> _DirEdgeList = new List<NGG.DirectedEdge>();
    private readonly List<NGG.Node> _Nodes = new List<NGG.Node>();
    private ICoordinateFactory<TCoordinate> _Factory;
    private NG.Coordinate _RightMostCoord;

    public IEnumerable<DirectedEdge<TCoordinate>> DirectedEdges
    {
      get { return _DirEdgeList.Select(de => new DirectedEdge<TCoordinate>(de)).ToList(); }
    }

    public IEnumerable<Node<TCoordinate>> Nodes
    {
      get { return _Nodes.Select(n => new Node<TCoordinate>(_Factory, n)).ToList(); }
    }

    public TCoordinate RightMostCoordinate
    {
      get { return _Factory.Create(_RightMostCoord.X, _RightMostCoord.Y); }
    }

    internal IList<NGG.DirectedEdge> NtsDirectedEdges
    {
      get { return _DirEdgeList; }
    }

    public void Create(Node<TCoordinate> node)
    {
      _Factory = node.Factory;
      AddReachable(node.Nts);
      _Finder.FindEdge(_DirEdgeList);
      _RightMostCoord = _Finder.Coordinate;
    }

    private void AddReachable(NGG.Node startNode)
    {
      Stack<NGG.Node> nodeStack = new Stack<NGG.Node>();
      nodeStack.Push(startNode);
      while (nodeStack.Count != 0)
      {
        NGG.Node node = nodeStack.Pop();
        Add(node, nodeStack);
      }
    }

    private void Add(NGG.Node node, Stack<NGG.Node> nodeStack)
    {
      node.Visited = true;
      _Nodes.Add(node);
      foreach (NGG.DirectedEdge de in ((NGG.DirectedEdgeStar)node.Edges).Edges)
      {
        _DirEdgeList.Add(de);
        NGG.DirectedEdge sym = de.Sym;
        NGG.Node symNode = sym.Node;
        if (!symNode.IsVisited)
          nodeStack.Push(symNode);
      }
    }

    private void ClearVisitedEdges()
    {
      foreach (NGG.DirectedEdge de in _DirEdgeList)
        de.Visited = false;
    }

    public void ComputeDepth(int outsideDepth)
    {
      ClearVisitedEdges();
      NGG.DirectedEdge de = _Finder.Edge;
      de.SetEdgeDepths(NG.Position.Right, outsideDepth);
      CopySymDepths(de);
      ComputeDepths(de);
    }

    private void ComputeDepths(NGG.DirectedEdge startEdge)
    {
      HashSet<NGG.Node> nodesVisited = new HashSet<NGG.Node>();
      Queue<NGG.Node> nodeQueue = new Queue<NGG.Node>();
      NGG.Node startNode = startEdge.Node;
      nodeQueue.Enqueue(startNode);
      nodesVisited.Add(startNode);
      startEdge.Visited = true;
      while (nodeQueue.Count != 0)
      {
        NGG.Node n = nodeQueue.Dequeue();
        ComputeNodeDepth(n);
        foreach (NGG.DirectedEdge de in ((NGG.DirectedEdgeStar)n.Edges).Edges)
        {
          NGG.DirectedEdge sym = de.Sym;
          if (sym.IsVisited) continue;
          NGG.Node adjNode = sym.Node;
          if (!nodesVisited.Contains(adjNode))
          {
            nodeQueue.Enqueue(adjNode);
            nodesVisited.Add(adjNode);
          }
        }
      }
    }

    private static void ComputeNodeDepth(NGG.Node n)
    {
      NGG.DirectedEdge startEdge = null;
      foreach (NGG.DirectedEdge de in ((NGG.DirectedEdgeStar)n.Edges).Edges)
      {
        if (de.IsVisited || de.Sym.IsVisited)
        {
          startEdge = de;
          break;
        }
      }
      if (startEdge == null)
        throw new NG.TopologyException("unable to find edge to compute depths at " + n.Coordinate);

      ((NGG.DirectedEdgeStar)n.Edges).ComputeDepths(startEdge);

      foreach (NGG.DirectedEdge de in ((NGG.DirectedEdgeStar)n.Edges).Edges)
      {
        de.Visited = true;
        CopySymDepths(de);
      }
    }

    private static void CopySymDepths(NGG.DirectedEdge de)
    {
      NGG.DirectedEdge sym = de.Sym;
      sym.SetDepth(NG.Position.Left, de.GetDepth(NG.Position.Right));
      sym.SetDepth(NG.Position.Right, de.GetDepth(NG.Position.Left));
    }

    /// <summary>Marks the edges with the area (depth 1 or more) on the right and outside on the left.</summary>
    public void FindResultEdges()
    {
      foreach (NGG.DirectedEdge de in _DirEdgeList)
      {
        if (de.GetDepth(NG.Position.Right) >= 1
            && de.GetDepth(NG.Position.Left) <= 0
            && !de.IsInteriorAreaEdge)
        {
          de.InResult = true;
        }
      }
    }

    public int CompareTo(BufferSubgraph<TCoordinate> other)
    {
      if (_RightMostCoord.X < other._RightMostCoord.X) return -1;
      if (_RightMostCoord.X > other._RightMostCoord.X) return 1;
      return 0;
    }
  }

  /// <summary>Finds the edge on the rightmost side of a subgraph, oriented with the outside on its right.</summary>
  internal class RightmostEdgeFinder
  {
    private int _MinIndex = -1;
    private NG.Coordinate _MinCoord;
    private NGG.DirectedEdge _MinDe;

    public NGG.DirectedEdge Edge { get; private set; }

    public NG.Coordinate Coordinate
    {
      get { return _MinCoord; }
    }

    public void FindEdge(IList<NGG.DirectedEdge> dirEdgeList)
    {
      foreach (NGG.DirectedEdge de in dirEdgeList)
      {
        if (!de.IsForward) continue;
        CheckForRightmostCoordinate(de);
      }

      if (_MinIndex == 0)
        FindRightmostEdgeAtNode();
      else
        FindRightmostEdgeAtVertex();

      Edge = _MinDe;
      int rightmostSide = GetRightmostSide(_MinDe, _MinIndex);
      if (rightmostSide == (int)NG.Position.Left)
        Edge = _MinDe.Sym;
    }

    private void FindRightmostEdgeAtNode()
    {
      NGG.Node node = _MinDe.Node;
      NGG.DirectedEdgeStar star = (NGG.DirectedEdgeStar)node.Edges;
      _MinDe = star.GetRightmostEdge();
      if (!_MinDe.IsForward)
      {
        _MinDe = _MinDe.Sym;
        _MinIndex = _MinDe.Edge.Coordinates.Length - 1;
      }
    }

    private void FindRightmostEdgeAtVertex()
    {
      NG.Coordinate[] pts = _MinDe.Edge.Coordinates;
      NG.Coordinate pPrev = pts[_MinIndex - 1];
      NG.Coordinate pNext = pts[_MinIndex + 1];
      NA.OrientationIndex orientation = NA.Orientation.Index(_MinCoord, pNext, pPrev);
      bool usePrev = false;
      if (pPrev.Y < _MinCoord.Y && pNext.Y < _MinCoord.Y && orientation == NA.OrientationIndex.CounterClockwise)
        usePrev = true;
      else if (pPrev.Y > _MinCoord.Y && pNext.Y > _MinCoord.Y && orientation == NA.OrientationIndex.Clockwise)
        usePrev = true;
      if (usePrev)
        _MinIndex = _MinIndex - 1;
    }

    private void CheckForRightmostCoordinate(NGG.DirectedEdge de)
    {
      NG.Coordinate[] coord = de.Edge.Coordinates;
      for (int i = 0; i < coord.Length - 1; i++)
      {
        if (_MinCoord == null || coord[i].X > _MinCoord.X)
        {
          _MinDe = de;
          _MinIndex = i;
          _MinCoord = coord[i];
        }
      }
    }

    private int GetRightmostSide(NGG.DirectedEdge de, int index)
    {
      int side = GetRightmostSideOfSegment(de, index);
      if (side < 0)
        side = GetRightmostSideOfSegment(de, index - 1);
      if (side < 0)
      {
        _MinCoord = null;
        CheckForRightmostCoordinate(de);
      }
      return side;
    }

    private static int GetRightmostSideOfSegment(NGG.DirectedEdge de, int i)
    {
      NG.Coordinate[] coord = de.Edge.Coordinates;
      if (i < 0 || i + 1 >= coord.Length) return -1;
      if (coord[i].Y == coord[i + 1].Y) return -1;
      NG.Position pos = NG.Position.Left;
      if (coord[i].Y < coord[i + 1].Y) pos = NG.Position.Right;
      return (int)pos;
    }
  }

  /// <summary>
  /// Finds the depth at a point from the subgraphs already processed, by the nearest segment that
  /// a ray from the point to the right crosses.
  /// </summary>
  public class SubgraphDepthLocater<TCoordinate>
    where TCoordinate : ICoordinate<TCoordinate>
  {
    private readonly List<BufferSubgraph<TCoordinate>> _Subgraphs;

    public SubgraphDepthLocater(List<BufferSubgraph<TCoordinate>> subgraphs)
    {
      _Subgraphs = subgraphs;
    }

    public int GetDepth(TCoordinate p)
    {
      NG.Coordinate pt = new NG.Coordinate(p[Ordinates.X], p[Ordinates.Y]);
      List<DepthSegment> stabbedSegments = FindStabbedSegments(pt);
      if (stabbedSegments.Count == 0)
        return 0;
      return stabbedSegments.Min().LeftDepth;
    }

    private List<DepthSegment> FindStabbedSegments(NG.Coordinate stabbingRayLeftPt)
    {
      List<DepthSegment> stabbedSegments = new List<DepthSegment>();
      foreach (BufferSubgraph<TCoordinate> bsg in _Subgraphs)
      {
        foreach (NGG.DirectedEdge de in bsg.NtsDirectedEdges)
        {
          if (!de.IsForward) continue;
          FindStabbedSegments(stabbingRayLeftPt, de, stabbedSegments);
        }
      }
      return stabbedSegments;
    }

    private static void FindStabbedSegments(NG.Coordinate stabbingRayLeftPt, NGG.DirectedEdge dirEdge, List<DepthSegment> stabbedSegments)
    {
      NG.Coordinate[] pts = dirEdge.Edge.Coordinates;
      for (int i = 0; i < pts.Length - 1; i++)
      {
        NG.LineSegment seg = new NG.LineSegment(pts[i], pts[i + 1]);
        if (seg.P0.Y > seg.P1.Y)
          seg.Reverse();

        double maxx = System.Math.Max(seg.P0.X, seg.P1.X);
        if (maxx < stabbingRayLeftPt.X) continue;
        if (seg.IsHorizontal) continue;
        if (stabbingRayLeftPt.Y < seg.P0.Y || stabbingRayLeftPt.Y > seg.P1.Y) continue;
        if (NA.Orientation.Index(seg.P0, seg.P1, stabbingRayLeftPt) == NA.OrientationIndex.Right) continue;

        int depth = dirEdge.GetDepth(NG.Position.Left);
        if (!seg.P0.Equals(pts[i]))
          depth = dirEdge.GetDepth(NG.Position.Right);

        stabbedSegments.Add(new DepthSegment(seg, depth));
      }
    }

    private class DepthSegment : IComparable<DepthSegment>
    {
      private readonly NG.LineSegment _UpwardSeg;

      public DepthSegment(NG.LineSegment seg, int depth)
      {
        _UpwardSeg = seg;
        LeftDepth = depth;
      }

      public int LeftDepth { get; }

      public int CompareTo(DepthSegment other)
      {
        if (_UpwardSeg.MinX >= other._UpwardSeg.MaxX) return 1;
        if (_UpwardSeg.MaxX <= other._UpwardSeg.MinX) return -1;
        int orientIndex = _UpwardSeg.OrientationIndex(other._UpwardSeg);
        if (orientIndex != 0) return orientIndex;
        orientIndex = -1 * other._UpwardSeg.OrientationIndex(_UpwardSeg);
        if (orientIndex != 0) return orientIndex;
        return _UpwardSeg.CompareTo(other._UpwardSeg);
      }
    }
  }
}
