using System;

namespace BelleRex.Geometry.Math
{
	/// <summary>
	/// Point in the plane.
	/// </summary>
	[Serializable]
	public struct Point2d
	{
		private double x;
		private double y;

		/// <summary>
		/// Both coordinates NaN.
		/// </summary>
		public static readonly Point2d Undefined = new Point2d(double.NaN, double.NaN);

		public double X { get { return x; } set { x = value; } }
		public double Y { get { return y; } set { y = value; } }

		public Point2d(double x, double y)
		{
			this.x = x;
			this.y = y;
		}

		public bool IsUndefined()
		{
			return double.IsNaN(x) || double.IsNaN(y);
		}

		/// <summary>
		/// "x,y" with "." as decimal separator; Point3d.FromString reads it back.
		/// </summary>
		public override string ToString()
		{
			return new NTuple(this).ToString();
		}

		public static Vector2d operator -(Point2d p1, Point2d p2)
		{
			return new Vector2d(p1.x - p2.x, p1.y - p2.y);
		}
	}
}
