/*
 * Models a straight line where u maps linearly from _P1 at 0 to _P2 at 1, and the visible part is
 * chosen by the inherited parameter range. LineExtend can make the start, the end or both
 * unbounded. This changes the bounding box, the side and distance tests, and InRangeExtended. Each
 * setter recomputes the bounding box, and Reverse, Copy and RemoveTrimHistory keep the endpoints,
 * the range, the trim history and the extension flags consistent.
 */
using BelleRex.Geometry.Math;
using System;
using System.Collections.Generic;

namespace BelleRex.Geometry.Curve
{
	[Serializable]
	public class Line3d : Curve3d
	{
		/// <summary>
		/// These are the raw defining points, independent of trimming. Position(0) is _P1 and
		/// Position(1) is _P2.
		/// </summary>
		Point3d _P1;
		Point3d _P2;
		CurveExend _LineExtend;		
		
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

        public CurveExend LineExtend
        {
            get
            {
                return _LineExtend;
            }
            set
            {
                _LineExtend = value;
                UpdateBoundingBox();
            }
        }

	    protected Line3d()
		{
			LineExtend = CurveExend.CurveExtendNone;
		}
		
		public Line3d(Point3d p1, Point3d p2)
		{
			_P1 = p1;
			_P2 = p2;
			SetDefaultParameterRange();
			UpdateBoundingBox();
			LineExtend = CurveExend.CurveExtendNone;
		}

		/// <summary>
		/// dir is normalized, so P2 lies exactly length away from p. A negative length is clamped
		/// to 0, which leaves P2 equal to P1.
		/// </summary>
		public Line3d(Point3d p, Vector3d dir, double length)
		{
			dir.Normalize();

            if (length < 0.0)
            {
                length = 0.0;
            }

			_P1 = p;
			_P2 = p + length * dir;
			SetDefaultParameterRange();
			UpdateBoundingBox();
			LineExtend = CurveExend.CurveExtendNone;
		}

		/// <summary>
		/// Copies the 2D line's bounding box, points, parameter range and trim history. LineExtend
		/// is reset to none rather than copied.
		/// </summary>
		public Line3d(Line2d line)
		{
			this.boundingBox = line.BoundingBox;
            _P1 = line.P1;
            _P2 = line.P2;
            this.paramRange = line.ParameterRange;
            this.paramRangeHistory.AddRange(line.GetTrimHistory());

            UpdateBoundingBox();
			LineExtend = CurveExend.CurveExtendNone;
		}

        /// <summary>
        /// Compares Direction(0) of both lines, so only orientation counts and not position or
        /// trimming.
        /// </summary>
        public bool IsParallel(Line3d line)
        {
            Vector3d v = Direction(0);
            Vector3d z = line.Direction(0);
            if (v.IsParallel(z))
            {
                return true;
            }

            return false;
        }
		
		public override void SetDefaultParameterRange()
		{
			paramRange = new ParameterRange(0, 1);
		}
		
		/// <summary>
		/// An extended end is pushed along the unit tangent by double.MaxValue, so the box grows
		/// without practical limit on that side.
		/// </summary>
		public override void UpdateBoundingBox()
		{
            Point3d spt = GetStartPoint();
            if (LineExtend == CurveExend.CurveExtendStart || LineExtend == CurveExend.CurveExtendBoth)
            {
                spt = spt - Tangent(0) * double.MaxValue;
            }

            Point3d ept = GetEndPoint();
            if (LineExtend == CurveExend.CurveExtendEnd || LineExtend == CurveExend.CurveExtendBoth)
            {
                ept = ept + Tangent(1) * double.MaxValue;
            }

            boundingBox = new BoundingBox3d(spt, ept);
		}

        public override Point3d Position(double u)
        {
            return _P1 + u * (_P2 - _P1);
        }

        public override Vector3d Tangent(double u)
        {
            Vector3d vt = (_P2 - _P1);
            vt.Normalize();
            return vt;
        }

        public override Vector3d Normal(double u)
        {
            return Normal(u, Vector3d.Zaxis);
        }

        /// <summary>
        /// The endpoints are projected onto the plane through the origin with normal zAxis. If
        /// their projections coincide, the line runs along zAxis. Otherwise the ^ product of zAxis
        /// and the direction is normalized and returned.
        /// </summary>
        public override Vector3d Normal(double u, Vector3d zAxis)
        {
            Plane plane = new Plane(zAxis, Point3d.Origin);
            Point3d p1 = plane.Project(_P1);
            Point3d p2 = plane.Project(_P2);

            if (p1.DistanceSq(p2) > 0)
            {
                Vector3d v = zAxis ^ Direction(u);
                v.Normalize();
                return v;
            }

            //The normal cannot be defined since the line is parallel to the z axis.
            return Vector3d.Undefined;
        }


        public override Vector3d Direction(double u)
        {
            return _P2 - _P1;
        }

