using System;

namespace BelleRex.Geometry.Math
{
	/// <summary>
	/// Vector in 3D space. A value type; the in-place methods (Normalize, ProjectOntoXY, ...)
	/// change this copy only. * between two vectors is the dot product, ^ the cross product.
	/// </summary>
	[Serializable]
	public struct Vector3d
	{
		private double x;
		private double y;
		private double z;

		public static readonly Vector3d Xaxis = new Vector3d(1, 0, 0);
		public static readonly Vector3d Yaxis = new Vector3d(0, 1, 0);
		public static readonly Vector3d Zaxis = new Vector3d(0, 0, 1);
		public static readonly Vector3d Zero = new Vector3d(0, 0, 0);
		/// <summary>
		/// All components NaN.
		/// </summary>
		public static readonly Vector3d Undefined = new Vector3d(double.NaN, double.NaN, double.NaN);

		public double X { get { return x; } set { x = value; } }
		public double Y { get { return y; } set { y = value; } }
		public double Z { get { return z; } set { z = value; } }

		public double this[int i]
		{
			get
			{
				switch (i)
				{
					case 0: return x;
					case 1: return y;
					case 2: return z;
					default: throw new IndexOutOfRangeException();
				}
			}
		}

		public Vector3d(double x, double y)
			: this(x, y, 0)
		{
		}

		public Vector3d(double x, double y, double z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		/// <summary>
		/// Unit direction in the XY plane, counterclockwise from +X.
		/// </summary>
		public Vector3d(Angle angle)
			: this(System.Math.Cos(angle.InRadians), System.Math.Sin(angle.InRadians), 0)
		{
		}

		public Vector3d(Point3d p)
			: this(p.X, p.Y, p.Z)
		{
		}

		public Vector3d(Vector2d v)
			: this(v.X, v.Y, 0)
		{
		}

		public static Vector3d FromAngleXY(Angle angle)
		{
			return new Vector3d(angle);
		}

		public double Length()
		{
			return System.Math.Sqrt(LengthSq());
		}

		public double LengthSq()
		{
			return x * x + y * y + z * z;
		}

		public double LengthXY()
		{
			return System.Math.Sqrt(LengthXYSq());
		}

		public double LengthXYSq()
		{
			return x * x + y * y;
		}

		public double Dot(Vector3d v)
		{
			return x * v.x + y * v.y + z * v.z;
		}

		public double DotXY(Vector3d v)
		{
			return x * v.x + y * v.y;
		}

		public static double DotXY(Vector3d v1, Vector3d v2)
		{
			return v1.DotXY(v2);
		}

		public Vector3d Cross(Vector3d v)
		{
			return new Vector3d(y * v.z - z * v.y, z * v.x - x * v.z, x * v.y - y * v.x);
		}

		public static Vector3d Cross(Vector3d v1, Vector3d v2)
		{
			return v1.Cross(v2);
		}

		/// <summary>
		/// Cross product of the XY projections: only Z is set, positive when v lies to the left.
		/// </summary>
		public Vector3d CrossXY(Vector3d v)
		{
			return new Vector3d(0, 0, x * v.y - y * v.x);
		}

		public static Vector3d CrossXY(Vector3d v1, Vector3d v2)
		{
			return v1.CrossXY(v2);
		}

		/// <summary>
		/// Unsigned angle between the vectors, 0 to 180 degrees.
		/// </summary>
		public Math.Angle Angle(Vector3d v)
		{
			return Math.Angle.FromRadians(System.Math.Atan2(Cross(v).Length(), Dot(v)));
		}

		/// <summary>
		/// Angle turning this vector onto v about the axis (both taken in the plane normal to the
		/// axis): 0 to 360 degrees, or -180 to 180 when signed is true.
		/// </summary>
		public Math.Angle Angle(Vector3d v, bool signed, Vector3d axis)
		{
			axis = Normalize(axis);
			Vector3d a = this - Dot(axis) * axis;
			Vector3d b = v - v.Dot(axis) * axis;
			double rad = System.Math.Atan2(a.Cross(b).Dot(axis), a.Dot(b));
			if (!signed && rad < 0)
			{
				rad += 2 * System.Math.PI;
			}
			return Math.Angle.FromRadians(rad);
		}

		/// <summary>
		/// Unsigned angle between the XY projections, 0 to 180 degrees.
		/// </summary>
		public Math.Angle AngleXY(Vector3d v)
		{
			return Math.Angle.FromRadians(System.Math.Atan2(System.Math.Abs(x * v.y - y * v.x), DotXY(v)));
		}

		/// <summary>
		/// Direction of the XY projection counterclockwise from +X, 0 up to 360 degrees.
		/// </summary>
		public Math.Angle AngleOnUnitCircleXY()
		{
			return new Math.Angle(this);
		}

		/// <summary>
		/// The difference is shorter than the model tolerance.
		/// </summary>
		public bool AreClose(Vector3d v)
		{
			return ActiveTolerance.Tolerance.ModelSpace.IsZero((this - v).Length());
		}

		/// <summary>
		/// Each component within the model tolerance.
		/// </summary>
		public bool IsEqual(Vector3d v)
		{
			ToleranceSpace model = ActiveTolerance.Tolerance.ModelSpace;
			return model.AreClose(x, v.x) && model.AreClose(y, v.y) && model.AreClose(z, v.z);
		}

		/// <summary>
		/// Same or opposite direction, within the parallel tolerance on the unit vectors.
		/// </summary>
		public bool IsParallel(Vector3d v)
		{
			return ActiveTolerance.Tolerance.ParallelSpace.IsZero(Normalize(this).Cross(Normalize(v)).Length());
		}

		public bool IsParallelXY(Vector3d v)
		{
			Vector3d a = new Vector3d(x, y);
			Vector3d b = new Vector3d(v.x, v.y);
			return a.IsParallel(b);
		}

		public bool IsUndefined()
		{
			return double.IsNaN(x) || double.IsNaN(y) || double.IsNaN(z);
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
				z /= len;
			}
		}

