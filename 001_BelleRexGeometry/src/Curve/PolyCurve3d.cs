/*
 * Keeps a chain of 3D curve segments (lines, arcs and Bézier curves) as one curve whose parameter
 * u runs over [0, count], with segment i covering [i, i+1] and p1 and p2 holding the chain's ends.
 * Editing methods append or prepend copies translated onto p2 or p1, split a segment at u, rotate
 * the start of a closed chain or drop an end segment, and each of these resets or remaps the
 * active parameter range. Evaluation turns u into a segment with GetSegmentIndex and into that
 * segment's own parameter with GetInternalSegmentParameter, then delegates to the segment. When
 * the active range is trimmed, lengths, samples, bounds and comparisons work on trimmed copies
 * from GetCurveSegmentCopy, indexed from the segment holding the range start.
 */
using System;
using System.Collections.Generic;
using BelleRex.Geometry.Math;

namespace BelleRex.Geometry.Curve
{
    [Serializable]
    public class PolyCurve3d : Curve3d
    {
        /// <summary>
        /// Start point of the whole untrimmed chain; it is set even when there are no segments, so
        /// Position can return it for an empty chain.
        /// </summary>
        private Point3d p1;
        /// <summary>
        /// End point of the whole untrimmed chain; AddSegmentLast and AddControlPointLast attach
        /// new geometry here, and it equals p1 while the chain has no segments.
        /// </summary>
        private Point3d p2;
        /// <summary>
        /// Segments in order, entry i owning polycurve parameters [i, i+1]; this one-unit-per-entry
        /// scheme is why polycurves passed to the add methods are flattened into their segments
        /// instead of being stored as one entry.
        /// </summary>
        private List<Curve3d> curveSegments = new List<Curve3d>();

        /// <summary>
        /// Returns the live list, not a copy; adding or removing through it skips the updates to
        /// p1, p2, the parameter range and the bounding box that the edit methods make.
        /// </summary>
        public List<Curve3d> AllCurveSegments
        {
            get
            {
                return curveSegments;
            }
        }

        public Point3d P1
        {
            get
            {
                return p1;
            }
        }

        public Point3d P2
        {
            get
            {
                return p2;
            }
        }

        /// <summary>
        /// Sets no endpoints or segments; Copy uses it and then assigns every field itself.
        /// </summary>
        protected PolyCurve3d() : base()
        {
        }

        /// <summary>
        /// Starts a chain with no segments at one point, so p1 equals p2 and the parameter range is
        /// [0, 0], ready for AddControlPointLast or AddSegmentLast.
        /// </summary>
        public PolyCurve3d(Point3d startPoint)
        {
            p1 = startPoint;
            p2 = startPoint;
            SetDefaultParameterRange();
            boundingBox = new BoundingBox3d(startPoint);
        }

        public PolyCurve3d(IEnumerable<Point3d> pointCollection)
        {
            // The enumerator is read by hand so the first point can seed the chain before any line
            // is built; an empty collection throws.
            IEnumerator<Point3d> pointsEnumerator = pointCollection.GetEnumerator();
            if (!pointsEnumerator.MoveNext())
            {
                throw new Exception("PolyCurve3d: Point collection cannot be empty!");
            }

            Point3d curp = pointsEnumerator.Current;
            Point3d first = curp;
            p1 = curp;

            // Each new point makes a line from the last kept point; a point close to that one is
            // skipped, so repeated vertices give no zero-length lines. For (0,0,0), (0,0,0),
            // (1,0,0) one line is made.
            while (pointsEnumerator.MoveNext())
            {
                first = pointsEnumerator.Current;
                if (!curp.AreClose(first))
                {
                    Line3d l = new Line3d(curp, first);
                    curveSegments.Add(l);
                    curp = first;
                }
            }
            // p2 takes the last enumerated point, even when that point was skipped as close to the
            // previous one; a single point gives no segments and p2 equal to p1.
            p2 = first;

            // The collection is enumerated a second time here for the box, so it must yield the
            // same points on both passes.
            boundingBox = new BoundingBox3d(pointCollection);
            SetDefaultParameterRange();
        }

        /// <summary>
        /// A segment with zero trimmed length adds no segment, but p1 and p2 still take its end
        /// points. Segment types other than lines, arcs, Bézier curves and polycurves also add
        /// nothing.
        /// </summary>
        public PolyCurve3d(Curve3d segment)
        {
            if (segment == null)
            {
                throw new Exception("PolyCurve3d: Segment cannot be null!");
            }

            // first trim the argument
            Curve segmentTrimmed = segment.TrimCopy();

            // skip if total length is zero
            double seglength = segmentTrimmed.Length();
            if (ActiveTolerance.Tolerance.ModelSpace.IsNotZero(seglength))
            {
                if (segmentTrimmed is Line3d || segmentTrimmed is Arc3d || segmentTrimmed is BezierCurve3d)
                {
                    curveSegments.Add(segmentTrimmed as Curve3d);
                }
                else if (segmentTrimmed is PolyCurve3d)
                {
                    PolyCurve3d newPoly = segmentTrimmed as PolyCurve3d;
                    curveSegments.AddRange(newPoly.AllCurveSegments);
                }
            }

            p1 = segmentTrimmed.GetStartPoint();
            p2 = segmentTrimmed.GetEndPoint();

            SetDefaultParameterRange();
            boundingBox = new BoundingBox3d(segment.BoundingBox);
        }

