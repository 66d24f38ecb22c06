using System;

namespace BelleRex.Geometry.Operation.Buffer
{
	public class BufferOptions
	{
		public enum CornerGeometryTypes
		{
			Sharp,
			Bevel,
			Round
		}
		public enum EndGeometryTypes
		{
			None,
			Square,
			Round
		}

		/// <summary>
		/// Sharped polyline cannot present a curve. When buffering a curve, the curve should first be
		/// approximated by short liness segments using this step size.
		/// </summary>
		public double SampleStepForArcs { get; set; }

		/// <summary>
		/// If the tip of a mitred corner is too long, ignore the extension and perform a cut.
		/// </summary>
		public double MitreLimit { get; set; }

		/// <summary>
		/// Specifies the geometry type for corners of offset curves. Can be round, sharp, or bevel.
		/// </summary>
		public CornerGeometryTypes CornerGeometryType { get; set; }

		/// <summary>
		/// Specifies the geometry for endpoints of open curve offsets. Can be none, square, or round.
		/// </summary>
		public EndGeometryTypes EndGeometryType { get; set; }

		public BufferOptions() 
		{
			SampleStepForArcs = 1.0;
			// 1e10 effectively disables the mitre cut unless a caller lowers it.
			MitreLimit = 1e10;
			CornerGeometryType = CornerGeometryTypes.Round;
			EndGeometryType = EndGeometryTypes.None;
		}

		/// <summary>
		/// A shared mutable instance. Changing its properties alters the defaults for every user,
		/// so Copy it before editing.
		/// </summary>
		public static BufferOptions Default = new BufferOptions();

		public BufferOptions(BufferOptions other)
		{
			SampleStepForArcs = other.SampleStepForArcs;
			MitreLimit = other.MitreLimit;
			CornerGeometryType = other.CornerGeometryType;
			EndGeometryType = other.EndGeometryType;
		}

		public BufferOptions Copy()
		{
			BufferOptions theCopy = new BufferOptions(this);
			return theCopy;
		}
	}
}
