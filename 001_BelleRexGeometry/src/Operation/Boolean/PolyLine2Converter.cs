using System;
using System.Collections.Generic;
using System.Linq;
using BelleRex.Geometry.Curve;
using BelleRex.Geometry.Math;
using BelleRex.Geometry.Math.Rational;
using BelleRex.Geometry.Operation;
using N = Microsoft.FSharp.Math.BigNum;

namespace BelleRex.Geometry.Operation.Boolean
{
	public class PolyLine2Converter
	{
		public static PolyLine2 CurveToPolyLine(Curve2d curve, double sampleStepForArcs)
		{
			// Converts the continuous curve into a discrete polygon with scaled coordinates

			double scale = 1000;
			// Model coordinates are multiplied by 1/epsilon, or by 1000 when epsilon is 0. For
			// epsilon 0.001, the point (1.5, 2) becomes (1500, 2000).
			if (ActiveTolerance.Tolerance.ModelSpace.Epsilon != 0) scale = 1 / ActiveTolerance.Tolerance.ModelSpace.Epsilon;

			double epsilon = System.Math.Abs(sampleStepForArcs);
			// Steps under 0.1 are raised to 0.1, bounding the number of samples per arc.
			if (epsilon < 0.1) epsilon = 0.1;

			List<Point3d> contour = curve.PointApproximate(epsilon);

			bool isClosed = curve.IsClosed();

			int last;
			// Care is taken to match the first and the last
			if (isClosed)
			{
				last = contour.Count - 1;
				if(last >= 0)
				{
					contour.RemoveAt(last);
					// Replaces the approximated last point with an exact copy of the first, so
					// IsClosed holds despite sampling error.
					contour.Add(contour[0]);
				}
			}

			List<Point2> polyline;

			polyline = contour.ConvertAll<Point2>(
				delegate(Point3d p)
				{
					return new Point2(p.X * scale, p.Y * scale, 0);
				}
				);

			PolyLine2 pc = new PolyLine2(polyline);

			return pc;
		}

		/// <summary>
		/// Converts from PolyLine result from a bool operation 
		/// to a PolyCurve in model space (inverse of CurveToPolyLine())
		/// </summary>
		public static PolyCurve2d PolyLineToCurve(PolyLine2 polyLine)
		{
			double scale = 1000;
			if (ActiveTolerance.Tolerance.ModelSpace.Epsilon != 0)
				scale = 1 / ActiveTolerance.Tolerance.ModelSpace.Epsilon;

			List<Point3d> contour;

			contour = polyLine.Points.ConvertAll<Point3d>(
				delegate(PolyLineSeg2 seg)
				{
					Point2 p = seg.Point;
					return new Point3d(
						N.ToDouble(p.X) / scale,
						N.ToDouble(seg.Point.Y) / scale
						);
				}
				);

			PolyCurve2d pc = new PolyCurve2d(contour);

			return pc;
		}
		
	}
}
