/*
 * Models a rational Bézier curve from weighted control points. Position and Direction evaluate the
 * curve exactly, using the weights and binomial coefficients. Length, distance, side tests,
 * inverse parameter lookup and stepping by distance instead go through a polyline sampled from the
 * curve. Control point edits and bounding box updates set a dirty flag, and the cached queries
 * call RecalculateIfDirty first; it rebuilds the binomials, the bounding box, the sampled polyline
 * and the curve parameter of each polyline vertex. CurveParameter and PolyParameter translate
 * between curve and polyline parameters. TrimCopy and RemoveTrimHistory turn the current parameter
 * range into new control points by de Casteljau subdivision.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelleRex.Geometry.Math;

namespace BelleRex.Geometry.Curve
{
    /// <summary>
    /// A control point position with its rational weight; equal weights at all points make the
    /// curve an ordinary polynomial Bézier curve.
    /// </summary>
    [Serializable]
    public class BezierControlPoint
    {
        public Point3d Position { get; set; }
        public double Weight { get; set; }

        public BezierControlPoint(BezierControlPoint controlPoint)
        {
            Position = controlPoint.Position;
            Weight = controlPoint.Weight;
        }

        /// <summary>
        /// Defaults the weight to 1, so curves built from positions alone are non-rational.
        /// </summary>
        public BezierControlPoint(Point3d position)
        {
            Position = position;
            Weight = 1;
        }

        public BezierControlPoint(Point3d position, double weight)
        {
            Position = position;
            Weight = weight;
        }
    }

    [Serializable]
    public class BezierCurve3d : Curve3d
    {
        /// <summary>
        /// Ordered control points; the first and last are the end points P1 and P2, and
        /// AddControlPoint keeps new points between them.
        /// </summary>
        private List<BezierControlPoint> _controlPoints;
        /// <summary>
        /// Binomial coefficients C(n, i), where n is the control point count minus one. Position
        /// and Direction take the degree from this list's count, so it must match _controlPoints.
        /// </summary>
        private List<double> _binomialList;
        /// <summary>
        /// Sampled polyline over the current parameter range, rebuilt by RecalculateIfDirty and
        /// used by the distance-based queries.
        /// </summary>
        private PolyCurve3d _internalPolyCurve;
        /// <summary>
        /// The curve parameter at each vertex of _internalPolyCurve.
        /// </summary>
        private List<double> _internalParams;
        /// <summary>
        /// Length of _internalPolyCurve; as a polyline through points on the curve, it is never
        /// longer than the curve itself.
        /// </summary>
        private double _internalLength;
        /// <summary>
        /// Set by edits to the control points and by trims; Position, Length and
        /// RecalculateIfDirty rebuild cached state only while it is set.
        /// </summary>
        private bool _dirty;

        public BezierCurve3d()
        {
            _controlPoints = new List<BezierControlPoint>();
            _binomialList = new List<double>();
            // Starting dirty makes the first query build the binomials and the sampled polyline.
            _dirty = true;
            
            SetDefaultParameterRange();
        }

        public BezierCurve3d(BezierCurve3d source) : this()
        {
            // Each control point is wrapped in a new BezierControlPoint, so setting a position on
            // one curve does not move the other. The cached polyline is not copied; this() left
            // the copy dirty, so it is rebuilt on first use.
            source._controlPoints.ForEach(cp => _controlPoints.Add(new BezierControlPoint(cp)));
            source._binomialList.ForEach(binomial => _binomialList.Add(binomial));

            paramRange = source.paramRange;
            paramRangeHistory.AddRange(source.paramRangeHistory);
        }

        public Point3d P1
        {
            get
            {
                // Undefined for an empty curve.
                return (_controlPoints.Count > 0) ? _controlPoints[0].Position : Point3d.Undefined;
            }
            set
            {
                if (_controlPoints.Count == 0)
                {
                    _controlPoints.Add(new BezierControlPoint(value));
                }
                else
                {
                    _controlPoints[0].Position = value;
                }
                _dirty = true;
            }
        }

        public Point3d P2
        {
            get
            {
                // Needs at least two control points, so a lone point counts only as P1.
                return (_controlPoints.Count > 1) ? _controlPoints[_controlPoints.Count - 1].Position : Point3d.Undefined;
            }
            set
            {
                // On an empty curve both ends are created at the value, so P1 equals P2 until P1
                // is set.
                if (_controlPoints.Count == 0)
                {
                    _controlPoints.Add(new BezierControlPoint(value));
                    _controlPoints.Add(new BezierControlPoint(value));
                }
                else if (_controlPoints.Count == 1)
                {
                    _controlPoints.Add(new BezierControlPoint(value));
                }
                else
                {
                    _controlPoints[_controlPoints.Count - 1].Position = value;
                }
                _dirty = true;
            }
        }

        public void ClearControlPoints()
        {
            int count = _controlPoints.Count;

            // Removing index 1, count - 2 times, deletes every interior point and keeps both ends;
            // with 5 points, i runs from 1 to 3 and three removals leave the first and last. Two
            // or fewer points are untouched.
            for (int i = 1; i < count - 1; i++)
            {
                _controlPoints.RemoveAt(1);
            }
            _dirty = true;
        }

        public List<BezierControlPoint> GetControlPoints()
        {
            // Returns the list itself, not a copy. Changes made through it reach this curve, but
            // cached queries only see them after something else sets _dirty.
            return _controlPoints;
        }

        public void AddControlPoint(Point3d position, double weight = 1)
        {
            // Once both ends exist, a new point goes before the last one so the end point stays
            // last; with 0 or 1 points, it is appended and becomes an end.
            if (_controlPoints.Count > 1)
            {
                _controlPoints.Insert(_controlPoints.Count - 1, new BezierControlPoint(position, weight));
            }
            else
            {
                _controlPoints.Add(new BezierControlPoint(position, weight));
            }
            _dirty = true;
        }

        public void RecalculateIfDirty()
        {
            if (!_dirty) return;
            // _dirty is cleared only after UpdateBoundingBox, which sets it again. Clearing it
            // before the sampling below also keeps the Position calls made while sampling from
            // re-entering this method.
            RecalcBinomials();
            UpdateBoundingBox();
            _dirty = false;

            //////////////////////////////////////////////////////////////////
            // Approximate this curve by storing its internal polycurve

            List<Point3d> pointList = new List<Point3d>();
            List<double> paramList = new List<double>();

            pointList.Add(Position(paramRange.Start));
            paramList.Add(paramRange.Start);
            pointList.Add(Position(paramRange.End));
            paramList.Add(paramRange.End);
            // iIndex marks the end of the interval being refined, here the range end at index 1;
            // GetCurve inserts samples before it. The chord tolerance is fixed at 0.01 here.
            int iIndex = 1;

            // we want spacing of .2 along the curve on the average, so we are starting
            // off half way.
            GetCurve(pointList, paramList, ref iIndex, paramRange.Start, paramRange.End, (paramRange.End - paramRange.Start) / 2.0, .01);
            _internalPolyCurve = new PolyCurve3d(pointList);
            _internalLength = _internalPolyCurve.Length();

            // The polycurve skips a point close to the previous kept one, so its parameter is
            // skipped too.
            _internalParams = new List<double>();
            Point3d kept = pointList[0];
            _internalParams.Add(paramList[0]);
            for (int i = 1; i < pointList.Count; i++)
            {
                if (!kept.AreClose(pointList[i]))
                {
                    kept = pointList[i];
                    _internalParams.Add(paramList[i]);
                }
            }
        }

        /// <summary>
        /// Multiplies value down to 1 as a double; 0 and negative inputs give 1.
        /// </summary>
        private double Factorial(int value)
        {
            double returnValue = 1;
            for (; value > 0; value--)
            {
                returnValue *= value;
            }
            return returnValue;
        }
        
        public void RecalcBinomials()
        {
            _binomialList.Clear();
            int n = _controlPoints.Count - 1;
            for (int i = 0; i < _controlPoints.Count; i++)
            {
                // C(n, i) = n! / (i! (n - i)!); four control points give n = 3 and coefficients 1,
                // 3, 3, 1. An empty list gives no coefficients.
                _binomialList.Add(Factorial(n) / (Factorial(i) * Factorial(n - i)));
            }
        }

        public override void SetDefaultParameterRange()
        {
            paramRange = new ParameterRange(0, 1);
        }

        public override void UpdateBoundingBox()
        {
            List<Point3d> pointList = new List<Point3d>(); 
            _controlPoints.ForEach(a => pointList.Add(a.Position));
            // The box encloses the control points, not sampled curve points.
            boundingBox = new BoundingBox3d(pointList);
            // Trims call this; the cached polycurve covers only the range at its last rebuild.
            _dirty = true;
        }

        public override Point3d Position(double u)
        {
            RecalculateIfDirty();

            // The degree comes from the binomial count; each term is C(n, i) (1 - u)^(n - i) u^i
            // w_i.
            int n = _binomialList.Count - 1;

            // special case for the first index
            double B = _binomialList[0] * System.Math.Pow(1 - u, n) * _controlPoints[0].Weight;
            double denom = B;
            Vector3d vumer = B * (_controlPoints[0].Position - Point3d.Origin);
            for (int i = 1; i < _binomialList.Count; i++)
            {
                B = _binomialList[i] * System.Math.Pow(1 - u, n - i) * System.Math.Pow(u, i) * _controlPoints[i].Weight;
                denom = denom + B;
                vumer += B * (_controlPoints[i].Position - Point3d.Origin);
            }
            // Dividing by the sum of the terms normalizes them. For three unit-weight points at u
            // = 0.5, the terms are 0.25, 0.5 and 0.25, giving 0.25 P0 + 0.5 P1 + 0.25 P2.
            vumer = vumer * 1.0 / denom;
            return new Point3d(vumer);
        }

        public override double Length()
        {
            RecalculateIfDirty();
            return _internalLength;
        }

        public override bool IsOpen()
        {
            // A curve missing either end counts as open.
            if (P1.IsUndefined() || P2.IsUndefined()) return true;
            return !P1.AreClose(P2);
        }

        public override bool IsClosed()
        {
            return !IsOpen();
        }

        public override bool IsPlanar()
        {
            // Three or fewer points always lie in one plane.
            if (_controlPoints.Count < 4) return true;
            Plane? tryPlane = null;
            // Finds the first k whose points k - 1 and k form a plane with point 0, skipping
            // collinear triples.
            for (int k = 2; k < _controlPoints.Count && tryPlane == null; k++)
            {
                tryPlane = Plane.From3Points(_controlPoints[0].Position, _controlPoints[k - 1].Position, _controlPoints[k].Position);
            }
            if (tryPlane != null)
            {
                for (int i = 1; i < _controlPoints.Count; i++)
                {
                    if (tryPlane.Value.PointOnSide(_controlPoints[i].Position) != PointOnPlaneSide.OnPlane) return false;
                }
                return true;
            }
            // No point pair forms a plane with the first point, so all points lie on one line.
            return true;
        }

        public override void Transform(Matrix3d m)
        {
            foreach(BezierControlPoint cp in _controlPoints)
            {
                // Only positions are transformed and the weights stay. UpdateBoundingBox marks the
                // cache dirty, so the sampled polyline follows the moved points.
                cp.Position = m * cp.Position;
            }
            RecalcBinomials();
            UpdateBoundingBox();
        }

        public override void RemoveTrimHistory()
        {
            // TrimCopy reads the current range, so it must run before the range is reset to 0..1.
            // Its control points trace the trimmed piece over the whole default range, and their
            // count is unchanged, so the binomials still fit.
            _controlPoints = ((BezierCurve3d)TrimCopy())._controlPoints;
            SetDefaultParameterRange();
            UpdateBoundingBox();
            this.paramRangeHistory.Clear();
        }

        public override void Reverse()
        {
            ParameterRange pr = paramRange;
            // The range is mirrored by u to 1 - u, so [0.2, 0.7] becomes [0.3, 0.8].
            paramRange.Start = 1.0 - pr.End;
            paramRange.End = 1.0 - pr.Start;
            for (int i = 0; i < paramRangeHistory.Count; i++)
            {
                pr = paramRangeHistory[i];
                paramRangeHistory[i] = new ParameterRange(1.0 - pr.End, 1.0 - pr.Start);
            }
            // Reversing the points makes parameter u trace the old curve at 1 - u. C(n, i) = C(n,
            // n - i) and each weight moves with its point, so the binomials need no rebuild.
            _controlPoints.Reverse();
            _dirty = true;
        }

        public override Curve Copy()
        {
            return new BezierCurve3d(this);
        }

        public override List<double> Approximate(double sampleStep)
        {
            double curveLength = Length();
            // Parameters are evenly spaced in u, not in arc length. With length 1.0 and step 0.3,
            // steps = floor(3.33) + 1 = 4, giving 5 parameters a quarter of the range apart, both
            // ends included.
            int steps = (int)System.Math.Floor(curveLength / System.Math.Abs(sampleStep)) + 1;
            double deltaSteps = (paramRange.Length() / steps);

            int listCount = steps + 1;
            List<double> curveParamList = new List<double>(listCount);
            for (int i = 0; i < listCount; i++)
            {
                curveParamList.Add(paramRange.Start + i * deltaSteps);
            }

            return curveParamList;
        }

        public override List<double> Approximate(double sampleStep, bool forceSamplingOnLines)
        {
            // The line flag has no effect for this curve.
            return this.Approximate(sampleStep);
        }

        public override List<double> ApproximateWithMaxDifference(double maxDifference)
        {
            List<Point3d> pointList = new List<Point3d>();
            List<double> paramList = new List<double>();

            pointList.Add(Position(paramRange.Start));
            paramList.Add(paramRange.Start);
            pointList.Add(Position(paramRange.End));
            paramList.Add(paramRange.End);
            int iIndex = 1;

            // we want spacing of .2 along the curve on the average, so we are starting
            // off half way.
            GetCurve(pointList, paramList, ref iIndex, paramRange.Start, paramRange.End, (paramRange.End - paramRange.Start) / 2.0, maxDifference);
            // Uses the same subdivision as the cached polyline, but with the caller's tolerance;
            // parameters come back in increasing order with both range ends.
            return paramList;
        }

        /// <summary>
        /// Maps a parameter of the internal polycurve to the curve parameter.
        /// </summary>
        private double CurveParameter(double polyParam)
        {
            if (_internalParams.Count < 2)
            {
                // With a single sampled parameter, every polyline parameter maps to it.
                return _internalParams[0];
            }
            // The integer part selects the polyline segment and the fraction interpolates between
            // its vertex parameters: 2.5, with parameters 0.25 and 0.5 at vertices 2 and 3, gives
            // 0.375. Clamping i makes values past either end extrapolate along the first or last
            // segment.
            int i = (int)System.Math.Floor(polyParam);
            i = System.Math.Max(0, System.Math.Min(i, _internalParams.Count - 2));
            return _internalParams[i] + (polyParam - i) * (_internalParams[i + 1] - _internalParams[i]);
        }

        /// <summary>
        /// Maps a curve parameter to the parameter of the internal polycurve.
        /// </summary>
        private double PolyParameter(double u)
        {
            int count = _internalParams.Count;
            for (int i = 0; i < count - 1; i++)
            {
                // Uses the first segment whose end parameter reaches u, or else the last segment,
                // which inverts CurveParameter; 0.375 maps back to 2.5 in that example.
                if (u <= _internalParams[i + 1] || i == count - 2)
                {
                    return i + (u - _internalParams[i]) / (_internalParams[i + 1] - _internalParams[i]);
                }
            }
            // Reached only when fewer than two parameters were sampled.
            return 0.0;
        }

        public override Vector3d Tangent(double u)
        {
            Vector3d vt = Direction(u);
            vt.Normalize();
            return vt;
        }

        public override Vector3d Normal(double u)
        {
            return Normal(u, Vector3d.Zaxis);
        }

        public override Vector3d Normal(double u, Vector3d zAxis)
        {
            // zAxis cross direction turns the direction a quarter turn counterclockwise about
            // zAxis, to the left of travel seen from the tip of zAxis.
            Vector3d v = zAxis ^ Direction(u);
            if (v.Length() > 0)
            {
                v.Normalize();
                return v;
            }

            //The normal cannot be defined since the direction is parallel to the z axis.
            return Vector3d.Undefined;
        }

        /// <summary>
        /// The first derivative of the rational curve: (N' - C W') / W with N the weighted sum of
        /// the control points and W the sum of the weights.
        /// </summary>
        public override Vector3d Direction(double u)
        {
            RecalculateIfDirty();

            int n = _binomialList.Count - 1;
            double denom = 0.0;
            double denomDeriv = 0.0;
            Vector3d vumer = new Vector3d(0, 0, 0);
            Vector3d vumerDeriv = new Vector3d(0, 0, 0);
            for (int i = 0; i <= n; i++)
            {
                double w = _binomialList[i] * _controlPoints[i].Weight;
                double B = w * System.Math.Pow(1 - u, n - i) * System.Math.Pow(u, i);
                double dB = 0.0;
                // The Bernstein derivative is split into two parts so that no power gets a
                // negative exponent. The first part is skipped for i = 0 and the second for i = n,
                // where Math.Pow(0, -1) at an end parameter would give infinity.
                if (i > 0)
                {
                    dB += w * i * System.Math.Pow(u, i - 1) * System.Math.Pow(1 - u, n - i);
                }
                if (i < n)
                {
                    dB -= w * (n - i) * System.Math.Pow(u, i) * System.Math.Pow(1 - u, n - i - 1);
                }
                Vector3d pv = _controlPoints[i].Position - Point3d.Origin;
                denom += B;
                denomDeriv += dB;
                vumer += B * pv;
                vumerDeriv += dB * pv;
            }
            return (vumerDeriv - (denomDeriv / denom) * vumer) * (1.0 / denom);
        }

        public override double Parameter(Point3d p)
        {
            RecalculateIfDirty();
            // The lookup runs on the sampled polyline, so the result is only as close as the
            // sampling; a NaN from the polyline is returned unchanged.
            double par = _internalPolyCurve.Parameter(p);
            if (double.IsNaN(par))
            {
                return par;
            }
            return CurveParameter(par);
        }

        public override Point3d MoveByDistance(double start, double distance)
        {
            RecalculateIfDirty();
            // Clamping keeps start inside the range before conversion; the returned point lies on
            // the sampled polyline, not exactly on the curve.
            start = paramRange.Clamp(start);
            return _internalPolyCurve.MoveByDistance(PolyParameter(start), distance);
        }

        public override CurveSide PointOnSide(Point3d p)
        {
            RecalculateIfDirty();
            // This and Distance both measure against the sampled polyline.
            return _internalPolyCurve.PointOnSide(p);
        }

        public override double Distance(Point3d p)
        {
            RecalculateIfDirty();
            return _internalPolyCurve.Distance(p);
        }

        /// <summary>
        /// Parameters of the sampled points where x, y or z turns, in that order per axis.
        /// </summary>
        public override double[] ExtremeValues()
        {
            RecalculateIfDirty();
            List<double> extremes = new List<double>();
            List<Point3d> pts = new List<Point3d>();
            // Only sampled vertices are tested, so a turn between two samples is reported at a
            // nearby sample, and the end points are never reported.
            _internalParams.ForEach(u => pts.Add(Position(u)));
            for (int axis = 0; axis < 3; axis++)
            {
                for (int k = 1; k < pts.Count - 1; k++)
                {
                    double d1 = Coordinate(pts[k], axis) - Coordinate(pts[k - 1], axis);
                    double d2 = Coordinate(pts[k + 1], axis) - Coordinate(pts[k], axis);
                    // A strict sign change marks a turn: x values 0, 2, 1 give d1 = 2 and d2 = -1,
                    // so vertex k is an extreme; a flat step with difference 0 is not. A parameter
                    // can appear once per axis.
                    if (d1 * d2 < 0.0)
                    {
                        extremes.Add(_internalParams[k]);
                    }
                }
            }
            return extremes.ToArray();
        }

        private static double Coordinate(Point3d p, int axis)
        {
            return axis == 0 ? p.X : (axis == 1 ? p.Y : p.Z);
        }

        /// <summary>
        /// The trimmed part as a new curve over 0 to 1: the homogeneous control points are split
        /// twice with de Casteljau's scheme.
        /// </summary>
        public override Curve TrimCopy()
        {
            int count = _controlPoints.Count;
            double[][] q = new double[count][];
            for (int i = 0; i < count; i++)
            {
                BezierControlPoint cp = _controlPoints[i];
                // Control points go to homogeneous form (w x, w y, w z, w), where subdivision is
                // linear.
                q[i] = new double[] { cp.Position.X * cp.Weight, cp.Position.Y * cp.Weight, cp.Position.Z * cp.Weight, cp.Weight };
            }

            double u0 = paramRange.Start;
            double u1 = paramRange.End;
            // Keep [0, u1], then of that keep [u0 / u1, 1].
            q = SplitHomogeneous(q, u1, true);
            // For the range [0.2, 0.5], the first split keeps [0, 0.5] rescaled to [0, 1], where
            // 0.2 falls at 0.4, so the second split keeps [0.4, 1]. The u1 check avoids dividing
            // by zero when the range ends at 0.
            q = SplitHomogeneous(q, u1 == 0.0 ? 0.0 : u0 / u1, false);

            BezierCurve3d curve = new BezierCurve3d();
            foreach (double[] h in q)
            {
                // Dividing by the weight returns to Cartesian positions. The new curve has the
                // default 0..1 range, no trim history and the same number of control points.
                curve._controlPoints.Add(new BezierControlPoint(new Point3d(h[0] / h[3], h[1] / h[3], h[2] / h[3]), h[3]));
            }
            return curve;
        }

        private static double[][] SplitHomogeneous(double[][] q, double t, bool keepFirst)
        {
            int count = q.Length;
            double[][] result = new double[count][];
            // Works on cloned rows, so the caller's array is left unchanged.
            double[][] work = q.Select(h => (double[])h.Clone()).ToArray();
            // Each level of the de Casteljau triangle has one fewer point. Its first point belongs
            // to the piece [0, t] and its last to [t, 1], so level L fills result[L] or
            // result[count - 1 - L].
            for (int level = 0; level < count; level++)
            {
                if (keepFirst)
                {
                    result[level] = (double[])work[0].Clone();
                }
                else
                {
                    result[count - 1 - level] = (double[])work[count - 1 - level].Clone();
                }
                for (int i = 0; i < count - 1 - level; i++)
                {
                    for (int c = 0; c < 4; c++)
                    {
                        // Updating in place works because, as i ascends, work[i + 1] still holds
                        // the previous level when work[i] is computed.
                        work[i][c] = (1 - t) * work[i][c] + t * work[i + 1][c];
                    }
                }
            }
            return result;
        }

        public override bool EqualsCurve(Curve curve)
        {
            bool eq = false;
            BezierCurve3d bezier = curve as BezierCurve3d;
            if (bezier != null && bezier._controlPoints.Count == _controlPoints.Count)
            {
                // Range ends and weights use the parameter-space tolerance and positions use
                // AreClose; trim history is not compared.
                eq = ActiveTolerance.Tolerance.ParameterSpace.AreClose(bezier.paramRange.Start, paramRange.Start) &&
                     ActiveTolerance.Tolerance.ParameterSpace.AreClose(bezier.paramRange.End, paramRange.End);
                for (int i = 0; i < _controlPoints.Count && eq; i++)
                {
                    eq = bezier._controlPoints[i].Position.AreClose(_controlPoints[i].Position) &&
                         ActiveTolerance.Tolerance.ParameterSpace.AreClose(bezier._controlPoints[i].Weight, _controlPoints[i].Weight);
                }
            }
            return eq;
        }

        public void GetCurve(List<Point3d> aPntCurve, List<double> aParams, ref int iIndex, double dStartParam, double dEndParam, double dParam, double dMaxError)
        {
            Point3d pointOnCurve = Position(dParam);
            Vector3d vec1 = pointOnCurve - aPntCurve[iIndex - 1];
            Vector3d vec2 = aPntCurve[iIndex] - aPntCurve[iIndex - 1];
            // |vec1| sin(angle) is the perpendicular distance of the new sample from the chord
            // between the neighbouring kept points.
            double dError = System.Math.Sin(vec1.Angle(vec2).InRadians) * (vec1.Length());

            // we all need to error right now via max segment length
            if (dError > dMaxError || dParam - dStartParam > 0.2 || dEndParam - dParam > 0.2)
            {
                // A sample is kept when it lies more than dMaxError off the chord or either half
                // interval spans more than 0.2 in parameter. Over a 0..1 range, the span rule
                // alone keeps 0.25, 0.5 and 0.75, while 0.125 is kept only by the error test.
                aPntCurve.Insert(iIndex, pointOnCurve);
                aParams.Insert(iIndex, dParam);

                // Inserting at iIndex puts the new point where the interval end was, and the left
                // half recurses with it as its end. Each call returns with iIndex on its
                // interval's end, so the increment moves to the original end for the right half,
                // keeping points and parameters in ascending order.
                GetCurve(aPntCurve, aParams, ref iIndex, dStartParam, dParam, dStartParam + (dParam - dStartParam) / 2.0, dMaxError);
                ++iIndex;
                GetCurve(aPntCurve, aParams, ref iIndex, dParam, dEndParam, dParam + (dEndParam - dParam) / 2.0, dMaxError);
            }
        }
    }
}
