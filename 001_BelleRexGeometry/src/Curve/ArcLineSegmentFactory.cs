using System;
using System.Collections.Generic;
using System.Linq;
using BelleRex.Geometry.Math;

namespace BelleRex.Geometry.Curve
{
    /// <summary>
    /// A factory to identify and construct lines and arcs from an polygon without knowing the
    /// source of the polygon (i.e. it may be internal or from a 3rd party library.)
    /// </summary>
    public class ArcLineSegmentFactory
    {
        /// <summary>
        /// Largest allowed gap between a chord and its arc; DistanceFromChordToArc compares against
        /// this for every chord it tests.
        /// </summary>
        public double MaxErrorFromChord { get; set; }
        /// <summary>
        /// Fitted circles with a radius at or above this are refused and their points become lines,
        /// since a near-straight run gives a huge, unstable radius.
        /// </summary>
        public double MaxRadius { get; set; }
        /// <summary>
        /// Three points can start or extend an arc only while their two consecutive spacings differ
        /// by less than this.
        /// </summary>
        public double DistanceToleranceForArcPoints { get; set; }
        public double RadiusTolerance { get; set; }
        /// <summary>
        /// Counted as indices from start to end inclusive; a shorter run under an arc is written
        /// out as individual lines.
        /// </summary>
        public int MinPointsOnArc { get; set; }
        /// <summary>
        /// In degrees; an arc whose accumulated sweep exceeds this is split into pieces of at most
        /// this sweep.
        /// </summary>
        public double MaxSweepAngle { get; set; }
        /// <summary>
        /// Largest angle allowed between a chord direction and the arc tangent at the same end.
        /// </summary>
        public Angle MaxTangentAngularDiff { get; set; }

        /// <summary>
        /// Holds the arc being grown across calls to ExtractSegments; ExtractSegments reads it and
        /// resets it to null.
        /// </summary>
        private Arc2d _CurrentArc = null;
        /// <summary>
        /// In degrees; ExtractSegments uses it to choose between one arc and a split.
        /// </summary>
        private double _AccumulatedSweepAngle = 0;

        private List<Curve2d> _SegmentList = null;
        
        public ArcLineSegmentFactory()
        {
            MaxErrorFromChord = 1.0;
            MaxRadius = 10000.0;
            DistanceToleranceForArcPoints = 1.0;
            // The default radius tolerance is the model epsilon, so only points that lie almost
            // exactly on the circle extend an arc.
            RadiusTolerance = ActiveTolerance.Tolerance.ModelSpace.Epsilon;
            MinPointsOnArc = 5;
            MaxSweepAngle = 180.0;
            MaxTangentAngularDiff = Angle.FromDegrees(30);
        }

