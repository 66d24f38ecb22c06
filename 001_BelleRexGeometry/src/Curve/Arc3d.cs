using System;
using System.Collections.Generic;
using BelleRex.Geometry;
using BelleRex.Geometry.Math;

namespace BelleRex.Geometry.Curve
{
    /// <summary>
    /// Circular arc in a plane spanned by the unit axes _XAxis and _YAxis around _CenterPoint. The
    /// parameter runs from 0 to 1 over the full sweep, and paramRange (with its history) records
    /// any trimming inside that span.
    /// </summary>
    [Serializable]
    public class Arc3d : Curve3d
    {        
        // Properties
        public BelleRex.Geometry.Math.Point3d P1 { get { return Position(0); } }
        public BelleRex.Geometry.Math.Point3d P2 { get { return Position(1); } }
        public BelleRex.Geometry.Math.Point3d CenterPoint { get { return _CenterPoint; } }    
        public BelleRex.Geometry.Math.Vector3d Xaxis { get { return _XAxis; } }
        public BelleRex.Geometry.Math.Vector3d Yaxis { get { return _YAxis; } }    
        public double Radius { get { return _Radius; } }
        public bool Clockwise { get { return _Clockwise; } set { _Clockwise = value; } }
        /// <summary>
        /// Sweep is always positive. Direction comes only from Clockwise, so setting a negative
        /// value stores 0 and anything above 360 degrees stores 360.
        /// </summary>
        public BelleRex.Geometry.Math.Angle SweepAngle 
        { 
            get { return _SweepAngle; } 
            set {
                    //Cannot have anything more than 360 degrees.                    
                    _SweepAngle = value > BelleRex.Geometry.Math.Angle.Degrees360 ? BelleRex.Geometry.Math.Angle.Degrees360 : value < BelleRex.Geometry.Math.Angle.Degrees0 ? BelleRex.Geometry.Math.Angle.Degrees0 : value;
                } 
        }

        // Member data  
        BelleRex.Geometry.Math.Angle _StartAngle;
		BelleRex.Geometry.Math.Angle _SweepAngle;
		BelleRex.Geometry.Math.Point3d _CenterPoint;
		BelleRex.Geometry.Math.Vector3d _XAxis;
		BelleRex.Geometry.Math.Vector3d _YAxis;
        double _Radius;
		bool _Clockwise; //false = ccw
        
        // C'tors
        protected Arc3d() {}        
                
        public Arc3d(BelleRex.Geometry.Math.Point3d p1, BelleRex.Geometry.Math.Point3d p2, BelleRex.Geometry.Math.Angle sweepAngle, bool clockwise)
            : this (new Arc2d(p1, p2, sweepAngle, clockwise))
        {            
        }

        public Arc3d(BelleRex.Geometry.Math.Point3d p1, BelleRex.Geometry.Math.Vector3d startTangent, double radius, BelleRex.Geometry.Math.Angle sweepAngle, bool clockwise)
            : this(new Arc2d(p1, startTangent, radius, sweepAngle, clockwise))
        {
        }
        
		/// <summary>
		/// The 2d arc lies in the world XY plane, so the chained constructor gives it the world X
		/// and Y axes.
		/// </summary>
		public Arc3d(Arc2d arc)
            : this(arc.GetStartAngle(), arc.GetArcSweepAngle(), arc.CenterPoint, arc.Radius, arc.Clockwise)
        {
        }  
        
