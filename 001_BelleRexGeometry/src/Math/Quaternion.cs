using System;

namespace BelleRex.Geometry.Math
{
	/// <summary>
	/// Rotation quaternion: (X,Y,Z) is the vector part and W the scalar part, right-handed, so
	/// 90 degrees about Z is (0,0,0.7071,0.7071). Matrix3d converts it to and from matrices.
	/// </summary>
	[Serializable]
	public struct Quaternion
	{
		private double x;
		private double y;
		private double z;
		private double w;

		public double X { get { return x; } }
		public double Y { get { return y; } }
		public double Z { get { return z; } }
		public double W { get { return w; } }

		public Quaternion(double x, double y, double z, double w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public double LengthSq()
		{
			return x * x + y * y + z * z + w * w;
		}

		/// <summary>
		/// Sets this to the shortest rotation that turns the direction from onto to.
		/// </summary>
		public void MakeRotate(Vector3d from, Vector3d to)
		{
			from.Normalize();
			to.Normalize();
			double d = from.Dot(to);
			Vector3d axis = from.Cross(to);

			if (d <= -1.0 + 1e-12 && axis.Length() <= 1e-12)
			{
				// Opposite directions: half a turn about any axis normal to from.
				axis = from.Cross(Vector3d.Xaxis);
				if (axis.LengthSq() < 1e-12)
				{
					axis = from.Cross(Vector3d.Yaxis);
				}
				axis.Normalize();
				this = new Quaternion(axis.X, axis.Y, axis.Z, 0);
				return;
			}

			// (from x to, 1 + from.to) is twice the half-angle quaternion up to scale.
			Quaternion q = new Quaternion(axis.X, axis.Y, axis.Z, 1.0 + d);
			this = q / System.Math.Sqrt(q.LengthSq());
		}

		/// <summary>
		/// Sets this to the spherical interpolation from "from" (t = 0) to "to" (t = 1) along the
		/// shorter arc.
		/// </summary>
		public void Slerp(Quaternion from, Quaternion to, double t)
		{
			double cos = from.x * to.x + from.y * to.y + from.z * to.z + from.w * to.w;
			if (cos < 0)
			{
				cos = -cos;
				to = new Quaternion(-to.x, -to.y, -to.z, -to.w);
			}

			double s0, s1;
			if (1.0 - cos > 1e-9)
			{
				double omega = System.Math.Acos(System.Math.Min(cos, 1.0));
				double sin = System.Math.Sin(omega);
				s0 = System.Math.Sin((1.0 - t) * omega) / sin;
				s1 = System.Math.Sin(t * omega) / sin;
			}
			else
			{
				s0 = 1.0 - t;
				s1 = t;
			}

			this = new Quaternion(
				s0 * from.x + s1 * to.x,
				s0 * from.y + s1 * to.y,
				s0 * from.z + s1 * to.z,
				s0 * from.w + s1 * to.w);
		}

		public static Quaternion operator /(Quaternion q, double s)
		{
			return new Quaternion(q.x / s, q.y / s, q.z / s, q.w / s);
		}
	}
}
