/*
 * Wraps a double in radians with degree conversions, preset angles and arithmetic, and can build
 * an angle from a vector's direction in the XY plane. Every operator works on the raw radians, so
 * results are neither reduced nor compared modulo a full turn.
 */
using System;

namespace BelleRex.Geometry.Math
{
	/// <summary>
	/// Angle held in radians. It is not normalised: negative values and values beyond 360
	/// degrees stay as they are, and + and - do not wrap. == is exact.
	/// </summary>
	[Serializable]
	public struct Angle
	{
		private double radians;

		public static readonly Angle Degrees0 = FromDegrees(0);
		public static readonly Angle Degrees90 = FromDegrees(90);
		public static readonly Angle Degrees180 = FromDegrees(180);
		public static readonly Angle Degrees270 = FromDegrees(270);
		public static readonly Angle Degrees360 = FromDegrees(360);
		/// <summary>
		/// NaN.
		/// </summary>
		public static readonly Angle Undefined = FromRadians(double.NaN);

		public double InRadians { get { return radians; } }
		public double InDegrees { get { return RadianToDegree(radians); } }

		/// <summary>
		/// Direction of the XY projection of v counterclockwise from +X, 0 up to 360 degrees.
		/// </summary>
		public Angle(Vector3d v)
		{
			// Atan2 returns values from -pi to pi, and adding 2 pi moves the negative ones up:
			// (0,-1) gives -pi/2 and then 3 pi/2, which is 270 degrees. A zero vector gives 0.
			radians = System.Math.Atan2(v.Y, v.X);
			if (radians < 0)
			{
				radians += 2 * System.Math.PI;
			}
		}

		public static double DegreeToRadian(double degrees)
		{
			return degrees * System.Math.PI / 180.0;
		}

		public static double RadianToDegree(double radians)
		{
			return radians * 180.0 / System.Math.PI;
		}

		public static Angle FromDegrees(double degrees)
		{
			return FromRadians(DegreeToRadian(degrees));
		}

		public static Angle FromRadians(double radians)
		{
			Angle a = new Angle();
			a.radians = radians;
			return a;
		}

		/// <summary>
		/// Tests only the sign of the stored radians, so -90 degrees is negative and 270 degrees is
		/// not, though both point the same way.
		/// </summary>
		public bool IsNegative()
		{
			return radians < 0;
		}

		public override bool Equals(object obj)
		{
			// Uses the exact ==, so Undefined never equals itself, because NaN compares unequal.
			return obj is Angle && this == (Angle)obj;
		}

		public override int GetHashCode()
		{
			return radians.GetHashCode();
		}

		public static Angle operator *(Angle a, double s)
		{
			return FromRadians(a.radians * s);
		}

		public static Angle operator *(double s, Angle a)
		{
			return FromRadians(a.radians * s);
		}

		public static Angle operator /(Angle a, double s)
		{
			return FromRadians(a.radians / s);
		}

		/// <summary>
		/// Dividing two angles gives a plain ratio: 180 degrees over 90 degrees is 2.
		/// </summary>
		public static double operator /(Angle a1, Angle a2)
		{
			return a1.radians / a2.radians;
		}

		public static Angle operator +(Angle a1, Angle a2)
		{
			return FromRadians(a1.radians + a2.radians);
		}

		public static Angle operator -(Angle a1, Angle a2)
		{
			return FromRadians(a1.radians - a2.radians);
		}

		public static Angle operator -(Angle a)
		{
			return FromRadians(-a.radians);
		}

		/// <summary>
		/// There is no wrap-around: 350 degrees counts as greater than 10 degrees, though the two
		/// lie 20 degrees apart.
		/// </summary>
		public static bool operator <(Angle a1, Angle a2)
		{
			return a1.radians < a2.radians;
		}

		public static bool operator >(Angle a1, Angle a2)
		{
			return a1.radians > a2.radians;
		}

		public static bool operator ==(Angle a1, Angle a2)
		{
			return a1.radians == a2.radians;
		}

		public static bool operator !=(Angle a1, Angle a2)
		{
			return !(a1 == a2);
		}
	}
}
