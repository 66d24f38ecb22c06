using System;
using System.Collections.Generic;
using System.Text;
using BelleRex.Geometry.Math;
using BelleRex.Geometry.Curve;

namespace BelleRex.Geometry
{
	/// <summary>
	///		Handling point and curve projections
	/// </summary>
	public class Projection
	{
		/// <summary>
		///		Project point onto a curve
		/// </summary>
		public static ProjectResult ProjectPointOnCurve(Curve.Curve curve, Point3d p)
		{
			// A null curve yields null rather than an empty result, so callers must test for null
			// before reading ProjectPoints.
			ProjectResult projResult = null;
			if (curve == null)
			{
				return projResult;
			}
			// Concrete types are tested under their 2D or 3D base, so a new curve type must be
			// added here or it throws.
			if (curve is Curve2d)
			{
				if (curve is Line2d)
				{
					projResult = Projection.ProjectPointOnLine2d(curve as Line2d, p);
				}
				else if (curve is Arc2d)
				{
					projResult = Projection.ProjectPointOnArc2d(curve as Arc2d, p);
				}
				else if (curve is PolyCurve2d)
				{
					projResult = Projection.ProjectPointOnPolyCurve2d(curve as PolyCurve2d, p);
				}
				else
				{
					throw new Exception("No other curve2d type for projection implemented!");
				}
			}
			else if (curve is Curve3d)
			{
				if (curve is Line3d)
				{
					projResult = Projection.ProjectPointOnLine3d(curve as Line3d, p);
				}
				else if (curve is Arc3d)
				{
					projResult = Projection.ProjectPointOnArc3d(curve as Arc3d, p);
				}
				else if (curve is PolyCurve3d)
				{
					projResult = Projection.ProjectPointOnPolyCurve3d(curve as PolyCurve3d, p);
				}
				else
				{
					throw new Exception("No other curve3d type for projection implemented!");
				}
			}
			else
			{
				throw new Exception("No other curve type for projection implemented!");
			}

			return projResult;
		}

		/// <summary>
		///		Project the 3d curve to the XY-Plane
		/// </summary>
		public static Curve3d ProjectCurve3dOnXYPlane(Curve3d curve, double sampleStepForArcs)
		{
			Curve3d projectedCurve = Projection.ProjectCurve3dOnPlane(curve, Plane.XYPlane, sampleStepForArcs);
			return projectedCurve;
		}

		/// <summary>
		///		Project a 3d-Curve onto a plane
		/// </summary>
		public static Curve3d ProjectCurve3dOnPlane(Curve3d curve, Plane plane, double sampleStepForArcs)
		{
			if (curve == null)
			{
				return null;
			}
			// The approximated parameter list
			List<double> parameter = curve.Approximate(sampleStepForArcs);
			// The corresponding point list
			List<Point3d> points = parameter.ConvertAll(delegate(double u)
			{
				return curve.Position(u);
			});
			// With no sample points no polyline can be built, so null is returned just as for a
			// null curve.
			if (points.Count == 0)
			{
				return null;
			}

			List<Point3d> projPoints = new List<Point3d>(points.Count);
			foreach (Point3d p in points)
			{
				// Each sample is projected on its own, so the flattened curve keeps the sample
				// order and count of the source.
				projPoints.Add(plane.Project(p));
			}
			PolyCurve3d polyCurve = new PolyCurve3d(projPoints);
			return polyCurve;
		}



		/// <summary>
		///		Project a point onto a given ray.
		/// </summary>
		/// <param name="p0">The start point of the ray</param>
		/// <param name="dir">Direction of the ray defined by p0, the value must be normalized!</param>
		/// <param name="p">The point to be projected</param>
		public static Point3d ProjectPointOnRay(Point3d p0, Vector3d dir, Point3d p)
		{
			// The offset is projected onto dir and added back to p0, so the result lies on the
			// infinite line through p0, not only ahead of it.
			Vector3d vecP0ToP = p - p0;
			Point3d projPoint = p0 + (Vector3d.Project(vecP0ToP, dir));

			return projPoint;
		}

