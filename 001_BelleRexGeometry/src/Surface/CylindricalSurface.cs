/*
 * Models a cylindrical patch by a base centre, two in-plane axes, start and sweep angles, height
 * and radius. The axis comes from the two in-plane axes. Surface parameter u turns the angle by
 * 180° per unit from StartAngle, and v runs 0..1 along the height. Changing SweepAngle rebuilds
 * the parameter range, because the u range depends only on the sweep. Position drives the tangent,
 * normal and chordal-plane helpers. The exterior flag decides which way normals and offsets point.
 */
using System;
using BelleRex.Geometry.Math;
using BelleRex.Geometry.Surface;

namespace BelleRex.Geometry.Surface
{
    [Serializable]
    public class CylindricalSurface : Surface
    {
        // center of the cylinder
        private Point3d _CenterBasePosition = Point3d.Origin;

        private Vector3d _XAxis = Vector3d.Xaxis;
        private Vector3d _YAxis = Vector3d.Yaxis;

        private Angle _StartAngle;
        private Angle _SweepAngle;

        private double _Height;
        private double _Radius;

        private bool _CylinderExterior = true;

        public Point3d CenterBasePosition
        {
            get { return _CenterBasePosition; }
            set { _CenterBasePosition = value; }
        }

        public Vector3d Xaxis
        {
            get { return _XAxis; }
            set { _XAxis = value; }
        }

        public Vector3d Yaxis
        {
            get { return _YAxis; }
            set { _YAxis = value; }
        }

        public Vector3d CylinderAxis
        {
            // Normalized result of X ^ Y. It is recomputed on every call, so it follows any change
            // made through the Xaxis/Yaxis setters.
            get { return Vector3d.Normalize(_XAxis ^ _YAxis); }
        }

        public Angle StartAngle
        {
            get { return _StartAngle; }
            set { _StartAngle = value; }
        }

        public Angle SweepAngle
        {
            get { return _SweepAngle; }
            set
            {
                _SweepAngle = value;
                SetDefaultParameterRange();
            }
        }

        public double Height
        {
            get { return _Height; }
            set { _Height = value; }
        }

        public double Radius
        {
            get { return _Radius; }
            set { _Radius = value; }
        }

        public bool CylinderExterior
        {
            get { return _CylinderExterior; }
            set { _CylinderExterior = value; }
        }

        protected CylindricalSurface() : base()
        {}

        public CylindricalSurface(
            Point3d position,
            Vector3d xAxis,
            Vector3d yAxis,
            Angle startAngle,
            Angle sweepAngle,
            double height,
            double radius,
            bool cylinderExterior)
            : base()
        {
            _CenterBasePosition = position;
            _XAxis = xAxis;
            _YAxis = yAxis;
            _StartAngle = startAngle;
            _SweepAngle = sweepAngle;
            _Height = height;
            _Radius = radius;
            _CylinderExterior = cylinderExterior;
            SetDefaultParameterRange();
        }

        /// <summary>
        /// Plane through the start edge (u=0 at the bottom and top) and the bottom of the end edge.
        /// A null result from From3Points becomes Plane.Undefined. For an exterior cylinder the
        /// normal is reversed.
        /// </summary>
        public Plane ComputeChordalPlane()
        {
            Point3d p1 = this.Position(0, 0);
            Point3d p2 = this.Position(0, 1);
            Point3d p3 = this.Position(paramRange2d.URange.End, 0);
            Plane p = Plane.From3Points(p1, p2, p3) ?? Plane.Undefined;
            if (_CylinderExterior)
                p.ReversePlaneNormal();
            return p;
        }

        /// <summary>
        /// Chord length across the sweep. Example: r=10, sweep 60° gives 2·10·sin30° = 10.
        /// </summary>
        public double ComputeSurfaceWidth()
        {
            //width = W = 2 * r * sin(ɑ/2).
            double width = 2 * _Radius * System.Math.Sin(_SweepAngle.InRadians / 2);
            return width;
        }

