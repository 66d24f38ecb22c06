/*
 * Holds a mutable 2D vector with long components. The operators return new vectors, while the two
 * MakeOrthogonal methods change the vector in place. Products are taken in double, so large
 * components do not overflow long, although they can lose low bits.
 */
using System;

namespace BelleRex.Geometry.Math.LongInt
{
	public struct Vector2
	{
		public long X { get; set; }
		public long Y { get; set; }

		//--------------------------------------------------------------------------------
		//
		//  Constructors
		//
		//--------------------------------------------------------------------------------

		public Vector2(long x, long y)
			: this()
		{
			X = x;
			Y = y;
		}

		public Vector2(Point2 p)
			: this(p.X, p.Y)
		{
		}

		//--------------------------------------------------------------------------------
		//
		//  Public Functions
		//
		//--------------------------------------------------------------------------------

		public bool Degenerate()
		{
			return X == 0 && Y == 0;
		}

		public double LengthSq()
		{
			// Converting each component before it is squared keeps the sum out of long arithmetic.
			// For example, (3,4) gives 25.
			double lengthSq = (double)X * (double)X + (double)Y * (double)Y;
			return lengthSq;
		}

		public void MakeOrthogonalCCW()
		{
			// Rotates by 90° counterclockwise, so (x,y) becomes (-y,x): (1,0) becomes (0,1). X is
			// saved first because it is overwritten before Y reads it.
			long tempX = this.X;
			this.X = -this.Y;
			this.Y = tempX;
		}

		public void MakeOrthogonalCW()
		{
			// Rotates by 90° clockwise, so (x,y) becomes (y,-x): (1,0) becomes (0,-1).
			long tempX = X;
			X = Y;
			Y = -tempX;
		}

		//--------------------------------------------------------------------------------
		//
		//  Public Static Functions
		//
		//--------------------------------------------------------------------------------

		static public double operator *(Vector2 lhs, Vector2 rhs)
		{
			// Gives the dot product. Zero means the vectors are perpendicular: (1,2)·(2,-1) = 2 -
			// 2 = 0.
			return (double)lhs.X * (double)rhs.X + (double)lhs.Y * (double)rhs.Y;
		}

		static public Vector2 operator +(Vector2 lhs, Vector2 rhs)
		{
			return new Vector2(lhs.X + rhs.X, lhs.Y + rhs.Y);
		}

		static public Vector2 operator -(Vector2 lhs, Vector2 rhs)
		{
			return new Vector2(lhs.X - rhs.X, lhs.Y - rhs.Y);
		}

		static public Vector2 operator -(Vector2 v)
		{
			return new Vector2(-v.X, -v.Y);
		}
	}
}
