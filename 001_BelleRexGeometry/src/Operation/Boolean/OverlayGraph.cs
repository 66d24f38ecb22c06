/*
 * Builds a planar graph of vertices and paired half-edges from polygons with holes, each polygon
 * becoming one Face that its edges carry on their right. Vertices are unique per point in a
 * dictionary ordered by UpperLeftPointComparer, and every new vertex also enters eventQueue.
 * MakeNoded (pairwise) or MakeNoded2 (queue-driven) then intersect edges through LineIntersect2,
 * splitting them at crossings and touching points and merging overlapping ones so their face sets
 * combine; MakeNoded afterwards gives faceless edges a face by polygon containment.
 * ExtractEdgeLoopsAsClosedPolyLines walks the noded graph, choosing each next edge with
 * OutgoingEdgeComparer, and returns closed loops of edges accepted by a caller's predicate. Insert
 * and Merge come before noding, and SplitEdge also inserts each split point into the polygons of
 * the affected faces.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelleRex.Geometry.Math.Rational;
using Microsoft.FSharp.Math;

/*
 * Reference:
 *  [1] Efficient and robust overlay computation.
 * 
 */

namespace BelleRex.Geometry.Operation.Boolean
{
    public class OverlayGraph
    {
        /// <summary>
        /// One vertex per point: GetOrCreateVertex looks points up here, and the comparer fixes the
        /// order in which Vertices, and so ExtractEdgeLoopsAsClosedPolyLines, visits them.
        /// </summary>
        SortedDictionary<Point2, Vertex> vertexList = 
            new SortedDictionary<Point2, Vertex>(new UpperLeftPointComparer());

        /// <summary>
        /// Holds both halves of every edge; Insert and SplitEdge append them in twin pairs, and the
        /// IsTwin flag marks the half that noding and Merge skip.
        /// </summary>
        List<HalfEdge> halfEdgeList = new List<HalfEdge>();

        /// <summary>
        /// One Face per inserted polygon, plus those taken over by Merge; UpdateEdgeWithNullFace
        /// searches this list in order.
        /// </summary>
        List<Face> faceList = new List<Face>();
        /// <summary>
        /// These properties expose the live collections, so changes made by callers act on the
        /// graph itself.
        /// </summary>
        public List<Face> Faces
        {
            get { return faceList; }
        }

        public List<HalfEdge> HalfEdges
        {
            get { return halfEdgeList; }
        }

        public SortedDictionary<Point2, Vertex> Vertices
        {
            get { return vertexList; }
        }

        //Noding algorithm storage
        SortedDictionary<Point2, Vertex> eventQueue =
            new SortedDictionary<Point2, Vertex>(new UpperLeftPointComparer());

        SortedDictionary<HalfEdge, HalfEdge> status =
            new SortedDictionary<HalfEdge, HalfEdge>(new EdgesOnSweepLineComparer());

        /// <summary>
        /// Holds the upper half-edges met at earlier event vertices in MakeNoded2; an entry leaves
        /// when HandleEventPoint reaches its twin as a lower edge.
        /// </summary>
        Dictionary<HalfEdge, HalfEdge> statusDict =
            new Dictionary<HalfEdge, HalfEdge>();
        //End Noding algorithm storage


        public OverlayGraph()
        {
        }

        /// <summary>
        /// Returns the stored vertex for an equal point; a new one is recorded in both vertexList
        /// and eventQueue, so points created while splitting become later events for MakeNoded2.
        /// </summary>
        public Vertex GetOrCreateVertex(Point2 p)
        {
            Vertex v = null;

            if (vertexList.ContainsKey(p))
            {
                v = vertexList[p];
            }
            else
            {
                v = new Vertex(p);                
                vertexList.Add(p, v);

                eventQueue.Add(p, v);
            }

            return v;
        }

