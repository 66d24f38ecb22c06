using System;
using System.Collections.Generic;
using BelleRex.Geometry.Math;
using BelleRex.Geometry.Operation.Distance;
using BelleRex.Geometry.Operation.Intersect;
using BelleRex.Geometry.Operation.Extend;

namespace BelleRex.Geometry.Curve
{
    [Serializable]
    public abstract class Curve
    {
        #region common

        #region trim hisotry

        /// <summary>
        /// Stack of earlier active ranges, pushed by every Trim overload and popped by UnTrim. Each
        /// temporary Trim in this class is paired with one UnTrim so the stack depth is unchanged
        /// after the call.
        /// </summary>
        protected List<ParameterRange> paramRangeHistory = new List<ParameterRange>();

        #endregion

        /// <summary>
        /// The active range; Position, Tangent, Length and the end-point getters all read it, so a
        /// Trim changes what every query sees until it is undone.
        /// </summary>
        protected ParameterRange paramRange;

        public abstract void SetDefaultParameterRange();

        /// <summary>
        /// Gets the bounding box.
        /// </summary>
        /// <value>The bounding box.</value>
        public BoundingBox3d BoundingBox
        {
            get { return boundingBox; }
        }

        /// <summary>
        /// Gets bounding box with tolarance.
        /// the bounding box is grow by tolerance.
        /// </summary>
        /// <value>The bounding box with tolerance.</value>
        public BoundingBox3d BoundingBoxWithTolerance
        {
            get
            {
                BoundingBox3d b = new BoundingBox3d(boundingBox);
                // Grows a copy, so the cached box is left unchanged. The margin is the global
                // model threshold, not a per-curve value.
                b.Grow(ActiveTolerance.Tolerance.ModelThreshold);
                return b;
            }
        }

        protected BoundingBox3d boundingBox;

        public abstract void UpdateBoundingBox();

        /// <summary>
        /// Gets the active parameter range.
        /// </summary>
        /// <value>The parameter range.</value>
        public ParameterRange ParameterRange
        {
            get { return paramRange; }
        }

        /// <summary>
        /// Gets the start point of the curve
        /// </summary>
        /// <returns></returns>
        public Point3d GetStartPoint()
        {
            return this.Position(paramRange.Start);
        }

        /// <summary>
        /// Gets the end point of the curve
        /// </summary>
        /// <returns></returns>
        public Point3d GetEndPoint()
        {
            return this.Position(paramRange.End);
        }

        /// <summary>
        /// Get the start tangent of the curve
        /// </summary>
        /// <returns></returns>
        public Vector3d GetStartTangent()
        {
            return this.Tangent(paramRange.Start);
        }

        /// <summary>
        /// Gets the end tangent of the curve
        /// </summary>
        /// <returns></returns>
        public Vector3d GetEndTangent()
        {
            return this.Tangent(paramRange.End);
        }

        /// <summary>
        /// Returns the position of the curve at the specified parameter.
        /// </summary>
        public abstract Point3d Position(double u);

        /// <summary>
        /// Returns the tangent of the curve at the specified parameter.
        /// </summary>
        public abstract Vector3d Tangent(double u);

        /// <summary>
        /// Returns the normal of the curve at the specified parameter.
        /// </summary>
        public abstract Vector3d Normal(double u);

        /// <summary>
        /// Returns the direction vector of the curve at the specified parameter.
        /// </summary>
        public abstract Vector3d Direction(double u);

        /// <summary>
        /// Returns the corresponding parameter for the specified point on the curve.
        /// </summary>
        public abstract double Parameter(Point3d p);

        /// <summary>
        /// Moves the specified point along curve with distance.
        /// </summary>
        /// <param name="startPoint">The point.</param>
        /// <param name="distance">The distance.</param>
        /// <returns></returns>
        public virtual Point3d MoveByDistance(Point3d startPoint, double distance)
        {
            // The point need not lie on the curve; it is projected first and the nearest
            // projection is used. If nothing projects, the walk starts from the range start.
            var pr = Projection.ProjectPointOnCurve(this, startPoint);//投影
            double pv = this.ParameterRange.Start;
            if (pr != null && pr.ProjectPoints.Count > 0)
            {
                pr.Sort(startPoint);
                pv = pr.ProjectPoints[0].CurveParameter;
            }
            Point3d p = MoveByDistance(pv, distance);

            return p;
        }

