/*
 * Computes shortest distances between curves. For 2d lines, arcs and polycurves it works in the XY
 * plane and returns plain doubles; for 3d ones it returns a DistanceResult that also carries a
 * parameter on each curve. Each Distance entry point picks a pair method from the runtime types of
 * both curves, swapping arguments so each mixed pair lands in one method. Polycurve pairs loop
 * over segments, reuse the line and arc methods, keep the smallest value and stop early at zero.
 * Point-to-line, line-to-line and ray helpers supply the base measurements, and NaN marks a
 * distance or parameter that was never computed.
 */
using System;
using System.Drawing;

using BelleRex.Geometry.Curve;
using BelleRex.Geometry.Math;

namespace BelleRex.Geometry.Operation.Distance
{
	/// <summary>
	/// Static plan-view distance routines that return a bare double; NaN means no distance was
	/// produced.
	/// </summary>
	public class Distance2d
	{
        /// <summary>
        /// Returns NaN when either curve is null, otherwise calls the pair method for the two
        /// runtime types. Mixed pairs such as Arc2d with Line2d call the same method as Line2d with
        /// Arc2d, with the arguments swapped, because the distance does not depend on order. Any
        /// curve type other than Line2d, Arc2d or PolyCurve2d on either side throws.
        /// </summary>
        public static double Distance(Curve.Curve2d curve1, Curve.Curve2d curve2)
        {
            double distance = double.NaN;
            if (curve1 == null || curve2 == null)
            {
                return distance;
            }
            if (curve1 is Line2d)
            {
                if (curve2 is Line2d)
                {
                    distance = Distance2d.DistanceLineLine(curve1 as Line2d, curve2 as Line2d);
                }
                else if (curve2 is Arc2d)
                {
                    distance = Distance2d.DistanceLineArc(curve1 as Line2d, curve2 as Arc2d);
                }
                else if (curve2 is PolyCurve2d)
                {
                    distance = Distance2d.DistanceLinePolyCurve(curve1 as Line2d, curve2 as PolyCurve2d);
                }
                else
                {
                    throw new Exception("No other curve distance implemented!");
                }
            }
            else if (curve1 is Arc2d)
            {
                if (curve2 is Line2d)
                {
                    distance = Distance2d.DistanceLineArc(curve2 as Line2d, curve1 as Arc2d);
                }
                else if (curve2 is Arc2d)
                {
                    distance = Distance2d.DistanceArcArc(curve1 as Arc2d, curve2 as Arc2d);
                }
                else if (curve2 is PolyCurve2d)
                {
                    distance = Distance2d.DistanceArcPolyCurve(curve1 as Arc2d, curve2 as PolyCurve2d);
                }
                else
                {
                    throw new Exception("No other curve distance implemented!");
                }
            }
            else if (curve1 is PolyCurve2d)
            {
                if (curve2 is Line2d)
                {
                    distance = Distance2d.DistanceLinePolyCurve(curve2 as Line2d, curve1 as PolyCurve2d);
                }
                else if (curve2 is Arc2d)
                {
                    distance = Distance2d.DistanceArcPolyCurve(curve2 as Arc2d, curve1 as PolyCurve2d);
                }
                else if (curve2 is PolyCurve2d)
                {
                    distance = Distance2d.DistancePolyCurvePolyCurve(curve1 as PolyCurve2d, curve2 as PolyCurve2d);
                }
                else
                {
                    throw new Exception("No other curve distance implemented!");
                }
            }
            else
            {
                throw new Exception("No other curve distance implemented!");
            }
            return distance;
        }

		public static double DistancePointToInfiniteLineXY(Math.Point3d l1, Math.Point3d l2, Math.Point3d p)
		{
			// The line ends and the point are flattened before measuring, so any height difference
			// between them never adds to the result.
			l1.ProjectOntoXY();
			l2.ProjectOntoXY();
			p.ProjectOntoXY();

			// Example: l1=(0,0,5), l2=(10,0,0), p=(3,4,9) flatten to give pointDir=(3,4,0); its
			// projection on (10,0,0) is (3,0,0), leaving (0,4,0), so the distance is 4.
			Math.Vector3d lineDir = l2 - l1;
			Math.Vector3d pointDir = p - l1;
			// Removing the along-line part leaves only the perpendicular offset, whose length is
			// the distance wherever the foot falls on the unbounded line.
			Math.Vector3d point2LineDir = pointDir - Math.Vector3d.Project(pointDir, lineDir);
			
			return point2LineDir.Length();
		}
		/// <summary>
		/// Plain segment form: neither end is extended, so a point beyond either end is measured to
		/// that end.
		/// </summary>
		public static double DistancePointToLineXY(Math.Point3d l1, Math.Point3d l2, Math.Point3d p)
		{
			return DistancePointToLineXY(l1, l2, false, false, p);
		}
		/// <summary>
		/// extendStart lets the segment run on before l1 and extendEnd past l2, so the
		/// perpendicular distance is used over a wider range. Example with l1=(0,0), l2=(10,0),
		/// p=(13,4): the foot sits at 13, past the length 10, so without extendEnd the result is
		/// the distance to l2, which is 5; with extendEnd it is the perpendicular 4.
		/// </summary>
		public static double DistancePointToLineXY(Math.Point3d l1, Math.Point3d l2, bool extendStart, bool extendEnd, Math.Point3d p)
		{
			double distance = 0;

			l1.ProjectOntoXY();
			l2.ProjectOntoXY();
			p.ProjectOntoXY();

			Math.Vector3d pointDir = p - l1;
			Math.Vector3d lineDir = l2 - l1;

			// Dot product with the unit direction gives the foot's signed position along the line
			// measured from l1 in length units; it is negative when the foot lies before l1.
			double lineDistance = pointDir * Math.Vector3d.Normalize(lineDir);
			double lineLength = l1.Distance(l2);

			// The perpendicular distance applies when the foot lies in the allowed range: anywhere
			// if both ends extend, up to l2 if only the start extends, from l1 on if only the end
			// extends, and between 0 and the length otherwise.
			if ((extendStart && extendEnd) ||
				(extendStart && lineDistance <= lineLength) ||
				(extendEnd && lineDistance >= 0) ||
				(lineDistance >= 0 && lineDistance <= lineLength))
			{
				Math.Vector3d projectPointDir = Math.Vector3d.Project(pointDir, lineDir);
				distance = (pointDir - projectPointDir).Length();
			}
			else
			{
				// Reached only when the foot is outside the allowed range, so a positive position
				// means past l2 and anything else means before l1.
				if (lineDistance > 0)
				{
					distance = l2.Distance(p);
				}
				else
				{
					distance = l1.Distance(p);
				}
			}

			return distance;
		}