        /// <summary>
        /// The world X and Y axes are used as given, so the arc lies in a plane parallel to XY
        /// through centerPoint.
        /// </summary>
        public Arc3d(BelleRex.Geometry.Math.Angle startAngle, BelleRex.Geometry.Math.Angle sweepAngle, BelleRex.Geometry.Math.Point3d centerPoint, double radius, bool clockwise)
        {            
			_XAxis = BelleRex.Geometry.Math.Vector3d.Xaxis;
			_YAxis = BelleRex.Geometry.Math.Vector3d.Yaxis;
			_StartAngle = startAngle;
			_SweepAngle = sweepAngle;
            _CenterPoint = centerPoint;
			_Radius = radius;
            _Clockwise = clockwise;
            SetDefaultParameterRange();
            UpdateBoundingBox();
        }
		/// <summary>
		/// The axes are normalized here but not made perpendicular. Position assumes they are, or
		/// the result is an ellipse.
		/// </summary>
		public Arc3d(BelleRex.Geometry.Math.Vector3d xAxis, BelleRex.Geometry.Math.Vector3d yAxis, BelleRex.Geometry.Math.Angle startAngle, BelleRex.Geometry.Math.Angle sweepAngle, BelleRex.Geometry.Math.Point3d centerPoint,  double radius, bool clockwise)
        {            
			_XAxis = BelleRex.Geometry.Math.Vector3d.Normalize(xAxis);
			_YAxis = BelleRex.Geometry.Math.Vector3d.Normalize(yAxis);
			_StartAngle = startAngle;
			_SweepAngle = sweepAngle;
            _CenterPoint = centerPoint;
			_Radius = radius;
            _Clockwise = clockwise;
            SetDefaultParameterRange();
            UpdateBoundingBox();
        }
        
		// Methods
		public BelleRex.Geometry.Math.Angle GetStartAngle()
        {
            // The angle is measured from the current start point, so after trimming or Reverse it
            // can differ from _StartAngle.
            BelleRex.Geometry.Math.Point3d startPoint = GetStartPoint();
            
            // Calculate start angle
            BelleRex.Geometry.Math.Vector3d v1 = startPoint - _CenterPoint;                        
            BelleRex.Geometry.Math.Angle startAngle = _XAxis.Angle(v1);
            
            // Check on which side point 1 lies and adjust the angle accordingly
            BelleRex.Geometry.Math.Plane plane = new BelleRex.Geometry.Math.Plane(_YAxis, _CenterPoint);            
            // Angle() alone gives 0 to 180 degrees. Points on the negative Y side are mapped to
            // 360 minus that, so the result covers 0 to 360. For example, 90 degrees below X
            // becomes 270.
            if (plane.PointOnSide(startPoint) < 0)
            {
                // p1 is not on the side torwards Yaxis. Make angle 2PI - angle.
                startAngle = BelleRex.Geometry.Math.Angle.Degrees360 - startAngle;
            }
            return startAngle;
        }

		public BelleRex.Geometry.Math.Angle GetEndAngle()
        {
            BelleRex.Geometry.Math.Point3d endPoint = GetEndPoint();
            
            // Calculate end angle
            BelleRex.Geometry.Math.Vector3d v1 = endPoint - _CenterPoint;                        
            // Uses the same 0 to 360 folding as GetStartAngle.
            BelleRex.Geometry.Math.Angle endAngle = _XAxis.Angle(v1);
            
            // Check on which side the end point lies and adjust the angle accordingly
            BelleRex.Geometry.Math.Plane plane = new BelleRex.Geometry.Math.Plane(_YAxis, _CenterPoint);            
            if (plane.PointOnSide(endPoint) < 0)
            {
                // End point is not on the side torwards Yaxis. Make angle 2PI - angle.
                endAngle = BelleRex.Geometry.Math.Angle.Degrees360 - endAngle;
            }
            return endAngle;
        }

		public BelleRex.Geometry.Math.Angle GetArcSweepAngle()
        {
            // This is the sweep of the trimmed part only. For example, a 180 degree sweep with
            // paramRange 0.25 to 0.75 gives 90 degrees. Abs keeps it positive for a reversed
            // range.
            BelleRex.Geometry.Math.Angle arcSweepAngle = System.Math.Abs(paramRange.Length()) * _SweepAngle;
            return arcSweepAngle;
        }
        
		public BelleRex.Geometry.Math.Plane GetArcPlane()
        {
            // The normal is X cross Y, which does not depend on Clockwise.
            BelleRex.Geometry.Math.Plane arcPlane = new BelleRex.Geometry.Math.Plane(_XAxis ^ _YAxis, _CenterPoint);
            return arcPlane;
        }

        public override void SetDefaultParameterRange()
        {
            paramRange = new ParameterRange(0, 1);
        }