        /// <summary>
        /// Moves the start point to new location with specified distance.
        /// </summary>
        /// <param name="start">The start.</param>
        /// <param name="distance">The distance.</param>
        /// <returns></returns>
        public abstract Point3d MoveByDistance(double start, double distance);

        /// <summary>
        /// Computes the length of the active parameter range.
        /// </summary>
        /// <returns></returns>
        public abstract double Length();

        /// <summary>
        /// Computes the length of the curve between two specified 
        /// positions on the curve.
        /// </summary>
        /// <param name="start">The start position on the curve.</param>
        /// <param name="end">The end position on the curve.</param>
        /// <returns></returns>
        public virtual double Length(Point3d start, Point3d end)
        {
            // The initial values of start1 and end1 are overwritten right away. Only a NaN from
            // Parameter sends a point to projection, and a failed projection leaves the parameter
            // as NaN.
            ProjectResult pr = null;
            double start1 = 0.0;

            ParameterRange rn = this.ParameterRange;
            start1 = rn.Start;

            start1 = Parameter(start);
            if (double.IsNaN(start1))
            {
                //在曲线上投影此点
                pr = Projection.ProjectPointOnCurve(this, start);
                if (pr != null && pr.ProjectPoints.Count > 0)
                {
                    pr.Sort(start);
                    start1 = pr.ProjectPoints[0].CurveParameter;
                }
            }
            double end1 = this.ParameterRange.End;

            end1 = Parameter(end);
            if (double.IsNaN(end1))
            {
                //在曲线上投影此点
                pr = Projection.ProjectPointOnCurve(this, end);
                if (pr != null && pr.ProjectPoints.Count > 0)
                {
                    pr.Sort(end);
                    end1 = pr.ProjectPoints[0].CurveParameter;
                }
            }

            // Trim plus Length plus UnTrim measures a sub-range without copying the curve. UnTrim
            // must follow or the curve stays trimmed to this range.
            ParameterRange trimRn = new ParameterRange(start1, end1);
            Trim(trimRn);

            var dist = Length();
            UnTrim();

            return dist;
        }

        /// <summary>
        /// Computes the length of this curve between the specified start and 
        /// end parameters.
        /// </summary>
        /// <param name="start">The start parameter.</param>
        /// <param name="end">The end parameter.</param>
        /// <returns>The length of the curve.</returns>
        public virtual double Length(double start, double end)
        {
            // Clamping keeps the temporary trim inside the active range. For range [0,10],
            // Length(-2, 4) measures [0,4].
            start = paramRange.Clamp(start);
            end = paramRange.Clamp(end);
            Trim(new ParameterRange(start, end));
            var dist = Length();
            UnTrim();

            return dist;
        }

        /// <summary>
        /// Determines wether the curve is open or not.
        /// </summary>
        /// <returns></returns>
        public abstract bool IsOpen();

        /// <summary>
        /// Determines wether the curve is closed or not.
        /// </summary>
        /// <returns></returns>
        public abstract bool IsClosed();

        /// <summary>
        /// Determines wether the curve is planar or not.
        /// </summary>
        /// <returns></returns>
        public abstract bool IsPlanar();

        /// <summary>
        /// Determines the side of the curve a point is on.
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        public abstract CurveSide PointOnSide(Point3d p);

        /// <summary>
        /// Computes the distance between the curve and the specified point.
        /// </summary>
        /// <param name="p">The point to calculate the distance to.</param>
        /// <returns>The distance.</returns>
        public abstract double Distance(Point3d p);

        /// <summary>
        /// Computes the distance between the curve and the specified curve.
        /// </summary>
        /// <param name="curve">The other curve</param>
        /// <returns>The distance</returns>
        public virtual double Distance(Curve curve)
        {
            // A null curve gives NaN instead of an exception, so callers must test for NaN.
            if (curve == null)
            {
                return double.NaN;
            }
            double distance = double.NaN;
            // Two 2D curves keep the 2D path. Any mix is lifted to 3D first, so a 2D curve
            // measured against a 3D one is treated in 3D.
            if (this is Curve2d && curve is Curve2d)
            {
                distance = Distance2d.Distance(this as Curve2d, curve as Curve2d);
            }
            else
            {
                Curve3d c1 = null;
                if (this is Curve2d)
                {
                    c1 = Curve3dFactory.Convert2dCurveTo3d(this as Curve2d);
                }
                else if (this is Curve3d)
                {
                    c1 = this as Curve3d;
                }

                Curve3d c2 = null;
                if (curve is Curve2d)
                {
                    c2 = Curve3dFactory.Convert2dCurveTo3d(curve as Curve2d);
                }
                else if (curve is Curve3d)
                {
                    c2 = curve as Curve3d;
                }

                distance = Distance3d.Distance(c1, c2).Distance;
            }
            return distance;
        }