		/// <summary>
		///		Project a point to the XY-LineSegment + copy point with curve param
		/// </summary>
		public static ProjectResult ProjectPointOnLine2d(Line2d line, Point3d p)
		{
			if (line == null)
			{
				return null;
			}
			ProjectResult result = new ProjectResult(line);
			// Start, end and p are all flattened to XY, so any Z difference has no effect on the
			// result.
			p.ProjectOntoXY();

			Point3d p1 = line.GetStartPoint();
			Point3d p2 = line.GetEndPoint();
			p1.ProjectOntoXY();
			p2.ProjectOntoXY();

			Vector3d vecP3 = p - p1;
			Vector3d vecP21 = p2 - p1;
			// Signed distance of p along the line from p1: negative before the start, above
			// lineLength past the end.
			double currentDistanceOnVecP21 = vecP3 * Vector3d.Normalize(vecP21);

			Point3d projPoint;
			double curveParam;
			ProjectionType projType = ProjectionType.Normal;
			bool extendStart = line.LineExtend == CurveExend.CurveExtendStart || line.LineExtend == CurveExend.CurveExtendBoth;
			bool extendEnd = line.LineExtend == CurveExend.CurveExtendEnd || line.LineExtend == CurveExend.CurveExtendBoth;

			double lineLength = p1.DistanceXY(p2);
			// Extension flags let the projection run past an end; otherwise only distances in
			// 0..lineLength give a normal foot. Example: length 10, distance 12, no extension, so
			// the end point is used.
			if ((extendStart && extendEnd) || (extendStart && currentDistanceOnVecP21 < lineLength) || ((extendEnd && currentDistanceOnVecP21 > 0) || (currentDistanceOnVecP21 >= 0 && currentDistanceOnVecP21 <= lineLength)))
			{
				// The fraction of the line length is mapped into the parameter range, so 5 on an
				// untrimmed line of length 10 gives 0.5 and 12 gives 1.2 when extended.
				curveParam = line.ParameterRange.Start + line.ParameterRange.Length() * currentDistanceOnVecP21 / lineLength;
				projPoint = p1 + vecP21 * (currentDistanceOnVecP21 / lineLength);
			}
			else if (currentDistanceOnVecP21 > 0)
			{
				// Past the end without extension the nearest end is returned and marked EndPoint
				// instead of Normal.
				projPoint = p2;
				curveParam = line.ParameterRange.End;
				projType = ProjectionType.EndPoint;
			}
			else
			{
				projPoint = p1;
				curveParam = line.ParameterRange.Start;
				projType = ProjectionType.EndPoint;
			}

			ProjectPoint p2D = new ProjectPoint(projPoint, curveParam, projType);
			result.Add(p2D);
			return result;
		}

		/// <summary>
		///		Finds the projection points on an arc.
		/// </summary>
		/// <remarks>
		///		There can be 0, 1 or 2 projections, depending whether p is outside the arc sector 
		///		defined by the offset arc (this means p is closer to the arc center than the
		///		arc radius itself) or inside an arc sector.
		/// </remarks>
		public static ProjectResult ProjectPointOnArc2d(Arc2d arc, Point3d p)
		{
			if (arc == null)
			{
				return null;
			}
			ProjectResult result = new ProjectResult(arc);

			Point3d centerPoint = arc.CenterPoint;
			Point3d pStart = arc.GetStartPoint();
			Point3d pEnd = arc.GetEndPoint();
			// At the center every direction is equally near, so start, middle and end are all
			// returned as candidates.
			if (centerPoint.AreCloseXY(p))
			{
				// Special case if center and p are identical then choose the start point and
				// the midpoint the arc with its curve parameter.
				result.Add(new ProjectPoint(pStart, arc.ParameterRange.Start, ProjectionType.EndPoint));
				double midPointOnArc = arc.ParameterRange.Middle();
				result.Add(new ProjectPoint(arc.Position(midPointOnArc), midPointOnArc, ProjectionType.Normal));
				result.Add(new ProjectPoint(pEnd, arc.ParameterRange.End, ProjectionType.EndPoint));

				return result;
			}
			double arcRadius = arc.Radius;
			bool isInSector = arc.IsPointInArcSector(p);
			// Inside the sector the radial foot toward p is the single normal projection.
			if (isInSector)
			{
				Angle angleCenterToP = new Angle(p - centerPoint);
				Point3d pOnArc = Trigonometry.CalculatePointOnCircleXY(centerPoint, arcRadius, angleCenterToP);
				double curveParameter = arc.Parameter(pOnArc);
				ProjectPoint normalProjection = new ProjectPoint(pOnArc, curveParameter, ProjectionType.Normal);
				result.Add(normalProjection);
			}
			else
			{
				Vector3d centerToP = p - centerPoint;
				// Reflecting p through the center finds the far side of the circle, which may
				// still meet the arc when p itself does not.
				Point3d pMirrored = centerPoint - centerToP;
				isInSector = arc.IsPointInArcSector(pMirrored);
				if (isInSector)
				{
					// The mirrored point p_mirrored is in the arc's sector so find the projection point on the arc
					Angle angleCenterToPPrime = new Angle(pMirrored - centerPoint);
					Point3d pWithShiftedCenterOnArc = Trigonometry.CalculatePointOnCircleXY(centerPoint, arcRadius, angleCenterToPPrime);
					double curveParameter = arc.Parameter(pWithShiftedCenterOnArc);
					ProjectPoint normalProjection = new ProjectPoint(pWithShiftedCenterOnArc, curveParameter, ProjectionType.Normal);
					result.Add(normalProjection);
				}
				// Outside the sector the nearer arc end is always added as well, so up to two
				// points can come back.
				double distToStartSq = p.DistanceXYSq(pStart);
				double distToEndSq = p.DistanceXYSq(pEnd);

				// P is now not in the sector so use the closest arc end as the projection point onto the arc
				Point3d closePoint = pStart;
				double closeCurveParam = arc.ParameterRange.Start;
				// On equal distances the start point wins.
				if (distToEndSq < distToStartSq)
				{
					closePoint = pEnd;
					closeCurveParam = arc.ParameterRange.End;
				}

				ProjectPoint endPointProjection = new ProjectPoint(closePoint, closeCurveParam, ProjectionType.EndPoint);
				result.Add(endPointProjection);
			}

			return result;
		}

