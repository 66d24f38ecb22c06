/*
 * Triangulates a simple polygon stored in a DCEL and refines the mesh by inserting points.
 * CreateTriangulationFromSimplePolygon resets state, builds the DCEL, splits it into y-monotone
 * pieces with MakeMonotoneDCEL, then triangulates each piece with TriangulateMontoneDCEL.
 * TriangulateMontoneDCEL also indexes the triangle centroids in a quadtree and attaches that
 * quadtree to the DCEL. InsertPointInTriangle uses this index to find a nearby triangle and walk
 * to the one holding the point, and scans every face when no index is attached.
 * RunRuppertsAlgorithm repeats such insertions until a whole pass adds nothing. The helper map is
 * shared sweep state, cleared at the start of each MakeMonotoneDCEL.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelleRex.Geometry.Math;
using BelleRex.Geometry.Curve;
using BelleRex.Geometry.Operation.Search.Quadtree;
using BelleRex.Geometry.Operation.Search;

namespace BelleRex.Geometry.Operation.Tessellation
{
    /// <summary>
    /// One instance owns one DCEL and one centroid quadtree, and each Create call refills both.
    /// </summary>
    public class Triangulator
    {
        /// <summary>
        /// Sweep helper of each half-edge during MakeMonotoneDCEL: the vertex half-edge last set
        /// for it, which receives a diagonal if it turns out to be a merge vertex.
        /// </summary>
        private Dictionary<DCELHalfEdge, DCELHalfEdge> _Helpers;

        public DCEL DCEL { get; set; }
        public QuadTreeManager QuadTreeTriangleCentroids { get; set; }

        /// <summary>
        /// Event order for the sweeps. Origins are rounded to 4 decimals, larger Y comes first,
        /// then smaller X, then hash code, so distinct half-edges at one rounded point still get a
        /// fixed order. Example: (0,5) and (3,5) tie on Y and (0,5) sorts first; (1,2.00004) and
        /// (1,2.00001) both round to (1,2) and are ordered by hash code.
        /// </summary>
        public Comparison<DCELHalfEdge> comparisonHalfEdgeY = (x, y) =>
        {
            Point3d p0 = new Point3d(System.Math.Round(x.Origin.Point.X, 4), System.Math.Round(x.Origin.Point.Y, 4));
            Point3d p1 = new Point3d(System.Math.Round(y.Origin.Point.X, 4), System.Math.Round(y.Origin.Point.Y, 4));
            if (p0.Y < p1.Y) return 1;
            else if (p0.Y > p1.Y) return -1;

            if (p0.X < p1.X) return -1;
            else if (p0.X > p1.X) return 1;

            // Two different half-edges with equal hash codes and equal rounded origins compare as
            // 0.
            int h0 = x.GetHashCode(); 
            int h1 = y.GetHashCode();

            if(h0 == h1) return 0;
            else if (h0 < h1)
                return -1;
            else
                return 1;
        };

        /// <summary>
        /// Key order of the status trees in MakeMonotoneDCEL: rounded origin X ascending, then Y,
        /// then hash code. A tree neighbour therefore depends only on where origins fall in X, e.g.
        /// (2,9) sorts before (3,0).
        /// </summary>
        public Comparison<DCELHalfEdge> comparisonHalfEdgeX = (x, y) =>
        {
            Point3d p0 = new Point3d(System.Math.Round(x.Origin.Point.X, 4), System.Math.Round(x.Origin.Point.Y, 4));
            Point3d p1 = new Point3d(System.Math.Round(y.Origin.Point.X, 4), System.Math.Round(y.Origin.Point.Y, 4));
            if (p0.X < p1.X) return -1;
            else if (p0.X > p1.X) return 1;

            if (p0.Y < p1.Y) return -1;
            else if (p0.Y > p1.Y) return 1;

            int h0 = x.GetHashCode();
            int h1 = y.GetHashCode();

            if(h0 == h1) return 0;
            if (h0 < h1)
                return -1;
            else
                return 1;
        };

        #region Constructors
        /// <summary>
        /// Queries on the centroid quadtree are set to return the nearest DCELFace inside the
        /// selection rectangle, which is the entry InsertPointInTriangle reads from NearestValues.
        /// </summary>
        public Triangulator()
        {
            QuadTreeTriangleCentroids = new QuadTreeManager();
            QuadTreeTriangleCentroids.MergeEqualValues = false;
            QuadTreeTriangleCentroids.Collector.SetTypeNearest(SearchCollector.QueryTypeNearest.NearestInRectangle);
            QuadTreeTriangleCentroids.Collector.ClearNearestSelectionTypes();
            QuadTreeTriangleCentroids.Collector.AddNearestSelectionType(typeof(DCELFace));

            this.DCEL = new DCEL();
            _Helpers = new Dictionary<DCELHalfEdge, DCELHalfEdge>();
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Reset must come first so old helpers and centroids don't mix in, and
        /// TriangulateMontoneDCEL must follow MakeMonotoneDCEL because its sweep is the
        /// monotone-polygon one.
        /// </summary>
        public void CreateTriangulationFromSimplePolygon(List<Tuple<Point3d, Object>> pointDatas)
        {
            this.Reset();
            this.DCEL.CreateFromSimplePolygon(pointDatas);
            MakeMonotoneDCEL(this.DCEL);
            TriangulateMontoneDCEL(this.DCEL);         
        }

        public bool InsertPointInTriangle(Point3d point, object vertexData)
        {
            return Triangulator.InsertPointInTriangle(this.DCEL, point, vertexData);
        }

        /// <summary>
        /// Returns true once the point is added inside a triangle. Returns false when it lands on
        /// an existing vertex, when the walk revisits a half-edge, when no crossing edge is found
        /// in a face with holes, or when no face turns up even at the quadtree root.
        /// </summary>
        public static bool InsertPointInTriangle(DCEL dcel, Point3d point, object vertexData)
        {
            if (dcel.QuadTreeTriangleCentroids != null && dcel.QuadTreeTriangleCentroids.RootCell != null)
            {
                QuadCell cell = dcel.QuadTreeTriangleCentroids.RootCell.FindCell(point);

                // A point outside the quadtree root has no cell, so the search starts from the root.
                if (cell == null) cell = dcel.QuadTreeTriangleCentroids.RootCell;

                // The search box is centred on the point and reaches one cell size each way, so it
                // starts small at a leaf and grows as the loop climbs. Example: a 2 by 3 cell
                // gives a box from point-(2,3) to point+(2,3).
                BoundingBox3d b = new BoundingBox3d(point - (Vector3d.Xaxis * cell.Area.SizeX + Vector3d.Yaxis * cell.Area.SizeY),
                        point + (Vector3d.Xaxis * cell.Area.SizeX + Vector3d.Yaxis * cell.Area.SizeY));

                while (cell != null)
                {
                    b = new BoundingBox3d(point - (Vector3d.Xaxis * cell.Area.SizeX + Vector3d.Yaxis * cell.Area.SizeY),
                        point + (Vector3d.Xaxis * cell.Area.SizeX + Vector3d.Yaxis * cell.Area.SizeY));

                    dcel.QuadTreeTriangleCentroids.Collector.SetSelectionArea(b);

                    dcel.QuadTreeTriangleCentroids.Query();

                    SearchValue value = dcel.QuadTreeTriangleCentroids.Collector.NearestValues[typeof(DCELFace)];

                    // Undefined means no indexed centroid lies in the box, and the loop climbs to
                    // the parent cell.
                    if (!value.Undefined)
                    {
                        DCELFace triangularFace = (DCELFace)value.References[0];

                        DCELHalfEdge nextHalfEdge = triangularFace.OuterComponent;

                        // Visited half-edges; meeting one again means the walk is circling, so it
                        // gives up instead of looping forever.
                        Stack<DCELHalfEdge> halfEdgeHistories = new Stack<DCELHalfEdge>();
                        while (true)
                        {
                            if (halfEdgeHistories.Contains(nextHalfEdge))
                                return false;
                            else
                            {
                                halfEdgeHistories.Push(nextHalfEdge);

                                // Each step tries the face of the current half-edge. Positive
                                // codes mean the point was placed; PointOnVertex makes the method
                                // report false.
                                DCEL.DCELAddPointCode code = dcel.AddPointInsideTriangularFaceCodeReturn(nextHalfEdge.IncidentFace, point, vertexData);
                                if (code > 0) return true;
                                if (code == DCEL.DCELAddPointCode.PointOnVertex) return false;

                                // Otherwise the walk steps toward the point:
                                // GetNextHalfEdgeIntersection picks the next half-edge, and its
                                // incident face is tried on the next turn.
                                DCELHalfEdge ne =
                                    DCEL.GetNextHalfEdgeIntersection(nextHalfEdge,
                                        point, nextHalfEdge);

                                // If that face has holes, the step is taken from the hole
                                // boundaries instead. Each inner component is tried, starting
                                // after ne when ne is one of them, until one yields a half-edge;
                                // none ends the search with false.
                                if (ne.IncidentFace.InnerComponents.Count > 0)
                                {
                                    DCELHalfEdge nne = null;
                                    foreach (DCELHalfEdge ine in ne.IncidentFace.InnerComponents)
                                    {
                                        if (ine == ne)
                                            nne = DCEL.GetNextHalfEdgeIntersection(ine.Next,
                                                                point, ne);
                                        else
                                            nne = DCEL.GetNextHalfEdgeIntersection(ine,
                                                                point, ne);
                                        if (nne != null) break;
                                    }
                                    if (nne == null) return false;
                                    else ne = nne;
                                }
                                nextHalfEdge = ne;
                            }
                        }
                    }

                    // No face in this box: widen it by moving to the parent cell. Past the root,
                    // cell becomes null and the method returns false.
                    cell = cell.Parent;
                }
            }
            else
            {
                // Without a centroid index, e.g. after Reset, each face is tried in order until
                // one accepts the point.
                foreach (DCELFace face in dcel.Faces)
                {
                    if (dcel.AddPointInsideTriangularFace(face, point, vertexData))
                        return true;
                }
            }
            return false;

        }

        /// <summary>
        /// Inserts points at triangles that IsUglyTriangle flags under the three thresholds. Any
        /// successful insertion forces another full pass, so the method returns only after a pass
        /// that adds nothing.
        /// </summary>
        public void RunRuppertsAlgorithm(Angle uglyAngle, double minTriangleMaxEdgeLength, double minimumTriangleArea)
        {
            bool finish = false;

            while (!finish)
            {
                finish = true;

                // Count is re-read on each iteration, so faces created by insertions in this pass
                // are visited in the same pass.
                for (int i = 0; i < this.DCEL.Faces.Count; i++)
                {
                    DCELFace face = this.DCEL.Faces[i];
                    if (face.IsUglyTriangle(uglyAngle, minTriangleMaxEdgeLength, minimumTriangleArea))
                    {
                        Point3d center;
                        double radius;
                        // The target is the circumcentre of the three corners; if the circle can't
                        // be built, the face is left alone in this pass.
                        if (BelleRex.Geometry.Math.Trigonometry.Create3PointCircleXY(face.OuterComponent.Origin.Point, face.OuterComponent.Next.Origin.Point,
                            face.OuterComponent.Prev.Origin.Point, out center, out radius))
                        {
                            // The circumcentre goes through the quadtree walk and may land in a
                            // different triangle. If that fails (outside the mesh, on a vertex,
                            // walk gave up), the longest edge of this face is split instead.
                            if (this.InsertPointInTriangle(center))
                            {
                                finish = false;
                            }
                            else
                            {
                                // v1, v2 and v3 run from each corner back to the one before, in
                                // the order Origin, Next, Next.Next, and their squared lengths
                                // pick the longest. Example: corners (0,0), (4,0), (0,1) give 16,
                                // 17 and 1, so v2 wins and the point is (4,0)+(-2,0.5)=(2,0.5),
                                // the midpoint of that edge.
                                Vector3d v1 = face.OuterComponent.Origin.Point - face.OuterComponent.Next.Origin.Point;
                                Vector3d v2 = face.OuterComponent.Next.Origin.Point - face.OuterComponent.Next.Next.Origin.Point;
                                Vector3d v3 = face.OuterComponent.Next.Next.Origin.Point - face.OuterComponent.Origin.Point;

                                double v1l = v1.LengthSq();
                                double v2l = v2.LengthSq();
                                double v3l = v3.LengthSq();

                                double mv = System.Math.Max(v1l, System.Math.Max(v2l, v3l));

                                // mv is exactly one of the three values, so == matches it; on ties
                                // v1 is checked first, then v2.
                                if (mv == v1l)
                                {
                                    // The midpoint goes straight into this face, not through the
                                    // walk.
                                    if (this.DCEL.AddPointInsideTriangularFace(face, face.OuterComponent.Origin.Point + (-v1 * 0.5)))
                                    {
                                        finish = false;
                                    }

                                }
                                else if (mv == v2l)
                                {
                                    if (this.DCEL.AddPointInsideTriangularFace(face, face.OuterComponent.Next.Origin.Point + (-v2 * 0.5)))
                                    {
                                        finish = false;
                                    }
                                }
                                else
                                {
                                    if (this.DCEL.AddPointInsideTriangularFace(face, face.OuterComponent.Next.Next.Origin.Point + (-v3 * 0.5)))
                                    {
                                        finish = false;
                                    }
                                }
                            }
                        }


                    }
                }

            }
        }

        /// <summary>
        /// Sets triangulation to the default properties.
        /// </summary>
        public void Reset()
        {
            // The DCEL loses its centroid index before it is reset, so InsertPointInTriangle scans
            // faces until the next triangulation attaches a new index.
            this.DCEL.QuadTreeTriangleCentroids = null;
            this.DCEL.Reset();
            this._Helpers.Clear();
            this.QuadTreeTriangleCentroids.Clear();
        }

        public void ClearHelpers()
        {
            this._Helpers.Clear();
        }

        public DCELHalfEdge GetHelper(DCELHalfEdge halfEdge)
        {
            DCELHalfEdge helper = null;
            // Leaves null for a half-edge that has no helper yet.
            this._Helpers.TryGetValue(halfEdge, out helper);
            return helper;
        }

        public void SetHelper(DCELHalfEdge halfEdge, DCELHalfEdge helper)
        {
            DCELHalfEdge he = null;
            // Inserts or overwrites, so only the latest helper per half-edge is kept.
            bool exists = this._Helpers.TryGetValue(halfEdge, out he);
            if (exists)
                this._Helpers[halfEdge] = helper;
            else
                this._Helpers.Add(halfEdge, helper);
        }

        /// <summary>
        /// Converts the dcel into y-monotone dcel.
        /// </summary>
        /// <param name="dcel">The DCEL</param>
        public void MakeMonotoneDCEL(DCEL dcel)
        {
            // Helpers from an earlier sweep are dropped so stale entries can't produce diagonals.
            ClearHelpers();

            //Step 1
            List<DCELHalfEdge> Q = new List<DCELHalfEdge>();
            // Every half-edge of every inner-component cycle becomes one event, standing for its
            // origin vertex.
            foreach (DCELFace face in dcel.Faces)
            {
                if (face.InnerComponents.Count > 0)
                {
                    foreach (DCELHalfEdge inner in face.InnerComponents)
                    {
                        Q.Add(inner);
                        DCELHalfEdge nextFromInner = inner.Next;
                        while (nextFromInner != inner)
                        {
                            Q.Add(nextFromInner);
                            nextFromInner = nextFromInner.Next;
                        }
                    }
                }
            }
            // Events are then handled top to bottom, left to right on equal Y.
            Q.Sort(comparisonHalfEdgeY);

            //Step 2
            BelleRex.Geometry.Collections.RedBlackTree<DCELHalfEdge> T =
                new Collections.RedBlackTree<DCELHalfEdge>(comparisonHalfEdgeX);

            // T holds the half-edge of each active vertex and cT its Prev, both ordered by
            // comparisonHalfEdgeX. A neighbour found in cT is turned back into the matching edge
            // through .Next.
            BelleRex.Geometry.Collections.RedBlackTree<DCELHalfEdge> cT =
                new Collections.RedBlackTree<DCELHalfEdge>(comparisonHalfEdgeX);

            int index = -1;

            while (Q.Count > 0)
            {
                index++;

                // Events are taken from the front of the sorted list, one per iteration.
                DCELHalfEdge vertex = Q[0];
                Q.RemoveAt(0);

                switch (vertex.VertexType())
                {
                    case VertexType.Start:
                        {
                            // Start vertex: its edge enters T, its Prev enters cT, and it becomes
                            // its own helper.
                            T.Add(vertex);

                            cT.Add(vertex.Prev);

                            this.SetHelper(vertex, vertex);
                            break;
                        }
                    case VertexType.End:
                        {
                            {
                                // The edge that ends here is vertex.Next in T. If that edge's
                                // helper is a merge vertex, a diagonal joins the two before the
                                // edge leaves both trees; vertex.Next.Prev is the vertex itself.
                                if (this.GetHelper(vertex.Next).VertexType() == VertexType.Merge)
                                {
                                    dcel.AddDiagonal(vertex.Origin, this.GetHelper(vertex.Next).Origin);
                                }
                            }
                            T.Remove(vertex.Next);

                            {
                                cT.Remove(vertex.Next.Prev);
                            }

                            break;
                        }
                    case VertexType.Regular:
                        {
                            Vector3d vn, vp;
                            // vn runs from the next vertex to this one and vp from this one to the
                            // previous. Both are turned a quarter counter-clockwise in XY, and
                            // their sum vr decides which branch handles the vertex.
                            vn = Vector3d.Normalize(vertex.Origin.Point - vertex.Next.Origin.Point);
                            vp = Vector3d.Normalize(vertex.Prev.Origin.Point - vertex.Origin.Point);
                            vn.MakeOrthogonalCCWXY();
                            vp.MakeOrthogonalCCWXY();
                            Vector3d vr = vn + vp;

                            // Rounding to 6 decimals lets tiny X values count as zero so Y
                            // decides. Example: vr=(0.0000004, 1.2) rounds to (0, 1.2) and takes
                            // the first branch; vr=(-0.3, 5) takes the else branch.
                            double rx = System.Math.Round(Vector3d.Xaxis.Dot(vr), 6);
                            double ry = System.Math.Round(Vector3d.Yaxis.Dot(vr), 6);

                            // First branch: the old edge and its helper are retired as at an end
                            // vertex, then the vertex's own edge is inserted as at a start vertex.
                            if (rx > 0 || rx == 0.0 && ry > 0)
                            {
                                {
                                    if (this.GetHelper(vertex.Next).VertexType() == VertexType.Merge)
                                        dcel.AddDiagonal(vertex.Origin, this.GetHelper(vertex.Next).Origin);
                                }

                                T.Remove(vertex.Next);
                                {
                                    cT.Remove(vertex.Next.Prev);
                                }

                                T.Add(vertex);
                                {
                                    cT.Add(vertex.Prev);
                                }

                                this.SetHelper(vertex, vertex);
                            }
                            else
                            {
                                {
                                    // Else branch: find the edge to the left from either tree and
                                    // make this vertex its helper, first adding a diagonal if the
                                    // old helper is a merge vertex.
                                    BelleRex.Geometry.Collections.RedBlackItem<DCELHalfEdge> nnem =
                                       T.GetPrevious(vertex);
                                    BelleRex.Geometry.Collections.RedBlackItem<DCELHalfEdge> nnec =
                                        cT.GetPrevious(vertex);

                                    DCELHalfEdge weitest = null;                                   


                                    // When both trees give a neighbour and they are different
                                    // edges, each edge is extended to an infinite line and the one
                                    // nearer the vertex wins; ties go to the T neighbour.
                                    if (nnem != null && !nnem.Nil && nnec != null && !nnec.Nil && nnem.Key != nnec.Key.Next)
                                    {
                                        Curve.Line3d lineLeft, lineRight;

                                        lineLeft = new Curve.Line3d(nnem.Key.Prev.Origin.Point, nnem.Key.Origin.Point);
                                        lineLeft.LineExtend = CurveExend.CurveExtendBoth;

                                        lineRight = new Curve.Line3d(nnec.Key.Origin.Point, nnec.Key.Next.Origin.Point);
                                        lineRight.LineExtend = CurveExend.CurveExtendBoth;

                                        if (lineLeft.Distance(vertex.Origin.Point) > lineRight.Distance(vertex.Origin.Point))
                                        {
                                            weitest = nnec.Key.Next;
                                        }
                                        else
                                        {
                                            weitest = nnem.Key;
                                        }
                                    }
                                    else if (nnem != null && !nnem.Nil)
                                    {
                                        weitest = nnem.Key;
                                    }
                                    else if (nnec != null && !nnec.Nil)
                                    {
                                        weitest = nnec.Key.Next;
                                    }

                                    // With no neighbour in either tree, no helper changes.
                                    if (weitest != null)
                                    {
                                        if (this.GetHelper(weitest).VertexType() == VertexType.Merge)
                                            dcel.AddDiagonal(vertex.Origin, this.GetHelper(weitest).Origin);
                                        this.SetHelper(weitest, vertex);
                                    }

                                }

                            }

                            break;
                        }
                    case VertexType.Split:
                        {
                            // Split vertex: the left edge is chosen as in the regular case, then a
                            // diagonal is always added to that edge's helper, whatever its type.
                            BelleRex.Geometry.Collections.RedBlackItem<DCELHalfEdge> nnem =
                                        T.GetPrevious(vertex);

                            BelleRex.Geometry.Collections.RedBlackItem<DCELHalfEdge> nnec =
                                        cT.GetPrevious(vertex);

                            DCELHalfEdge closest = null;

                            if (nnem != null && !nnem.Nil && nnec != null && !nnec.Nil && nnem.Key != nnec.Key.Next)
                            {
                                Curve.Line3d lineLeft, lineRight;

                                lineLeft = new Curve.Line3d(nnem.Key.Prev.Origin.Point, nnem.Key.Origin.Point);
                                lineLeft.LineExtend = CurveExend.CurveExtendBoth;

                                lineRight = new Curve.Line3d(nnec.Key.Origin.Point, nnec.Key.Next.Origin.Point);
                                lineRight.LineExtend = CurveExend.CurveExtendBoth;

                                if (lineLeft.Distance(vertex.Origin.Point) > lineRight.Distance(vertex.Origin.Point))
                                {
                                    closest = nnec.Key.Next;
                                }
                                else
                                {
                                    closest = nnem.Key;
                                }                              
                            }
                            else if (nnem != null && !nnem.Nil)
                            {
                                closest = nnem.Key;
                            }
                            else if (nnec != null && !nnec.Nil)
                            {
                                closest = nnec.Key.Next;
                            }

                            // If no left edge is found, the vertex's own edge never enters T or
                            // cT.
                            if (closest != null)
                            {
                                dcel.AddDiagonal(vertex.Origin, this.GetHelper(closest).Origin);
                                this.SetHelper(closest, vertex);

                                T.Add(vertex);
                                cT.Add(vertex.Prev);
                                this.SetHelper(vertex, vertex);
                            }
                            break;
                        }
                    case VertexType.Merge:
                        {
                            {
                                // Merge vertex: the edge ending here is retired first, as at an
                                // end vertex.
                                if (this.GetHelper(vertex.Next).VertexType() == VertexType.Merge)
                                {
                                    dcel.AddDiagonal(vertex.Origin, this.GetHelper(vertex.Next).Origin);
                                }
                            }
                            T.Remove(vertex.Next);
                            {
                                cT.Remove(vertex.Next.Prev);
                            }

                            BelleRex.Geometry.Collections.RedBlackItem<DCELHalfEdge> nnem =
                                       T.GetPrevious(vertex);

                            DCELHalfEdge closest = null;
                            // The left edge comes from T, or else from the Next of the cT
                            // neighbour. It gets this vertex as helper, after a diagonal if its
                            // old helper is also a merge vertex.
                            if (nnem == null || nnem.Nil)
                            {
                                nnem = cT.GetPrevious(vertex);
                                if (nnem != null && !nnem.Nil)
                                    closest = nnem.Key.Next;
                            }
                            else
                            {
                                closest = nnem.Key;
                            }

                            if (closest != null)
                            {
                                if (this.GetHelper(closest).VertexType() == VertexType.Merge)
                                {
                                    dcel.AddDiagonal(vertex.Origin, this.GetHelper(closest).Origin);
                                }
                                this.SetHelper(closest, vertex);
                            }
                            break;
                        }
                }

            }

            
        }

        /// <param name="dcel">The DCEL</param>
        public void TriangulateMontoneDCEL(DCEL dcel, bool leagalize = true)
        {
            // Faces are copied first, so the loop walks a fixed list while AddDiagonal changes the
            // DCEL.
            List<DCELFace> faces = new List<DCELFace>();
            foreach (DCELFace face in dcel.Faces)
                faces.Add(face);

            foreach (DCELFace face in faces)
            {
                // A face without an outer boundary is skipped.
                if (face.OuterComponent != null)
                {
                    DCELHalfEdge current = face.OuterComponent;
                    
                    // A boundary that is already a three-edge cycle needs no diagonals.
                    if (current.Next.Next.Next != current)
                    {
                        List<DCELHalfEdge> halfedges = new List<DCELHalfEdge>();

                        do
                        {
                            halfedges.Add(current);
                            current = current.Next;
                        }
                        while (current != face.OuterComponent);

                        // Boundary vertices are sorted top to bottom, and the stack starts with
                        // the first two.
                        halfedges.Sort(comparisonHalfEdgeY);

                        List<DCELHalfEdge> halfEdgeStack = new List<DCELHalfEdge>();
                        halfEdgeStack.Push(halfedges[0]);
                        halfEdgeStack.Push(halfedges[1]);

                        // qi0 is element 0 of the stack list. Vertices joined to it by Prev or
                        // Next go to the first two branches.
                        DCELHalfEdge qi0 = halfEdgeStack[0];
                        for (int i = 2; i < halfedges.Count; i++)
                        {
                            
                            DCELHalfEdge currentHalfEdge = halfedges[i];
                            // For such a vertex, a diagonal goes to each stacked vertex that isn't
                            // its neighbour, popping down to one entry. That entry is dropped, and
                            // the stack restarts with the previous vertex and this one.
                            if (currentHalfEdge.Prev.Origin == qi0.Origin)
                            {
                                while (true)
                                {
                                    if (currentHalfEdge.Prev.Origin != halfEdgeStack.Peek().Origin
                                        && currentHalfEdge.Next.Origin != halfEdgeStack.Peek().Origin)
                                    {
                                        dcel.AddDiagonal(currentHalfEdge.Origin, halfEdgeStack.Pop().Origin);
                                    }
                                    else
                                    {
                                        halfEdgeStack.Pop();
                                    }

                                    if (halfEdgeStack.Count <= 1)
                                        break;

                                }

                                halfEdgeStack.Pop();
                                halfEdgeStack.Push(halfedges[i - 1]);
                                halfEdgeStack.Push(currentHalfEdge);
                            }
                            else if (currentHalfEdge.Next.Origin == qi0.Origin)
                            {
                                // Same handling for a vertex joined to qi0 by its Next edge.
                                while (true)
                                {
                                    if (currentHalfEdge.Prev.Origin != halfEdgeStack.Peek().Origin
                                          && currentHalfEdge.Next.Origin != halfEdgeStack.Peek().Origin)
                                    {
                                        dcel.AddDiagonal(currentHalfEdge.Origin, halfEdgeStack.Pop().Origin);
                                    }
                                    else
                                    {
                                        halfEdgeStack.Pop();
                                    }

                                    if (halfEdgeStack.Count <= 1)
                                        break;

                                }
                                halfEdgeStack.Pop();
                                halfEdgeStack.Push(halfedges[i - 1]);
                                halfEdgeStack.Push(currentHalfEdge);
                            }
                            else
                            {
                                // Otherwise b0 records whether the popped vertex h0 precedes the
                                // current one on the boundary, and b1 is the RightOf test on h1,
                                // the current vertex and h0. While they agree, a diagonal to h1 is
                                // added and the stack is popped.
                                DCELHalfEdge h0 = halfEdgeStack.Pop();
                                DCELHalfEdge h1 = halfEdgeStack.Peek();

                                bool b0 = (h0.Next == currentHalfEdge);
                                bool b1 = BelleRex.Geometry.Math.Predicates.RightOf(h1.Origin.Point, currentHalfEdge.Origin.Point, h0.Origin.Point);

                                while (b1 == b0)
                                {
                                    dcel.AddDiagonal(currentHalfEdge.Origin, h1.Origin);
                                    h0 = halfEdgeStack.Pop();

                                    // An emptied stack ends the loop. The last popped vertex and
                                    // the current one are then pushed back.
                                    if (halfEdgeStack.IsEmpty())
                                        break;
                                    else
                                    {
                                        h1 = halfEdgeStack.Peek();
                                        b1 = BelleRex.Geometry.Math.Predicates.RightOf(h1.Origin.Point, currentHalfEdge.Origin.Point, h0.Origin.Point);
                                    }

                                }
                                halfEdgeStack.Push(h0);
                                halfEdgeStack.Push(currentHalfEdge);
                            }
                            // Refreshed every step, because the bottom of the stack may have
                            // changed.
                            qi0 = halfEdgeStack[0];
                        }

                    }
                }
            }
            // Legalizing runs before indexing, so the quadtree sees the final triangles.
            if (leagalize)
                dcel.LegalizeLazy();

            // Only triangular faces are indexed. Their QuadValues are what the search returns and
            // casts back to DCELFace.
            List<QuadValue> qs = new List<QuadValue>();
            foreach (DCELFace triangle in dcel.Faces)
            {
                if (triangle.IsTriangular)
                    qs.Add(triangle.QuadValue);
            }
            this.QuadTreeTriangleCentroids.Add(qs);
            this.QuadTreeTriangleCentroids.Update();
            // Attaching the index to the DCEL is what lets the static InsertPointInTriangle use
            // the quadtree walk.
            dcel.QuadTreeTriangleCentroids = this.QuadTreeTriangleCentroids;
        }
        #endregion

        public bool InsertPointInTriangle(Point3d point)
        {
            // Inserts with null vertex data into this instance's DCEL; RunRuppertsAlgorithm uses
            // it for circumcentres.
            return Triangulator.InsertPointInTriangle(this.DCEL, point, null);
        }

        public void CreateTriangulationFromSimplePolygon(List<Point3d> points, bool leagalize = true)
        {
            // Reset drops the old centroid index and helpers, as in the tuple overload.
            this.Reset();

            List<Tuple<Point3d, object>> pointDatas = new List<Tuple<Point3d, object>>();
            foreach (Point3d point in points)
            {
                // Each vertex gets null data.
                pointDatas.Add(new Tuple<Point3d, object>(point, null));
            }
            this.DCEL.CreateFromSimplePolygon(pointDatas);
            MakeMonotoneDCEL(this.DCEL);
            TriangulateMontoneDCEL(this.DCEL, leagalize);

        }

        public bool InsertPointInTriangle(DCEL dcel, Point3d point)
        {
            // Lets a caller insert into any DCEL, not only this instance's, with null vertex data.
            return InsertPointInTriangle(dcel, point, null);
        }
    }// class
}