        /// <summary>
        /// Sagitta of the arc. Example: r=10, sweep 60° gives 10·(1−cos30°) ≈ 1.34.
        /// </summary>
        public double ComputeSurfaceDepth()
        {
            //depth = d = 2 * r * sin²(ɑ/4)
            double depth = _Radius * (1 - System.Math.Cos(_SweepAngle.InRadians / 2));
            return depth;
        }

        /// <summary>
        /// u spans 0..sweep/180 to match Position's 180°-per-unit mapping. For example, a 90° sweep
        /// gives u in 0..0.5. v spans 0..1.
        /// </summary>
        public override void SetDefaultParameterRange()
        {
            paramRange2d = new ParameterRange2d(0,
                                                _SweepAngle.InDegrees / 180,
                                                0,
                                                1);
        }

        /// <summary>
        /// Example: start 0°, u=0.5 gives angle 90°, so the point is centre + r·Yaxis + Height·v
        /// along the axis.
        /// </summary>
        public override Point3d Position(double u, double v)
        {
            Angle a = _StartAngle;
            a += Angle.Degrees180 * u;
            double rads = a.InRadians;
            double cos = System.Math.Cos(rads);
            double sin = System.Math.Sin(rads);
            double height = _Height * v;
            Vector3d axis = this.CylinderAxis;
            Point3d point = _CenterBasePosition +
                _Radius * (cos * _XAxis + sin * _YAxis) +
                (height * axis);
            return point;
        }

        /// <summary>
        /// Direction of increasing angle, taken as axis ^ radial vector at the bottom (v=0) and
        /// normalized; v is ignored since the tangent does not vary along the height.
        /// </summary>
        public override Vector3d TangentU(double u, double v)
        {
            Vector3d axis = this.CylinderAxis;
            Vector3d r = this.Position(u, 0) - _CenterBasePosition;

            Vector3d du = Vector3d.Normalize(axis ^ r);
            return du;
        }

        public override Vector3d TangentV(double u, double v)
        {
            Vector3d dv = this.CylinderAxis;
            return dv;
        }

        /// <summary>
        /// Radial unit vector at angle u, pointing outward for an exterior cylinder and inward
        /// otherwise.
        /// </summary>
        public override Vector3d Normal(double u, double v)
        {
            Vector3d n = this.Position(u, 0) - _CenterBasePosition;
            n.Normalize();
            if (!_CylinderExterior)
                n *= -1;
            return n;
        }

        /// <summary>
        /// Grows the radius along the normal side. Example: r=10, offset 2 gives r=12 when exterior
        /// and r=8 when interior.
        /// </summary>
        public override Surface Offset(double offsetDistance)
        {
            double r = _Radius;
            if (_CylinderExterior)
                r += offsetDistance;
            else
                r += -offsetDistance;
            CylindricalSurface copy = new CylindricalSurface(_CenterBasePosition,
                                                             _XAxis,
                                                             _YAxis,
                                                             _StartAngle,
                                                             _SweepAngle,
                                                             _Height,
                                                             r,
                                                             _CylinderExterior);
            return copy;
        }

        /// <summary>
        /// The scale is read from the transformed X axis before normalizing, and the same factor is
        /// applied to radius and height. That treats the matrix as uniformly scaling; the axes are
        /// then renormalized so Position does not scale twice.
        /// </summary>
        public override void Transform(Matrix3d m)
        {
            _XAxis = m * _XAxis;
            _YAxis = m * _YAxis;
            _CenterBasePosition = m * _CenterBasePosition;

            double scale = _XAxis.Length();
            _Radius *= scale;
            _Height *= scale;

            _XAxis.Normalize();
            _YAxis.Normalize();
        }

        /// <summary>
        /// Uses the protected constructor and copies paramRange2d directly instead of recomputing
        /// it, so a custom parameter range is kept.
        /// </summary>
        public override Surface Copy()
        {
            CylindricalSurface cs = new CylindricalSurface
            {
                _CenterBasePosition = this._CenterBasePosition,
                _XAxis = this._XAxis,
                _YAxis = this._YAxis,
                _StartAngle = this._StartAngle,
                _SweepAngle = this._SweepAngle,
                _Height = this._Height,
                _Radius = this._Radius,
                _CylinderExterior = this._CylinderExterior,
                paramRange2d = this.paramRange2d,
            };
            return cs;
        }

    }
}
