/*
 * Describes a surface swept by straight segments joining two space curves. A surface parameter u
 * picks the same fraction along each curve, and v moves linearly from the first curve's point to
 * the second's. Position, both tangents and the normal all derive from those two stored curves,
 * with the u tangent read from a polyline resampled at fixed v. Offsetting samples both curves,
 * pushes each sample along an averaged, corner-scaled normal in OffsetCommon, projects it onto a
 * bisector plane, and builds a new ruled surface from the resulting polylines. Offset additionally
 * drops samples that end up too close to the original edge.
 */
using System;
using System.Collections.Generic;

using NPack.Interfaces;

using BelleRex.Geometry.Math;
using BelleRex.Geometry.Curve;

namespace BelleRex.Geometry.Surface
{
	/// <summary>
	/// A surface made up of linearly interpolating two curves.
	/// Used in generating triangulations etc.
	/// </summary>
	[Serializable]
	public class RuledSurface : Surface
	{
		/// <summary>
		/// Edge at v = 0; Position returns points of this curve when v is 0.
		/// </summary>
		private Curve3d curve1;
		/// <summary>
		/// Edge at v = 1.
		/// </summary>
		private Curve3d curve2;

		public Curve3d Curve1
		{
			get { return curve1; }
		}

		public Curve3d Curve2
		{
			get { return curve2; }
		}

		protected RuledSurface()
			: base()
		{
		}

		public RuledSurface(Curve3d curve1, Curve3d curve2)
		{
			// The surface keeps the TrimCopy results rather than the caller's curves, and
			// Transform acts on these stored curves.
			this.curve1 = (Curve3d)curve1.TrimCopy();
			this.curve2 = (Curve3d)curve2.TrimCopy();
			// Fixes the surface's own range to 0..1 in both u and v, independent of the curves'
			// parameter ranges.
			SetDefaultParameterRange();
		}

		public Curve3d GetSpineCurve(double v, int numPoints)
		{
			List<Point3d> spinePoints = new List<Point3d>(numPoints);
			for (int i = 0; i < numPoints; ++i)
			{
				// Samples u at evenly spaced fractions 0, 1/(n-1), ..., 1, so numPoints must be at
				// least 2 for the fractions to reach 1; for numPoints 5 the u values are 0, 0.25,
				// 0.5, 0.75 and 1.
				double uVal = (double)i / (double)(numPoints-1);
				Point3d point = Position(uVal, v);
				spinePoints.Add(point);
			}
			Curve3d spine = new PolyCurve3d(spinePoints);
			return spine;
		}

		public Curve3d GetSpineCurveMax(double v)
		{ // because of the errors in conversion, just choose a number greater than and equal to the number of points on the curve
			// Example: curve ranges ending at 3.0 and 5.7 floor to 3 and 5, so 6 samples are
			// taken.
			return GetSpineCurve(v, (int)(System.Math.Max(System.Math.Floor(curve1.ParameterRange.End), System.Math.Floor(curve2.ParameterRange.End))) + 1);
		}

		public override void SetDefaultParameterRange()
		{
			paramRange2d = new ParameterRange2d(0, 1, 0, 1);
		}

		#region Geometric quantities computation methods

		public override Point3d Position(double u, double v)
		{
			ParameterRange range = curve1.ParameterRange;
			// The same u is mapped onto each curve's own parameter range, so curves with different
			// ranges are matched by fraction, not by raw parameter.
			double param1 = (range.Interpolate(u));
			double param2 = curve2.ParameterRange.Interpolate(u);
			Point3d p1 = curve1.Position(param1);
			Point3d p2 = curve2.Position(param2);
			// Linear blend along the ruling: v = 0 gives p1, v = 1 gives p2, and v = 0.5 gives the
			// midpoint.
			Point3d finalPoint = p1 + v * (p2 - p1);
			return finalPoint;
		}

