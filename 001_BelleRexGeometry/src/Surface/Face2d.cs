/*
 * Planar face made of one outer contour and any number of hole contours, all closed polycurves.
 * The add methods close open input and orient the outer contour clockwise and holes
 * counterclockwise. Area, point containment and curve containment work from those contours. Copies
 * are deep through the curves' Copy, and transforms act in place.
 */
using System;
using System.Collections.Generic;
using BelleRex.Geometry.Math;
using BelleRex.Geometry.Curve;

namespace BelleRex.Geometry.Surface
{
    [Serializable]
    public class Face2d
    {
        private PolyCurve2d contour;
        private List<PolyCurve2d> holes = new List<PolyCurve2d>();

        public PolyCurve2d Contour
        {
            get { return contour; }
        }

        public List<PolyCurve2d> Holes
        {
            get { return holes; }
        }

        /// <summary>
        /// A face built this way has no contour until AddOuterContour is called; area and
        /// containment queries need it.
        /// </summary>
        public Face2d()
        {
            contour = null;
        }

        public Face2d(PolyCurve2d contour)
            : this()
        {
            this.AddOuterContour(contour);
        }

        public Face2d(PolyCurve2d contour, PolyCurve2d hole)
            : this()
        {
            this.AddOuterContour(contour);
            this.AddHoleContour(hole);
        }

        public Face2d(PolyCurve2d contour, IEnumerable<PolyCurve2d> holeList)
            : this()
        {
            this.AddOuterContour(contour);

            foreach (PolyCurve2d hole in holeList)
                this.AddHoleContour(hole);
        }

        /// <summary>
        /// Copies the curves but does not re-orient them; holes whose copy is not a PolyCurve2d are
        /// dropped.
        /// </summary>
        public Face2d(Face2d face)
        {
            this.contour = face.Contour.Copy() as PolyCurve2d;
            foreach (Curve2d c in face.Holes) {
                PolyCurve2d pc = c.Copy() as PolyCurve2d;
                if (pc != null) {
                    holes.Add(pc);
                }
            }
        }

        /// <summary>
        /// Polygonizes each contour with PointApproximate(1) and drops the last point, which
        /// repeats the first on a closed curve. The result is the absolute outer area minus each
        /// hole's absolute area.
        /// </summary>
        public double ComputeFaceArea()
        {
            double count = 0;
            List<Point3d> plist = contour.PointApproximate(1);
            plist.RemoveAt(plist.Count - 1);
            count += System.Math.Abs(Trigonometry.SignedPolygonArea(plist));

            foreach (Curve2d hole in holes) {
                plist = hole.PointApproximate(1);
                plist.RemoveAt(plist.Count - 1);
                count -= System.Math.Abs(Trigonometry.SignedPolygonArea(plist));
            }
            return count;
        }

        /// <summary>
        /// Open input is closed on a new copy by appending its start point, leaving the caller's
        /// curve untouched. Closed input, however, is reversed in place if it is counterclockwise.
        /// A null contour leaves any existing contour unchanged.
        /// </summary>
        public void AddOuterContour(PolyCurve2d contour)
        {
            if (contour == null)
                return;
            if (contour.IsOpen()) {
                PolyCurve2d pc = new PolyCurve2d(contour);
                pc.AddControlPointLast(pc.GetStartPoint());
                contour = pc;
            }
            if (!contour.IsClockwise()) {
                contour.Reverse();
            }
            this.contour = contour;
        }

        /// <summary>
        /// Same closing rule as the outer contour, but holes are kept counterclockwise; a closed
        /// clockwise argument is reversed in place.
        /// </summary>
        public void AddHoleContour(PolyCurve2d contour)
        {
            if (contour == null)
                return;
            if (contour.IsOpen()) {
                PolyCurve2d pc = new PolyCurve2d(contour);
                pc.AddControlPointLast(pc.GetStartPoint());
                contour = pc;
            }
            if (contour.IsClockwise()) {
                contour.Reverse();
            }
            holes.Add(contour);
        }

        /// <summary>
        /// Inside means inside the outer contour and in no hole. onBorder comes from the outer
        /// test. It is also set from the first hole that contains the point, and in that case the
        /// method returns false.
        /// </summary>
        public bool IsPointInFace(Point3d p, out bool onBorder)
        {
            onBorder = false;
            if (contour == null)
                return false;

            bool inside = false;
            if (contour.IsPointInside(p, out onBorder)) {
                inside = true;
                foreach (PolyCurve2d hole in holes) {
                    bool onPCurveBorder = false;
                    if (hole != null && hole.IsPointInside(p, out onPCurveBorder)) {
                        onBorder = onBorder ? true : onPCurveBorder;
                        inside = false;
                        break;
                    }
                }
            }
            return inside;
        }

        /// <summary>
        /// Samples the curve with Approximate(10), drops a closing duplicate point, and counts
        /// samples inside the outer contour only; holes are ignored. It returns true above 51%: 6
        /// of 10 inside gives 0.6 (true), 5 of 10 gives 0.5 (false).
        /// </summary>
        public bool IsCurveOnFace(PolyCurve2d curve)
        {
            if (contour == null || curve == null)
                return false;

            List<double> param = curve.Approximate(10);
            List<Point3d> pointList = param.ConvertAll<Point3d>(u => curve.Position(u));
            if (pointList.Count <= 0)
                return false;
            if (pointList[0].AreCloseXY(pointList[pointList.Count - 1]))
                pointList.RemoveAt(pointList.Count - 1);

            int cnt = 0;
            bool b = false;
            foreach (Point3d p in pointList) {
                if (this.contour.IsPointInside(p, out b))
                    cnt++;
            }

            return (double)cnt / (double)(pointList.Count) > 0.51;
        }

        public void Transform(Matrix3d m)
        {
            if (contour != null)
                contour.Transform(m);
            foreach (PolyCurve2d c in holes) {
                c.Transform(m);
            }
        }

        /// <summary>
        /// Deep-copies first so the transform leaves this face unchanged.
        /// </summary>
        public Face2d TransformCopy(Matrix3d m)
        {
            Face2d f = new Face2d(this);
            f.Transform(m);
            return f;
        }

        public Face2d Copy()
        {
            Face2d f = new Face2d(this);
            return f;
        }

    }
}