        /// <summary>
        /// Bounds the full circle, not just the swept part, so the box may be larger than the arc.
        /// Along world axis e the circle reaches radius times the length of the normal's component
        /// perpendicular to e. For a circle in the XY plane this gives r in X and Y and 0 in Z.
        /// </summary>
        public override void UpdateBoundingBox()
        {
            // Compute the normal vector to the arc.
            BelleRex.Geometry.Math.Vector3d normal = _XAxis ^ _YAxis;

            //
            // Project the normal vector to be normal to each of the axis.
            //
            
            // Project to X axis
            BelleRex.Geometry.Math.Vector3d v1x = normal - BelleRex.Geometry.Math.Vector3d.Project(normal, BelleRex.Geometry.Math.Vector3d.Xaxis);
            // Project to Y axis
            BelleRex.Geometry.Math.Vector3d v1y = normal - BelleRex.Geometry.Math.Vector3d.Project(normal, BelleRex.Geometry.Math.Vector3d.Yaxis);
            // Project to Z axis
            BelleRex.Geometry.Math.Vector3d v1z = normal - BelleRex.Geometry.Math.Vector3d.Project(normal, BelleRex.Geometry.Math.Vector3d.Zaxis);
            
            //
            // Calculate the extremeties for the X, Y, Z axis.
            //

            // Extreme points on x
            double exrx = _Radius * v1x.Length();
            // Extreme points on y
            double exry = _Radius * v1y.Length();
            // Extreme points on z
            double exrz = _Radius * v1z.Length();

            // Starts as a degenerate box at the center. Merge then grows it. This requires a
            // defined center, because Merge ignores undefined boxes.
            boundingBox = new BoundingBox3d(_CenterPoint);
            
            //
            // Calculate and add the extreme points of all 3 axis to define the bounding box.
            //

            // Point with extreme positive X-coordinate
            boundingBox.Merge(_CenterPoint + exrx * BelleRex.Geometry.Math.Vector3d.Xaxis);
            // Point with extreme negative X-coordinate
            boundingBox.Merge(_CenterPoint - exrx * BelleRex.Geometry.Math.Vector3d.Xaxis);
            
            // Point with extreme positive Y-coordinate
            boundingBox.Merge(_CenterPoint + exry * BelleRex.Geometry.Math.Vector3d.Yaxis);
            // Point with extreme negative Y-coordinate
            boundingBox.Merge(_CenterPoint - exry * BelleRex.Geometry.Math.Vector3d.Yaxis);
            
            // Point with extreme positive Z-coordinate
            boundingBox.Merge(_CenterPoint + exrz * BelleRex.Geometry.Math.Vector3d.Zaxis);
            // Point with extreme negative Z-coordinate
            boundingBox.Merge(_CenterPoint - exrz * BelleRex.Geometry.Math.Vector3d.Zaxis);

        }        

		/// <summary>
		/// u is relative to the whole untrimmed sweep, not paramRange. u = 0 is the stored start
		/// and u = 1 is start plus or minus the sweep.
		/// </summary>
		public override BelleRex.Geometry.Math.Point3d Position(double u)
        {
            BelleRex.Geometry.Math.Angle a = _StartAngle;
            if (_Clockwise)
            {
                a -= (_SweepAngle * u);
            }
            else
            {
                a += (_SweepAngle * u);
            }
            double theta = a.InRadians;
            double cos = System.Math.Cos(theta);
            double sin = System.Math.Sin(theta);            
            BelleRex.Geometry.Math.Point3d pt = _CenterPoint + _Radius * (cos * _XAxis + sin * _YAxis);
            return pt;
        }

		/// <summary>
		/// As in Position, the angle advances by the full sweep. The result is the unit tangent in
		/// the direction of travel.
		/// </summary>
		public override BelleRex.Geometry.Math.Vector3d Tangent(double u)
        {
            BelleRex.Geometry.Math.Angle a = _StartAngle;
            if (_Clockwise)
            {
                a -= (_SweepAngle * u);
            }
            else
            {
                a += (_SweepAngle * u);
            }
            double theta = a.InRadians;
            double cos = System.Math.Cos(theta);
            double sin = System.Math.Sin(theta);            
            BelleRex.Geometry.Math.Vector3d v1 = -sin * _XAxis + cos * _YAxis;
            if (_Clockwise)
            {
                v1 *= -1;
            }
            return v1;
        }