        public List<Curve2d> IdentifySegmentsOld(List<Point3d> pointList)
        {
            // Each run starts a new list and resets the arc state, so one factory can be reused,
            // but it cannot be shared between threads.
            _SegmentList = new List<Curve2d>();

            // we must have at least 3 points for any valid curve
            _CurrentArc = null;
            _AccumulatedSweepAngle = 0;
            int n = pointList.Count;
            // With two points one line is produced; with zero or one the list stays empty.
            if (n < 3)
            {
                if (n > 1)
                {
                    ExtractSegments(pointList, 0, 1);
                }
                return _SegmentList;
            }

            Point3d p0 = pointList[0], p1 = pointList[1];
            int start = 0;
            int i;
            int end = 0;
            for (i = 2; i < n; i++)
            {
                end = i;
                Point3d p2 = pointList[i];

                double distance1 = p0.Distance(p1);
                double distance2 = p1.Distance(p2);
                if (System.Math.Abs(distance1 - distance2) < DistanceToleranceForArcPoints)
                {
                    // all consecutive three points are at the same distance?
                    if (_CurrentArc == null)
                    {
                        _AccumulatedSweepAngle = 0;
                        _CurrentArc = ArcFactory.CreateArc(p0, p1, p2);
                        if (_CurrentArc != null)
                        {
                            if (_CurrentArc.Radius >= MaxRadius)
                            {
                                _CurrentArc = null;
                                // ExtractSegments returns the index it stopped at, so after a
                                // rejection the next run begins at the last accepted point.
                                start = ExtractSegments(pointList, start, end - 1);
                            }
                            else
                            {
                                double d = DistanceFromChordToArc(p0, p1, _CurrentArc);
                                double d12 = DistanceFromChordToArc(p1, p2, _CurrentArc);
                                bool bIsGoodArc = d <= MaxErrorFromChord && d12 <= MaxErrorFromChord;
                                if (bIsGoodArc)
                                {
                                    _AccumulatedSweepAngle = _CurrentArc.GetArcSweepAngle().InDegrees;
                                }
                                else
                                {
                                    _CurrentArc = null;
                                    start = ExtractSegments(pointList, start, end - 1);
                                }
                            }
                        }
                        else
                        {
                            start = ExtractSegments(pointList, start, end - 1);
                        }
                    }
                    else
                    {
                        // be careful about testing the point. if we use another point that
                        // was the start of a curve, we would have a circle == 0 which in
                        // ArcFactory.CreateArc will lead to a circle with a center at the
                        // start point with 0 radius. Since we always test the current point,
                        // the algebra below works.
                        double radius = p2.DistanceXY(_CurrentArc.CenterPoint);
                        if (System.Math.Abs(_CurrentArc.Radius - radius) > RadiusTolerance)
                        {
                            start = ExtractSegments(pointList, start, end - 1);
                        }
                        else
                        {
                            // to accommodate error, flatten the point to the existing
                            // arc. This may be over refined because we are working
                            // with an existing arc.
                            Point3d p = new Circle(_CurrentArc).Project(p1);
                            // Both points are moved onto the current circle so the chord test
                            // measures curvature and not survey noise.
                            Point3d p12 = new Circle(_CurrentArc).Project(p2);
                            Arc2d arc12 = new Arc2d(p, p12, _CurrentArc.CenterPoint, _CurrentArc.Clockwise);
                            double d = DistanceFromChordToArc(p, p12, arc12);
                            if (d > MaxErrorFromChord)
                            {
                                start = ExtractSegments(pointList, start, end - 1);
                            }
                            else
                            {
                                double sweepAngle = arc12.GetArcSweepAngle().InDegrees;
                                _AccumulatedSweepAngle += sweepAngle;
                            }
                        }
                    }
                }
                else
                {
                    start = ExtractSegments(pointList, start, end - 1);
                }

                // next segment
                p0 = p1;
                p1 = p2;
            }

            // extract any remaining arcs or lines
            while (start < end)
            {
                start = ExtractSegments(pointList, start, end);
            }

            return _SegmentList;
        }

