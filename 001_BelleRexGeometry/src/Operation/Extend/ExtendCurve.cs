/*
 * Lengthens a 2D or 3D curve before its start or past its end by a given distance and returns a
 * new curve, leaving the input as it was. ExtendStart checks the input, then picks one of four
 * helpers by curve dimension and extension method. Each helper copies the curve into a polycurve
 * and puts an extension segment in front of it. ExtendEnd reuses the start path: it extends a
 * reversed copy, then reverses the result back. Curvature extension continues a line straight, an
 * arc along its own circle, and a polycurve through its first segment.
 */
using System;
using System.Linq;

using BelleRex.Geometry.Curve;
using BelleRex.Geometry.Math;

namespace BelleRex.Geometry.Operation.Extend
{
    public class ExtendCurve
    {
        /// <summary>
        /// Returns null for a null curve, and also for a curve that is neither Curve2d nor Curve3d.
        /// A method other than Tangent or Curvature throws for either dimension.
        /// </summary>
        public static Curve.Curve ExtendStart(Curve.Curve curve, double distance, ExtendMethods method)
        {
            if(curve == null)
                return null;

            // The sign of distance is dropped, so -5 and 5 both extend by 5. A distance within
            // model tolerance of zero gives a plain copy with no polycurve wrapping.
            distance = System.Math.Abs(distance);
            if(ActiveTolerance.Tolerance.ModelSpace.IsZero(distance))
                return curve.Copy();

            Curve.Curve extendCurve = null;

            if(curve is Curve.Curve2d)
            {
                if(method == ExtendMethods.Tangent)
                    extendCurve = ExtendStartByTangent2d(curve as Curve.Curve2d, distance);
                else if(method == ExtendMethods.Curvature)
                    extendCurve = ExtendStartByCurvature2d(curve as Curve.Curve2d, distance);
                else
                    throw new Exception("Extension method not supported.");
            }
            else if(curve is Curve.Curve3d)
            {
                if(method == ExtendMethods.Tangent)
                    extendCurve = ExtendStartByTangent3d(curve as Curve.Curve3d, distance);
                else if(method == ExtendMethods.Curvature)
                    extendCurve = ExtendStartByCurvature3d(curve as Curve.Curve3d, distance);
                else
                    throw new Exception("Extension method not supported.");
            }

            return extendCurve;
        }

        public static Curve.Curve ExtendEnd(Curve.Curve curve, double distance, ExtendMethods method)
        {
            if(curve == null)
                return null;

            distance = System.Math.Abs(distance);
            if(ActiveTolerance.Tolerance.ModelSpace.IsZero(distance))
                return curve.Copy();

            // Extending the start of a reversed copy and then reversing the outcome lengthens the
            // original end while keeping the original direction of travel.
            Curve.Curve extendCurve = ExtendStart(curve.ReverseCopy(), distance, method);
            if(extendCurve != null)
                extendCurve.Reverse();

            return extendCurve;
        }

        #region Tangent

        static Curve.Curve2d ExtendStartByTangent2d(Curve.Curve2d curve, double distance)
        {
            Point3d startPoint = curve.GetStartPoint();
            // The new segment starts at a point stepped back from the start by distance times the
            // start tangent and ends at the start point. This way it joins the curve with no gap
            // and points the same way.
            Line2d segment = new Line2d(startPoint - distance * curve.GetStartTangent(), startPoint);
            PolyCurve2d extendCurve = new PolyCurve2d(curve);
            extendCurve.AddSegmentFirst(segment);

            return extendCurve;
        }

        static Curve.Curve2d 
            ExtendStartByCurvature2d(Curve.Curve2d curve, double distance)
        {
            // Stays null for curve kinds other than line, arc or polycurve, so curvature extension
            // of those, or of a polycurve that starts with one, gives null.
            PolyCurve2d result = null;
            if(curve is Line2d)
            {
                // For a line, the tangent path already continues it straight, so it also serves as
                // the curvature extension.
                return ExtendStartByTangent2d(curve as Line2d, distance);
            }
            if(curve is Arc2d)
            {
                Arc2d arc = curve as Arc2d;
                result = new PolyCurve2d(curve);
                // Distance over radius gives the sweep in radians: radius 10 and distance 5 give
                // 0.5. Clockwise arcs add the sweep to the start angle and counterclockwise arcs
                // subtract it, so the new start lies behind the old one along the direction of
                // travel.
                Angle angle = Angle.FromRadians(distance / arc.Radius);
                Angle defAngle = (arc.Clockwise) ? angle : -angle;
                // The added arc shares the center, radius and direction of the original and ends
                // at its start angle, so the two pieces meet on the same circle.
                Arc2d extendSegment = new Arc2d(
                        arc.GetStartAngle() + defAngle,
                        arc.GetStartAngle(), arc.CenterPoint, arc.Radius,
                        arc.Clockwise);
                result.AddSegmentFirst(extendSegment);
            }
            else if(curve is PolyCurve2d)
            {
                result = new PolyCurve2d(curve);
                // An empty polycurve comes back as an unchanged copy.
                if(result.AllCurveSegments.Count > 0)
                {
                    // Only the first segment is extended, by recursion. The extended piece, itself
                    // a polycurve, then replaces that segment at the front.
                    Curve2d firstPoly = ExtendStartByCurvature2d(
                        result.AllCurveSegments[0], distance);
                    if(firstPoly == null)
                        return null;
                    result.RemoveFirstSegment();
                    result.AddSegmentFirst(firstPoly);
                }
            }
            return result;
        }

        static Curve.Curve3d ExtendStartByTangent3d(Curve.Curve3d curve, double distance)
        {
            Point3d startPoint = curve.GetStartPoint();
            // The 3D form of the 2D tangent step: a straight segment back along the start tangent
            // that ends at the start point.
            Line3d segment = new Line3d(startPoint - distance * curve.GetStartTangent(), startPoint);
            PolyCurve3d extendCurve = new PolyCurve3d(curve);
            extendCurve.AddSegmentFirst(segment);

            return extendCurve;
        }

        static Curve.Curve3d 
            ExtendStartByCurvature3d(Curve.Curve3d curve, double distance)
        {
            // Stays null for curve kinds other than line, arc or polycurve, and for a polycurve
            // that starts with one.
            PolyCurve3d result = null;
            if (curve is Line3d)
            {
                return ExtendStartByTangent3d(curve as Line3d, distance);
            }
            if (curve is Arc3d)
            {
                Arc3d arc = curve as Arc3d;
                result = new PolyCurve3d(curve);
                // Uses the same sweep and sign rule as the 2D arc. The new arc is built on the
                // original's X and Y axes and center.
                Angle angle = Angle.FromRadians(distance / arc.Radius);
                Angle defAngle = (arc.Clockwise) ? angle : -angle;
                Arc3d extendSegment = new Arc3d(arc.Xaxis, arc.Yaxis,
                        arc.GetStartAngle() + defAngle, angle,
                        arc.CenterPoint, arc.Radius,
                        arc.Clockwise);
                result.AddSegmentFirst(extendSegment);
            }
            else if(curve is PolyCurve3d)
            {
                result = new PolyCurve3d(curve);
                if(result.AllCurveSegments.Count > 0)
                {
                    // As in 2D, if the first segment cannot be extended, the whole result is null.
                    Curve3d firstPoly = ExtendStartByCurvature3d(
                        result.AllCurveSegments[0], distance);
                    if(firstPoly == null)
                        return null;
                    result.RemoveFirstSegment();
                    result.AddSegmentFirst(firstPoly);
                }
            }
            return result;
        }

        #endregion
    }
}