		/// <summary>
		/// Unit radial vector. It points away from the center for clockwise arcs and toward it for
		/// counter-clockwise arcs.
		/// </summary>
		public override BelleRex.Geometry.Math.Vector3d Normal(double u) 
        {
            BelleRex.Geometry.Math.Vector3d n = (this.Position(u) - _CenterPoint);
            n.Normalize();
            if (!_Clockwise)
            {
                n *= -1;
            }
            return n;
        }

        /// <summary>
        /// The normal vector perpendicular to the line from the curve to the center of its circle is always perpendicular to the Z-axis. This normal vector is n(u). 
        /// A second vector n’(u) from the cross-product of the normal vector n(u) with zAxis is also returned by this function. 
        /// Note that this function returns the same vector on the plane of the arc as arc.Normal(u) when zAxis does not equal arc.GetArcPlane().Normal.
        /// In cases where zAxis and arc.GetArcPlane().Normal are equal, arc.GetArcPlane().Normal is returned 
        /// (i.e. normal becomes no longer dependent of u, and instead equal to the normal on the circles plane). 
        /// This is the normal you will get if you call Normal() without the zAxis parameter.
        /// <see cref="BelleRex.Geometry.Math.ICurve.Normal"/>
        /// </summary>
        /// <param name="zAxis"></param>
        /// <returns></returns>
        public override BelleRex.Geometry.Math.Vector3d Normal(double u, BelleRex.Geometry.Math.Vector3d zAxis)
        {
            // Calculate a tempoary plane, NOT a plane of this curve, but a plane with normal zAxis passing through origin            
            BelleRex.Geometry.Math.Plane tempPlane = new BelleRex.Geometry.Math.Plane(zAxis, BelleRex.Geometry.Math.Point3d.Origin);
            
            // Calculate normal n(u)
            BelleRex.Geometry.Math.Vector3d nu = Normal(u);

            // Project normal to the temporary plane containing zAxis
            BelleRex.Geometry.Math.Vector3d nup = tempPlane.Project(nu);

            // A zero-length projection means nu is parallel to zAxis. Normalizing it would divide
            // by zero, so the arc plane normal is returned instead.
            if (nup.LengthSq() > 0)
            {
                nup.Normalize();
            }
            else
            {
                // zAxis is equal to normal of this arc's plane. Return arc's plane.
                nup = this.GetArcPlane().Normal;
            }

            return nup;
        }

		/// <summary>
		/// Flipping the radial vector for clockwise arcs makes normal cross radial point along the
		/// direction of travel. The result is not normalized; its length equals the radius.
		/// </summary>
		public override BelleRex.Geometry.Math.Vector3d Direction(double u)
        {
            BelleRex.Geometry.Math.Vector3d v1 = this.Position(u) - _CenterPoint;
            if (_Clockwise)
            {
                v1 *= -1;
            }
            BelleRex.Geometry.Math.Vector3d v2 = _XAxis ^ _YAxis;
            BelleRex.Geometry.Math.Vector3d v3 = v2 ^ v1;
            return v3;
        }

