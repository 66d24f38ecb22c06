using System;
using System.Collections.Generic;
using BelleRex.Geometry.Math;
using BelleRex.Geometry.Operation.Distance;

namespace BelleRex.Geometry.Curve
{
    /// <summary>
    /// A line segment, ray, or line in 2D space. NOTE: All methods ignore Z values of the points defining the line.
    /// </summary>
    [Serializable]
    public class Line2d : Curve2d
    {
        #region Private Members

        private Point3d _P1;                        //Start point of line.
        private Point3d _P2;                        //End point of line.
        private CurveExend _LineExtend;             //Line extend type.

        #endregion

        #region Properties

        /// <summary>
        /// Gets/sets start point of line.
        /// </summary>
        public Point3d P1
        {
            get
            {
                return _P1;
            }

            set
            {
                _P1 = value;
                UpdateBoundingBox();
            }
        }

        /// <summary>
        /// Gets/sets end point of line.
        /// </summary>
        public Point3d P2
        {
            get
            {
                return _P2;
            }

            set
            {
                _P2 = value;
                UpdateBoundingBox();
            }
        }

        /// <summary>
        /// Gets/sets line extend type.
        /// </summary>
        public CurveExend LineExtend
        {
            get
            {
                return _LineExtend;
            }

            set
            {
                _LineExtend = value;
                // Changing the extension changes the bounding box, so the box is rebuilt at once.
                UpdateBoundingBox();
            }
        }
        
        #endregion

        #region Constructors

        /// <summary>
        /// Default constructor.
        /// </summary>
        protected Line2d()
        {
            //Default behavior is to create a line and not extend at ends.
            this.LineExtend = CurveExend.CurveExtendNone;
        }

        /// <summary>
        /// Constructor. DOES NOT copy the given points!
        /// </summary>
        /// <param name="p1">Beginning point.</param>
        /// <param name="p2">Ending point.</param>
        public Line2d(Point3d p1, Point3d p2)
        {
            _P1 = p1;
            _P2 = p2;

            // The parameter range must be set before the bounding box is built, because the box
            // reads the start and end points through it.
            this.SetDefaultParameterRange();

            UpdateBoundingBox();

            //Default behavior is to create a line and not extend at ends.
            this.LineExtend = CurveExend.CurveExtendNone;
        }

        /// <summary>
        /// Constructor. Creates a line of a given length from the starting point in the given direction.
        /// </summary>
        /// <param name="p">The start point.</param>
        /// <param name="dir">The direction of the line.</param>
        /// <param name="length">The length of the line. WARNING: must be >= 0.</param>
        public Line2d(Point3d p, Vector3d dir, double length)
        {
            // The direction is normalized so that the length is measured in real units; a negative
            // length is clamped to zero, giving a degenerate line.
            dir.Normalize();
            if (length < 0)
            {
                length = 0;
            }

            _P1 = p;
            // For example, p=(1,1), dir=(3,4), length 10 gives P2=(7,9).
            _P2 = p + (length * dir);

            this.SetDefaultParameterRange();

            UpdateBoundingBox();

            //Default behavior is to create a line and not extend at ends.
            this.LineExtend = CurveExend.CurveExtendNone;
        }

        #endregion
        
        #region Public Methods

        /// <summary>
        /// Determines if the given line is parallel to this line. NOTE: Z values not considered.
        /// </summary>
        /// <param name="line">Line in question.</param>
        /// <returns>True, if the lines are parallel.</returns>
        public bool IsParallel(Line2d line)
        {
            Vector3d dir1 = Direction(0);
            Vector3d dir2 = line.Direction(0);

            if (dir1.IsParallelXY(dir2))
            {
                return true;
            }
            
            return false;
        }

        #endregion

        #region Curve Methods

        /// <summary>
        /// Sets defaults for parameters of the curve.
        /// </summary>
        public override void SetDefaultParameterRange()
        {
            // Parameter 0 maps to P1 and parameter 1 maps to P2, as in Position.
            paramRange = new ParameterRange(0.0, 1.0);
        }