        /// <summary>
        /// Returns NaN when the point is off the infinite line. The parameter comes from the
        /// distance ratio and ignores the trim range. Example: with P1=(0,0,0), P2=(2,0,0) and
        /// p=(1,0,0), distSq1=1 and distSq2=4, so u=0.5. For p=(-1,0,0) the dot product is
        /// negative, so u=-0.5.
        /// </summary>
        public override double Parameter(Point3d p)
        {
            double u = Double.NaN;
            CurveSide side = PointOnSide(p);
            if (side == CurveSide.On || side == CurveSide.OnInvalidRange)
            {
                Point3d P1 = _P1;
                Point3d P2 = _P2;

                if (P1.AreClose(P2))
                {
                    u = 0.0;
                }
                else
                {
                    double distSq1 = P1.DistanceSq(p);
                    double distSq2 = P1.DistanceSq(P2);
                    u = System.Math.Sqrt(distSq1 / distSq2);

                    if ((p - P1).Dot(_P2 - _P1) < 0)
                    {
                        u = -u;
                    }
                }

            }

            return u;
        }

        /// <summary>
        /// start is clamped into the range first. The available length is measured toward the range
        /// start for a negative distance, or toward the range end otherwise. A move that reaches or
        /// exceeds that length snaps to the start or end point instead of leaving the segment.
        /// </summary>
        public override Point3d MoveByDistance(double start, double distance)
        {
            start = paramRange.Clamp(start);

            double length;
            if (distance < 0)
            {
                length = Length(paramRange.Start, start);
            }
            else
            {
                length = Length(start, paramRange.End);
            }

            Point3d ret;
            if (System.Math.Abs(distance) < length)
            {
                Vector3d dir = Tangent(start);

                ret = Position(start) + distance * dir;
            }
            else
            {
                if (distance < 0)
                {
                    ret = GetStartPoint();
                }
                else
                {
                    ret = GetEndPoint();
                }
            }
            
            return ret;
        }


        public override double Length()
        {
            return GetStartPoint().Distance(GetEndPoint());
        }

        public override double Length(Point3d start, Point3d end)
        {
            ProjectResult pr = Projection.ProjectPointOnLine3d(this, start);
            _ = pr.ProjectPoints[0].Point;

            pr = Projection.ProjectPointOnLine3d(this, end);
            _ = pr.ProjectPoints[0].Point;

            return start.Distance(end);
        }

        public override bool IsOpen()
        {
            return true;
        }
        public override bool IsClosed()
        {
            return false;
        }
        public override bool IsPlanar()
        {
            return false;
        }

        /// <summary>
        /// First tests the distance to the trimmed segment, honoring the extension flags, and
        /// returns On when it is zero within model tolerance. Otherwise a zero distance to the
        /// infinite line through _P1 and _P2 gives OnInvalidRange, and anything else gives Outside.
        /// </summary>
        public override CurveSide PointOnSide(Point3d p)
        {
            Point3d ps = GetStartPoint();
            Point3d pe = GetEndPoint();
            
            bool extendStart = LineExtend == CurveExend.CurveExtendStart || LineExtend == CurveExend.CurveExtendBoth;            
            bool extendEnd = LineExtend == CurveExend.CurveExtendEnd || LineExtend == CurveExend.CurveExtendBoth;
            
            double dis = BelleRex.Geometry.Operation.Distance.Distance3d.DistancePointToLine(ps, pe, extendStart, extendEnd, p).Distance;

            CurveSide side = CurveSide.OnInvalidRange;

            if (ActiveTolerance.Tolerance.ModelSpace.IsZero(dis))
            {
                side = CurveSide.On;
            }
            else
            {
                dis = BelleRex.Geometry.Operation.Distance.Distance3d.DistancePointToInfiniteLine(_P1, _P2, p).Distance;

                if (ActiveTolerance.Tolerance.ModelSpace.IsZero(dis))
                {
                    side = CurveSide.OnInvalidRange;
                }
                else
                {
                    side = CurveSide.Outside;
                }
            }
            return side;
        }

        /// <summary>
        /// Extended ends are treated as unbounded, so a point beyond an extended end is measured to
        /// the line rather than to the endpoint.
        /// </summary>
        public override double Distance(Point3d p)
        {
            bool extendStart = LineExtend == CurveExend.CurveExtendStart || LineExtend == CurveExend.CurveExtendBoth;
            bool extendEnd = LineExtend == CurveExend.CurveExtendEnd || LineExtend == CurveExend.CurveExtendBoth;
            double dis = BelleRex.Geometry.Operation.Distance.Distance3d.DistancePointToLine(GetStartPoint(), GetEndPoint(), extendStart, extendEnd, p).Distance;
            return dis;
        }

        public override double[] ExtremeValues()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Only the defining points are transformed. The parameter range and trim history are
        /// unchanged, so the same fraction of the line stays visible.
        /// </summary>
        public override void Transform(Matrix3d m)
        {
            _P1 = m * _P1;
            _P2 = m * _P2;

            UpdateBoundingBox();
        }

