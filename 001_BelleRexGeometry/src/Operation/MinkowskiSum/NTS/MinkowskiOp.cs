/*
 * Builds the Minkowski sum of two polygons by convolving their rings and passing the convolution
 * cycles through the NetTopologySuite buffer machinery. Compute runs the steps in order.
 * RingPoints fixes ring orientation, and each convolution is kept in the result list and turned
 * into a labelled segment string. ComputeNodedEdges nodes the strings while InsertEdge merges
 * equal edges and sums their depth deltas, and the subgraphs of the planar graph get depths and go
 * to the polygon builder. _Result and _SegmentStrings are created only in the constructor and
 * never cleared, so a second Compute on one instance keeps the first call's convolutions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GeoAPI.Geometries;
using GeoAPI.Coordinates;
using GeoAPI.DataStructures;
using GisSharpBlog.NetTopologySuite.Algorithm;
using GisSharpBlog.NetTopologySuite.GeometriesGraph;
using GisSharpBlog.NetTopologySuite.Noding;
using GisSharpBlog.NetTopologySuite.Operation.Buffer;
using GisSharpBlog.NetTopologySuite.Operation.Overlay;
using NPack.Interfaces;

namespace BelleRex.Geometry.Operation.MinkowskiSum.NTS
{
    internal class MinkowskiOp<TCoordinate>
        where TCoordinate : ICoordinate<TCoordinate>, IEquatable<TCoordinate>, IComparable<TCoordinate>,
                            IConvertible, IComputable<Double, TCoordinate>
    {
        /// <summary>
        /// Every convolution cycle from Compute, in ring-pair order, including those too short for
        /// AddSegmentString to node.
        /// </summary>
        private List<ICoordinateSequence<TCoordinate>> _Result;

        public List<ICoordinateSequence<TCoordinate>> ConvolveResults
        {
            get { return _Result; }
        }

        public MinkowskiOp()
        {
            _WorkingNoder = null;
            _Result = new List<ICoordinateSequence<TCoordinate>>();
            _SegmentStrings = new List<ISegmentString<TCoordinate>>();
        }

        private IGeometryFactory<TCoordinate> _GeoFactory;
        private List<ISegmentString<TCoordinate>> _SegmentStrings;
        private EdgeList<TCoordinate> _EdgeList;

        /// <summary>
        /// The Minkowski sum of two polygons: every ring of p1 is convolved with every ring of p2
        /// (shells counter-clockwise, holes clockwise, so the area is always on the left), the
        /// convolution cycles are noded into a planar graph, and the faces of depth one or more
        /// are built into polygons, as the buffer builder does with its offset curves. A point is
        /// in the sum exactly when p2, reflected through the origin and moved to it, meets p1, so
        /// a hole is kept only when that fails for a point inside it.
        /// </summary>
        public IGeometry Compute(IPolygon<TCoordinate> p1, IPolygon<TCoordinate> p2)
        {
            _GeoFactory = p1.Factory;
            _EdgeList = new EdgeList<TCoordinate>();

            // Every shell and hole of p1 is paired with every shell and hole of p2, so a polygon
            // with h1 holes and one with h2 holes give (1 + h1) × (1 + h2) ring pairs.
            foreach (List<TCoordinate> ring1 in RingPoints(p1))
            {
                foreach (List<TCoordinate> ring2 in RingPoints(p2))
                {
                    ConvolutionBuilder<TCoordinate> builder = new ConvolutionBuilder<TCoordinate>(_GeoFactory, ring1, ring2);
                    foreach (ICoordinateSequence<TCoordinate> convolution in builder.Convolve())
                    {
                        _Result.Add(convolution);
                        // Each cycle is labelled Interior on the left and Exterior on the right,
                        // which DepthDelta turns into +1; where cycles overlap, InsertEdge adds
                        // these values up.
                        AddSegmentString(convolution, Locations.Interior, Locations.Exterior);
                    }
                }
            }

            // Noding splits the strings at every intersection so the planar graph built next has a
            // node at each crossing; it also fills _EdgeList, which the graph reads.
            ComputeNodedEdges(_SegmentStrings, _GeoFactory.PrecisionModel);

            PlanarGraph<TCoordinate> graph = new PlanarGraph<TCoordinate>(_GeoFactory);
            graph.AddEdges(_EdgeList.Edges);

            IEnumerable<BufferSubgraph<TCoordinate>> subgraphList = CreateSubgraphs(graph);
            PolygonBuilder<TCoordinate> polyBuilder = new PolygonBuilder<TCoordinate>(_GeoFactory);
            BuildSubgraphs(subgraphList, polyBuilder);

            List<IGeometry> polygons = new List<IGeometry>();
            foreach (IPolygon<TCoordinate> polygon in polyBuilder.Polygons)
            {
                // The hole ring is wrapped in a polygon with no holes of its own only to obtain an
                // interior point of the hole for the intersection test.
                IEnumerable<ILinearRing<TCoordinate>> holes = polygon.InteriorRings.Cast<ILinearRing<TCoordinate>>().Where(hole =>
                    !p1.Intersects(Reflected(p2, _GeoFactory.CreatePolygon(hole, new ILinearRing<TCoordinate>[0]).InteriorPoint)));
                polygons.Add(_GeoFactory.CreatePolygon((ILinearRing<TCoordinate>)polygon.ExteriorRing, holes));
            }
            return _GeoFactory.CreateGeometryCollection(polygons);
        }

        /// <summary>The polygon reflected through the origin and moved to the point.</summary>
        private IPolygon<TCoordinate> Reflected(IPolygon<TCoordinate> polygon, IPoint p)
        {
            return _GeoFactory.CreatePolygon(Reflected(polygon.ExteriorRing, p), polygon.InteriorRings.Select(hole => Reflected(hole, p)));
        }

        private ILinearRing<TCoordinate> Reflected(ILineString ring, IPoint p)
        {
            // Each vertex c becomes p − c, a half-turn about the origin followed by a shift, which
            // keeps ring orientation; for p = (5, 5) and c = (1, 2) the vertex is (4, 3), and any
            // Z value is dropped.
            return _GeoFactory.CreateLinearRing(ring.Coordinates.Select(c =>
                _GeoFactory.CoordinateFactory.Create(p[Ordinates.X] - c[Ordinates.X], p[Ordinates.Y] - c[Ordinates.Y])));
        }

        /// <summary>
        /// The rings of the polygon without their closing point, the shell counter-clockwise and
        /// the holes clockwise.
        /// </summary>
        private List<List<TCoordinate>> RingPoints(IPolygon<TCoordinate> polygon)
        {
            List<List<TCoordinate>> rings = new List<List<TCoordinate>>();
            rings.Add(RingPoints(polygon.ExteriorRing, true));
            foreach (ILineString hole in polygon.InteriorRings)
            {
                rings.Add(RingPoints(hole, false));
            }
            return rings;
        }

        private List<TCoordinate> RingPoints(ILineString ring, bool counterClockwise)
        {
            List<TCoordinate> points = new List<TCoordinate>();
            foreach (ICoordinate c in ring.Coordinates)
            {
                points.Add(_GeoFactory.CoordinateFactory.Create(c[Ordinates.X], c[Ordinates.Y]));
            }
            // Drops the closing coordinate, which repeats the first; the area loop below wraps
            // round with a modulo instead. An empty ring makes this RemoveAt(-1) throw.
            points.RemoveAt(points.Count - 1);

            // Shoelace sum, twice the signed area, positive for counter-clockwise rings: (0,0),
            // (1,0), (0,1) gives 0 + 1 + 0 = 1.
            double area = 0.0;
            for (int i = 0; i < points.Count; i++)
            {
                TCoordinate a = points[i];
                TCoordinate b = points[(i + 1) % points.Count];
                area += a[Ordinates.X] * b[Ordinates.Y] - b[Ordinates.X] * a[Ordinates.Y];
            }
            // The list is reversed when its orientation differs from the one asked for; a zero
            // sum, as for a degenerate ring, counts as clockwise, so such a ring is reversed only
            // when counter-clockwise is wanted.
            if ((area > 0.0) != counterClockwise)
            {
                points.Reverse();
            }
            return points;
        }

        private void AddSegmentString(ICoordinateSequence<TCoordinate> convolution,
                                      Locations leftLoc, Locations rightLoc)
        {
            // A sequence needs more than two coordinates to be noded; shorter ones still stay in
            // _Result.
            if (convolution.CountGreaterThan(2) == false) return;

            // For geometry 0 the line itself is Boundary with leftLoc and rightLoc on its sides;
            // the second geometry gets no location at all.
            TopologyLocation current = new TopologyLocation(Locations.Boundary,
                                                            leftLoc,
                                                            rightLoc);
            Label lbl = new Label(current, TopologyLocation.None);
            NodedSegmentString<TCoordinate> ss = new NodedSegmentString<TCoordinate>(convolution, lbl);
            _SegmentStrings.Add(ss);
        }

        private INoder<TCoordinate> _WorkingNoder;

        private INoder<TCoordinate> GetNoder(IPrecisionModel<TCoordinate> precisionModel)
        {
            if (_WorkingNoder != null) return _WorkingNoder;
            LineIntersector<TCoordinate> li = CGAlgorithms<TCoordinate>.CreateRobustLineIntersector(_GeoFactory);
            li.PrecisionModel = precisionModel;

            return new MonotoneChainIndexNoder<TCoordinate>(_GeoFactory, new IntersectionAdder<TCoordinate>(li));
        }

        private void ComputeNodedEdges(IEnumerable<ISegmentString<TCoordinate>> bufferSegStrList,
                                       IPrecisionModel<TCoordinate> precisionModel)
        {
            INoder<TCoordinate> noder = GetNoder(precisionModel);

            IEnumerable<ISegmentString<TCoordinate>> nodedSegStrings = noder.Node(bufferSegStrList);

            foreach (NodedSegmentString<TCoordinate> seg in nodedSegStrings)
            {
                Label lbl = (Label)seg.Context;
                Edge<TCoordinate> curveCoverage = new Edge<TCoordinate>(_GeoFactory, seg.Coordinates, lbl);
                InsertEdge(curveCoverage);
            }
        }

        /// <summary>
        /// Keeps one edge per coordinate chain, with DepthDelta as the sum over all copies.
        /// Example: a chain first inserted with Interior left and Exterior right has delta +1; the
        /// same chain inserted in reverse gets its label flipped to Exterior left and Interior
        /// right, adds -1, and the total becomes 0.
        /// </summary>
        protected void InsertEdge(Edge<TCoordinate> e)
        {
            Edge<TCoordinate> existingEdge = _EdgeList.FindEqualEdge(e);

            // if this edge has already been added to the graph, merge the labels
            // and adjust the deltas (but not the sign of the depth delta)
            if (existingEdge != null)
            {
                Label existingLabel = existingEdge.Label.Value;
                Label labelToMerge = e.Label.Value;

                // check if new edge is in reverse direction to existing edge
                // if so, must flip the label before merging it
                if (existingEdge.IsPointwiseEqual(e) == false)
                {
                    labelToMerge = e.Label.Value.Flip();
                }

                existingEdge.Label = existingLabel.Merge(labelToMerge);

                // compute new depth delta of sum of edges
                int mergeDelta = DepthDelta(labelToMerge);
                int existingDelta = existingEdge.DepthDelta;
                int newDelta = existingDelta + mergeDelta;
                existingEdge.DepthDelta = newDelta;
            }
            else // no matching existing edge was found
            {
                // add this new edge to the list of edges in this graph
                _EdgeList.Add(e);
                e.DepthDelta = DepthDelta(e.Label.Value);
            }
        }

        /// <summary>
        /// A subgraph is started only at a node not yet visited, and Create marks the nodes it
        /// reaches, so each connected part of the graph appears once; sorting then reversing puts
        /// the list in descending order of BufferSubgraph's comparison, the order BuildSubgraphs
        /// processes them in.
        /// </summary>
        private static IEnumerable<BufferSubgraph<TCoordinate>>
            CreateSubgraphs(PlanarGraph<TCoordinate> graph)
        {
            List<BufferSubgraph<TCoordinate>> subgraphList
                = new List<BufferSubgraph<TCoordinate>>();

            foreach (GisSharpBlog.NetTopologySuite.GeometriesGraph.Node<TCoordinate> node in graph.Nodes)
            {
                if (node.IsVisited == false)
                {
                    BufferSubgraph<TCoordinate> subgraph = new BufferSubgraph<TCoordinate>();
                    subgraph.Create(node);
                    subgraphList.Add(subgraph);
                }
            }

            subgraphList.Sort();
            subgraphList.Reverse();
            return subgraphList;
        }

        private static void BuildSubgraphs(IEnumerable<BufferSubgraph<TCoordinate>> subgraphList,
                                           PolygonBuilder<TCoordinate> polyBuilder)
        {
            List<BufferSubgraph<TCoordinate>> processedGraphs = new List<BufferSubgraph<TCoordinate>>();
            foreach (BufferSubgraph<TCoordinate> subgraph in subgraphList)
            {
                // The depth outside this subgraph is found at its rightmost coordinate among the
                // subgraphs already processed; the first subgraph is located against an empty
                // list.
                TCoordinate p = subgraph.RightMostCoordinate;
                SubgraphDepthLocater<TCoordinate> locater = new SubgraphDepthLocater<TCoordinate>(processedGraphs);
                int outsideDepth = locater.GetDepth(p);
                subgraph.ComputeDepth(outsideDepth);
                // Result edges are chosen from the depths set by ComputeDepth, so this call must
                // follow it.
                subgraph.FindResultEdges();
                processedGraphs.Add(subgraph);
                IEnumerable<EdgeEnd<TCoordinate>> tucked = subgraph.DirectedEdges.Upcast<EdgeEnd<TCoordinate>, DirectedEdge<TCoordinate>>();
                
                polyBuilder.Add(tucked, subgraph.Nodes);
            }
        }

        /// <summary>
        /// Reads only geometry 0: Interior left with Exterior right gives +1, Exterior left with
        /// Interior right gives -1, and any other pair, such as equal sides after a merge, gives 0.
        /// </summary>
        private static int DepthDelta(Label label)
        {
            Locations lLoc = label[0, Positions.Left];
            Locations rLoc = label[0, Positions.Right];
            if (lLoc == Locations.Interior
                && rLoc == Locations.Exterior) return 1;
            else if (lLoc == Locations.Exterior
                     && rLoc == Locations.Interior) return -1;
            return 0;
        }
    }
}
