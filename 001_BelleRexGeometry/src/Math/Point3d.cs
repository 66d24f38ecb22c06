/*
 * Represents a 3D point with double coordinates, with conversions from 2D points and vectors,
 * distance and interpolation helpers, and text round-tripping through NTuple. Two kinds of
 * comparison sit side by side: AreClose, IsEqual and their XY forms use the model space of the
 * active tolerance, while ==, Equals and GetHashCode compare exact values, so points within
 * tolerance can still be unequal as dictionary keys.
 */
using System;

namespace BelleRex.Geometry.Math
{
	/// <summary>
	/// Point in 3D space. A value type: copies are independent and the coordinates can be set in
	/// place. Tolerant comparisons use the model space of the active tolerance, == is exact.
	/// </summary>
	[Serializable]
	public struct Point3d
	{
		private double x;
		private double y;
		private double z;

		public static readonly Point3d Origin = new Point3d(0, 0, 0);
		/// <summary>
		/// All coordinates NaN.
		/// </summary>
		public static readonly Point3d Undefined = new Point3d(double.NaN, double.NaN, double.NaN);

		public double X { get { return x; } set { x = value; } }
		public double Y { get { return y; } set { y = value; } }
		public double Z { get { return z; } set { z = value; } }

		/// <summary>
		/// The 2D form puts the point on the XY plane, with z = 0.
		/// </summary>
		public Point3d(double x, double y)
			: this(x, y, 0)
		{
		}

		public Point3d(double x, double y, double z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public Point3d(Point2d p)
			: this(p.X, p.Y, 0)
		{
		}

		public Point3d(Point3d p)
			: this(p.x, p.y, p.z)
		{
		}

		public Point3d(Vector3d v)
			: this(v.X, v.Y, v.Z)
		{
		}

		public bool AreClose(Point3d p)
		{
			// Measures the straight-line distance, so the tolerance bounds a sphere around p;
			// IsEqual instead checks each axis separately, which bounds a box.
			return ActiveTolerance.Tolerance.ModelSpace.IsZero(Distance(p));
		}

		public bool AreCloseXY(Point3d p)
		{
			return ActiveTolerance.Tolerance.ModelSpace.IsZero(DistanceXY(p));
		}

		public double Distance(Point3d p)
		{
			return System.Math.Sqrt(DistanceSq(p));
		}

		/// <summary>
		/// The squared form skips the square root, which makes comparing distances cheap.
		/// </summary>
		public double DistanceSq(Point3d p)
		{
			double dx = p.x - x;
			double dy = p.y - y;
			double dz = p.z - z;
			return dx * dx + dy * dy + dz * dz;
		}

		public double DistanceXY(Point3d p)
		{
			return System.Math.Sqrt(DistanceXYSq(p));
		}

		public double DistanceXYSq(Point3d p)
		{
			double dx = p.x - x;
			double dy = p.y - y;
			return dx * dx + dy * dy;
		}

		public Point3d Interpolate(Point3d p, double t)
		{
			// t = 0 gives this point, t = 1 gives p and 0.5 the midpoint; a t outside 0..1
			// extrapolates along the line.
			return new Point3d(x + t * (p.x - x), y + t * (p.y - y), z + t * (p.z - z));
		}

		public Point3d MidPoint(Point3d p)
		{
			return new Point3d((x + p.x) / 2, (y + p.y) / 2, (z + p.z) / 2);
		}

		/// <summary>
		/// Each coordinate within the model tolerance.
		/// </summary>
		public bool IsEqual(Point3d p)
		{
			ToleranceSpace model = ActiveTolerance.Tolerance.ModelSpace;
			return model.AreClose(x, p.x) && model.AreClose(y, p.y) && model.AreClose(z, p.z);
		}

		public bool IsEqualXY(Point3d p)
		{
			ToleranceSpace model = ActiveTolerance.Tolerance.ModelSpace;
			return model.AreClose(x, p.x) && model.AreClose(y, p.y);
		}

		/// <summary>
		/// True if any coordinate is NaN, while IsUndefined needs all three to be NaN.
		/// </summary>
		public bool IsNan()
		{
			return double.IsNaN(x) || double.IsNaN(y) || double.IsNaN(z);
		}

		public bool IsUndefined()
		{
			return double.IsNaN(x) && double.IsNaN(y) && double.IsNaN(z);
		}

		public void ProjectOntoXY()
		{
			// Changes this value in place, so when called on a copy, such as a struct returned by
			// a property, it leaves the original unchanged.
			z = 0;
		}

		/// <summary>
		/// Reads "x,y" or "x,y,z" as written by ToString; a missing z is 0.
		/// </summary>
		public static Point3d FromString(string str)
		{
			NTuple t = NTuple.FromString(str, 3);
			return new Point3d(t[0], t[1], t[2]);
		}

		public override string ToString()
		{
			return new NTuple(this).ToString();
		}

		public bool Equals(Point3d p)
		{
			return this == p;
		}

		public override bool Equals(object obj)
		{
			return obj is Point3d && Equals((Point3d)obj);
		}

		public override int GetHashCode()
		{
			// Combines the three coordinate hashes with different multipliers, so points that
			// differ only by swapped coordinates usually hash apart.
			return x.GetHashCode() ^ (y.GetHashCode() * 397) ^ (z.GetHashCode() * 7919);
		}

		public static Point3d operator +(Point3d p, Vector3d v)
		{
			return new Point3d(p.x + v.X, p.y + v.Y, p.z + v.Z);
		}

		public static Point3d operator -(Point3d p, Vector3d v)
		{
			return new Point3d(p.x - v.X, p.y - v.Y, p.z - v.Z);
		}

		public static Vector3d operator -(Point3d p1, Point3d p2)
		{
			// Subtracting points gives the vector from p2 to p1, for example (3,4,0) - (1,1,0) =
			// (2,3,0).
			return new Vector3d(p1.x - p2.x, p1.y - p2.y, p1.z - p2.z);
		}

		/// <summary>
		/// Exact comparison of the coordinates.
		/// </summary>
		public static bool operator ==(Point3d p1, Point3d p2)
		{
			return p1.x == p2.x && p1.y == p2.y && p1.z == p2.z;
		}

		public static bool operator !=(Point3d p1, Point3d p2)
		{
			return !(p1 == p2);
		}
	}
}