		/// <summary>
		///		Project point onto Arc 
		/// </summary>
		public static ProjectResult ProjectPointOnArc3d(Arc3d arc, Point3d p)
		{
			if (arc == null)
			{
				return null;
			}
			ProjectResult result = new ProjectResult(arc);

			Plane arcPlane = arc.GetArcPlane();
			// p is first dropped onto the arc plane, so its height above the plane does not change
			// the result.
			Point3d pPlane = arcPlane.Project(p);
			Point3d pStart = arc.GetStartPoint();
			Point3d pEnd = arc.GetEndPoint();
			Point3d centerPoint = arc.CenterPoint;
			// At the center the radial direction is undefined, so start, middle and end are used
			// instead.
			if (pPlane.AreClose(centerPoint))
			{
				// Special case if center and p are identical then choose the start point and
				// the midpoint the arc with its curve parameter.
				result.Add(new ProjectPoint(pStart, arc.ParameterRange.Start, ProjectionType.EndPoint));
				double midPointOnArc = arc.ParameterRange.Middle();
				result.Add(new ProjectPoint(arc.Position(midPointOnArc), midPointOnArc, ProjectionType.Normal));
				result.Add(new ProjectPoint(pEnd, arc.ParameterRange.End, ProjectionType.EndPoint));

				return result;
			}
			Vector3d vecCenterToPPlane = pPlane - centerPoint;
			// After normalizing, scaling by the radius sets the candidate exactly on the circle.
			vecCenterToPPlane.Normalize();
			Point3d pOnArc = centerPoint + (arc.Radius * vecCenterToPPlane);
			double curveParameter = arc.Parameter(pOnArc);
			// A NaN or out-of-range parameter means the radial foot misses the arc, so the
			// opposite side is tried next.
			if (!double.IsNaN(curveParameter) && arc.ParameterRange.InRange(curveParameter))
			{
				result.Add(new ProjectPoint(pOnArc, curveParameter, ProjectionType.Normal));
			}
			else
			{ // try the opposite direction
				pOnArc = centerPoint + (arc.Radius * (-vecCenterToPPlane));
				curveParameter = arc.Parameter(pOnArc);
				if (!double.IsNaN(curveParameter) && arc.ParameterRange.InRange(curveParameter))
				{
					result.Add(new ProjectPoint(pOnArc, curveParameter, ProjectionType.Normal));
				}

				double distToStartSq = pPlane.DistanceSq(pStart);
				double distToEndSq = pPlane.DistanceSq(pEnd);

				// P is not in the sector of the upper arc center projection so also use the closest arc end as a projection point onto the arc
				Point3d closePoint = pStart;
				double closeCurveParam = arc.ParameterRange.Start;
				if (distToEndSq < distToStartSq)
				{
					closePoint = pEnd;
					closeCurveParam = arc.ParameterRange.End;
				}

				ProjectPoint endPointProjection = new ProjectPoint(closePoint, closeCurveParam, ProjectionType.EndPoint);
				result.Add(endPointProjection);
			}

			return result;
		}