        /// <summary>
        /// Adds an edge as half-edge A (start to end, carrying faceList on its right) and its twin
        /// B (end to start, no faces yet), registers each with its origin vertex and returns A; a
        /// zero-length segment only ensures the vertex and returns null.
        /// </summary>
        public HalfEdge Insert(Point2 start, Point2 end, IEnumerable<Face> faceList)
        {
            if (start == end)
            {
                GetOrCreateVertex(start);
                return null;
            }

            HalfEdge halfEdgeA = new HalfEdge();
            halfEdgeA.SetFacesToTheRight(faceList);

            HalfEdge halfEdgeB = new HalfEdge();
            // B's faces are filled in later by overlap merging or by UpdateFacesForEdges.
            halfEdgeB.IsTwin = true;

            Vertex v1 = GetOrCreateVertex(start);
            Vertex v2 = GetOrCreateVertex(end);

            v1.OutgoingEdges.Add(halfEdgeA);
            v2.OutgoingEdges.Add(halfEdgeB);

            halfEdgeA.Origin = v1;
            halfEdgeA.Destination = v2;

            halfEdgeB.Origin = v2;
            halfEdgeB.Destination = v1;

            halfEdgeA.TwinEdge = halfEdgeB;
            halfEdgeB.TwinEdge = halfEdgeA;

            // A is appended before B, so a freshly inserted pair sits at adjacent indices.
            halfEdgeList.Add(halfEdgeA);
            halfEdgeList.Add(halfEdgeB);
            
            return halfEdgeA;
        }
        
        /// <summary>
        /// Adds one edge per consecutive point pair, so n points give n-1 segments; no edge joins
        /// the last point back to the first here.
        /// </summary>
        public void Insert(PolyLine2 polyline, IEnumerable<Face> faceList)
        {
            for (int i = 0; i < polyline.Points.Count - 1; i++)
            {
                Insert(polyline.Points[i].Point, polyline.Points[i + 1].Point, faceList);
            }
        }

        /// <summary>
        /// Contour and hole edges all get the same new Face on their right, and the face keeps the
        /// polygon so splits and containment tests can reach it.
        /// </summary>
        public void Insert(PolygonWHoles poly)
        {
            Face f = new Face();
            f.polygon = poly;
            faceList.Add(f);

            Insert(poly.Contour, new Face[] { f });

            poly.Holes.ForEach(polyline =>
                {
                    Insert(polyline, new Face[] { f });
                });
        }   

        /// <summary>
        /// Tests every non-twin edge against each later non-twin edge in halfEdgeList, re-reading
        /// Count on each pass so pieces appended by SplitEdge during the scan are tested too.
        /// </summary>
        public void MakeNoded()
        {
            int i = 0;
            while (i < halfEdgeList.Count)
            {
                HalfEdge e1 = halfEdgeList[i];
                // j = ++i moves i to the next index before the inner scan, so j starts just after
                // e1 and the continue below goes on to the next e1.
                int j = ++i;
                if (e1.IsTwin)
                    continue;

                while (j < halfEdgeList.Count)
                {
                    HalfEdge e2 = halfEdgeList[j];
                    j++;
                    if (e2.IsTwin || e1 == e2)
                        continue;

                    bool removed = false;
                    IntersectEdges(e1, e2, out removed);

                    if (removed)
                    {
                        // RemoveEdge took two entries out of the list and shifted later indices,
                        // so the outer scan backs up two places (clamped at 0) and restarts near
                        // e1 instead of trusting old positions.
                        i -= 2;
                        if (i < 0)
                            i = 0;
                        break;
                    }
                }
            }

            // Runs once all intersections are resolved, giving each half-edge still without faces
            // the first face whose polygon contains it.
            UpdateFacesForEdges();
        }

        /// <summary>
        /// Tests the two edges as finite segments, so non-touching bounding boxes give None at
        /// once, and hands each result to its handler; removed is true only when the coincidental
        /// handler deleted e2.
        /// </summary>
        void IntersectEdges(HalfEdge e1, HalfEdge e2, out bool removed)
        {
            LineIntersect2 li = new LineIntersect2(
                new Line2(e1.Origin.Point, e1.Destination.Point),
                new Line2(e2.Origin.Point, e2.Destination.Point));

            LineIntersect2.Codes intersect = li.Intersect(false);

            removed = false;

            switch (intersect)
            {
                case LineIntersect2.Codes.Transversal:
                    HandleTransversalIntersection(e1, e2, li.IntersectPoint.Value);
                    break;

                case LineIntersect2.Codes.EndPoint:
                    HandleEndPointIntersection(e1, e2, li.IntersectPoint.Value);
                    break;

                case LineIntersect2.Codes.Coincidental:
                    removed = HandleCoincidentalIntersection(e1, e2, li.IntersectLine);
                    break;
            }
        }