        #region Curve2d-Curve2d

        /// <summary>
        /// Returns 0 when the segments intersect. Otherwise the closest pair of two non-crossing
        /// segments in a plane always includes an endpoint of one of them. So the minimum over the
        /// four end-to-other-segment distances is the answer. Each projection takes its first
        /// projected point as the foot.
        /// </summary>
        public static double DistanceLineLine(Curve.Line2d line1, Curve.Line2d line2)
        {
            CurveCurveIntersectResult intersectResult = line1.Intersect(line2);
            if (intersectResult.HasIntersections())
            {
                return 0.0;
            }
            Math.Point3d l1P1 = line1.GetStartPoint();
            Math.Point3d l1P2 = line1.GetEndPoint();
            Math.Point3d l2P1 = line2.GetStartPoint();
            Math.Point3d l2P2 = line2.GetEndPoint();
            
            // Start of line2 projected onto line1; this first candidate seeds the minimum that the
            // next three may lower.
            ProjectResult l1p1_projectResult = line1.Project(l2P1);
            double distance = l2P1.DistanceXY(l1p1_projectResult.ProjectPoints[0].Point);
            
            ProjectResult l1p2_projectResult = line1.Project(l2P2);
            double tempDistance = l2P2.DistanceXY(l1p2_projectResult.ProjectPoints[0].Point);
            if (tempDistance < distance)
            {
                distance = tempDistance;
            }

            ProjectResult l2p1_projectResult = line2.Project(l1P1);
            tempDistance = l1P1.DistanceXY(l2p1_projectResult.ProjectPoints[0].Point);
            if (tempDistance < distance)
            {
                distance = tempDistance;
            }

            ProjectResult l2p2_projectResult = line2.Project(l1P2);
            tempDistance = l1P2.DistanceXY(l2p2_projectResult.ProjectPoints[0].Point);
            if (tempDistance < distance)
            {
                distance = tempDistance;
            }

            return distance;
        }
        /// <summary>
        /// Returns 0 when the line meets the arc. Otherwise it takes the minimum over four end
        /// candidates and, when needed, one interior arc point. The arc ends are projected onto the
        /// line and the line ends onto the arc. The sweep point facing the line is added because a
        /// line passing beside the middle of an arc can be nearer to it than to either arc end.
        /// </summary>
        public static double DistanceLineArc(Curve.Line2d line, Curve.Arc2d arc)
        {
            CurveCurveIntersectResult intersectResult = line.Intersect(arc);
            if (intersectResult.HasIntersections())
            {
                return 0.0;
            }
            Math.Point3d l1p1 = line.GetStartPoint();
            Math.Point3d l1p2 = line.GetEndPoint();
            Math.Point3d a1p1 = arc.GetStartPoint();
            Math.Point3d a1p2 = arc.GetEndPoint();

            // The arc's full circle, used for the inside tests and for the centre and radius of
            // the facing point below.
            Circle arcCircle = new Circle(arc);
            bool isInside = false;
            // True only when IsPointInsideCircle returns true for both line ends; in that case the
            // facing-point candidate below is skipped.
            bool isInRightSector = arcCircle.IsPointInsideCircle(l1p1, out isInside) && arcCircle.IsPointInsideCircle(l1p2, out isInside);

            ProjectResult l1p1_projectResult = line.Project(a1p1);
            // Each projection result is sorted against the query point before its first entry is
            // read, so index 0 is the entry Sort puts first for that point.
            l1p1_projectResult.Sort(a1p1);
            double distance = a1p1.DistanceXY(l1p1_projectResult.ProjectPoints[0].Point);

            ProjectResult l1p2_projectResult = line.Project(a1p2);
            l1p2_projectResult.Sort(a1p2);
            double tempDistance = a1p2.DistanceXY(l1p2_projectResult.ProjectPoints[0].Point);
            if (tempDistance < distance)
            {
                distance = tempDistance;
            }

            ProjectResult a1p1_projectResult = arc.Project(l1p1);
            a1p1_projectResult.Sort(l1p1);
            tempDistance = l1p1.DistanceXY(a1p1_projectResult.ProjectPoints[0].Point);
            if (tempDistance < distance)
            {
                distance = tempDistance;
            }

            ProjectResult a1p2_projectResult = arc.Project(l1p2);
            a1p2_projectResult.Sort(l1p2);
            tempDistance = l1p2.DistanceXY(a1p2_projectResult.ProjectPoints[0].Point);
            if (tempDistance < distance)
            {
                distance = tempDistance;
            }

            // The facing point lies on the ray from the centre perpendicular to the line and
            // toward it. The line direction is turned clockwise when the centre is left of the
            // line and counter-clockwise otherwise. Example: line (-5,3)→(5,3), centre (0,0),
            // radius 2: the centre is right of the line, so (1,0) turns to (0,1). That gives
            // radiusP1=(0,2), at distance 1 from the line.
            if (!isInRightSector)
            {
                Math.Vector3d lineDir = line.Direction(0);
                lineDir.ProjectOntoXY();
                if (Predicates.LeftOf(l1p1, l1p2, arcCircle.Center))
                {
                    lineDir.MakeOrthogonalCWXY();
                }
                else
                {
                    lineDir.MakeOrthogonalCCWXY();
                }
                lineDir.Normalize();
                // Normalizing first makes the offset exactly one radius, so radiusP1 lies on the
                // circle.
                Math.Point3d radiusP1 = arcCircle.Center + arcCircle.Radius * lineDir;
                // The facing point counts only if it lies within the arc's sweep; otherwise the
                // arc does not reach it and the end candidates already cover the case.
                if (arc.IsPointInArcSector(radiusP1))
                {
                    ProjectResult radiusP1_projectResult = line.Project(radiusP1);
                    radiusP1_projectResult.Sort(radiusP1);
                    tempDistance = radiusP1.DistanceXY(radiusP1_projectResult.ProjectPoints[0].Point);
                    if (tempDistance < distance)
                    {
                        distance = tempDistance;
                    }
                }
            }

            return distance;
        }
        /// <summary>
        /// Returns 0 when the arcs intersect. Otherwise it starts from the four distances from each
        /// arc's ends to the other arc, taking the first sorted projection each time. Those are
        /// then lowered by the centre-line pairs below.
        /// </summary>
        public static double DistanceArcArc(Curve.Arc2d arc1, Curve.Arc2d arc2)
        {
            CurveCurveIntersectResult intersectResult = arc1.Intersect(arc2);
            if (intersectResult.HasIntersections())
            {
                return 0.0;
            }
            Circle c1 = new Circle(arc1);
            Circle c2 = new Circle(arc2);

            Math.Point3d a1p1 = arc1.GetStartPoint();
            Math.Point3d a1p2 = arc1.GetEndPoint();
            Math.Point3d a2p1 = arc2.GetStartPoint();
            Math.Point3d a2p2 = arc2.GetEndPoint();

            ProjectResult a1p1_projectResult = arc1.Project(a2p1);
            a1p1_projectResult.Sort(a2p1);
            double distance = a2p1.DistanceXY(a1p1_projectResult.ProjectPoints[0].Point);

            ProjectResult a1p2_projectResult = arc1.Project(a2p2);
            a1p2_projectResult.Sort(a2p2);
            double tempDistance = a2p2.DistanceXY(a1p2_projectResult.ProjectPoints[0].Point);
            if (tempDistance < distance)
            {
                distance = tempDistance;
            }

            ProjectResult a2p1_projectResult = arc2.Project(a1p1);
            a2p1_projectResult.Sort(a1p1);
            tempDistance = a1p1.DistanceXY(a2p1_projectResult.ProjectPoints[0].Point);
            if (tempDistance < distance)
            {
                distance = tempDistance;
            }

            ProjectResult a2p2_projectResult = arc2.Project(a1p2);
            a2p2_projectResult.Sort(a1p2);
            tempDistance = a1p2.DistanceXY(a2p2_projectResult.ProjectPoints[0].Point);
            if (tempDistance < distance)
            {
                distance = tempDistance;
            }

            // No endpoint pair covers arcs that are closest between the ends of both. Such a pair
            // lies on the line through the centres, and counts only if both points lie on the
            // arcs' sweeps. Concentric arcs have no such line, and their endpoints suffice.
            if (!c1.Center.AreCloseXY(c2.Center))
            {
                Math.Vector3d centerDir = c2.Center - c1.Center;
                centerDir.ProjectOntoXY();
                centerDir.Normalize();
                // The four sign pairs give the near and far point of each circle on the centre
                // line. Example: c1=(0,0) r=1 and c2=(5,0) r=1 give centerDir=(1,0); side1=+1 and
                // side2=-1 give (1,0) and (4,0), at distance 3, if both lie on their sweeps.
                for (int side1 = -1; side1 <= 1; side1 += 2)
                {
                    for (int side2 = -1; side2 <= 1; side2 += 2)
                    {
                        Math.Point3d centerLineP1 = c1.Center + side1 * c1.Radius * centerDir;
                        Math.Point3d centerLineP2 = c2.Center + side2 * c2.Radius * centerDir;
                        if (arc1.IsPointInArcSector(centerLineP1) && arc2.IsPointInArcSector(centerLineP2))
                        {
                            tempDistance = centerLineP1.DistanceXY(centerLineP2);
                            if (tempDistance < distance)
                            {
                                distance = tempDistance;
                            }
                        }
                    }
                }
            }

            return distance;
        }

