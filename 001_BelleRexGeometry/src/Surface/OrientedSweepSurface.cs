/*
 * Builds a surface by carrying a profile curve through an ordered list of transform matrices
 * (frames). The translation of each frame is a vertex of a polyline sweep curve, which
 * UpdateSweepCurve rebuilds. Between two neighbouring frames, the rotation is slerped and the
 * scale is blended linearly. Orientation builds that blended frame for a normalized u, and
 * Position, TangentV and SweepPoint use it to place profile points. ExtendStart and ExtendEnd grow
 * the frame list by extrapolating its outermost segment. Any change to the frames needs a rebuild
 * of _SweepCurve so that segment i of the polyline still lies between frames i and i + 1.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelleRex.Geometry.Curve;
using BelleRex.Geometry.Math;
using System.Runtime.Serialization;

namespace BelleRex.Geometry.Surface
{
	/// <summary>
	/// Sweep surface implementation that clones an given 3d curve based on a set of orientation matrices
	/// </summary>
    [Serializable]
    public class OrientedSweepSurface : SweepSurfaceBase
	{
		/// <summary>
		/// Ordered frames along the sweep. Frame i applied to the origin is vertex i of
		/// _SweepCurve, and the blending code reads frames in pairs, so it needs at least two.
		/// </summary>
		private List<Matrix3d>					_OrientedSweepCurve;

        public List<Matrix3d>                   OrientedSweepCurve
        {
            get { return _OrientedSweepCurve; }
        }

        public override Matrix3d StartOrientationMatrix
        {
            get
            {
                // An empty list yields identity instead of throwing.
                if (_OrientedSweepCurve.Count > 0)
                    return _OrientedSweepCurve[0];
                else
                    return Matrix3d.Identity();
            }
            set 
            {
                // On an empty list this does nothing. Only the matrix is replaced; _SweepCurve
                // keeps its old vertex until UpdateSweepCurve runs.
                if (_OrientedSweepCurve.Count > 0)
                    _OrientedSweepCurve[0] = new Matrix3d(value);
            }
        }

        public override Matrix3d EndOrientationMatrix
        {
            get
            {
                if (_OrientedSweepCurve.Count > 0)
                    return _OrientedSweepCurve[_OrientedSweepCurve.Count-1];
                else
                    return Matrix3d.Identity();
            }
            set
            {
                if (_OrientedSweepCurve.Count > 0)
                    _OrientedSweepCurve[_OrientedSweepCurve.Count - 1] = new Matrix3d(value);
            }
        }

        protected OrientedSweepSurface()
        {
        }

        /// <summary>
        /// A new list is made, so inserts and removals by the Extend methods leave the caller's
        /// list untouched. UpdateSweepCurve must run before anything samples _SweepCurve.
        /// </summary>
        public OrientedSweepSurface(Curve3d profileCurve, List<Matrix3d> orientedSweepCurve)
        {
            // The profile is stored as a trimmed copy; Copy and Offset also go through this
            // constructor, so their profiles are trimmed too.
            _ProfileCurve = profileCurve.TrimCopy() as Curve3d;

            _OrientedSweepCurve = new List<Matrix3d>(orientedSweepCurve);
            UpdateSweepCurve();
            SetDefaultParameterRange();
        }

        public OrientedSweepSurface(SweepSurface sweepSurface)
        {
            // Resamples another sweep surface into frames: one frame per parameter that
            // Approximate returns, each taken from that surface's Orientation at v = 0.
            List<double> parameters = sweepSurface.SweepCurve.Approximate(1);

            _ProfileCurve = sweepSurface.ProfileCurve.Copy() as Curve3d;
            _OrientedSweepCurve = new List<Matrix3d>();

            foreach (double v in parameters)
            {
                // Normalize converts the curve parameter into the form that Orientation takes as
                // u.
                Matrix3d m = sweepSurface.Orientation(sweepSurface.SweepCurve.ParameterRange.Normalize(v), 0.0);
                _OrientedSweepCurve.Add(m);
            }

            this.UpdateSweepCurve();
            this.SetDefaultParameterRange();
        }

        /// <summary>
        /// Vertex i is frame i applied to the origin, so the polyline passes through each frame's
        /// translation. Transform repeats this loop inline.
        /// </summary>
        public void UpdateSweepCurve()
        {
            List<Point3d> points = new List<Point3d>();

            for (int i = 0; i < _OrientedSweepCurve.Count; i++)
            {
                Point3d p = new Point3d(0.0, 0.0, 0.0);
                p = _OrientedSweepCurve[i] * p;
                points.Add(p);
            }

            _SweepCurve = new PolyCurve3d(points);
        }

        [OnDeserialized()]
        internal void OnDeserialized(StreamingContext context)
        {
        }

        /// <summary>
        /// Does no blending, unlike SweepPoint: p is mapped once by each frame. The result is a
        /// polyline with one vertex per frame, the same layout as _SweepCurve, which TangentU
        /// relies on.
        /// </summary>
        public Curve3d SweepPointMax(Point3d p)
        {
            List < Point3d > sweepPoints = new List<Point3d>();

            for (int i = 0; i < _OrientedSweepCurve.Count; i++)
            {
                sweepPoints.Add(_OrientedSweepCurve[i] * p);
            }
            PolyCurve3d profileSweepCurve = new PolyCurve3d(sweepPoints);
            return profileSweepCurve;
        }

        /// <summary>
        /// Samples u evenly, places p with the blended frame at each sample, and returns the
        /// polyline through those points.
        /// </summary>
        public override Curve3d SweepPoint(Point3d p, int numPoints)
        {
            // At least three samples; t then runs evenly from 0 to 1, with both ends included.
            numPoints = System.Math.Max(3, numPoints);

            Quaternion qA = new Quaternion();
            
            List<Point3d> points = new List<Point3d>(numPoints);

            for (int i = 0; i < numPoints; i++)
            {
                double t      = (double)i / (double)(numPoints-1);

                double sweepU = _SweepCurve.ParameterRange.Interpolate(t);
                int segment = ((PolyCurve3d)_SweepCurve).GetSegmentIndex(sweepU);
                // sweepU minus the integer segment index is the position inside that segment and
                // serves as the blend weight. For example, sweepU 2.25 gives segment 2 and percent
                // 0.25, mixing frames 2 and 3 a quarter of the way along.
                double percent = (sweepU - segment);

                // Pins the final sample to the end of the last segment, so it uses exactly the
                // last frame's rotation and scale. This needs at least two frames.
                if (i == (numPoints-1))
                {
                    segment = _OrientedSweepCurve.Count - 2;
                    percent = 1.0;
                }

                Quaternion qA1  = _OrientedSweepCurve[segment].GetRotate();
                Quaternion qB1  = _OrientedSweepCurve[segment + 1].GetRotate();

                qA.Slerp(qA1, qB1, percent);

                Point3d  ptOnSweepCurve = _SweepCurve.Position(sweepU);

                Matrix3d m = new Matrix3d(qA);

                Matrix3d orientationMatrixA = new Matrix3d(_OrientedSweepCurve[segment]);
                Matrix3d orientationMatrixB = new Matrix3d(_OrientedSweepCurve[segment + 1]);

                orientationMatrixA.SetTranslate(0.0, 0.0, 0.0);
                orientationMatrixB.SetTranslate(0.0, 0.0, 0.0);

                // The transposed quaternion matrix is the inverse of the pure rotation.
                // Multiplying it onto a frame whose translation is cleared leaves the
                // non-rotational part, which GetScale reads.
                Matrix3d mInvQ1 = new Matrix3d(qA1);
                Matrix3d mInvQ2 = new Matrix3d(qB1);
                mInvQ1.Transpose();
                mInvQ2.Transpose();

                Matrix3d rA = mInvQ1 * orientationMatrixA;
                Matrix3d rB = mInvQ2 * orientationMatrixB;
                Vector3d scaleA = rA.GetScale();
                Vector3d scaleB = rB.GetScale();

                // Scale is blended linearly while rotation is slerped.
                Vector3d scale = scaleA * (1.0 - percent) + scaleB * percent;

                m.SetTranslate(new Vector3d(ptOnSweepCurve));
                // Multiplying the scale on the right means p is scaled first, then rotated, then
                // moved onto the sweep point.
                m *= Matrix3d.Scale(scale);

                points.Add(m * p);
            }
            PolyCurve3d sweepCurve = new PolyCurve3d(points);
            return sweepCurve;
        }

        /// <summary>
        /// Same frame blend as SweepPoint. GetSegmentIndex keeps u at the end on the last segment, so
        /// segment + 1 is at most the last frame.
        /// </summary>
        public override Matrix3d Orientation(double u, double v)
        {
            Quaternion qA = new Quaternion();

            // u is expected in 0..1 and is mapped onto the sweep curve's own range; v has no
            // effect on the frame.
            double sweepU = _SweepCurve.ParameterRange.Interpolate(u);

            int segment = ((PolyCurve3d)_SweepCurve).GetSegmentIndex(sweepU);
            Quaternion qA1 = _OrientedSweepCurve[segment].GetRotate();
            Quaternion qB1 = _OrientedSweepCurve[segment + 1].GetRotate();

            Matrix3d orientationMatrixA  = new Matrix3d(_OrientedSweepCurve[segment]);
            Matrix3d orientationMatrixB = new Matrix3d(_OrientedSweepCurve[segment+1]);

            orientationMatrixA.SetTranslate(0.0, 0.0, 0.0);
            orientationMatrixB.SetTranslate(0.0, 0.0, 0.0);

            Matrix3d mInvQ1 = new Matrix3d(qA1);
            Matrix3d mInvQ2 = new Matrix3d(qB1);
            mInvQ1.Transpose();
            mInvQ2.Transpose();

            Matrix3d rA = mInvQ1 * orientationMatrixA;
            Matrix3d rB = mInvQ2 * orientationMatrixB;

            double percent = (sweepU - segment);

            qA.Slerp(qA1, qB1, percent);

            Point3d ptOnSweepCurve = _SweepCurve.Position(sweepU);

            Matrix3d m = new Matrix3d(qA);
            Vector3d scaleA = rA.GetScale();
            Vector3d scaleB = rB.GetScale();
            Vector3d scale = scaleA * (1.0 - percent) + scaleB * percent;
            m.SetTranslate(new Vector3d(ptOnSweepCurve));
            m *= Matrix3d.Scale(scale);

            return m;
        }

        public override void SetDefaultParameterRange()
        {
            paramRange2d = new ParameterRange2d(0.0, 1.0, 0.0, 1.0);
        }

        public override Point3d Position(double u, double v)
        {
            // v is mapped from 0..1 into the profile's own range. The profile is read in
            // frame-local coordinates, and Orientation carries it to its place on the sweep.
            double profileV = _ProfileCurve.ParameterRange.Interpolate(v);
            Point3d pt = _ProfileCurve.Position(profileV);
            Point3d rp = Orientation(u, v) * pt;

            return rp;
        }

        public override Vector3d TangentU(double u, double v)
        {
            // The plain tangent of the sweep polyline is the fallback.
            double sweepU = _SweepCurve.ParameterRange.Interpolate(u);
            Vector3d tU = _SweepCurve.Tangent(sweepU);

            Vector3d tA, tB;

            double profileV = _ProfileCurve.ParameterRange.Interpolate(v);
            // Sweeps this profile point through every frame. When GetTangentsAtPoint returns true
            // at sweepU, the normalized sum of its two tangents replaces the fallback, so the
            // direction follows this point's own path.
            Curve3d profileSweepCurve = this.SweepPointMax(_ProfileCurve.Position(profileV));
            if (profileSweepCurve.GetTangentsAtPoint(sweepU, out tA, out tB))
                tU = Vector3d.Normalize(tA + tB);

            return tU;
        }

        public override Vector3d TangentV(double u, double v)
        {
            double profileV = _ProfileCurve.ParameterRange.Interpolate(v);
            // The profile tangent passes through the whole blended frame, so the frame's scale
            // also changes its length.
            Vector3d tV = Orientation(u, v) * _ProfileCurve.Tangent(profileV);

            return tV;
        }

        public override Vector3d Normal(double u, double v)
        {
            // Cross product taken in v-then-u order; the result is not normalized.
            Vector3d n = TangentV(u, v) ^ TangentU(u, v);

            return n;
        }

        /// <summary>
        /// Offsets only the profile, in the plane whose normal is Zaxis, with round corners on both
        /// turn directions, then reuses the frames unchanged.
        /// </summary>
        public override Surface Offset(double offsetDistance)
        {
            OffsetOptions offsetOptions = new OffsetOptions();
            offsetOptions.LeftTurnCornerGeometryType = OffsetOptions.CornerGeometryTypes.Round;
            offsetOptions.RightTurnCornerGeometryType = OffsetOptions.CornerGeometryTypes.Round;
            offsetOptions.SampleStepForArcs = 1.0;

            OrientedSweepSurface profileOffsetSurface = null;
            List<Curve3d> offsetProfileCurves = _ProfileCurve.Offset(offsetDistance, Vector3d.Zaxis, offsetOptions);
            if (offsetProfileCurves.Count > 0)
            {
                // If offsetting yields several curves, the longest is kept; if it yields none,
                // null is returned.
                var sortedProfileCurves = offsetProfileCurves.OrderBy(c => c.Length());                
                Curve3d offsetCurve = sortedProfileCurves.Last();
                // The new surface gets the default 0..1 parameter range, not this surface's range.
                profileOffsetSurface = new OrientedSweepSurface(offsetCurve, new List<Matrix3d>(_OrientedSweepCurve));
            }

            return profileOffsetSurface;
        }

        /// <summary>
        /// Moves the scale of m out of the frames and into the profile. Each frame F becomes
        /// m·F·Scale(1/s), and the profile is scaled by s. With a uniform scale of 2, a frame
        /// becomes m·F·Scale(0.5) and the profile doubles, so at each frame a profile point still
        /// lands at m·F·p. A zero scale component makes the inverse factor infinite.
        /// </summary>
        public override void Transform(Matrix3d m)
        {
            List<Point3d> points = new List<Point3d>();
            Vector3d      scale = m.GetScale();

            for (int i = 0; i < _OrientedSweepCurve.Count; i++)
            {
                _OrientedSweepCurve[i] = m * _OrientedSweepCurve[i] * Matrix3d.Scale(1.0 / scale.X,1.0/ scale.Y,1.0/ scale.Z);

                Point3d p = new Point3d(0.0, 0.0, 0.0);
                p = _OrientedSweepCurve[i] * p;
                points.Add(p);
            }

            _ProfileCurve.Transform(Matrix3d.Scale(scale));
            
            // Rebuilt here instead of through UpdateSweepCurve, from the same transformed frame
            // origins.
            _SweepCurve = new PolyCurve3d(points);
        }


        public override Surface Copy()
        {
            // The constructor resets the parameter range to the default, so the range is copied
            // afterwards.
            OrientedSweepSurface cs = new OrientedSweepSurface(_ProfileCurve.Copy() as Curve3d, new List<Matrix3d>(_OrientedSweepCurve));
            cs.paramRange2d = paramRange2d;
            return cs;
        }

        /// <summary>
        /// Extrapolates frames before the first one until the added length reaches
        /// distanceToExtend. Each step repeats the first segment's length and the turn between the
        /// first two frames, inserting the new frame at index 0. With two or fewer frames nothing
        /// is added. Example: with 10-unit steps and distanceToExtend 25, two full steps give 20;
        /// the third would reach 30, so it is cut to 5 units (percentDst 0.5).
        /// </summary>
        public void ExtendStart(double distanceToExtend, double minPartDistance)
        {
            // A part is never required to be longer than the whole extension.
            minPartDistance = System.Math.Min(distanceToExtend, minPartDistance);

            if (_OrientedSweepCurve.Count > 2)
            {
                double finalDistance = 0.0;
                int    extendCount   = 0;
                while((finalDistance < distanceToExtend) && (_OrientedSweepCurve.Count > 2))
                {
                     Matrix3d atBase = _OrientedSweepCurve[0];
                     Matrix3d atB    = _OrientedSweepCurve[1];

                    Point3d ptAtBase = atBase * Point3d.Origin;
                    Point3d ptAtB    = atB * Point3d.Origin;

                    Vector3d  vAB = ptAtBase - ptAtB;
                    double distAB = vAB.Length();

                    // Frames less than 0.1 apart give no usable direction, so the second frame is
                    // dropped without counting a step.
                    if (distAB < 0.1)
                    {
                        _OrientedSweepCurve.RemoveAt(1);
                        continue;

                    }
                    // Once a frame has been added, a step shorter than minPartDistance removes the
                    // frame now at index 1, which was the former first frame. The newest segment
                    // then merges with the one behind it, and the next pass measures the longer
                    // span. The distance already added stays counted.
                    if ((extendCount > 0) && (distAB < minPartDistance))
                    {
                        _OrientedSweepCurve.RemoveAt(1);
                        extendCount--;
                        continue;
                    }

                    finalDistance += distAB;
                    // Builds a rotation from the z and x axes of the second and first frames.
                    // Applying it to the outward vector and to the first frame makes the new step
                    // follow the turn between them.
                    Matrix3d interpolateRotate = Matrix3d.Rotate(atB * Vector3d.Zaxis, atBase * Vector3d.Zaxis, atB * Vector3d.Xaxis, atBase * Vector3d.Xaxis);
                    Point3d ptC = ptAtBase + interpolateRotate * vAB;
                    Matrix3d atC = interpolateRotate * atBase;

                    // Overshoot: the last step is shortened to the remaining distance, and its
                    // rotation is slerped from the first frame by the same fraction.
                    if (finalDistance > distanceToExtend)
                    {
                        double prevDistance = finalDistance - distAB;
                        double dstToFinalLocation = distanceToExtend - prevDistance;

                        double percentDst = dstToFinalLocation / distAB;

                        ptC = ptAtBase + interpolateRotate * vAB * percentDst;

                        Quaternion qA = atBase.GetRotate();
                        qA.Slerp(atBase.GetRotate(), atC.GetRotate(), percentDst);
                        atC.SetRotate(qA);
                    }

                    atC.SetTranslate(ptC.X, ptC.Y, ptC.Z);
                    // The new frame becomes index 0, so the next pass extrapolates from it.
                    _OrientedSweepCurve.Insert(0, atC);
                    extendCount++;
                }
            }
            this.UpdateSweepCurve();
        }

        /// <summary>
        /// Mirror of ExtendStart at the last frame. The second-to-last frame is the neighbour that
        /// gets dropped or merged, and new frames are appended. The loop condition alone guards the
        /// case of two or fewer frames.
        /// </summary>
        public void ExtendEnd(double distanceToExtend, double minPartDistance)
        {
            minPartDistance = System.Math.Min(distanceToExtend, minPartDistance);

            double finalDistance = 0.0;
            int extendCount = 0;
            while ((finalDistance < distanceToExtend) && (_OrientedSweepCurve.Count > 2))
            {
                 Matrix3d atBase = _OrientedSweepCurve[_OrientedSweepCurve.Count - 1];
                 Matrix3d atB    = _OrientedSweepCurve[_OrientedSweepCurve.Count - 2];

                Point3d ptAtBase = atBase * Point3d.Origin;
                Point3d ptAtB = atB * Point3d.Origin;

                Vector3d vAB = ptAtBase - ptAtB;
                double distAB = vAB.Length();

                // The end uses the same threshold of 0.1 as the start.
                if (distAB < 0.1)
                {
                    _OrientedSweepCurve.RemoveAt(_OrientedSweepCurve.Count - 2);
                    continue;

                }
                if ((extendCount > 0) && (distAB < minPartDistance))
                {
                    // Removes the former last frame, which now sits just before the appended one.
                    _OrientedSweepCurve.RemoveAt(_OrientedSweepCurve.Count - 2);
                    extendCount--;
                    continue;
                }
                
                finalDistance += distAB;
                Matrix3d interpolateRotate = Matrix3d.Rotate(atB * Vector3d.Zaxis, atBase * Vector3d.Zaxis, atB * Vector3d.Xaxis, atBase * Vector3d.Xaxis);
                Point3d ptC = ptAtBase + interpolateRotate * vAB;
                Matrix3d atC = interpolateRotate * atBase;

                if (finalDistance > distanceToExtend)
                {
                    double prevDistance    = finalDistance - distAB;
                    double dstToFinalLocation = distanceToExtend - prevDistance;

                    double percentDst = dstToFinalLocation / distAB;

                    ptC = ptAtBase + interpolateRotate * vAB * percentDst;

                    Quaternion qA = atBase.GetRotate();
                    qA.Slerp(atBase.GetRotate(), atC.GetRotate(), percentDst);
                    atC.SetRotate(qA);
                }

                atC.SetTranslate(ptC.X, ptC.Y, ptC.Z);
                _OrientedSweepCurve.Add(atC);
                extendCount++;
            }
            this.UpdateSweepCurve();
        }

        public void ExtendBoth(double distanceToExtend)
        {
            // Uses a default minimum part length of 10 units, which each call clamps to
            // distanceToExtend.
            ExtendBoth(distanceToExtend, 10.0);
        }

        public void ExtendBoth(double distanceToExtend, double minPartDistance)
        {
            ExtendStart(distanceToExtend, minPartDistance);
            ExtendEnd(distanceToExtend, minPartDistance);
        }

        public void ExtendStart(double distanceToExtend)
        {
            // The minimum part length is the mean segment length of the sweep polyline; for
            // example, length 100 with 4 segments gives 25.
            ExtendStart(distanceToExtend, this.SweepCurve.Length() / (_SweepCurve as PolyCurve3d).AllCurveSegments.Count);
        }

        public void ExtendEnd(double distanceToExtend)
        {
            ExtendEnd(distanceToExtend, this.SweepCurve.Length() / (_SweepCurve as PolyCurve3d).AllCurveSegments.Count);
        }
    }
}
