/*
 * Holds a triangle as three points and tests points and rays against it. Both tests depend on the
 * normal, whose direction follows the winding order P0, P1, P2. The point test projects onto the
 * triangle's plane, rotates that plane onto XY and runs a 2D polygon test; the ray test uses the
 * sign of edge cross products.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelleRex.Geometry.Math;

namespace BelleRex.Geometry.Surface
{
    [Serializable]
    public class Triangle
    {
        private Point3d p0, p1, p2;

        public Point3d P0
        {
            get { return p0; }
            set { p0 = value; }
        }
        public Point3d P1
        {
            get { return p1; }
            set { p1 = value; }
        }
        public Point3d P2
        {
            get { return p2; }
            set { p2 = value; }
        }

        public Triangle(Point3d p0, Point3d p1, Point3d p2)
        {
            this.p0 = p0;
            this.p1 = p1;
            this.p2 = p2;
        }

        /// <summary>
        /// Any index other than 1 or 2 returns p0, including negative or out-of-range values.
        /// </summary>
        public Point3d GetVertex(int i)
        {
            if (i == 0) return p0;
            if (i == 1) return p1;
            if (i == 2) return p2;
            return p0;
        }

        //Normal vector pointing away from the front of this triangle
        public Vector3d Normal()
        {
            Vector3d v0 = p1 - p0;
            Vector3d v1 = p2 - p1;
            // Cross product of two consecutive edges: its length is twice the area, and it points
            // to the side from which P0, P1, P2 appear counterclockwise; it is not normalized.
            Vector3d n = v0 ^ v1;
            return n;
        }

        public bool IsPointInsidePolygon(Point3d p)
        {
            Vector3d n = Normal();
            Plane plane = new Plane(n, p0);
            Point3d pp = plane.Project(p);

            // Rotating the plane normal onto Z makes the projected point and vertices lie in one
            // plane parallel to XY, which the 2D test needs.
            Matrix3d m = Matrix3d.Rotate(n, Vector3d.Zaxis);
            pp = m * pp;
            Point3d tp0 = m * p0;
            Point3d tp1 = m * p1;
            Point3d tp2 = m * p2;
            PointInsidePolygon.Codes code = PointInsidePolygon.IsPointInsidePolygon(new List<Point3d>{tp0, tp1, tp2}, pp);
            // Points on an edge or vertex count as inside, because every code other than Outside
            // passes.
            return (code != PointInsidePolygon.Codes.Outside);
        }

        public Point3d? IntersectWithRay(Point3d p, Vector3d dir)
        {
            Vector3d pn = Normal();
            // A ray direction exactly perpendicular to the normal cannot meet the plane at a
            // single point, so null is returned.
            if (pn * dir == 0.0) return null;

            Plane plane = new Plane(pn, p0);
            Point3d pp = plane.Project(p, dir);

            Vector3d e0 = p1 - p0;
            Vector3d e1 = p2 - p1;
            Vector3d e2 = p0 - p2;
            Vector3d c0 = e0 ^ (pp - p0);
            Vector3d c1 = e1 ^ (pp - p1);
            Vector3d c2 = e2 ^ (pp - p2);
            double r0 = (c0 * pn);
            double r1 = (c1 * pn);
            double r2 = (c2 * pn);
            // Each edge cross product dotted with the normal is non-negative only when pp lies on
            // the inner side of that edge for this winding; when all three are, pp is inside or on
            // the boundary.
            if (r0 >= 0.0 && r1 >= 0.0 && r2 >= 0.0)
            {
                return pp;
            }
            return null;
        }

        /// <summary>
        /// Moves the vertices in place.
        /// </summary>
        public void Transform(Matrix3d m)
        {
            p0 = m * p0;
            p1 = m * p1;
            p2 = m * p2;
        }
    }
}
