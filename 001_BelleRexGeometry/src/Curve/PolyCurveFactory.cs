using System;
using System.Collections.Generic;
using System.Linq;
using BelleRex.Geometry.Math;

namespace BelleRex.Geometry.Curve
{
    public class PolyCurveFactory
    {
        /// <summary>
        /// Chages a normal curve into a polycurve.
        /// </summary>
        /// <param name="curve"></param>
        /// <returns></returns>
        public static PolyCurve2d CreatePolyCurve(Curve2d curve)
        {
            // A null curve yields null rather than an empty polycurve.
            if (curve == null)
            {
                return null;
            }
            PolyCurve2d polyCurve = null;
            // Lines and arcs are wrapped as the single segment of a new polycurve; any other curve
            // type falls through and null is returned.
            if (curve is Line2d || curve is Arc2d)
            {
                polyCurve = new PolyCurve2d(curve);
            }
            else if (curve is PolyCurve2d)
            {
                // A polycurve input is copied, so the result never shares segments with the
                // caller's curve.
                polyCurve = curve.Copy() as PolyCurve2d;
            }
            return polyCurve;
        }
        /// <summary>
        /// Chages a normal curve into a polycurve.
        /// </summary>
        /// <param name="curve"></param>
        /// <returns></returns>
        public static PolyCurve3d CreatePolyCurve(Curve3d curve)
        {
            if (curve == null)
            {
                return null;
            }
            PolyCurve3d polyCurve = null;
            if (curve is Line3d || curve is Arc3d)
            {
                polyCurve = new PolyCurve3d(curve);
            }
            else if (curve is PolyCurve3d)
            {
                polyCurve = curve.Copy() as PolyCurve3d;
            }
            return polyCurve;
        }

        /// <summary>
        /// Creates a 2d polycurve that forms a rectangle. This is usually used for Polycurve::BoundingBox.
        /// </summary>
        /// <param name="bbox"></param>
        /// <returns></returns>
        public static PolyCurve2d CreatePolyCurveRectangle(BoundingBox3d bbox)
        {
            PolyCurve2d polyCurve;
            Point3d ll = bbox.LowerLeftCorner;
            // The rectangle is traced from the lower left corner up, across, down and back to its
            // start, so it ends closed and runs clockwise in a y-up system. Only X and Y of the
            // box are used.
            polyCurve = new PolyCurve2d(new Point3d(ll.X, bbox.LowerLeftCorner.Y));
            polyCurve.AddControlPointLast(new Point3d(bbox.LowerLeftCorner.X, bbox.UpperRightCorner.Y));
            polyCurve.AddControlPointLast(new Point3d(bbox.UpperRightCorner.X, bbox.UpperRightCorner.Y));
            polyCurve.AddControlPointLast(new Point3d(bbox.UpperRightCorner.X, bbox.LowerLeftCorner.Y));
            polyCurve.AddControlPointLast(new Point3d(bbox.LowerLeftCorner.X, bbox.LowerLeftCorner.Y));
            return polyCurve;
        }


        /// <summary>
        /// Creates a polycurve from a set of points defined in a list. It attempts to identify arcs from the lists of points
        /// for better approximation.
        /// </summary>
        /// <param name="pointList"></param>
        /// <returns></returns>
        public static PolyCurve2d CreatePolyCurve2dFromPoints(List<Point3d> pointList)
        {
            ArcLineSegmentFactory arcLineSegmentFactory = new ArcLineSegmentFactory();
            // Fitting settings for arc detection: up to 0.1 chord error, at least 6 points per
            // arc, sweeps of at most 180 degrees and radii up to 1e6; longer or flatter runs stay
            // as lines.
            arcLineSegmentFactory.MaxErrorFromChord = 0.1;
            arcLineSegmentFactory.DistanceToleranceForArcPoints = 1.0;
            arcLineSegmentFactory.MaxSweepAngle = 180.0;
            arcLineSegmentFactory.MinPointsOnArc = 6;
            arcLineSegmentFactory.RadiusTolerance = ActiveTolerance.Tolerance.ModelSpace.Epsilon;
            arcLineSegmentFactory.MaxRadius = 1.0E6;
            List<Curve2d> curveSegments = arcLineSegmentFactory.IdentifySegments(pointList);

            PolyCurve2d polyCurve = null;
            // If no segments are found, null is returned instead of an empty polycurve.
            if (curveSegments.Count > 0)
            {
                // The polycurve starts at the first segment's start point, and each segment is
                // appended after the previous one.
                polyCurve = new PolyCurve2d(curveSegments[0].GetStartPoint());

                foreach (Curve2d curve in curveSegments)
                {
                    polyCurve.AddSegmentLast(curve);
                }
            }
            return polyCurve;
        }