		public override Vector3d TangentU(double u, double v)
		{
			// Rebuilds a polyline at fixed v on every call, so the cost grows with the curves'
			// parameter ranges.
			Curve3d spineCurve = GetSpineCurveMax(v);
			double paramOnSpineCurve = spineCurve.ParameterRange.Interpolate(u);
			Vector3d tangentAtPointOnSpine = spineCurve.Tangent(paramOnSpineCurve);
			Vector3d tof, toff;
			// Where the spine reports separate incoming and outgoing tangents, their normalized
			// sum replaces the plain tangent, bisecting the corner.
			if (spineCurve.GetTangentsAtPoint(paramOnSpineCurve, out tof, out toff))
				tangentAtPointOnSpine = Vector3d.Normalize(tof + toff);
			return tangentAtPointOnSpine;
		}

		public override Vector3d TangentV(double u, double v)
		{
			ParameterRange range = curve1.ParameterRange;
			double param1 = (range.Interpolate(u));
			double param2 = curve2.ParameterRange.Interpolate(u);
			Point3d p1 = curve1.Position(param1);
			Point3d p2 = curve2.Position(param2);
			// Direction of the ruling line from curve1 to curve2; it depends only on u, since
			// every point on one ruling shares it.
			Vector3d across = Vector3d.Normalize(p2 - p1);
			return across;
		}

		public override Vector3d Normal(double u, double v)
		{
			// Cross product of the across and along directions; swapping the operands would point
			// the normal to the other side.
			Vector3d normal = TangentV(u, v) ^ TangentU(u, v);
			return normal;
		}

