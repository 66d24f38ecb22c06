/*
 * Represents a 2D point whose X and Y are Interval values, so the arithmetic here works on
 * intervals rather than single doubles. Subtracting two points gives a Vector2, and adding or
 * subtracting a Vector2 gives a new point. DistanceSq combines the interval differences the same
 * way.
 */
using System;
using Math = BelleRex.Geometry.Math;

namespace UnitInLastPlace
{
    public class Point2
    {
        public Math.Interval X { get; set; }
        public Math.Interval Y { get; set; }

        /// <summary>
        /// Each double becomes an Interval built from that one value.
        /// </summary>
        public Point2(double x, double y)
        {
            X = new Math.Interval(x);
            Y = new Math.Interval(y);
        }

        public Point2(Math.Interval x, Math.Interval y)
        {
            X = x;
            Y = y;
        }

        public Point2(Point2 p)
        {
            X = p.X;
            Y = p.Y;
        }

        /// <summary>
        /// Returns the squared distance, dx*dx + dy*dy, computed in interval arithmetic with no
        /// square root.
        /// </summary>
        public Math.Interval DistanceSq(Point2 p)
        {
            Math.Interval dx = X - p.X;
            Math.Interval dy = Y - p.Y;
            Math.Interval result = dx * dx + dy * dy;
            return result;
        }

        // vector instead of point returned for the consistence consideration
        public static Vector2 operator -(Point2 lhs, Point2 rhs)
        {
            return new Vector2(lhs.X - rhs.X, lhs.Y - rhs.Y);
        }

        public static Point2 operator +(Point2 lhs, Vector2 v)
        {
            return new Point2(lhs.X + v.X, lhs.Y + v.Y);
        }
        public static Point2 operator -(Point2 lhs, Vector2 v)
        {
            return new Point2(lhs.X - v.X, lhs.Y - v.Y);
        }
    }
}
