/*
 * Traces the cut of a plane through a triangle mesh as a sequence of points. Intersect checks the
 * axes, and FindStartTriangle walks from a seed point, or a middle mesh point, toward the plane
 * until a triangle is cut. CollectIntersections splits the cut on that triangle into two walks,
 * each run by CollectIntersectionStrip. A walk crosses the edge where it last found a new point
 * into the neighbouring triangle, or at a mesh corner picks an unvisited triangle around it that
 * continues the cut. It stops when nothing new is found or a visited triangle comes up. Points are
 * keyed by u, their coordinate along an in-plane X axis.
 */
namespace BelleRex.Geometry
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;

    using BelleRex.Geometry.Curve;
    using BelleRex.Geometry.Math;
    using BelleRex.Geometry.Surface;

    internal class TriangleMeshIntersector
    {
        #region Fields

        private readonly IndexedTriangleMesh mesh;

        #endregion

        #region Constructors and Destructors

        public TriangleMeshIntersector(IndexedTriangleMesh mesh)
        {
            if (mesh == null)
            {
                throw new ArgumentNullException("mesh");
            }

            this.mesh = mesh;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Returns null, not an empty sequence, when no triangle cut by the plane can be found.
        /// </summary>
        public IEnumerable<Point3d> Intersect(Plane plane, Vector3d planeYAxis, Point3d seedPoint)
        {
            if (plane.IsUndefined())
            {
                throw new ArgumentNullException("plane");
            }

            if (planeYAxis.IsUndefined())
            {
                throw new ArgumentNullException("planeYAxis");
            }

            // Only the in-plane part of planeYAxis is used; after projection it must keep a length
            // of at least the model-space epsilon.
            Vector3d yAxis = plane.Project(planeYAxis);
            if (yAxis.Length() < ActiveTolerance.Tolerance.ModelSpace.Epsilon)
            {
                throw new ArgumentException("planeYAxis is parallel to plane normal");
            }

            int? startTriangleIndex = this.FindStartTriangle(plane, seedPoint);
            if (startTriangleIndex == null)
            {
                // not intersecting the mesh
                return null;
            }

            return this.CollectIntersections(startTriangleIndex.Value, plane, yAxis);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Takes unsigned distances and returns the index of the edge that does not touch the
        /// corner farthest from the plane, with edges numbered as in IntersectPlaneTriangle (0 =
        /// p–q, 1 = q–r, 2 = r–p). Example: distances 1, 5 and 2 make q the farthest, so edge 2,
        /// r–p, is returned; with all three equal, edge 0 is returned.
        /// </summary>
        private static int GetEdgeClosestToPlane(IndexedTriangle triangle, Plane plane)
        {
            var cornerIds = triangle.CornerPointIndices;
            var p = triangle.Mesh.GetPointByIndex(cornerIds[0]);
            var q = triangle.Mesh.GetPointByIndex(cornerIds[1]);
            var r = triangle.Mesh.GetPointByIndex(cornerIds[2]);
            var dp = plane.Distance(p);
            var dq = plane.Distance(q);
            var dr = plane.Distance(r);
            if (dp < dq)
            {
                if (!(dq < dr))
                {
                    return 2; // Last
                }

                return 0;
            }
            else
            {
                if (!(dr < dp))
                {
                    return 0;
                }

                return 1;
            }
        }

        /// <summary>
        /// Returns null when every corner lies strictly on the same side. Otherwise it returns one
        /// point for each edge whose end distances have a product of zero or less, tagged with that
        /// edge index. Example: signed distances -1, 2 and 3 cut p–q at t = 1/3 and r–p at t = 3/4
        /// from r. A corner exactly on the plane gives the same point on both of its edges, so up
        /// to three entries can come back.
        /// </summary>
        private static IList<KeyValuePair<Point3d, int>> IntersectPlaneTriangle(IndexedTriangle triangle, Plane plane)
        {
            var cornerIds = triangle.CornerPointIndices;
            var p = triangle.Mesh.GetPointByIndex(cornerIds[0]);
            var q = triangle.Mesh.GetPointByIndex(cornerIds[1]);
            var r = triangle.Mesh.GetPointByIndex(cornerIds[2]);

            var dp = plane.SignedDistance(p);

            var dq = plane.SignedDistance(q);

            var dr = plane.SignedDistance(r);

            // The plane does not intersect the triangle.
            var pq = dp * dq <= 0;

            var qr = dq * dr <= 0;

            var rp = dp * dr <= 0;
            if (!pq && !qr && !rp)
            {
                return null;
            }

            // From here the plane must intersect the triangle
            dp = System.Math.Abs(dp);
            dq = System.Math.Abs(dq);
            dr = System.Math.Abs(dr);

            var tucked = new List<KeyValuePair<Point3d, int>>();

            // Determine the intersection between the plane and the boundary of the triangle.
            if (pq)
            {
                // When both ends are on the plane the sum is zero, and t = 0 returns the start
                // corner instead of dividing by zero.
                var t = dp + dq != 0 ? dp / (dp + dq) : 0;
                var point = p.Interpolate(q, t);
                tucked.Add(new KeyValuePair<Point3d, int>(point, 0));
            }

            if (qr)
            {
                var t = dq + dr != 0 ? dq / (dq + dr) : 0;
                var point = q.Interpolate(r, t);
                tucked.Add(new KeyValuePair<Point3d, int>(point, 1));
            }

            if (rp)
            {
                var t = dr + dp != 0 ? dr / (dr + dp) : 0;
                var point = r.Interpolate(p, t);
                tucked.Add(new KeyValuePair<Point3d, int>(point, 2));
            }

            return tucked;
        }

        /// <summary>
        /// The corner bookkeeping treats edge i as running from corner i to corner (i + 1) mod 3.
        /// intersectedCorners may be null; otherwise each corner is added to it at most once.
        /// </summary>
        private static bool IntersectPlaneTriangleEdge(
            IndexedTriangle triangle,
            int triangleEdgeIndex,
            Plane plane,
            List<int> intersectedCorners,
            out Point3d[] intersectionPoints)
        {
            intersectionPoints = null;

            // Conditions
            var edge = triangle.GetEdge(triangleEdgeIndex);
            var p = edge.GetStartPoint();
            var q = edge.GetEndPoint();

            var dp = plane.SignedDistance(p);
            var dq = plane.SignedDistance(q);
            // A product of zero or less means the ends are on opposite sides or one of them
            // touches the plane.
            bool intersects = dp * dq <= 0;
            if (!intersects)
            {
                return false;
            }

            dp = System.Math.Abs(dp);
            dq = System.Math.Abs(dq);

            var tol = ActiveTolerance.Tolerance.ModelSpace.Epsilon;
            // With both ends within tolerance the whole edge lies in the plane, so both ends are
            // returned and both corners recorded.
            if (dp < tol && dq < tol)
            {
                // plane go through the edge. Entire edge is an intersection
                intersectionPoints = new[] { p, q };
                if (intersectedCorners != null)
                {
                    if (!intersectedCorners.Contains(triangleEdgeIndex))
                    {
                        intersectedCorners.Add(triangleEdgeIndex);
                    }

                    if (!intersectedCorners.Contains((triangleEdgeIndex + 1) % 3))
                    {
                        intersectedCorners.Add((triangleEdgeIndex + 1) % 3);
                    }
                }

                return true;
            }

            // Determine the intersection between the plane and the edge.
            var t = dp / (dp + dq);
            var pointOrg = p.Interpolate(q, t);

            if (intersectedCorners != null)
            {
                // A crossing within 1e-9 of either end, measured in t, counts as passing through
                // that corner.
                if (!intersectedCorners.Contains(triangleEdgeIndex) && t < 1e-9)
                {
                    intersectedCorners.Add(triangleEdgeIndex);
                }

                if (!intersectedCorners.Contains((triangleEdgeIndex + 1) % 3) && t > 0.999999999)
                {
                    intersectedCorners.Add((triangleEdgeIndex + 1) % 3);
                }
            }

            intersectionPoints = new[] { pointOrg };

            return true;
        }

        /// <summary>
        /// Collects the new crossings of dto.Triangle keyed by u, the offset from PlaneOrigo along
        /// PlaneXAxis, and leaves in dto.EdgeSearchIndex the last edge that added a key. The out
        /// array holds only the points of the last edge tested; CollectIntersectionStrip uses the
        /// returned list instead.
        /// </summary>
        private static SortedList<double, Point3d> IntersectTriangle(
            IntersectorDto dto,
            out Point3d[] intersectionPoints)
        {
            intersectionPoints = null;
            var localResult = new SortedList<double, Point3d>();
            for (int triangleIntersectionEdgeIndex = 0;
                 triangleIntersectionEdgeIndex < 3;
                 triangleIntersectionEdgeIndex++)
            {
                // When an initial edge is given, only that edge is searched.
                if (dto.InitialEdgeSearchIndex >= 0 && triangleIntersectionEdgeIndex != dto.InitialEdgeSearchIndex)
                {
                    continue;
                }

                // A border edge has neighbour -1, the same value as "no previous triangle", so the
                // first triangle of a strip tests every edge.
                if ((dto.PrevTriangleIndex < 0 || dto.Triangle.GetNeighbourIndex(triangleIntersectionEdgeIndex) != dto.PrevTriangleIndex)
                    && IntersectPlaneTriangleEdge(
                        dto.Triangle,
                        triangleIntersectionEdgeIndex,
                        dto.Plane,
                        dto.IntersectedCorners,
                        out intersectionPoints))
                {
                    foreach (Point3d intersectionPoint in intersectionPoints)
                    {
                        // Calculate u value for 'nextIntersection'. Store these in ordered list.
                        var w = intersectionPoint - dto.PlaneOrigo;
                        double pu = w.Dot(dto.PlaneXAxis);
                        // Two points with exactly the same u are kept once, with the earlier
                        // edge's point winning.
                        if (!localResult.ContainsKey(pu))
                        {
                            localResult.Add(pu, intersectionPoint);
                            dto.EdgeSearchIndex = triangleIntersectionEdgeIndex;
                        }
                    }
                }
            }

            // The edge restriction applies to one triangle only; later triangles test every edge
            // again unless FindNextTriangle sets a new one.
            dto.InitialEdgeSearchIndex = -1;
            return localResult;
        }

        /// <summary>
        /// Walks one strip from triangleIndex with its own IntersectorDto, so visited triangles are
        /// not shared between strips. A forwardDirection of true extends the strip toward larger u
        /// and false toward smaller u; the returned points are in ascending u either way.
        /// </summary>
        private IEnumerable<Point3d> CollectIntersectionStrip(
            Plane plane,
            Vector3d planeXAxis,
            Point3d planeOrigo,
            int triangleIndex,
            int initialEdgeSearchIndex,
            bool forwardDirection)
        {
            var accumulatedResult = new SortedList<double, Point3d>();
            var dto = new IntersectorDto
                          {
                              Plane = plane, 
                              PlaneOrigo = planeOrigo, 
                              PlaneXAxis = planeXAxis,
                              ForwardDirection = forwardDirection, 
                              TriangleIndex = triangleIndex,
                              InitialEdgeSearchIndex = initialEdgeSearchIndex,
                              PrevTriangleIndex = -1
                          };
            var triangle = this.mesh.GetTriangleByIndex(dto.TriangleIndex);
            while (triangle != null)
            {
                // update intersection information
                dto.EdgeSearchIndex = -1;
                var cornerIndexes = triangle.CornerPointIndices;
                Trace.WriteLine(
                    String.Format(
                        "Triangle: Index {0}, Corners ({1}, {2}, {3})",
                        dto.TriangleIndex,
                        cornerIndexes[0],
                        cornerIndexes[1],
                        cornerIndexes[2]));

                // Refilled for each triangle, since the corner indices 0 to 2 are local to it.
                dto.IntersectedCorners.Clear();
                dto.Triangle = triangle;

                Point3d[] intersectionPoints;
                var localResult = IntersectTriangle(dto, out intersectionPoints);

                // Lookup last point in tabulist. 
                var numberAdded = 0;
                var isCornerIntersection = false;

                foreach (KeyValuePair<double, Point3d> n in localResult)
                {
                    // The strip's last point is its largest u when going forward and its smallest
                    // u otherwise; an empty strip compares against positive infinity, which no
                    // finite u is within 1e-9 of.
                    var lastIntersectionU = accumulatedResult.Count > 0
                                                ? (forwardDirection
                                                       ? accumulatedResult.Last().Key
                                                       : accumulatedResult.First().Key)
                                                : double.PositiveInfinity;

                    // skip existing points
                    if (System.Math.Abs(n.Key - lastIntersectionU) <= 1e-9)
                    {
                        continue;
                    }

                    if (accumulatedResult.ContainsKey(n.Key))
                    {
                        continue;
                    }

                    accumulatedResult.Add(n.Key, n.Value);
                    numberAdded++;
                    foreach (var cx in dto.IntersectedCorners)
                    {
                        var cid = cornerIndexes[cx];
                        var cnr = this.mesh.GetPointByIndex(cid);
                        var mtol = cnr.DistanceSq(n.Value);
                        // Double.Epsilon is the smallest positive double, so only a point at
                        // essentially zero distance from an intersected corner counts as a corner
                        // crossing.
                        if (mtol >= Double.Epsilon)
                        {
                            continue;
                        }

                        isCornerIntersection = true;
                        break;
                    }
                }

                // A triangle that adds nothing new ends the strip.
                if (numberAdded == 0)
                {
                    break;
                }

                // The current triangle becomes the one IntersectTriangle must not cross back into,
                // and it is marked visited before the next one is chosen.
                dto.PrevTriangleIndex = dto.TriangleIndex;
                if (!dto.VisitedTriangles.ContainsKey(dto.TriangleIndex))
                {
                    dto.VisitedTriangles.Add(dto.PrevTriangleIndex, dto.PrevTriangleIndex);
                }

                // find next 
                triangle = this.FindNextTriangle(dto, isCornerIntersection, accumulatedResult);
            }

            return accumulatedResult.Values;
        }

        /// <summary>
        /// The first strip walks toward smaller u through the start triangle's smaller-u crossing,
        /// and the second walks toward larger u through the other crossing. Both measure u from the
        /// first crossing found on the start triangle, so their values are comparable, and the
        /// second list is appended after the first.
        /// </summary>
        private IEnumerable<Point3d> CollectIntersections(int startTriangleIndex, Plane plane, Vector3d planeYAxis)
        {
            // x axis in the plane, orthogonal to the y axis
            var planeXAxis = plane.Normal.Cross(planeYAxis);
            // Set to unit length so u values are distances along this axis; the length of the
            // projected yAxis then has no effect on u.
            planeXAxis.Normalize();

            // triangle at seed point
            var triangle = this.mesh.GetTriangleByIndex(startTriangleIndex);

            // points calculated. We know that it is 2 points or less (since it is the first triangle)
            var tucked = IntersectPlaneTriangle(triangle, plane);
            var firstIntersection = tucked.First();
            var lastIntersection = tucked.Last();

            // which direction?
            var direction = lastIntersection.Key - firstIntersection.Key;

            // select first and last point. Use u coordinate to determine elements
            var forwardSearchEdgeIndex = firstIntersection.Value;
            var backwardSearchEdgeIndex = lastIntersection.Value;
            // If the second crossing lies at smaller u than the first, the edge indices are
            // swapped so forwardSearchEdgeIndex belongs to the smaller-u crossing.
            if (direction.Dot(planeXAxis) < 0)
            {
                // swap first and last point
                forwardSearchEdgeIndex = lastIntersection.Value;
                backwardSearchEdgeIndex = firstIntersection.Value;
            }

            var forwardEdge = firstIntersection.Key;

            var sortedResult = new List<Point3d>();
            var searchResult = this.CollectIntersectionStrip(
                plane,
                planeXAxis,
                forwardEdge,
                startTriangleIndex,
                forwardSearchEdgeIndex,
                false);
            if (searchResult != null)
            {
                sortedResult.AddRange(searchResult);
            }

            searchResult = this.CollectIntersectionStrip(
                plane,
                planeXAxis,
                forwardEdge,
                startTriangleIndex,
                backwardSearchEdgeIndex,
                true);
            if (searchResult != null)
            {
                sortedResult.AddRange(searchResult);
            }

            return sortedResult;
        }

        /// <summary>
        /// At a corner crossing, the intersected corner nearest the strip's last point is chosen.
        /// The first unvisited triangle around that corner whose cut reaches strictly beyond that
        /// point's u becomes next, with InitialEdgeSearchIndex pinned to the edge of that crossing.
        /// Otherwise the neighbour across EdgeSearchIndex is taken. A triangle already visited
        /// returns null and ends the strip.
        /// </summary>
        private IndexedTriangle FindNextTriangle(
            IntersectorDto dto,
            bool lastIsCornerIntersection,
            SortedList<double, Point3d> accumulatedResult)
        {
            var nextSearchTriangleIndex = -1;
            if (lastIsCornerIntersection)
            {
                // Find closest corner of intersections points.
                var lastInterpoint = dto.ForwardDirection ? accumulatedResult.Last() : accumulatedResult.First();
                double shortestDistanceSq = double.MaxValue;

                var cnrIndx = -1;
                var ids = dto.Triangle.CornerPointIndices;
                foreach (var id in dto.IntersectedCorners)
                {
                    var i = ids[id];
                    var pi = this.mesh.GetPointByIndex(i);
                    var sqDist = pi.DistanceSq(lastInterpoint.Value);
                    if (sqDist < shortestDistanceSq)
                    {
                        shortestDistanceSq = sqDist;
                        cnrIndx = i;
                    }
                }

                Debug.Assert(cnrIndx != -1, "End corner node not found.");

                // Look for nearby triangles with intersection. Select the closest if more than one.
                var triangleIndicesAtNode = this.mesh.GetTriangleIndicesAtPoint(cnrIndx);
                foreach (var indx in triangleIndicesAtNode)
                {
                    if (indx == dto.TriangleIndex || dto.VisitedTriangles.ContainsKey(indx))
                    {
                        continue;
                    }

                    var tria = this.mesh.GetTriangleByIndex(indx);
                    var intersectedTuacked = IntersectPlaneTriangle(tria, dto.Plane);
                    if (intersectedTuacked == null)
                    {
                        continue;
                    }

                    // find next intersection.
                    foreach (var item in intersectedTuacked)
                    {
                        var intp = item.Key;
                        var diffu = intp - dto.PlaneOrigo;
                        var itmU = diffu.Dot(dto.PlaneXAxis);
                        var u = accumulatedResult.Count > 0
                                    ? (dto.ForwardDirection
                                           ? accumulatedResult.Last().Key
                                           : accumulatedResult.First().Key)
                                    : double.PositiveInfinity;

                        // Skips crossings not strictly beyond the last u in the walk direction:
                        // going forward with last u = 2.0, a crossing at 1.5 or 2.0 is skipped and
                        // one at 2.4 is taken.
                        if ((!dto.ForwardDirection || !(itmU > u)) && (dto.ForwardDirection || !(itmU < u)))
                        {
                            continue;
                        }

                        nextSearchTriangleIndex = indx;
                        dto.InitialEdgeSearchIndex = item.Value;
                        break;
                    }

                    if (nextSearchTriangleIndex != -1)
                    {
                        break;
                    }
                }
            }

            // EdgeSearchIndex is at least 0 here, because CollectIntersectionStrip calls this only
            // after a triangle added a point, and adding a point sets it.
            var ti = nextSearchTriangleIndex == -1
                         ? dto.Triangle.GetNeighbourIndex(dto.EdgeSearchIndex)
                         : nextSearchTriangleIndex;

            if (dto.VisitedTriangles.ContainsKey(ti))
            {
                return null;
            }

            dto.TriangleIndex = ti;
            return this.mesh.GetTriangleByIndex(ti);
        }

        /// <summary>
        /// If no seed is given, the mesh point at index NumberOfPoints / 2 is used, and a mesh with
        /// fewer than two points gives null. From the triangle closest to that point, the search
        /// steps to the neighbour across the edge nearest the plane until a triangle is cut. The
        /// result is null when the final triangle index is -1.
        /// </summary>
        private int? FindStartTriangle(Plane plane, Point3d seedPoint)
        {
            int triangleIndex;
            var trial = seedPoint;
            if (trial.IsUndefined())
            {
                var idx = this.mesh.NumberOfPoints / 2;
                if (idx == 0)
                {
                    return null;
                }

                trial = this.mesh.GetPointByIndex(idx);
            }

            bool onPlane;
            var triangle = this.mesh.GetClosestTriangle(trial, out triangleIndex, out onPlane);
            while (triangle != null)
            {
                var tucked = IntersectPlaneTriangle(triangle, plane);
                if (tucked != null)
                {
                    break;
                }

                var closestEdge = GetEdgeClosestToPlane(triangle, plane);
                triangleIndex = triangle.GetNeighbourIndex(closestEdge);
                triangle = this.mesh.GetTriangleByIndex(triangleIndex);
            }

            return triangleIndex != -1 ? triangleIndex : new int?();
        }
        #endregion

        /// <summary>
        /// Walk state shared by IntersectTriangle, CollectIntersectionStrip and FindNextTriangle
        /// for one strip; VisitedTriangles is used as a set, with each key stored as its own value.
        /// </summary>
        private class IntersectorDto
        {
            #region Constructors and Destructors

            public IntersectorDto()
            {
                this.IntersectedCorners = new List<int>();
                this.VisitedTriangles = new Dictionary<int, int>();
            }

            #endregion

            #region Public Properties

            public int EdgeSearchIndex { get; set; }

            public bool ForwardDirection { get; set; }

            /// <summary>
            /// A non-negative value means the next IntersectTriangle call tests only that edge;
            /// IntersectTriangle sets it back to -1.
            /// </summary>
            public int InitialEdgeSearchIndex { get; set; }

            public List<int> IntersectedCorners { get; private set; }

            public Plane Plane { get; set; }

            public Point3d PlaneOrigo { get; set; }

            public Vector3d PlaneXAxis { get; set; }

            public int PrevTriangleIndex { get; set; }

            public IndexedTriangle Triangle { get; set; }

            public int TriangleIndex { get; set; }

            public Dictionary<int, int> VisitedTriangles { get; private set; }

            #endregion
        }
    }
}