        /// <summary>
        /// Returns 0 on any intersection; otherwise measures the line against a copy of each
        /// segment and keeps the least value, stopping at 0. A segment that is neither Line2d nor
        /// Arc2d yields NaN and is passed over. A polycurve with no segments returns NaN.
        /// </summary>
        public static double DistanceLinePolyCurve(Curve.Line2d line, Curve.PolyCurve2d polyCurve)
        {
            CurveCurveIntersectResult intersectResult = line.Intersect(polyCurve);
            if (intersectResult.HasIntersections())
            {
                return 0.0;
            }
            double distance = double.NaN;

            int numSegments = polyCurve.GetSegmentCount();
            for (int i = 0; i < numSegments; i++)
            {
                double tempDistance = double.NaN;
                Curve.Curve2d curveSeg = polyCurve.GetCurveSegmentCopy(i);
                if (curveSeg is Curve.Line2d)
                {
                    tempDistance = Distance2d.DistanceLineLine(line, curveSeg as Curve.Line2d);
                }
                else if (curveSeg is Curve.Arc2d)
                {
                    tempDistance = Distance2d.DistanceLineArc(line, curveSeg as Curve.Arc2d);
                }
                // The first value seeds the minimum even when it is NaN; the NaN test lets a later
                // finite value replace such a seed, while a NaN from a later segment never
                // displaces a number.
                if (double.IsNaN(distance))
                {
                    distance = tempDistance;
                }
                else if (!double.IsNaN(tempDistance) && tempDistance < distance)
                {
                    distance = tempDistance;
                }
                if (distance == 0)
                {
                    break;
                }
            }
            return distance;
        }
        /// <summary>
        /// Same scheme as DistanceLinePolyCurve with the arc as the fixed curve; each segment is
        /// passed first to DistanceLineArc and DistanceArcArc, which is their argument order.
        /// </summary>
        public static double DistanceArcPolyCurve(Curve.Arc2d arc, Curve.PolyCurve2d polyCurve)
        {
            CurveCurveIntersectResult intersectResult = arc.Intersect(polyCurve);
            if (intersectResult.HasIntersections())
            {
                return 0.0;
            }

            double distance = double.NaN;

            int numSegments = polyCurve.GetSegmentCount();
            for (int i = 0; i < numSegments; i++)
            {
                double tempDistance = double.NaN;
                Curve.Curve2d curveSeg = polyCurve.GetCurveSegmentCopy(i);
                if (curveSeg is Curve.Line2d)
                {
                    tempDistance = Distance2d.DistanceLineArc(curveSeg as Curve.Line2d, arc);
                }
                else if (curveSeg is Curve.Arc2d)
                {
                    tempDistance = Distance2d.DistanceArcArc(curveSeg as Curve.Arc2d, arc);
                }
                if (double.IsNaN(distance))
                {
                    distance = tempDistance;
                }
                else if (!double.IsNaN(tempDistance) && tempDistance < distance)
                {
                    distance = tempDistance;
                }
                if (distance == 0)
                {
                    break;
                }
            }
            return distance;
        }

