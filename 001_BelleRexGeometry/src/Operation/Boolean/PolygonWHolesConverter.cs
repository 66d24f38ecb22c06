/*
 * Converts a Face2d to a PolygonWHoles and back. The outer curve and each hole curve are sampled
 * into scaled polylines, or scaled back into curves. The PolygonWHoles constructor and
 * AddHoleContour then close each ring and set its orientation.
 */
using System;
using BelleRex.Geometry.Math;
using BelleRex.Geometry.Surface;
using BelleRex.Geometry.Curve;

namespace BelleRex.Geometry.Operation.Boolean
{
	public class PolygonWHolesConverter
	{
		public static PolygonWHoles FaceToPoly(Face2d face, double sampleStepForArcs)
		{
			PolygonWHoles poly =
				new PolygonWHoles(PolyLine2Converter.CurveToPolyLine(face.Contour, sampleStepForArcs));

			foreach (Curve2d curve in face.Holes)
			{
				poly.AddHoleContour(PolyLine2Converter.CurveToPolyLine(curve, sampleStepForArcs));
			}

			return poly;
		}

		public static Face2d PolyToFace(PolygonWHoles poly)
		{
			Face2d face = new Face2d(PolyLine2Converter.PolyLineToCurve(poly.Contour));

			foreach (PolyLine2 pline in poly.Holes)
			{
				face.AddHoleContour(PolyLine2Converter.PolyLineToCurve(pline));
			}

			return face;
		}
	}
}