        /// <summary>
        /// Acts only when both edges join the same two vertices; the dot product of their
        /// directions is then positive for equal and negative for opposite orientation.
        /// </summary>
        void UpdatePerfectlyOverlappingEdges(HalfEdge e1, HalfEdge e2)
        {
            //Perfect linear overlap on borders among two polygons or among
            //a polygons border and a hole in other polygon
            if ((e1.Origin == e2.Origin && e1.Destination == e2.Destination) ||
                (e1.Origin == e2.Destination && e1.Destination == e2.Origin))
            {
                //Check if edges overlap exactly or have opposite directions
                bool dirTest = e1.Direction * e2.Direction > BigNum.Zero;

                // Same orientation: each half takes the faces on the right of its counterpart.
                if (dirTest)
                {
                    e1.AddFacesToTheRight(e2);
                    e1.TwinEdge.AddFacesToTheRight(e2.TwinEdge); 
                }
                else
                {
                    // Opposite orientation: each half takes the faces of the other edge's twin,
                    // which runs the same way it does.
                    e1.AddFacesToTheRight(e2.TwinEdge);
                    e2.AddFacesToTheRight(e1.TwinEdge);
                    e1.TwinEdge.AddFacesToTheRight(e2);
                    e2.TwinEdge.AddFacesToTheRight(e1);
                }            
            }
        }

        /// <summary>
        /// Both edges are cut at one shared vertex, each keeping its origin part while a new
        /// half-edge takes the part up to its old destination; SplitEdge does nothing for an edge
        /// that already ends there.
        /// </summary>
        void HandleTransversalIntersection(HalfEdge e1, HalfEdge e2, Point2 intSecPoint)
        {
            //Create a new vertex or find an existing one
            Vertex v = GetOrCreateVertex(intSecPoint);

            //Update noded-graph
            SplitEdge(e1, v, true);
            SplitEdge(e2, v, true);
        }

        /// <summary>
        /// Splits only when the touching point is an end of exactly one edge, cutting the other
        /// edge there; if it is an end of both, the edges already share a vertex and nothing
        /// changes.
        /// </summary>
        void HandleEndPointIntersection(HalfEdge e1, HalfEdge e2, Point2 intSecPoint)
        {
            bool e1HasIntSec = (intSecPoint == e1.Origin.Point || intSecPoint == e1.Destination.Point);
            bool e2HasIntSec = (intSecPoint == e2.Origin.Point || intSecPoint == e2.Destination.Point);

            if ((e1HasIntSec && !e2HasIntSec) ||
                (!e1HasIntSec && e2HasIntSec))
            {
                HalfEdge edgeToSplit = null;

                if (!e1HasIntSec)
                {
                    edgeToSplit = e1;
                }
                else
                {
                    edgeToSplit = e2;
                }

                //Create a new vertex or find an existing one
                Vertex v = GetOrCreateVertex(intSecPoint);
                //Update noded-graph
                SplitEdge(edgeToSplit, v, true);
            }
        }

