using System;

namespace BelleRex.Geometry.Math
{
	/// <summary>
	/// Vector in the plane; * between two vectors is the dot product.
	/// </summary>
	[Serializable]
	public struct Vector2d
	{
		private double x;
		private double y;

		public double X { get { return x; } set { x = value; } }
		public double Y { get { return y; } set { y = value; } }

		public Vector2d(double x, double y)
		{
			this.x = x;
			this.y = y;
		}

		public double Length()
		{
			return System.Math.Sqrt(LengthSq());
		}

		public double LengthSq()
		{
			return x * x + y * y;
		}

		/// <summary>
		/// Scales to unit length in place. A zero vector stays zero.
		/// </summary>
		public void Normalize()
		{
			double len = Length();
			if (len != 0)
			{
				x /= len;
				y /= len;
			}
		}

		public static double operator *(Vector2d v1, Vector2d v2)
		{
			return v1.x * v2.x + v1.y * v2.y;
		}

		public static Vector2d operator *(double s, Vector2d v)
		{
			return new Vector2d(s * v.x, s * v.y);
		}

		public static Vector2d operator -(Vector2d v1, Vector2d v2)
		{
			return new Vector2d(v1.x - v2.x, v1.y - v2.y);
		}
	}
}
