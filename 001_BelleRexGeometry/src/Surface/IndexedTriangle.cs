/*
 * A mesh triangle that stores three point indices into its IndexedTriangleMesh plus three
 * neighbour triangle indices, and reads coordinates from the mesh whenever geometry is needed. The
 * unit normal is computed lazily and cached until the corners change or DirtyNormal is called;
 * Reverse negates it in place. Point tests build a 2D frame on the triangle, with its origin at
 * corner 0, x along edge 0 and y = normal × x, and map the corners and the query point into it.
 * Barycentric coordinates there are compared with the active parameter-space tolerance. Several
 * readers and mutators lock on the instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelleRex.Geometry.Math;
using BelleRex.Geometry.Curve;

namespace BelleRex.Geometry.Surface {
    [Serializable]
    public class IndexedTriangle : ICloneable {
        // a triangle has 3 neighbour triangles
        private readonly int[] neighbourTriangles = new int[] { -1, -1, -1 };

        // indices to the mesh's point array
        private readonly int[] vertexIndices = new int[] { -1, -1, -1 };

        // normalized normal vector
        private Vector3d normalVector = Vector3d.Undefined;

        /// <summary>
        /// Mesh must be assigned before SetCornerPointIndices, which checks the indices against
        /// Mesh.NumberOfPoints. Neighbour slots stay -1 until SetNeighbour fills them.
        /// </summary>
        public IndexedTriangle(IndexedTriangleMesh mesh, int pointIndex0, int pointIndex1, int pointIndex2) {
            if (mesh == null)
                throw new ArgumentNullException("mesh");

            Mesh = mesh;

            SetCornerPointIndices(pointIndex0, pointIndex1, pointIndex2);
        }

        /// <summary>
        /// Used by Clone. Indices and neighbours are copied into the new instance's own arrays, so
        /// edits to the clone leave the source untouched; Mesh is shared and the cached normal
        /// carries over.
        /// </summary>
        private IndexedTriangle(IndexedTriangle source)
        {
            Mesh = source.Mesh;
            normalVector = source.normalVector;

            Array.Copy(source.vertexIndices, vertexIndices, source.vertexIndices.Length);
            Array.Copy(source.neighbourTriangles, neighbourTriangles, source.neighbourTriangles.Length);
        }

        /// <summary>
        /// Half the length of the cross product of the edges from corner 0. Unlike NormalVector,
        /// this does not throw for collinear corners.
        /// </summary>
        public double Area {
            get {
                Point3d p0 = Mesh.GetPointByIndex(vertexIndices[0]);
                Point3d p1 = Mesh.GetPointByIndex(vertexIndices[1]);
                Point3d p2 = Mesh.GetPointByIndex(vertexIndices[2]);

                Vector3d edge1 = p1 - p0;
                Vector3d edge2 = p2 - p0;

                return 0.5*(edge1.Cross(edge2).Length());
            }
        }

        public Point3d CenterPoint {
            get {
                Point3d cp0 = Mesh.GetPointByIndex(vertexIndices[0]);
                Point3d cp1 = Mesh.GetPointByIndex(vertexIndices[1]);
                Point3d cp2 = Mesh.GetPointByIndex(vertexIndices[2]);

                double x = (cp0.X + cp1.X + cp2.X)/3d;
                double y = (cp0.Y + cp1.Y + cp2.Y)/3d;
                double z = (cp0.Z + cp1.Z + cp2.Z)/3d;

                return new Point3d(x, y, z);
            }
        }

        /// <summary>
        /// ToArray returns a copy, so corners change only through SetCornerPointIndices, which also
        /// clears the cached normal.
        /// </summary>
        public int[] CornerPointIndices {
            get { return vertexIndices.ToArray(); }
        }

        public IndexedTriangleMesh Mesh { get; set; }

        /// <summary>
        /// Exposes the stored array itself, not a copy, and reads it without taking the lock.
        /// </summary>
        public IEnumerable<int> Neighbours {
            get { return neighbourTriangles; }
        }

        public Vector3d NormalVector {
            get {
                // Double-checked caching: the undefined test runs once outside the lock and again
                // inside it, so concurrent first readers compute the normal once. The direction
                // follows corner order by the right-hand rule on (p1 - p0) × (p2 - p0).
                if (normalVector.IsUndefined()) {
                    lock (this) {
                        if (!normalVector.IsUndefined()) {
                            return normalVector;
                        }

                        Point3d p0 = Mesh.GetPointByIndex(vertexIndices[0]);
                        Point3d p1 = Mesh.GetPointByIndex(vertexIndices[1]);
                        Point3d p2 = Mesh.GetPointByIndex(vertexIndices[2]);

                        // compute the normalized normal vector
                        Vector3d vec1 = p1 - p0;
                        Vector3d vec2 = p2 - p0;
                        Vector3d normal = vec1.Cross(vec2);
                        // double.Epsilon is the smallest positive double, so only an exactly zero
                        // cross product throws, for example from repeated corners; nearly flat
                        // triangles still get a normal.
                        if (normal.Length() < double.Epsilon) {
                            throw new ApplicationException("Invalid triangle geometry. Collinear vertices.");
                        }

                        normal.Normalize();
                        normalVector = normal;
                    }
                }

                return normalVector;
            }
        }

        /// <summary>
        /// Returns the Mesh vertex index of a corner
        /// </summary>
        public int this[int cornerIndex] {
            get {
                if (cornerIndex < 0
                    || cornerIndex > 2) {
                    throw new ArgumentOutOfRangeException("cornerIndex");
                }

                return vertexIndices[cornerIndex];
            }
        }

        public PointInsidePolygon.Codes ClassifyPoint(Point3d inputPoint, Vector3d projectionDirection) {
            Point3d projectedPoint = Project(inputPoint, projectionDirection);

            // Project returns Undefined when the line misses the triangle, or runs parallel to the
            // plane and the point is not in it, and this maps straight to Outside.
            if (projectedPoint.IsUndefined()){
                return PointInsidePolygon.Codes.Outside;
            }

            Point2d t0;
            Point2d t1;
            Point2d t2;

            GetCornersInParameterSpace(out t0, out t1, out t2);

            Point2d parameterPoint = GetPointInParameterSpace(projectedPoint);
            double[] barycentricCoordinates = GetBarycentricCoordinates2D(parameterPoint, t0, t1, t2);
            if (barycentricCoordinates == null){
                return PointInsidePolygon.Codes.Outside;
            }

            double tol = ActiveTolerance.Tolerance.ParameterSpace.Epsilon;

            // Inside requires every coordinate to be at least tol away from both 0 and 1. Within
            // the widened band, two near-zero coordinates mean a corner, e.g. (1, 0, 0) at corner
            // 0. One near-zero coordinate, e.g. (0.5, 0.5, 0) at an edge midpoint, gives Edge.
            if (barycentricCoordinates.All(o => o > tol && o < 1.0 - tol)){
                return PointInsidePolygon.Codes.Inside;
            }

            if (barycentricCoordinates.All(o => o > -tol && o < 1.0 + tol)){
                if (barycentricCoordinates.Count(o => System.Math.Abs(o) < tol) == 2){
                    return PointInsidePolygon.Codes.Vertex;
                }

                return PointInsidePolygon.Codes.Edge;
            }

            return PointInsidePolygon.Codes.Outside;
        }

        public object Clone() {
            return new IndexedTriangle(this);
        }

        public void DirtyNormal() {
            normalVector = Vector3d.Undefined;
        }

        public Line3d GetEdge(int edgeIndex) {
            if (edgeIndex < 0
                || edgeIndex > 2) {
                throw new ArgumentOutOfRangeException("edgeIndex");
            }

            int pointIndex1 = vertexIndices[edgeIndex];
            int pointIndex2 = vertexIndices[(edgeIndex + 1)%3];
            Point3d p1 = Mesh.GetPointByIndex(pointIndex1);
            Point3d p2 = Mesh.GetPointByIndex(pointIndex2);

            return new Line3d(p1, p2);
        }

        public Line2d GetEdgeXY(int edgeIndex) {
            if (edgeIndex < 0
                || edgeIndex > 2) {
                throw new ArgumentOutOfRangeException("edgeIndex");
            }

            int pointIndex1 = vertexIndices[edgeIndex];
            int pointIndex2 = vertexIndices[(edgeIndex + 1)%3];
            Point3d p1ox = Mesh.GetPointByIndex(pointIndex1);
            Point3d p2ox = Mesh.GetPointByIndex(pointIndex2);
            p1ox.ProjectOntoXY();
            p2ox.ProjectOntoXY();

            return new Line2d(p1ox, p2ox);
        }

        public int GetNeighbourEdgeIndex(int edgeIndex) {
            if (edgeIndex < 0
                || edgeIndex > 2) {
                throw new ArgumentOutOfRangeException("edgeIndex");
            }

            // Looks through the neighbour's edges for the one whose neighbour is this instance by
            // reference, giving the shared edge's index on the other side. It returns -1 when
            // there is no neighbour or the neighbour does not link back.
            IndexedTriangle neighbourTriangle = GetNeighbourTriangle(edgeIndex);

            if (neighbourTriangle == null) {
                return -1;
            }

            for (int i = 0; i < 3; i++){
                if (object.ReferenceEquals(neighbourTriangle.GetNeighbourTriangle(i), this)){
                    return i;
                }
            }

            return -1;
        }

        public int GetNeighbourIndex(int edgeIndex) {
            if (edgeIndex < 0
                || edgeIndex > 2) {
                throw new ArgumentOutOfRangeException("edgeIndex");
            }

            int index;

            lock (this) {
                index = neighbourTriangles[edgeIndex];
            }

            return index;
        }

        public IndexedTriangle GetNeighbourTriangle(int edgeIndex) {
            if (edgeIndex < 0
                || edgeIndex > 2) {
                throw new ArgumentOutOfRangeException("edgeIndex");
            }

            IndexedTriangle t;

            lock (this) {
                // The stored index is passed to the mesh as is, including -1 for an unset slot.
                t = Mesh != null ? Mesh.GetTriangleByIndex(neighbourTriangles[edgeIndex]) : null;
            }

            return t;
        }

        public int GetOppositeEdgeIndex(int meshVertexIndex) {
            // Edge i runs from corner i to corner (i + 1) % 3, as in GetEdge, so corner 0 faces
            // edge 1, corner 1 faces edge 2 and corner 2 faces edge 0. A point index not used by
            // this triangle gives -1.
            if (meshVertexIndex == vertexIndices[0]) {
                return 1;
            }

            if (meshVertexIndex == vertexIndices[1]) {
                return 2;
            }

            if (meshVertexIndex == vertexIndices[2]) {
                return 0;
            }

            return -1;
        }

        public Point3d Project(Point3d inputPoint, Vector3d projectionDirection) {
            if (projectionDirection.IsUndefined()) {
                projectionDirection = NormalVector;
            }

            Point3d p1 = Mesh.GetPointByIndex(vertexIndices[0]);

            Vector3d pointToP0 = p1 - inputPoint;
            // Line-plane intersection: t = ((corner0 - input)·N) / (dir·N) moves the input along
            // dir onto the plane. With corner 0 at the origin, N = (0,0,1), input (0.2,0.2,5) and
            // dir (0,0,-1), t = -5 / -1 = 5, giving (0.2,0.2,0).
            double dotPointToP0 = projectionDirection.Dot(NormalVector);

            // A direction parallel to the plane has no intersection, so the input is kept only if
            // it already lies in the plane within the model-space tolerance and inside the
            // triangle.
            if (System.Math.Abs(dotPointToP0) < double.Epsilon) {
                Plane pl = new Plane(NormalVector, p1);

                if (pl.Distance(inputPoint) < ActiveTolerance.Tolerance.ModelSpace.Epsilon) {
                    return (IsInsideTriangle(inputPoint) ? inputPoint : Point3d.Undefined);
                }

                return Point3d.Undefined;
            }

            double demon2 = pointToP0.Dot(NormalVector)/dotPointToP0;

            // the intersectionpoint between the projection maxvec from w.pt
            // and plane
            Point3d intersectionPoint = inputPoint + demon2*projectionDirection;

            return (IsInsideTriangle(intersectionPoint) ? intersectionPoint : Point3d.Undefined);
        }

        public Point3d Project(Point3d inputPoint) {
            Point3d p1 = Mesh.GetPointByIndex(vertexIndices[0]);

            // Orthogonal projection: subtracting the signed distance times the unit normal drops
            // the point onto the plane. The result is Undefined unless it falls inside.
            Vector3d pointToP0 = inputPoint - p1;
            double dotPointToP0 = pointToP0.Dot(NormalVector);

            Point3d point = (inputPoint - dotPointToP0*NormalVector);

            return (IsInsideTriangle(point) ? point : Point3d.Undefined);
        }

        public void Reverse() {
            lock (this) {
                // Swapping corners 1 and 2 reverses the winding. The new edges 0→2, 2→1 and 1→0
                // are the old edges 2, 1 and 0 reversed, so neighbours 0 and 2 swap while
                // neighbour 1 stays. A cached normal is negated rather than recomputed.
                int t = vertexIndices[1];
                vertexIndices[1] = vertexIndices[2];
                vertexIndices[2] = t;

                int n = neighbourTriangles[0];
                neighbourTriangles[0] = neighbourTriangles[2];
                neighbourTriangles[2] = n;

                if (!normalVector.IsUndefined()) {
                    normalVector.MultiplyWithScalar(-1.0);
                }
            }
        }

        public void SetCornerPointIndices(int index0, int index1, int index2) {
            // Each index must lie in [0, NumberOfPoints). Repeated indices pass this check, and
            // NormalVector then throws for the degenerate triangle. Clearing the cached normal in
            // the same lock keeps it matched to the new corners.
            int pointsCount = Mesh.NumberOfPoints;

            if (index0 < 0
                || index0 >= pointsCount) {
                throw new ArgumentOutOfRangeException("index0");
            }

            if (index1 < 0
                || index1 >= pointsCount) {
                throw new ArgumentOutOfRangeException("index1");
            }

            if (index2 < 0
                || index2 >= pointsCount) {
                throw new ArgumentOutOfRangeException("index2");
            }

            lock (this) {
                vertexIndices[0] = index0;
                vertexIndices[1] = index1;
                vertexIndices[2] = index2;
                normalVector = Vector3d.Undefined;
            }
        }

        public void SetNeighbour(int edgeIndex, int neighbourTriangleIndex) {
            if (edgeIndex < 0
                || edgeIndex > 2) {
                throw new ArgumentOutOfRangeException("edgeIndex");
            }

            // Only edgeIndex is checked; the triangle index is stored as given, and the link back
            // from the other triangle must be set on that triangle separately.
            lock (this) {
                neighbourTriangles[edgeIndex] = neighbourTriangleIndex;
            }
        }

        protected double[] GetBarycentricCoordinates2D(Point2d point, Point2d p0, Point2d p1, Point2d p2) {
            Vector2d v0 = p0 - p2;
            Vector2d v1 = p1 - p2;
            // Solves by Cramer's rule relative to p2. det is twice the signed 2D area, so a
            // degenerate triangle returns null. For point = p0, v2 equals v0, so l0 = 1, l1 = 0
            // and l2 = 0.
            double det = v0.X * v1.Y - v0.Y * v1.X;

            if (det == 0.0){
                return null;
            }

            Vector2d v2 = point - p2;

            double l0 = (v1.Y*v2.X -v1.X*v2.Y)/det;
            double l1 = (-v0.Y*v2.X +v0.X*v2.Y)/det;
            double l2 = 1.0 - l0 - l1;

            return new double[]{l0, l1, l2};
        }

        protected bool IsInsideTriangle(Point3d inputPoint) {
            Point2d t0;
            Point2d t1;
            Point2d t2;

            GetCornersInParameterSpace(out t0, out t1, out t2);

            Point2d parameterPoint = GetPointInParameterSpace(inputPoint);
            double[] barycentricCoordinates = GetBarycentricCoordinates2D(parameterPoint, t0, t1, t2);
            double tol = ActiveTolerance.Tolerance.ParameterSpace.Epsilon;

            // The boundary counts as inside, since each coordinate may overshoot [0, 1] by up to
            // tol. Only in-plane coordinates are used, so distance from the plane is not checked
            // here.
            return barycentricCoordinates.All(o => o > -tol && o < 1.0 + tol);
        }

        private void GetCornersInParameterSpace(out Point2d p0, out Point2d p1, out Point2d p2) {
            Point3d m0 = Mesh.GetPointByIndex(vertexIndices[0]);
            Point3d m1 = Mesh.GetPointByIndex(vertexIndices[1]);
            Point3d m2 = Mesh.GetPointByIndex(vertexIndices[2]);

            Vector3d v1 = m1 - m0;
            Vector3d v2 = m2 - m0;

            // In this frame corner 0 maps to (0,0), corner 1 to (|v1|, 0), and corner 2 to its
            // components along x and y. Building y needs the normal, so degenerate triangles throw
            // here.
            Vector3d xAxis = GetEdge(0).Tangent(0);
            Vector3d yAxis = NormalVector.Cross(xAxis);

            xAxis.Normalize();
            yAxis.Normalize();

            p0 = new Point2d(0.0, 0.0);
            p1 = new Point2d(v1.Length(), 0.0);
            double l2 = v2.Dot(xAxis);
            double w2 = v2.Dot(yAxis);
            p2 = new Point2d(l2, w2);
        }


        private Point2d GetPointInParameterSpace(Point3d inputPoint) {
            // Builds the same frame as GetCornersInParameterSpace so the results are directly
            // comparable; any offset along the normal is discarded.
            Vector3d xAxis = GetEdge(0).Tangent(0f);
            Vector3d yAxis = NormalVector.Cross(xAxis);

            xAxis.Normalize();
            yAxis.Normalize();

            Point3d p0 = Mesh.GetPointByIndex(vertexIndices[0]);

            Vector3d toUV = inputPoint - p0;
            double u = toUV.Dot(xAxis);
            double v = toUV.Dot(yAxis);

            Point2d point = new Point2d(u, v);
            return point;
        }
    }
}
