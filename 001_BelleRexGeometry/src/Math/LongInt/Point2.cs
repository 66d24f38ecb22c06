/*
 * Stores a point as two 64-bit integers so integer geometry stays exact; == compares both
 * coordinates exactly, and subtracting two points gives a Vector2 holding the coordinate
 * differences rather than another point.
 */
using System;

namespace BelleRex.Geometry.Math.LongInt
{
	/// <summary>
	/// Point with 64-bit integer coordinates; == compares them exactly.
	/// </summary>
	public struct Point2
	{
		public long X { get; set; }
		public long Y { get; set; }

		public static Point2 Origin { get { return new Point2(0, 0); } }

		public Point2(long x, long y)
			: this()
		{
			X = x;
			Y = y;
		}

		public Point2(Vector2 v)
			: this(v.X, v.Y)
		{
		}

		static public bool operator ==(Point2 lhs, Point2 rhs)
		{
			return lhs.X == rhs.X && lhs.Y == rhs.Y;
		}

		static public bool operator !=(Point2 lhs, Point2 rhs)
		{
			return !(lhs == rhs);
		}

		static public Vector2 operator -(Point2 lhs, Point2 rhs)
		{
			return new Vector2(lhs.X - rhs.X, lhs.Y - rhs.Y);
		}
	}
}