        /// <summary>
        /// Causes object to recalculate it's bounding box using the given tolerance.
        /// </summary>
        public override void UpdateBoundingBox()
        {
            Point3d p1 = this.GetStartPoint();
            if (this.LineExtend == CurveExend.CurveExtendStart || this.LineExtend == CurveExend.CurveExtendBoth)
            {
                // Scaling the unit tangent by double.MaxValue pushes the box edge toward infinity
                // for an extended end.
                p1 -= (this.Tangent(0.0) * double.MaxValue);
            }

            Point3d p2 = this.GetEndPoint();
            if (this.LineExtend == CurveExend.CurveExtendEnd || this.LineExtend == CurveExend.CurveExtendBoth)
            {
                p2 += (this.Tangent(1.0) * double.MaxValue);
            }

            boundingBox = new BoundingBox3d(p1, p2);
        }

        /// <summary>
        /// Gets pointer to a position indicated by the given parameter.
        /// </summary>
        /// <param name="u">Parameter value associated with the desired position.</param>
        /// <returns>A new point. Null upon failure.</returns>
        public override Point3d Position(double u)
        {
            // Linear interpolation, not limited to the parameter range; u=0.5 between (0,0) and
            // (4,2) gives (2,1).
            return _P1 + (u * (_P2 - _P1));
        }

        /// <summary>
        /// Gets pointer to tangent vector indicated by the given parameter.
        /// </summary>
        /// <param name="u">Parameter value associated with the desired tangent.</param>
        /// <returns>A new vector. Null upon failure.</returns>
        public override Vector3d Tangent(double u)
        {
            // The tangent ignores u, because a line has the same tangent everywhere; Z is dropped
            // before normalizing.
            Vector3d v = _P2 - _P1;
            v.ProjectOntoXY();
            
            v.Normalize();

            return v;
        }

        /// <summary>
        /// Gets pointer to normal vector indicated by the given parameter.
        /// </summary>
        /// <param name="u">Parameter value associated with the desired normal.</param>
        /// <returns>A new vector. Null upon failure.</returns>
        public override Vector3d Normal(double u)
        {
            Vector3d v = this.Tangent(u);
            // The normal is the tangent turned counterclockwise in XY, so it points to the left
            // side.
            v.MakeOrthogonalCCWXY();

            return v;
        }

        /// <summary>
        /// Gets pointer to direction vector indicated by the given parameter.
        /// </summary>
        /// <param name="u">Parameter value associated with the desired direction.</param>
        /// <returns>A new vector. Null upon failure.</returns>
        public override Vector3d Direction(double u)
        {
            // Unlike Tangent, this vector is not normalized, so its length equals the XY length
            // from P1 to P2.
            Vector3d v = _P2 - _P1;
            v.ProjectOntoXY();
            
            return v;
        }

        /// <summary>
        /// Gets the parameter for a given point as if the point were placed on the curve.
        /// </summary>
        /// <param name="p">The point in question.</param>
        /// <returns>Corresponding parameter, NaN for requests outside the bounds of the curve.</returns>
        public override double Parameter(Point3d p)
        {
            double retval = double.NaN;

            //The point must lie on the line in order for us to give an answer.
            CurveSide side = this.PointOnSide(p);
            // Points on the extended line but outside the segment are accepted as well, so results
            // below 0 or above 1 are possible.
            if (side == CurveSide.On || side == CurveSide.OnInvalidRange)
            {
                Point3d line1 = _P1;
                Point3d line2 = _P2;

                // A degenerate line maps every point on it to 0, which avoids dividing by a zero
                // length.
                if (line1.AreCloseXY(line2))
                {
                    retval = 0.0;
                }
                else
                {
                    double dist = line1.DistanceXYSq(p);
                    double lengthSqr = line1.DistanceXYSq(line2);
                    
                    // The ratio of squared distances gives the parameter's magnitude; for a
                    // segment from (0,0) to (4,0), the point (2,0) gives sqrt(4/16)=0.5.
                    retval = System.Math.Sqrt(dist / lengthSqr);
                    
                    //If the vectors from the start point of the line to the query point and the end 
                    //point of the line are not in the same direction then the parameter is negative.
                    if ((p - line1).DotXY(_P2 - _P1) < 0)
                    {
                        retval = -retval;
                    }
                }
            }

            return retval;
        }