		/// <summary>
		/// Returns NaN when p is off the arc plane or off the circle, within model-space tolerance.
		/// Callers test with double.IsNaN.
		/// </summary>
		public override double Parameter(BelleRex.Geometry.Math.Point3d p)
        {
            double paramValue = Double.NaN;
            
            // Calculate the arc plane
            BelleRex.Geometry.Math.Plane planeArc = GetArcPlane();
                        
            // Check to see if the point lies on this plane
            double distPlane = planeArc.Distance(p);
            if (ActiveTolerance.Tolerance.ModelSpace.IsZero(distPlane))
            {
                // Check to see if the point is at the same distance from center as arc's radius
                double distCenter = p.Distance(_CenterPoint);
                double distRadius = distCenter - _Radius;
                if (ActiveTolerance.Tolerance.ModelSpace.IsZero(distRadius))
                {
                    // Point lies on arc.

                    // Calculate the vector v from center point of arc to the point p
                    Vector3d v = p - _CenterPoint;

                    // Rotate the vector v by the opposite angle to determine which parameter it lies at.
                    BelleRex.Geometry.Math.Angle rotAngle;
                    // Rotating by minus the start angle brings the start direction onto _XAxis.
                    // The clockwise branch adds a full turn to keep the rotation angle positive.
                    if (_Clockwise)
                    {
                        rotAngle = BelleRex.Geometry.Math.Angle.Degrees360 - _StartAngle;
                    }
                    else
                    {
                        rotAngle = -_StartAngle;
                    }
                    Matrix3d mat = Matrix3d.Rotate(planeArc.Normal, rotAngle);
                    v = (mat * v); // Rotated vector.

                    Angle angle = _XAxis.Angle(v);
                    // Check on which side point 1 lies and adjust the angle accordingly
                    BelleRex.Geometry.Math.Plane plane = new BelleRex.Geometry.Math.Plane(_YAxis, _CenterPoint);
                    // Folds the 0 to 180 degree result of Angle() into 0 to 360, as in
                    // GetStartAngle.
                    if (plane.PointOnSide(_CenterPoint + v) < 0)
                    {
                        // p1 is not on the side torwards Yaxis. Make angle 2PI - angle.
                        angle = BelleRex.Geometry.Math.Angle.Degrees360 - angle;
                    }

                    if (_Clockwise)
                    {
                        // Clockwise arcs measure the angle the other way round, so it is taken
                        // from 360.
                        angle = BelleRex.Geometry.Math.Angle.Degrees360 - angle;
                    }
                    // An angle within the tolerance of a full turn is the start itself.
                    if (ActiveTolerance.Tolerance.AngleSpace.AreClose(angle.InRadians, BelleRex.Geometry.Math.Angle.Degrees360.InRadians))
                    {
                        angle = BelleRex.Geometry.Math.Angle.Degrees0;
                    }
                    paramValue = angle / _SweepAngle;
                }
            }
            return paramValue;
        }

        public override BelleRex.Geometry.Math.Point3d MoveByDistance(double start, double distance)
        {
            // A start outside the trimmed range is moved to its nearest end before measuring.
            start = paramRange.Clamp(start);

            // The remaining length toward the side the move goes to. A negative distance moves
            // toward the range start.
            double t = ((distance < 0.0) ? Length(paramRange.Start, start) : Length(start, paramRange.End));

            Point3d pt;

            // Moves that stay inside the arc are converted to an angle, distance / radius radians,
            // and then to a parameter step. Longer moves stop at an end point.
            if (System.Math.Abs(distance) < t)
            {
                // Note. This is a special case written just for arc.

                Angle sweepAngle = BelleRex.Geometry.Math.Angle.FromRadians(distance / _Radius);
                // The sign of the distance carries through, so a negative distance gives a
                // negative step.
                double u = sweepAngle / _SweepAngle;                
                pt = this.Position(start + u);                
            }
            else if (distance < 0.0)
            {
                pt = GetStartPoint();
            }
            else
            {
                pt = GetEndPoint();
            }

            return pt;                
        }

		public override double Length() 
        {            
            // Arc length is radius times the trimmed sweep in radians. For example, radius 2 and
            // 90 degrees gives about 3.1416.
            double length = _Radius * GetArcSweepAngle().InRadians;
            return length;
        }

		public override bool IsOpen() 
        {
            return !IsClosed();
        }

		public override bool IsClosed() 
        {
            // Whether this arc is closed or not depends on its sweep angle.
            // Only when the sweep angle is a complete circle, the arc becomes a whole circle and then its closed.
            BelleRex.Geometry.Math.Angle sweepAngle = GetArcSweepAngle();
            // An exact comparison of Angle values, so a sweep that misses 360 only by rounding
            // counts as open.
            bool isClosed = (sweepAngle == BelleRex.Geometry.Math.Angle.Degrees360);
            return isClosed;
        }

		public override bool IsPlanar() 
        {
            return false;
        }

