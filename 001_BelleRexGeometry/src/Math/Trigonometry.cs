/*
 * Static plane and solid geometry helpers working on Point3d and Vector3d values: signed triangle
 * and polygon areas by the shoelace sum, circles and spheres through three or four points by
 * determinant ratios, corner angles along polylines, a Newell normal, a centroid and an
 * orientation test. The routines that take a 3D polygon and an axis share one path. They rotate
 * the points so that axis becomes Z, project onto the XY plane, simplify with CurveSimplifier and
 * drop a repeated closing point, then run an XY-only routine. No state is kept between calls; each
 * method uses only its arguments.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelleRex.Geometry.Curve;
using BelleRex.Geometry.Operation.Simplify;

namespace BelleRex.Geometry.Math {
    public class Trigonometry {
        public const double PI = System.Math.PI;

        /// <summary>
        /// Calculates the area of a triangle.
        /// </summary>
        /// <param name="a">The a.</param>
        /// <param name="b">The b.</param>
        /// <param name="c">The c.</param>
        /// <returns></returns>
        public static double TriangleArea(Point3d a, Point3d b, Point3d c) {
            // Only X and Y are read. The cross product of (b - a) and (c - a) is positive when a,
            // b, c turn counterclockwise, so halving it gives a signed area: for a (0,0), b (1,0),
            // c (0,1) it is 1, halved to 0.5, and swapping b and c gives -0.5.
            double area = (b.X - a.X) * (c.Y - a.Y) - (c.X - a.X) * (b.Y - a.Y);
            return area * 0.5;
        }

        /// <summary>
        /// Returns twize the area of a triangle defined by three 
        /// points in the XY plane. The sign of the result indicated
        /// the handedness of the vertices.
        /// </summary>
        /// <param name="a">The a.</param>
        /// <param name="b">The b.</param>
        /// <param name="c">The c.</param>
        /// <returns></returns>
        public static double TriangleArea2(Point3d a, Point3d b, Point3d c) {
            // Same cross-product term as TriangleArea, returned without halving; for a (0,0), b
            // (1,0), c (0,1) it gives 1.
            double area = (b.X - a.X) * (c.Y - a.Y) - (c.X - a.X) * (b.Y - a.Y);
            return area; 
        }
        /// <summary>
        /// Returns the area of a polygon with vertices stored in X and Y only. The
        /// orientation of the polygon is Counterclockwise. If you need to calculate the
        /// area of a polygon, positioned in 3D, then you'll need to do some transformation
        /// move it so that it hat Z == 0 for all vertices. Then, you can use this method
        /// to get its true area (positive). The area is the sum of the signed trapezoid
        /// areas under each segment, though these areas can end up being negative.
        /// 
        /// If the vertices were specified in clockwise order, then the result will be negative.
        /// </summary>
        /// <param name="polygon">The points.</param>
        /// <returns></returns>
        public static double SignedPolygonArea(IEnumerable<Point3d> polygon) {
            // Shoelace sum: each consecutive pair adds previous.X*point.Y - point.X*previous.Y,
            // and a closing term joins the last vertex back to the first, so the input need not
            // repeat its start. For (0,0),(1,0),(1,1),(0,1) the terms are 0, 1, 1, 0, det is 2 and
            // the result is 1; listed clockwise the result is -1. Empty input returns 0, and a
            // single point gives 0 because its closing term cancels.
            IEnumerator<Point3d> enumerator = polygon.GetEnumerator();

            if (!enumerator.MoveNext()) {
                return 0.0;
            }

            Point3d previous = enumerator.Current;
            Point3d first = previous;
            Point3d point;
            double det = 0.0;

            while (enumerator.MoveNext()) {
                point = enumerator.Current;

                det = det + (previous.X * point.Y - point.X * previous.Y);
                previous = point;
            }

            point = first;
            det = det + (previous.X * point.Y - point.X * previous.Y);
            return (det * 0.5);
        }

        /// <summary>
        /// Taking the absolute value makes the result independent of vertex order; Z is ignored, so
        /// 3D input must be flattened first, as the overload below does.
        /// </summary>
        public static double PolygonArea(IEnumerable<Point3d> polygon) {
            double area = System.Math.Abs(SignedPolygonArea(polygon));
            return area;
        }

        public static double PolygonArea(List<Point3d> polygon, Vector3d zAxis) {
            // Rotating zAxis onto global Z makes a polygon that lies in a plane with that normal
            // parallel to XY. The projection then zeroes Z, so SignedPolygonArea sees true
            // in-plane lengths.
            Matrix3d rotFlatXY = Matrix3d.Rotate(zAxis, Vector3d.Zaxis);
            List<Point3d> p = polygon.ConvertAll(
                                delegate(Point3d point) { return rotFlatXY * point; });
            p = Plane.XYPlane.Project(p);

            // zip the polygon before calculating its area
            CurveSimplifier simplifier = new CurveSimplifier(1e-08, 1e-08);
            // The simplifier is built with 1e-08 tolerances here, while the corner-angle methods
            // use its default constructor. Fewer than three remaining points enclose no area, so 0
            // is returned.
            p = simplifier.Simplify(p);
            if (p.Count < 3) {
                return 0.0;
            }
            // A last point matching the first in XY marks a closed ring; it is removed so each
            // corner appears once.
            if (p[0].AreCloseXY(p[p.Count - 1])) {
                p.RemoveAt(p.Count - 1);
            }
            double area = PolygonArea(p);
            return area;
        }

        #region Circle Geometry Functions
        public static Point3d CalculatePointOnCircle(Vector3d xAxis, Vector3d yAxis, Point3d centerPoint,
                                                     double radius, Angle angle) {
            // Both axes are normalized, so their lengths do not scale the radius. The result is
            // center + radius*(cos*xAxis + sin*yAxis): at 0 degrees it is center + radius*xAxis,
            // and at 90 degrees it is center + radius*yAxis. It traces a circle only when the axes
            // are perpendicular.
            xAxis.Normalize();
            yAxis.Normalize();

            double angleInRadians = angle.InRadians;
            double cosine = System.Math.Cos(angleInRadians);
            double sine = System.Math.Sin(angleInRadians);

            Point3d pointOnCircle = centerPoint + radius * (cosine * xAxis + sine * yAxis);
            return pointOnCircle;
        }

        public static Point3d CalculatePointOnCircleXY(Point3d centerPoint, double radius, Angle angle) {
            double angleInRadians = angle.InRadians;
            Point3d pointOnCircle = centerPoint + radius * Vector3d.FromAngleXY(angle);
            return pointOnCircle;
        }

        public static bool Create3PointCircleXY(Point3d p1, Point3d p2, Point3d p3, out Point3d cp, out double radius) {
            double x1 = p1.X;
            double y1 = p1.Y;

            double x2 = p2.X;
            double y2 = p2.Y;

            double x3 = p3.X;
            double y3 = p3.Y;

            radius = 0.0;
            cp = Point3d.Origin;

            double denominator;
            // This is the 3x3 determinant of rows (x, y, 1), which equals twice the signed area of
            // the three points. Below 1e-15 the points count as collinear and false is returned
            // with cp at the origin and radius 0.
            denominator = x1 * y2 +
                          y1 * x3 +
                          x2 * y3 -
                          x3 * y2 -
                          y3 * x1 -
                          x2 * y1;

            if (System.Math.Abs(denominator) < 1e-15) {
                return false;
            }

            double sq1, sq2, sq3, numerator1, numerator2;
            // sq1..sq3 are squared distances from the origin. numerator1 and numerator2 are the
            // determinants of rows (sq, y, 1) and (sq, x, 1), and numerator3 is the determinant of
            // rows (sq, x, y).
            sq1 = x1 * x1 + y1 * y1;
            sq2 = x2 * x2 + y2 * y2;
            sq3 = x3 * x3 + y3 * y3;

            numerator1 = sq1 * y2 +
                         y1 * sq3 +
                         sq2 * y3 -
                         sq3 * y2 -
                         y3 * sq1 -
                         sq2 * y1;

            numerator2 = sq1 * x2 +
                         x1 * sq3 +
                         sq2 * x3 -
                         sq3 * x2 -
                         x3 * sq1 -
                         sq2 * x1;

            double numerator3 = sq1 * x2 * y3 +
                                x1 * y2 * sq3 +
                                y1 * sq2 * x3 -
                                sq3 * x2 * y1 -
                                x3 * y2 * sq1 -
                                y3 * sq2 * x1;

            double denominatorInv = 1.0 / denominator;

            // Worked case: (1,0),(0,1),(-1,0) give denominator 2, numerator1 0, numerator2 0 and
            // numerator3 2, so the center is (0,0) and the radius is sqrt(0 + 0 + 2/2) = 1. Input
            // Z is ignored and the center gets Z 0.
            double cpX = 0.5 * numerator1 * denominatorInv;
            double cpY = -0.5 * numerator2 * denominatorInv;

            radius = System.Math.Sqrt(cpX * cpX + cpY * cpY + numerator3 * denominatorInv);
            cp = new Point3d(cpX, cpY, 0);

            return true;
        }

        #endregion Circle Geometry Functions

        #region Sphere Geoemtry Functions

        public static bool Create4PointSphere(Point3d p1, Point3d p2, Point3d p3, Point3d p4,
                                              out Point3d cp, out double radius) {
            // The circle scheme extended to 4x4: M has rows (x, y, z, 1) and is zero for coplanar
            // points. Mx, My and Mz replace one coordinate column with the squared distance d, and
            // M4 replaces the constant column. One matrix is reused, and each loop rewrites all
            // four rows before its determinant is taken.
            Point3d[] p = new Point3d[] { p1, p2, p3, p4 };
            Matrix3d matrix = new Matrix3d();
            double[] d = new double[4];

            radius = 0.0;
            cp = Point3d.Origin;

            for (int i = 0; i < 4; i++) {
                d[i] = p[i].X * p[i].X + p[i].Y * p[i].Y + p[i].Z * p[i].Z;
                matrix.SetRow(i, p[i].X, p[i].Y, p[i].Z, 1.0);
            }

            double M = matrix.Determinant();
            for (int i = 0; i < 4; i++) {
                matrix.SetRow(i, d[i], p[i].Y, p[i].Z, 1.0);
            }

            double Mx = matrix.Determinant();
            for (int i = 0; i < 4; i++) {
                matrix.SetRow(i, d[i], p[i].X, p[i].Z, 1.0);
            }

            double My = matrix.Determinant();
            for (int i = 0; i < 4; i++) {
                matrix.SetRow(i, d[i], p[i].X, p[i].Y, 1.0);
            }

            double Mz = matrix.Determinant();
            for (int i = 0; i < 4; i++) {
                matrix.SetRow(i, d[i], p[i].X, p[i].Y, p[i].Z);
            }

            double M4 = matrix.Determinant();

            // Only an exactly zero M is rejected; false leaves cp at the origin and radius 0.
            if (M == 0.0) {
                // points are coplanar
                return false;
            }

            double invM = 1.0 / M;

            // The signs follow the column that was removed: x and z take +0.5 and y takes -0.5.
            // The radius is the square root of the center's squared distance minus M4/M.
            cp.X = 0.5 * Mx * invM;
            cp.Y = -0.5 * My * invM;
            cp.Z = 0.5 * Mz * invM;

            radius = System.Math.Sqrt(cp.X * cp.X + cp.Y * cp.Y + cp.Z * cp.Z - M4 * invM);

            return true;
        }

        #endregion Sphere Geometry Functions

        #region Polygon functions

        public static Angle ComputeRightSideAngleOfCornerXY(Vector3d v1, Vector3d v2) {
            Angle angle = Angle.Undefined;
            // The sign of Predicates.Orientation decides whether the angle between the edge
            // directions is subtracted from or added to 180 degrees. When v1.AngleXY(v2) is 0,
            // both branches give 180 degrees.
            if (Predicates.Orientation(v1, v2) <= 0) {
                angle = Angle.Degrees180 - v1.AngleXY(v2);
            } else {
                angle = Angle.Degrees180 + v1.AngleXY(v2);
            }
            return angle;
        }

        public static Angle ComputeRightSideAngleOfCorner(Vector3d v1, Vector3d v2, Vector3d zAxis) {
            // The product of zAxis ^ v1 with v2 stands in for the XY orientation test, so the same
            // branch choice works in any plane given by zAxis.
            Vector3d cross = (zAxis ^ v1);
            Angle angle = Angle.Undefined;
            if ((cross * v2) <= 0) {
                angle = Angle.Degrees180 - v1.Angle(v2);
            } else {
                angle = Angle.Degrees180 + v1.Angle(v2);
            }
            return angle;
        }

        public static Angle ComputeLeftSideAngleOfCornerXY(Vector3d v1, Vector3d v2) {
            Angle angle = Angle.Undefined;
            // Mirror of the right-side test. A zero orientation takes the subtraction branch in
            // both methods, so collinear edges give the same angle on either side.
            if (Predicates.Orientation(v1, v2) >= 0) {
                angle = Angle.Degrees180 - v1.AngleXY(v2);
            } else {
                angle = Angle.Degrees180 + v1.AngleXY(v2);
            }
            return angle;
        }

        public static Angle ComputeLeftSideAngleOfCorner(Vector3d v1, Vector3d v2, Vector3d zAxis) {
            Vector3d cross = (zAxis ^ v1);
            Angle angle = Angle.Undefined;
            if ((cross * v2) >= 0) {
                angle = Angle.Degrees180 - v1.Angle(v2);
            } else {
                angle = Angle.Degrees180 + v1.Angle(v2);
            }
            return angle;
        }

        /// <summary>
        /// Computes the minimum corner angle on the right side relative to the given Z axis.
        /// </summary>
        /// <param name="points">The points.</param>
        /// <param name="zAxis">The Z axis.</param>
        /// <param name="closed">if set to <c>true</c> [closed].</param>
        /// <returns></returns>
        public static Angle ComputeMinimumRightSideCornerAngle(List<Point3d> points, Vector3d zAxis, bool closed) {
            // Points are flattened as in the 3D PolygonArea but simplified with the default
            // CurveSimplifier; fewer than three points return Angle.Undefined.
            Angle r = Angle.Undefined;

            Matrix3d rotFlatXY = Matrix3d.Rotate(zAxis, Vector3d.Zaxis);
            List<Point3d> p = points.ConvertAll(
                                delegate(Point3d point) { return rotFlatXY * point; });
            p = Plane.XYPlane.Project(p);

            // zip the polygon before calculating its corner angles
            CurveSimplifier simplifier = new CurveSimplifier();
            p = simplifier.Simplify(p);
            if (p.Count < 3) {
                return Angle.Undefined;
            }
            // For a closed ring, the duplicate end is removed and the first two points are
            // appended, so the loop also reaches the corners at both ends. A, B, C becomes A, B,
            // C, A, B, and the corners measured are B, C and A. Open input measures interior
            // vertices only.
            if (closed) {
                if (p[0].AreCloseXY(p[p.Count - 1])) {
                    p.RemoveAt(p.Count - 1);
                }
                p.Add(p[0]);
                p.Add(p[1]);
            }

            // Starting at 360 degrees lets any measured corner replace the start value.
            r = Angle.Degrees360;
            for (int i = 1; i < p.Count - 1; i++) {
                Vector3d v1 = p[i] - p[i - 1];
                Vector3d v2 = p[i + 1] - p[i];
                Angle a = Trigonometry.ComputeRightSideAngleOfCornerXY(v1, v2);
                if (a < r) {
                    r = a;
                }
            }
            return r;
        }

        /// <summary>
        /// Repeats the flattening and closing steps of ComputeMinimumRightSideCornerAngle and
        /// differs only in using the left-side corner function.
        /// </summary>
        public static Angle ComputeMinimumLeftSideCornerAngle(List<Point3d> points, Vector3d zAxis, bool closed) {
            Angle r = Angle.Undefined;

            Matrix3d rotFlatXY = Matrix3d.Rotate(zAxis, Vector3d.Zaxis);
            List<Point3d> p = points.ConvertAll(
                                delegate(Point3d point) { return rotFlatXY * point; });
            p = Plane.XYPlane.Project(p);

            // zip the polygon before calculating its corner angles
            CurveSimplifier simplifier = new CurveSimplifier();
            p = simplifier.Simplify(p);
            if (p.Count < 3) {
                return Angle.Undefined;
            }
            if (closed) {
                if (p[0].AreCloseXY(p[p.Count - 1])) {
                    p.RemoveAt(p.Count - 1);
                }
                p.Add(p[0]);
                p.Add(p[1]);
            }

            r = Angle.Degrees360;
            for (int i = 1; i < p.Count - 1; i++) {
                Vector3d v1 = p[i] - p[i - 1];
                Vector3d v2 = p[i + 1] - p[i];
                Angle a = Trigonometry.ComputeLeftSideAngleOfCornerXY(v1, v2);
                if (a < r) {
                    r = a;
                }
            }
            return r;
        }

        public static Vector3d ComputeAverageSurfaceNormalForPolygon(List<Point3d> polygonPoints) {
            // Newell's method: each edge, including the wrap from the last point to the first via
            // the modulo, adds products of coordinate differences and sums. For the square
            // (0,0,0),(1,0,0),(1,1,0),(0,1,0), only a.Z grows, reaching 2, and normalizing gives
            // (0,0,1).
            if (polygonPoints.Count < 3) {
                return Vector3d.Undefined;
            }

            Vector3d a = Vector3d.Zero;
            for (int v = polygonPoints.Count, p = 0; p < v; p++) {
                Point3d c = polygonPoints[p];
                Point3d n = polygonPoints[(p + 1) % v];

                a.X += (c.Y - n.Y) * (c.Z + n.Z);
                a.Y += (c.Z - n.Z) * (c.X + n.X);
                a.Z += (c.X - n.X) * (c.Y + n.Y);
            }
            a.Normalize();

            return a;
        }

        public static Point3d ComputeGeometricCenterPoint(IEnumerable<Point3d> pointCollection) {
            Point3d result = Point3d.Origin;
            double x = 0, y = 0, z = 0;
            int count = 0;

            foreach (Point3d p in pointCollection) {
                x += p.X;
                y += p.Y;
                z += p.Z;
                count++;
            }

            // An empty collection leaves count at 0 and returns the origin instead of dividing by
            // zero.
            if (count > 0) {
                result = new Point3d(x / count, y / count, z / count);
            }

            return result;
        }

        public static bool IsClockwise(List<Point3d> pointCollection) {
            // Finds the vertex with the largest Y, taking the first one on ties because of the
            // strict comparison. That extreme vertex turns the same way as the whole ring. The
            // list must hold at least one point.
            int j = 0;
            double maxy = pointCollection[0].Y;

            for (int i = 1; i < pointCollection.Count; i++) {
                if (maxy < pointCollection[i].Y) {
                    j = i;
                    maxy = pointCollection[i].Y;
                }
            }

            Point3d pm = pointCollection[(j - 1 + pointCollection.Count) % pointCollection.Count];
            Point3d pi = pointCollection[j];
            Point3d pp = pointCollection[(j + 1) % pointCollection.Count];

            Line2d line = new Line2d(pm, pp);
            // When the top vertex is collinear with its neighbours, the order of the neighbours' X
            // values decides. Otherwise Predicates.RightOf on previous, top and next gives the
            // answer.
            if (line.PointOnSide(pi) == CurveSide.On) {
                return pointCollection[(j - 1 + pointCollection.Count) % pointCollection.Count].X <
                       pointCollection[(j + 1) % pointCollection.Count].X;
            } else {
                return Predicates.RightOf(pm, pi, pp);
            }
        }

        #endregion Polygon functions
    }
}
