using System;

namespace BelleRex.Geometry.Math
{
	/// <summary>
	/// Vector of four components (matrix rows and columns).
	/// </summary>
	[Serializable]
	public struct Vector4d
	{
		private double x;
		private double y;
		private double z;
		private double w;

		public double X { get { return x; } }
		public double Y { get { return y; } }
		public double Z { get { return z; } }
		public double W { get { return w; } }

		public Vector4d(double x, double y, double z, double w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}
	}
}