        /// <summary>
        /// Returns all extremes in x,y,z of this curve
        /// </summary>
        /// <returns>ref array[0] = x, array[1] = y, array[2] = z</returns>
        public abstract double[] ExtremeValues();

        /// <summary>
        /// Transforms the actual curve.
        /// </summary>
        /// <param name="m"></param>
        public abstract void Transform(Matrix3d m);

        /// <summary>
        /// Returns a new transformed curve.
        /// </summary>
        /// <param name="m"></param>
        public virtual Curve TransformCopy(Matrix3d m)
        {
            // Works on a copy so this curve keeps its geometry.
            Curve newCurve = Copy();
            newCurve.Transform(m);

            return newCurve;
        }

        #endregion

        #region trim operations

        /// <summary>
        /// Sets the active parameter range of the curve.
        /// </summary>
        public virtual void Trim(ParameterRange newRange)
        {
            // Pushes the current range before replacing it, so UnTrim restores exactly the range
            // in force before this call.
            paramRangeHistory.Add(paramRange);

            paramRange = newRange;

            this.UpdateBoundingBox();
        }

        /// <summary>
        /// Modifies the active parameter range of the curve.
        /// </summary>
        public virtual void Trim(double deltaStart, double deltaEnd)
        {
            // Positive deltas widen the range: start moves down and end moves up. For [2,8],
            // Trim(1,1) gives [1,9]; negative deltas shrink it.
            double start = paramRange.Start - deltaStart;
            double end = paramRange.End + deltaEnd;

            // The old range is pushed before Start and End are set. Assigning its fields after Add
            // leaves the pushed copy unchanged only because ParameterRange is a value type, as its
            // field assignment on a property copy in Split shows.
            paramRangeHistory.Add(paramRange);
            paramRange.Start = start;
            paramRange.End = end;

            this.UpdateBoundingBox();
        }

        /// <summary>
        /// Modifies the active parameter range of the curve.
        /// </summary>
        public virtual void TrimStart(double deltaStart)
        {
            // A positive delta moves the start lower, which lengthens the curve.
            double start = paramRange.Start - deltaStart;

            paramRangeHistory.Add(paramRange);
            paramRange.Start = start;

            this.UpdateBoundingBox();
        }

        /// <summary>
        /// Modifies the active parameter range of the curve.
        /// </summary>
        public virtual void TrimEnd(double deltaEnd)
        {
            // A positive delta moves the end higher, which lengthens the curve.
            double end = paramRange.End + deltaEnd;

            paramRangeHistory.Add(paramRange);
            paramRange.End = end;

            this.UpdateBoundingBox();
        }

        /// <summary>
        /// Untrims the curve to the lowest trimmed parameter range.
        /// </summary>
        public virtual void UnTrim()
        {
            // With an empty history this resets to the default range instead of doing nothing, so
            // an extra UnTrim discards any range set without a Trim.
            if (paramRangeHistory.Count > 0)
            {
                int index = paramRangeHistory.Count - 1;
                paramRange = paramRangeHistory[index];
                paramRangeHistory.RemoveAt(index);
            }
            else
            {
                SetDefaultParameterRange();
            }
            this.UpdateBoundingBox();
        }

        /// <summary>
        /// Untrims the curve to the initial parameter range
        /// </summary>
        public virtual void UnTrimAll()
        {
            paramRangeHistory.Clear();
            SetDefaultParameterRange();
            this.UpdateBoundingBox();
        }

        /// <summary>
        /// Removes the history of the trimming of the curve.
        /// </summary>
        public abstract void RemoveTrimHistory();

        /// <summary>
        /// Returns the amount of times the curve have been trimmed.
        /// </summary>
        public virtual int TrimCount()
        {
            return paramRangeHistory.Count;
        }

        /// <summary>
        /// Determines wether the curve is trimmed.
        /// </summary>
        public virtual bool IsTrimmed()
        {
            return paramRangeHistory.Count > 0;
        }

        /// <summary>
        /// Returns all trim operations on the curve.
        /// </summary>
        public virtual List<ParameterRange> GetTrimHistory()
        {
            // Returns a copy, so callers cannot change the stored history.
            return new List<ParameterRange>(paramRangeHistory);
        }
        #endregion