        /// <summary>
        /// Each range [s,e] is mirrored to [1-e,1-s] around the full [0,1] span. For example, a
        /// history entry [0.2,0.7] becomes [0.3,0.8]. Swapping the points keeps the same visible
        /// geometry. Start and end extension flags are exchanged, while Both and None stay as they
        /// are.
        /// </summary>
        public override void Reverse()
        {
            double range = 1.0;
            ParameterRange pr = paramRange;
            paramRange.Start = range - pr.End;
            paramRange.End = range - pr.Start;

            for (int i = 0; i < paramRangeHistory.Count; i++)
            {
                pr = paramRangeHistory[i];
                paramRangeHistory[i] = new ParameterRange(range - pr.End, range - pr.Start);
            }

            Util.Swap(ref _P1, ref _P2);
            _LineExtend = (_LineExtend == CurveExend.CurveExtendStart) ? CurveExend.CurveExtendEnd : ((_LineExtend == CurveExend.CurveExtendEnd) ? CurveExend.CurveExtendStart : _LineExtend);
        }


        /// <summary>
        /// Fields are copied directly through the protected constructor. Setting LineExtend last
        /// recomputes the bounding box from the copied points and range.
        /// </summary>
        public override Curve Copy()
        {
            Line3d line = new Line3d();
            line._P1 = _P1;
            line._P2 = _P2;
            line.paramRange = this.paramRange;
            line.boundingBox = this.boundingBox;
            line.paramRangeHistory.AddRange(this.paramRangeHistory);
            line.LineExtend = this.LineExtend;
            return line;
        }

        /// <summary>
        /// The visible endpoints become the new defining points, so the geometry stays the same
        /// while the range resets to [0,1] and the history is cleared.
        /// </summary>
        public override void RemoveTrimHistory()
        {
            Point3d p1 = GetStartPoint();
            Point3d p2 = GetEndPoint();

            _P1 = p1;
            _P2 = p2;

            SetDefaultParameterRange();
            UpdateBoundingBox();
            paramRangeHistory.Clear();
        }

        public override Curve TrimCopy()
        {
            return new Line3d(GetStartPoint(), GetEndPoint());
        }

        public override List<double> Approximate(double sampleStep)
        {
            return Approximate(sampleStep, false);
        }

        public override List<double> ApproximateWithMaxDifference(double maxDifference)
        {
            // With sampling on lines off, maxDifference does not change the result: it is always
            // just the range start and end.
            return Approximate(maxDifference, false);
        }

        /// <summary>
        /// Without forced sampling, only the two range ends are returned. With it, the range is
        /// divided into floor(length/|step|)+1 equal parts. For example, length 10 and step 3 gives
        /// 4 parts and 5 parameters, with the last one set exactly to the range end.
        /// </summary>
        public override List<double> Approximate(double sampleStep, bool forceSamplingOnLines)
        {
            double length = Length();

            int segNum = 1;
            if (forceSamplingOnLines)
            {
                segNum = (int)System.Math.Floor(length / System.Math.Abs(sampleStep)) + 1;
            }

            double param = paramRange.Length() / segNum;
            int num = segNum + 1;
            List<double> parameters = new List<double>(num);
            for (int i = 0; i < num - 1; i++)
            {
                parameters.Add(paramRange.Start + i * param);
            }
            parameters.Add(paramRange.End);

            return parameters;
        }

        /// <summary>
        /// Endpoints are compared in order, so a reversed copy of the same line is not equal. A
        /// PolyCurve3d matches only if it has exactly one segment and that segment is an equal
        /// Line3d.
        /// </summary>
        public override bool EqualsCurve(Curve curve)
        {
            bool ret = false;
            if (curve is Line3d)
            {
                Line3d line = (Line3d)curve;
                Point3d ps = this.GetStartPoint();
                Point3d pe = this.GetEndPoint();
                Point3d pse = line.GetStartPoint();
                Point3d ppe = line.GetEndPoint();

                ret = pse.AreClose(ps) && ppe.AreClose(pe);

            }
            else if (curve is PolyCurve3d)
            {
                PolyCurve3d pl = (PolyCurve3d)curve;
                int segCount = pl.GetSegmentCount();
                if (segCount == 1)
                {
                    Curve3d plC = pl.GetCurveSegmentCopy(0);
                    if (plC is Line3d)
                    {
                        ret = this.EqualsCurve((Line3d)plC);
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// With an extended start, any param below the range start counts; with an extended end,
        /// any param above the range end counts.
        /// </summary>
        public bool InRangeExtended(double param)
        {
            // With both ends extended, every parameter value is accepted.
            if (LineExtend == CurveExend.CurveExtendBoth)
            {
                return true;
            }
            else if (LineExtend == CurveExend.CurveExtendNone)
            {
                return ParameterRange.InRange(param);
            }
            else if (LineExtend == CurveExend.CurveExtendStart)
            {
                return ParameterRange.InRange(param) || param < ParameterRange.Start;
            }
            else
            {
                // Any LineExtend value not handled above, such as CurveExtendEnd, reaches this
                // branch and accepts values above the range end.
                return ParameterRange.InRange(param) || param > ParameterRange.End;
            }            
        }
	}

}
