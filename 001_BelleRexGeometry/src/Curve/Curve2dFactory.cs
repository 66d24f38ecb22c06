/*
 * Converts curves into 2D form and reads or writes 2D curves as text. ConvertCurveTo2d copies a
 * Curve2d and passes a Curve3d to Convert3dCurveTo2d. Convert3dCurveTo2d and ProjectCurve3dOntoXY
 * both handle Line3d, Arc3d and PolyCurve3d, and call themselves on each non-line segment of a
 * polycurve. Only ProjectCurve3dOntoXY sets Z to 0. An arc whose plane normal is close to +Z or -Z
 * becomes an Arc2d, and any other arc is sampled into a PolyCurve2d. FromString and
 * Curve2dToString turn whitespace-separated point tokens into a PolyCurve2d and back.
 */
using System;
using System.Collections.Generic;
using System.Text;
using BelleRex.Geometry.Math;
using BelleRex.Geometry.Curve;

namespace BelleRex.Geometry.Curve
{
	public class Curve2dFactory
	{

        private static Converter<Point3d, Point2d> cs;

        /// <summary>
        /// Returns null for null input, and also for a Curve that is neither a Curve2d nor a
        /// Curve3d, because curve2d keeps its initial null.
        /// </summary>
        public static Curve2d ConvertCurveTo2d(Curve curve, double sampleStep = 1.0)
        {
            if (curve == null)
            {
                return null;
            }

            Curve2d curve2d = null;

            if (curve is Curve2d)
            {
                curve2d = (Curve2d)curve.Copy();
            }

            else if (curve is Curve3d)
            {
                curve2d = Convert3dCurveTo2d((Curve3d)curve, sampleStep);
            }

            return curve2d;
        }



        /// <summary>
        /// keepParameterRange is only passed on to the polycurve append calls, so it has no effect
        /// on a single line or arc. sampleStep is only used when an arc lies in a tilted plane. Any
        /// Curve3d type other than Line3d, Arc3d or PolyCurve3d gives null.
        /// </summary>
        public static Curve2d ProjectCurve3dOntoXY(Curve3d curve3d, double sampleStep, bool keepParameterRange = false)
        {
            if (curve3d == null)
            {
                return null;
            }

            Curve2d curve2d = null;

            if (curve3d is Line3d)
            {
                Line3d line = curve3d as Line3d;
                Point3d p1, p2;
                // A trimmed line contributes only its visible endpoints, so the new Line2d starts
                // with a full range over the trimmed part. An untrimmed line uses its raw defining
                // points. LineExtend is not carried over by this method.
                if (line.IsTrimmed())
                {
                    p1 = line.GetStartPoint();
                    p2 = line.GetEndPoint();
                }
                else
                {
                    p1 = line.P1;
                    p2 = line.P2;
                }

                // Setting Z to 0 is what projects the endpoints straight down onto the XY plane.
                p1.Z = 0;
                p2.Z = 0;

                curve2d = new Line2d(p1, p2);
            }

            else if (curve3d is Arc3d)
            {
                Arc3d arc = curve3d as Arc3d;

                Plane arcPlane = arc.GetArcPlane();
                Vector3d v = arcPlane.Normal;
                // An arc seen from +Z keeps its turning direction. With a normal close to (0,0,-1)
                // the same arc seen from +Z turns the other way, so the next branch negates
                // Clockwise.
                if (v.AreClose(Vector3d.Zaxis))
                {
                    Point3d sp = arc.GetStartPoint();

                    Point3d ep = arc.GetEndPoint();

                    sp.Z = 0;
                    ep.Z = 0;

                    curve2d = new Arc2d(sp, ep, arc.GetArcSweepAngle(), arc.Clockwise);
                }
                else if (arc.GetArcPlane().Normal.AreClose(-Vector3d.Zaxis))
                {
                    Point3d sp = arc.GetStartPoint();

                    Point3d ep = arc.GetEndPoint();

                    sp.Z = 0;
                    ep.Z = 0;

                    curve2d = new Arc2d(sp, ep, arc.GetArcSweepAngle(), !arc.Clockwise);
                }
                else //convert to PolyCurve2d
                {
                    // A tilted arc projects to an ellipse, which Arc2d cannot represent. It is
                    // therefore sampled at the parameters from Approximate, and each position is
                    // flattened, giving a chord polyline.
                    List<double> parameters = curve3d.Approximate(sampleStep);
                    List<Point3d> point2ds = new List<Point3d>();
                    for (int i = 0; i < parameters.Count; i++)
                    {
                        Point3d p = curve3d.Position(parameters[i]);
                        p.Z = 0;
                        point2ds.Add(p);
                    }
                    curve2d = new PolyCurve2d(point2ds);
                }

            }
            else if (curve3d is PolyCurve3d)
            {
                PolyCurve3d plCurve3d = curve3d as PolyCurve3d;
                // The flattened start point seeds the polycurve. Each line segment then adds only
                // its end point, because its start is the end of the previous segment.
                Point3d cp = plCurve3d.GetStartPoint();
                cp.Z = 0;

                PolyCurve2d plCurve2d = new PolyCurve2d(cp);
                int segCount = plCurve3d.GetSegmentCount();
                for (int i = 0; i < segCount; i++)
                {
                    Curve3d c3d = plCurve3d.GetCurveSegmentCopy(i);
                    if (c3d is Line3d)
                    {
                        Line3d line = (Line3d)c3d;
                        Point3d p;
                        if (line.IsTrimmed())
                        {
                            p = line.GetEndPoint();
                        }
                        else
                        {
                            p = line.P2;
                        }
                        p.Z = 0;

                        plCurve2d.AddControlPointLast(p, keepParameterRange);
                    }
                    else
                    {
                        // Other segment types, such as arcs, are projected recursively with the
                        // same step and range flag and then appended whole.
                        Curve2d c2d = ProjectCurve3dOntoXY(c3d, sampleStep, keepParameterRange);
                        plCurve2d.AddSegmentLast(c2d, keepParameterRange);
                    }



                }

                curve2d = plCurve2d;
            }

            return curve2d;
        }