        /// <summary>
        /// Makes two collinear edges that share a stretch meet the same two vertices over it,
        /// merges their faces there and deletes e2, returning true whenever e2 was removed; a
        /// single-point overlap changes nothing.
        /// </summary>
        bool HandleCoincidentalIntersection(HalfEdge e1, HalfEdge e2, Line2 intSecLine)
        {
            bool removed = false;
            //Update noded-graph
            if (!intSecLine.Degenerate())
            {
                //Since we know that the lines overlap at more than a single point,
                //the intSecLine will contain both end points of the overlapping segment
                Line2 overlappingSegment = new Line2(intSecLine.P0, intSecLine.P1);

                //One of these is true if either of the edges is a super-set of the overlapping
                //line segment (perfect overlap with one edge is not a super set so we check for that case too)
                bool e1Overlaps = (overlappingSegment.P0 == e1.Origin.Point &&
                    overlappingSegment.P1 == e1.Destination.Point) ||
                    (overlappingSegment.P1 == e1.Origin.Point &&
                    overlappingSegment.P0 == e1.Destination.Point);

                bool e2Overlaps = (overlappingSegment.P0 == e2.Origin.Point &&
                    overlappingSegment.P1 == e2.Destination.Point) ||
                    (overlappingSegment.P1 == e2.Origin.Point &&
                    overlappingSegment.P0 == e2.Destination.Point);

                if ((!e1Overlaps && e2Overlaps) || (e1Overlaps && !e2Overlaps))
                {
                    //Here one edge is a super-set of the other edge but they
                    //do not overlap perfectly

                    //Select the subset edge as baseEdge
                    HalfEdge baseEdge = e1;
                    // baseEdge ends as the edge whose ends differ from the overlap, that is, the
                    // one containing it.
                    if (e1Overlaps)
                        baseEdge = e2;

                    Point2 b0 = baseEdge.Origin.Point;

                    //Split the overlapping line segment at the end points
                    var l0 = b0.DistanceSq(overlappingSegment.P0);
                    var l1 = baseEdge.Origin.Point.DistanceSq(overlappingSegment.P1);

                    // Reversing when P0 is farther from baseEdge's origin puts the nearer point
                    // first as tail, which the two splits below rely on.
                    if (l0 > l1)
                    {
                        overlappingSegment.Reverse();
                    }

                    //overlappingSegment contains points as (tail,head)
                    Vertex tail = GetOrCreateVertex(overlappingSegment.P0);
                    Vertex head = GetOrCreateVertex(overlappingSegment.P1);
                                        
                    //Split baseEdge at both new points which lie inside its interior part
                    SplitEdge(baseEdge, tail, false);
                    // The first split keeps baseEdge's destination side and the second its origin
                    // side, leaving baseEdge exactly tail to head: for (0,0)-(4,0) with overlap
                    // (0,0)-(2,0) the tail split is skipped and the head split leaves (0,0)-(2,0)
                    // plus a new (2,0)-(4,0).
                    SplitEdge(baseEdge, head, true);

                    //Let edges know that one is overlapping the other
                    //Since baseEdge must be split in order to update its equivalence to the overlapping segment
                    //we can only add faces to equilocated edges after those splits
                    UpdatePerfectlyOverlappingEdges(e1, e2);

                    //Remove the overlapping segment
                    RemoveEdge(e2);

                    // e2 is gone whether it was the contained edge or the middle piece of the
                    // split one, so MakeNoded must restart its scan.
                    removed = true;
                }
                else if ((e1Overlaps && e2Overlaps))
                {
                    //Let edges know that one is overlapping the other
                    //Since one must be removed, we add faces to the other one
                    UpdatePerfectlyOverlappingEdges(e1, e2);

                    // Both already join the same two vertices, so no split is needed before e2 is
                    // dropped.
                    RemoveEdge(e2);
                    removed = true;
                }
                else
                {
                    //Overlap without full overlap nor spasm exclusion

                    //compare e1 and e2 to segment

                    bool codirectional = e1.Direction * e2.Direction > BigNum.Zero;

                    // Each branch cuts each edge at an end of the other so both end on the shared
                    // stretch: codirectional e1 (0,0)-(4,0) and e2 (2,0)-(6,0) both become
                    // (2,0)-(4,0), plus new pieces (0,0)-(2,0) and (4,0)-(6,0).
                    if (codirectional)
                    {
                        bool e2IsInsideE1 = Predicates.Between(e1.Origin.Point, e1.Destination.Point, e2.Origin.Point);

                        if (e2IsInsideE1)
                        {
                            //e1    o------o
                            //e2      o------o
                            SplitEdge(e1, e2.Origin, false);
                            // In each branch the second split reads an end of e1 that the first
                            // split left in place.
                            SplitEdge(e2, e1.Destination, true);
                        }
                        else
                        {
                            //e1      o------o
                            //e2    o------o
                            SplitEdge(e1, e2.Destination, true);
                            SplitEdge(e2, e1.Origin, false);
                        }
                    }
                    else
                    {
                        // For opposite directions, e1 (0,0)-(4,0) and e2 (2,0)-(-2,0) become
                        // (0,0)-(2,0) and (2,0)-(0,0), the same stretch traversed backwards.
                        bool e2IsInsideE1 = Predicates.Between(e1.Origin.Point, e1.Destination.Point, e2.Origin.Point);

                        if (e2IsInsideE1)
                        {
                            //e1    o------o
                            //e2    o------o
                            SplitEdge(e1, e2.Origin, true);
                            SplitEdge(e2, e1.Origin, true);
                        }
                        else
                        {
                            //e1    o------o
                            //e2    o------o
                            SplitEdge(e1, e2.Destination, false);
                            SplitEdge(e2, e1.Destination, false);
                        }
                    }

                    //Let edges know that one is overlapping the other
                    //Since one must be removed, we add faces to the other one
                    UpdatePerfectlyOverlappingEdges(e1, e2);
                    // The split-off pieces stay in the graph; only e2's pair over the shared
                    // stretch is deleted.
                    RemoveEdge(e2);
                    removed = true;
                }
            }

            return removed;
        }

