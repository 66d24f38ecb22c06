using System;
using System.Collections.Generic;
using System.Linq;
using BelleRex.Geometry.Math;

namespace BelleRex.Geometry.Operation.ConvexHull
{
    /// <summary>
    /// Computes the convex hull of a 2d set of points.
    /// </summary>
    public class ConvexHull2d
    {
        /// <summary>
        /// Computes the convex hull of a set of 2d points. The Z coordinate
        /// of the input points is ignored, so the input points could represent 2d points.
        /// If this behaviour is not expected, please consider using ConvexHull2d.ComputeHull method.
        /// </summary>
        /// <param name="points">Points to compute the convex hull.</param>
        /// <returns>The list of points that defines the convex hull.</returns>
        public static List<Point3d> ComputeHull(IEnumerable<Point3d> points)
        {
            // Sort the points, according to the X coordinate

            Comparison<Point3d> comparison = new Comparison<Point3d>(
                delegate(Point3d p1, Point3d p2)
                {
                    // Points are ordered by X first and then by Y, a lexicographic order that the
                    // monotone chain passes below depend on.
                    if (p1.X < p2.X)
                        return -1;

                    if (p1.X == p2.X)
                    {
                        if (p1.Y < p2.Y)
                            return -1;

                        if (p1.Y == p2.Y)
                            return 0;

                        if (p1.Y > p2.Y)
                            return 1;
                    }

                    if (p1.X > p2.X)
                        return 1;

                    return 0;
                });

            // A copy is made, so the caller's sequence is never reordered or modified.
            List<Point3d> convexHull = new List<Point3d>(points);

            convexHull.Sort(comparison);

            // Fewer than three points are returned sorted but otherwise unchanged, with duplicates
            // not removed.
            if (convexHull.Count < 3)
            {
                return convexHull;
            }

            // Remove repeated points, if any. Two points are considered equal if it distance is
            // less than the tolerance

            for (int count = 0; count < convexHull.Count; count++)
            {
                // After sorting, equal points sit next to each other, so removing the following
                // neighbours removes every duplicate under IsEqual's tolerance.
                while ((count + 1 < convexHull.Count) && (convexHull[count].IsEqual(convexHull[count + 1])))
                {
                    convexHull.RemoveAt(count + 1);
                }
            }

            if (convexHull.Count < 3)
            {
                return convexHull;
            }

            // Compute the first half of the convex hull

            List<Point3d> convexHullUp = new List<Point3d>(convexHull.Count);

            convexHullUp.Add(convexHull[0]);
            convexHullUp.Add(convexHull[1]);

            // In this pass, the middle point of the last three is dropped until the three make a
            // right turn. Collinear points are dropped as well, unless RightOf counts them as a
            // right turn.
            for (int count = 2; count < convexHull.Count; count++)
            {
                convexHullUp.Add(convexHull[count]);

                while (convexHullUp.Count > 2)
                {
                    Point3d pt1 = convexHullUp[convexHullUp.Count - 3];
                    Point3d pt2 = convexHullUp[convexHullUp.Count - 2];
                    Point3d pt3 = convexHullUp[convexHullUp.Count - 1];

                    if (!Predicates.RightOf(pt1, pt2, pt3))
                    {
                        convexHullUp.RemoveAt(convexHullUp.Count - 2);
                    }
                    else
                    {
                        break;
                    }
                }
            }

            // Compute the second half of the convex hull

            List<Point3d> convexHullDn = new List<Point3d>(convexHull.Count);

            // The second chain walks from the largest point back to the smallest, so it covers the
            // other side of the hull.
            convexHullDn.Add(convexHull[convexHull.Count - 1]);
            convexHullDn.Add(convexHull[convexHull.Count - 2]);

            for (int count = convexHull.Count - 3; count >= 0; count--)
            {
                convexHullDn.Add(convexHull[count]);

                while (convexHullDn.Count > 2)
                {
                    Point3d pt1 = convexHullDn[convexHullDn.Count - 3];
                    Point3d pt2 = convexHullDn[convexHullDn.Count - 2];
                    Point3d pt3 = convexHullDn[convexHullDn.Count - 1];

                    if (!Predicates.RightOf(pt1, pt2, pt3))
                    {
                        convexHullDn.RemoveAt(convexHullDn.Count - 2);
                    }
                    else
                    {
                        break;
                    }
                }

            }

            // Both endpoints of the second chain are already the first and last points of the
            // first chain, so they are removed to avoid repeating them.
            convexHullDn.RemoveAt(convexHullDn.Count - 1);
            convexHullDn.RemoveAt(0);

            // Join both convex hulls

            List<Point3d> resultingConvexHull = new List<Point3d>();

            resultingConvexHull.AddRange(convexHullUp);
            // The result is one closed loop in which the first point is not repeated at the end.
            resultingConvexHull.AddRange(convexHullDn);

            return resultingConvexHull;
        }

        /// <summary>
        /// Computes the convex hull of a set of 2d points. The Z coordinate
        /// of the input points is ignored from the convex hull computation process.
        /// The z coordinates of the resulting convex hull correspond to the z coordinates
        /// of the input points.
        /// </summary>
        /// <param name="points">Points to compute the convex hull.</param>
        /// <param name="zAxis">Direction from where to see the convex hull.</param>
        /// <returns>The list of points that defines the convex hull.</returns>
        public static List<Point3d> ComputeHull(IEnumerable<Point3d> points, Vector3d zAxis)
        {
            // Points are rotated so that zAxis lines up with Z. The hull is then taken in XY, and
            // the inverse rotation keeps each Z value as it was.
            Matrix3d m = Matrix3d.Rotate(zAxis, Vector3d.Zaxis);
            Matrix3d mInv = Matrix3d.Rotate(Vector3d.Zaxis, zAxis);

            List<Point3d> pointList = new List<Point3d>();

            foreach (Point3d pt in points)
            {
                pointList.Add(m * pt);
            }

            List<Point3d> convexHull = ComputeHull(pointList);

            List<Point3d> resultingConvexHull = new List<Point3d>(convexHull.Count);

            foreach (Point3d pt in convexHull)
            {
                resultingConvexHull.Add(mInv * pt);
            }

            return resultingConvexHull;
        }
    }
}