		public override CurveSide PointOnSide(BelleRex.Geometry.Math.Point3d p) 
        {
            CurveSide side = CurveSide.Outside;
            // Parameter returns NaN for points off the circle. Those stay Outside, and points on
            // the circle outside paramRange are OnInvalidRange.
            double param = Parameter(p);
            if (!double.IsNaN(param))
            {
                if (paramRange.InRange(param))
                {
                    side = CurveSide.On;
                }
                else
                {
                    side = CurveSide.OnInvalidRange;
                }
            }
            return side;
        }

		public override double Distance(BelleRex.Geometry.Math.Point3d p) 
        {
            double distance = 0;
            ProjectResult result= Projection.ProjectPointOnArc3d(this, p);
            // Sorting by distance to p puts the closest projection first. This assumes the
            // projection returns at least one point.
            result.Sort(p);
            distance = p.Distance(result.ProjectPoints[0].Point);
            return distance;  
        }

		public override double[] ExtremeValues() 
        {
            throw new Exception("The method or operation is not implemented.");
        }

		public override void Transform(BelleRex.Geometry.Math.Matrix3d m) 
        {
            // The radius is scaled by the stretch of the X axis only, so a non-uniform scale does
            // not keep the arc circular. Start and sweep angles stay the same because they are
            // relative to the axes.
            _XAxis = (m * _XAxis);
            _YAxis = (m * _YAxis);
            _CenterPoint = (m * _CenterPoint);            
            double length = _XAxis.Length();
            _Radius *= length;

            // Normalize the Vectors
            _XAxis.Normalize();
            _YAxis.Normalize();

            UpdateBoundingBox();
        }

        public override void Reverse()
        {            
            ParameterRange prev = paramRange;
            // Mirrors the range about 0.5. For example, 0.2 to 0.5 becomes 0.5 to 0.8, because the
            // parameter is measured from the opposite end after the reverse.
            paramRange.Start = 1.0 - prev.End;
            paramRange.End = 1.0 - prev.Start;
            // Every stored trim range is mirrored the same way, so the history stays consistent
            // with the reversed direction.
            for (int i = 0; i < paramRangeHistory.Count; i++)
            {
                prev = paramRangeHistory[i];
                paramRangeHistory[i] = new ParameterRange(1.0 - prev.End, 1.0 - prev.Start);
            }

            if (_Clockwise)
            {
                // The new start is the old end, reached by moving the full sweep in the old
                // direction. The direction then flips so the same points are covered backward.
                _StartAngle -= _SweepAngle;                
            }
            else
            {
                _StartAngle += _SweepAngle;                
            }
            _Clockwise = !_Clockwise;
        }

        public override Curve Copy()
        {
            // Not using Copy ctor for Arc3d to avoid creating new instances of XAxis and YAxis.
            Arc3d arc = new Arc3d();
            // Fields are copied member by member so the axes are not re-normalized and the trim
            // state (range, history, box) is kept as is.
            arc._StartAngle     = this._StartAngle;     
		    arc._SweepAngle     = this._SweepAngle;     
		    arc._CenterPoint    = this._CenterPoint;    
		    arc._Clockwise      = this._Clockwise;      
		    arc._Radius         = this._Radius;         
		    arc._XAxis          = this._XAxis;          
		    arc._YAxis          = this._YAxis;          
		    arc.paramRange      = this.paramRange;           
            arc.boundingBox     = this.boundingBox;
            arc.paramRangeHistory.AddRange(this.paramRangeHistory);
            return arc;
        }

        /// <summary>
        /// Remove trimmed parameters
        /// </summary>
        public override void RemoveTrimHistory()
        {
            // Folds the current trim into the geometry. The start and sweep are read before the
            // range resets, because both depend on paramRange.
            this._StartAngle = GetStartAngle();
            this._SweepAngle = GetArcSweepAngle() ;            
            SetDefaultParameterRange();
            UpdateBoundingBox();
            paramRangeHistory.Clear();
        }