        /// <summary>
        /// Each segment of polyCurve1 is measured against the whole of polyCurve2 through the two
        /// methods above, so every segment pair is covered. Those methods repeat the intersection
        /// test against polyCurve2 for each segment. The minimum and the stop at 0 follow the same
        /// NaN rules as the other polycurve loops.
        /// </summary>
        public static double DistancePolyCurvePolyCurve(Curve.PolyCurve2d polyCurve1, Curve.PolyCurve2d polyCurve2)
        {
            CurveCurveIntersectResult intersectResult = polyCurve1.Intersect(polyCurve2);
            if (intersectResult.HasIntersections())
            {
                return 0.0;
            }
            double distance = double.NaN;

            int numSegments = polyCurve1.GetSegmentCount();
            for (int i = 0; i < numSegments; i++)
            {
                double tempDistance = double.NaN;
                Curve.Curve2d curveSeg = polyCurve1.GetCurveSegmentCopy(i);
                if (curveSeg is Curve.Line2d)
                {
                    tempDistance = Distance2d.DistanceLinePolyCurve(curveSeg as Curve.Line2d, polyCurve2);
                }
                else if (curveSeg is Curve.Arc2d)
                {
                    tempDistance = Distance2d.DistanceArcPolyCurve(curveSeg as Curve.Arc2d, polyCurve2);
                }
                if (double.IsNaN(distance))
                {
                    distance = tempDistance;
                }
                else if (!double.IsNaN(tempDistance) && tempDistance < distance)
                {
                    distance = tempDistance;
                }
                if (distance == 0)
                {
                    break;
                }
            }
            return distance;
        }
        #endregion
	}

	/// <summary>
	/// Spatial distance routines; Param1 refers to the first curve and Param2 to the second, and
	/// fields left unset stay NaN.
	/// </summary>
	public class Distance3d
    {
        /// <summary>
        /// A null curve gives an all-NaN result. Other pairs go to the pair method for their
        /// runtime types. Any pair that reaches DistanceLineArc or DistanceArcArc throws, since
        /// both throw on every call, and unlisted curve types throw here.
        /// </summary>
        public static DistanceResult Distance(Curve.Curve3d curve1, Curve.Curve3d curve2)
        {
            DistanceResult result = new DistanceResult();
            if (curve1 == null || curve2 == null)
            {
                return result;
            }
            if (curve1 is Line3d)
            {
                if (curve2 is Line3d)
                {
                    result = DistanceLineLine(curve1 as Line3d, curve2 as Line3d);
                }
                else if (curve2 is Arc3d)
                {
                    result = DistanceLineArc(curve1 as Line3d, curve2 as Arc3d);
                }
                else if (curve2 is PolyCurve3d)
                {
                    result = DistanceLinePolyCurve(curve1 as Line3d, curve2 as PolyCurve3d);
                }
                else
                {
                    throw new Exception("No other Line3d-curve3d distance implemented!");
                }
            }
            else if (curve1 is Arc3d)
            {
                if (curve2 is Line3d)
                {
                    result = DistanceLineArc(curve2 as Line3d, curve1 as Arc3d);
                }
                else if (curve2 is Arc3d)
                {
                    result = DistanceArcArc(curve1 as Arc3d, curve2 as Arc3d);
                }
                else if (curve2 is PolyCurve3d)
                {
                    result = DistanceArcPolyCurve(curve1 as Arc3d, curve2 as PolyCurve3d);
                }
                else
                {
                    throw new Exception("No other Arc3d-curve3d distance implemented!");
                }
            }
            else if (curve1 is PolyCurve3d)
            {
                if (curve2 is Line3d)
                {
                    result = DistanceLinePolyCurve(curve2 as Line3d, curve1 as PolyCurve3d);
                    // The helper reports the line first; Param1 belongs to curve1.
                    if (result != null)
                    {
                        double lineParam = result.Param1;
                        result.Param1 = result.Param2;
                        result.Param2 = lineParam;
                    }
                }
                else if (curve2 is Arc3d)
                {
                    result = DistanceArcPolyCurve(curve2 as Arc3d, curve1 as PolyCurve3d);
                }
                else if (curve2 is PolyCurve3d)
                {
                    result = DistancePolyCurvePolyCurve(curve1 as PolyCurve3d, curve2 as PolyCurve3d);
                }
                else
                {
                    throw new Exception("No other PolyCurve3d-curve3d distance implemented!");
                }
            }
            else
            {
                throw new Exception("No other curve3d-curve3d distance implemented!");
            }
            return result;
        }

