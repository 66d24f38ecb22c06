/*
 * Holds the settings for an offset operation: how corners are built on right and left turns, how
 * open ends are capped, the mitre limit and the step used to sample arcs. The parameterless
 * constructor fills in defaults, and the copy constructor and Copy duplicate every setting.
 */
using System;

namespace BelleRex.Geometry
{
	public class OffsetOptions
	{
		public enum CornerGeometryTypes
		{
			Sharp,
			Flat,
			Round
		}

		public enum EndGeometryTypes
		{
			None,
			Flat,
			Round
		}

		public CornerGeometryTypes RightTurnCornerGeometryType
		{
			get;
			set;
		}

		public CornerGeometryTypes LeftTurnCornerGeometryType
		{
			get;
			set;
		}

		public EndGeometryTypes EndGeometryType
		{
			get;
			set;
		}

		[Obsolete("Use MitreLimit instead.")]
		public double MaxRayLengthToDetectSharpCorner
		{
			get;
			set;
		}

		public double MitreLimit
		{
			get;
			set;
		}

		public double SampleStepForArcs
		{
			get;
			set;
		}

		public OffsetOptions()
		{
			RightTurnCornerGeometryType = CornerGeometryTypes.Round;
			LeftTurnCornerGeometryType = CornerGeometryTypes.Round;
			EndGeometryType = EndGeometryTypes.None;
			MaxRayLengthToDetectSharpCorner = 1E7;
			SampleStepForArcs = 1.0;
			MitreLimit = 1E+10;
		}

		public OffsetOptions(OffsetOptions other)
		{
			RightTurnCornerGeometryType = other.RightTurnCornerGeometryType;
			LeftTurnCornerGeometryType = other.LeftTurnCornerGeometryType;
			EndGeometryType = other.EndGeometryType;
			MaxRayLengthToDetectSharpCorner = other.MaxRayLengthToDetectSharpCorner;
			SampleStepForArcs = other.SampleStepForArcs;
			MitreLimit = other.MitreLimit;
		}

		public OffsetOptions Copy()
		{
			return new OffsetOptions(this);
		}

		/// <summary>
		/// One shared instance built with the defaults, so setting its properties changes it for
		/// every reader; Copy returns a separate object because all settings are value types.
		/// </summary>
		public static OffsetOptions Default = new OffsetOptions();
	}
}
