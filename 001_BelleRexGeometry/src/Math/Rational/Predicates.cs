/*
 * Exact side-of-line tests on rational BigNum points: each turn test reduces to the sign that
 * Orientation computes, so results carry no rounding error. The vector form of Orientation reuses
 * the point form by anchoring both vectors at the origin, and InCone combines several turn tests.
 * Between only compares coordinates and does not test collinearity.
 */
using System;
using Microsoft.FSharp.Math;

namespace BelleRex.Geometry.Math.Rational
{
    class Predicates
    {
        public static BigNum Min(BigNum a, BigNum b)
        {
            // On equal inputs the first argument, a, is returned.
            BigNum ret = a;
            if (b < a)
                ret = b;
            return ret;
        }

        public static BigNum Max(BigNum a, BigNum b)
        {
            BigNum ret = a;
            if (b > a)
                ret = b;
            return ret;
        }

        public static bool LeftOrOn(Point2 l1, Point2 l2, Point2 p)
        {
            return Orientation(l1, l2, p) >= 0;
        }

        public static bool LeftOf(Point2 l1, Point2 l2, Point2 p)
        {
            return Orientation(l1, l2, p) > 0;
        }

        public static bool RightOrOn(Point2 l1, Point2 l2, Point2 p)
        {
            return Orientation(l1, l2, p) <= 0;
        }

        public static bool RightOf(Point2 l1, Point2 l2, Point2 p)
        {
            return Orientation(l1, l2, p) < 0;
        }

        public static bool Collinear(Point2 p1, Point2 p2, Point2 p3)
        {
            return Orientation(p1, p2, p3) == 0;
        }

        public static bool Collinear(Vector2 v1, Vector2 v2)
        {
            return Orientation(v1, v2) == 0;
        }

        /**
          * @brief The Orientation predicate.
          *
          * @returns  +1  Left turn, counterclockwise
          *           -1  Right turn, clockwise
          *            0  Collinear
          */
        public static int Orientation(Point2 p1, Point2 p2, Point2 p3)
        {
            // This is the cross product of p2-p1 and p3-p1. Example: p1=(0,0), p2=(1,0) and
            // p3=(0,1) give 1*1-0*0=1, so the sign is +1, a left turn.
            var kOrientationPredicate = (p2.X - p1.X) * (p3.Y - p1.Y) - (p3.X - p1.X) * (p2.Y - p1.Y);
            return BigNum.Sign(kOrientationPredicate);
        }

        public static int Orientation(Vector2 v1, Vector2 v2)
        {
            // Vectors are treated as points measured from the origin, so the result is the sign of
            // v1 x v2.
            return Orientation(Point2.Origin, new Point2(v1), new Point2(v2));
        }

        /**
            * @biref PointP0 <= q <= PointP1 or PointP1 <= q <= PointP0.
            */
        public static bool Between(Point2 p0, Point2 p1, Point2 q)
        {
            var res = false;
            // The test projects onto X unless the segment is vertical, where X cannot separate
            // points. Example: p0=(0,0), p1=(0,4) and q=(0,2) use Y and return true.
            if (p0.X != p1.X)
                res = ((p0.X <= q.X) && (q.X <= p1.X)) || ((p0.X >= q.X) && (q.X >= p1.X));
            else
                res = ((p0.Y <= q.Y) && (q.Y <= p1.Y)) || ((p0.Y >= q.Y) && (q.Y >= p1.Y));
            return res;
        }

        /**
          * @brief Returns true if point q is in the cone above point p
          *        in the direction of p1
          * @note  The cone is not closed at the top
          */
        public static bool InCone(Point2 p0 , Point2 p , Point2 p1, Point2 q)
        {
            bool res;
            // When p0 is left of or on p→p1, q must pass both closed tests; otherwise the union of
            // the negated strict tests is used.
            if (LeftOrOn(p, p1, p0))
                res = LeftOrOn(p, q, p0) && LeftOrOn(q, p, p1);
            else
                res = !LeftOf(p, q, p1) || !LeftOf(q, p, p0);
            return res;
        }
    }
}