        #region reverse
        /// <summary>
        /// Reverses the
        /// </summary>
        public abstract void Reverse();

        /// <summary>
        /// Reverses the
        /// </summary>
        public virtual Curve ReverseCopy()
        {
            var newCurve = Copy();
            newCurve.Reverse();

            return newCurve;
        }
        #endregion

        #region Approximate

        /// <summary>
        /// Returns a new curve copy.
        /// </summary>
        public abstract Curve Copy();

        /// <summary>
        /// Returns a new curve copy.
        /// </summary>
        public abstract Curve TrimCopy();

        /// <summary>
        /// Determines wether the specified curve equals this curve.
        /// </summary>
        /// <param name="curve">The other curve.</param>
        public abstract bool EqualsCurve(Curve curve);

        /// <summary>
        /// Approximates the curve to a list of curve parameters.
        /// </summary>
        /// <param name="sampleStep">The sample step size.</param>
        public abstract List<double> Approximate(double sampleStep);

        /// <summary>
        /// Approximates the curve to a list of curve parameters.
        /// </summary>
        /// <param name="sampleStep">The sample step size.</param>
        /// <param name="forceSamplingOnLines">Forces sampling of linear curves (note that this can be very VERY slow)</param>
        public abstract List<double> Approximate(double sampleStep,bool forceSamplingOnLines);

        /// <summary>
        /// Approximates the curve to a list of curve parameters adapting to the curvature.
        /// </summary>
        /// <param name="maxDifference">The maximum difference.</param>
        public abstract List<double> ApproximateWithMaxDifference(double maxDifference);

        /// <summary>
        /// Approximates the curve to a list of points.
        /// </summary>
        /// <param name="sampleStep"></param>
        /// <returns></returns>
        public List<Point3d> PointApproximate(double sampleStep = 1.0)
        {
            List<double> list = Approximate(sampleStep);
            List<Point3d> pointList = new List<Point3d>(list.Count);
            // The points follow the parameter order returned by Approximate.
            list.ForEach(delegate(double u)
            {
                pointList.Add(Position(u));
            });
            return pointList;

        }

        /// <summary>
        /// Approximates the curve to a list of points adapting to the curvature.
        /// </summary>
        /// <param name="maxDifference"></param>
        /// <returns></returns>
        public List<Point3d> PointApproximateWithMaxDifference(double maxDifference)
        {
            List<double> list = ApproximateWithMaxDifference(maxDifference);
            List<Point3d> pointList = new List<Point3d>(list.Count);
            list.ForEach(delegate(double u)
            {
                pointList.Add(Position(u));

            });
            return pointList;
        }

        #endregion

        #region curve operation

        /// <summary>
        /// Projects the point onto this curve.
        /// The resulting projected point(s) are the closest and not necessarily orthogonal.
        /// </summary>
        /// <param name="p">The point.</param>
        /// <returns></returns>
        public ProjectResult Project(Point3d p)
        {
            return Projection.ProjectPointOnCurve(this, p);
        }

        /// <summary>
        /// Splits the curve at the specified point.
        /// </summary>
        /// <param name="p">The point.</param>
        /// <returns></returns>
        public SplitResult Split(Point3d p)
        {
            SplitResult sr = null;
            var pr = Project(p);
            // Returns null when the point has no projection. When there are several projections,
            // the one nearest to p is used.
            if (pr != null && pr.ProjectPoints.Count > 0)
            {
                pr.Sort(p);
                double u = pr.ProjectPoints[0].CurveParameter;
                sr = Split(u);
            }
            return sr;
        }

        /// <summary>
        /// Splits the curve at the specified curve parameter.
        /// </summary>
        /// <param name="u">The parameter.</param>
        /// <returns></returns>
        public SplitResult Split(double u)
        {
            SplitResult sr = null;

            // A parameter outside the active range gives null. Clamp then guards against small
            // tolerance overshoot that InRange accepts.
            if (paramRange.InRange(u))
            {
                u = paramRange.Clamp(u);

                //split both ways
                var newRange1 = ParameterRange;
                var newRange2 = ParameterRange;
                newRange1.End = u;
                newRange2.Start = u;

                //trim and copy curve 1
                Trim(newRange1);
                Curve c1 = TrimCopy();
                UnTrim();

                //trim and copy curve 2
                Trim(newRange2);
                Curve c2 = TrimCopy();
                UnTrim();

                sr = new SplitResult(c1, c2);
            }

            return sr;
        }

