using System.Collections.Generic;
using BelleRex.Geometry.Math;
namespace BelleRex.Geometry.Curve
{
    /// <summary>
    /// Implementation of planar arcs defined by start point, end
    /// point and one additional point of the arc. The arc is always planar but it
    /// may have a non-zero elevation (Z).
    /// </summary>
    [System.Serializable]
    public class Arc2d : Curve2d
    {
        private Point3d _P1;
        private Point3d _P2;
        private Point3d _CenterPoint;
        private double _Radius;
        private bool _Clockwise;
        private Angle _SweepAngle;
        /// <summary>
        /// Start point of the arc.
        /// This will set the first point of the arc to the specified value.
        /// The specified point will be projected onto the arc.
        /// </summary>
        public Point3d P1
        {
            get { return _P1; }
            set 
            {
                // An undefined point is ignored, and the current start stays as it is.
                if (value.IsUndefined())
                {
                    return;
                }

                // The given point is projected radially onto the circle. A point at the centre has
                // no direction to project along.
                _P1 = _CenterPoint + Vector3d.Normalize(value - _CenterPoint) * _Radius;
                _SweepAngle = CalculateArcSweepAngle(_P1, _P2, _CenterPoint);
                UpdateBoundingBox();
            }
        }
        /// <summary>
        /// End point of the arc
        /// This will set the second point of the arc to the specified value.
        /// The specified point will be projected onto the arc.
        /// </summary>
        public Point3d P2
        {
            get { return _P2; }
            set 
            {
                if (value.IsUndefined())
                {
                    return;
                }

                _P2 = _CenterPoint + Vector3d.Normalize(value - _CenterPoint) * _Radius;
                _SweepAngle = CalculateArcSweepAngle(_P1, _P2, _CenterPoint);
                UpdateBoundingBox();
            }
        }
        /// <summary>
        /// Center point of the arc.
        /// </summary>
        public Point3d CenterPoint
        {
            get { return _CenterPoint; }
        }
        /// <summary>
        /// Radius of the arc.
        /// </summary>
        public double Radius
        {
            get { return _Radius; }
            set 
            {
                _Radius = value;
                // Changing the radius scales both ends radially about the fixed centre. The sweep
                // angle stays the same.
                _P1 = _CenterPoint + Vector3d.Normalize(_P1 - _CenterPoint) * _Radius;
                _P2 = _CenterPoint + Vector3d.Normalize(_P2 - _CenterPoint) * _Radius;
                UpdateBoundingBox();
            }
        }
        /// <summary>
        /// The arc sweep angle
        /// </summary>
        public Angle SweepAngle
        {
            get { return _SweepAngle; }
            set 
            {
                // The sweep is clamped to [0, 360] degrees. The end point is then moved to the end
                // of the whole sweep, while the start and centre stay fixed.
                _SweepAngle = (value > Angle.Degrees360) ? Angle.Degrees360 : ((value < Angle.Degrees0) ? Angle.Degrees0 : value);
                _P2 = Position(1.0);
                UpdateBoundingBox();
            }
        }
        /// <summary>
        /// Determines if the arc is clockwise
        /// </summary>
        public bool Clockwise
        {
            get { return _Clockwise; }
            set { _Clockwise = value; }
        }
        /// <summary>
        /// Default constructor
        /// </summary>
        protected Arc2d()
            : base()
        {
        }
        /// <summary>
        /// Constructs a Arc2d object with a
        /// start point, end points and sweep angle.
        /// </summary>
        /// <param name="p1">Start point</param>
        /// <param name="p2">End point</param>
        /// <param name="sweepAngle">Sweep angle</param>
        /// <param name="clockwise">Clockwise or counter-clockwise direction (true = clockwise).</param>
        public Arc2d(Point3d p1, Point3d p2, Angle sweepAngle, bool clockwise)
            : this(p1, p2, ArcBulge(sweepAngle), clockwise)
        {
        }
        /// <summary>
        /// Construct a Arc2d object with a
        /// start point, end point, bulge and clock wise or counter-clock wise.
        /// </summary>
        /// <param name="p1">Start point.</param>
        /// <param name="p2">End point.</param>
        /// <param name="bulge">Bulge.</param>
        /// <param name="clockwise">Determines whether arc will be clockwise (counter clockwise otherwise).</param>
        /// <remarks>
        /// The bulge of a segment is the tangent of one fourth the theta angle of the represented arc: Bulge = Tan( Theta / 4 )
        /// A negative bulge inverts the direction of the arc.
        /// </remarks>
        public Arc2d(Point3d p1, Point3d p2, double bulge, bool clockwise)
            : base()
        {
            _P1 = p1;
            _P2 = p2;

            // Negative bulge => direction changes
            if (bulge < 0)
            {
                // A negative bulge means the opposite direction. The bulge is made positive so the
                // later formulas only ever see |bulge|.
                clockwise = !clockwise;
                bulge = -bulge;
            }

            _Clockwise = clockwise;

            // Calculate radius and center and then angle
            CalculateCenterAndRadius(p1, p2, bulge, clockwise);
            // This needs _Clockwise and _CenterPoint, so it must run after both are set.
            _SweepAngle = CalculateArcSweepAngle(_P1, _P2, _CenterPoint);
            SetDefaultParameterRange();
            UpdateBoundingBox();
        }
        /// <summary>
        /// Construct a Arc2d object with a
        /// start point, start tangent, radius and sweep angle.
        /// </summary>
        /// <param name="p1">Arc start point.</param>
        /// <param name="startTangent">Tangent at start point.</param>
        /// <param name="radius">Arc radius.</param>
        /// <param name="sweepAngle">Angle.</param>
        /// <param name="clockwise">Clockwise or counter-clockwise direction (true = clockwise).</param>
        public Arc2d(Point3d p1, Vector3d startTangent, double radius, Angle sweepAngle, bool clockwise)
        {
            startTangent.Normalize();
            // The centre lies a radius away, on the inner side of the tangent: to its right when
            // clockwise, to its left otherwise.
            Vector3d u0 = clockwise ? Vector3d.MakeOrthogonalCWXY(startTangent) : Vector3d.MakeOrthogonalCCWXY(startTangent);
            Vector3d u1 = -u0;
            Vector3d u2 = Matrix3d.RotateZ(clockwise ? -sweepAngle : sweepAngle) * u1;

            // u0 + u2 is the centre-to-end offset added to the centre offset, so the end point is
            // the centre plus radius times u2.
            Point3d endPoint = p1 + radius * (u0 + u2);

            _P1 = p1;
            _P2 = endPoint;
            _Clockwise = clockwise;
            _Radius = radius;
            _CenterPoint = p1 + radius * u0;
            _SweepAngle = sweepAngle;

            SetDefaultParameterRange();
            UpdateBoundingBox();
        }
        /// <summary>
        /// Constuctor for arc with a
        /// start point, end point, center point and direction.
        /// </summary>
        /// <param name="p1">Start point.</param>
        /// <param name="p2">End point.</param>
        /// <param name="centerPoint">Center point.</param>
        /// <param name="clockwise">Determines whether arc will be clockwise (counter clockwise otherwise).</param>
        public Arc2d(Point3d p1, Point3d p2, Point3d centerPoint, bool clockwise)
            : base()
        {
            _P1 = p1;
            _P2 = p2;
            _CenterPoint = centerPoint;
            _Clockwise = clockwise;

            // The radius comes from p1 alone, so a p2 at a different distance from the centre does
            // not change the circle.
            _Radius = p1.DistanceXY(centerPoint);
            _SweepAngle = CalculateArcSweepAngle(_P1, _P2, _CenterPoint);

            SetDefaultParameterRange();
            // p2 only fixes the end angle. It is replaced by the point at the full sweep on the
            // radius given by p1, which keeps both ends on one circle.
            _P2 = GetEndPoint();
            UpdateBoundingBox();
        }
        /// <summary>
        /// Construct an Arc2d object from two angles using start and end points.
        /// </summary>
        /// <param name="angle1">Start angle.</param>
        /// <param name="angle2">End angle.</param>
        /// <param name="centerPoint">Center point.</param>
        /// <param name="radius">Radius.</param>
        /// <param name="clockwise">Determines whether arc will be clockwise (counter clockwise otherwise).</param>
        public Arc2d(Angle angle1, Angle angle2, Point3d centerPoint, double radius, bool clockwise)
        {
            Vector3d v1 = new Vector3d(angle1);
            Vector3d v2 = new Vector3d(angle2);

            _Radius = radius;
            _CenterPoint = centerPoint;
            _P1 = centerPoint + radius * v1;
            // Both ends take the centre's Z, so this arc has a flat elevation.
            _P1.Z = centerPoint.Z;
            _P2 = centerPoint + radius * v2;
            _P2.Z = centerPoint.Z;

            _Clockwise = clockwise;
            _SweepAngle = CalculateArcSweepAngle(_P1, _P2, _CenterPoint);

            SetDefaultParameterRange();
            UpdateBoundingBox();
        }
        /// <summary>
        /// Construct an Arc2d object with a
        /// start point, angle, center and direction (clockwise or counter-clockwise).
        /// </summary>
        /// <param name="p1">Start point.</param>
        /// <param name="sweepAngle">Angle.</param>
        /// <param name="centerPoint">Center point.</param>
        /// <param name="clockwise">Determines whether arc will be clockwise (counter clockwise otherwise).</param>
        public Arc2d(Point3d p1, Angle sweepAngle, Point3d centerPoint, bool clockwise)
        {
            _Radius = p1.DistanceXY(centerPoint);
            _CenterPoint = centerPoint;
            _P1 = p1;
            _Clockwise = clockwise;

            Vector3d center = Point3d.Origin - centerPoint;
            Angle alpha = clockwise ? -sweepAngle : sweepAngle;
            // M = T(-C) x Rz(a) x T(C)
            Matrix3d m = Matrix3d.Translate(-center) * Matrix3d.RotateZ(alpha) * Matrix3d.Translate(center);
            _P2 = m * p1;

            _SweepAngle = sweepAngle;

            SetDefaultParameterRange();
            UpdateBoundingBox();
        }
        /// <summary>
        /// Construct an Arc2d object with
        /// a center point and a radius.
        /// </summary>
        /// <param name="centerPoint">Center point.</param>
        /// <param name="radius">Radius.</param>
        public Arc2d(Point3d centerPoint, double radius)
            : base()
        {
            _Radius = radius;
            _CenterPoint = centerPoint;
            _P1 = centerPoint + Vector3d.Xaxis * radius;
            _P2 = centerPoint + Vector3d.Xaxis * radius;
            _Clockwise = true;
            // Setting the sweep through the property also runs GetEndPoint, which gives a full
            // circle starting on the +X side.
            SweepAngle = Angle.Degrees360;

            SetDefaultParameterRange();
            UpdateBoundingBox();
        }
        #region Support methods
        /// <summary>
        /// Calculates the center point and radius of the arc given the 
        /// start and end points and the arc bulge.
        /// </summary>
        /// <param name="sp">Start point.</param>
        /// <param name="ep">End point.</param>
        /// <param name="bulge">Bulge factor.</param>
        /// <param name="clockwise">Clockwise (false for counter clock-wise) direction.</param>
        private void CalculateCenterAndRadius(Point3d sp, Point3d ep, double bulge, bool clockwise)
        {
            Angle arcSweepAngle = ArcSweepAngle(System.Math.Abs(bulge));
            Vector3d chord = ep - sp;
            chord.ProjectOntoXY();
            double chordLength = chord.LengthXY();

            // Default radius and center distance
            double centerDistance = 1e9;
            double sqrValue;
            // A zero bulge is a straight segment. It is modelled as a huge radius, with the centre
            // 1e9 away from the chord midpoint.
            if (bulge == 0.0)
            {
                _Radius = 1e9;
            }
            else
            {
                // Chord-to-radius relation: r = c / (2 sin(theta/2)). For a chord of 10 and a
                // bulge of 1 (theta = 180 degrees), r = 5.
                _Radius = chordLength / (2.0 * System.Math.Sin(arcSweepAngle.InRadians / 2.0));
                // The centre lies on the chord bisector, at a distance sqrt(4r^2 - c^2)/2 from the
                // midpoint. Rounding can make the square slightly negative at 180 degrees, so it
                // is treated as 0.
                sqrValue = 4.0 * _Radius * _Radius - chordLength * chordLength;
                if (sqrValue < 0.0)
                {
                    centerDistance = 0.0;
                }
                else
                {
                    centerDistance = System.Math.Sqrt(sqrValue) / 2.0;
                }                     
            }

            // Make the unit normal to the arc direction
            Vector3d u = Vector3d.Normalize(chord);
            u.ProjectOntoXY();
            u.MakeOrthogonalCCWXY();
            // When the bulge is above 1 the sweep exceeds 180 degrees, and the centre moves to the
            // other side of the chord.
            if ( System.Math.Abs(bulge) > 1.0)
            {
                u *= -1.0;        
            }
            // For a clockwise arc the centre lies on the right of the chord, so the left normal is
            // flipped.
            if (clockwise)
            {
                u *= -1.0;
            }

            _CenterPoint = sp.MidPoint(ep) + centerDistance * u;
        }
        /// <summary>
        /// Gets the starting angle of this arc: the angle on the XY plane of the 
        /// vector from the center to the start point, measured from the X axis.
        /// </summary>
        /// <returns>
        /// Arc start angle.
        /// </returns>
        public Angle GetStartAngle()
        {
            Vector3d diff = GetStartPoint() - _CenterPoint;
            Angle alpha = new Angle(diff);
            return alpha;
        }
        /// <summary>
        /// Gets the ending angle of this arc: the angle on the XY plane of the 
        /// vector from the center to the end point, measured from the X axis.
        /// </summary>
        /// <returns>
        /// Arc end angle.
        /// </returns>
        public Angle GetEndAngle()
        {
            Vector3d diff = GetEndPoint() - _CenterPoint;
            Angle alpha = new Angle(diff);
            return alpha;
        }
        /// <summary>
        /// Gets the arc sweep angle as a non-negative angle.
        /// </summary>
        /// <returns>Arc sweep angle.</returns>
        public Angle GetArcSweepAngle()
        {
            // The stored sweep is scaled by the fraction of the parameter range currently in use,
            // for example 0.5 of 90 degrees gives 45.
            Angle sweepAngle = System.Math.Abs(paramRange.Length()) * _SweepAngle;
            return sweepAngle;
        }
        /// <summary>
        /// Calculates the arc sweep angle given the start point, end point
        /// and center point of the arc. 
        /// </summary>
        /// <param name="startPoint">Start point.</param>
        /// <param name="endPoint">End point.</param>
        /// <param name="centerPoint">Center point.</param>
        /// <returns>Non-negative sweep angle measured in the arc direction.</returns>
        private Angle CalculateArcSweepAngle(Point3d startPoint, Point3d endPoint, Point3d centerPoint)
        {
            Angle startAngle = new Angle(startPoint - centerPoint);
            Angle endAngle = new Angle(endPoint - centerPoint);
            Angle sweepAngle;
            // The result is always in the arc's direction. If the end angle lies behind the start
            // angle, 360 degrees is added so the sweep stays positive. For example,
            // counter-clockwise from 350 to 10 degrees gives 20.
            if (!_Clockwise)
            {
                // Counter-clockwise

                // if ( start_angle > end_angle )
                // ... add 360 to the end angle
                if (endAngle < startAngle)
                {
                    // The sweep is 0 when the end angle equals the start angle. So coincident ends
                    // give 0 here, not 360.
                    endAngle += Angle.Degrees360;
                }

                sweepAngle = endAngle - startAngle;
            }
            else
            {
                // Clockwise

                // if (end_angle > start_angle)
                // ... subtract 360 from the end angle
                if (endAngle > startAngle)
                {
                    endAngle -= Angle.Degrees360;
                }

                sweepAngle = startAngle - endAngle;
            }

            return sweepAngle;
        }
        /// <summary>
        /// Tests if a point is in the arc sector: the piece of the arc 
        /// between the start and end point. This method assumes that the 
        /// point Z is zero and that the points are projected onto the XY plane.
        /// </summary>
        /// <param name="p">Point to test.</param>
        /// <returns>If the point is in the between start, center and end points.</returns>
        public bool IsPointInArcSector(Point3d p)
        {
            Point3d startPoint = GetStartPoint();
            Point3d endPoint = GetEndPoint();
            // The centre and both end points always count as inside the sector.
            if (_CenterPoint.AreCloseXY(p) || startPoint.AreCloseXY(p) || endPoint.AreCloseXY(p))
            {
                return true;
            }
            
            // Get sweep angle
            Angle sweepAngle = GetArcSweepAngle();

            bool result = false;
            if (_Clockwise)
            {
                // A sweep below 180 degrees is a convex wedge, so one pair of half-plane tests is
                // enough.
                if (sweepAngle < Angle.Degrees180)
                {
                    result = Predicates.RightOrOn(_CenterPoint, startPoint, p) &&
                        Predicates.LeftOrOn(_CenterPoint, endPoint, p);
                }
                else
                {
                    // A wider sweep is split at the point diametrically opposite the start. The
                    // point is tested against each half, and either half is accepted.
                    Point3d midPoint = _CenterPoint - (startPoint - _CenterPoint);
                    result = Predicates.RightOrOn(_CenterPoint, startPoint, p) &&
                        Predicates.LeftOrOn(_CenterPoint, midPoint, p);
                    result = result ||
                        Predicates.RightOrOn(_CenterPoint, midPoint, p) &&
                        Predicates.LeftOrOn(_CenterPoint, endPoint, p);
                }
            }
            else
            {
                // Counter Clock wise
                if (sweepAngle < Angle.Degrees180)
                {
                    result = Predicates.LeftOrOn(_CenterPoint, startPoint, p) &&
                        Predicates.RightOrOn(_CenterPoint, endPoint, p);
                }
                else
                {
                    Point3d midPoint = _CenterPoint - (startPoint - _CenterPoint);
                    result = Predicates.LeftOrOn(_CenterPoint, startPoint, p) &&
                        Predicates.RightOrOn(_CenterPoint, midPoint, p);
                    result = result ||
                        Predicates.LeftOrOn(_CenterPoint, midPoint, p) &&
                        Predicates.RightOrOn(_CenterPoint, endPoint, p);
                }
            }

            return result;
        }
        /// <summary>
        /// Calculate the arc bulge: the tangent of one fourth the theta angle 
        /// of the represented arc: Bulge = Tan( Theta / 4 )
        /// </summary>
        /// <returns>The bulge.</returns>
        public double GetBulge()
        {
            Angle sweepAngle = _SweepAngle;
            double bulge = ArcBulge(sweepAngle);
            return bulge;
        }
        #endregion
        /// <summary>
        /// Sets the default parameter range.
        /// </summary>
        public override void SetDefaultParameterRange()
        {
            paramRange = new ParameterRange(0.0, 1.0);
        }
        /// <summary>
        /// Updates the curve's bounding box.
        /// </summary>
        public override void UpdateBoundingBox()
        {
            Point3d startPoint = GetStartPoint();
            Point3d endPoint = GetEndPoint();
            // The box starts from the two ends. A circle extreme (+X, +Y, -X, -Y) is added only
            // when the arc passes through it.
            boundingBox = new BoundingBox3d(startPoint, endPoint);
            // The extremes take the mean Z of the ends, because the Z of the arc varies between
            // them.
            double z = (startPoint.Z + endPoint.Z) / 2.0;
            if (IsClosed())
            {
                // Only include relevant values for closed arc.
                boundingBox.Merge(new Point3d(_CenterPoint.X + _Radius, _CenterPoint.Y, z));
                boundingBox.Merge(new Point3d(_CenterPoint.X, _CenterPoint.Y + _Radius, z));
                boundingBox.Merge(new Point3d(_CenterPoint.X - _Radius, _CenterPoint.Y, z));
                boundingBox.Merge(new Point3d(_CenterPoint.X, _CenterPoint.Y - _Radius, z));
            }
            else
            {
                Point3d p;
                p = new Point3d(_CenterPoint.X + _Radius, _CenterPoint.Y, z);
                if (IsPointInArcSector(p))
                {
                    boundingBox.Merge(p);
                }
                p = new Point3d(_CenterPoint.X, _CenterPoint.Y + _Radius, z);
                if (IsPointInArcSector(p))
                {
                    boundingBox.Merge(p);
                }
                p = new Point3d(_CenterPoint.X - _Radius, _CenterPoint.Y, z);
                if (IsPointInArcSector(p))
                {
                    boundingBox.Merge(p);
                }
                p = new Point3d(_CenterPoint.X, _CenterPoint.Y - _Radius, z);
                if (IsPointInArcSector(p))
                {
                    boundingBox.Merge(p);
                }
            }
        }
        /// <summary>
        /// Calcualtes the point of the curve at the given parameter value.
        /// </summary>
        /// <param name="u">Curve parameter value. 0 = start of parameter range / 1 = end.</param>
        /// <returns>Point at the given location on the curve.</returns>
        public override Point3d Position(double u)
        {
            // Position measures from _P1's angle plus u times the full sweep, so u = 0 is always
            // _P1 and u = 1 the full sweep, whatever paramRange holds after trimming or Reverse.
            Angle alpha = new Angle(_P1 - _CenterPoint);
            if (_Clockwise)
            {
                alpha -= _SweepAngle * u;
            }
            else
            {
                alpha += _SweepAngle * u;
            }
            
            // Compute tau = tan( angle / 2.0 )
            double tau = System.Math.Tan(alpha.InRadians / 2.0);
            // Near alpha = 180 degrees tan(alpha/2) grows without bound. Clamping it to +/-1e16
            // keeps the formula finite, and the result comes out close to (-1, 0).
            if (double.IsPositiveInfinity(tau) || tau > 1e16)
            {
                tau = 1e16;
            }
            if (double.IsNegativeInfinity(tau) || tau < -1e16)
            {
                tau = -1e16;
            }
            
            double temp = 1.0 + tau * tau;
            Vector3d V;
            // tau * tau can overflow to infinity even after the clamp. The point at 180 degrees is
            // then used directly.
            if (double.IsInfinity(temp))
            {
                V = new Vector3d(-1.0, 0.0);
            }
            else
            {
                V = new Vector3d((1.0 - tau * tau) / temp, 2.0 * tau / temp);
            }          
            
            Point3d pos = _CenterPoint + _Radius * V;

            // Z is interpolated linearly from _P1.Z to _P2.Z by u, as on a line.
            pos.Z = Util.Interpolate(_P1.Z, _P2.Z, u);

            return pos;
        }
        /// <summary>
        /// Calcualtes the curve tangent at the specified parameter.
        /// This method assumes the U parameter is in the range [0, 1] and 
        /// the start of the arc is where U = 0.
        /// </summary>
        /// <param name="u">Parameter along the curve: 0 = start of the parameter range / 1 = end.</param>
        /// <returns>Normalized vector representing the tangent at the curve's given parameter.</returns>
        public override Vector3d Tangent(double u)
        {
            Vector3d V = -Normal(u);
            V.MakeOrthogonalCCWXY();
            return V;
        }
        /// <summary>
        /// Calcualtes the curve normal at the specified parameter.
        /// This method assumes the U parameter is in the range [0, 1] and 
        /// the start of the arc is where U = 0.
        /// </summary>
        /// <param name="u">Parameter along the curve: 0 = start of the parameter range / 1 = end.</param>
        /// <returns></returns>
        public override Vector3d Normal(double u)
        {
            Vector3d x = Position(u) - _CenterPoint;
            x.ProjectOntoXY();
            x.Normalize();
            if(!_Clockwise)
            {
                x *= -1;
            }
            return x;
        }
        /// <summary>
        /// The method Direction assumes the U parameter is in the range [0, 1]
        /// and the start of the arc is where U = 0.
        /// </summary>
        /// <param name="u">Parameter along the curve: 0 = start of the parameter range / 1 = end.</param>
        /// <returns></returns>
        public override Vector3d Direction(double u)
        {
            Vector3d p = Position(u) - _CenterPoint;
            p.ProjectOntoXY();
            if (_Clockwise)
            {
                p *= -1;
            }
            Vector3d t = Vector3d.MakeOrthogonalCCWXY(p);
            return t;
        }
        /// <summary>
        /// The parameter is computed as the angle of a ray originating 
        /// at the center of the Arc2d and passing through the point. This angle 
        /// is measured from the angle of the start point. If point is not on the 
        /// curve, it will be projected to the curve and a value will be 
        /// calculated, not exactly on the curve so the result should be verified.
        /// </summary>
        /// <param name="p">Point on the arc</param>
        /// <returns>If the point is on the curve, the parameter value of the curve at that point, else it returns NaN.</returns>
        public override double Parameter(Point3d p)
        {
            double param = double.NaN;
            // Points on the circle but outside the arc still get a parameter, which falls outside
            // [0, 1].
            CurveSide pos = PointOnSide(p);
            
            if(pos == CurveSide.On || pos == CurveSide.OnInvalidRange)
            {
                // First calculate the angle change, from the 0 
                // angle. Depending on the direction of rotation there
                // will be an offset with respect to the X axis.
                Angle arcOffset = new Angle(_P1 - _CenterPoint);

                // Calc rotation of the arc with respect to the X axis
                Vector3d v1 = p - _CenterPoint;
                v1.ProjectOntoXY();
                Angle initialRot;

                if (_Clockwise)
                {
                    initialRot = Angle.Degrees360 - arcOffset;
                }
                else
                {
                    initialRot = -arcOffset;
                }

                Vector3d v2 = Matrix3d.RotateZ(initialRot) * v1;
                Angle ang = new Angle(v2);

                // Now divide by the total arc angle
                if (_Clockwise)
                {
                    // In the clockwise case the angle is measured the other way round, so 360
                    // minus the counter-clockwise angle is used.
                    ang = Angle.Degrees360 - ang;
                }
                // An angle within the tolerance of a full turn is the start itself.
                if (ActiveTolerance.Tolerance.AngleSpace.AreClose(ang.InRadians, Angle.Degrees360.InRadians))
                {
                    ang = Angle.Degrees0;
                }
                param = ang / _SweepAngle;
            }
            
            return param;
        }
        /// <summary>
        /// Calculates the point at distance along the curve from the specified parameter.
        /// </summary>
        /// <param name="start">Parameter along the curve to start from.</param>
        /// <param name="distance">Distance.</param>
        /// <returns>Point at distance along the curve from curve parameter.</returns>
        public override Point3d MoveByDistance(double start, double distance)
        {
            start = paramRange.Clamp(start);
            
            // The remaining length in the chosen direction is measured from the clamped start. Any
            // move at or past it snaps to that end.
            double paramLen = (distance < 0) ? Length(paramRange.Start, start) : Length(start, paramRange.End);
            
            Point3d p;
            if (System.Math.Abs(distance) < paramLen)
            {
                // Need to adjust coord. system to Arc2d start point
                Angle alpha = Angle.FromRadians(distance / _Radius);
                double u = alpha / _SweepAngle;
                p = Position(start + u);
            }
            else
            {
                // Return closes point
                p = (distance < 0) ? GetStartPoint() : GetEndPoint();
            }
            
            return p;
        }
        /// <summary>
        /// Determines the total length of the curve.
        /// </summary>
        /// <returns>The total length.</returns>
        public override double Length()
        {
            double len = _Radius * GetArcSweepAngle().InRadians;
            return len;
        }
        /// <summary>
        /// Determines if this curve is considered "Open"
        /// </summary>
        /// <returns></returns>
        public override bool IsOpen()
        {
            return !IsClosed();
        }
        /// <summary>
        /// Determines if this curve is considered "Closed"
        /// </summary>
        /// <returns></returns>
        public override bool IsClosed()
        {
            // Only an exact 360 degree sweep counts as closed.
            bool result = GetArcSweepAngle() == Angle.Degrees360;
            return result;
        }
        /// <summary>
        /// Determines if the curve is coplanar with the XY plane
        /// </summary>
        /// <returns></returns>
        public override bool IsPlanar()
        {
            return true;
        }
        /// <summary>
        /// Determines if this curve's parameterization parameter is in
        /// the clockwise direction.
        /// </summary>
        /// <returns></returns>
        public override bool IsClockwise()
        {
            return _Clockwise;
        }
        /// <summary>
        /// Determines if the curve is considered convex
        /// </summary>
        /// <returns></returns>
        public override bool IsConvex()
        {
            bool result = false;
            if (IsClosed())
            {
                result = true;
            }
            return result;
        }
        /// <summary>
        /// Determines whether a point is on the left, right, or directly on the curve
        /// </summary>
        /// <param name="p">Point to test.</param>
        /// <returns></returns>
        public override CurveSide PointOnSide(Point3d p)
        {
            double dist = Distance(p);
            CurveSide pos = CurveSide.OnInvalidRange;
            
            // Distance measures to the arc, so a point on the full circle but beyond the ends is
            // only caught by the radial test below.
            if(ActiveTolerance.Tolerance.ModelSpace.IsZero(dist))
            {
                pos = CurveSide.On;
            }
            else
            {
                double distToCenterSq = p.DistanceXYSq(_CenterPoint);
                // This compares squared distance to the centre with r^2: positive means outside
                // the circle, and negative means inside.
                double err = distToCenterSq - _Radius * _Radius;

                // Test if the distance is within the real Arc2d
                if (ActiveTolerance.Tolerance.ModelSpace.IsZero(err))
                {
                    pos = CurveSide.OnInvalidRange;
                }
                // Test if the point is outside or inside the arc circle
                else if (!_Clockwise)
                {
                    if (err > 0.0)
                    {
                        pos = CurveSide.Right;
                    }
                    else if (err < 0.0)
                    {
                        pos = CurveSide.Left;
                    }
                }
                else
                {
                    if (err > 0.0)
                    {
                        pos = CurveSide.Left;
                    }
                    else if (err < 0.0)
                    {
                        pos = CurveSide.Right;
                    }
                }
            }
            
            return pos;
        }
        /// <summary>
        /// Determines if a point lies inside the boundary of a closed curve.
        /// If the curve is not closed then this will always return false;
        /// If the curve is planar then the flatness tolerance will be used.
        /// </summary>
        /// <param name="p">Point in question.</param>
        /// <param name="onBorder">Returned as true if the point is on the "Border".</param>
        /// <returns>It returns false when the curve is not closed or when the point is outside.</returns>
        public override bool IsPointInside(Point3d p, out bool onBorder)
        {
            bool isInside = false;
            onBorder = false;
            if (IsClosed())
            {
                double d = _CenterPoint.DistanceXY(p);
                if (ActiveTolerance.Tolerance.ModelSpace.LessThanOrClose(d, _Radius))
                {
                    isInside = true;
                }
                if (ActiveTolerance.Tolerance.ModelSpace.AreClose(d, _Radius))
                {
                    onBorder = true;
                }
            }
            return isInside;
        }
        /// <summary>
        /// Calculates the shortest perpendicular distance from the specified point to this curve.
        /// </summary>
        /// <param name="p">Point in space</param>
        /// <returns>Minimum distance from curve to point.</returns>
        public override double Distance(Point3d p)
        {
            double dist = 0.0;
            // A point at the centre is a radius away from every point of the arc.
            if (_CenterPoint.AreCloseXY(p))
            {
                dist = _Radius;
                return dist;
            }
            bool isInside = IsPointInArcSector(p);
            if (isInside)
            {
                Vector3d w = p - _CenterPoint;
                w.ProjectOntoXY();
                w.Normalize();
                Point3d q = _CenterPoint + _Radius * w;
                dist = p.DistanceXY(q);
            }
            else
            {
                // Outside the sector, the nearest point of the arc is one of its ends.
                Point3d p1 = GetStartPoint();
                Point3d p2 = GetEndPoint();
                dist = p.DistanceXY(p1);
                double d2 = p.DistanceXY(p2);
                if (d2 < dist)
                {
                    dist = d2;
                }
            }
            return dist;
        }
        /// <summary>
        /// Calculates the local extreme values of the curve as point locations.
        /// </summary>
        /// <returns>Array of local extreme points.</returns>
        public override double[] ExtremeValues()
        {
            throw new System.Exception("The method or operation is not implemented.");
        }
        /// <summary>
        /// Applies a transformation matrix to this curve (rotation, translation, etc.).
        /// </summary>
        /// <param name="m">Transformation matrix.</param>
        public override void Transform(Matrix3d m)
        {
            _P1 = m * _P1;
            _P2 = m * _P2;
            _CenterPoint = m * _CenterPoint;

            // Check if we have a pure mirror matrix 
            // if so, invert rotation direction
            double x = m[0, 0] * m[1, 1] - m[0, 1] * m[1, 0];
            if (x < 0)
            {
                _Clockwise = !_Clockwise;
            }

            // The radius is taken from the transformed start, so a non-uniform scale leaves the
            // end off this circle. The sweep angle is kept as it was.
            _Radius = _CenterPoint.DistanceXY(_P1);

            UpdateBoundingBox();
        }
        /// <summary>
        /// Calling this method reverses the direction of the curve by changing the 
        /// orientation of the parameter: start and ending parameter are switched.
        /// </summary>
        /// <remarks>This will also invert the rotation/orientation of the curve.</remarks>
        public override void Reverse()
        {
            // Reverse the main range
            ParameterRange tempRange = paramRange;
            // Ranges are mirrored about 0.5, so [0.2, 0.7] becomes [0.3, 0.8].
            paramRange.Start = 1.0 - tempRange.End;
            paramRange.End = 1.0 - tempRange.Start;
            // Reverse all of the history ranges.
            for (int i = 0; i < paramRangeHistory.Count; i++)
            {
                tempRange = paramRangeHistory[i];
                paramRangeHistory[i] = new ParameterRange(1.0 - tempRange.End, 1.0 - tempRange.Start);
            }

            // Swap start and end points, inverse flags
            Util.Swap<Point3d>(ref _P1, ref _P2);
            // The ends are swapped and the direction flipped. The same points are covered, and the
            // sweep angle is unchanged.
            _Clockwise = !_Clockwise;
        }
        /// <summary>
        /// Creates a complete copy of the curve.
        /// </summary>
        /// <returns></returns>
        public override Curve Copy()
        {
            Arc2d arc = new Arc2d();
            arc._P1 = _P1;
            arc._P2 = _P2;
            arc._CenterPoint = _CenterPoint;
            arc._Clockwise = _Clockwise;
            arc._Radius = _Radius;
            arc._SweepAngle = _SweepAngle;
            arc.paramRange = paramRange;
            arc.boundingBox = boundingBox;
            // ParameterRange is copied by value. The history list belongs to the new arc and is
            // not shared.
            arc.paramRangeHistory.AddRange(paramRangeHistory);
            return arc;
        }
        /// <summary>
        /// Removes all trimming curve parameter ranges (including the current parameter range).
        /// </summary>
        public override void RemoveTrimHistory()
        {
            // The trimmed ends are read before the range is reset, because resetting it changes
            // what GetStartPoint and GetEndPoint return.
            Point3d startPoint = GetStartPoint();
            Point3d endPoint = GetEndPoint();
            _P1 = startPoint;
            _P2 = endPoint;
            _SweepAngle = GetArcSweepAngle();
            SetDefaultParameterRange();
            UpdateBoundingBox();
            paramRangeHistory.Clear();
        }
        /// <summary>
        /// Duplicates the current curve and returns it as an open curve.
        /// </summary>
        /// <returns></returns>
        public override Curve TrimCopy()
        {
            Curve arc = Copy();
            arc.RemoveTrimHistory();
            return arc;
        }