        /// <summary>
        /// If the conversion returns null, the chained constructor throws on the null segment.
        /// </summary>
        public PolyCurve3d(Curve2d segment) : this(Curve3dFactory.Convert2dCurveTo3d(segment))
        {
        }

        public void AddControlPointLast(Point3d p)
        {
            // A point close to the current end would make a zero-length line, so it is ignored.
            if (p.AreClose(p2))
            {
                return;
            }

            Line3d l = new Line3d(p2, p);

            curveSegments.Add(l);

            p2 = p;
            // Resetting the range to [0, count] replaces any trim of the active range.
            SetDefaultParameterRange();
            boundingBox.Merge(p);
        }

        public void AddControlPointFirst(Point3d p)
        {
            // Same zero-length guard as AddControlPointLast, this time against the start.
            if (p.AreClose(p1))
            {
                return;
            }

            Line3d l = new Line3d(p, p1);

            // Inserting at the front shifts every existing segment up by one parameter unit; a
            // point that was at u = 0.5 is now at u = 1.5.
            curveSegments.Insert(0, l);

            p1 = p;
            SetDefaultParameterRange();
            boundingBox.Merge(p);
        }

        public void AddSegmentLast(Curve3d segment)
        {
            if (segment == null)
            {
                return;
            }

            Curve segmentTrimmed = null;
            // A trimmed segment contributes only its active part, and in both branches the
            // translation below is applied to the new curve rather than to the argument.
            if (segment.IsTrimmed())
            {
                segmentTrimmed = segment.TrimCopy();
            }
            else
            {
                segmentTrimmed = segment.Copy();
            }

            // skip if total length is zero
            double seglength = segmentTrimmed.Length();
            if (ActiveTolerance.Tolerance.ModelSpace.IsZero(seglength))
            {
                return;
            }

            // The copy is translated so its start lands exactly on p2, closing any gap; p2 = (5,
            // 0, 0) and a start of (5.001, 0, 0) give a shift of (-0.001, 0, 0).
            Point3d start = segmentTrimmed.GetStartPoint();
            Vector3d errorVect = p2 - start;
            Matrix3d traslMtx = Matrix3d.Translate(errorVect);
            segmentTrimmed.Transform(traslMtx);

            // Nested polycurves are flattened so each list entry keeps a one-unit parameter span;
            // a segment of any other type is not appended, though p2 and the box below still take
            // its end point and its box.
            if (segmentTrimmed is Line3d || 
                segmentTrimmed is Arc3d ||
                segmentTrimmed is BezierCurve3d)
            {
                curveSegments.Add(segmentTrimmed as Curve3d);
            }
            else if (segmentTrimmed is PolyCurve3d)
            {
                PolyCurve3d newPoly = segmentTrimmed as PolyCurve3d;
                curveSegments.AddRange(newPoly.AllCurveSegments);
            }

            p2 = segmentTrimmed.GetEndPoint();
            SetDefaultParameterRange();
            boundingBox.Merge(segmentTrimmed.BoundingBox);
        }

        /// <summary>
        /// A 2D segment whose conversion returns null is ignored.
        /// </summary>
        public void AddSegmentLast(Curve2d segment)
        {
            Curve3d segment3d = Curve3dFactory.Convert2dCurveTo3d(segment);
            if (segment3d != null)
            {
                AddSegmentLast(segment3d);
            }
        }

        /// <summary>
        /// Prepends a copy of the segment, translated so that its end lands on p1. Prepending shifts
        /// every existing segment's parameter by the number of inserted segments.
        /// </summary>
        public void AddSegmentFirst(Curve3d segment)
        {
            if (segment == null)
            {
                return;
            }

            Curve segmentTrimmed = null;
            if (segment.IsTrimmed())
            {
                segmentTrimmed = segment.TrimCopy();
            }
            else
            {
                segmentTrimmed = segment.Copy();
            }

            // skip if segment length is zero
            double seglength = segmentTrimmed.Length();
            if (ActiveTolerance.Tolerance.ModelSpace.IsZero(seglength))
            {
                return;
            }

            Point3d end = segmentTrimmed.GetEndPoint();
            Matrix3d traslMtx = Matrix3d.Translate(p1.X - end.X, p1.Y - end.Y, p1.Z - end.Z);
            segmentTrimmed.Transform(traslMtx);

            // Insert and InsertRange at 0 put the new segment, or the nested polycurve's segments
            // in their own order, ahead of the existing ones.
            if (segmentTrimmed is Line3d || segmentTrimmed is Arc3d || segmentTrimmed is BezierCurve3d)
            {
                curveSegments.Insert(0, segmentTrimmed as Curve3d);
            }
            else if (segmentTrimmed is PolyCurve3d)
            {
                PolyCurve3d newPoly = segmentTrimmed as PolyCurve3d;
                curveSegments.InsertRange(0, newPoly.AllCurveSegments);
            }

            // p1 comes from the translated copy, so it matches the start of the new first segment.
            p1 = segmentTrimmed.GetStartPoint();
            SetDefaultParameterRange();
            boundingBox.Merge(segmentTrimmed.BoundingBox);
        }

        public void AddSegmentFirst(Curve2d segment)
        {
            Curve3d segment3d = Curve3dFactory.Convert2dCurveTo3d(segment);
            if (segment3d != null)
            {
                AddSegmentFirst(segment3d);
            }
        }

