/*
 * Describes a surface made by carrying a profile curve along a sweep curve. For a u in 0..1 the
 * code blends the start and end orientations by quaternion slerp and evaluates the sweep curve at
 * the matching point of its parameter range. It then turns that frame so its local -Z follows the
 * sweep tangent and moves it to the curve point; v picks a point or tangent on the profile, which
 * the frame then maps. Position, Orientation, TangentV, Normal and SweepPoint each rebuild this
 * frame on their own. The two matrix fields are the state every evaluation reads; the quaternion
 * fields are read only when an older stream is deserialized.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelleRex.Geometry.Curve;
using BelleRex.Geometry.Math;

namespace BelleRex.Geometry.Surface
{
    [Serializable]
    public class SweepSurface : SweepSurfaceBase
    {
        /// <summary>
        /// Set only by the quaternion constructor and read only in OnDeserialized; the matrix
        /// constructor and the matrix setters leave them unchanged, so they need not match the
        /// matrices.
        /// </summary>
        Quaternion startOrientation;
        Quaternion endOrientation;

        // Note: I added these data members to fix a bug. To ensure compatibility
        // with any previously serialized versions of SweepSurface we will still serialize
        // the startOrientation and endOrientation fields.
        //
        // The assumption is that the quaternions "startOrientation" and "endOrientation"
        // don't change. Rather the orientation matrices will be updated as necessary. 
        [System.Runtime.Serialization.OptionalField(VersionAdded=2)] 
        private Matrix3d startOrientationMatrix;
        [System.Runtime.Serialization.OptionalField(VersionAdded=2)]
        private Matrix3d endOrientationMatrix;

        /// <summary>
        /// Reads and writes the matrix field, not the quaternion field; the setter builds the
        /// matrix from the quaternion without the OrthoNormalize step the matrix setter applies.
        /// </summary>
        [System.Obsolete("Do not use this. Use StartOrientationMatrix.")]
        public Quaternion StartOrientation 
        {
            get { return startOrientationMatrix.GetRotate(); }
            set { startOrientationMatrix = new Matrix3d(value); }
        }

        [System.Obsolete("Do not use this. Use EndOrientationMatrix.")]
        public Quaternion EndOrientation 
        {
            get { return endOrientationMatrix.GetRotate(); }
            set { endOrientationMatrix = new Matrix3d(value); }
        }

        override public Matrix3d StartOrientationMatrix 
        {
            get { return startOrientationMatrix; }
            set 
            {
                // A null value gives the identity; orthonormalizing afterwards leaves a pure
                // orthonormal frame for the later GetRotate calls.
                startOrientationMatrix = (value != null) ? new Matrix3d(value) : Matrix3d.Identity();
                startOrientationMatrix.OrthoNormalize(startOrientationMatrix);
            }
        }

        override public Matrix3d EndOrientationMatrix 
        {
            get { return endOrientationMatrix; }
            set 
            {
                endOrientationMatrix = (value != null) ? new Matrix3d(value) : Matrix3d.Identity();
                endOrientationMatrix.OrthoNormalize(endOrientationMatrix);
            }
        }

        /// <summary>
        /// Parameterless constructor used by Copy, which fills every field itself.
        /// </summary>
        protected SweepSurface()
            : base()
        {
        }

        [System.Obsolete("Do not use this any more! Use the constructor which takes orientation matrices instead.")]
        public SweepSurface(Curve3d profileCurve, Curve3d sweepCurve, Quaternion startOrientation, Quaternion endOrientation)
        {
            // The surface keeps the results of TrimCopy rather than the curves passed in.
            this._ProfileCurve = profileCurve.TrimCopy() as Curve3d;
            this._SweepCurve = sweepCurve.TrimCopy() as Curve3d;

            this.startOrientation = startOrientation;
            this.endOrientation = endOrientation;

            this.startOrientationMatrix = new Matrix3d(startOrientation);
            this.endOrientationMatrix = new Matrix3d(endOrientation);

            // The unit parameter square means u and v map linearly onto the sweep and profile
            // parameter ranges.
            SetDefaultParameterRange();
        }
            
        public SweepSurface(Curve3d profileCurve, Curve3d sweepCurve, Matrix3d startOrientationMat, Matrix3d endOrientationMat)
        {
            this._ProfileCurve = profileCurve.TrimCopy() as Curve3d;
            this._SweepCurve = sweepCurve.TrimCopy() as Curve3d;

            // Null matrices become the identity, and both are orthonormalized as in the property
            // setters; the quaternion fields stay at their default values.
            this.startOrientationMatrix = (startOrientationMat != null) ? new Matrix3d(startOrientationMat) : Matrix3d.Identity();
            this.endOrientationMatrix = (endOrientationMat != null) ? new Matrix3d(endOrientationMat) : Matrix3d.Identity();

            this.startOrientationMatrix.OrthoNormalize(this.startOrientationMatrix);
            this.endOrientationMatrix.OrthoNormalize(this.endOrientationMatrix);

            SetDefaultParameterRange();
        }

        [System.Runtime.Serialization.OnDeserialized]
        internal void OnDeserialized(System.Runtime.Serialization.StreamingContext context)
        {
            // Streams written before the matrix fields existed leave them null (OptionalField), so
            // the matrices are rebuilt from the stored quaternions; this path does not
            // orthonormalize them.
            if (this.startOrientationMatrix == null) {
                this.startOrientationMatrix = new Matrix3d(this.startOrientation);
            }

            if (this.endOrientationMatrix == null) {
                this.endOrientationMatrix = new Matrix3d(this.endOrientation);
            }
        }
                        
        /// <summary>
        /// Returns a polyline through the swept positions of a profile-space point p, sampled
        /// evenly in u; for example, numPoints 5 gives w = 0, 0.25, 0.5, 0.75 and 1.
        /// </summary>
        override public Curve3d SweepPoint(Point3d p, int numPoints)
        {
            // A floor of 3 keeps numPoints - 1 above zero for the division below and puts points
            // at both ends and the middle.
            numPoints = System.Math.Max(3, numPoints);
            Quaternion q = new Quaternion();
            Quaternion q0 = startOrientationMatrix.GetRotate();
            Quaternion q1 = endOrientationMatrix.GetRotate();
            List<Point3d> pl = new List<Point3d>(numPoints);
            for (int i = 0; i < numPoints; ++i)
            {
                double w = (double)i / (double)(numPoints - 1);
                q.Slerp(q0, q1, w);
                double t = _SweepCurve.ParameterRange.Interpolate(w);
                Point3d pt = _SweepCurve.Position(t);
                Matrix3d m = new Matrix3d(q);
                // The local Z axis of the blended orientation, which is aligned below.
                Vector3d Z = m * Vector3d.Zaxis;
                // Every sample, the ends included, is turned so the local -Z follows the path
                // tangent, as in Position and Orientation.
                Vector3d ptg = _SweepCurve.Tangent(t);
                Vector3d ptg1, ptg2;
                // When the curve reports two tangents at t, as at a join between segments, their
                // sum is used as the direction instead of the single tangent.
                if (_SweepCurve.GetTangentsAtPoint(t, out ptg1, out ptg2))
                {
                    ptg = ptg1 + ptg2;
                }
                // The rotation takes -Z onto the path tangent and is applied after the slerped
                // orientation, so the profile keeps its blended twist while facing along the path.
                m = Matrix3d.Rotate(-Z, ptg) * m;
                m.SetTranslate(new Vector3d(pt));
                pl.Add(m * p);
            }
            PolyCurve3d pc = new PolyCurve3d(pl);
            return pc;
        }



        /// <summary>
        /// Builds the same frame as Position and returns it with the sweep point as translation;
        /// the frame depends only on u, so v is not used.
        /// </summary>
        override public Matrix3d Orientation(double u, double v)
        {
            Quaternion q0 = startOrientationMatrix.GetRotate();
            Quaternion q1 = endOrientationMatrix.GetRotate();
            Quaternion q = new Quaternion();
            q.Slerp(q0, q1, u);
            double t = _SweepCurve.ParameterRange.Interpolate(u);
            Matrix3d m = new Matrix3d(q);
            
            Vector3d Z = m * Vector3d.Zaxis;
            Vector3d ptg = _SweepCurve.Tangent(t);
            Vector3d ptg1, ptg2;
            if (_SweepCurve.GetTangentsAtPoint(t, out ptg1, out ptg2))
            {
                ptg = Vector3d.Normalize(ptg1 + ptg2);
            }
            m = Matrix3d.Rotate(-Z, ptg) * m;
            Point3d p = _SweepCurve.Position(t);
            m.SetTranslate(new Vector3d(p));

            return m;
        }

        override public void SetDefaultParameterRange()
        {
            // Unit square for both directions; every evaluation method maps u and v into the
            // curves' own ranges.
            paramRange2d = new ParameterRange2d(0.0, 1.0, 0.0, 1.0);
        }

        /// <summary>
        /// Example: u = 0.5 evaluates the sweep curve at the middle of its range with an
        /// orientation halfway between start and end, and v = 0 places the start of the profile in
        /// that frame.
        /// </summary>
        override public Point3d Position(double u, double v)
        {
            Quaternion q0 = startOrientationMatrix.GetRotate();
            Quaternion q1 = endOrientationMatrix.GetRotate();
            Quaternion q = new Quaternion();
            q.Slerp(q0, q1, u);
            double tsweep = _SweepCurve.ParameterRange.Interpolate(u);
            Matrix3d m = new Matrix3d(q);

            Vector3d Z1 = m * Vector3d.Zaxis;
            Vector3d ptg1 = _SweepCurve.Tangent(tsweep);
            Vector3d ptg1a, ptg1b;
            if (_SweepCurve.GetTangentsAtPoint(tsweep, out ptg1a, out ptg1b))
            {
                ptg1 = Vector3d.Normalize(ptg1a + ptg1b);
            }
            m = Matrix3d.Rotate(-Z1, ptg1) * m;

            Point3d pp = _SweepCurve.Position(tsweep);
            m.SetTranslate(new Vector3d(pp));

            // v maps linearly into the profile range; for a range of 0..4, v = 0.25 gives 1.
            double tprof = _ProfileCurve.ParameterRange.Interpolate(v);
            Point3d pt = _ProfileCurve.Position(tprof);
            Point3d p = m * pt;

            return p;
        }

        /// <summary>
        /// Depends only on u: the sweep curve tangent at the matching parameter, or the normalized
        /// sum of both tangents at a join; v and the orientations play no part.
        /// </summary>
        override public Vector3d TangentU(double u, double v)
        {
            double tsweep = _SweepCurve.ParameterRange.Interpolate(u);

            Vector3d ptg1 = _SweepCurve.Tangent(tsweep);
            Vector3d ptg1a, ptg1b;
            if (_SweepCurve.GetTangentsAtPoint(tsweep, out ptg1a, out ptg1b))
            {
                ptg1 = Vector3d.Normalize(ptg1a + ptg1b);
            }
            return ptg1;
        }
        override public Vector3d TangentV(double u, double v)
        {
            Quaternion q0 = startOrientationMatrix.GetRotate();
            Quaternion q1 = endOrientationMatrix.GetRotate();
            Quaternion q = new Quaternion();
            q.Slerp(q0, q1, u);
            double tsweep = _SweepCurve.ParameterRange.Interpolate(u);
            Matrix3d m = new Matrix3d(q);

            Vector3d Z1 = m * Vector3d.Zaxis;
            Vector3d ptg1 = _SweepCurve.Tangent(tsweep);
            Vector3d ptg1a, ptg1b;
            if (_SweepCurve.GetTangentsAtPoint(tsweep, out ptg1a, out ptg1b))
            {
                ptg1 = Vector3d.Normalize(ptg1a + ptg1b);
            }
            m = Matrix3d.Rotate(-Z1, ptg1) * m;

            double tprof = _ProfileCurve.ParameterRange.Interpolate(v);
            // The profile tangent at v is carried into world space by the rotated frame, giving
            // the direction across the sweep.
            Vector3d tangent = m * _ProfileCurve.Tangent(tprof);

            return tangent;
        }

        override public Vector3d Normal(double u, double v)
        {
            Quaternion q0 = startOrientationMatrix.GetRotate();
            Quaternion q1 = endOrientationMatrix.GetRotate();
            Quaternion q = new Quaternion();
            q.Slerp(q0, q1, u);
            double tsweep = _SweepCurve.ParameterRange.Interpolate(u);
            Matrix3d m = new Matrix3d(q);

            Vector3d Z1 = m * Vector3d.Zaxis;
            Vector3d ptg1 = _SweepCurve.Tangent(tsweep);
            Vector3d ptg1a, ptg1b;
            if (_SweepCurve.GetTangentsAtPoint(tsweep, out ptg1a, out ptg1b))
            {
                ptg1 = Vector3d.Normalize(ptg1a + ptg1b);
            }
            m = Matrix3d.Rotate(-Z1, ptg1) * m;

            double tprof = _ProfileCurve.ParameterRange.Interpolate(v);
            Vector3d tangent = m * _ProfileCurve.Tangent(tprof);

            // Cross product (^) of the profile tangent and the sweep tangent; the operand order
            // sets which side the normal faces, and it is not normalized.
            Vector3d normal = tangent ^ ptg1;

            return normal;
        }

        override public Surface Offset(double offsetDistance)
        {
            // The profile is offset in the plane whose normal is the Z axis, with round corners on
            // both left and right turns.
            Vector3d planeNormal = Vector3d.Zaxis;

		    OffsetOptions options = new OffsetOptions();
            options.LeftTurnCornerGeometryType = OffsetOptions.CornerGeometryTypes.Round;
            options.RightTurnCornerGeometryType = OffsetOptions.CornerGeometryTypes.Round;
            options.SampleStepForArcs = 1.0;

            SweepSurface surface = null;

            List<Curve3d> curves = _ProfileCurve.Offset(offsetDistance, planeNormal, options);
            if (curves.Count > 0)
            {
                // The curves are sorted by ascending length, so the last one kept is the longest;
                // when the offset yields no curve the method returns null.
                var result = curves.OrderBy(c => c.Length()).ToList();
			
                var pc = result[result.Count - 1];
                // The new surface shares this surface's orientation matrices through the matrix
                // constructor and gets a copy of the sweep curve.
                surface = new SweepSurface(pc, this._SweepCurve.Copy() as Curve3d, this.startOrientationMatrix, this.endOrientationMatrix);
            }
            return surface;
        }

        /// <summary>
        /// The sweep curve takes the full transform. The orientation frames are premultiplied by m
        /// and then orthonormalized, which removes scale from them. The profile, which is given in
        /// the local frame, receives only the scale part of m; for a uniform scale of 2 the frames
        /// end up as rotations and the profile doubles in size.
        /// </summary>
        public override void Transform(Matrix3d m)
        {
            _SweepCurve.Transform(m); 

            Vector3d scale = m.GetScale();
            startOrientationMatrix = m * startOrientationMatrix;
            endOrientationMatrix = m * endOrientationMatrix;
            startOrientationMatrix.OrthoNormalize(startOrientationMatrix);
            endOrientationMatrix.OrthoNormalize(endOrientationMatrix);
            _ProfileCurve.Transform(Matrix3d.Scale(scale));
        }

        public override Surface Copy()
        {
            SweepSurface sp = new SweepSurface();
            sp._ProfileCurve = _ProfileCurve.Copy() as Curve3d;
            sp._SweepCurve = _SweepCurve.Copy() as Curve3d;
            // Assigning through the property setters puts the cloned matrices through the same
            // null check and orthonormalization as the constructor.
            sp.StartOrientationMatrix = StartOrientationMatrix.Clone() as Matrix3d;
            sp.EndOrientationMatrix = EndOrientationMatrix.Clone() as Matrix3d;
            sp.paramRange2d = paramRange2d;

            return sp;
        }
    }
}
