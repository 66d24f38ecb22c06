/*
 * Abstract base for parametric surfaces evaluated at (u, v): position, both tangents and the
 * normal, plus offset, a void Transform and copy. ParameterRange returns paramRange2d, which
 * subclasses set, for example in SetDefaultParameterRange.
 */
using System;
using BelleRex.Geometry.Math;
using BelleRex.Geometry.Curve;


namespace BelleRex.Geometry.Surface
{
	[Serializable]
	public abstract class Surface
	{
		protected ParameterRange2d paramRange2d;

		public abstract void SetDefaultParameterRange();

		public ParameterRange2d ParameterRange
		{
			get { return paramRange2d; }
		}

		public abstract Point3d Position(double u, double v);

		public abstract Vector3d TangentU(double u, double v);

		public abstract Vector3d TangentV(double u, double v);

		public abstract Vector3d Normal(double u, double v);

		public abstract Surface Offset(double offsetDistance);

		public abstract void Transform(Matrix3d m);

		public abstract Surface Copy();

	}
}
