/*
 * Builds circles, fillets and arcs from points, mostly in the XY plane, and returns null whenever
 * the inputs cannot form the requested shape. The three-point builders fit a circle with
 * Trigonometry.Create3PointCircleXY and wrap the result in Arc2d or PolyCurve2d. Create3dArc first
 * maps the points into a local frame where they share one Z, fits the circle there, and maps the
 * center back to world space. No state is kept between calls, and every method is static.
 */
using System;
using BelleRex.Geometry.Math;
using BelleRex.Geometry.Operation;
namespace BelleRex.Geometry.Curve
{
    public class ArcFactory
    {

        /// <summary>
        /// Builds a full circle from two half arcs, 360° to 180° and then 180° to 0°, each flagged
        /// clockwise. AddSegmentLast appends the second half after the first.
        /// </summary>
        public static PolyCurve2d CreateCircle(Point3d centerPoint, double radius)
        {
            PolyCurve2d gcProfile = new PolyCurve2d(new Arc2d(Angle.Degrees360, Angle.Degrees180, centerPoint, radius, true));
            gcProfile.AddSegmentLast(new Arc2d(Angle.Degrees180, Angle.Degrees0, centerPoint, radius, true));
            return gcProfile;
        }

        /// <summary>
        /// Returns null when Create3PointCircleXY reports that no circle fits the three points.
        /// Otherwise the fitted center and radius go to the overload above.
        /// </summary>
        public static PolyCurve2d CreateCircle(Point3d p1, Point3d p2, Point3d p3)
        {
            PolyCurve2d gcProfile = null;
            Point3d center;
            double radius;
            if (Trigonometry.Create3PointCircleXY(p1, p2, p3, out center, out radius))
            {
                gcProfile = CreateCircle(center, radius);
            }
            return gcProfile;
        }

        public static Arc2d CreateFillet(Point3d p1, Point3d cornerPoint, Point3d p2, double radius)
        {
            // The fillet is solved only in XY, so Z is dropped from all three points before any
            // test or vector is taken.
            p1.ProjectOntoXY();
            p2.ProjectOntoXY();
            cornerPoint.ProjectOntoXY();
            Arc2d arc = null;
            // If any two points coincide, one leg has no direction and there is no corner to
            // round.
            if ((p1.AreCloseXY(cornerPoint) || cornerPoint.AreCloseXY(p2)) || p1.AreCloseXY(p2))
                return null;
            Vector3d vec1 = cornerPoint - p1;
            Vector3d vec2 = p2 - cornerPoint;
            if (vec1.IsParallel(vec2))
                return null; // parallel lines
            // are we clockwise(right) or counter clockwise(left) fillet
            bool clockwise = (Vector3d.Cross(vec1, vec2).Z < 0.0);
            // Flipping vec1 makes both vectors point away from the corner, so halfAngle is half of
            // the angle between the two legs.
            vec1 = -vec1;
            Angle halfAngle = vec1.Angle(vec2) / 2;
            // The tangent points lie radius / tan(halfAngle) from the corner along each leg. For a
            // 90° corner, halfAngle is 45° and tan is 1, so both tangent points lie exactly radius
            // away.
            double distanceFromStartPointToCenter = System.Math.Tan(halfAngle.InRadians);
            if (System.Math.Abs(distanceFromStartPointToCenter) < 0.000001)
                return null; // parallel lines
            // An infinite or huge tangent is clamped to 1e16, which shrinks the tangent distance
            // toward zero.
            if (Double.IsPositiveInfinity(distanceFromStartPointToCenter) || distanceFromStartPointToCenter > 1e16)
                distanceFromStartPointToCenter = 1e16; // infinity (donno why it needs to be so huge) = arc "wants" to be a straight line
            // distance from startpoint of the intersection with the radius - and endpoint of the intersection with along the other line
            double distanceFromIntersection = radius / distanceFromStartPointToCenter;
            vec1.Normalize();
            vec2.Normalize();
            Point3d startPoint = cornerPoint + (distanceFromIntersection * vec1);
            Point3d endPoint = cornerPoint + (distanceFromIntersection * vec2);

            // Tangent points that collapse onto the corner leave nothing to round, so no arc is
            // returned.
            if (startPoint.AreCloseXY(cornerPoint) || endPoint.AreCloseXY(cornerPoint))
                return null;

            // Example: p1=(0,0), corner=(1,0), p2=(1,1) is a left turn, so clockwise is false.
            // vec1=(-1,0) rotates to (0,-1) and is then flipped to (0,1). The start is (1-r,0) and
            // the center is (1-r,r), inside the corner.
            vec1.MakeOrthogonalCCWXY();
            if (!clockwise)
                vec1 = -vec1;
            Point3d centerPoint = startPoint + radius * vec1;
            arc = new Arc2d(startPoint, endPoint, centerPoint, clockwise);
            return arc;
        }

