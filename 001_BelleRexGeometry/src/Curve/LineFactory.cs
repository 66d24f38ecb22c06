using System;
using BelleRex.Geometry;
using BelleRex.Geometry.Curve;
using BelleRex.Geometry.Math;

namespace BelleRex.Geometry.Curve
{
    /// <summary>
    /// Factory used to create lines.
    /// </summary>
    public class LineFactory
    {
        #region Static Methods

        /// <summary>
        /// Creates a line tangent to two circles given by their center points and radii.
        /// </summary>
        /// <param name="cp1">First center point.</param>
        /// <param name="radius1">First radius.</param>
        /// <param name="cp2">Second center point.</param>
        /// <param name="radius2">Second radius.</param>
        /// <returns>A new curve.</returns>
        public static Line2d CreateLine(Point3d cp1, double radius1, Point3d cp2, double radius2)
        {
            if (cp1.AreCloseXY(cp2))
            {
                return null;
            }
            
            Vector3d dir = (cp2 - cp1);
            dir.ProjectOntoXY();

            double length = dir.LengthXY();
            // The cosine comes from the difference of the radii over the distance between the
            // centers; a larger difference than the distance means no such tangent exists.
            double cosTheta = (radius1 - radius2) / length;

            if (cosTheta > 1.0 || cosTheta < -1.0)
            {
                return null;
            }

            // For example, equal radii give cosTheta=0 and theta=90 degrees, so the tangent line
            // runs parallel to the centers' axis.
            double theta = System.Math.Acos(cosTheta);

            dir = Vector3d.Normalize(dir);
            Matrix3d m = Matrix3d.RotateZ(Angle.FromRadians(theta));

            // Rotating the center-to-center direction by theta gives the unit vector from each
            // center to its tangent point; only one of the possible tangents is built.
            dir = m * dir;
            Point3d p1 = cp1 + (radius1 * dir);
            Point3d p2 = cp2 + (radius2 * dir);
            Line2d line = new Line2d(p1, p2);

            return line;
        }

        /// <summary>
        /// Creates a ray from the given point in the given direction.
        /// </summary>
        /// <param name="p">Start point.</param>
        /// <param name="dir">Direction.</param>
        /// <returns>A new ray.</returns>
        public static Line2d CreateRay(Point3d p, Vector3d dir)
        {
            Line2d retval = null;

            if (ActiveTolerance.Tolerance.ModelSpace.IsNotZero(dir.Length()))
            {
                // A ray is a long finite segment of length 1.0e7 along the direction, with no
                // extension flag set.
                retval = new Line2d(p, dir, 1.0e7);
            }

            return retval;
        }

        #endregion
    }
}
