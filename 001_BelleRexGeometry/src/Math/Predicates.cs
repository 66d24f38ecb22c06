/*
 * Provides left, right and collinear tests on XY coordinates, all resting on one Orientation
 * method that takes the sign of a cross product computed in interval arithmetic. Vectors are
 * treated as points measured from the origin. A range test and a cone test are built from the same
 * predicates.
 */
using BelleRex.Geometry.Math.Rational;

namespace BelleRex.Geometry.Math
{
	public class Predicates
	{
		public static bool LeftOrOn(Point3d l1, Point3d l2, Point3d p)
		{
			return Orientation(l1, l2, p) >= 0;
		}

		public static bool LeftTurnOrCollinear(Vector3d v1, Vector3d v2)
		{
			return Orientation(v1, v2) >= 0;
		}

		public static bool LeftOf(Point3d l1, Point3d l2, Point3d p)
		{
			return Orientation(l1, l2, p) > 0;
		}

		public static bool LeftTurn(Vector3d v1, Vector3d v2)
		{
			return Orientation(v1, v2) > 0;
		}

		public static bool RightOrOn(Point3d l1, Point3d l2, Point3d p)
		{
			return Orientation(l1, l2, p) <= 0;
		}

		public static bool RightTurnOrCollinear(Vector3d v1, Vector3d v2)
		{
			return Orientation(v1, v2) <= 0;
		}

		public static bool RightOf(Point3d l1, Point3d l2, Point3d p)
		{
			return Orientation(l1, l2, p) < 0;
		}

		public static bool RightTurn(Vector3d v1, Vector3d v2)
		{
			return Orientation(v1, v2) < 0;
		}

		public static bool Collinear(Point3d p1, Point3d p2, Point3d p3)
		{
			return Orientation(p1, p2, p3) == 0;
		}

		public static bool Collinear(Vector2d v1, Vector2d v2)
		{
			return Orientation(new Vector3d(v1), new Vector3d(v2)) == 0;
		}

		public static bool CollinearXY(Vector3d v1, Vector3d v2)
		{
			return Orientation(v1, v2) == 0;
		}

		public static int Orientation(Point3d p1, Point3d p2, Point3d p3)
		{
			var ivx1 = new Interval(p1.X);
			var ivy1 = new Interval(p1.Y);

			var ivx2 = new Interval(p2.X);
			var ivy2 = new Interval(p2.Y);

			var ivx3 = new Interval(p3.X);
			var ivy3 = new Interval(p3.Y);

			// d is the cross product of p2-p1 and p3-p1. For (0,0),(1,0),(0,1) it is 1*1 - 0*0 =
			// 1, so p3 lies left of p1→p2 and 1 is returned. When neither comparison holds, 0 is
			// returned, which the collinear and "or on" predicates count as collinear.
			var d = ((ivx2 - ivx1) * (ivy3 - ivy1)) - ((ivx3 - ivx1) * (ivy2 - ivy1));

			if(d < Interval.Zero)
			{
				return -1;
			}

			if(d > Interval.Zero)
			{
				return 1;
			}

			return 0;
		}

		public static int Orientation(Vector3d v1, Vector3d v2)
		{
			return Orientation(Point3d.Origin, new Point3d(v1), new Point3d(v2));
		}

		public static bool Between(Point3d p0, Point3d p1, Point3d q)
		{
			var result = false;

			// Only checks, inclusively, that q falls within the segment's range and not that it
			// lies on the segment's line.
			if(p0.X != p1.X)
			{
				// if X values differ, compare x-values
				result = p0.X <= q.X && q.X <= p1.X || p0.X >= q.X && q.X >= p1.X;
			}
			else
			{
				// if X values are the same, compare y-values
				result = p0.Y <= q.Y && q.Y <= p1.Y || p0.Y >= q.Y && q.Y >= p1.Y;
			}

			return result;
		}

		public static bool InCone(Point3d p0, Point3d p, Point3d p1, Point3d q)
		{
			// When p0 is left of or on p→p1, the cone at p is convex and both inclusive tests must
			// hold. Otherwise q passes unless it is strictly inside the opposite wedge.
			if(LeftOrOn(p, p1, p0))
			{
				return LeftOrOn(p, q, p0) && LeftOrOn(q, p, p1);
			}

			return !(LeftOf(p, q, p1) && LeftOf(q, p, p0));
		}
	}
}
