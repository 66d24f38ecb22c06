using System;
using BelleRex.Geometry.Math;
using BelleRex.Geometry.Math.Rational;

namespace BelleRex.Geometry.Operation.Boolean
{
	/// <summary>
	/// Represents an arc within a clipping polygon, which is specified
	/// by polyline defining Start.Point and End.Point
	/// </summary>
	public class PolyLineArcSeg2 : PolyLineSeg2
	{
		public long Radius { get; set; }
		public bool Clockwise { get; set; }

		public PolyLineArcSeg2(Point2 p, long radius, bool clockwise)
			:base(p)
		{
			Radius = radius;
			Clockwise = clockwise;
		}

		/// <summary>
		/// The cast selects the base copy constructor rather than the Point2 overload.
		/// </summary>
		public PolyLineArcSeg2(PolyLineArcSeg2 ps)
			:base((PolyLineSeg2)ps)
		{
			Radius = ps.Radius;
			Clockwise = ps.Clockwise;
		}

		public override PolyLineSeg2 Copy()
		{
			PolyLineArcSeg2 theCopy = new PolyLineArcSeg2(this);
			return theCopy;
		}
	}
}