        public List<Curve2d> IdentifySegments(List<Point3d> pointList)
        {
            // plan on doing lots of floating point arithmetic in 2d,
            // so reduce tolerance
            double oldTolerance = ActiveTolerance.Tolerance.ModelThreshold;
            try
            {
                ActiveTolerance.Tolerance.ModelThreshold = 1E-14;

                _SegmentList = new List<Curve2d>();

                // we must have at least 3 points for any valid curve
                _CurrentArc = null;
                _AccumulatedSweepAngle = 0;
                int n = pointList.Count;
                if (n < 3)
                {
                    if (n > 1)
                    {
                        ExtractSegments(pointList, 0, 1);
                    }
                    return _SegmentList;
                }

                int start = 0;
                int i;
                int end = 0;

                for (i = 2; i < n; i++)
                {
                    end = i;
                    // Each window is taken again from the list rather than carried forward,
                    // because the index i can move back (see the tangent reset below).
                    Point3d p0 = pointList[i - 2];
                    Point3d p1 = pointList[i - 1];
                    Point3d p2 = pointList[i];

                    double distance1 = p0.Distance(p1);
                    double distance2 = p1.Distance(p2);
                    if (System.Math.Abs(distance1 - distance2) < DistanceToleranceForArcPoints)
                    {
                        // all consecutive three points are at the same distance?
                        if (_CurrentArc == null)
                        {
                            _AccumulatedSweepAngle = 0;
                            _CurrentArc = ArcFactory.CreateArc(p0, p1, p2);
                            if (_CurrentArc != null)
                            {
                                Vector3d v01 = p1 - p0;
                                Vector3d v12 = p2 - p1;
                                // An arc through three points can bend the wrong way compared with
                                // the point spacing; if a chord strays more than
                                // MaxTangentAngularDiff from the tangent, no arc is started.
                                if (v01.Angle(_CurrentArc.GetStartTangent()) > MaxTangentAngularDiff || v12.Angle(_CurrentArc.GetEndTangent()) > MaxTangentAngularDiff)
                                {
                                    _CurrentArc = null;
                                }
                            }
                            if (_CurrentArc != null)
                            {
                                if (_CurrentArc.Radius >= MaxRadius)
                                {
                                    _CurrentArc = null;
                                    start = ExtractSegments(pointList, start, end - 1);
                                }
                                else
                                {
                                    double d = DistanceFromChordToArc(p0, p1, _CurrentArc);
                                    double d12 = DistanceFromChordToArc(p1, p2, _CurrentArc);
                                    bool bIsGoodArc = d <= MaxErrorFromChord && d12 <= MaxErrorFromChord;
                                    if (bIsGoodArc)
                                    {
                                        _AccumulatedSweepAngle = _CurrentArc.GetArcSweepAngle().InDegrees;
                                    }
                                    else
                                    {
                                        _CurrentArc = null;
                                        start = ExtractSegments(pointList, start, end - 1);
                                    }
                                }
                            }
                            else
                            {
                                start = ExtractSegments(pointList, start, end - 1);
                            }
                        }
                        else
                        {
                            // The trial arc is refitted through the run's start, its middle point
                            // and the new point, so the fit spreads over the whole run instead of
                            // drifting from its first three points.
                            int mid = (start + end) / 2;
                            Arc2d trialArc = ArcFactory.CreateArc(_CurrentArc.GetStartPoint(), pointList[mid], p2);
                            Vector3d v01 = pointList[start + 1] - pointList[start];
                            Vector3d v12 = pointList[end] - pointList[end - 1];
                            if (trialArc == null)
                            {
                                start = ExtractSegments(pointList, start, end - 1); // no arc defined
                            }
                            else if (v01.Angle(trialArc.GetStartTangent()) > MaxTangentAngularDiff)
                            {
                                _AccumulatedSweepAngle = 0;
                                _CurrentArc = null;
                                // When the start tangent breaks, only the first two chords of the
                                // run are emitted and the loop goes back to start + 2. The for
                                // loop then adds one, so the next window begins just after the
                                // emitted part.
                                end = i = start + 2;
                                start = ExtractSegments(pointList, start, end - 1);
                            }
                            else if (v12.Angle(trialArc.GetEndTangent()) > MaxTangentAngularDiff)
                            {
                                start = ExtractSegments(pointList, start, end - 1);
                            }
                            else
                            {
                                // be careful about testing the point. if we use another point that
                                // was the start of a curve, we would have a circle == 0 which in
                                // ArcFactory.CreateArc will lead to a circle with a center at the
                                // start point with 0 radius. Since we always test the current point,
                                // the algebra below works.
                                double radius = p2.DistanceXY(_CurrentArc.CenterPoint);
                                Vector3d startTangent = _CurrentArc.Direction(_CurrentArc.ParameterRange.End);
                                Vector3d endTangent = p2 - _CurrentArc.GetEndPoint();
                                if (System.Math.Abs(_CurrentArc.Radius - radius) > RadiusTolerance)
                                {
                                    start = ExtractSegments(pointList, start, end - 1);
                                }
                                else if (startTangent.DotXY(endTangent) <= 0)
                                {
                                    start = ExtractSegments(pointList, start, end - 1);
                                }
                                else
                                {
                                    bool errorCondition = false;
                                    // check to make sure that the new point is on the arc
                                    for (int j = end - 1; j > start; j--)
                                    {
                                        double rad = pointList[j].DistanceXY(trialArc.CenterPoint);
                                        if (System.Math.Abs(trialArc.Radius - rad) > RadiusTolerance)
                                        {
                                            errorCondition = true;
                                            break;
                                        }
                                    }

                                    // check to make sure that the sections between the midpoints of the
                                    // arc segment are all within chord error
                                    if (!errorCondition)
                                    {
                                        Circle trialCircle = new Circle(trialArc);
                                        // Only the chords past the middle are tested, since the
                                        // earlier half already passed when the arc was grown
                                        // before.
                                        for (int j = end - 1; j > mid; j--)
                                        {
                                            Point3d p = trialCircle.Project(pointList[j]);
                                            Point3d p12 = trialCircle.Project(pointList[j + 1]);
                                            double e = DistanceFromChordToArc(p, p12, trialArc);
                                            if (e > MaxErrorFromChord)
                                            {
                                                errorCondition = true;
                                                break;
                                            }
                                        }
                                    }

                                    if (errorCondition)
                                    {
                                        start = ExtractSegments(pointList, start, end - 1);
                                    }
                                    else
                                    {
                                        // check to see if the trial arc is too large
                                        if (trialArc.Radius >= MaxRadius)
                                        {
                                            start = ExtractSegments(pointList, start, end - 1);
                                        }
                                        else
                                        {
                                            // this is our new arc
                                            _CurrentArc = trialArc;
                                            _AccumulatedSweepAngle = _CurrentArc.GetArcSweepAngle().InDegrees;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // the distance between the two points is too large
                        start = ExtractSegments(pointList, start, end - 1);
                    }
                }

                // extract any remaining arcs or lines
                while (start < end)
                {
                    start = ExtractSegments(pointList, start, end);
                }
            }
            finally
            {
                ActiveTolerance.Tolerance.ModelThreshold = oldTolerance;
            }

            return _SegmentList;
        }

        /// <summary>
        /// This method will take the current _CurrentArc (if _CurrentArc != null)
        /// and extract at least a line from start to end. If the _CurrentArc matches
        /// all the points, the arc will be extracted. No error checking is done because
        /// the call to append an arc or line is assume to have been already done.
        /// If the accumulated sweep exceeds MaxSweepAngle, the range will be split
        /// into several arcs.
        /// </summary>
        /// <param name="pointList"></param>
        /// <param name="startIndex"></param>
        /// <param name="endIndex"></param>
        private int ExtractSegments(List<Point3d> pointList, int startIndex, int endIndex)
        {
            // With no list there is nowhere to add segments, so the range is skipped but still
            // reported as consumed.
            if (_SegmentList == null) return endIndex;

            if (_CurrentArc != null)
            {
                if (endIndex - startIndex + 1 >= MinPointsOnArc)
                {
                    //// add the accumulated arcs
                    if (_AccumulatedSweepAngle <= MaxSweepAngle)
                    {
                        // add a single arc over the entire range
                        Point3d startPoint = pointList[startIndex];
                        // One arc is built from the start point and the accumulated sweep, so its
                        // end follows from the sweep and is not snapped to pointList[endIndex].
                        _SegmentList.Add(new Arc2d(startPoint, Angle.FromDegrees(_AccumulatedSweepAngle), _CurrentArc.CenterPoint, _CurrentArc.Clockwise));
                    }
                    else
                    {
                        // extract using max segments
                        int workingStart = startIndex;
                        while (workingStart < endIndex)
                        {
                            int workingEnd = workingStart;
                            double sweepAngle = 0;

                            for (int j = workingStart; j < endIndex; j++)
                            {
                                Vector3d v0 = pointList[j] - _CurrentArc.CenterPoint;
                                Vector3d v1 = pointList[j + 1] - _CurrentArc.CenterPoint;
                                // Each step adds the angle between consecutive radius vectors, so
                                // the sweep piles up point by point until it would pass
                                // MaxSweepAngle.
                                double delta = v0.AngleXY(v1).InDegrees;
                                sweepAngle += delta;
                                if (sweepAngle > MaxSweepAngle)
                                {
                                    // we went too far
                                    sweepAngle -= delta;
                                    workingEnd = j;
                                    break;
                                }
                                else if (j == endIndex - 1)
                                {
                                    // end everything
                                    workingEnd = endIndex;
                                }
                            }

                            // A single step already passes the limit, so that span becomes a line;
                            // otherwise the loop would never move forward.
                            if (workingStart == workingEnd)
                            {
                                // not enough to generate an arc, so extract a line instead
                                _SegmentList.Add(new Line2d(pointList[workingStart], pointList[workingStart + 1]));
                                workingStart = workingStart + 1;
                            }
                            else
                            {
                                if (sweepAngle > 0)
                                {
                                    // The piece is refitted through its own end points and middle
                                    // point instead of reusing the centre of _CurrentArc.
                                    Arc2d currentArc = ArcFactory.CreateArc(pointList[workingStart], pointList[(workingStart + workingEnd) / 2], pointList[workingEnd]);
                                    // A span of one step cannot hold a three-point arc, so its
                                    // lines are emitted instead.
                                    if (currentArc == null || workingEnd - workingStart <= 1)
                                    {
                                        for (int j = workingStart; j < workingEnd; j++)
                                        {
                                            _SegmentList.Add(new Line2d(pointList[j], pointList[j + 1]));
                                        }
                                    }
                                    else
                                    {
                                        _SegmentList.Add(currentArc);
                                    }
                                }
                                workingStart = workingEnd;
                            }
                        }
                        _AccumulatedSweepAngle = 0;
                    }
                }
                else
                {
                    // extract individual lines if their are not enough points
                    // on the arc for the arc
                    for (int i = startIndex; i < endIndex; i++)
                    {
                        _SegmentList.Add(new Line2d(pointList[i], pointList[i + 1]));
                    }
                }

                // reset
                _AccumulatedSweepAngle = 0;
                _CurrentArc = null;
            }
            else
            {
                // no arc, extract all the points as lines
                for (int i = startIndex; i < endIndex; i++)
                {
                    _SegmentList.Add(new Line2d(pointList[i], pointList[i + 1]));
                }
            }

            return endIndex;
        }

        /// <summary>
        /// Gets the perpendicular distance from the midpoint of the chord
        /// to the actual arc.
        /// </summary>
        /// <param name="p0"></param>
        /// <param name="p1"></param>
        /// <param name="arc"></param>
        /// <returns></returns>
        private double DistanceFromChordToArc(Point3d p0, Point3d p1, Arc2d arc)
        {
            // Despite the name, this is the squared chord length c².
            double distanceSqX2 = p0.DistanceXYSq(p1);
            double radius = arc.Radius;
            // With 4r² - c², the square root gives twice the distance from the centre to the
            // chord; negative values (c > 2r) are clamped to 0 so the result is the radius.
            double answer = 4.0 * (radius * radius) - distanceSqX2;
            if (answer < 0)
            {
                answer = 0;
            }
            double halfChordHeight = System.Math.Sqrt(answer) / 2.0;
            // This is the sagitta, r - sqrt(r² - (c/2)²). For example, r = 10 and c = 12 gives 10
            // - 8 = 2.
            double chordError = radius - halfChordHeight;
            return chordError;
        }
    }
}
