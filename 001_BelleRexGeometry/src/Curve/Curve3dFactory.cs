/*
 * Lifts curves into 3D form and reads or writes 3D curves as text. ConvertCurveTo3d copies a
 * Curve3d and passes a Curve2d to Convert2dCurveTo3d. That method rebuilds Line2d, Arc2d and
 * PolyCurve2d as their 3D counterparts and calls itself on each non-line polycurve segment. The
 * string helpers parse whitespace-separated point tokens and write sampled points, keeping Z.
 */
using System;
using System.Collections.Generic;
using System.Text;
using BelleRex.Geometry.Math;
using BelleRex.Geometry.Curve;

namespace BelleRex.Geometry.Curve
{
	public class Curve3dFactory
	{
        public static Curve3d ConvertCurveTo3d(Curve curve)
        {
            if (curve == null)
            {
                return null;
            }
			Curve3d curve3d = null;

			if (curve is Curve2d)
			{
				curve3d = Convert2dCurveTo3d((Curve2d)curve);
			}

			else if (curve is Curve3d)
			{
				curve3d = (Curve3d)curve.Copy();
			}

			return curve3d;
		}

        /// <summary>
        /// Any Curve2d type other than Line2d, Arc2d or PolyCurve2d returns null. Trimmed lines
        /// become untrimmed Line3d objects over their visible endpoints, and their LineExtend flags
        /// are copied.
        /// </summary>
        public static Curve3d Convert2dCurveTo3d(Curve2d curve2d)
        {
            if(curve2d == null)
            {
                return null;
            }

			Curve3d curve3d = null;

			if (curve2d is Line2d)
			{
				Line2d line = (Line2d)curve2d;
				if (line.IsTrimmed())
				{
					curve3d = new Line3d(line.GetStartPoint(), curve2d.GetEndPoint());
				}
				else
				{
					curve3d = new Line3d(line.P1, line.P2);
				}

				((Line3d)curve3d).LineExtend = line.LineExtend;
			}

			if (curve2d is Arc2d)
            {
				Arc2d arc = curve2d as Arc2d;
				// The arc is rebuilt from its start angle, sweep, center, radius and turning
				// direction rather than from its endpoints.
				curve3d = new Arc3d(arc.GetStartAngle(), arc.GetArcSweepAngle(), arc.CenterPoint, arc.Radius, arc.Clockwise);
            }

            else if (curve2d is PolyCurve2d)
            {
                PolyCurve2d plCurve2d = curve2d as PolyCurve2d;
                // The start point seeds the polycurve. Each line segment then adds only its end
                // point, and every other segment is converted recursively and appended.
                PolyCurve3d plCurve3d = new PolyCurve3d(plCurve2d.GetStartPoint());
                int segCount = plCurve2d.GetSegmentCount();
                for (int i = 0; i < segCount; i++)
                {
                    Curve2d c2d = plCurve2d.GetCurveSegmentCopy(i);
                    if (c2d is Line2d)
                    {
                        Line2d line = (Line2d)c2d;
                        Point3d p;
                        if (line.IsTrimmed())
                        {
                            p = line.GetEndPoint();
                        }
                        else
                        {
                            p = line.P2;
                        }

                        plCurve3d.AddControlPointLast(p);
                    }
                    else
                    {
                        Curve3d c3d = Convert2dCurveTo3d(c2d);
                        plCurve3d.AddSegmentLast(c3d);
                    }
                }

                curve3d = plCurve3d;
            }

            return curve3d;
        }

		/// <summary>
		/// Blank input returns null. A null string throws at Split.
		/// </summary>
		public static Curve3d FromString(string strCurve)
		{
			Curve3d curve = null;
			string[] vs = strCurve.Split(new char[] { ' ', '\r', '\n', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			if (vs.Length > 0)
			{
                List<Point3d> ps = new List<Point3d>(vs.Length);
				foreach (string s in vs)
				{
					Point3d p = Point3d.FromString(s);
					ps.Add(p);
				}
				curve = new PolyCurve3d(ps);
			}
			return curve;
		}

        /// <summary>
        /// Unlike FromString, this never returns null. Blank input gives an empty list.
        /// </summary>
        public static List<Point3d> PointListFromString(string strCurve)
        {
            List<Point3d> ret = new List<Point3d>();
            string[] vs = strCurve.Split(new char[] { ' ', '\r', '\n', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            if (vs.Length > 0)
            {
                ret = new List<Point3d>(vs.Length);
                foreach (string s in vs)
                {
                    Point3d p = Point3d.FromString(s);
                    ret.Add(p);
                }
                
            }
            return ret;
        }

		/// <summary>
		/// Returns String.Empty for null. Otherwise the curve is sampled at step 1.0 and each
		/// Point3d, including its Z, is written with a single space between points.
		/// </summary>
		public static string Curve3dToString(Curve3d curve)
		{
			if (curve == null)
            {
                return String.Empty;
            }

            StringBuilder ret = new StringBuilder();
			List<Point3d> ps = curve.PointApproximate(1.0);
			for (int i = 0; i < ps.Count; i++)
			{
				if (i > 0)
				{
					ret.Append(" ");
				}

                Point3d p = ps[i];
				ret.Append(p.ToString());
			}

			return ret.ToString();
		}

	}
}