		public override Surface Offset(double offsetDistance)
		{
			// Only the sample counts are used; OffsetCommon evaluates each curve at the sample's
			// fraction of the curve's own parameter range.
			List<Point3d> orgPoints1 = curve1.PointApproximate(1);
			List<Point3d> orgPoints2 = curve2.PointApproximate(1);
			List<OffsetDataPoint> offsetDataPoints1Orig = new List<OffsetDataPoint>(orgPoints1.Count);
			List<OffsetDataPoint> offsetDataPoints2Orig = new List<OffsetDataPoint>(orgPoints2.Count);
			OffsetCommon(
				offsetDistance,
				orgPoints1,
				orgPoints2,
				offsetDataPoints1Orig,
				offsetDataPoints2Orig
				);
			int oldC1 = offsetDataPoints1Orig.Count;
			int oldC2 = offsetDataPoints2Orig.Count;

			List<OffsetDataPoint> offsetDataPoints1 = new List<OffsetDataPoint>(offsetDataPoints1Orig.Count);
			List<OffsetDataPoint> offsetDataPoints2 = new List<OffsetDataPoint>(offsetDataPoints2Orig.Count);
			// Filtering runs only if both sides produced samples; otherwise both lists stay empty.
			if (oldC1 > 0 && oldC2 > 0)
			{
				// The first and last samples are always kept; only interior samples are tested.
				offsetDataPoints1.Add(offsetDataPoints1Orig[0]);
				for (int ii = 1; ii < offsetDataPoints1Orig.Count - 1; ++ii)
				{
					OffsetDataPoint opd1 = offsetDataPoints1Orig[ii];
					bool add = true;
					for (int jj = 0; jj < offsetDataPoints1Orig.Count - 1; ++jj)
					{
						OffsetDataPoint opd2 = offsetDataPoints1Orig[jj];
						// Measures the offset point against segment jj..jj+1 of the original
						// sample points: proj is its position along the segment measured from
						// point jj+1, and the length/1000 tolerance lets points just past either
						// end still count as beside the segment.
						Vector3d v1 = opd1.ProjectedOffsetPoint - offsetDataPoints1Orig[jj + 1].Point;
						Vector3d v2 = opd2.Point - offsetDataPoints1Orig[jj + 1].Point;
						double length = v2.Length();
						v2.Normalize();
						double proj = v1.Dot(v2);
						if (proj + (length / 1000.0) >= 0 && proj - (length / 1000.0) <= length)
						{
							Vector3d p = v2 * proj;
							Vector3d q = v1 - p;
							q.Dot(v2);
							double distance = q.Length();
							// Drops the sample when its offset point lies closer than 99% of the
							// offset distance to any original segment; for offsetDistance 10 the
							// threshold is 9.9.
							if (distance < System.Math.Abs(offsetDistance - offsetDistance / 100.0))
							{
								add = false;
								break;
							}
						}
					}
					if (add)
						offsetDataPoints1.Add(offsetDataPoints1Orig[ii]);
				}
				offsetDataPoints1.Add(offsetDataPoints1Orig[offsetDataPoints1Orig.Count - 1]);

				// Same filtering for the samples taken along curve2.
				offsetDataPoints2.Add(offsetDataPoints2Orig[0]);
				for (int ii = 1; ii < offsetDataPoints2Orig.Count - 1; ++ii)
				{
					OffsetDataPoint opd1 = offsetDataPoints2Orig[ii];
					bool add = true;
					for (int jj = 0; jj < offsetDataPoints2Orig.Count - 1; ++jj)
					{
						OffsetDataPoint opd2 = offsetDataPoints2Orig[jj];
						Vector3d v1 = opd1.ProjectedOffsetPoint - offsetDataPoints2Orig[jj + 1].Point;
						Vector3d v2 = opd2.Point - offsetDataPoints2Orig[jj + 1].Point;
						double length = v2.Length();
						v2.Normalize();
						double proj = v1.Dot(v2);
						if (proj + (length / 1000.0) >= 0 && proj - (length / 1000.0) <= length)
						{
							Vector3d p = v2 * proj;
							Vector3d q = v1 - p;
							q.Dot(v2);
							double distance = q.Length();
							if (distance < System.Math.Abs(offsetDistance - offsetDistance / 100.0))
							{
								add = false;
								break;
							}
						}
					}
					if (add)
						offsetDataPoints2.Add(offsetDataPoints2Orig[ii]);
				}
				offsetDataPoints2.Add(offsetDataPoints2Orig[offsetDataPoints2Orig.Count - 1]);
			}

			// The new edges are built from the bisector-projected offset points, not the raw
			// offset points.
			PolyCurve3d newCurve1 = new PolyCurve3d(offsetDataPoints1.ConvertAll(opd => opd.ProjectedOffsetPoint));
			PolyCurve3d newCurve2 = new PolyCurve3d(offsetDataPoints2.ConvertAll(opd => opd.ProjectedOffsetPoint));
			// Going through the constructor trims the new polylines and resets the range to 0..1.
			RuledSurface offsetSurface = new RuledSurface(newCurve1, newCurve2);
			return offsetSurface;
		}

		/// <summary>
		/// Same as Offset but keeps every sample without the proximity filter; if either side has
		/// no samples, both result lists are empty.
		/// </summary>
		public Surface OffsetWithoutControl(double offsetDistance)
		{
			List<Point3d> orgPoints1 = curve1.PointApproximate(1);
			List<Point3d> orgPoints2 = curve2.PointApproximate(1);
			List<OffsetDataPoint> offsetDataPoints1 = new List<OffsetDataPoint>(orgPoints1.Count);
			List<OffsetDataPoint> offsetDataPoints2 = new List<OffsetDataPoint>(orgPoints2.Count);
			OffsetCommon(
				offsetDistance,
				orgPoints1,
				orgPoints2,
				offsetDataPoints1,
				offsetDataPoints2
				);
			int c1 = offsetDataPoints1.Count;
			int c2 = offsetDataPoints2.Count;
			
			List<OffsetDataPoint> finalOffsetDataPoints1 = new List<OffsetDataPoint>(offsetDataPoints1.Count);
			List<OffsetDataPoint> finalOffsetDataPoints2 = new List<OffsetDataPoint>(offsetDataPoints2.Count);
			if (c1 > 0 && c2 > 0)
			{
				offsetDataPoints1.ForEach((pnt) => { finalOffsetDataPoints1.Add(pnt); });
				offsetDataPoints2.ForEach((pnt) => { finalOffsetDataPoints2.Add(pnt); });
			}

			PolyCurve3d newCurve1 = new PolyCurve3d(finalOffsetDataPoints1.ConvertAll(opd => opd.ProjectedOffsetPoint));
			PolyCurve3d newCurve2 = new PolyCurve3d(finalOffsetDataPoints2.ConvertAll(opd => opd.ProjectedOffsetPoint));
			RuledSurface offsetSurface = new RuledSurface(newCurve1, newCurve2);
			return offsetSurface;
		}