		/// <summary>
		///		Project point onto curve 
		/// </summary>
		/// <param name="polyCurve">The polyline's XY-Projection is used for the projection</param>
		public static ProjectResult ProjectPointOnPolyCurve2d(PolyCurve2d polyCurve, Point3d p)
		{
			if (polyCurve == null)
			{
				return null;
			}
			ProjectResult result = new ProjectResult(polyCurve);
			Point3d startPoint = polyCurve.GetStartPoint();
			Point3d endPoint = polyCurve.GetEndPoint();
			bool isClosed = polyCurve.IsClosed();
			bool isTrimmedCurve = polyCurve.IsTrimmed();
			int segmentNr = polyCurve.GetSegmentIndex(polyCurve.ParameterRange.Start);
			// A trimmed polyline walks only its trimmed segment copies; an untrimmed one walks all
			// stored segments.
			int segmentCount = isTrimmedCurve ? polyCurve.GetSegmentCount() : polyCurve.AllCurveSegments.Count;
			for (int i = 0; i < segmentCount; i++)
			{
				ProjectResult segmentProj = null;
				Curve2d curveSegment = isTrimmedCurve ? polyCurve.GetCurveSegmentCopy(i) : polyCurve.AllCurveSegments[i];
				if (curveSegment is Line2d)
				{
					segmentProj = Projection.ProjectPointOnLine2d(curveSegment as Line2d, p);
				}
				else if (curveSegment is Arc2d)
				{
					segmentProj = Projection.ProjectPointOnArc2d(curveSegment as Arc2d, p);
				}

				if (segmentProj != null)
				{
					if (segmentProj.ProjectPoints.Count > 0)
					{
						// Go through all found segment projections and add them to the result if they don't exist yet
						for (int spn = 0; spn < segmentProj.ProjectPoints.Count; spn++)
						{
							ProjectPoint p2 = segmentProj.ProjectPoints[spn];
							Predicate<ProjectPoint> comparer = delegate(ProjectPoint mp)
							{
								return mp.Point.AreCloseXY(p2.Point);
							};

							// Neighbouring segments share end points, so a point already in the
							// result is skipped to avoid doubles.
							bool pointAlreadyExists = result.ProjectPoints.Exists(comparer);
							if (!pointAlreadyExists)
							{
								double curveParameter;
								if (isTrimmedCurve)
								{
									// Neue Kurvenparameter sind auf Segment-Parameter und nicht absoluten Param bezogen
									curveParameter = polyCurve.Parameter(p2.Point);
								}
								else
								{
									// Untrimmed parameters are the segment index plus the
									// normalized local value; the middle of segment 2 gives 2.5.
									curveParameter = i + (curveSegment.ParameterRange.Normalize(p2.CurveParameter)); // Over all segments
								}
								ProjectionType finalPType = p2.ProjectionType;
								bool addToResult = true;
								// An end point of a segment is only a true polyline end at an open
								// end; inner joints are checked against the neighbour segment.
								if (p2.ProjectionType == ProjectionType.EndPoint)
								{
									Point3d segmentEnd = curveSegment.GetEndPoint();
									if (segmentEnd.AreCloseXY(p2.Point))
									{
										// On an open polyline the last segment or the polyline end
										// point ends the curve, so no neighbour is looked up
										// there.
										bool isPolyCurveEnd = !isClosed && (i >= segmentCount - 1 || polyCurve.GetEndPoint().AreCloseXY(p2.Point));
										if (!isPolyCurveEnd)
										{
											// We are at the end point of the segment (but not at the polyline end).
											// Now check whether the adjacent segments are in parallel then we only
											// have one possible projection point of the polyline.
											Vector3d parSegDir = curveSegment.Direction(curveSegment.ParameterRange.End);
											// The modulo wraps to the first segment, which matters
											// for closed polylines.
											Curve2d next = polyCurve.GetCurveSegmentCopy((i + 1) % segmentCount);
											Vector3d nextSegDir = next.Direction(next.ParameterRange.Start);
											// At a straight joint the end point is an ordinary
											// foot, kept as Normal only when p lies square to the
											// direction; otherwise it is dropped.
											if (parSegDir.IsParallelXY(nextSegDir))
											{
												// The orientation of perpendicular distance vector must be also the same with both segment directions
												Vector3d distVec = p - p2.Point;
												Angle angleWithParallel = distVec.Angle(parSegDir);
												if (angleWithParallel == Angle.Degrees90 || angleWithParallel == Angle.Degrees270)
												{
													finalPType = ProjectionType.Normal;
												}
												else
												{
													addToResult = false;
												}
											}
											else
											{
												// At a kink the joint is marked SingularPoint since
												// p projects onto the corner and onto neither
												// segment interior.
												finalPType = ProjectionType.SingularPoint;
											}
										}
									}
									else if (isClosed
									  || (!isClosed && i > 0 && !polyCurve.GetStartPoint().AreCloseXY(p2.Point)))
									{
										// We are at the start point of the segment (but not at the polyline start).
										// Now check whether the previous segment is parallel to our segment and
										// check whether we already determined the polyline start as end point.
										Vector3d prevSegDir = curveSegment.Direction(curveSegment.ParameterRange.Start);
										// Adding segmentCount before the modulo keeps the index
										// positive for i = 0, giving the last segment.
										Curve2d prev = polyCurve.GetCurveSegmentCopy((i + segmentCount - 1) % segmentCount);
										Vector3d parSegDir = prev.Direction(prev.ParameterRange.End);
										if (prevSegDir.IsParallelXY(parSegDir))
										{
											// The orientation of perpendicular distance vector must be also the same with both segment directions
											Vector3d distVec = p - p2.Point;
											Angle angleWithParallel = distVec.Angle(prevSegDir);
											if (angleWithParallel == Angle.Degrees90 || angleWithParallel == Angle.Degrees270)
											{
												finalPType = ProjectionType.Normal;
											}
											else
											{
												addToResult = false;
											}
										}
										else
										{
											finalPType = ProjectionType.SingularPoint;
										}
									}
								}
								if (addToResult)
								{
									ProjectPoint p2DWithCurveParam = new ProjectPoint(p2.Point, curveParameter, finalPType);
									result.Add(p2DWithCurveParam);
								}
							}
						}
					}
				}
			}
			// With no segments the polyline is a single point, which is returned as the only
			// projection at parameter 0.
			if (segmentCount == 0)
			{
				// General point polyline (is the point we projected onto)
				ProjectPoint dummy = new ProjectPoint(polyCurve.GetStartPoint(), 0, ProjectionType.EndPoint);
				result.Add(dummy);
			}

			return result;
		}