        /// <summary>
        /// Extracts the sub curve between start- and end parameters.
        /// </summary>
        /// <param name="startParam">The start param.</param>
        /// <param name="endParam">The end param.</param>
        /// <returns></returns>
        public Curve ExtractSubCurve(double startParam, double endParam)
        {
            Curve c1 = null;
            startParam = paramRange.Clamp(startParam);
            endParam = paramRange.Clamp(endParam);

            bool isClosed = this.IsClosed();
            // On an open curve, start after end is rejected. On a closed curve it means the piece
            // that runs across the seam.
            if (!isClosed && startParam > endParam)
            {
                return null;
            }

            // The piece from start to the range end is joined to the piece from the range start to
            // end, so the result runs across the seam as a poly curve. A curve that is neither
            // Curve2d nor Curve3d returns null here.
            if (endParam < startParam)
            {
                #region start > end

                if (this is Curve2d)
                {
                    Trim(new ParameterRange(startParam, paramRange.End));
                    Curve c = TrimCopy();
                    UnTrim();
                    PolyCurve2d pc1 = new PolyCurve2d(c as Curve2d);

                    Trim(new ParameterRange(paramRange.Start, endParam));
                    Curve c2 = TrimCopy();
                    UnTrim();
                    pc1.AddSegmentLast(c2 as Curve2d);
                    c1 = pc1;
                }
                else if (this is Curve3d)
                {
                    Trim(new ParameterRange(startParam, paramRange.End));
                    Curve c = TrimCopy();
                    UnTrim();
                    PolyCurve3d pc1 = new PolyCurve3d(c as Curve3d);

                    Trim(new ParameterRange(paramRange.Start, endParam));
                    Curve c2 = TrimCopy();
                    UnTrim();
                    pc1.AddSegmentLast(c2 as Curve3d);
                    c1 = pc1;
                }

                #endregion
            }
            else
            {
                //start < end
                ParameterRange pr = new ParameterRange(startParam, endParam);

                // When the whole active range is requested, the curve is copied without trimming.
                if (pr.Start == paramRange.Start && pr.End == paramRange.End)
                {
                    c1 = this.Copy();
                }
                else
                {
                    Trim(pr);
                    c1 = TrimCopy();
                    UnTrim();
                }
            }
            return c1;
        }

        #endregion

        #region tangent continous

        /// <summary>
        /// Gets the tangent to the curve at the specified parameter u.
        /// If there are no discontinuity at u then the outTan and inTan are the same.
        /// </summary>
        /// <param name="u">The u.</param>
        /// <param name="inTan">The in tan.</param>
        /// <param name="outTan">The out tan.</param>
        /// <returns></returns>
        public virtual bool GetTangentsAtPoint(double u, out Vector3d inTan, out Vector3d outTan)
        {
            inTan = Vector3d.Undefined;
            outTan = Vector3d.Undefined;

            if (paramRange.InRange(u))
            {
                // The base class sees no discontinuities, so both tangents are equal. Subclasses
                // with corners are expected to override this.
                inTan = outTan = Tangent(u);
                return true;
            }

            return false;
        }

        #endregion
        /// <summary>
        /// lengthParameter is a fraction of the arc length. Values of 0 or less map to the range
        /// start and values of 1 or more map to the range end. For length 10, a value of 0.25 walks
        /// 2.5 from the range start.
        /// </summary>
        public double Interpolate(double lengthParameter)
        {
            var paramDomain = 0.0;

            if (lengthParameter <= 0)
                return ParameterRange.Start;
            if (lengthParameter >= 1)
                return paramRange.End;

            double dist = this.Length() *lengthParameter;
            // The walk starts at ParameterRange.Start.
            Point3d p = MoveByDistance(paramRange.Start, dist);

            paramDomain = this.Parameter(p);

            return paramDomain;
        }

        #region Extend
        public Curve Extend(ExtendMethods method, CurveExend extend, double distance)
        {
            Curve c = this;
            switch (extend)
            {
                case CurveExend.CurveExtendStart:
                    c = ExtendCurve.ExtendStart(c, distance, method);
                    break;
                case CurveExend.CurveExtendEnd:
                    c = ExtendCurve.ExtendEnd(c, distance, method);
                    break;
                case CurveExend.CurveExtendBoth:
                    // Both ends use the same distance. The end is extended on the curve returned
                    // by the start extension.
                    c = ExtendCurve.ExtendStart(c, distance, method);
                    c = ExtendCurve.ExtendEnd(c, distance, method);
                    break;
                default:
                    break;
            }
            return c;
        }
        #endregion
    }
}