		/// <summary>
		/// Segment form with no extension, so Param1 stays within 0 to 1.
		/// </summary>
		public static DistanceResult DistancePointToLine(Math.Point3d l1, Math.Point3d l2, Math.Point3d p)
		{
            return Distance3d.DistancePointToLine(l1, l2, false, false, p);
		}
        /// <summary>
        /// Like the 2d version but unflattened. It also reports where the nearest point lies:
        /// Param1 is the foot's fraction from l1 (0) to l2 (1), or the clamped end when an end
        /// wins. Param2 is 0 because a point has no parameter. Example: l1=(0,0,0), l2=(10,0,0),
        /// p=(4,3,0) gives distance 3 and Param1 0.4. With extendEnd and p=(13,4,0) it gives 4 and
        /// 1.3, which is outside 0 to 1.
        /// </summary>
        public static DistanceResult DistancePointToLine(Math.Point3d l1, Math.Point3d l2, bool extendStart, bool extendEnd, Math.Point3d p)
        {
            DistanceResult result = new DistanceResult();
            result.Param2 = 0.0;
            double distance = 0.0;

            Math.Vector3d pointDir = p - l1;
            Math.Vector3d lineDir = l2 - l1;

            double lineDistance = pointDir * Math.Vector3d.Normalize(lineDir);
            double lineLength = l1.Distance(l2);

            if ((extendStart && extendEnd) ||
                (extendStart && lineDistance <= lineLength) ||
                (extendEnd && lineDistance >= 0) ||
                (lineDistance >= 0 && lineDistance <= lineLength))
            {
                Math.Vector3d projectPointDir = Math.Vector3d.Project(pointDir, lineDir);
                distance = (pointDir - projectPointDir).Length();
                // Dividing the signed foot position by the length turns it into a fraction of
                // l1→l2, so with extension it can be negative or above 1.
                result.Param1 = lineDistance / lineLength;
            }
            else
            {
                if (lineDistance > 0)
                {
                    distance = l2.Distance(p);
                    result.Param1 = 1.0; 
                }
                else
                {
                    distance = l1.Distance(p);
                    result.Param1 = 0.0;
                }
            }
            result.Distance = distance;

            return result;
        }

        /// <summary>
        /// Param1 is the foot position in multiples of l2-l1 from l1, with its sign taken from
        /// whether the projection points along the line or against it. Example: l1=(0,0,0),
        /// l2=(2,0,0), p=(-1,1,0): the projection is (-1,0,0), against the line, so Param1 is -0.5
        /// and the distance is 1.
        /// </summary>
        public static DistanceResult DistancePointToInfiniteLine(Point3d l1, Point3d l2, Point3d p)
		{
			Math.Vector3d lineDir = l2 - l1;
			Math.Vector3d pointDir = p - l1;

            Math.Vector3d project = Math.Vector3d.Project(pointDir, lineDir);
            int sign = project * lineDir < 0 ? -1 : 1;

			Math.Vector3d p2LineDir = pointDir - project;

            return new DistanceResult()
            {
                Distance = p2LineDir.Length(),
                Param1 = sign * project.Length() / lineDir.Length(),
                Param2 = 0
            };
		}
        /// <summary>
        /// Closest approach of two unbounded lines, with parameters in multiples of each direction
        /// vector from its first point. Parallel lines use the distance from line2P1 to line1,
        /// leaving Param2 at 0. Otherwise the offset is projected onto the common normal to get the
        /// distance. Example: line1 (0,0,0)→(1,0,0) and line2 (3,-2,1)→(3,-1,1) give normal (0,0,1)
        /// and distance 1. The closest points are at Param1 3 on line1, (3,0,0), and Param2 2 on
        /// line2, (3,0,1).
        /// </summary>
        public static DistanceResult DistanceInfiniteLineToInfiniteLine(Math.Point3d line1P1, Math.Point3d line1P2, Math.Point3d line2P1, Math.Point3d line2P2)
        {
            Math.Vector3d line1Dir = line1P2 - line1P1;
            Math.Vector3d line2Dir = line2P2 - line2P1;
            
            //compute normal of both lines
            Math.Vector3d normal = line1Dir ^ line2Dir;

            DistanceResult result = new DistanceResult();

            if (line1Dir.IsParallel(line2Dir))
			{
                result = Distance3d.DistancePointToInfiniteLine(line1P1, line1P2, line2P1);
			}
			else
			{
                Math.Vector3d project = Math.Vector3d.Project(line1P1 - line2P1, normal);
                result.Distance = project.Length();

                // plane1 holds line1 and the common normal, so line2 meets it at line2's closest
                // point; the division solves for the t at which line2P1 + t·line2Dir reaches the
                // plane.
                Math.Plane plane1 = new Math.Plane(normal ^ line1Dir, line1P1);
                result.Param2 = -plane1.SignedDistance(line2P1) / (line2Dir * plane1.Normal);
                
                // Same construction mirrored: plane2 holds line2 and the normal, and where line1
                // crosses it gives Param1.
                Math.Plane plane2 = new Math.Plane(normal ^ line2Dir, line2P1);
                result.Param1 = -plane2.SignedDistance(line1P1) / (line1Dir * plane2.Normal);
			}
            return result;
        }
        /// <summary>
        /// Only Distance is filled here; both parameters stay NaN from the constructor. Lines
        /// parallel in space are measured by flattening them and taking line2P1's distance to the
        /// plan line1.
        /// </summary>
        public static DistanceResult DistanceInfiniteLineToInfiniteLineOnXY(Math.Point3d line1P1, Math.Point3d line1P2, Math.Point3d line2P1, Math.Point3d line2P2)
		{
            DistanceResult result = new DistanceResult();

			Math.Vector3d line1Dir = line1P2 - line1P1;
			Math.Vector3d line2Dir = line2P2 - line2P1;
			//compute normal of both vectors
			Math.Vector3d normal = line1Dir ^ line2Dir;
			if (line1Dir.IsParallel(line2Dir))
			{
                result.Distance = Distance2d.DistancePointToInfiniteLineXY(line1P1, line1P2, line2P1);
			}
			else
			{
				// Plan directions that are not parallel make the plan lines cross, so the XY
				// distance is 0. Otherwise the common normal is horizontal, and the flattened
				// common-normal offset is the gap between the plan lines.
				Math.Vector3d project = Math.Vector3d.Project(line1P1 - line2P1, normal);
				project.ProjectOntoXY();
                result.Distance = line1Dir.IsParallelXY(line2Dir) ? project.Length() : 0.0;
			}
            return result;
		}