        /// <summary>
        /// Approximate the arc with segments that are at sample step distance apart. The number of segments 
        /// produce may be less than what is expected depending on the length of the arc 
        /// and the sample step.
        /// </summary>
        /// <param name="sampleStep">Sample distance.</param>
        /// <returns>List of curve parameters.</returns>
        public override List<double> Approximate(double sampleStep)
        {
            double length = Length();
            // Floor(length/|step|) + 1 segments, all the same size. For a length of 10 and a step
            // of 3, that gives 4 segments and 5 parameters.
            int segCount = (int)System.Math.Floor(length / System.Math.Abs(sampleStep)) + 1;

            double l = paramRange.Length() / segCount;
            // There will be segCount + 1 points

            int ptTotal = segCount + 1;
            List<double> points = new List<double>(ptTotal);
            for (int i = 0; i < ptTotal; i++)
            {
                points.Add(paramRange.Start + (i * l));
            }
            return points;
        }
        /// <summary>
        /// The line sampling flag has no effect for this type of curve.
        /// </summary>
        /// <param name="sampleStep"></param>
        /// <param name="forceSamplingOnLines"></param>
        /// <returns></returns>
        public override List<double> Approximate(double sampleStep, bool forceSamplingOnLines)
        {
            return Approximate(sampleStep);
        }
        /// <summary>
        /// Approximate this arc with a number of linear segments so that
        /// the deflection from the real arc path is less than the specified maximum difference.
        /// The deflection of the line segments from the real arc path is measured as the distance
        /// from the middle point of the segments to the actual arc.
        /// </summary>
        /// <param name="maxDifference">Maximum difference.</param>
        /// <returns>List of curve parameters.</returns>
        public override List<double> ApproximateWithMaxDifference(double maxDifference)
        {
            // The deflection is capped at the radius so that Acos gets an argument of at least 0.
            if (maxDifference > _Radius)
            {
                maxDifference = _Radius;
            }

            // First compute the max angle subtended by the difference
            double alpha = 2.0 * System.Math.Acos(1.0 - maxDifference / _Radius);

            // The step is capped at half the sweep, so every arc gives at least two segments.
            if (alpha > (_SweepAngle.InRadians / 2.0))
            {
                alpha = _SweepAngle.InRadians / 2.0;
            }

            int segCount = (int)System.Math.Ceiling(_SweepAngle.InRadians / alpha);
            
            double l = paramRange.Length() / (double)segCount;

            List<double> points = new List<double>(segCount);
            for (int i = 0; i <= segCount; i++)
            {
                if (i == 0)
                {
                    // The exact range ends are used at the first and last entries so that rounding
                    // does not shift them.
                    points.Add(paramRange.Start);
                }
                else if (i == segCount)
                {
                    points.Add(paramRange.End);
                }
                else
                {
                    points.Add(paramRange.Start + (i * l));
                }
            }

            return points;
        }
        /// <summary>
        /// This method will determine if two curves are identical.
        /// </summary>
        /// <param name="curve">Curve to test for equality.</param>
        /// <returns></returns>
        public override bool EqualsCurve(Curve curve)
        {
            bool result = false;
            if (curve is Arc2d)
            {
                Arc2d arc = curve as Arc2d;
                Point3d spThis = GetStartPoint();
                Point3d epThis = GetEndPoint();
                Point3d epArc = arc.GetEndPoint();
                result = (arc.GetStartPoint().AreCloseXY(spThis)) && (epArc.AreCloseXY(epThis)) &&
                    arc._CenterPoint.AreCloseXY(_CenterPoint) &&
                    arc._Clockwise == _Clockwise &&
                    ActiveTolerance.Tolerance.ModelSpace.AreClose(arc.Radius, _Radius);
            }
            else if (curve is PolyCurve2d)
            {
                PolyCurve2d poly = curve as PolyCurve2d;
                int count = poly.GetSegmentCount();
                if (count == 1)
                {
                    Curve2d curve2d = poly.GetCurveSegmentCopy(0);
                    if (curve2d is Arc2d)
                    {
                        // A poly-curve equals this arc only when its single segment is an Arc2d
                        // that matches it.
                        result = EqualsCurve(curve2d as Arc2d);
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Determines the sweep angle from the bulge: 4.0 * Atan(bulge).
        /// </summary>
        /// <param name="bulge">Bulge.</param>
        /// <returns>Sweep angle.</returns>
        public static Angle ArcSweepAngle(double bulge)
        {
            Angle angle = Angle.FromRadians(4.0 * System.Math.Atan(bulge));
            return angle;
        }
        /// <summary>
        /// Determines the arc bulge from the sweep angle.
        /// </summary>
        /// <param name="sweepAngle">Sweep angle.</param>
        /// <returns>Bulge.</returns>
        public static double ArcBulge(Angle sweepAngle)
        {
            double bulge = System.Math.Tan(sweepAngle.InRadians / 4.0);
            return bulge;
        }
    }
}