		/// <summary>
		///		Project point onto 3d-Line 
		/// </summary>
		public static ProjectResult ProjectPointOnLine3d(Line3d line, Point3d p)
		{
			if (line == null)
			{
				return null;
			}
			ProjectResult result = new ProjectResult(line);

			Point3d p1 = line.GetStartPoint();
			Point3d p2 = line.GetEndPoint();
			Vector3d vecP1 = p - p1;
			Vector3d vecP12 = p2 - p1;
			double currentDistanceOnVecP12 = vecP1 * Vector3d.Normalize(vecP12);

			Point3d projPoint;
			double curveParam;
			ProjectionType projType = ProjectionType.Normal;
			bool extendStart = line.LineExtend == CurveExend.CurveExtendStart || line.LineExtend == CurveExend.CurveExtendBoth;
			bool extendEnd = line.LineExtend == CurveExend.CurveExtendEnd || line.LineExtend == CurveExend.CurveExtendBoth;

			double lineLength = p1.Distance(p2);
			if ((extendStart && extendEnd) || (extendStart && currentDistanceOnVecP12 < lineLength) || ((extendEnd && currentDistanceOnVecP12 > 0) || (currentDistanceOnVecP12 >= 0 && currentDistanceOnVecP12 <= lineLength)))
			{
				curveParam = line.ParameterRange.Start + line.ParameterRange.Length() * currentDistanceOnVecP12 / lineLength;
				projPoint = p1 + vecP12 * (currentDistanceOnVecP12 / lineLength);
			}
			else if (currentDistanceOnVecP12 > 0)
			{
				projPoint = p2;
				curveParam = line.ParameterRange.End;
				projType = ProjectionType.EndPoint;
			}
			else
			{
				projPoint = p1;
				curveParam = line.ParameterRange.Start;
				projType = ProjectionType.EndPoint;
			}

			ProjectPoint p2D = new ProjectPoint(projPoint, curveParam, projType);
			result.Add(p2D);

			return result;
		}