		/// <summary>
		/// Per-sample record produced by OffsetCommon, holding the original point, its raw offset
		/// and the plane that offset is projected onto.
		/// </summary>
		struct OffsetDataPoint
		{
			#region Properties

			public int IndexInList { get; set; }

			public Point3d Point { get; set; }

			public Point3d OffsetPoint { get; set; }

			/// <summary>
			/// Computed on each read from OffsetPoint and BisectorPlane, so both must be set first.
			/// </summary>
			public Point3d ProjectedOffsetPoint { get
				{
					Point3d pt = BisectorPlane.Project(OffsetPoint);
					return pt;
				}
			}

			public Plane BisectorPlane { get; set; }

			public Vector3d TangentInAtPoint { get; set; }

			public Vector3d TangentOutAtPoint { get; set; }

			public Vector3d TangentAcross { get; set; }

			public Vector3d NormalAtPoint { get; set; }

			#endregion
		}

		/// <summary>
		/// Fills one record per entry of points1 from curve1 and one per entry of points2 from
		/// curve2. Only the counts of the input lists matter, since positions come from evaluating
		/// the curves. Each sample is offset from the point on its own curve.
		/// </summary>
		private void OffsetCommon(
			double offsetDistance,
			List<Point3d> points1,
			List<Point3d> points2,
			List<OffsetDataPoint> offsetDataPoints1,
			List<OffsetDataPoint> offsetDataPoints2
			)
		{
			for (int ii = 0; ii < points1.Count; ++ii)
			{
				// The fraction ii/(count-1) runs from 0 to 1 and is mapped onto both curves'
				// ranges, pairing points the same way Position does at v = 0 and v = 1.
				double paramForCurve2 = ii / (double)(points1.Count - 1);
				double paramForCurve1 = curve2.ParameterRange.Interpolate(paramForCurve2);
				// The same fraction is mapped onto curve1's own range.
				double param1 = curve1.ParameterRange.Interpolate(paramForCurve2);
				Point3d pointOnCurve1 = curve1.Position(param1);
				Point3d pointOnCurve2 = curve2.Position(paramForCurve1);
				// Chord from curve1 to curve2; the normals below are built as cross products with
				// it.
				Vector3d cordVector = pointOnCurve2 - pointOnCurve1;
				Vector3d tanAtPointInCurve1 = curve1.Tangent(param1);
				Vector3d tanAtPointInCurve1Org = tanAtPointInCurve1; // copy since additional info required

				/*********************
				 * NOTE: code for corners, new on 8 July 08
				 * *******************/
				Vector3d tanAtPointInCurve1In, tanAtPointInCurve1Out;
				// At a corner, the normalized sum of incoming and outgoing tangents bisects the
				// turn and replaces the plain tangent.
				if (curve1.GetTangentsAtPoint(param1, out tanAtPointInCurve1In, out tanAtPointInCurve1Out))
				{
					tanAtPointInCurve1 = Vector3d.Normalize(tanAtPointInCurve1In + tanAtPointInCurve1Out);
					tanAtPointInCurve1Org = Vector3d.Normalize(tanAtPointInCurve1In + tanAtPointInCurve1Out);
				}
				/*********************
				 * END: code for corners, new on 8 July 08
				 * *******************/

				Vector3d tanAtPointInCurve2 = curve2.Tangent(paramForCurve1);
				Vector3d tanAtPointInCurve2Org = tanAtPointInCurve2; // copy since additional info required

				Vector3d tof, toff;
				if (curve2.GetTangentsAtPoint(paramForCurve1, out tof, out toff))
				{
					tanAtPointInCurve2 = Vector3d.Normalize(tof + toff);
					tanAtPointInCurve2Org = Vector3d.Normalize(tof + toff);
				}

				// Plane through the curve1 point whose normal is the averaged tangent of both
				// curves; offset points are later projected into it.
				Plane bisectorPlane = new Plane(Vector3d.Normalize(tanAtPointInCurve1Org + tanAtPointInCurve2Org), pointOnCurve1);
				Vector3d normalVector = Vector3d.Normalize(cordVector ^ tanAtPointInCurve2);
				Vector3d normalVectorCurve1 = Vector3d.Normalize(cordVector ^ tanAtPointInCurve1);
				// Average of the chord-by-tangent normals of both curves, so the offset direction
				// leans toward neither edge.
				Vector3d normalVectorAtPoint = Vector3d.Normalize(normalVectorCurve1 + normalVector);

				Plane tangentCheckPlane = new Plane(cordVector, pointOnCurve1);
				Vector3d inProject = tangentCheckPlane.Project(tanAtPointInCurve1In);
				Vector3d outProject = tangentCheckPlane.Project(tanAtPointInCurve1Out);
				Vector3d inProjectC1 = tangentCheckPlane.Project(tof);
				Vector3d outProjectC1 = tangentCheckPlane.Project(toff);
				// Angles between the reversed incoming tangent and the outgoing tangent of each
				// curve, after projecting into the plane that has the chord as its normal: 180
				// degrees on a straight stretch, smaller at a sharper corner.
				Angle aC1 = ((-inProject).Angle((outProject)));
				Angle aC2 = ((-inProjectC1).Angle((outProjectC1)));
				// Uses the sharper of the two corners.
				Angle angleToUse = aC1 > aC2 ? aC2 : aC1;
				// Miter scaling: 180 degrees gives 1/sin 90 = 1 and no change, while a 90 degree
				// corner gives 1/sin 45, about 1.414, lengthening the offset at the corner.
				double divisor = 1.0 / System.Math.Sin(angleToUse.InRadians / 2.0);
				normalVectorAtPoint = normalVectorAtPoint *  divisor;
				// A negative offsetDistance moves the point to the opposite side.
				Point3d offsetPoint = pointOnCurve1 + (offsetDistance * normalVectorAtPoint);
				OffsetDataPoint opd = new OffsetDataPoint()
				{
					IndexInList = ii, 
					OffsetPoint = offsetPoint, BisectorPlane = bisectorPlane, NormalAtPoint = normalVectorAtPoint,
					Point = pointOnCurve1,
					TangentAcross = cordVector, 
					TangentInAtPoint = tanAtPointInCurve1In,
					TangentOutAtPoint = tanAtPointInCurve1Out
				};
				offsetDataPoints1.Add(opd);
			}

			// Mirror of the loop above for curve2: the offset starts at the curve2 point, the
			// bisector plane passes through that point, and the stored in and out tangents are
			// curve2's.
			for (int ii = 0; ii < points2.Count; ++ii)
			{
				double paramForCurve1 = ii / (double)(points2.Count - 1);
				double paramForCurve2 = curve1.ParameterRange.Interpolate(paramForCurve1);
				double param2 = curve2.ParameterRange.Interpolate(paramForCurve1);
				Point3d pointOnCurve1 = curve1.Position(paramForCurve2);
				Point3d pointOnCurve2 = curve2.Position(param2);
				Vector3d cordVector = pointOnCurve2 - pointOnCurve1;
				Vector3d tanAtPointInCurve2 = curve2.Tangent(param2);
				Vector3d tanAtPointInCurve2Org = tanAtPointInCurve2; // copy since additional info required

				/*********************
				 * NOTE: code for corners, new on 8 July 08
				 * *******************/
				Vector3d tof, toff;
				if (curve2.GetTangentsAtPoint(param2, out tof, out toff))
				{
					tanAtPointInCurve2 = Vector3d.Normalize(tof + toff);
					tanAtPointInCurve2Org = Vector3d.Normalize(tof + toff);
				}
				/*********************
				 * END: code for corners, new on 8 July 08
				 * *******************/

				Vector3d tanAtPointInCurve1 = curve1.Tangent(paramForCurve2);
				Vector3d tanAtPointInCurve1Org = tanAtPointInCurve1; // copy since additional info required

				Vector3d tanAtPointInCurve1In, tanAtPointInCurve1Out;
				if (curve1.GetTangentsAtPoint(paramForCurve2, out tanAtPointInCurve1In, out tanAtPointInCurve1Out))
				{
					tanAtPointInCurve1 = Vector3d.Normalize(tanAtPointInCurve1In + tanAtPointInCurve1Out);
					tanAtPointInCurve1Org = Vector3d.Normalize(tanAtPointInCurve1In + tanAtPointInCurve1Out);
				}

				Plane bisectorPlane = new Plane(Vector3d.Normalize(tanAtPointInCurve1Org + tanAtPointInCurve2Org), pointOnCurve2);
				Vector3d normalVector = Vector3d.Normalize(cordVector ^ tanAtPointInCurve2Org);
				Vector3d normalVectorCurve1 = Vector3d.Normalize(cordVector ^ tanAtPointInCurve1Org);
				Vector3d normalVectorAtPoint = Vector3d.Normalize(normalVectorCurve1 + normalVector);

				Plane tangentCheckPlane = new Plane(cordVector, pointOnCurve1);
				Vector3d inProject = tangentCheckPlane.Project(tanAtPointInCurve1In);
				Vector3d outProject = tangentCheckPlane.Project(tanAtPointInCurve1Out);
				Vector3d inProjectC1 = tangentCheckPlane.Project(tof);
				Vector3d outProjectC1 = tangentCheckPlane.Project(toff);
				Angle aC1 = ((-inProject).Angle((outProject)));
				Angle aC2 = ((-inProjectC1).Angle((outProjectC1)));
				Angle angleToUse = aC1 > aC2 ? aC2 : aC1;
				double divisor = 1.0 / System.Math.Sin(angleToUse.InRadians / 2.0);
				normalVectorAtPoint = normalVectorAtPoint *  divisor;
				Point3d offsetPoint = pointOnCurve2 + (offsetDistance * normalVectorAtPoint);
				OffsetDataPoint opd = new OffsetDataPoint()
				{
					IndexInList = ii, 
					OffsetPoint = offsetPoint, BisectorPlane = bisectorPlane, NormalAtPoint = normalVectorAtPoint,
					Point = pointOnCurve2,
					TangentAcross = cordVector, 
					TangentInAtPoint = tof,
					TangentOutAtPoint = toff
				};
				offsetDataPoints2.Add(opd);
			}
		}

		#endregion

		#region Transform methods
		public override void Transform(Matrix3d m)
		{
			// Both edge curves are transformed in place; the 0..1 parameter range is unaffected.
			curve1.Transform(m);
			curve2.Transform(m);
		}
		#endregion

		public override Surface Copy()
		{
			// Goes through the constructor, so the curves pass through TrimCopy, and then restores
			// this surface's parameter range over the constructor's default.
			RuledSurface copy = new RuledSurface(curve1, curve2);
			copy.paramRange2d = this.paramRange2d;
			return copy;
		}
	}
}