		/// <summary>
		/// Distance from an unbounded line through rayOrigin along rayDirection to the segment
		/// line.P1-P2. Param1 is in multiples of rayDirection. Parallel directions reduce to the
		/// distance from line.P1 to the ray's line.
		/// </summary>
		public static DistanceResult DistanceRayLine(Math.Point3d rayOrigin, Math.Vector3d rayDirection, Line3d line)
		{
            DistanceResult result = new DistanceResult();

            Math.Vector3d lineDir = line.Direction(0);
            Math.Vector3d n = lineDir ^ rayDirection;
            Math.Point3d rayP2 = rayOrigin + rayDirection;

            if (lineDir.IsParallel(rayDirection))
            {
                result = Distance3d.DistancePointToInfiniteLine(rayOrigin, rayP2, line.P1);
            }
            else
            {
                // This plane holds the ray and the common normal; where the segment's ends fall
                // relative to it decides whether the segment reaches the ray's closest-approach
                // point.
                Math.Plane rayPlane = new Math.Plane(n ^ rayDirection, rayOrigin);
                double d1 = rayPlane.SignedDistance(line.P1);
                double d2 = rayPlane.SignedDistance(line.P2);

                // Ties go to P1. A zero product, with one end on the plane, is treated as a
                // crossing and falls to the infinite-line case.
                if (d1 * d2 > 0) //both points have the same sign. They are either both left or both right
                {
                    DistanceResult result1 = Distance3d.DistancePointToInfiniteLine(rayOrigin, rayP2, line.P1);
                    DistanceResult result2 = Distance3d.DistancePointToInfiniteLine(rayOrigin, rayP2, line.P2);
                    result = result1;
                    if (result2.Distance < result1.Distance)
                    {
                        result = result2;
                    }
                }
                else //both points have the different signs. They are on different side of the plane
                {
                    result = Distance3d.DistanceInfiniteLineToInfiniteLine(rayOrigin, rayP2, line.P1, line.P2);
                }
            }
            return result;
		}