		/// <summary>
		///		Project point onto 3d poly curve 
		/// </summary>
		public static ProjectResult ProjectPointOnPolyCurve3d(PolyCurve3d polyCurve, Point3d p)
		{
			if (polyCurve == null)
			{
				return null;
			}
			ProjectResult result = new ProjectResult(polyCurve);
			Point3d startPoint = polyCurve.GetStartPoint();
			Point3d endPoint = polyCurve.GetEndPoint();
			bool isClosed = polyCurve.IsClosed();
			bool isTrimmedCurve = polyCurve.IsTrimmed();
			int segmentNr = polyCurve.GetSegmentIndex(polyCurve.ParameterRange.Start);
			int segmentCount = isTrimmedCurve ? polyCurve.GetSegmentCount() : polyCurve.AllCurveSegments.Count;
			for (int i = 0; i < segmentCount; i++)
			{
				ProjectResult segmentProj = null;
				Curve3d curveSegment = isTrimmedCurve ? polyCurve.GetCurveSegmentCopy(i) : polyCurve.AllCurveSegments[i];
				// Line and arc segments are projected here; any other segment type adds no points.
				if (curveSegment is Line3d)
				{
					segmentProj = Projection.ProjectPointOnLine3d(curveSegment as Line3d, p);
				}
				else if (curveSegment is Arc3d)
				{
					segmentProj = Projection.ProjectPointOnArc3d(curveSegment as Arc3d, p);
				}

				if (segmentProj != null)
				{
					if (segmentProj.ProjectPoints.Count > 0)
					{
						for (int spn = 0; spn < segmentProj.ProjectPoints.Count; spn++)
						{
							ProjectPoint p2 = segmentProj.ProjectPoints[spn];
							Predicate<ProjectPoint> comparer = delegate(ProjectPoint mp)
							{
								return mp.Point.AreClose(p2.Point);
							};

							bool pointAlreadyExists = result.ProjectPoints.Exists(comparer);
							if (!pointAlreadyExists)
							{
								double curveParameter;
								if (isTrimmedCurve)
								{
									// Neue Kurvenparameter sind auf Segment-Parameter und nicht absoluten Param bezogen
									curveParameter = polyCurve.Parameter(p2.Point);
								}
								else
								{
									// Untrimmed parameters are the segment index plus the
									// normalized local value, as in the 2D case.
									curveParameter = i + (curveSegment.ParameterRange.Normalize(p2.CurveParameter)); // Über alle Segmente hinweg
								}
								ProjectionType finalPType = p2.ProjectionType;
								bool addToResult = true;
								if (p2.ProjectionType == ProjectionType.EndPoint)
								{
									Point3d segmentEnd = curveSegment.GetEndPoint();
									// Same joint rules as the 2D version, but closeness and
									// parallelism are tested in full 3D.
									if (segmentEnd.AreClose(p2.Point))
									{
										bool isPolyCurveEnd = !isClosed && (i >= segmentCount - 1 || polyCurve.GetEndPoint().AreClose(p2.Point));
										if (!isPolyCurveEnd)
										{
											// We are at the end point of the segment (but not at the polyline end).
											// Now check whether the adjacent segments are in parallel then we only
											// have one possible projection point of the polyline.
											Vector3d parSegDir = curveSegment.Direction(curveSegment.ParameterRange.End);
											Curve3d next = polyCurve.GetCurveSegmentCopy((i + 1) % segmentCount);
											Vector3d nextSegDir = next.Direction(next.ParameterRange.Start);
											if (parSegDir.IsParallel(nextSegDir))
											{
												// The orientation of perpendicular distance vector must be also the same with both segment directions
												Vector3d distVec = p - p2.Point;
												Angle angleWithParallel = distVec.Angle(parSegDir);
												if (angleWithParallel == Angle.Degrees90 || angleWithParallel == Angle.Degrees270)
												{
													finalPType = ProjectionType.Normal;
												}
												else
												{
													addToResult = false;
												}
											}
											else
											{
												finalPType = ProjectionType.SingularPoint;
											}
										}
									}
									else if (isClosed
									  || (!isClosed && i > 0 && !polyCurve.GetStartPoint().AreClose(p2.Point)))
									{
										// We are at the start point of the segment (but not at the polyline start).
										// Now check whether the previous segment is parallel to our segment and
										// check whether we already determined the polyline start as end point.
										Vector3d prevSegDir = curveSegment.Direction(curveSegment.ParameterRange.Start);
										Curve3d prev = polyCurve.GetCurveSegmentCopy((i + segmentCount - 1) % segmentCount);
										Vector3d parSegDir = prev.Direction(prev.ParameterRange.End);
										if (prevSegDir.IsParallel(parSegDir))
										{
											// The orientation of perpendicular distance vector must be also the same with both segment directions
											Vector3d distVec = p - p2.Point;
											Angle angleWithParallel = distVec.Angle(prevSegDir);
											if (angleWithParallel == Angle.Degrees90 || angleWithParallel == Angle.Degrees270)
											{
												finalPType = ProjectionType.Normal;
											}
											else
											{
												addToResult = false;
											}
										}
										else
										{
											finalPType = ProjectionType.SingularPoint;
										}
									}
								}
								if (addToResult)
								{
									ProjectPoint p2DWithCurveParam = new ProjectPoint(p2.Point, curveParameter, finalPType);
									result.Add(p2DWithCurveParam);
								}
							}
						}
					}
				}
			}
			if (segmentCount == 0)
			{
				// Sonderfall: polyline mit 0 Elementen ist pnt, auf den wir projiziert haben
				ProjectPoint dummy = new ProjectPoint(polyCurve.GetStartPoint(), 0, ProjectionType.EndPoint);
				result.Add(dummy);
			}

			return result;
		}
	}

