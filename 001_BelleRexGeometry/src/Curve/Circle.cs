using System;
using System.Collections.Generic;
using BelleRex.Geometry.Math;

namespace BelleRex.Geometry.Curve
{
    public class Circle
    {
        private double radius;
        public double Radius
        {
            get { return radius; }
            // The radius is always stored as non-negative, in the setter and in every constructor.
            set { radius = System.Math.Abs(value); }
        }

        private Point3d center = Point3d.Origin;
        public Point3d Center
        {
            get { return center; }
            set { center = value; }
        }

        private Vector3d normal = Vector3d.Zaxis;
        public Vector3d Normal
        {
            get { return normal; }
            set { normal = value; }
        }

        protected Circle()
        {
        }

        public Circle(double radius)
        {
            this.radius = System.Math.Abs(radius);
        }

        public Circle(Point3d center, double radius)
        {
            this.center = center;
            this.radius = System.Math.Abs(radius);
        }

        public Circle(Vector3d normal, Point3d center, double radius)
        {
            this.normal = normal;
            this.center = center;
            this.radius = System.Math.Abs(radius);
        }

        public Circle(Point3d p1, Point3d p2, Point3d p3)
        {
            Plane? plane = Plane.From3Points(p1, p2, p3);
            if (plane != null)
            {
                normal = plane.Value.Normal;

                // The three points are rotated into a plane parallel to XY and shifted to z = 0,
                // so the 2D solver can be used. The inverse transform then brings the centre back.
                Matrix3d toZ = Matrix3d.Rotate(normal, Vector3d.Zaxis);
                Matrix3d moveToZ = Matrix3d.Translate(0, 0, -(toZ * p1).Z);
                Matrix3d transform = moveToZ * toZ;

                Point3d l1 = transform * p1;
                Point3d l2 = transform * p2;
                Point3d l3 = transform * p3;
                if (Trigonometry.Create3PointCircleXY(l1, l2, l3, out center, out radius))
                {
                    Matrix3d inverse = new Matrix3d();
                    inverse.Invert(transform);
                    center = inverse * center;
                }
                else
                {
                    MakeInvalid();
                }
            }
            else
            {
                MakeInvalid();
            }
        }

        public Circle(Arc2d arc)
        {
            // The normal stays at the default Z axis, because Arc2d lies in XY.
            this.radius = arc.Radius;
            this.center = arc.CenterPoint;
        }

        public Circle(Arc3d arc)
        {
            this.Normal = arc.GetArcPlane().Normal;
            this.radius = arc.Radius;
            this.center = arc.CenterPoint;
        }

        /// <summary>
        /// Gets the plane of this circle.
        /// </summary>
        /// <returns>The plane of this circle.</returns>
        public Plane GetCirclePlane()
        {
            Plane p = new Plane(normal, center);
            return p;
        }

        /// <summary>
        /// Tests if p is in the plane of the circle and within the radius of the circle.
        /// This method will consider points on the edge of the circle as part of the inside
        /// of the circle to within a fuzz factor.
        /// </summary>
        /// <param name="p">The point to test.</param>
        /// <param name="onBorder">if true then p is on the border of the circle.</param>
        /// <returns><c>true</c> if p is on the circle or inside the circle.</returns>
        public bool IsPointInsideCircle(Point3d p, out bool onBorder)
        {
            bool result = false;
            onBorder = false;

            Plane pPlane = this.GetCirclePlane();
            if (pPlane.PointOnSide(p) == PointOnPlaneSide.OnPlane)
            {
                Point3d projectedP = pPlane.Project(p);
                // The distance is measured from p, not from projectedP; p has already passed the
                // on-plane test.
                double d = center.Distance(p);

                if (ActiveTolerance.Tolerance.ModelSpace.LessThanOrClose(d, radius))
                {
                    result = true;
                }

                if (ActiveTolerance.Tolerance.ModelSpace.AreClose(d, radius))
                {
                    onBorder = true;
                }
            }

            return result;
        }

        /// <summary>
        /// Projects a point onto the circle. The closest point on the circle will be
        /// returned.
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        public Point3d Project(Point3d p)
        {
            Point3d pointInPlane = GetCirclePlane().Project(p);
            Vector3d pointToCircle = pointInPlane - center;
            // A point at the centre has no direction, so its projection depends on how Normalize
            // handles a zero vector.
            pointToCircle.Normalize();

            Point3d returnPoint = center + radius * pointToCircle;
            return returnPoint;
        }

        /// <summary>
        /// Gets whether this is a valid circle.
        /// </summary>
        /// <returns><c>true</c> if this is a valid circle.</returns>
        public bool IsValid()
        {
            return !center.IsUndefined() && !Double.IsNaN(radius);
        }

        /// <summary>
        /// Builds a list of points on the circle's parameter space use the local y axis and n steps. The points
        /// will be evenly spaced in parameter space starting at the local y-axis.
        /// </summary>
        /// <param name="localYAxis">The start point and +y axis for the point sampling.</param>
        /// <param name="numPoints">The total number of points to sample.</param>
        /// <param name="clockwise">if true then go around the circle clockwise</param>
        /// <returns>a list of points on the circle</returns>
        public List<Point3d> PointApproximate(Vector3d localYAxis, int numPoints, bool clockwise)
        {
            // The axes are rebuilt perpendicular to the normal so that a localYAxis which is not
            // in the plane still gives a circle in the plane.
            Vector3d localXAxis = localYAxis ^ this.normal;
            localXAxis.Normalize();
            localYAxis = (this.normal ^ localXAxis);
            localYAxis.Normalize();

            // At least three points are always returned.
            if (numPoints < 3)
            {
                numPoints = 3;
            }

            int multiplier = (clockwise) ? -1 : 1;

            List<Point3d> pointList = new List<Point3d>(numPoints);
            for (int i = 0; i < numPoints; i++)
            {
                Angle angle = Angle.FromDegrees(multiplier * i * 360.0 / numPoints);
                Point3d t = Trigonometry.CalculatePointOnCircle(localXAxis, localYAxis, Center, radius, angle);
                pointList.Add(t);
            }

            return pointList;
        }

        private void MakeInvalid()
        {
            center = Point3d.Undefined;
            radius = Double.NaN;
        }
    }
}
