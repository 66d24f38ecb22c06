/*
 * Builds a surface through an ordered list of polycurves that all have the same segment count. The
 * input curves become the V curves, each a line of constant u, so an integer u is a curve index
 * and v is a parameter along the curves. InitSurface samples the first curve and joins the
 * matching points on every curve into U curves that run across them. Position, TangentU and
 * TangentV each clamp u and v to 0..1, scale them into the stored ranges, find a segment index and
 * blend between neighbouring curves. Copy rebuilds everything from the V curves; Transform moves
 * both sets together.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelleRex.Geometry.Curve;
using BelleRex.Geometry.Math;

namespace BelleRex.Geometry.Surface
{
    public class UniformCurveSurface : Surface
    {
        /// <summary>
        /// One entry for each input curve, in input order; the index is the integer part of the
        /// scaled u.
        /// </summary>
        List<PolyCurve3d> _PolyCurvesV;
        /// <summary>
        /// One entry for each sample of the first V curve, each holding one point from every V
        /// curve in order.
        /// </summary>
        List<PolyCurve3d> _PolyCurvesU;

        public UniformCurveSurface(List<PolyCurve3d> polycurves)
        {
            _PolyCurvesV = new List<PolyCurve3d>();
            _PolyCurvesU = new List<PolyCurve3d>();

            // The list must not be empty, because InitSurface reads its first element.
            InitSurface(polycurves);
        }

        public void InitSurface(List<PolyCurve3d> polyCurves)
        {
            _PolyCurvesV.Clear();
            _PolyCurvesU.Clear();

            bool allHaveSameSegments = true;
            // The segment count of the first curve is the reference that every other curve must
            // match.
            int numSegments = polyCurves[0].AllCurveSegments.Count;
            foreach (PolyCurve3d pc in polyCurves)
            {
                if (numSegments != pc.AllCurveSegments.Count)
                {
                    allHaveSameSegments = false;
                    break;
                }
            }
            // A single mismatch stops construction with an exception before any range is set.
            if (!allHaveSameSegments)
            {
                throw new Exception("All polycurves must have the same amount of segments");
            }

            // The u range runs from the first curve (0) to the last (count-1).
            paramRange2d = new ParameterRange2d(0.0, polyCurves.Count - 1, 0.0, polyCurves[0].ParameterRange.End);
            polyCurves.ForEach((polyCurve) => _PolyCurvesV.Add(new PolyCurve3d((Curve3d)polyCurve)));

            // Each value in path is passed to every V curve's Position, so each U curve joins
            // points taken at the same parameter on all input curves.
            var path = _PolyCurvesV[0].Approximate(1.0);
            for (int i = 0; i < path.Count; i++)
            {
                List<Point3d> pl = new List<Point3d>();
                for (int j = 0; j < _PolyCurvesV.Count; ++j)
                {
                    pl.Add(_PolyCurvesV[j].Position(path[i]));
                }
                _PolyCurvesU.Add(new PolyCurve3d(pl));
            }
        }

        /// <summary>
        /// Floor of u clamped to 0..count-1; with 4 curves, u = 2.7 gives 2 and u = 5 gives 3.
        /// Returns -1 when there are no curves.
        /// </summary>
        public int GetSegmentIndexU(double u)
        {
            int nSegs = _PolyCurvesV.Count;
            if (nSegs == 0) return -1;

            int result = (int)System.Math.Floor(u);
            if (result < 0) result = 0;
            if (result >= nSegs) result = nSegs - 1;

            return result;
        }

        /// <summary>
        /// Floor of v clamped to the first V curve's segment count minus 1; with 3 segments, v =
        /// 1.4 gives 1 and v = 7 gives 2.
        /// </summary>
        public int GetSegmentIndexV(double v)
        {
            if (_PolyCurvesV.Count == 0) return -1;

            int seg = _PolyCurvesV[0].AllCurveSegments.Count();
            if (seg == 0) return -1;

            int result = (int)System.Math.Floor(v);
            if (result < 0) result = 0;
            if (result >= seg) result = seg - 1;

            return result;
        }

        override public void SetDefaultParameterRange()
        {
            // Replaces the range that InitSurface derived from the curve count and curve length
            // with the unit square.
            paramRange2d = new ParameterRange2d(0.0, 1.0, 0.0, 1.0);
        }

        override public Point3d Position(double u, double v)
        {
            // Inputs are clamped to 0..1, then scaled to the stored ranges; u=0.5 over 5 curves
            // gives du=2.
            double du = System.Math.Min(1.0, u);
            double dv = System.Math.Min(1.0, v);

            // clamp the u value to 1.0 if it is slightly greater than 1.0
            // because a value > 1.0 only causes mass confusion/ errors
            du = System.Math.Max(0.0, du);
            du = this.paramRange2d.URange.Interpolate(du);

            dv = System.Math.Max(0.0, dv);
            dv = this.paramRange2d.VRange.Interpolate(dv);

            int curveSegmentIndexU = GetSegmentIndexU(du);
            int curveSegmentIndexV = GetSegmentIndexV(dv);

            // tFactor is the fractional position between curve curveSegmentIndexU and the next
            // one; for du = 2.3 it is 0.3.
            double tFactor = du - curveSegmentIndexU;
            Point3d p = new Point3d();
            // A fraction within tolerance of 1 snaps to the start of the next curve, or stays at 1
            // when there is no next curve; a fraction within tolerance of 0 snaps to 0.
            if (ActiveTolerance.Tolerance.ParameterSpace.AreClose(1.0, tFactor))
            {
                if (curveSegmentIndexU + 1 < this._PolyCurvesV.Count)
                {
                    ++curveSegmentIndexU;
                    tFactor = 0.0;
                }
                else
                {
                    tFactor = 1.0;
                }
            }
            else if (ActiveTolerance.Tolerance.ParameterSpace.AreClose(0.0, tFactor))
            {
                tFactor = 0.0;
            }

            if (tFactor == 0.0)
            {
                // Exactly on a V curve, that curve is evaluated directly at the scaled dv.
                p = this._PolyCurvesV[curveSegmentIndexU].Position(dv);
            }
            else
            {
                int curveSegmentIndex0 = curveSegmentIndexU;
                int curveSegmentIndex1 = curveSegmentIndexU + 1;
                // At the last curve the pair shifts back by one so that index1 stays in range.
                if (curveSegmentIndexU == this._PolyCurvesV.Count - 1)
                {
                    curveSegmentIndex0 = curveSegmentIndexU - 1;
                    curveSegmentIndex1 = curveSegmentIndexU;
                }

                Point3d p0 = this._PolyCurvesV[curveSegmentIndex0].Position(dv);
                Point3d p1 = this._PolyCurvesV[curveSegmentIndex1].Position(dv);
                
                // TangentU is called with the original u and v because it does its own clamping
                // and scaling.
                var t = TangentU(u, v);
                // Moves from p0 along the U tangent by the fraction of the straight distance to
                // p1; with a distance of 10 and tFactor 0.3 the step is 3 units.
                p = p0 + t * (p0.Distance(p1) * tFactor);
            }
            return p;
        }
        /// <summary>
        /// Picks a U curve by the V segment index and evaluates its tangent at the scaled du,
        /// blending with the next U curve by the fractional part of dv.
        /// </summary>
        override public Vector3d TangentU(double u, double v)
        {
            double du = System.Math.Min(1.0, u);
            double dv = System.Math.Min(1.0, v);

            // clamp the u value to 1.0 if it is slightly greater than 1.0
            // because a value > 1.0 only causes mass confusion/ errors
            du = System.Math.Max(0.0, du);
            du = this.paramRange2d.URange.Interpolate(du);
            
            dv = System.Math.Max(0.0, dv);
            dv = this.paramRange2d.VRange.Interpolate(dv);

            int curveSegmentIndexU = GetSegmentIndexU(du);
            int curveSegmentIndexV = GetSegmentIndexV(dv);

            // Fraction of dv past its segment index, snapped below the same way as in Position.
            double tFactor = dv - curveSegmentIndexV;
            if (ActiveTolerance.Tolerance.ParameterSpace.AreClose(1.0, tFactor))
            {
                if (curveSegmentIndexV + 1 < this._PolyCurvesU.Count)
                {
                    ++curveSegmentIndexV;
                    tFactor = 0.0;
                }
                else
                {
                    tFactor = 1.0;
                }
            }
            else if (ActiveTolerance.Tolerance.ParameterSpace.AreClose(0.0, tFactor))
            {
                tFactor = 0.0;
            }

            Vector3d t = new Vector3d();

            if (tFactor == 0.0)
            {
                t = this._PolyCurvesU[curveSegmentIndexV].Tangent(du);
                Vector3d t0, t1;
                if (this._PolyCurvesU[curveSegmentIndexV].GetTangentsAtPoint(du, out t0, out t1))
                {
                    // At a join where the curve reports two tangents, their normalized sum
                    // replaces the single tangent.
                    t = Vector3d.Normalize(t0 + t1);
                }
            }
            else
            {
                int curveSegmentIndex0 = curveSegmentIndexV;
                int curveSegmentIndex1 = curveSegmentIndexV + 1;
                if (curveSegmentIndexV == this._PolyCurvesU.Count - 1)
                {
                    curveSegmentIndex0 = curveSegmentIndexV - 1;
                    curveSegmentIndex1 = curveSegmentIndexV;
                }

                Vector3d t0 = this._PolyCurvesU[curveSegmentIndex0].Tangent(du);
                Vector3d t1 = this._PolyCurvesU[curveSegmentIndex1].Tangent(du);
                Vector3d t00, t01;
                if (this._PolyCurvesU[curveSegmentIndex0].GetTangentsAtPoint(du, out t00, out t01))
                {
                    t0 = Vector3d.Normalize(t00 + t01);
                }
                Vector3d t10, t11;
                if (this._PolyCurvesU[curveSegmentIndex1].GetTangentsAtPoint(du, out t10, out t11))
                {
                    t1 = Vector3d.Normalize(t10 + t11);
                }
                // Linear blend of the two tangents, renormalized; tFactor 0.25 weights the first
                // three to one.
                t = Vector3d.Normalize(t0 * (1.0 - tFactor) + t1 * tFactor);
            }
            return t;
        }
        /// <summary>
        /// The counterpart of TangentU with the roles swapped: it picks V curves by the u index,
        /// evaluates their tangents at dv and blends them by the fractional part of du.
        /// </summary>
        override public Vector3d TangentV(double u, double v)
        {
            double du = System.Math.Min(1.0, u);
            double dv = System.Math.Min(1.0, v);

            // clamp the u value to 1.0 if it is slightly greater than 1.0
            // because a value > 1.0 only causes mass confusion/ errors
            du = System.Math.Max(0.0, du);
            du = this.paramRange2d.URange.Interpolate(du);

            dv = System.Math.Max(0.0, dv);
            dv = this.paramRange2d.VRange.Interpolate(dv);


            int curveSegmentIndexU = GetSegmentIndexU(du);
            int curveSegmentIndexV = GetSegmentIndexV(dv);

            double tFactor = du - curveSegmentIndexU;
            if (ActiveTolerance.Tolerance.ParameterSpace.AreClose(1.0, tFactor))
            {
                if (curveSegmentIndexU + 1 < this._PolyCurvesV.Count)
                {
                    ++curveSegmentIndexU;
                    tFactor = 0.0;
                }
                else
                {
                    tFactor = 1.0;
                }
            }
            else if (ActiveTolerance.Tolerance.ParameterSpace.AreClose(0.0, tFactor))
            {
                tFactor = 0.0;
            }

            Vector3d t = new Vector3d();

            if (tFactor == 0.0)
            {
                t = this._PolyCurvesV[curveSegmentIndexU].Tangent(dv);
                Vector3d t0, t1;
                if (this._PolyCurvesV[curveSegmentIndexU].GetTangentsAtPoint(dv, out t0, out t1))
                {
                    t = Vector3d.Normalize(t0 + t1);
                }
            }
            else
            {
                int curveSegmentIndex0 = curveSegmentIndexU;
                int curveSegmentIndex1 = curveSegmentIndexU + 1;
                if (curveSegmentIndexU == this._PolyCurvesV.Count - 1)
                {
                    curveSegmentIndex0 = curveSegmentIndexU - 1;
                    curveSegmentIndex1 = curveSegmentIndexU;
                }

                Vector3d t0 = this._PolyCurvesV[curveSegmentIndex0].Tangent(dv);
                Vector3d t1 = this._PolyCurvesV[curveSegmentIndex1].Tangent(dv);
                Vector3d t00, t01;
                if (this._PolyCurvesV[curveSegmentIndex0].GetTangentsAtPoint(dv, out t00, out t01))
                {
                    t0 = Vector3d.Normalize(t00 + t01);
                }
                Vector3d t10, t11;
                if (this._PolyCurvesV[curveSegmentIndex1].GetTangentsAtPoint(dv, out t10, out t11))
                {
                    t1 = Vector3d.Normalize(t10 + t11);
                }
                t = Vector3d.Normalize(t0 * (1.0 - tFactor) + t1 * tFactor);
            }
            return t;
        }
        override public Vector3d Normal(double u, double v)
        {
            // Cross product of the V and U tangents; the operand order sets the facing side, and
            // the result is not normalized.
            Vector3d n = TangentV(u, v) ^ TangentU(u, v);
            return n;
        }
        override public Surface Offset(double offsetDistance)
        {
            // No offset is defined for this surface, so callers get NotSupportedException instead
            // of a surface.
            throw new NotSupportedException("Offset is not supported for this surface type.");
        }

        /// <summary>
        /// Both curve sets take the same transform, so the U curves stay consistent with the V
        /// curves without being rebuilt.
        /// </summary>
        override public void Transform(Matrix3d m)
        {
            foreach (PolyCurve3d p in _PolyCurvesV)
            {
                p.Transform(m);
            }
            foreach (PolyCurve3d p in _PolyCurvesU)
            {
                p.Transform(m);
            }
        }

        public override Surface Copy()
        {
            // The copy is rebuilt from the current V curves, so its U curves are sampled again and
            // its range comes from InitSurface.
            return new UniformCurveSurface(_PolyCurvesV);
        }

        public Curve3d SweepPointU(double v, int numPoints)
        {
            // Samples u evenly from 0 to 1 at a fixed v; numPoints 3 gives u = 0, 0.5 and 1.
            double w = 1.0 / (numPoints - 1);
            List<Point3d> pl = new List<Point3d>();
            for (int i = 0; i < numPoints; ++i)
            {
                Point3d p = Position(i * w, v);
                pl.Add(p);
            }
            return new PolyCurve3d(pl);
        }

        public Curve3d SweepPointV(double u, int numPoints)
        {
            // The same even sampling as SweepPointU, here over v at a fixed u.
            double w = 1.0 / (numPoints - 1);
            List<Point3d> pl = new List<Point3d>();
            for (int i = 0; i < numPoints; ++i)
            {
                Point3d p = Position(u, i * w);
                pl.Add(p);
            }
            return new PolyCurve3d(pl);
        }
    }
}