        /// <summary>
        /// Follows the same dispatch as ProjectCurve3dOntoXY, but points are passed on with their Z
        /// values unchanged. A line's LineExtend flags are copied to the Line2d. Unsupported curve
        /// types return null.
        /// </summary>
        public static Curve2d Convert3dCurveTo2d(Curve3d curve3d, double sampleStep)
        {
	        if (curve3d == null)
            {
                return null;
            }

            Curve2d curve2d = null;

            if (curve3d is Line3d)
            {
                Line3d line = curve3d as Line3d;
                if (line.IsTrimmed())
                {
                    curve2d = new Line2d(line.GetStartPoint(), line.GetEndPoint());
                }
                else
                {
                    curve2d = new Line2d(line.P1, line.P2);
                }
                ((Line2d)curve2d).LineExtend = line.LineExtend;
            }

            else if (curve3d is Arc3d)
            {
                Arc3d arc = curve3d as Arc3d;

                Plane arcPlane = arc.GetArcPlane();
                Vector3d v = arcPlane.Normal;
                if (v.AreClose(Vector3d.Zaxis))
                {

                    curve2d = new Arc2d(arc.GetStartPoint(), arc.GetEndPoint(), arc.GetArcSweepAngle(), arc.Clockwise);
                }
                else if (arc.GetArcPlane().Normal.AreClose(-Vector3d.Zaxis))
                {

                    curve2d = new Arc2d(arc.GetStartPoint(), arc.GetEndPoint(), arc.GetArcSweepAngle(), !arc.Clockwise);
                }
                else //convert to PolyCurve2d
                {
                    List<double> parameters = curve3d.Approximate(sampleStep);
                    // Maps each sampled parameter to its 3D position on the arc, in parameter
                    // order.
                    List<Point3d> point2ds = parameters.ConvertAll<Point3d>(delegate(double d) { return curve3d.Position(d); });
                    curve2d = new PolyCurve2d(point2ds);
                }

            }
            else if (curve3d is PolyCurve3d)
            {
                PolyCurve3d plCurve3d = curve3d as PolyCurve3d;
                PolyCurve2d plCurve2d = new PolyCurve2d(plCurve3d.GetStartPoint());
                int segCount = plCurve3d.GetSegmentCount();
                for (int i = 0; i < segCount; i++)
                {
                    Curve3d c3d = plCurve3d.GetCurveSegmentCopy(i);
                    if (c3d is Line3d)
                    {
                        Line3d line = (Line3d)c3d;
                        Point3d p;
                        if (line.IsTrimmed())
                        {
                            p = line.GetEndPoint();
                        }
                        else
                        {
                            p = line.P2;
                        }

                        plCurve2d.AddControlPointLast(p);
                    }
                    else
                    {
                        Curve2d c2d = Convert3dCurveTo2d(c3d, sampleStep);
                        plCurve2d.AddSegmentLast(c2d);
                    }
                }

                curve2d = plCurve2d;
            }

            return curve2d;
        }

		/// <summary>
		/// Tokens are split on space, CR, LF and tab, so a single point's text must contain none of
		/// these. Input that is empty or only whitespace yields null. A null string throws, because
		/// Split is called on it.
		/// </summary>
		public static Curve2d FromString(String strCurve)
		{
			Curve2d curve = null;
			String[] vs = strCurve.Split(new char[] { ' ', '\r', '\n', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			if (vs.Length > 0)
			{
                List<Point3d> ps = new List<Point3d>(vs.Length);
				foreach (String s in vs)
				{
					Point3d p = Point3d.FromString(s);
					ps.Add(p);
				}
				curve = new PolyCurve2d(ps);
			}
			return curve;
		}

		/// <summary>
		/// Returns String.Empty for null. Otherwise the curve is sampled with
		/// PointApproximate(1.0), Z is dropped, and the points are joined with single spaces. Arcs
		/// are therefore written as chord points, and reading the text back gives a PolyCurve2d.
		/// </summary>
		public static String Curve2dToString(Curve2d curve)
		{
			if (curve == null)
            {
                return String.Empty;
            }

            StringBuilder ret = new StringBuilder();
			List<Point3d> ps = curve.PointApproximate(1.0);

            List<Point2d> point2dList = ps.ConvertAll<Point2d>(delegate(Point3d p3d)
                {
                    return new Point2d(p3d.X, p3d.Y);
                });


			for (int i = 0; i < point2dList.Count; i++)
			{
				if (i > 0)
				{
					ret.Append(" ");
				}

                Point2d p = point2dList[i];
				ret.Append(p.ToString());
			}

			return ret.ToString();
		}

    }
}
