using System;
using BelleRex.Geometry.Math;

namespace BelleRex.Geometry.Math.LongInt
{
	class Predicates
	{
		//--------------------------------------------------------------------------------
		//
		//  Point predicate
		//
		//--------------------------------------------------------------------------------

		public static bool LeftOrOn(Point2 l1, Point2 l2, Point2 p)
		{
			// Orientation uses a ±0.5 dead band on the doubled signed area, so near-collinear
			// points count as "on".
			return Orientation(l1, l2, p) >= 0;
		}

		/// <summary>
		/// This function computes the side of the point relative
		/// to the line. Returns true iff point is on left side
		/// (strictly) of directed line.
		/// </summary>
		public static bool LeftOf(Point2 l1, Point2 l2, Point2 p)
		{
			return Orientation(l1, l2, p) > 0;
		}

		/// <summary>
		/// Returns true iff point is on right side of or on directed line.
		/// </summary>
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
			return Orientation(p1,p2,p3) == 0;
		}

		//--------------------------------------------------------------------------------
		//
		//  Vector predicate
		//
		//--------------------------------------------------------------------------------

		public static bool Collinear(Vector2 v1, Vector2 v2)
		{
			return Orientation(v1, v2) == 0;
		}

		//--------------------------------------------------------------------------------
		//
		//  Utility functions
		//
		//--------------------------------------------------------------------------------

		/// <summary>
		/// Returns 1 if p3 is left of vector v(p1,p2),
		/// Returns 0 if p3 is on the line of v(p1,p2),
		/// Returns -1 if p3 is to the right of vector v(p1,p2),
		/// </summary>
		public static int Orientation(Point2 p1, Point2 p2, Point2 p3)
		{
			// Doubled signed triangle area computed in double. Very large long coordinates can
			// lose precision in the products.
			double area = ((double)(p2.X - p1.X) * (double)(p3.Y - p1.Y) - (double)(p3.X - p1.X) * (double)(p2.Y - p1.Y));
			if (area < -0.5) return -1;
			if (area > 0.5) return 1;
			return 0;
		}

		public static int Orientation(Vector2 v1, Vector2 v2)
		{
			return Orientation(Point2.Origin, new Point2(v1), new Point2(v2));
		}

		/// <summary>
		/// Returns true if q is between p0 and p1 on the assumption
		/// that we know that they are collinear.
		/// </summary>
		public static bool Between(Point2 p0, Point2 p1, Point2 q)
		{
			bool isColinear = false;

			if (p0.X != p1.X)
			{
				//Check by X
				isColinear = p0.X <= q.X && q.X <= p1.X || p0.X >= q.X && q.X >= p1.X;
			}
			else
			{
				//Check by Y
				isColinear = p0.Y <= q.Y && q.Y <= p1.Y || p0.Y >= q.Y && q.Y >= p1.Y;
			}
			return isColinear;
		}

		/// <summary>
		/// True if q lies in the cone at vertex p spanned by neighbours p0 and p1. The first branch
		/// handles a convex vertex, the second a reflex one.
		/// </summary>
		public static bool InCone(Point2 p0, Point2 p, Point2 p1, Point2 q)
		{
			if (LeftOrOn(p, p1, p0))
			{
				return LeftOrOn(p, q, p0) && LeftOrOn(q, p, p1);
			}
			else
			{
				return !(LeftOf(p, q, p1) && LeftOf(q, p, p0));
			}
		}

	}
}
