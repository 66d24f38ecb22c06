/*
 * Computes a straight skeleton of a closed contour and returns its arcs as 2D segments, drawing
 * each step onto the given Graphics. The constructor samples the contour into one circular list of
 * active vertices (a LAV), and BuildStraightSkeleton then gives each vertex shared edges and a
 * bisector and queues one nearest event per vertex. A popped edge event merges two neighbours into
 * a new vertex, a split event cuts a LAV in two at a reflex vertex, and each new vertex queues its
 * own event. Processed flags mark stale events, and each vertex's Node must point at its current
 * list node.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelleRex.Geometry.Curve;
using BelleRex.Geometry.Math;
using GeoAPI.Coordinates;
using GeoAPI.Geometries;
using NetTopologySuite.Coordinates;
using BelleRex.Geometry.Collections;
using BelleRex.Geometry.Draw;
using System.Windows.Forms;
using System.Threading;
using System.Drawing.Drawing2D;
using System.Drawing;

namespace BelleRex.Geometry.Operation.StraightSkeleton
{
    /// <summary>
    /// Holds the LAVs and the drawing surface shared by every step; the whole computation runs
    /// inside the constructor, so SkeletonEdges is complete once construction returns.
    /// </summary>
    public class StraightSkeleton
    {
        /// <summary>
        /// Skeleton arcs in the order they were found; empty when the contour is open or yields too
        /// few points.
        /// </summary>
        private List<Line2d> skeletonEdges;

        public List<Line2d> SkeletonEdges
        {
            get { return skeletonEdges; }
        }

        /// <summary>
        /// Length given to bisector rays and extended edge lines so that they act as unbounded; the
        /// constructor replaces this default with a value scaled to the contour.
        /// </summary>
        double InfiniteLength = 10000000000.0;

        /// <summary>
        /// Every LAV (list of active vertices); starts with one list for the contour and gains one
        /// list per split event whose opposite edge is found. The split search scans all of them.
        /// </summary>
        List<CircularList<Vertex>> setLAV = new List<CircularList<Vertex>>();

        /// <summary>
        /// Must be non-null: every step draws markers or strokes onto it.
        /// </summary>
        Graphics g = null;

        public StraightSkeleton(Graphics g, Curve.Curve2d contour)
        {
            // InfiniteLength is twice the square of the larger bounding-box side; a 300 by 200 box
            // gives 2 × 300² = 180000.
            double maxSize = System.Math.Max(contour.BoundingBox.SizeX, contour.BoundingBox.SizeY);
            InfiniteLength = maxSize * maxSize * 2;

            this.g = g;

            if (contour.IsClosed())
            {
                // The contour is sampled into parameters and then into points; when the last point
                // coincides with the first it is dropped so each corner appears once.
                List<double> paraList = contour.Approximate(10);
                List<Point3d> pointList = paraList.ConvertAll<Point3d>(u => contour.Position(u));
                int size = pointList.Count;
                if( pointList[0].AreCloseXY( pointList[size-1] ) )
                {
                    pointList.RemoveAt(size-1);
                }
                size--;

                // Fewer than three points cannot bound an area, so no LAV is created and the
                // skeleton comes out empty.
                if (size >= 3)
                {
                    CircularList<Vertex> vertexList = new CircularList<Vertex>();

                    foreach (Point3d p in pointList)
                    {
                        // Input points are flagged as polygon vertices, and the node returned by
                        // AddLast is stored so the vertex can reach its neighbours.
                        Vertex v = new Vertex(p, true);
                        v.Node = vertexList.AddLast(v);
                    }
                    setLAV.Add(vertexList);
                }
            }

            // Runs the full algorithm here, which also blocks for about one second per popped
            // event.
            skeletonEdges = BuildStraightSkeleton();
        }

        /// <summary>
        /// Runs the event loop over all LAVs and returns the arcs; each arc runs from a vertex to
        /// the event point that consumes it.
        /// </summary>
        private List<Line2d> BuildStraightSkeleton()
        {
            List<Line2d> lineList = new List<Line2d>();

            // AddEventsToQueue pushes one event per vertex it is called for; pop order comes from
            // the PrioritizeClosestIntersectionEvents comparer.
            IPriorityQueue<IntersectionEvent> eventQueue = new BinaryPriorityQueue<IntersectionEvent>(new PrioritizeClosestIntersectionEvents());

            foreach (CircularList<Vertex> vertexList in setLAV)
            {
                int i = 0;
                foreach (Vertex v in vertexList)
                {
                    // Each PreviousEdge reuses the predecessor's NextEdge object so neighbours
                    // share one Edge; the split search and the skipping of adjacent edges compare
                    // edges by reference. The first vertex has no predecessor edge yet, so it gets
                    // a temporary one.
                    if (i == 0)
                        v.PreviousEdge = new Edge(v.Node.Previous.Value, v);
                    else
                        v.PreviousEdge = v.Node.Previous.Value.NextEdge;

                    v.NextEdge = new Edge(v, v.Node.Next.Value);

                    // Red strokes ten units long draw each initial bisector.
                    v.Bisector = -Vector3d.Normalize(v.NextEdge.Normal() + v.PreviousEdge.Normal());
                    g.DrawLine(new Pen(Brushes.Red, 1), 
                        new PointF((float)(v.Point.X), (float)(v.Point.Y)),
                        new PointF((float)(v.Point.X + v.Bisector.X * 10), (float)(v.Point.Y + v.Bisector.Y * 10)));
                    i++;
                }

                // Replaces the temporary edge with the last vertex's NextEdge, closing the ring so
                // every edge object is shared by the two vertices it joins.
                vertexList.First.Value.PreviousEdge = vertexList.First.Previous.Value.NextEdge;

                foreach (Vertex v in vertexList)
                {
                    // Reflex is decided only once every vertex sits in the ring; reflex vertices
                    // also search for split events, convex ones only for edge events.
                    v.CalculateIfReflex();

                    EventType eventType = EventType.Edge;
                    if (v.IsReflex)
                        eventType = EventType.Split;
                    AddEventsToQueue(eventQueue, v, eventType, true);
                }
            }

            while (eventQueue.Count > 0)
            {
                // Pauses one second per popped event, so n events take at least n seconds.
                Thread.Sleep(1000);
                IntersectionEvent intersectionEvent = eventQueue.Pop();

                // An event naming a vertex already consumed by an earlier event is stale and
                // dropped; this is the only way events are invalidated, since none are removed
                // from the queue.
                if (intersectionEvent.VertexA.Processed || intersectionEvent.VertexB.Processed)
                    continue;

                Point3d p = intersectionEvent.Point;

                Vertex oppositeVertex = null;
                bool finished = false;

                // For edge events VertexA precedes VertexB in their LAV. If the vertex before A
                // has B as its own predecessor, the ring is B, opposite, A: a triangle whose three
                // vertices all meet at p.
                if (!intersectionEvent.VertexA.Processed)
                {
                    oppositeVertex = intersectionEvent.VertexA.Node.Previous.Value;
                    if (oppositeVertex.Node.Previous.Value == intersectionEvent.VertexB)
                        finished = true;
                }
                else if (!intersectionEvent.VertexB.Processed)
                {
                    oppositeVertex = intersectionEvent.VertexB.Node.Next.Value;
                    if (oppositeVertex.Node.Next.Value == intersectionEvent.VertexA)
                        finished = true;
                }

                // A closing triangle emits three arcs into p and retires all three vertices
                // without creating a new one.
                if (finished && intersectionEvent.EventType != EventType.Split)
                {
                    Line2d right = new Line2d(intersectionEvent.VertexA.Point, p);
                    lineList.Add(right);
                    GDIDraw.DrawLine(g, right, Color.Blue);

                    Line2d left = new Line2d(intersectionEvent.VertexB.Point, p);
                    lineList.Add(left);
                    GDIDraw.DrawLine(g, left, Color.Blue);

                    Line2d opposite = new Line2d(oppositeVertex.Point, p);
                    lineList.Add(opposite);
                    GDIDraw.DrawLine(g, opposite, Color.Blue);

                    intersectionEvent.VertexA.Processed = true;
                    intersectionEvent.VertexB.Processed = true;
                    oppositeVertex.Processed = true;
                }
                else
                {
                    // Edge event: A and B collapse into one new vertex at p that inherits A's
                    // previous edge and B's next edge.
                    if (intersectionEvent.EventType == EventType.Edge)
                    {
                        Line2d right = new Line2d(intersectionEvent.VertexA.Point, p);
                        lineList.Add(right);
                        GDIDraw.DrawLine(g, right, Color.Blue);

                        Line2d left = new Line2d(intersectionEvent.VertexB.Point, p);
                        lineList.Add(left);
                        GDIDraw.DrawLine(g, left, Color.Blue);

                        g.DrawEllipse(new Pen(Brushes.Gray, -1), 
                            new RectangleF((float)(p.X - 1), (float)(p.Y - 1), 2, 2));

                        Vertex v = new Vertex(p, false);
                        CircularList<Vertex> list;
                        // Both vertices are unprocessed after the stale check, so the list is A's
                        // and the new vertex replaces A and B in place.
                        if (intersectionEvent.VertexA.Processed)
                            list = intersectionEvent.VertexB.Node.List;
                        else
                            list = intersectionEvent.VertexA.Node.List;

                        if (intersectionEvent.VertexA.Processed)
                        {
                            CircularListNode<Vertex> cn = list.AddAfter(intersectionEvent.VertexB.Node, v);
                            v.Node = cn;

                            list.Remove(intersectionEvent.VertexB.Node);
                        }
                        else
                        {
                            // Inserting before A and then removing A and B leaves the new vertex
                            // between A's predecessor and B's successor.
                            CircularListNode<Vertex> cn = list.AddBefore(intersectionEvent.VertexA.Node, v);
                            v.Node = cn;

                            list.Remove(intersectionEvent.VertexA.Node);
                            if (!intersectionEvent.VertexB.Processed)
                                list.Remove(intersectionEvent.VertexB.Node);
                        }

                        v.PreviousEdge = intersectionEvent.VertexA.PreviousEdge;
                        v.NextEdge = intersectionEvent.VertexB.NextEdge;
                        // The new bisector comes from the inherited edges' directions (reversed
                        // incoming plus outgoing), not from their normals.
                        v.Bisector = Vector3d.Normalize((-v.PreviousEdge.Direction() + v.NextEdge.Direction()));

                        g.DrawLine(new Pen(Brushes.Pink, 0.4f), 
                            new PointF((float)(v.Point.X), (float)(v.Point.Y)),
                            new PointF((float)(v.Point.X + v.Bisector.X * 5), (float)(v.Point.Y + v.Bisector.Y * 5)));

                        // Queued for edge events only, so this vertex never looks for a split even
                        // when its corner is reflex.
                        AddEventsToQueue(eventQueue, v, EventType.Edge, true);


                        // Marking A and B turns every queued event that still names them stale.
                        intersectionEvent.VertexA.Processed = true;
                        intersectionEvent.VertexB.Processed = true;
                    }
                    else if (intersectionEvent.EventType == EventType.Split)
                    {
                        // For a split event VertexA and VertexB are the same reflex vertex, and
                        // OppositeEdge is the edge its bisector reaches.
                        Vertex vertexA = intersectionEvent.VertexA;

                        Line2d vertexLine = new Line2d(vertexA.Point, p);
                        GDIDraw.DrawLine(g, vertexLine, Color.Blue);
                        lineList.Add(vertexLine);

                        g.DrawEllipse(new Pen(Brushes.Black, -1), 
                            new RectangleF((float)(p.X - 1.2), (float)(p.Y - 1.2), 2.4f, 2.4f));

                        Vertex v1 = new Vertex(p, false);
                        Vertex v2 = new Vertex(p, false);
                        Edge e = intersectionEvent.OppositeEdge;
                        Vertex oppositeEdgeV1 = null;
                        Vertex oppositeEdgeV2 = null;
                        bool finded = false;

                        // Finds the pair that currently owns the opposite edge: the Edge object
                        // must be v's NextEdge and its successor's PreviousEdge, and p must lie
                        // left of v's bisector and right of vn's. After earlier splits the same
                        // Edge can sit between several pairs, and the bisector test picks the one
                        // whose span contains p.
                        foreach (CircularList<Vertex> list in setLAV)
                        {
                            foreach (Vertex v in list)
                            {
                                Vertex vn = v.Node.Next.Value;

                                if (v.NextEdge == e && vn.PreviousEdge == e)
                                {
                                    bool leftV = Predicates.LeftOf(v.Point, v.Point + v.Bisector * 10, p);
                                    bool rightV = Predicates.RightOf(vn.Point, vn.Point + vn.Bisector * 10, p);

                                    if (leftV && rightV)
                                    {
                                        oppositeEdgeV1 = v;
                                        oppositeEdgeV2 = vn;
                                        finded = true;
                                        break;
                                    }
                                }
                            }
                            if (finded)
                                break;
                        }

                        // If no pair matches, only the arc from A is kept and A is retired below
                        // without new vertices.
                        if (finded)
                        {
                            CircularList<Vertex> list = 
                                oppositeEdgeV1.Node.List == null ?
                                oppositeEdgeV2.Node.List : oppositeEdgeV1.Node.List;

                            // v1 goes right after the opposite edge's first vertex, taking the
                            // opposite edge as incoming and A's outgoing edge as outgoing.
                            CircularListNode<Vertex> cn1 = list.AddAfter(oppositeEdgeV1.Node, v1);
                            v1.Node = cn1;

                            v1.PreviousEdge = e;
                            v1.NextEdge = vertexA.NextEdge;
                            v1.Bisector = Vector3d.Normalize((-v1.PreviousEdge.Direction() + v1.NextEdge.Direction()));

                            g.DrawLine(new Pen(Brushes.DarkRed, 0.4f), 
                                new PointF((float)(v1.Point.X), (float)(v1.Point.Y)),
                                new PointF((float)(v1.Point.X + v1.Bisector.X * 5), (float)(v1.Point.Y + v1.Bisector.Y * 5)));


                            // A's successor is captured before A's node is removed; together with
                            // v1's node it marks where the list is split.
                            CircularListNode<Vertex> cn2 = vertexA.Node.Next;
                            list.Remove(vertexA.Node);

                            // The part returned by Split becomes a new LAV and receives v2 at its
                            // front.
                            CircularList<Vertex> newList = list.Split(cn1, cn2);

                            CircularListNode<Vertex> cn3 = newList.AddFirst(v2);
                            v2.Node = cn3;

                            // v2 mirrors v1: A's incoming edge plus the opposite edge as outgoing,
                            // so the two new vertices replace A on both sides of the cut.
                            v2.PreviousEdge = vertexA.PreviousEdge;
                            v2.NextEdge = e;
                            v2.Bisector = Vector3d.Normalize((e.Direction() - v2.PreviousEdge.Direction()));

                            g.DrawLine(new Pen(Brushes.Purple, 0.4f), 
                                new PointF((float)(v2.Point.X), (float)(v2.Point.Y)),
                                new PointF((float)(v2.Point.X + v2.Bisector.X * 5), (float)(v2.Point.Y + v2.Bisector.Y * 5)));

                            // Rewrites the Node of each vertex in the new list, walking Count
                            // nodes from v2's, so later neighbour lookups through Node read the
                            // new list.
                            CircularListNode<Vertex> nodeAux = cn3;
                            int vertexNumberInNewList = newList.Count;
                            while (vertexNumberInNewList-- > 0)
                            {
                                nodeAux.Value.Node = nodeAux;
                                nodeAux = nodeAux.Next;
                            }

                            // Adding the list lets later split searches see its edges.
                            setLAV.Add(newList);

                            // Both new vertices search for edge events only.
                            AddEventsToQueue(eventQueue, v1, EventType.Edge, true);
                            AddEventsToQueue(eventQueue, v2, EventType.Edge, true);
                        }

                        // A is retired whether or not the opposite edge was found.
                        vertexA.Processed = true;
                    }
                }
            }

            return lineList;
        }

        /// <summary>
        /// Collects candidate events for v, sorts them by Distance and pushes only the smallest,
        /// marked with an orange circle; nothing is queued when there are no candidates. The
        /// initial flag is only passed on.
        /// </summary>
        private void AddEventsToQueue(
            IPriorityQueue<IntersectionEvent> eventQueue,
            Vertex v,
            EventType eventType, bool initial)
        {
            List<IntersectionEvent> events = GetIntersectionEvents(v, eventType, initial);
            if (events.Count > 0)
            {
                events.Sort(new Comparison<IntersectionEvent>((IntersectionEvent e1, IntersectionEvent e2) => 
                    { return e1.Distance.CompareTo( e2.Distance ); }));
                eventQueue.Push(events[0]);

                g.DrawEllipse(new Pen(Brushes.Orange, -1), 
                    new RectangleF((float)(events[0].Point.X - 1), (float)(events[0].Point.Y - 1), 2, 2));
            }
        }

        /// <summary>
        /// Returns up to three candidates for v: where its bisector ray meets the next vertex's,
        /// where it meets the previous vertex's, and for split type one split point on a
        /// non-adjacent edge.
        /// </summary>
        private List<IntersectionEvent> GetIntersectionEvents(Vertex v, EventType eventType, bool initial)
        {
            List<IntersectionEvent> eventList = new List<IntersectionEvent>();

            // The model threshold is saved here and written back before returning, so the global
            // tolerance leaves this method as it entered on normal return.
            double thresh = ActiveTolerance.Tolerance.ModelThreshold;

            Vertex vNext = v.Node.Next.Value;
            Vertex vPrev = v.Node.Previous.Value;

            Line2d lv = new Line2d(v.Point, v.Bisector, InfiniteLength);
            Line2d lPrev = new Line2d(vPrev.Point, vPrev.Bisector, InfiniteLength);
            Line2d lNext = new Line2d(vNext.Point, vNext.Bisector, InfiniteLength);

            CurveCurveIntersectResult resultVNext = lv.Intersect(lNext);
            IntersectionEvent eventVNext = null;
            if (resultVNext.IntersectPoints.Count > 0)
            {
                resultVNext.SortPoints(v.Point);

                // VertexA is v and VertexB is vNext, keeping A before B in ring order; Distance is
                // measured to v's next edge.
                eventVNext = new IntersectionEvent(resultVNext.IntersectPoints[0].Point, EventType.Edge);
                eventVNext.Distance = v.NextEdge.Distance(eventVNext.Point);
                eventVNext.VertexB = vNext;
                eventVNext.VertexA = v;

                eventList.Add(eventVNext);
            }

            CurveCurveIntersectResult resultVPrev = lv.Intersect(lPrev);
            IntersectionEvent eventVPrev = null;
            if (resultVPrev.IntersectPoints.Count > 0)
            {
                resultVPrev.SortPoints(v.Point);

                // Here vPrev is A and v is B, so A still precedes B; this Distance is also
                // measured to v's next edge.
                eventVPrev = new IntersectionEvent(resultVPrev.IntersectPoints[0].Point, EventType.Edge);
                eventVPrev.Distance = v.NextEdge.Distance(eventVPrev.Point);
                eventVPrev.VertexB = v;
                eventVPrev.VertexA = vPrev;

                eventList.Add(eventVPrev);
            }

            // Split candidates are searched only when the caller asks for Split, which happens for
            // initially reflex vertices.
            if (eventType == EventType.Split)
            {
                Edge eNextEdge = v.NextEdge;
                // Both of v's edges are extended in each direction into full lines.
                Line2d lNextEdge = eNextEdge.CreateLine(InfiniteLength, InfiniteLength);

                Edge ePreviousEdge = v.PreviousEdge;
                Line2d lPreviousEdge = ePreviousEdge.CreateLine(InfiniteLength, InfiniteLength);

                List<SplitPoint> splitPoints = new List<SplitPoint>();

                foreach (CircularList<Vertex> vertexList in setLAV)
                {
                    foreach (Vertex vertex in vertexList)
                    {
                        Edge eE = vertex.NextEdge;
                        // Edges adjacent to v are skipped by reference, which depends on
                        // neighbours sharing Edge objects.
                        if (eE == ePreviousEdge || eE == eNextEdge) 
                            continue;

                        Line2d lE = eE.CreateLine(InfiniteLength, InfiniteLength);

                        // An edge whose line v's bisector never reaches cannot be split by v.
                        CurveCurveIntersectResult resultLV = lv.Intersect(lE);
                        if (resultLV.IntersectPoints.Count == 0)
                            continue;

                        Line2d lEBisector = null;
                        Vector3d bisector = Vector3d.Undefined;

                        // A bisector of the angle between one of v's edge lines and eE's line is
                        // built from their directions, starting where the two lines cross. v's
                        // next edge is used unless parallel to eE, then the previous edge; if both
                        // are parallel the edge is skipped.
                        if (lEBisector == null && (!lNextEdge.IsParallel(lE)))
                        {
                            lEBisector = lNextEdge;
                            bisector = Vector3d.Normalize((-eE.Direction() + eNextEdge.Direction()));
                        }
                        if (lEBisector == null && (!lPreviousEdge.IsParallel(lE)))
                        {
                            lEBisector = lPreviousEdge;
                            bisector = Vector3d.Normalize((eE.Direction() - ePreviousEdge.Direction()));
                        }

                        if (lEBisector != null)
                        {
                            CurveCurveIntersectResult result = lEBisector.Intersect(lE);
                            if (result.IntersectPoints.Count > 0)
                            {
                                Point3d ptIntersect = result.IntersectPoints[0].Point;
                                Line2d biLine = new Line2d(ptIntersect, ptIntersect + bisector * InfiniteLength);

                                // Where v's bisector meets that angle bisector is the candidate
                                // split point.
                                CurveCurveIntersectResult resultI1I2 = lv.Intersect(biLine);
                                if (resultI1I2.IntersectPoints.Count > 0)
                                {
                                    Point3d p = resultI1I2.IntersectPoints[0].Point;

                                    // p is kept only between eE's end bisectors and on eE's inner
                                    // side; the interior is taken to be right of each directed
                                    // edge, matching the left-turn reflex test in Vertex.
                                    bool leftOfE1 = Predicates.LeftOf(eE.V1.Point, eE.V1.Point + eE.V1.Bisector * 10, p);
                                    bool rightOfE2 = Predicates.RightOf(eE.V2.Point, eE.V2.Point + eE.V2.Bisector * 10, p);
                                    bool inner = Predicates.RightOf(eE.V1.Point, eE.V2.Point, p);
                                    if (leftOfE1 && rightOfE2 && inner)
                                    {
                                        splitPoints.Add(new SplitPoint(p, eE));
                                    }
                                }
                            }
                        }
                    }
                }

                // The split point nearest v wins; squared distance gives the same order as
                // distance.
                splitPoints.Sort(new Comparison<SplitPoint>((SplitPoint p1, SplitPoint p2) => 
                    { return v.Point.DistanceSq(p1.p).CompareTo(v.Point.DistanceSq(p2.p)); }));

                if (splitPoints.Count > 0)
                {
                    SplitPoint first = splitPoints[0];

                    // A split event names v as both A and B, which the main loop relies on.
                    IntersectionEvent e = new IntersectionEvent(first.p, EventType.Split);
                    e.Distance = v.NextEdge.Distance(e.Point);
                    e.VertexB = v;
                    e.VertexA = v;
                    e.OppositeEdge = first.oppositeEdge;

                    eventList.Add(e);
                }
            }

            ActiveTolerance.Tolerance.ModelThreshold = thresh;

            return eventList;
        }
    }

    /// <summary>
    /// A LAV vertex: a point, its two incident edges, the bisector along which it moves, and
    /// bookkeeping for the event loop.
    /// </summary>
    public class Vertex
    {
        private Point3d p;
        /// <summary>
        /// Set once an event consumes the vertex; events naming a processed vertex are discarded.
        /// </summary>
        private bool processed = false;
        private bool isReflex;
        private Vector3d bisector;
        private Edge nextEdge, prevEdge;
        /// <summary>
        /// The vertex's current node in its LAV; neighbours are read through it, so it must be
        /// refreshed whenever the vertex moves to another list.
        /// </summary>
        private CircularListNode<Vertex> node;

        /// <summary>
        /// True for vertices taken from the contour, false for those created at event points.
        /// </summary>
        private bool polygonVertex;

        public Point3d Point
        {
            get { return p; }
        }

        public Vector3d Bisector
        {
            get { return bisector; }
            set { bisector = value; }
        }

        public bool Processed
        {
            get { return processed; }
            set { processed = value; }
        }

        public bool IsReflex
        {
            get { return isReflex; }
        }

        public Edge NextEdge
        {
            get { return nextEdge; }
            set { nextEdge = value; }
        }

        public Edge PreviousEdge
        {
            get { return prevEdge; }
            set { prevEdge = value; }
        }

        public CircularListNode<Vertex> Node
        {
            get { return node; }
            set { node = value; }
        }

        public bool IsPolygonVertex
        {
            get { return polygonVertex; }
        }

        public Vertex(Point3d p, bool polygonVertex)
        {
            this.p = p;
            processed = false;
            // The bisector stays Undefined until the event loop assigns it.
            bisector = Vector3d.Undefined;
            nextEdge = null;
            prevEdge = null;
            isReflex = false;


            this.polygonVertex = polygonVertex;
        }

        /// <summary>
        /// Sets IsReflex only while the vertex is in a list; otherwise the previous value stays.
        /// Left-turn corners count as reflex.
        /// </summary>
        public void CalculateIfReflex()
        {
            if (node != null && node.List != null)
            {
                Vertex vPrev = node.Previous.Value;
                Vertex vNext = node.Next.Value;

                isReflex = Predicates.LeftOf(vPrev.Point, p, vNext.Point);
            }
        }
    }
}