	/// <summary>
	///		A Projection Point
	/// </summary>
	/// <remarks>
	///		A potential projection point for a specific point onto a curve.
	/// </remarks>
	public class ProjectPoint
	{
		private Point3d point;
		private double curveParam;
		private ProjectionType type;
		/// <summary>
		/// Holds a value written by ProjectResult.Sort; it is 0 until a sort by reference point
		/// runs.
		/// </summary>
		private double sortCriteria;

		/// <summary>Create point with additional geometry information</summary>
		public ProjectPoint(Point3d p, double cp, ProjectionType type)
		{
			this.point = p;
			this.curveParam = cp;
			this.type = type;
			this.sortCriteria = 0;
		}

		public Point3d Point
		{
			get { return point; }
		}

		public double CurveParameter
		{
			get { return curveParam; }
		}

		public ProjectionType ProjectionType
		{
			get { return type; }
		}

		public double SortCriteria
		{
			get { return sortCriteria; }
			set { sortCriteria = value; }
		}

		public override string ToString()
		{
			return string.Format("ProjectPoint({0}, {1}, {2})", point.ToString(), curveParam, type);
		}
	}

	/// <summary>
	///		All point and curve projection results on a specific curve.
	/// </summary>
	public class ProjectResult
	{
		private List<ProjectPoint> points;
		private Curve.Curve curve;

		public ProjectResult(Curve.Curve curve)
		{
			this.curve = curve;
			this.points = new List<ProjectPoint>();
		}

		public Curve.Curve Curve
		{
			get { return curve; }
		}

		public List<ProjectPoint> ProjectPoints
		{
			get { return points; }
		}

		public bool HasProjections()
		{
			return points.Count > 0;
		}

		/// <summary>Insert a point into list containing additional geometry information</summary>
		/// <param name="projPoint">The projection point to add</param>
		public void Add(ProjectPoint projPoint)
		{
			this.points.Add(projPoint);
		}

		public void Sort(Point3d refPoint)
		{
			if (points.Count > 1)
			{
				// Precompute the sort criteria
				foreach (ProjectPoint point in points)
				{
					// Squared distances keep the same order as distances without taking roots.
					point.SortCriteria = refPoint.DistanceSq(point.Point);
				}

				// Now Sort
				Comparison<ProjectPoint> c = delegate(ProjectPoint pp1, ProjectPoint pp2)
				{
					return pp1.SortCriteria.CompareTo(pp2.SortCriteria);
				};
				points.Sort(c);
			}
		}

		/// <summary>
		/// Lists of zero or one points are left as they are.
		/// </summary>
		public void Sort(Comparison<ProjectPoint> sortComparer)
		{
			if (points.Count > 1)
			{
				points.Sort(sortComparer);
			}
		}

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			foreach (ProjectPoint pp in points)
			{
				sb.Append(pp.ToString() + ",");
			}
			return string.Format("ProjectResult({0})", sb.ToString());
		}
	}
}