        /// <summary>
        /// Cuts e and its twin at v: with newEdgeAboveSplit true, e keeps origin to v and the
        /// returned new half-edge runs from v to the old destination; with false, e keeps v to
        /// destination and the new one runs from the old origin to v. Returns null with no change
        /// when v is already an end of e.
        /// </summary>
        HalfEdge SplitEdge(HalfEdge e, Vertex v, bool newEdgeAboveSplit)
        {
            //Skip splitting on the edge end point
            if (e.Origin.Point == v.Point || e.Destination.Point == v.Point)
                return null;

            //update the left and right faces polygons as well
            if (e.HasFacesToTheRight())
            {
                // Polygons are located by e's current endpoints, so this must run before the graph
                // below is rewired.
                foreach (var face in e.FacesOnTheRightSet.Values)
                {
                    face.polygon.SplitEdge(e.Origin.Point, e.Destination.Point, v.Point);
                }
            }

            //update the planar graph

            HalfEdge e0 = e.TwinEdge;
            //Create 2 new edges

            HalfEdge e3 = new HalfEdge();
            // e3 runs the same way as e and e2 the same way as e0, so each copies that edge's
            // right faces and IsTwin flag, keeping one non-twin per new pair.
            e3.SetFacesToTheRight(e);
            e3.IsTwin = e.IsTwin;

            HalfEdge e2 = new HalfEdge();
            e2.SetFacesToTheRight(e0);
            e2.IsTwin = e0.IsTwin;

            e3.TwinEdge = e2;
            e2.TwinEdge = e3;

            //                      .------e->-------
            //                      .---e2<-v-e3-<--.         
            //           .---e3->---.-------e0-<-------.
            Vertex target, twin;
            if (newEdgeAboveSplit)
            {
                target = e.Destination;
                // The twin e0 now starts at v, so it leaves the old destination's outgoing list
                // and joins v's.
                target.OutgoingEdges.Remove(e0);

                e0.Origin = v;
                v.OutgoingEdges.Add(e0);
                e.Destination = v;

                e3.Destination = target;
                e3.Origin = v;
                v.OutgoingEdges.Add(e3);


                e2.Destination = v;
                e2.Origin = target;
                target.OutgoingEdges.Add(e2);
            }
            else
            {
                twin = e.Origin;
                // Here e itself starts at v, so it moves from the old origin's outgoing list to
                // v's.
                twin.OutgoingEdges.Remove(e);

                e.Origin = v;
                v.OutgoingEdges.Add(e);

                e0.Destination = v;


                e3.Destination = v;
                e3.Origin = twin;

                twin.OutgoingEdges.Add(e3);
                e2.Origin = v;
                e2.Destination = twin;

                v.OutgoingEdges.Add(e2);
            }

            // The new pair is appended at the end of halfEdgeList, where a running MakeNoded loop
            // still reaches it.
            halfEdgeList.Add(e3);
            halfEdgeList.Add(e2);

            return e3;
        }