        /// <summary>
        /// This method separates a self-intersecting polycurve into multiple sub curves. Regardless whether the input polycurve 
        /// is closed or open, all sub-curves are open.
        ///  *If the curve has two or intersections points *
        /// For a closed^ polycurve, say curve '123', it returns two open polycurves with overlapped selfintersection curevs. 
        /// Case 1. for two self-intersection the method returns two sub-curves. e.g. 3-1-2 and 3-2-1
        /// Case 2. For three self-intersection the method returns three sub-curves. e.g. 2-1-2 and 3-2-3 and 1-3-1
        /// Case 3. for n self-intersection the method returns n sub-curves. e.g. 2-1-2... n-n-1-n
        /// 
        ///  *If the curve has ONLY ONE intersection point at end point *
        /// For a closed polycurve, say curve '123', it returns a closed polycurves with overlapped selfintersection curevs. 
        /// Case 1. for two self-intersection the method returns one closed sub-curves. e.g. 3-1-2-1
        /// Case 2. For three self-intersection the method returns one closed sub-curves. e.g. 2-1-2-3-1
        /// Case 3. for n self-intersection the method returns one closed sub-curves. e.g. 2-1-2-...-n-1
        /// 
        ///  *If the curve has ONLY ONE intersection point at random far from the ends *
        /// For a smooth closed/non-closed polycurve, say curve curve '123', it returns two open polycurves with overlapped selfintersection curevs. e.g. 1-2-3 1-3-2
        /// 
        /// </summary>
        /// <param name="curve"></param>
        /// <returns></returns>
        public static List<PolyCurve2d> SeparateSelfIntersectingCurve(PolyCurve2d curve)
        {
            CurveCurveIntersectResult selfInt = Intersection2d.SelfIntersectPolyCurve(curve);
            List<PolyCurve2d> subCurves = new List<PolyCurve2d>();
            
            // Intersections are ordered along the curve by their first parameter, so each piece
            // runs from one crossing to the next.
            selfInt.IntersectPoints.Sort(delegate(IntersectPoint ip1, IntersectPoint ip2)
                                  {
                                      return ip1.Curve1Parameter.CompareTo(ip2.Curve1Parameter);
                                  });
            bool closed = curve.IsClosed();
            int intersectionCount = selfInt.IntersectPoints.Count;
            ParameterRange r1 = curve.ParameterRange;
            ParameterRange r2 = curve.ParameterRange;
            // r1 moves forward through the first parameter of each crossing, and r2 moves back
            // through the second. Each piece joins the stretch before a crossing to the stretch
            // after its partner parameter.
            for (int i = 0; i < intersectionCount; i++)
            {
                r1.End = selfInt.IntersectPoints[i].Curve1Parameter;
                curve.Trim(r1);
                PolyCurve2d curvePart = new PolyCurve2d(curve.TrimCopy() as Curve2d);
                // Every Trim is paired with UnTrim, so the input curve is left untrimmed for the
                // next range and for the caller.
                curve.UnTrim();

                if (i == 0)
                {
                    r2.Start = selfInt.IntersectPoints[i].Curve2Parameter;
                    r2.End = curve.ParameterRange.End;
                    // On a closed curve the tail after the first crossing is joined to the head,
                    // because both meet at the closing point. On an open curve the tail is
                    // returned as a separate piece.
                    if (closed)
                    {
                        curve.Trim(r2);
                        curvePart.AddSegmentLast(curve.TrimCopy() as Curve2d);
                        curve.UnTrim();
                    }
                    else
                    {
                        curve.Trim(r2);
                        subCurves.Add(new PolyCurve2d(curve.TrimCopy() as Curve2d));
                        curve.UnTrim();
                    }
                }
                else
                {
                    r2.Start = selfInt.IntersectPoints[i].Curve2Parameter;
                    curve.Trim(r2);
                    curvePart.AddSegmentLast(curve.TrimCopy() as Curve2d);
                    curve.UnTrim();
                }
                subCurves.Add(curvePart);

                r1.Start = r1.End;
                r2.End = selfInt.IntersectPoints[i].Curve2Parameter;
            }
            // The last piece is the middle stretch between the last first parameter and the last
            // second parameter. With no crossings this is the whole curve.
            curve.Trim(new ParameterRange(r1.Start, r2.End));
            subCurves.Add(new PolyCurve2d(curve.TrimCopy() as Curve2d));
            curve.UnTrim();
            return subCurves;
        }
        
        
        /// <summary>
        /// Returns a new helix curve, centered on the Z axis and starting on the positive X axis
        /// </summary>
        /// <param name="radius"></param>
        /// <param name="totalHeight">The total height of the helix (i.e. the difference between its min and max height)</param>
        /// <param name="maxHeightPerRevolution"></param>
        /// <param name="segmentsPerRevolution"></param>
        /// <param name="clockwise"></param>
        /// <param name="transformation"></param>
        public static PolyCurve3d CreateHelicalCurve(double radius, double totalHeight, double maxHeightPerRevolution, 
            int segmentsPerRevolution, bool clockwise, Matrix3d transformation)
        {
            radius = System.Math.Abs(radius);
            PolyCurve3d helix = new PolyCurve3d(new Point3d(radius, 0.0));
            // Fewer than 4 segments per turn is raised to 4, so a turn is never a degenerate
            // polygon.
            if (segmentsPerRevolution < 4)
            {
                segmentsPerRevolution = 4;
            }
            maxHeightPerRevolution = System.Math.Abs(maxHeightPerRevolution);
            totalHeight = System.Math.Abs(totalHeight);

            // A near-zero turn height means the whole height is built in one turn. This also
            // avoids a division by zero in the turn count.
            if (maxHeightPerRevolution < 0.0001)
            {
                maxHeightPerRevolution = totalHeight;
            }

            int totalSegmentCount = segmentsPerRevolution + 1; //last is identical with first point
            if (totalHeight < maxHeightPerRevolution)
            {
                maxHeightPerRevolution = totalHeight;
            }
            // Rounding up allows a shorter last turn. For example, height 10 with 4 per turn gives
            // 3 turns of 4, 4 and 2.
            int numRevolutions = (int)System.Math.Ceiling(totalHeight / maxHeightPerRevolution);
            int cw = (clockwise) ? -1 : 1;
            double heightLeft = totalHeight;
            double heightAccumulation = 0.0; // start at lowest point

            // bottom to top
            while (numRevolutions-- > 0)
            {
                double maxRevolutionHeight = System.Math.Min(heightLeft, maxHeightPerRevolution);
                double heightStep = maxRevolutionHeight / segmentsPerRevolution;
                // The index starts at 1 because the point at angle 0 is the start point or the end
                // of the previous turn, and the last index returns to angle 360.
                for (int pointIndex = 1; pointIndex < totalSegmentCount; pointIndex++)
                {
                    // calulate points on a circle at specific intervals
                    Point3d point = Trigonometry.CalculatePointOnCircleXY(Point3d.Origin, radius,
                                                                          cw *
                                                                          Angle.FromDegrees(pointIndex*360.0/
                                                                                            (totalSegmentCount - 1)));
                    // Height rises evenly within a turn. heightStep is recomputed per turn, so a
                    // short last turn is packed into the same number of points.
                    point.Z = heightAccumulation + pointIndex*heightStep;
                    helix.AddControlPointLast(point);
                }
                heightAccumulation += maxRevolutionHeight;
                heightLeft -= maxRevolutionHeight;
            }
            // A null transformation leaves the helix in its local frame.
            if (transformation != null)
            {
                helix.Transform(transformation);
            }
            return helix;
        }

    }
}