		public static Vector3d Normalize(Vector3d v)
		{
			v.Normalize();
			return v;
		}

		public void MultiplyWithScalar(double s)
		{
			x *= s;
			y *= s;
			z *= s;
		}

		/// <summary>
		/// Turns the XY part by +90 degrees in place, (x,y) to (-y,x); Z is kept.
		/// </summary>
		public void MakeOrthogonalCCWXY()
		{
			double t = x;
			x = -y;
			y = t;
		}

		public static Vector3d MakeOrthogonalCCWXY(Vector3d v)
		{
			v.MakeOrthogonalCCWXY();
			return v;
		}

		/// <summary>
		/// Turns the XY part by -90 degrees in place, (x,y) to (y,-x); Z is kept.
		/// </summary>
		public void MakeOrthogonalCWXY()
		{
			double t = x;
			x = y;
			y = -t;
		}

		public static Vector3d MakeOrthogonalCWXY(Vector3d v)
		{
			v.MakeOrthogonalCWXY();
			return v;
		}

		/// <summary>
		/// Projection of v onto the direction of onto.
		/// </summary>
		public static Vector3d Project(Vector3d v, Vector3d onto)
		{
			return (v.Dot(onto) / onto.LengthSq()) * onto;
		}

		public void ProjectOntoXY()
		{
			z = 0;
		}

		public static double operator *(Vector3d v1, Vector3d v2)
		{
			return v1.Dot(v2);
		}

		public static Vector3d operator *(Vector3d v, double s)
		{
			return new Vector3d(v.x * s, v.y * s, v.z * s);
		}

		public static Vector3d operator *(double s, Vector3d v)
		{
			return new Vector3d(v.x * s, v.y * s, v.z * s);
		}

		public static Vector3d operator /(Vector3d v, double s)
		{
			return new Vector3d(v.x / s, v.y / s, v.z / s);
		}

		public static Vector3d operator +(Vector3d v1, Vector3d v2)
		{
			return new Vector3d(v1.x + v2.x, v1.y + v2.y, v1.z + v2.z);
		}

		public static Vector3d operator -(Vector3d v1, Vector3d v2)
		{
			return new Vector3d(v1.x - v2.x, v1.y - v2.y, v1.z - v2.z);
		}

		public static Vector3d operator -(Vector3d v)
		{
			return new Vector3d(-v.x, -v.y, -v.z);
		}

		public static Vector3d operator ^(Vector3d v1, Vector3d v2)
		{
			return v1.Cross(v2);
		}
	}
}