        /// <summary>
        /// Moves along a curve from a given parameter by a given distance and returns the last 
        /// position. If distance goes beyond end of curve, then last point on curve is returned.
        /// </summary>
        /// <param name="start">Starting parameter.</param>
        /// <param name="distance">Distance.</param>
        /// <returns>Last position on the curve.</returns>
        public override Point3d MoveByDistance(double start, double distance)
        {
            // Clamping keeps the start within the range, so the remaining length is measured from
            // a point on the curve.
            start = paramRange.Clamp(start);

            double cachedLength = (distance < 0.0) ? this.Length(paramRange.Start, start) :
                this.Length(start, paramRange.End);

            Point3d p;
            // If the move reaches or passes the end, the result snaps to that end point instead of
            // leaving the curve.
            if (System.Math.Abs(distance) < cachedLength)
            {
                p = this.Position(start) + (distance * this.Tangent(start));
            }
            else
            {
                p = (distance < 0.0) ? this.GetStartPoint() : this.GetEndPoint();
            }

            return p;
        }

        /// <summary>
        /// Length of this curve in real units.
        /// </summary>
        /// <returns>Length in real units.</returns>
        public override double Length()
        {
            Point3d p1 = this.GetStartPoint();
            Point3d p2 = this.GetEndPoint();

            return p1.DistanceXY(p2);
        }

        /// <summary>
        /// Determines if curve is open.
        /// </summary>
        /// <returns>True, if curve is open.</returns>
        public override bool IsOpen()
        {
            return true;
        }

        /// <summary>
        /// Determines if curve is closed.
        /// </summary>
        /// <returns>True, if curve is closed.</returns>
        public override bool IsClosed()
        {
            return false;
        }

        /// <summary>
        /// Determines if curve is planar.
        /// </summary>
        /// <returns>True, if curve is planar.</returns>
        public override bool IsPlanar()
        {
            return true;
        }

        /// <summary>
        /// Determines if curve is oriented clockwise.
        /// </summary>
        /// <returns>True, if the curve is oriented clockwise.</returns>
        public override bool IsClockwise()
        {
            return true;
        }

        /// <summary>
        /// Determines if curve is convex.
        /// </summary>
        /// <returns>True, if curve is convex.</returns>
        public override bool IsConvex()
        {
            return false;
        }
        
        /// <summary>
        /// Gets point's position relative to curve.
        /// </summary>
        /// <param name="p">Query point.</param>
        /// <returns>Point's position on this curve.</returns>
        public override CurveSide PointOnSide(Point3d p)
        {
            Point3d p1 = this.GetStartPoint();
            Point3d p2 = this.GetEndPoint();

            // These flags let the distance test treat an extended end as unbounded.
            bool isStart = (this.LineExtend == CurveExend.CurveExtendBoth || this.LineExtend ==
                CurveExend.CurveExtendStart);

            bool isEnd = (this.LineExtend == CurveExend.CurveExtendBoth || this.LineExtend == 
                CurveExend.CurveExtendEnd);

            double dist = Distance2d.DistancePointToLineXY(p1, p2, isStart, isEnd, p);
            CurveSide retval = CurveSide.OnInvalidRange;
            
            //Is it on line?
            if (ActiveTolerance.Tolerance.ModelSpace.IsZero(dist))
            {
                retval = CurveSide.On;
            }               
            else
            {
                //Is it on extended line?
                dist = Distance2d.DistancePointToLineXY(_P1, _P2, true, true, p);
                // A second test against the fully extended line tells a collinear point that lies
                // off the segment apart from a point that is off the line.
                if (ActiveTolerance.Tolerance.ModelSpace.IsZero(dist))
                {
                    retval = CurveSide.OnInvalidRange;
                }
                else
                {
                    Vector3d v1 = p2 - p1;
                    Vector3d v2 = p - p2;
                    // The cross product's Z sign gives the side: positive is left of P1 to P2 and
                    // negative is right.
                    double z = v1.CrossXY(v2).Z;

                    //Result is positive, if it is on left.
                    if (z > 0.0)
                    {
                        retval = CurveSide.Left;
                    }

                    //Result is negative, if it is on right.
                    if (z < 0.0)
                    {
                        retval = CurveSide.Right;
                    }
                }
            }

            return retval;
        }