        /// <summary>
        /// Splits the segment containing u into two, adding one parameter unit. The split is made
        /// only when both halves have positive length. The active range and the trim ranges in the
        /// history are remapped through ParameterRange.UpdateParameterIfSplitAt, so they keep
        /// pointing at the same geometry.
        /// </summary>
        public void InsertSplitAt(double u)
        {
            // A u outside the active range leaves the curve unchanged.
            if (paramRange.InRange(u))
            {
                int index = GetSegmentIndex(u);
                if (index >= 0)
                {
                    Curve3d curve = curveSegments[index];
                    double t = GetInternalSegmentParameter(u);
                    SplitResult res = curve.Split(t);
                    if (res != null)
                    {
                        double l1 = res.Curve1.Length();
                        double l2 = res.Curve2.Length();

                        bool zero1 = !(l1 > 0.0);
                        bool zero2 = !(l2 > 0.0);

                        if (!zero1 && !zero2)
                        {
                            // Inside this branch both halves are kept, so countIns ends at 1: one
                            // segment is removed and two are put in its place, and the list grows
                            // by one.
                            int countIns = -1;

                            // After the removal the first half goes back at the same index and the
                            // second half right after it; when the split segment was the last one,
                            // the halves are appended instead.
                            curveSegments.RemoveAt(index);
                            if (!zero1)
                            {
                                if (index >= curveSegments.Count)
                                {
                                    curveSegments.Add(res.Curve1 as Curve3d);
                                }
                                else
                                {
                                    curveSegments.Insert(index, res.Curve1 as Curve3d);
                                }

                                ++index;
                                ++countIns;
                            }

                            if (!zero2)
                            {
                                if (index >= curveSegments.Count)
                                {
                                    curveSegments.Add(res.Curve2 as Curve3d);
                                }
                                else
                                {
                                    curveSegments.Insert(index, res.Curve2 as Curve3d);
                                }
                                ++countIns;
                            }

                            // p1 and p2 are not touched, since the split keeps the chain's two
                            // ends where they were.
                            if (countIns == 1)
                            {
                                paramRange.Start = ParameterRange.UpdateParameterIfSplitAt(u, paramRange.Start);
                                paramRange.End = ParameterRange.UpdateParameterIfSplitAt(u, paramRange.End);
                                for (int i = 0; i < paramRangeHistory.Count; ++i)
                                {
                                    ParameterRange r = paramRangeHistory[i];
                                    r.Start = ParameterRange.UpdateParameterIfSplitAt(u, r.Start);
                                    r.End = ParameterRange.UpdateParameterIfSplitAt(u, r.End);
                                    paramRangeHistory[i] = r;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns how many leading segments were moved to the back; a curve that is not closed is
        /// left in place and 0 is returned.
        /// </summary>
        public int SetStartOfClosedCurve(double u)
        {
            int numMovedCurves = 0;
            UnTrimAll();

            if (IsClosed())
            {
                // iEnd counts how many leading segments go to the back; it starts as the segment
                // holding u plus all segments before it.
                int iStart = GetSegmentIndex(u);
                int iEnd = iStart + 1;

                Curve3d curve = curveSegments[iStart];
                Double t1 = GetInternalSegmentParameter(u);
                Point3d pointOnCurve = curve.Position(t1);
                bool isStart = pointOnCurve == curve.GetStartPoint();
                bool isEnd = pointOnCurve == curve.GetEndPoint();
                bool mid = !isStart && !isEnd;

                // A point inside a segment is first made a segment boundary by splitting; if no
                // split happened, the segment holding u stays at the front. Example: a closed
                // chain of four segments with u = 2.5 splits segment 2, iEnd is 3, and segments 0,
                // 1 and the first half of 2 move to the back, so the chain now starts at the split
                // point.
                if (mid)
                {
                    int countBefSplit = curveSegments.Count;
                    InsertSplitAt(u);
                    int countAftSplit = curveSegments.Count;
                    if (countBefSplit == countAftSplit)
                    {
                        iEnd--;
                    }
                }
                else if (isStart)
                {
                    // At a segment's start only the segments before it move.
                    iEnd--;
                }

                // On a closed chain the end point coincides with the start, so nothing is moved.
                if (pointOnCurve == GetEndPoint())
                {
                    iEnd = 0;
                }

                // AddSegmentLast appends at the back, so the indices 0 to iEnd - 1 read here still
                // point at the original front segments, which are removed afterwards.
                for (int i = 0; i < iEnd; ++i)
                {
                    AddSegmentLast(curveSegments[i]);
                }

                if (iEnd > 0)
                {
                    curveSegments.RemoveRange(0, iEnd);
                }

                numMovedCurves = iEnd;

                // p1 and p2 are read again from the rotated chain, since AddSegmentLast moved only
                // p2 and the front removal left p1 at the old start.
                SetDefaultParameterRange();
                p1 = GetStartPoint();
                p2 = GetEndPoint();
            }

            return numMovedCurves;
        }

        public void RemoveLastSegment()
        {
            if (IsTrimmed())
            {
                return;
            }

            int index = curveSegments.Count - 1;
            int penIndex = index - 1;
            // With one segment left p2 falls back to p1; on an empty list nothing is removed, but
            // p2 is still set to p1.
            if (penIndex >= 0)
            {
                p2 = curveSegments[penIndex].GetEndPoint();
            }
            else
            {
                p2 = p1;
            }

            if (index >= 0 && index < curveSegments.Count)
            {
                curveSegments.RemoveAt(index);
            }
            SetDefaultParameterRange();
            UpdateBoundingBox();
        }

        public void RemoveFirstSegment()
        {
            if (IsTrimmed())
            {
                return;
            }

            int index = 0;
            int nextIndex = index + 1;
            // With one segment left, removing it collapses p1 onto p2; the remaining segments each
            // move down one parameter unit.
            if (nextIndex < curveSegments.Count)
            {
                p1 = curveSegments[nextIndex].GetStartPoint();
            }
            else
            {
                p1 = p2;
            }

            if (index >= 0 && index < curveSegments.Count)
            {
                curveSegments.RemoveAt(index);
            }
            SetDefaultParameterRange();
            UpdateBoundingBox();
        }

        /// <summary>
        /// i counts from the segment holding the active range start, not from segment 0, and the
        /// first and last segments returned are trimmed to the range. With range [0.5, 2.5] over
        /// three segments, i = 0 is segment 0 trimmed at 0.5, i = 1 is segment 1 copied whole, and
        /// i = 2 is segment 2 trimmed at 2.5. An empty chain or an out-of-range i gives null.
        /// </summary>
        public Curve3d GetCurveSegmentCopy(int i)
        {
            int indexStart = GetSegmentIndex(paramRange.Start);
            int indexEnd = GetSegmentIndex(paramRange.End);

            if (indexStart < 0 || indexEnd < 0)
            {
                return null;
            }

            int internalSegCount = indexEnd - indexStart + 1;

            if (i < 0 || i + indexStart > indexEnd)
            {
                return null;
            }

            Curve3d outCurve = curveSegments[indexStart + i];

            double start = 0.0;
            double end = 0.0;

            if (i == 0)
            {
                double ps = GetInternalSegmentParameter(paramRange.Start);
                // the amount of trimming is emitted
                start = -ps;
            }

            if (i == internalSegCount - 1)
            {
                double pe = GetInternalSegmentParameter(paramRange.End);
                // the amount of trimming is emitted
                end = -(outCurve.ParameterRange.End - pe);
            }

            Curve3d res = null;
            // A segment needing no trim is copied directly; otherwise the stored segment is
            // trimmed, a trimmed copy is taken, and UnTrim is called on the stored segment before
            // returning.
            if (start == 0 && end == 0)
            {
                res = outCurve.Copy() as Curve3d;
            }
            else
            {
                outCurve.Trim(start, end);
                res = outCurve.TrimCopy() as Curve3d;
                outCurve.UnTrim();
            }

            return res;
        }

        public int GetSegmentCount()
        {
            // Example with three segments: range [0, 3] gives indices 0 and 2 (3 is clamped) and a
            // count of 3; range [0, 2] gives end index 2, equal to the range end, so it drops to 1
            // and the count is 2; range [0.5, 2.5] gives 0 to 2 and a count of 3.
            int start = GetSegmentIndex(paramRange.Start);
            int end = GetSegmentIndex(paramRange.End);
            // An end on an inner segment boundary only touches the next segment at its start, so
            // that segment is not counted.
            if (end > start && end == paramRange.End)
            {
                end--;
            }

            int internalSegCount = 0;
            // A chain with no segments gives -1 indices and a count of 0.
            if (start > -1 && end > -1)
            {
                internalSegCount = end - start + 1;
            }

            return internalSegCount;
        }

        /// <summary>
        /// Null only when there are no segments; any u, even outside the range, maps to the first
        /// or last segment.
        /// </summary>
        private Curve3d WhichInternalSegment(double u)
        {
            int index = GetSegmentIndex(u);

            if (index < 0)
            {
                return null;
            }

            Curve3d curve = curveSegments[index];

            return curve;
        }

        /// <summary>
        /// Segment i owns [i, i+1); u is floored and clamped, so u = -0.5 gives 0, u = 1.7 gives 1,
        /// and u = 3.0 on a three-segment chain gives 2, which keeps the final end point on the
        /// last segment. An empty chain gives -1.
        /// </summary>
        public int GetSegmentIndex(double u)
        {
            int countCurveSegments = curveSegments.Count;
            if (countCurveSegments == 0)
            {
                return -1;
            }

            int index = (int)System.Math.Floor(u);

            if (index < 0)
            {
                index = 0;
            }

            if (index >= countCurveSegments)
            {
                index = countCurveSegments - 1;
            }

            return index;
        }

        // given the polycurve parameter return curve segment parameter
        //
        // for the curve 0 -> (0.5 - 0.0) / (1.0 - 0.0) = 0.5
        //              1 -> (1.5 - 1.0) / (2.0 - 1.0) = 0.5
        //              2 -> (2.0 - 2.0) / (3.0 - 2.0) = 0.0
        //
        private double GetInternalSegmentParameter(double u)
        {
            int index = GetSegmentIndex(u);

            if (index < 0)
            {
                return 0.0;
            }

            // Because the index is clamped, u = 3.0 on three segments gives t = 1.0, the end of
            // the last segment.
            Curve3d curve = curveSegments[index];

            // eg if u == 1.5, i = 1
            double t = u - index;

            // i = 1 -> (1.5 - 1.0) / (2 - 1) = (1.5 - 1.0) / 1.0 = 0.5
            double res = curve.ParameterRange.Interpolate(t);

            return res;
        }

        public override void SetDefaultParameterRange()
        {
            // One parameter unit per segment; a chain with no segments gets [0, 0].
            paramRange = new ParameterRange(0.0, curveSegments.Count);
        }

        public override void UpdateBoundingBox()
        {
            // The box covers only the active part: it grows from the start point by the boxes of
            // the trimmed segment copies in the range.
            boundingBox = new BoundingBox3d(GetStartPoint());
            int segmentCount = GetSegmentCount();
            for (int i = 0; i < segmentCount; i++)
            {
                Curve3d curve = GetCurveSegmentCopy(i);
                if (curve != null)
                {
                    boundingBox.Merge(curve.BoundingBox);
                }
            }
        }

        /// <summary>
        /// An empty chain returns p1 instead of evaluating any segment.
        /// </summary>
        public override Point3d Position(double u)
        {
            Curve3d curve = WhichInternalSegment(u);
            if (curve == null)
            {
                return p1;
            }
            double t = GetInternalSegmentParameter(u);
            Point3d res = curve.Position(t);
            return res;
        }

        public override Vector3d Tangent(double u)
        {
            // Same mapping as Position, with Undefined for an empty chain; at an inner boundary
            // such as u = 1.0 the start of the following segment decides the tangent.
            Curve3d curve = WhichInternalSegment(u);
            if (curve == null)
            {
                return Vector3d.Undefined;
            }
            double t = GetInternalSegmentParameter(u);
            Vector3d res = curve.Tangent(t);
            return res;
        }

        public override Vector3d Normal(double u)
        {
            // Same mapping as Tangent, so at an inner boundary the following segment decides the
            // normal.
            Curve3d curve = WhichInternalSegment(u);
            if (curve == null)
            {
                return Vector3d.Undefined;
            }
            double t = GetInternalSegmentParameter(u);
            Vector3d res = curve.Normal(t);
            return res;
        }

        public override Vector3d Normal(double u, Vector3d zAxis)
        {
            Curve3d curve = WhichInternalSegment(u);
            if (curve == null)
            {
                return Vector3d.Undefined;
            }
            double t = GetInternalSegmentParameter(u);
            Vector3d res = curve.Normal(t, zAxis);
            return res;
        }

        public override Vector3d Direction(double u)
        {
            Curve3d curve = WhichInternalSegment(u);
            if (curve == null)
            {
                return Vector3d.Undefined;
            }
            double t = GetInternalSegmentParameter(u);
            Vector3d res = curve.Direction(t);
            return res;
        }

        /// <summary>
        /// Returns a parameter on the full [0, count] scale, or NaN when p is not on the curve
        /// within tolerance.
        /// </summary>
        public override double Parameter(Point3d p)
        {
            double prevEps = ActiveTolerance.Tolerance.ModelSpace.Epsilon;
            double par = double.NaN;
            try
            {
                // iterate in the contour segments using the shortest distance from the line segments
                double shortestDistance;
                int iMin = -1;
                int countSegments = curveSegments.Count;
                // The vertex pass uses a stricter epsilon, the square of the current one floored
                // at 1e-14: 1e-6 becomes 1e-12 and 1e-8 becomes 1e-14. A vertex match returns the
                // whole number j or j + 1, and the finally block restores the epsilon on those
                // early returns too.
                ActiveTolerance.Tolerance.ModelSpace.Epsilon = (prevEps * prevEps) < 1E-14 ? 1E-14 : (prevEps * prevEps);
                for (int j = 0; j < countSegments; ++j)
                {
                    Curve3d ln = curveSegments[j];
                    Point3d startPoint = ln.GetStartPoint();
                    if (startPoint.AreClose(p))
                    {
                        return (double)j;
                    }
                    else if (ln.GetEndPoint().AreClose(p))
                    {
                        return (double)(j + 1);
                    }
                }

                ActiveTolerance.Tolerance.ModelSpace.Epsilon = prevEps;

                // Starting from the distance to p1 means iMin stays -1 when no segment is strictly
                // closer than p1 itself.
                shortestDistance = p.Distance(p1);
                for (int k = 0; k < countSegments; ++k)
                {
                    Curve3d ln = curveSegments[k];
                    double cand = ln.Distance(p);
                    if (cand < shortestDistance)
                    {
                        shortestDistance = cand;
                        iMin = k;
                    }
                }

                // ensure the closest curve may contain the projected point
                if (ActiveTolerance.Tolerance.ModelSpace.IsZero(shortestDistance))
                {
                    if (iMin > -1)
                    {
                        Curve3d closestCurve = curveSegments[iMin];
                        double closestPar = closestCurve.Parameter(p);
                        if (!double.IsNaN(closestPar))
                        {
                            double normalized = closestCurve.ParameterRange.Normalize(closestPar);
                            
                            // new parameter, in this curve it can be u = (k + par) where k is the curve index
                            par = (double)iMin + normalized;
                        }
                    }
                    else
                    {
                        // the point on curve is the initial point of the 1st line
                        // but its parameter is 0.0 (the epsilon)
                        par = 0.0;
                    }
                }
            }
            finally
            {
                ActiveTolerance.Tolerance.ModelSpace.Epsilon = prevEps;
            }

            return par;
        }

        public override Point3d MoveByDistance(double start, double distance)
        {
            // start is clamped into the active range, and a negative distance walks toward the
            // range start; if the distance is longer than the curve left to walk, the result stays
            // Position(end) at the range end.
            start = paramRange.Clamp(start);
            double end = paramRange.End;
            int dir = 1;
            if (distance < 0.0)
            {
                end = paramRange.Start;
                dir = -1;
            }

            // These indices are absolute; subtracting itFirst gives the relative index that
            // GetCurveSegmentCopy expects.
            int itFirst = GetSegmentIndex(paramRange.Start);
            int itBeg = GetSegmentIndex(start);
            int itEnd = GetSegmentIndex(end);

            Point3d res = Position(end);
            int segmentCount = GetSegmentCount();
            if (segmentCount == 0)
            {
                return res;
            }
            // A start at a range end on an inner segment boundary is walked from the last segment in
            // the range, not from the zero-length start of the next one.
            itBeg = System.Math.Min(itBeg, itFirst + segmentCount - 1);
            double usedDist = distance;

            // Example with three unit-length lines, range [0, 3], start 0.5 and distance 1.8:
            // segment 0 is cut to its remaining 0.5, leaving 1.3; segment 1 leaves 0.3; segment 2
            // is long enough, so the walk moves 0.3 from its start and lands at the point of
            // parameter 2.3.
            for (int i = itBeg; i != itEnd + dir; i += dir)
            {
                Curve3d internalSegment = GetCurveSegmentCopy(i - itFirst);
                bool bTrimmed = false;

                if (i == itBeg)
                {
                    // The first segment is cut at start, so only the part ahead of it, or behind
                    // it for a negative distance, counts toward the walk.
                    double sp = internalSegment.Parameter(Position(start));
                    ParameterRange partRange = new ParameterRange(sp, internalSegment.ParameterRange.End);
                    if (distance < 0)
                    {
                        ParameterRange originalRange = internalSegment.ParameterRange;
                        partRange = new ParameterRange(originalRange.Start, sp); 
                    }
                    internalSegment.Trim(partRange);
                    bTrimmed = true;
                }

                double curLen = internalSegment.Length();
                if (System.Math.Abs(usedDist) <= curLen)
                {
                    // Within the final segment the walk starts from its end for a negative
                    // distance and from its start otherwise; usedDist keeps the sign of distance.
                    double u = (distance < 0) ? internalSegment.ParameterRange.End : internalSegment.ParameterRange.Start;
                    res = internalSegment.MoveByDistance(u, usedDist);
                    // restore all
                    if (bTrimmed)
                    {
                        internalSegment.UnTrim();
                    }
                    break;
                }
                // usedDist moves toward zero by each passed segment's length in both directions.
                usedDist += -curLen * dir;
                if (bTrimmed)
                {
                    internalSegment.UnTrim();
                }
            }

            return res;
        }

        public override double Length()
        {
            double length = 0.0;

            // A trimmed curve sums trimmed copies of the segments in range; otherwise the stored
            // segments are summed directly.
            bool useParam = IsTrimmed();
            int countSegs = useParam ? GetSegmentCount() : curveSegments.Count;
            for (int i = 0; i < countSegs; ++i)
            {
                Curve3d curveSeg = useParam ? GetCurveSegmentCopy(i) : curveSegments[i];
                if (curveSeg != null)
                {
                    length += curveSeg.Length();
                }
            }
            return length;
        }

        public override bool IsOpen()
        {
            return !IsClosed();
        }

        public override bool IsClosed()
        {
            // A chain with no segments is never reported closed.
            if (curveSegments.Count == 0)
            {
                return false;
            }

            Point3d start = GetStartPoint();
            Point3d end = GetEndPoint();

            bool zeroDist = start.AreClose(end);

            return zeroDist;
        }

        public override bool IsPlanar()
        {
            return true;
        }

        public override CurveSide PointOnSide(Point3d p)
        {
            int iClosest;
            // The side is decided by the segment nearest to p by projection; with no projection
            // the result stays OnInvalidRange.
            ShortestDistanceToSegment(p, out iClosest);
            CurveSide result = CurveSide.OnInvalidRange;
            if (iClosest > -1)
            {
                result = curveSegments[iClosest].PointOnSide(p);
            }
            return result;
        }

        public override double Distance(Point3d p)
        {
            int iClosest;
            // When Project finds no point, the distance to the start point is returned.
            double shortestDistance = ShortestDistanceToSegment(p, out iClosest);

            return shortestDistance;
        }

        public override double[] ExtremeValues()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public override void Transform(Matrix3d m)
        {
            // Segments are transformed in place, then the endpoints, and the box is rebuilt from
            // the moved geometry; the parameter range is left as it was.
            foreach (Curve3d curve in curveSegments)
            {
                curve.Transform(m);
            }
            p1 = m * p1;
            p2 = m * p2;
            UpdateBoundingBox();
        }

        public override void Reverse()
        {
            // Parameters are mirrored about the count: with four segments a range [1, 2.5] becomes
            // [1.5, 3], and every history entry is mirrored the same way, so a trim keeps covering
            // the same geometry after the order flips.
            double totalsp = curveSegments.Count;
            ParameterRange r = paramRange;
            paramRange.Start = totalsp - r.End;
            paramRange.End = totalsp - r.Start;
            for (int i = 0; i < paramRangeHistory.Count; ++i)
            {
                r = paramRangeHistory[i];
                paramRangeHistory[i] = new ParameterRange(totalsp - r.End, totalsp - r.Start);
            }

            // Each segment is reversed and then the list order, so the chain runs from the old p2
            // to the old p1.
            Util.Swap<Point3d>(ref p1, ref p2);

            foreach (Curve3d curve in curveSegments)
            {
                curve.Reverse();
            }
            curveSegments.Reverse();
            
        }

        public override Curve Copy()
        {
            // Each segment goes through its own Copy, so the new list holds new entries; the
            // range, box and trim history are carried over.
            PolyCurve3d copy = new PolyCurve3d();
            
            copy.p1 = this.p1;
            copy.p2 = this.p2;

            foreach (Curve3d segmentCurve in curveSegments)
            {
                copy.curveSegments.Add(segmentCurve.Copy() as Curve3d);
            }
            copy.paramRange = this.paramRange;
            copy.boundingBox = this.boundingBox;
            copy.paramRangeHistory.AddRange(this.paramRangeHistory);

            return copy;
        }

        public override void RemoveTrimHistory()
        {
            // Bakes the active trim into the geometry: the start and end points are read before
            // the segments are replaced by their trimmed copies, then the range restarts at [0,
            // count] and the history is cleared. Range [0.5, 2] over three segments leaves two
            // segments, segment 0 trimmed at 0.5 and segment 1, with range [0, 2].
            Point3d startPoint = GetStartPoint();
            Point3d endPoint = GetEndPoint();

            p1 = startPoint;
            p2 = endPoint;

            List <Curve3d> trimmedVersion = new List<Curve3d>();
            int count = GetSegmentCount();
            for (int i = 0; i < count; ++i)
            {
                Curve3d subCurve = GetCurveSegmentCopy(i);
                trimmedVersion.Add(subCurve);
            }
            curveSegments.Clear();
            curveSegments = trimmedVersion;

            SetDefaultParameterRange();
            UpdateBoundingBox();
            paramRangeHistory.Clear();
        }

        public override Curve TrimCopy()
        {
            // the deepest copy
            PolyCurve3d newPoly = new PolyCurve3d(GetStartPoint());

            // Pieces go in through AddSegmentLast, so each is snapped onto the previous end and
            // zero-length pieces are dropped; the result has no trim history and the range [0,
            // count].
            int countSegs = GetSegmentCount();
            for (int i = 0; i < countSegs; ++i)
            {
                Curve3d curveSeg = GetCurveSegmentCopy(i);
                if (curveSeg != null)
                {
                    newPoly.AddSegmentLast(curveSeg);
                }
            }

            return newPoly;
        }

        public override List<double> Approximate(double sampleStep)
        {
            return Approximate(sampleStep, false);
        }

        /// <summary>
        /// Parameters from each segment are mapped onto the segment's part of the parameter range.
        /// The last sample of each segment is dropped, except for the final segment, because it
        /// repeats the next segment's first sample. An empty curve yields [0].
        /// </summary>
        public override List<double> Approximate(double sampleStep, bool forceSamplingOnLines)
        {
            List<double> parameters = new List< double>();
            bool useParam = IsTrimmed();
            int countSegs = useParam ? GetSegmentCount() : curveSegments.Count;
            for (int i = 0; i < countSegs; ++i)
            {
                Curve3d curveSeg = useParam ? GetCurveSegmentCopy(i) : curveSegments[i];
                if (curveSeg != null)
                {
                    List<double> appSeg = curveSeg.Approximate(sampleStep, forceSamplingOnLines);
                    // startAdd is the absolute index of this segment, so the mapping below uses
                    // that segment's unit interval.
                    int startAdd = GetSegmentIndex(paramRange.Start) + i;
                    // adjust parameters
                    for (int j = 0; j < appSeg.Count; ++j)
                    {
                        double spl = appSeg[j];
                        // back normalization
                        double normalizedPar = curveSeg.ParameterRange.Normalize(spl);
                        // map onto the segment's part of the active range in the full parameters vector
                        double val = paramRange.Clamp(new ParameterRange(startAdd, startAdd + 1)).Value.Interpolate(normalizedPar);
                        // Example: range [0.5, 2] and i = 0 clamp [0, 1] to [0.5, 1], so a
                        // normalized 0.5 maps to 0.75.
                        parameters.Add(val);
                    }
                    // skip last added on first index added next
                    if (i != countSegs - 1)
                    {
                        // first will be added on the next couple of approximated parameters
                        parameters.RemoveAt(parameters.Count - 1);
                    }
                }
            }

            if (countSegs == 0)
            {
                parameters.Add(0.0);
            }

            return parameters;
        }

        /// <summary>
        /// Builds its list exactly as Approximate(double, bool) does, with each segment sampled by
        /// its own ApproximateWithMaxDifference: values mapped onto the segment's share of the
        /// active range, the repeated last sample of every segment but the final one dropped, and
        /// [0] for an empty curve.
        /// </summary>
        public override List<double> ApproximateWithMaxDifference(double maxDifference)
        {
            List<double> parameters = new List<double>();
            bool useParam = IsTrimmed();
            int countSegs = useParam ? GetSegmentCount() : curveSegments.Count;
            for (int i = 0; i < countSegs; ++i)
            {
                Curve3d curveSeg = useParam ? GetCurveSegmentCopy(i) : curveSegments[i];
                if (curveSeg != null)
                {
                    List<double> appSeg = curveSeg.ApproximateWithMaxDifference(maxDifference);
                    int startAdd = GetSegmentIndex(paramRange.Start) + i;
                    // adjust parameters
                    for (int j = 0; j < appSeg.Count; ++j)
                    {
                        double spl = appSeg[j];
                        // back normalization
                        double normalizedPar = curveSeg.ParameterRange.Normalize(spl);
                        // map onto the segment's part of the active range in the full parameters vector
                        double val = paramRange.Clamp(new ParameterRange(startAdd, startAdd + 1)).Value.Interpolate(normalizedPar);
                        parameters.Add(val);
                    }
                    // skip last added on first index added next
                    if (i != countSegs - 1)
                    {
                        // first will be added on the next couple of approximated parameters
                        parameters.RemoveAt(parameters.Count - 1);
                    }
                }
            }

            if (countSegs == 0)
            {
                parameters.Add(0.0);
            }

            return parameters;
        }

        public override bool EqualsCurve(Curve curve)
        {
            bool result = false;
            // Two polycurves match when their start points and end points are close, their active
            // segment counts agree and each pair of trimmed segments matches in order, so a
            // reversed copy does not match.
            if (curve is PolyCurve3d)
            {
                PolyCurve3d poly = curve as PolyCurve3d;
                Point3d p1 = this.GetStartPoint();
                Point3d p2 = this.GetEndPoint();
                Point3d p3 = poly.GetEndPoint();
                Point3d p4 = poly.GetStartPoint();

                int count = poly.GetSegmentCount();
                int countThis = this.GetSegmentCount();

                result = p4.AreClose(p1) && p3.AreClose(p2) && countThis == count;

                for (int i = 0; i < countThis &&
                    countThis == count &&
                    result != false;
                    ++i)
                {
                    Curve3d thisu = this.GetCurveSegmentCopy(i);
                    Curve3d temu = poly.GetCurveSegmentCopy(i);

                    result = result && thisu.EqualsCurve(temu);
                }
            }
            else if (curve is Line3d)
            {
                // Lines and arcs are compared by their own EqualsCurve with this curve as the
                // argument; any other type gives false.
                result = (curve as Line3d).EqualsCurve(this);
            }
            else if (curve is Arc3d)
            {
                result = (curve as Arc3d).EqualsCurve(this);
            }
            return result;
        }

        public override bool GetTangentsAtPoint(double u, out Vector3d inTan, out Vector3d outTan)
        {
            inTan = Vector3d.Undefined;
            outTan = Vector3d.Undefined;

            // Outside the active range both tangents stay Undefined and false is returned.
            if (paramRange.InRange(u))
            {
                int segidx1;
                int segidx2;
                // At a vertex the incoming tangent is the end tangent of the segment before it and
                // the outgoing one the start tangent of the segment after it, and at an open end
                // the missing side copies the other; elsewhere both equal Tangent(u).
                if (IsControlPoint(Position(u), out segidx1, out segidx2))
                {
                    if (segidx1 != -1)
                    {
                        Curve3d ic = curveSegments[segidx1];
                        inTan = ic.GetEndTangent();
                    }
                    if (segidx2 != -1)
                    {
                        Curve3d oc = curveSegments[segidx2];
                        outTan = oc.GetStartTangent();
                    }

                    if (inTan.IsUndefined() && !outTan.IsUndefined())
                    {
                        inTan = outTan;
                    }
                    else if (outTan.IsUndefined() && !inTan.IsUndefined())
                    {
                        outTan = inTan;
                    }
                }
                else
                {
                    inTan = outTan = Tangent(u);
                }
                return true;
            }
            return false;
        }

        private double ShortestDistanceToSegment(Point3d p, out int segmentId)
        {
            segmentId = -1;
            double d;
            // The distance to the start point is the fallback returned when Project finds nothing.
            double shortestDistance = p.Distance(GetStartPoint());
            ProjectResult pr = Project(p);
            // After Sort(p) the first projection point is used, and its curve parameter picks the
            // segment.
            pr.Sort(p);
            if (pr.ProjectPoints.Count > 0)
            {
                Point3d cp = pr.ProjectPoints[0].Point;

                d = p.Distance(cp);
                shortestDistance = d;
                segmentId = GetSegmentIndex(pr.ProjectPoints[0].CurveParameter);
            }

            return shortestDistance;
        }

        /// <summary>
        /// Checks p against the start, then the end, of each segment in range and stops at the
        /// first match; the indices returned are absolute stored-segment indices, with -1 for a
        /// missing neighbour.
        /// </summary>
        public bool IsControlPoint(Point3d p, out int segmentIdx1, out int segmentIdx2)
        {
            bool isControlPoint = false;
            segmentIdx1 = -1;
            segmentIdx2 = -1;

            bool closed = IsClosed();
            bool useParam = IsTrimmed();
            int indexBase = GetSegmentIndex(this.ParameterRange.Start);

            int countSegs = useParam ? GetSegmentCount() : curveSegments.Count;
            for (int i = 0; i < countSegs; ++i)
            {
                Curve3d curveSeg = useParam ? GetCurveSegmentCopy(i) : curveSegments[i];
                if (curveSeg != null)
                {
                    Point3d start = curveSeg.GetStartPoint();
                    if (start.AreClose(p))
                    {
                        // On a closed curve the index wraps: with four untrimmed segments, p at
                        // the start of segment 0 gives segmentIdx1 = 3 and segmentIdx2 = 0; on an
                        // open curve segmentIdx1 stays -1 there.
                        if (closed || i > 0)
                        {
                            segmentIdx1 = indexBase + ((i + countSegs - 1) % countSegs) ;
                        }
                        segmentIdx2 = indexBase + i ;
                        isControlPoint = true ;
                        break;
                    }
                    else if (curveSeg.GetEndPoint().AreClose(p))
                    {
                        // Likewise, on a closed curve the end of the last segment wraps to segment
                        // 0 as the outgoing neighbour.
                        if (closed || i < countSegs - 1)
                        {
                            segmentIdx2 = indexBase + ((i + 1) % countSegs) ;
                        }
                        segmentIdx1 = indexBase + i ;
                        isControlPoint = true ;
                        break;
                    }
                }
            }

            return isControlPoint;
        }
    }
}