        /// <summary>
        /// Creates an copy of this arc, but with xRange between 0 and 2PI. The paramRange is set to 0 and 1.
        /// </summary>
        /// <returns></returns>
        public override Curve TrimCopy()
        {            
            // Unlike Copy, the trim is folded into the start and sweep here, and the new arc gets
            // range 0 to 1 with no history.
            Arc3d arc = new Arc3d(_XAxis, _YAxis, this.GetStartAngle(), this.GetArcSweepAngle(), _CenterPoint, _Radius, _Clockwise);
            
            return arc;
        }
        
        public override List<double> Approximate(double sampleStep)
        {
            double length = Length();
            // There is always at least one interval. For example, length 10 with a step of 3 gives
            // floor(3.33) + 1 = 4 intervals and 5 parameter values.
            int sampleCount = (int)System.Math.Floor(length / System.Math.Abs(sampleStep)) + 1;                                    

            double stepSize = (paramRange.Length()) / sampleCount;

            int paramCount = sampleCount + 1;
            List<double> retList = new List<double>(paramCount);
            for (int i = 0; i < paramCount; i++)
            {
                retList.Add(paramRange.Start + (i * stepSize));
            }
            return retList;
        }

        public override List<double> Approximate(double sampleStep, bool forceSamplingOnLines)
        {
            return this.Approximate(sampleStep);
        }

        /// <summary>
        /// Approximate the arc with a specific maximum difference.
        /// </summary>
        /// <param name="maxDifference"></param>
        /// <returns></returns>
        public override List<double> ApproximateWithMaxDifference(double maxDifference)
        {
            // Clamping to the radius keeps the Acos argument at 0 or above, so the largest segment
            // angle is 180 degrees.
            if (maxDifference > _Radius)
            {
                // We do not allow a difference that is more than the radius. The count would be a minimum of 1.
                maxDifference = _Radius;
            }
            // the sweep angle of the triangle.
            double triangleSweepAngle = 2 * System.Math.Acos(1 - (maxDifference / _Radius));
            // Capping at half the sweep always gives at least 2 segments. A zero sweep would make
            // this 0, and the division below would not be finite.
            if (triangleSweepAngle > _SweepAngle.InRadians / 2.0)
            {
                triangleSweepAngle = _SweepAngle.InRadians/2.0;
            }
            // Calculate triangle count. This also equals the number of points to be generated.
            int triangleCount = (int)System.Math.Ceiling(_SweepAngle.InRadians/triangleSweepAngle);
            double stepSize = (paramRange.Length()) / triangleCount;
            List<double> retList = new List<double>(triangleCount);
            // triangleCount + 1 values are produced. The first and last are set exactly to the
            // range ends to avoid rounding drift.
            for (int i = 0; i <= triangleCount; i++)
            {
                if (i == 0)
                {
                    retList.Add(paramRange.Start);
                }
                else if (i == triangleCount)
                {
                    retList.Add(paramRange.End);
                }
                else
                {
                    retList.Add(paramRange.Start + (i * stepSize));
                }
            }
            return retList;
        }        

        public override bool EqualsCurve(Curve curve)
        {
            bool eq = false;
            if (curve is Arc3d)
            {
                Arc3d arc = curve as Arc3d;
                Point3d p1 = this.GetStartPoint();
                Point3d p2 = this.GetEndPoint();
                Point3d arcp1 = arc.GetEndPoint();
                // All points are compared in full. A reversed copy of the same arc is not equal.
                eq = arc.GetStartPoint().AreClose(p1) && arcp1.AreClose(p2) && arc._CenterPoint.AreClose(this._CenterPoint) && arc._Clockwise == this._Clockwise &&
                        ActiveTolerance.Tolerance.ModelSpace.AreClose(arc._Radius, this._Radius);                
            }
            else if (curve is PolyCurve3d)
            {
                PolyCurve3d pc = curve as PolyCurve3d;
                int segCount = pc.GetSegmentCount();
                // A polycurve counts as equal only when it has a single Arc3d segment.
                if (segCount == 1)
                {
                    Curve3d curve3d = pc.GetCurveSegmentCopy(0);
                    if (curve3d is Arc3d)
                    {
                        eq = this.EqualsCurve(curve3d as Arc3d);
                    }
                }                
            }
            return eq;
        }
    }    
}