		#region Curve3d-Curve3d
        /// <summary>
        /// Bounded 3d segments with Param1 and Param2 as fractions from each start (0) to end (1).
        /// Four end-plane tests come first: if both ends of one segment lie beyond an end of the
        /// other, that end is the nearest point and is measured to the other segment. Then come two
        /// side tests against planes through each line and the common normal. Only segments that
        /// cross both of those planes fall through to the unbounded-line formula.
        /// </summary>
        public static DistanceResult DistanceLineLine(Curve.Line3d line1, Curve.Line3d line2)
		{
            DistanceResult distanceResult = new DistanceResult();
            // Trimmed lines are measured as their untrimmed pieces, and the piece fractions are
            // mapped into each line's own parameter range.
            if (line1.IsTrimmed() || line2.IsTrimmed())
            {
                distanceResult = DistanceLineLine(line1.TrimCopy() as Curve.Line3d, line2.TrimCopy() as Curve.Line3d);
                distanceResult.Param1 = line1.ParameterRange.Interpolate(distanceResult.Param1);
                distanceResult.Param2 = line2.ParameterRange.Interpolate(distanceResult.Param2);
                return distanceResult;
            }

			Math.Point3d l1P1 = line1.GetStartPoint();
            Math.Point3d l1P2 = line1.GetEndPoint();
            Math.Point3d l2P1 = line2.GetStartPoint();
            Math.Point3d l2P2 = line2.GetEndPoint();

			// The plane at line1's start faces backward along the start tangent, so a positive
			// signed distance means behind the start; strictly positive means an end on the plane
			// falls through to later tests.
			Math.Plane l1p1startPtPlane = new Math.Plane(-line1.GetStartTangent(), l1P1);
			double d_l2p1 = l1p1startPtPlane.SignedDistance(l2P1);
			double d_l2p2 = l1p1startPtPlane.SignedDistance(l2P2);
			
			//if both are on the same half plane determined by line1start point
			if (d_l2p1 > 0 && d_l2p2 > 0)
			{
                // In this early return, the start of line1 is nearest, so Param1 is 0, and Param2 is
                // the parameter on line2 (the segment passed to DistancePointToLine).
                distanceResult = Distance3d.DistancePointToLine(line2.GetStartPoint(), line2.GetEndPoint(), l1P1);
                distanceResult.Param2 = distanceResult.Param1;
                distanceResult.Param1 = 0.0;
                return distanceResult;
			}
			
			// The plane at line1's end faces forward, so positive means beyond l1P2, which becomes
			// the nearest point with Param1 1.
			Math.Plane l1p2EndPtPlane = new Math.Plane(line1.GetEndTangent(), l1P2);
			double d_l2p3 = l1p2EndPtPlane.SignedDistance(l2P1);
			double d_l2p4 = l1p2EndPtPlane.SignedDistance(l2P2);
			//if both are on the same half plane determined by line2end point
			if (d_l2p3 > 0 && d_l2p4 > 0)
			{
                distanceResult = Distance3d.DistancePointToLine(line2.GetStartPoint(), line2.GetEndPoint(), l1P2);
                distanceResult.Param2 = distanceResult.Param1;
                distanceResult.Param1 = 1.0;
                return distanceResult;
            }
			
			// Here the measurement runs along line1, so its Param1 is already correct. The Param2
			// of 0 that DistancePointToLine sets is line2's start, which is the point measured.
			Math.Plane l2p1startPtPlane = new Math.Plane(-line2.GetStartTangent(), l2P1);
			double d_l1p1 = l2p1startPtPlane.SignedDistance(l1P1);
			double d_l1p2 = l2p1startPtPlane.SignedDistance(l1P2);
			if (d_l1p1 > 0 && d_l1p2 > 0)
			{
                distanceResult = Distance3d.DistancePointToLine(line1.GetStartPoint(), line1.GetEndPoint(), l2P1);
                return distanceResult;
            }

			// Mirror of the test above at line2's end; the point measured is line2's end, so
			// Param2 is overwritten with 1.
			Math.Plane l2p2EndPtPlane = new Math.Plane(line2.GetEndTangent(), l2P2);
			double d_l1p3 = l2p2EndPtPlane.SignedDistance(l1P1);
			double d_l1p4 = l2p2EndPtPlane.SignedDistance(l1P2);
			if (d_l1p3 > 0 && d_l1p4 > 0)
			{
                distanceResult = Distance3d.DistancePointToLine(line1.GetStartPoint(), line1.GetEndPoint(), l2P2);
                distanceResult.Param2 = 1.0;
                return distanceResult;
            }

            Math.Vector3d line1Dir = line1.Direction(0);
            Math.Vector3d line2Dir = line2.Direction(0);

            //compute normal of both vectors
            Math.Vector3d normal = line1Dir ^ line2Dir;
            // This plane contains line1 and the common normal. If both ends of line2 lie strictly
            // on one side of it, line2 does not cross line1's plane, and the closest approach is
            // taken at whichever end of line2 is nearer to the infinite line1. If that end's foot
            // lies beyond an end of line1, that end of line1 is nearest and is measured to line2.
            Math.Plane line1Plane = new Math.Plane(normal ^ line1Dir, l1P1);
            d_l2p1 = line1Plane.SignedDistance(l2P1);
            d_l2p2 = line1Plane.SignedDistance(l2P2);
            if (d_l2p1 * d_l2p2 > 0)
            {
                DistanceResult result1 = Distance3d.DistancePointToInfiniteLine(l1P1, l1P2, l2P1);
                DistanceResult result2 = Distance3d.DistancePointToInfiniteLine(l1P1, l1P2, l2P2);
                // result2 measured line2's end, so its Param2 becomes 1; result1 keeps the 0 that
                // marks line2's start.
                result2.Param2 = 1.0;
                distanceResult = result1;
                if (result2.Distance < result1.Distance)
                    distanceResult = result2;
                if (distanceResult.Param1 < 0 || distanceResult.Param1 > 1)
                {
                    double param1 = distanceResult.Param1 < 0 ? 0.0 : 1.0;
                    distanceResult = Distance3d.DistancePointToLine(l2P1, l2P2, param1 == 0.0 ? l1P1 : l1P2);
                    distanceResult.Param2 = distanceResult.Param1;
                    distanceResult.Param1 = param1;
                }
                return distanceResult;
            }
            Math.Plane line2Plane = new Math.Plane(normal ^ line2Dir, l2P1);
            d_l1p1 = line2Plane.SignedDistance(l1P1);
            d_l1p2 = line2Plane.SignedDistance(l1P2);
            if (d_l1p1 * d_l1p2 > 0)
            {
                DistanceResult result1 = Distance3d.DistancePointToInfiniteLine(l2P1, l2P2, l1P1);
                DistanceResult result2 = Distance3d.DistancePointToInfiniteLine(l2P1, l2P2, l1P2);
                distanceResult = result1;
                if (result2.Distance < result1.Distance)
                    distanceResult = result2;
                // The parameter found is on line2; line1 is met at the end that was measured.
                distanceResult.Param2 = distanceResult.Param1;
                // Reference comparison tells which end was kept: result2 replaced result1 only
                // when strictly nearer, so ties report line1's start.
                distanceResult.Param1 = distanceResult == result1 ? 0.0 : 1.0;
                return distanceResult;
            }

			// Each segment crosses the plane through the other line and the common normal, so both
			// closest points of the unbounded lines fall within the segments, and the unbounded
			// result stands.
			return Distance3d.DistanceInfiniteLineToInfiniteLine(l1P1, l1P2, l2P1, l2P2);
		}

		public static DistanceResult DistanceLineArc(Curve.Line3d line, Curve.Arc3d arc)
        {
            // Every call throws, so any Line3d-Arc3d pairing, including polycurve segments that
            // are arcs, ends here with an exception.
            throw new Exception("No Line3d-Arc3d distance implemented!");
        }

        public static DistanceResult DistanceArcArc(Curve.Arc3d arc1, Curve.Arc3d arc2)
        {
            // Every call throws, in the same way as DistanceLineArc.
            throw new Exception("No Arc3d-Arc3d distance implemented!");
        }
        