        /// <summary>
        /// Detaches both halves from their origin vertices, clears all their links and drops them
        /// from halfEdgeList; afterwards their Origin and Destination read null.
        /// </summary>
        private void RemoveEdge(HalfEdge e)
        {
            HalfEdge twin = e.TwinEdge;

            e.Origin.OutgoingEdges.Remove(e);
            twin.Origin.OutgoingEdges.Remove(twin);

            twin.TwinEdge = null;
            e.TwinEdge = null;

            e.Origin = null;
            e.Destination = null;
            twin.Origin = null;
            twin.Destination = null;

            halfEdgeList.Remove(e);
            halfEdgeList.Remove(twin);
        }

        private void UpdateFacesForEdges()
        {
            foreach (var edge in halfEdgeList)
            {
                UpdateEdgeWithNullFace(edge);
            }
        }

        /// <summary>
        /// For a half-edge with no faces on its right, tries each face not already on its twin's
        /// right and adds the first one for which IsLineInPolygon is true with onBorder false; a
        /// true result with onBorder set ends the search with no face added.
        /// </summary>
        private void UpdateEdgeWithNullFace(HalfEdge edge)
        {
            if (!edge.HasFacesToTheRight())
            {
                HalfEdge twin = edge.TwinEdge;
                foreach (var face in faceList)
                {
                    if (!twin.HasFaceToTheRight(face))
                    {
                        bool onBorder = false;
                        Line2 e = new Line2(edge.Origin.Point, edge.Destination.Point);
                        bool isInsideFace = face.polygon.IsLineInPolygon(e, out onBorder);

                        if (isInsideFace)
                        {
                            if (onBorder)
                                break;

                            edge.AddFaceToTheRight(face);
                            edge.OnBorder = false;
                            twin.OnBorder = false;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds other's faces to this list and rebuilds each of its non-twin edges here from its
        /// endpoints and right faces; twins come back without faces, and points already present
        /// reuse this graph's vertices.
        /// </summary>
        public void Merge(OverlayGraph other)
        {
            foreach (var face in other.faceList)
            {
                faceList.Add(face);
            }

            foreach (var edge in other.halfEdgeList)
            {
                if (!edge.IsTwin)
                {
                    Insert(edge.Origin.Point,
                        edge.Destination.Point,
                        edge.FacesOnTheRightSet.Values);
                }
            }
        }

        /// <summary>
        /// Walks from each vertex whose Visited flag is false, in vertex order, taking at each
        /// vertex the first unvisited outgoing edge that matchEdge accepts after sorting by
        /// OutgoingEdgeComparer; a walk back to its start becomes a closed polyline, and one that
        /// stalls with at least two points goes to hairList when given.
        /// </summary>
        public List<PolyLine2> ExtractEdgeLoopsAsClosedPolyLines(Predicate<HalfEdge> matchEdge,
            List<PolyLine2> hairList = null)
        {
            List<PolyLine2> result = new List<PolyLine2>();

            if (hairList != null)
                hairList.Clear();

            List<Vertex> unvisited = new List<Vertex>(Vertices.Values);
            // Reversed so that taking from the end yields vertices in dictionary order while
            // removal stays cheap.
            unvisited.Reverse();

            while (true)
            {
                Vertex v = null;

                while (unvisited.Count > 0)
                {
                    int i = unvisited.Count - 1;
                    Vertex u = unvisited[i];
                    if (!u.Visited)
                    {
                        v = u;
                        break;
                    }
                    // Vertices already marked Visited are dropped from the end until an unvisited
                    // one is found.
                    unvisited.RemoveAt(i);
                }

                if (v == null)
                    break;

                PolyLine2 pl = new PolyLine2(v.Point);

                Vertex u_j = v;
                HalfEdge e_i = null;

                bool moved = true;
                while (moved)
                {
                    // Re-sorted at every step relative to the edge just followed, or to the
                    // default direction on the first step.
                    u_j.OutgoingEdges.Sort(
                        new OutgoingEdgeComparer(e_i));
                    moved = false;

                    foreach (var e_p in u_j.OutgoingEdges)
                    {
                        if (!e_p.Visited)
                        {
                            if (matchEdge(e_p))
                                moved = true;

                            // Every unvisited edge inspected is marked, matching or not, so edges
                            // rejected before the chosen one are never followed later; this method
                            // does not reset the flags.
                            e_p.Visited = true;

                            if (moved)
                            {
                                u_j = e_p.Destination;
                                // Following the twin of the edge just taken retraces the same
                                // segment, so no point is added for that step.
                                if (e_i == null || e_i != e_p.TwinEdge)
                                    pl.Add(e_p.Destination.Point);
                                e_i = e_p;
                                break;
                            }
                        }
                    }


                    if (moved)
                    {
                        // Not yet back at the start vertex, so the walk goes on.
                        if (u_j != v)
                            continue;

                        // A loop is kept only if it holds more than the start point.
                        if (pl.Points.Count > 1)
                        {
                            pl.Close();
                            result.Add(pl);
                        }
                        break;
                    }
                    else if (hairList != null && pl.Points.Count > 1)
                    {
                        // A stalled walk stores its open path as a hair, and the loop then ends
                        // because moved is false.
                        hairList.Add(pl);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Processes vertices from eventQueue until it is empty; vertices created by splits during
        /// handling join the queue and are handled in the same run.
        /// </summary>
        public void MakeNoded2()
        {
            //At this point, consider that our BST holds 
            //unsweeped upper edges only, nothing else (i.e. original edges are in the BST as well)
            //we need this because our event queue is composed of vertices only and not edges

            while (eventQueue.Count > 0)
            {
                //Get event point from vertex event queue
                var en = eventQueue.GetEnumerator();
                en.MoveNext();
                var kvPair = en.Current;
                // The first entry of the SortedDictionary is its smallest point, and it is removed
                // before handling so the handler can add new vertices to the queue.
                eventQueue.Remove(kvPair.Key);

                HandleEventPoint(kvPair.Value);
            }
        }

        /// <summary>
        /// Sorts v's outgoing edges into upper ones (negative Y direction, or horizontal towards
        /// +X) and lower ones, retires the twins of lower ones from statusDict, then tests each
        /// upper edge against every edge still in statusDict and registers it unless a coincidental
        /// overlap deleted it.
        /// </summary>
        public void HandleEventPoint(Vertex v)
        {
            //Step A. Build the list of upper segments
            List<HalfEdge> segmentsUpperP =
                new List<HalfEdge>();

            List<HalfEdge> segmentsLowerP =
                new List<HalfEdge>();

            // Building these lists first matters because IntersectEdges below can add edges to
            // v.OutgoingEdges when it splits an edge at v.
            foreach (HalfEdge seg in v.OutgoingEdges)
            {
                Vector2 dir = seg.Direction;
                if (dir.Y < BigNum.Zero ||
                    (dir.Y == BigNum.Zero && dir.X > BigNum.Zero))
                {
                    segmentsUpperP.Add(seg);
                }
                else
                {
                    segmentsLowerP.Add(seg);
                }
            }


            foreach (var seg in segmentsLowerP)
            {

                // The twin of a lower edge runs the other way and so was classed as upper at its
                // own origin.
                statusDict.Remove(seg.TwinEdge);
            }

            foreach (var segi in segmentsUpperP)
            {
                HalfEdge segI = segi;

                HalfEdge segJ = segI;
                bool segIRemoved = false;
                foreach (HalfEdge st in statusDict.Values)
                {
                    segJ = st;
                    bool removed = false;
                    // segI is passed as e2, so a coincidental overlap deletes segI itself and
                    // stops its testing.
                    IntersectEdges(segJ, segI, out removed);
                    if (removed)
                    {
                        segIRemoved = true;
                        break;
                    }
                }

                //Add segI to status tree
                if (!segIRemoved)
                    statusDict.Add(segI, segI);
            }
        }

        private HalfEdge TrySuccessor(HalfEdge downEdge)
        {
            return null;
        }

        private HalfEdge TryPredecessor(HalfEdge downEdge)
        {
            return null;
        }
    }
}