        /// <summary>
        /// Determines if a point is inside the curve and a position on border line, if any.
        /// </summary>
        /// <param name="p">Query point.</param>
        /// <param name="onBorder">A boolean value indicating if the point is on the border line.</param>
        /// <returns>True, if the point is inside. False, if not.</returns>
        public override bool IsPointInside(Point3d p, out bool onBorder)
        {
            onBorder = false;

            return false;
        }

        /// <summary>
        /// Distance between a point and the line.
        /// </summary>
        /// <param name="p">The query point.</param>
        /// <returns>Distance.</returns>
        public override double Distance(Point3d p)
        {
            bool isStart = this.LineExtend == CurveExend.CurveExtendBoth || this.LineExtend == CurveExend.CurveExtendStart;
            bool isEnd = this.LineExtend == CurveExend.CurveExtendBoth || this.LineExtend == CurveExend.CurveExtendEnd;

            return Distance2d.DistancePointToLineXY(this.GetStartPoint(), this.GetEndPoint(), isStart, isEnd, p);
        }

        /// <summary>
        /// Gets the minimum and maximum parameter values of the curve at points where the slope (first derivative of
        /// the position vector of the curve with respect to its single parameter) is equal to zero. The curve domain is
        /// the parameter interval of the curve from its Domain.Start to its Domain.End.
        /// </summary>
        /// <returns>Array stating parameter value for extreme point.</returns>
        public override double[] ExtremeValues()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Transforms this object by th given matrix.
        /// </summary>
        /// <param name="m">The transformation matrix.</param>
        public override void Transform(Matrix3d m)
        {
            // The bounding box is rebuilt because both points have moved.
            this._P1 = m * this._P1;
            this._P2 = m * this._P2;

            UpdateBoundingBox();
        }

        /// <summary>
        /// Reverses the direction of curve.
        /// </summary>
        public override void Reverse()
        {
            double one = 1.0;
            ParameterRange pr = paramRange;
            // Reversing maps each parameter t to 1-t; for example, a range [0.2,0.7] becomes
            // [0.3,0.8].
            paramRange.Start = one - pr.End;
            paramRange.End = one - pr.Start;

            // The trim history is mapped the same way, so later restores stay consistent with the
            // swapped points.
            for (int i = 0; i < paramRangeHistory.Count; i++)
            {
                pr = paramRangeHistory[i];
                paramRangeHistory[i] = new ParameterRange(one - pr.End, one - pr.Start);
            }

            // The points are swapped last, after the ranges have been remapped.
            Util.Swap(ref _P1, ref _P2);
            // The extended end moves with its point.
            _LineExtend = (_LineExtend == CurveExend.CurveExtendStart) ? CurveExend.CurveExtendEnd : ((_LineExtend == CurveExend.CurveExtendEnd) ? CurveExend.CurveExtendStart : _LineExtend);
        }

        /// <summary>
        /// Creates an exact copy of this curve.
        /// </summary>
        /// <returns>The copy.</returns>
        public override Curve Copy()
        {
            // The protected constructor sets LineExtend, which calls UpdateBoundingBox before the
            // points are copied; that box is then replaced by the copied box.
            Line2d l2d = new Line2d();
            l2d._P1 = _P1;
            l2d._P2 = _P2;
            l2d.paramRange = paramRange;
            l2d.boundingBox = boundingBox;
            l2d.paramRangeHistory.AddRange(paramRangeHistory);
            l2d.LineExtend = this.LineExtend;

            return l2d;
        }

        /// <summary>
        /// Removes the trim history from this curve.
        /// </summary>
        public override void RemoveTrimHistory()
        {
            // The trimmed end points are read before the range is reset, because reading them
            // afterwards would return the untrimmed ends.
            Point3d start = GetStartPoint();
            Point3d end = GetEndPoint();
            _P1 = start;
            _P2 = end;

            this.SetDefaultParameterRange();

            UpdateBoundingBox();

            // The history is cleared last, once the points already describe the trimmed segment.
            this.paramRangeHistory.Clear();
        }

        /// <summary>
        /// Creates an exact copy of this (trimmed) curve. The returned object must be freed by the caller.
        /// </summary>
        /// <returns>A new trimmed curve.</returns>
        public override Curve TrimCopy()
        {
            return new Line2d(this.GetStartPoint(), this.GetEndPoint());
        }