        public static Arc2d CreateArc(Point3d p1, Point3d p2, Point3d p3)
        {
            Arc2d arc = null;
            Point3d center;
            double radius;
            Vector3d vec1 = p2 - p1;
            Vector3d vec2 = p3 - p2;
            // A negative Z on the XY cross product means p1→p2→p3 turns right, so the arc from p1
            // to p3 is flagged clockwise.
            var clockwise = (Vector3d.CrossXY(vec1, vec2).Z < 0.0);
            if (Trigonometry.Create3PointCircleXY(p1, p2, p3, out center, out radius))
            {
                arc = new Arc2d(p1, p3, center, clockwise);
            }
            return arc;
        }

        public static Arc3d Create3dArc(Point3d p1, Point3d p2, Point3d p3)
        {
            Arc3d arc = null;
            if (p1.AreClose(p2))
                return null;
            // p3 must lie farther than the model epsilon from the line through p1 and p2.
            // Near-collinear points return null.
            var dResult = Operation.Distance.Distance3d.DistancePointToInfiniteLine(p1, p2, p3);
            if (dResult.Distance > ActiveTolerance.Tolerance.ModelSpace.Epsilon)
            {
                Vector3d v1 = Vector3d.Normalize(p2 - p1);
                Vector3d v2 = Vector3d.Normalize(p3 - p2);

                // vNormal from v1 ^ v2 and vYAxis from vNormal ^ v1 form a frame whose X axis runs
                // along p1→p2. Inverting it maps world points into that frame.
                Vector3d vNormal = Vector3d.Normalize(v1 ^ v2);
                Vector3d vYAxis = Vector3d.Normalize(vNormal ^ v1);
                Matrix3d matrix = Matrix3d.Rotate(v1, vYAxis, vNormal);

                Matrix3d matrixInv = new Matrix3d();
                matrixInv.Invert(matrix);

                Point3d centerLocal;
                double radius;

                var pLocal1 = matrixInv * p1;
                var pLocal2 = matrixInv * p2;
                var pLocal3 = matrixInv * p3;

                // In the local frame all three points share one Z, because the normal is
                // perpendicular to their plane. Keeping p1's Z lets the center fitted in XY be
                // lifted back into that plane.
                var oldz = pLocal1.Z;

                pLocal1.ProjectOntoXY();
                pLocal2.ProjectOntoXY();
                pLocal3.ProjectOntoXY();


                if (Trigonometry.Create3PointCircleXY(pLocal1, pLocal2, pLocal3, out centerLocal, out radius))
                {
                    centerLocal.Z = oldz;
                    Point3d refCenter = matrix * centerLocal;

                    Vector3d v = Vector3d.Normalize(p1 - refCenter); // start vector
                    Vector3d vEnd = Vector3d.Normalize(p3 - refCenter);
                    Vector3d xAxis = Vector3d.Normalize(v);
                    Vector3d yAxis = vNormal ^ xAxis;
                    Angle endAngle = xAxis.Angle(vEnd);

                    // The angle between xAxis and vEnd is at most 180°. When p3 lies on the
                    // negative yAxis side, the sweep is 360° minus it.
                    if (vEnd.Dot(yAxis) < 0)
                    {
                        endAngle = Angle.Degrees360 - endAngle;
                    }
                    arc = new Arc3d(xAxis, yAxis, Angle.Degrees0, endAngle, refCenter, radius, false);
                }
            }

            return arc;
        }

        public static Arc2d CreateArc(Point3d p1, Point3d p2, Point3d p3, bool clockwise)
        {
            Arc2d arc = null;
            Point3d center;
            double radius;
            if (Trigonometry.Create3PointCircleXY(p1, p2, p3, out center, out radius))
            {
                arc = new Arc2d(p1, p3, center, clockwise);
                // Do we need to change the arc direction
                if (!arc.IsPointInArcSector(p2))
                {
                    arc = new Arc2d(p1, p2, center, clockwise);
                }
            }
            return arc;
        }
    }
}
