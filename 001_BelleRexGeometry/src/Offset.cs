/*
 * Creates parallel copies of 2D lines, arcs and polycurves at a signed distance. OffsetCurve
 * chooses a method by curve type. OffsetSegment offsets single lines and arcs through OffsetLine
 * and OffsetArc. OffsetPolyCurve offsets each polycurve segment the same way, then trims pieces
 * where neighbours overlap and adds arcs where they pull apart. The result is a list of separate
 * curves in segment order, not one joined polycurve.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelleRex.Geometry.Curve;
using BelleRex.Geometry.Math;

namespace BelleRex.Geometry
{
    public class Offset
    {
        /// <summary>
        /// Returns null for a null curve and throws for any type other than line, arc or polycurve.
        /// A line or arc gives a one-element list, and that element is null when an arc's radius
        /// collapses.
        /// </summary>
        public static List<Curve2d> OffsetCurve(Curve2d curve, double offset)
        {
            List<Curve2d> offsetCurves = null;
            if (curve == null)
            {
                return offsetCurves;
            }
            if (curve is Line2d)
            {
                offsetCurves = new List<Curve2d>();
                offsetCurves.Add(OffsetLine(curve as Line2d, offset));
            }
            else  if (curve is Arc2d)
            {
                offsetCurves = new List<Curve2d>();
                offsetCurves.Add(OffsetArc(curve as Arc2d, offset));
            }
            else if (curve is PolyCurve2d)
            {
                offsetCurves = OffsetPolyCurve(curve as PolyCurve2d, offset);
            }
            else
            {
                throw new Exception("No other curve type for offset implemented!");
            }
            return offsetCurves;
        }

        public static Curve2d OffsetLine(Line2d line, double offset)
        {
            if (line == null)
            {
                return null;
            }
            // The normal at parameter 0 serves both ends, since a line has one normal throughout.
            // The result lies parallel at distance |offset|, on the normal's side for a positive
            // offset and on the other side for a negative one.
            Vector3d normal = line.Normal(0.0);
            Point3d start = line.GetStartPoint() + offset * normal;
            Point3d end = line.GetEndPoint() + offset * normal;
            Curve2d offsetLine = new Line2d(start, end);
            return offsetLine;
        }

        public static Curve2d OffsetArc(Arc2d arc, double offset)
        {
            if (arc == null)
            {
                return null;
            }
            Curve2d offsetArc = null;
            double radius = arc.Radius;
            // A positive offset grows a clockwise arc and shrinks a counter-clockwise one. For
            // example, radius 5 with offset 2 gives 7 if clockwise and 3 if not, and offset 6 on
            // the counter-clockwise arc gives -1.
            radius += (arc.Clockwise) ? offset : -offset;
            // If the radius shrinks to zero or below, the offset arc is null. OffsetSegment and
            // OffsetPolyCurve pass that null on, and the segment is skipped.
            if (ActiveTolerance.Tolerance.ModelSpace.GreaterThan(radius, 0.0))
            {
                // The centre, angles and direction are kept, so the offset arc spans the same
                // sweep as the original.
                offsetArc = new Arc2d(arc.GetStartAngle(), arc.GetEndAngle(), arc.CenterPoint, radius, arc.Clockwise);
            }
            return offsetArc;
        }

        /// <summary>
        /// Only lines and arcs are offset; a null segment or any other type, including a nested
        /// polycurve, yields null.
        /// </summary>
        public static Curve2d OffsetSegment(Curve2d segment, double offset)
        {
            if (segment == null)
            {
                return null;
            }
            Curve2d offsetSegment = null;
            if (segment is Line2d)
            {
                offsetSegment = OffsetLine(segment as Line2d, offset);
            }
            else if (segment is Arc2d)
            {
                offsetSegment = OffsetArc(segment as Arc2d, offset);
            }
            return offsetSegment;
        }


        public static List<Curve2d> OffsetPolyCurve(PolyCurve2d polyCurve, double offset)
        {
            if (polyCurve == null)
            {
                return null;
            }
            List<Curve2d> offsetCurves = new List<Curve2d>();
            
            bool isClosed = polyCurve.IsClosed();

            // Segments are read as copies first so that neighbours can be looked up by index in
            // the loop below.
            List<Curve2d> curves = new List<Curve2d>();
            int segmentCount = polyCurve.GetSegmentCount();
            for (int count = 0; count < segmentCount; count++)
            {
                curves.Add(polyCurve.GetCurveSegmentCopy(count));
            }
            for (int count = 0; count < segmentCount; count++)
            {
                // Indices wrap around. With 4 segments, segment 0 has neighbours 3 and 1, and
                // segment 3 has neighbours 2 and 0. A single segment is its own previous and next.
                int prevSegment = (count + segmentCount - 1) % segmentCount;
                int nextSegment = (count + 1) % segmentCount;

                Curve2d curve = curves[count];
                Curve2d prevCurve = curves[prevSegment];
                Curve2d nextCurve = curves[nextSegment];

                // On an open curve the wrapped neighbours do not exist, so the first segment has
                // no previous and the last has no next. With one segment, both are cleared.
                if (nextSegment == 0 && !isClosed)
                {
                    nextCurve = null;
                }
                if (prevSegment == segmentCount-1 && !isClosed)
                {
                    prevCurve = null;
                }
                Curve2d offsetGeneralCurve = Offset.OffsetSegment(curve, offset);
                Curve2d offsetPrevCurve = Offset.OffsetSegment(prevCurve, offset);
                Curve2d offsetNextCurve = Offset.OffsetSegment(nextCurve, offset);
                
                // The Z part of the cross product of the outgoing and incoming tangents shows
                // which way the path turns at a joint. It stays 0 where there is no neighbour or
                // the joint is tangent, and then nothing is trimmed or filled at that end.
                double zCrossCurvatureConnection = 0.0;
                if (nextCurve != null)
                {
                    Vector3d thisEndTangent = curve.Tangent(curve.ParameterRange.End);
                    Curve2d theNextCurve = nextCurve;
                    ParameterRange nextCurveRange = nextCurve.ParameterRange;
                    Vector3d nextStartTang = theNextCurve.Tangent(nextCurveRange.Start);
                    Vector3d crossVector = Vector3d.CrossXY(thisEndTangent, nextStartTang);
                    zCrossCurvatureConnection = crossVector.Z;
                }
                double zCrossCurvaturePreviousCon = 0.0;
                if (prevCurve != null)
                {
                    zCrossCurvaturePreviousCon = Vector3d.CrossXY(prevCurve.Tangent(prevCurve.ParameterRange.End), curve.Tangent(curve.ParameterRange.Start)).Z;
                }
                // These flags describe this segment's end joint, and the reverse flags describe
                // its start joint. That start joint is the previous segment's end joint, so both
                // segments agree on whether their offsets overlap or leave a gap there.
                bool convex = (zCrossCurvatureConnection > 0.0);
                bool concav = (zCrossCurvatureConnection < 0.0);
                bool reverseConvex = (zCrossCurvaturePreviousCon > 0.0);
                bool reverseConcav = (zCrossCurvaturePreviousCon < 0.0);

                ParameterRange range = new ParameterRange(0.0, 0.0);
                if (offsetGeneralCurve != null)
                {
                    range = offsetGeneralCurve.ParameterRange;
                    // trim curve with Prev intersection if any.
                    if ((reverseConvex && offset > 0.0) || (reverseConcav && offset < 0.0))
                    {
                        // The offset pieces overlap at this joint, so the start moves to the
                        // intersection that sorting from the start point puts first. If there is
                        // no intersection, the start stays untrimmed.
                        CurveCurveIntersectResult intersect = offsetGeneralCurve.Intersect(offsetPrevCurve);
                        intersect.SortPoints(offsetGeneralCurve.GetStartPoint());
                        if (intersect.IntersectPoints.Count > 0)
                        {
                            range.Start = intersect.IntersectPoints[0].Curve1Parameter;
                        }
                    }
                    // When the offset moves to the outside of the corner, a gap opens. It is
                    // filled with an arc centred on the original corner point, unless the two ends
                    // already touch. It turns clockwise for a positive offset (right turns) and
                    // counter-clockwise for a negative one (left turns).
                    if ((reverseConcav && offset > 0.0) || (reverseConvex && offset < 0.0))
                    {
                        // This code is reached only when a previous segment exists, because both
                        // reverse flags stay false without one. Each joint gets at most one
                        // filling arc, added just before its following segment, which keeps the
                        // output in path order.
                        if (curve != null)
                        {
                            Point3d origP = curve.GetStartPoint();
                            // c0 is where the offset previous segment ends: the corner point moved
                            // along that segment's end normal.
                            Point3d c0 = origP + offset * prevCurve.Normal(prevCurve.ParameterRange.End);
                            Point3d c1 = offsetGeneralCurve.GetStartPoint();
                            if (!c0.AreCloseXY(c1))
                            {
                                offsetCurves.Add(new Arc2d(c0, c1, origP, offset > 0.0));
                            }
                        }
                    }

                    // trim curve with Next intersection if any.
                    if ((convex && offset > 0.0) || (concav && offset < 0.0))
                    {
                        // This is the same overlap trim at the end joint. A gap at this end is
                        // filled by the next iteration, which sees it as that segment's start
                        // joint.
                        CurveCurveIntersectResult intersect = offsetGeneralCurve.Intersect(offsetNextCurve);
                        intersect.SortPoints(offsetGeneralCurve.GetEndPoint());
                        if (intersect.IntersectPoints.Count > 0)
                        {
                            range.End = intersect.IntersectPoints[0].Curve1Parameter;
                        }
                    }
                    offsetGeneralCurve.Trim(range);
                    // A piece whose start and end trims meet has zero length and is dropped.
                    if (ActiveTolerance.Tolerance.ModelSpace.IsNotZero(offsetGeneralCurve.Length()))
                    {
                        offsetCurves.Add(offsetGeneralCurve.TrimCopy() as Curve2d);
                    }
                    // Restores the full range, since the trimmed copy has already been taken.
                    offsetGeneralCurve.UnTrim();
                }
            }
            return offsetCurves;
        }
    }
}