        /// <summary>
        /// Approximates this curve and returns a list of points, including both end points.
        /// </summary>
        /// <param name="sampleStep">The sample step in real units.</param>
        /// <returns>Array of sample param values.</returns>
        public override List<double> Approximate(double sampleStep)
        {
            return this.Approximate(sampleStep, false);
        }

        /// <summary>
        /// Approximates this curve and returns a list of points, including both end points.
        /// </summary>
        /// <param name="maxDifference">The maximum difference between the vector created by 
        /// approximation shape and the true curve.</param>
        /// <returns>Array of sample param values.</returns>
        public override List<double> ApproximateWithMaxDifference(double maxDifference)
        {
            // The tolerance is passed as a sample step; with sampling not forced, one segment is
            // used either way.
            return this.Approximate(maxDifference, false);
        }

        /// <summary>
        /// Approximates this curve and returns a list of points, including both end points.
        /// </summary>
        /// <param name="sampleStep">The sample step in real units.</param>
        /// <param name="forceSamplingOnLines">Force sampling on lines.</param>
        /// <returns>Array of sample param values.</returns>
        public override List<double> Approximate(double sampleStep, bool forceSamplingOnLines)
        {
            double radiansPerSample = this.Length();

            int segments = 1;
            if (forceSamplingOnLines)
            {
                // For example, a length of 10 with a step of 3 gives floor(3.33)+1 = 4 segments,
                // or 5 values.
                segments = (int)(System.Math.Floor(radiansPerSample / System.Math.Abs(sampleStep)) + 1);
            }

            double paramStep = paramRange.Length() / segments;
            int count = segments + 1;

            List<double> values = new List<double>(count);
            for (int i = 0; i < count - 1; i++)
            {
                values.Add(paramRange.Start + i * paramStep);
            }

            // The exact end value is added separately so that rounding in the step cannot miss the
            // end.
            values.Add(paramRange.End);

            return values;
        }

        /// <summary>
        /// Determines if the curve is the equal to the given curve.
        /// </summary>
        /// <param name="curve">The curve in question.</param>
        /// <returns>True, if the line is the same as the given line; false, otherwise.</returns>
        public override bool EqualsCurve(Curve curve)
        {
            bool retval = false;
            if (curve is Line2d)
            {
                Line2d line = curve as Line2d;

                Point3d sp = GetStartPoint();
                Point3d ep = GetEndPoint();

                Point3d sp1 = line.GetStartPoint();
                Point3d ep1 = line.GetEndPoint();

                // The comparison is direction-sensitive: a reversed copy of the same segment does
                // not count as equal.
                retval = sp1.AreCloseXY(sp) && ep1.AreCloseXY(ep);
            }
            else if (curve is PolyCurve2d)
            {
                PolyCurve2d pc = curve as PolyCurve2d;

                int count = pc.GetSegmentCount();
                // A polycurve counts as equal only when it has exactly one segment and that
                // segment is a line.
                if (count == 1)
                {
                    Curve2d c2d = pc.GetCurveSegmentCopy(0);
                    if (c2d is Line2d)
                    {
                        retval = this.EqualsCurve(c2d as Line2d);
                    }
                }
            }
            
            return retval;
        }

        /// <summary>
        /// Utility function to see if the given param value is in the extended range of the line.
        /// </summary>
        /// <param name="param">The given param value.</param>
        /// <returns>True, if the param value is in the extended range of the line.</returns>
        public bool InRangeExtended(double param)
        {
            if (this.LineExtend == CurveExend.CurveExtendBoth)
            {
                return true;
            }
            else if (this.LineExtend == CurveExend.CurveExtendNone)
            {
                ParameterRange pr = this.ParameterRange;
                return pr.InRange(param);
            }
            else if (this.LineExtend == CurveExend.CurveExtendStart)
            {
                ParameterRange pr = this.ParameterRange;
                return pr.InRange(param) || param < pr.Start;
            }

            // The remaining case is an extension at the end only, where parameters above the
            // range end are accepted.
            return (ParameterRange.InRange(param) || param > ParameterRange.End);
        }

        #endregion
    }
}