        /// <summary>
        /// An untrimmed polycurve is walked through its stored segments directly; a trimmed one
        /// through copies of its trimmed segments. Each segment is measured with DistanceLineLine,
        /// and an arc segment throws through DistanceLineArc. The first result object is kept, and
        /// later nearer results are copied into it field by field. The loop stops at 0, and no
        /// segments gives an all-NaN result.
        /// </summary>
        public static DistanceResult DistanceLinePolyCurve(Curve.Line3d line, Curve.PolyCurve3d polyCurve)
        {
            DistanceResult result = null;
            bool trimmed = polyCurve.IsTrimmed();
            int numSegments = trimmed ? polyCurve.GetSegmentCount() : polyCurve.AllCurveSegments.Count;
            for (int i = 0; i < numSegments; i++)
            {
                DistanceResult tempResult = null;
                Curve.Curve3d curveSeg = trimmed ? polyCurve.GetCurveSegmentCopy(i) : polyCurve.AllCurveSegments[i];
                if (curveSeg is Curve.Line3d)
                {
                    tempResult = Distance3d.DistanceLineLine(line, curveSeg as Curve.Line3d);
                    // Param2 is moved from the segment piece onto the polycurve through the point
                    // it gives, so a trimmed polycurve gets its own parameter too.
                    tempResult.Param2 = polyCurve.Parameter(curveSeg.GetStartPoint() + tempResult.Param2 * (curveSeg.GetEndPoint() - curveSeg.GetStartPoint()));
                }
                else if (curveSeg is Curve.Arc3d)
                {
                    tempResult = Distance3d.DistanceLineArc(line, curveSeg as Curve.Arc3d);
                }
                if (result == null)
                {
                    result = tempResult;
                }
                else if (tempResult != null && tempResult.Distance < result.Distance)
                {
                    result.Distance = tempResult.Distance;
                    result.Param1 = tempResult.Param1;
                    result.Param2 = tempResult.Param2;
                }
                if (result != null && result.Distance == 0)
                {
                    break;
                }
            }
            if (result == null)
                result = new DistanceResult();
            return result;
        }
        /// <summary>
        /// Every segment reaches DistanceLineArc or DistanceArcArc, both of which throw, so this
        /// returns only when the polycurve has no segments, giving an all-NaN result.
        /// </summary>
        public static DistanceResult DistanceArcPolyCurve(Curve.Arc3d arc, Curve.PolyCurve3d polyCurve)
        {
            DistanceResult result = null;
            bool trimmed = polyCurve.IsTrimmed();
            int numSegments = trimmed ? polyCurve.GetSegmentCount() : polyCurve.AllCurveSegments.Count;
            for (int i = 0; i < numSegments; i++)
            {
                DistanceResult tempResult = null;
                Curve.Curve3d curveSeg = trimmed ? polyCurve.GetCurveSegmentCopy(i) : polyCurve.AllCurveSegments[i];
                if (curveSeg is Curve.Line3d)
                {
                    tempResult = Distance3d.DistanceLineArc(curveSeg as Curve.Line3d, arc);
                }
                else if (curveSeg is Curve.Arc3d)
                {
                    tempResult = Distance3d.DistanceArcArc(curveSeg as Curve.Arc3d, arc);
                }
                if (result == null)
                {
                    result = tempResult;
                }
                else if (tempResult != null && tempResult.Distance < result.Distance)
                {
                    result.Distance = tempResult.Distance;
                    result.Param1 = tempResult.Param1;
                    result.Param2 = tempResult.Param2 + i;
                }
                if (result != null && result.Distance == 0)
                {
                    break;
                }
            }
            if (result == null)
                result = new DistanceResult();
            return result;
        }

        /// <summary>
        /// Each segment of polyCurve1 is measured against the whole of polyCurve2, with the same
        /// trimmed or untrimmed choice of segments, minimum and stop at 0 as DistanceLinePolyCurve.
        /// A Line3d segment's Param1 is mapped onto polyCurve1 through the point at that fraction.
        /// </summary>
        public static DistanceResult DistancePolyCurvePolyCurve(Curve.PolyCurve3d polyCurve1, Curve.PolyCurve3d polyCurve2)
        {
            DistanceResult result = null;
            bool trimmed = polyCurve1.IsTrimmed();
            int numSegments = trimmed ? polyCurve1.GetSegmentCount() : polyCurve1.AllCurveSegments.Count;
            for (int i = 0; i < numSegments; i++)
            {
                DistanceResult resultSeg = null;
                Curve.Curve3d curveSeg = trimmed ? polyCurve1.GetCurveSegmentCopy(i) : polyCurve1.AllCurveSegments[i];
                if (curveSeg is Curve.Line3d)
                {
                    resultSeg = Distance3d.DistanceLinePolyCurve(curveSeg as Curve.Line3d, polyCurve2);
                    // Param1 is moved from the segment piece onto polyCurve1 through the point it
                    // gives, as DistanceLinePolyCurve does for Param2.
                    resultSeg.Param1 = polyCurve1.Parameter(curveSeg.GetStartPoint() + resultSeg.Param1 * (curveSeg.GetEndPoint() - curveSeg.GetStartPoint()));
                }
                else if (curveSeg is Curve.Arc3d)
                {
                    // An arc segment reaches DistanceArcPolyCurve, which throws whenever
                    // polyCurve2 has any segment.
                    resultSeg = Distance3d.DistanceArcPolyCurve(curveSeg as Curve.Arc3d, polyCurve2);
                }
                if (result == null)
                {
                    result = resultSeg;
                }
                else if (resultSeg != null && resultSeg.Distance < result.Distance)
                {
                    result.Distance = resultSeg.Distance;
                    // Param2 already comes back in polyCurve2's form from DistanceArcPolyCurve or
                    // DistanceLinePolyCurve.
                    result.Param1 = resultSeg.Param1;
                    result.Param2 = resultSeg.Param2;
                }
                if (result != null && result.Distance == 0)
                {
                    break;
                }
            }
            if (result == null)
                result = new DistanceResult();
            return result;
        }

        #endregion
	}

    /// <summary>
    /// Holds a distance and the parameter of the nearest point on each curve; what a parameter
    /// means depends on the method that filled it, such as a segment fraction or a polycurve
    /// parameter.
    /// </summary>
    public class DistanceResult
    {
        #region Accessors

        public double Distance { get; set; }
        public double Param1 { get; set; }
        public double Param2 { get; set; }
        #endregion

        #region Constructors

        /// <summary>
        /// All three fields start as NaN, so a result returned early for null input or an empty
        /// polycurve, or one whose parameters a method never sets, reads as not computed rather
        /// than as zero.
        /// </summary>
        public DistanceResult()
        {
            Distance = double.NaN;
            this.Param1 = double.NaN;
            this.Param2 = double.NaN;
        }
        #endregion
    }
}
