/*
 * Models a planar curve as an ordered chain of line and arc segments. A curve parameter u picks
 * segment floor(u) and maps its fractional part into that segment's own parameter range. Position,
 * Tangent, Normal and Direction all resolve u through GetSegmentIndex and
 * GetInternalSegmentParameter. Queries that respect trimming go through GetSegmentCount and
 * GetCurveSegmentCopy, which turn the active paramRange into trimmed per-segment copies. The add
 * methods copy and translate incoming geometry so it joins the cached end points p1 and p2, and
 * they merge the bounding box. Removal and transformation rebuild the box instead.
 */
using System.Runtime.InteropServices;
using System;
using System.Collections.Generic;
using BelleRex.Geometry.Math;

namespace BelleRex.Geometry.Curve
{
    /* An instance of PolyCurve2d is a curve consisting of a chain of Lines of Arcs.
    * It is built in a similar way to 'Polyline' from AutoCAD (with bulges to represent arcs, etc).
    * The term 'polycurve' was chosen to reflect the fact that the curve contains
    * more general line-like geometric entities then just straight lines.
    * 
    * A PolyCurve2d is valid after consruction (it always has atleast 1 point).
    * 
    * NOTE: The default 'paramRange' for PolyCurve2d is [0, number of segments].
    * 
    * NOTE: The 'boundingBox' for PolyCurve2d is merged when points or segments are
    * added, and recomputed when segments are removed or the curve is transformed.
    * 
    * PolyCurve2d has 'value semantics': If you call 'Copy', and modify the copy,
    * it should not affect the original instance.
    * 
    * ---------------------------
    * Relationships to other classes
    * ---------------------------
    * PolyCurve2d.cs is related very closely to Curve.cs. It is recommended
    * that you review this class first.
    * 
    * */
    [Serializable]
    public class PolyCurve2d:Curve2d
    {
        #region internal variables

        /// <summary>
        /// Cached first and last control points of the whole chain. Every add, remove, split,
        /// reverse and transform method updates them together with curveSegments. Position returns
        /// p1 when there are no segments.
        /// </summary>
        private Point3d p1, p2; // gives some immediate access to the control points
        /// <summary>
        /// Segment i covers curve parameters [i, i+1] under the default range [0, Count]. An empty
        /// list means a single-point curve.
        /// </summary>
        private List<Curve2d> curveSegments = new List<Curve2d>();
        #endregion

        #region constructors

        /// <summary>
        /// Leaves the segment list empty and the points at their defaults. Copy fills these fields
        /// directly afterwards.
        /// </summary>
        protected PolyCurve2d()
        {
            ;
        }

        /// <summary>
        /// A single-point curve with no segments. Its range is [0, 0] and its box holds only the
        /// point.
        /// </summary>
        public PolyCurve2d(Point3d startPoint)
        {
            p1 = startPoint;
            p2 = startPoint;
            SetDefaultParameterRange();
            boundingBox = new BoundingBox3d(startPoint);
        }

        /// <summary>
        /// Throws on an empty collection. Each later point makes a Line2d from the last accepted
        /// point, but only if it is not within XY tolerance of it. So (0,0), (0,0), (1,0) gives the
        /// single segment (0,0)-(1,0). p2 is the last enumerated point even when that point was
        /// skipped as too close. The bounding box enumerates the collection a second time.
        /// </summary>
        public PolyCurve2d(IEnumerable<Point3d> pointCollection)
        {
            IEnumerator<Point3d> enu = pointCollection.GetEnumerator();
            bool containsPoints = enu.MoveNext();
            if(!containsPoints) {
                throw new Exception("PolyCurve2d: Point collection cannot be empty!");
            }
            Point3d pStart = enu.Current;
            Point3d pEnd = pStart;
            p1 = pStart;

            while (enu.MoveNext()) {
                pEnd = enu.Current;
                if (!pStart.AreCloseXY(pEnd)) {
                    Line2d seg = new Line2d(pStart, pEnd);
                    curveSegments.Add(seg);
                    pStart = pEnd;
                }
            }
            p2 = pEnd;
            boundingBox = new BoundingBox3d(pointCollection);
            SetDefaultParameterRange();
        }

        /// <summary>
        /// Constructor that takes a segment (Line2d or Arc2d) an "seeds" the PolyCurve2d
        /// </summary>
        /// <param name="segment"></param>
        public PolyCurve2d(Curve2d segment)
        {
            if(segment == null) {
                throw new Exception("PolyCurve2d: Segment cannot be null!");
            }

            // Works on the trimmed copy of the segment, so only its active part is stored.
            Curve copy = segment.TrimCopy();
            double len = copy.Length();
            // Zero-length input adds no segment but still sets p1 and p2 from the copy, which
            // leaves a single-point curve. Curve types other than Line2d, Arc2d and PolyCurve2d
            // are not stored either.
            if(ActiveTolerance.Tolerance.ModelSpace.IsNotZero(len)) {
                if(copy is Line2d || copy is Arc2d) {
                    curveSegments.Add(copy as Curve2d);
                }
                else if(copy is PolyCurve2d){
                    PolyCurve2d copyPolyCurve = copy as PolyCurve2d;
                    // A polycurve input contributes the segment objects held by its trimmed copy,
                    // not one nested segment.
                    curveSegments.AddRange(copyPolyCurve.AllCurveSegments);
                }
            }
            p1 = copy.GetStartPoint();
            p2 = copy.GetEndPoint();
            SetDefaultParameterRange();
            // The box comes from the original segment's box, not from the trimmed copy.
            boundingBox = new BoundingBox3d(segment.BoundingBox);
        }
        #endregion

        #region adding control points and segments

        public void AddControlPointLast(Point3d p)
        {
            AddControlPointLast(p, false);
        }
        /// <summary>
        /// Unless addZeroLength is set, a point within XY tolerance of p2 is ignored. Merging only
        /// p is enough for the box, because p2 is already inside it and a line lies within the box
        /// of its endpoints.
        /// </summary>
        public void AddControlPointLast(Point3d p, bool addZeroLength)
        {
            if (!addZeroLength && p.AreCloseXY(p2))
                return;

            Line2d lastSeg = new Line2d(p2, p);
            curveSegments.Add(lastSeg);
            p2 = p;
            SetDefaultParameterRange();
            boundingBox.Merge(p);
        }

        public void AddControlPointFirst(Point3d p)
        {
            AddControlPointFirst(p, false);
        }
        /// <summary>
        /// Inserts at index 0 a line running from p to the old p1, so the chain keeps its
        /// start-to-end direction.
        /// </summary>
        public void AddControlPointFirst(Point3d p, bool addZeroLength)
        {
            if (!addZeroLength && p.AreCloseXY(p1))
                return;

            Line2d firstSeg = new Line2d(p, p1);
            curveSegments.Insert(0, firstSeg);
            p1 = p;
            SetDefaultParameterRange();
            boundingBox.Merge(p);
        }

        /// <summary>
        /// Close points are always ignored here; there is no zero-length option. A bulge whose
        /// absolute value is below 1e-6 gives a straight line, otherwise an Arc2d from p2 to p. The
        /// merge uses the segment's own box because an arc can bulge past its endpoints.
        /// </summary>
        public void AddControlPointLast(Point3d p, double bulge)
        {
            Curve2d lastSeg = null;

            if (p.AreCloseXY(p2))
                return;

            // Add a line segment if the bulge is zero
            if(System.Math.Abs(bulge) < 1e-6) {
                lastSeg = new Line2d(p2, p);
            }
            else {
                lastSeg = new Arc2d(p2, p, bulge, true);
            }

            curveSegments.Add(lastSeg);
            p2 = p;
            SetDefaultParameterRange();
            boundingBox.Merge(lastSeg.BoundingBox);
        }

        /// <summary>
        /// Mirrors the appending bulge overload. The arc runs from p to the old p1 with the given
        /// bulge, and it is inserted at index 0.
        /// </summary>
        public void AddControlPointFirst(Point3d p, double bulge)
        {
            Curve2d firstSeg = null;

            if (p.AreCloseXY(p1))
                return;

            // Add a line segment if the bulge is zero
            if(System.Math.Abs(bulge) < 1e-6) {
                firstSeg = new Line2d(p, p1);
            }
            else {
                firstSeg = new Arc2d(p, p1, bulge, true);
            }

            curveSegments.Insert(0, firstSeg);
            p1 = p;
            SetDefaultParameterRange();
            boundingBox.Merge(firstSeg.BoundingBox);
        }

        public void AddSegmentLast(Curve2d segment)
        {
            AddSegmentLast(segment, false);
        }

        /// <summary>
        /// A null segment is ignored. A trimmed input contributes only its active part via
        /// TrimCopy. Zero-length copies are dropped unless addZeroLength is set.
        /// </summary>
        public void AddSegmentLast(Curve2d segment, bool addZeroLength)
        {
            if (segment == null)
                return;

            // we trim and copy the segment we add
            Curve copy = null;
            if (segment.IsTrimmed()) {
                copy = segment.TrimCopy();
            } else {
                copy = segment.Copy();
            }

            double len = copy.Length();
            if (!addZeroLength && ActiveTolerance.Tolerance.ModelSpace.IsZero(len)) {
                return;
            }

            // we move the start point of the copied segment to the end of the current polyline
            Point3d pCopyStart = copy.GetStartPoint();
            // Translates in XY only, moving the copy's start onto p2; Z and orientation stay as
            // they were. Example: with p2 = (5,0), a segment (0,0)-(2,1) becomes (5,0)-(7,1).
            Matrix3d m = Matrix3d.Translate(p2.X-pCopyStart.X, p2.Y-pCopyStart.Y,0);
            copy.Transform(m); // 3D

            if (copy is Line2d || copy is Arc2d) {
                curveSegments.Add(copy as Curve2d);
            }
            else if (copy is PolyCurve2d) {
                PolyCurve2d copyPolyCurve = copy as PolyCurve2d;
                curveSegments.AddRange(copyPolyCurve.AllCurveSegments);
            }

            p2 = copy.GetEndPoint();
            SetDefaultParameterRange();
            boundingBox.Merge(copy.BoundingBox);
        }

        public void AddSegmentFirst(Curve2d segment)
        {
            AddSegmentFirst(segment, false);
        }

        /// <summary>
        /// Mirrors AddSegmentLast but prepends. The copy is translated so its end lands on p1, and
        /// p1 then becomes the copy's start.
        /// </summary>
        public void AddSegmentFirst(Curve2d segment, bool addZeroLength)
        {
            if (segment == null)
                return;

            // we trim and copy the segment we add
            Curve copy = null;
            if (segment.IsTrimmed()) {
                copy = segment.TrimCopy();
            } else {
                copy = segment.Copy();
            }

            double len = copy.Length();
            if (!addZeroLength && ActiveTolerance.Tolerance.ModelSpace.IsZero(len)) {
                return;
            }

            // we move the end point of the copied segment to the start of the current polyline
            Point3d pCopyEnd = copy.GetEndPoint();
            Matrix3d m = Matrix3d.Translate(p1.X - pCopyEnd.X, p1.Y - pCopyEnd.Y, 0);
            copy.Transform(m); // 3D

            if (copy is Line2d || copy is Arc2d) {
                curveSegments.Insert(0, copy as Curve2d);
            }
            else if (copy is PolyCurve2d) {
                PolyCurve2d copyPolyCurve = copy as PolyCurve2d;
                curveSegments.InsertRange(0, copyPolyCurve.AllCurveSegments);
            }
            p1 = copy.GetStartPoint();
            SetDefaultParameterRange();
            boundingBox.Merge(copy.BoundingBox);
        }

        /// <summary>
        /// Splits the segment under u into two at u, adding one segment boundary. Parameters
        /// outside the active range, or a curve without segments, change nothing. The split only
        /// happens when both halves have positive length. A NaN or zero length makes the matching
        /// flag true and the method then leaves the curve as it is.
        /// </summary>
        public void InsertSplitAt( double u ) {
            if (paramRange.InRange(u)) {
                int i = GetSegmentIndex(u);
                if (i >= 0) {
                    Curve2d segment = curveSegments[i];
                    double internalU = GetInternalSegmentParameter(u);
                    SplitResult sr = segment.Split(internalU);
                    if (sr != null) {
                        double newLenStart = sr.Curve1.Length();
                        double newLenEnd = sr.Curve2.Length();
                        bool dontAddShortStart = !(newLenStart > 0);
                        bool dontAddShortEnd = !(newLenEnd > 0);
                        if (dontAddShortStart == false && dontAddShortEnd == false ) {
                            // Counts one less than the halves inserted, so it reaches 1 once both
                            // halves are in.
                            int numNewSegmentsAdded = -1;
                            // Remove the split segment
                            curveSegments.RemoveAt(i);
                            // Add new split segments if they are long enough
                            if (dontAddShortStart == false) {
                                // After the removal, an index equal to Count means the split
                                // segment was the last one, so the half is appended.
                                if (i >= curveSegments.Count) {
                                    curveSegments.Add(sr.Curve1 as Curve2d);
                                } else {
                                    curveSegments.Insert(i, sr.Curve1 as Curve2d);
                                }
                                // Advancing i places the second half directly after the first.
                                i++;
                                numNewSegmentsAdded++;
                            }
                            if (dontAddShortEnd == false) {
                                if (i >= curveSegments.Count) {
                                    curveSegments.Add(sr.Curve2 as Curve2d);
                                } else {
                                    curveSegments.Insert(i, sr.Curve2 as Curve2d);
                                }
                                numNewSegmentsAdded++;
                            }

                            // Exactly one extra segment was added (the count starts at -1). The
                            // active range and the saved trim ranges are remapped so they keep
                            // pointing at the same geometry.
                            if (numNewSegmentsAdded == 1) {
                                paramRange.Start = ParameterRange.UpdateParameterIfSplitAt(u, paramRange.Start);
                                paramRange.End = ParameterRange.UpdateParameterIfSplitAt(u, paramRange.End);
                                for (int k = 0; k < paramRangeHistory.Count; k++) {
                                    ParameterRange pr = paramRangeHistory[k];
                                    pr.Start = ParameterRange.UpdateParameterIfSplitAt(u, pr.Start);
                                    pr.End = ParameterRange.UpdateParameterIfSplitAt(u, pr.End);
                                    paramRangeHistory[k] = pr;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rotates a closed curve so it starts at parameter u and returns how many leading segments
        /// were moved to the end. UnTrimAll runs first so that u and the segment indices refer to
        /// full segments. Open curves are left untouched after the untrim, and the method returns
        /// 0.
        /// </summary>
        public int SetStartOfClosedCurve(double u) {
            int numRemovedSegments = 0;
            UnTrimAll();
            if (IsClosed()) {
                int i = GetSegmentIndex(u);
                // j is the number of leading segments to move. It starts as segments 0..i, which
                // is right when u lies on the end of segment i.
                int j = i + 1;
                Curve2d segment = curveSegments[i];
                double internalU = GetInternalSegmentParameter(u);
                Point3d p = segment.Position(internalU);
                // These are exact point comparisons, not tolerance checks.
                bool atStartPoint = p == segment.GetStartPoint();
                bool atEndPoint = p == segment.GetEndPoint();
                bool noSegmentSplit = !atStartPoint && !atEndPoint;

                if (noSegmentSplit) {
                    int countBeforeSplit = curveSegments.Count;
                    InsertSplitAt(u);
                    int countAfterSplit = curveSegments.Count;

                    if(countBeforeSplit == countAfterSplit) {
                        j--; // Segment was too short, don't include start segment at end
                    }
                } else if(atStartPoint) {
                    j--;
                }

                // On a closed curve the end point coincides with the start, so nothing needs
                // rotating.
                if(p == GetEndPoint()) {
                    j = 0; // No segements to be appended to end
                }

                for (int k = 0; k < j; k++) {
                    Curve2d c = curveSegments[k];
                    // AddSegmentLast appends copies and translates each one onto the running end
                    // point p2. The originals at the front are then removed by RemoveRange.
                    AddSegmentLast(c);
                }
                if (j > 0) {
                    curveSegments.RemoveRange(0, j);
                }
                numRemovedSegments = j;

                // Reduce param range accordingly. Start will always be at 0
                SetDefaultParameterRange();
                // The cached end points are re-read after the range reset, so they match the
                // rotated chain.
                p1 = GetStartPoint();
                p2 = GetEndPoint();
            }

            return numRemovedSegments;
        }

        /// <summary>
        /// Trimmed curves are left unchanged. p2 moves to the end of the previous segment, or to p1
        /// when the only segment is removed. On an empty list p2 becomes p1 and nothing is removed.
        /// The range is reset to [0, Count] and the box is recomputed.
        /// </summary>
        public void RemoveLastSegment()
        {
            if (IsTrimmed())
                return;

            int segIndex = curveSegments.Count - 1;
            int nextIndex = segIndex - 1;
            if (nextIndex >= 0) {
                p2 = curveSegments[nextIndex].GetEndPoint();
            }
            else {
                p2 = p1;
            }

            if (segIndex >= 0 && segIndex < curveSegments.Count) {
                curveSegments.RemoveAt(segIndex);
            }
            SetDefaultParameterRange();
            UpdateBoundingBox();
        }

        /// <summary>
        /// Mirrors RemoveLastSegment. p1 moves to the start of the second segment, or to p2 when
        /// there is none.
        /// </summary>
        public void RemoveFirstSegment()
        {
            if (IsTrimmed())
                return;

            int segIndex = 0;
            int nextIndex = segIndex + 1;
            if (nextIndex < curveSegments.Count) {
                p1 = curveSegments[nextIndex].GetStartPoint();
            }
            else {
                p1 = p2;
            }

            if (segIndex >= 0 && segIndex < curveSegments.Count) {
                curveSegments.RemoveAt(segIndex);
            }

            SetDefaultParameterRange();
            UpdateBoundingBox();
        }

        /// <summary>
        /// The index i counts from the first segment touched by the active range, not from segment
        /// 0. Out-of-range i or an empty list returns null. Only the first and last touched
        /// segments get trim offsets. A segment that is both first and last gets both offsets.
        /// </summary>
        public Curve2d GetCurveSegmentCopy(int i)
        {
            int firstIndex = GetSegmentIndex(paramRange.Start);
            int lastIndex = GetSegmentIndex(paramRange.End);

            if (firstIndex < 0 || lastIndex < 0)
                return null;

            // Despite its name, this holds the number of touched segments, e.g. range [0.5, 2.25]
            // gives 2 - 0 + 1 = 3.
            int lastCurveSegmentId = lastIndex - firstIndex +1;

            // out of bounds
            if (i < 0 || i +firstIndex > lastIndex)
                return null;

            //Segment that isn't trimmed overall
            Curve2d copy = curveSegments[firstIndex + i];

            //Calculates the trimmed segment
            double trimStart = 0;
            double trimEnd = 0;
            if (i == 0) {
                double u1 = GetInternalSegmentParameter(paramRange.Start);
                // The offsets are negated internal spans. Example: a first segment with range
                // [0,10] and curve range start 0.3 gives u1 = 3 and trimStart = -3.
                trimStart = -u1;
            }

            if (i == lastCurveSegmentId - 1) {
                double u2 = GetInternalSegmentParameter(paramRange.End);
                trimEnd = -(copy.ParameterRange.End - u2);
            }

            // The stored segment is trimmed in place, copied, then untrimmed, so its range is back
            // to full when the copy is returned.
            copy.Trim(trimStart, trimEnd);
            Curve2d returnCurve = copy.TrimCopy() as Curve2d;
            copy.UnTrim();
            return returnCurve;
        }

        /// <summary>
        /// Returns how many segments the active range touches, or 0 when there are none.
        /// </summary>
        public int GetSegmentCount() {
            int firstIndex = GetSegmentIndex(paramRange.Start);
            int lastIndex = GetSegmentIndex(paramRange.End);
            // An end on an inner segment boundary only touches the next segment at its start, so
            // that segment is not counted.
            if (lastIndex > firstIndex && lastIndex == paramRange.End)
                lastIndex--;
            // Example on 3 segments: range [0, 2] gives lastIndex 2, which is lowered to 1, so the
            // count is 2. Range [0.5, 2.5] keeps lastIndex 2, so the count is 3.
            int lastCurveSegmentId = 0;
            if (firstIndex > -1 && lastIndex > -1) {
                lastCurveSegmentId = lastIndex - firstIndex +1;
            }
            return lastCurveSegmentId;
        }
        #endregion

        #region query

        /// <summary>
        /// Returns null only when there are no segments; otherwise u is clamped to a valid segment.
        /// </summary>
        private Curve2d WhichInternalSegment(double u)
        {
            int i = GetSegmentIndex(u);
            if (i < 0)
                return null;

            Curve2d segment = curveSegments[i];
            return segment;
        }

        /// <summary>
        /// Returns -1 if the curve is not valid.
        /// </summary>
        public int GetSegmentIndex(double u)
        {
            // Floors u and clamps it to [0, Count-1]. u = 2.7 gives 2, u = -0.5 gives 0, and u =
            // Count gives the last segment, so the curve's end parameter lands on the end of the
            // last segment.
            int maxIdx = curveSegments.Count;
            if(maxIdx == 0) {
                return -1;
            }

            int segmentIdx = (int)System.Math.Floor(u);
            if(segmentIdx < 0) {
                segmentIdx = 0;
            }
            if(segmentIdx >= maxIdx) {
                segmentIdx = maxIdx-1;
            }

            return segmentIdx;
        }

        private double GetInternalSegmentParameter(double u)
        {
            int i = GetSegmentIndex(u);
            if (i < 0)
                return 0;

            Curve2d segment = curveSegments[i];

            // The offset within the segment is u minus the clamped index. Example: u = 2.25 on a
            // segment with range [0, 8] interpolates fraction 0.25. For u = Count the fraction is
            // 1, which is the last segment's end.
            double frac = u - i;
            double internalU = segment.ParameterRange.Interpolate(frac);

            return internalU;
        }
        #endregion

        #region inherited behaviour
        /// <summary>
        /// Sets the active parameter range: [0, number of segments]
        /// </summary>
        public override void SetDefaultParameterRange()
        {
            // Any trim is discarded. Every mutator that calls this therefore untrims the curve,
            // while paramRangeHistory is left as it is.
            paramRange = new ParameterRange(0, curveSegments.Count);
        }

        public override void UpdateBoundingBox()
        {
            // The box is rebuilt from the start point and the trimmed segment copies, so it covers
            // only the active range.
            boundingBox = new BoundingBox3d(GetStartPoint());

            int numSegments = GetSegmentCount();
            for(int i=0; i<numSegments; i++) {
                Curve2d copy = GetCurveSegmentCopy(i);
                if (copy != null) {
                    boundingBox.Merge(copy.BoundingBox);
                }
            }
        }

        /// <summary>
        /// With no segments, the start point p1 is the only position.
        /// </summary>
        public override Point3d Position(double u)
        {
            Curve2d segment = WhichInternalSegment(u);
            if (segment == null)
                return p1;

            double utmp = GetInternalSegmentParameter(u);

            Point3d pos = segment.Position(utmp);

            return pos;
        }

        public override Vector3d Tangent(double u)
        {
            // An empty curve has no tangent, so Undefined is returned. The same holds for Normal
            // and Direction below.
            Curve2d segment = WhichInternalSegment(u);
            if (segment == null)
                return Vector3d.Undefined;

            double utmp = GetInternalSegmentParameter(u);

            Vector3d tan = segment.Tangent(utmp);
            return tan;
        }

        public override Vector3d Normal(double u)
        {
            Curve2d segment = WhichInternalSegment(u);
            if (segment == null)
                return Vector3d.Undefined;

            double utmp = GetInternalSegmentParameter(u);

            Vector3d n = segment.Normal(utmp);
            return n;
        }

        public override Vector3d Direction(double u)
        {
            Curve2d c = WhichInternalSegment(u);
            if (c == null)
                return Vector3d.Undefined;

            double utmp = GetInternalSegmentParameter(u);

            Vector3d dir = c.Direction(utmp);
            return dir;
        }

        public override double Parameter(Point3d p)
        {
            // The tolerance's Epsilon setting is changed during this method and is visible to any
            // other code that reads it meanwhile. The finally block restores it on every exit,
            // including the early returns.
            double epsilon = ActiveTolerance.Tolerance.ModelSpace.Epsilon;
            double closestParameter = double.NaN;
            try {
                int closestCandidateSegIdx = -1;
                int numSegments = curveSegments.Count;

                // Decrease the epsilon for the search; we want to be as exact as possible!
                ActiveTolerance.Tolerance.ModelSpace.Epsilon = (epsilon * epsilon < 1e-14) ? 1e-14 : (epsilon * epsilon);

                // Check for start and end points
                for (int i = 0; i < numSegments; i++) {
                    Curve2d seg = curveSegments[i];
                    Point3d pointStart = seg.GetStartPoint();
                    if (pointStart.AreCloseXY(p)) {
                        return i; 
                    }
                    if (seg.GetEndPoint().AreCloseXY(p)) {
                        return i + 1; 
                    }
                }

                ActiveTolerance.Tolerance.ModelSpace.Epsilon = epsilon;

                // The search is seeded with the distance to p1. If no segment is closer, the
                // candidate stays -1 and a point at p1 gets 0.0.
                double closestDistance = p.DistanceXY(p1);
                for(int i=0; i<numSegments; i++) {
                    Curve2d seg = curveSegments[i];
                    double distance = seg.Distance(p);
                    if(distance < closestDistance) {
                        closestDistance = distance;
                        closestCandidateSegIdx = i;
                    }
                }

                // Only points within tolerance of the curve get a parameter; otherwise NaN is
                // returned. The result is the segment index plus the segment parameter normalised
                // to [0,1], e.g. halfway along segment 2 gives 2.5. All segments are searched,
                // ignoring any trim.
                if(ActiveTolerance.Tolerance.ModelSpace.IsZero(closestDistance)) {
                    if(closestCandidateSegIdx > -1) {
                        Curve2d closestSeg = curveSegments[closestCandidateSegIdx];
                        double closestSegParameter = closestSeg.Parameter(p);
                        if(!double.IsNaN(closestSegParameter)) {
                            double normalizedParameter = 0;
                            normalizedParameter = closestSeg.ParameterRange.Normalize(closestSegParameter);
                            closestParameter = closestCandidateSegIdx + normalizedParameter;
                        }
                    }
                    else {
                        closestParameter = 0.0;
                    }
                }

            } finally {
                // Restore epsilon
                ActiveTolerance.Tolerance.ModelSpace.Epsilon = epsilon;
            }
        
            return closestParameter;
        }

        /// <summary>
        /// Walks from start by an arc length, forward for a positive distance and toward
        /// paramRange.Start for a negative one. endPoint is preset to the range end, so a distance
        /// longer than the remaining curve returns that end. With no segments in range, it is
        /// returned at once.
        /// </summary>
        public override Point3d MoveByDistance(double start, double distance)
        {
            start = paramRange.Clamp(start);
            double end = paramRange.End;
            int dir = 1;
            if (distance < 0) {
                end = paramRange.Start;
                dir = -1;
            }

            int firstSegIdx = GetSegmentIndex(paramRange.Start);
            int startSegIdx = GetSegmentIndex(start);
            int endSegIdx = GetSegmentIndex(end);

            Point3d endPoint = Position(end);

            int numTotalSegments = GetSegmentCount();
            if (numTotalSegments == 0) {
                return endPoint;
            }
            // A start at a range end on an inner segment boundary is walked from the last segment in
            // the range, not from the zero-length start of the next one.
            startSegIdx = System.Math.Min(startSegIdx, firstSegIdx + numTotalSegments - 1);

            double travelDistLeft = distance;
            for(int i = startSegIdx; i != endSegIdx+dir; i+=dir) {
                // Segment copies are addressed relative to the first segment in the active range.
                Curve2d seg = GetCurveSegmentCopy(i - firstSegIdx);
                bool segWasTrimmed = false;

                if(i == startSegIdx) {
                    // On the first segment, the copy is trimmed to the part ahead of start, or
                    // behind it when walking backward. Only the remaining length there counts.
                    double utmp = seg.Parameter(Position(start));

                    ParameterRange tmpParamRange = new ParameterRange(utmp, seg.ParameterRange.End);
                    if (distance < 0) {
                        ParameterRange rDash = seg.ParameterRange;
                        tmpParamRange = new ParameterRange(rDash.Start, utmp);
                    }
                    seg.Trim(tmpParamRange); 
                    segWasTrimmed = true;
                }

                double segLength = seg.Length();
                // When the remaining distance fits in this segment, the segment itself finishes
                // the walk from its start, or from its end when walking backward.
                if (System.Math.Abs(travelDistLeft) <= segLength) {
                    double uLastSeg;
                    if (distance >= 0) {
                        var rDash = seg.ParameterRange;
                        uLastSeg = rDash.Start; 
                    } else {
                        uLastSeg = seg.ParameterRange.End;
                    }

                    endPoint = seg.MoveByDistance(uLastSeg, travelDistLeft);
                    if (segWasTrimmed) {
                        seg.UnTrim();
                    }
                    break;
                } else {
                    // Otherwise the segment's length is consumed. Distance 5 with length 3 leaves
                    // 2, and distance -7 with length 3 leaves -4.
                    travelDistLeft += -segLength * dir;
                    if (segWasTrimmed) {
                        seg.UnTrim();
                    }
                }
            }

            return endPoint;
        }

        /// <summary>
        /// An untrimmed curve sums the stored segments directly, while a trimmed one sums its
        /// trimmed copies.
        /// </summary>
        public override double Length()
        {
            double sum = 0;
            bool tr = IsTrimmed();

            int numSegments = tr ? GetSegmentCount() : curveSegments.Count;
            for(int i=0; i<numSegments; i++) {
                Curve2d seg = tr ? GetCurveSegmentCopy(i) : curveSegments[i];
                if (seg != null) {
                    sum += seg.Length();
                }
            }
            return sum;
        }

        public override bool IsOpen()
        {
            return !IsClosed();
        }

        public override bool IsClosed()
        {
            // A single-point curve with no segments is never closed. Otherwise the start and end
            // are compared within XY tolerance.
            if (curveSegments.Count == 0)
                return false;

            Point3d pStart = GetStartPoint();
            Point3d pEnd = GetEndPoint();

            bool c = pStart.AreCloseXY(pEnd);

            return c;
        }

        public override bool IsPlanar()
        {
            // Returns true without inspecting the segments.
            return true;
        }

        public override bool IsClockwise()
        {
            // Open curves report true. A closed curve is sampled at step 1.0 and the duplicated
            // closing point is dropped. With fewer than 3 points it also reports true. A
            // non-positive signed area counts as clockwise, so zero area does too.
            bool isClockwise = true;
            if(IsClosed()) {
                List<Point3d> approxPoints = Approximate(1.0).ConvertAll<Point3d>(delegate(double u) { 
                    return Position(u); });
                if(approxPoints[0].AreCloseXY(approxPoints[approxPoints.Count-1])) {
                    approxPoints.RemoveAt(approxPoints.Count-1);
                }
                int numApproxPoints = approxPoints.Count;
                if (numApproxPoints < 3) {
                    return isClockwise;
                }

                double area = Trigonometry.SignedPolygonArea(approxPoints);
                isClockwise = area <= 0;
            }
            return isClockwise;
        }

        public override bool IsConvex()
        {
            // Open curves report false. The sampled polygon is tested vertex by vertex on the Z of
            // the XY cross product of the incoming and outgoing edges.
            bool isConvex = false;
            if (IsClosed()) {
                List<Point3d> approxPoints = Approximate(1.0).ConvertAll<Point3d>(delegate(double u) { 
                    return Position(u); });
                if (approxPoints[0].AreCloseXY(approxPoints[approxPoints.Count-1])) {
                    approxPoints.RemoveAt(approxPoints.Count-1);
                }
                int numApproxPoints = approxPoints.Count;
                double area = Trigonometry.SignedPolygonArea(approxPoints);
                bool isClockwise = area <= 0;
                isConvex = true;
                for(int i=0; i<numApproxPoints; i++) {
                    int iMinus1 = (i + numApproxPoints - 1) % numApproxPoints;
                    int iPlus1 = (i + 1) % numApproxPoints;
                    Vector3d diff1 = approxPoints[i] - approxPoints[iMinus1];
                    Vector3d diff2 = approxPoints[iPlus1] - approxPoints[i];
                    double crossProductNormalized = Vector3d.CrossXY(diff1, diff2).Z;
                    // Since && binds tighter than ||, a clockwise curve fails on any left turn
                    // (positive cross) and a counter-clockwise one on any right turn. Collinear
                    // vertices (zero cross) are allowed.
                    if (crossProductNormalized > 0 && isClockwise != false ||
                        crossProductNormalized < 0 && isClockwise == false) {
                        isConvex = false;
                        break;
                    }
                }
            }
            return isConvex;
        }

        public override CurveSide PointOnSide(Point3d p)
        {
            int segIdx;
            // The side is taken from the single segment chosen as closest. With no projection, it
            // is OnInvalidRange.
            ShortestDistanceToSegment(p, out segIdx);
            CurveSide ptSide = CurveSide.OnInvalidRange;
            if(segIdx > -1) {
                ptSide = curveSegments[segIdx].PointOnSide(p);
            }

            return ptSide;
        }

        public override bool IsPointInside(Point3d p, out bool onBorder)
        {
            bool isInside = false;
            onBorder = false;

            // Only closed curves can contain a point. The box is grown by half the tolerance as a
            // cheap reject test. Inside means right of a clockwise curve or left of a
            // counter-clockwise one. A point on the curve counts as inside and sets onBorder.
            if (IsClosed()) {
                BoundingBox3d bboxDilated = new BoundingBox3d(boundingBox);
                bboxDilated.GrowXY(ActiveTolerance.Tolerance.ModelSpace.Epsilon/2);
                if (bboxDilated.IsPointInsideXY(p)) {
                    CurveSide lr = PointOnSide(p);
                    if (IsClockwise()) {
                        isInside = lr == CurveSide.Right || lr == CurveSide.On;
                    }else {
                        isInside = lr == CurveSide.Left || lr == CurveSide.On;
                    }
                    if (lr == CurveSide.On) {
                        onBorder = true;
                    }
                } 
            }
            return isInside;
        }

        public override double Distance(Point3d p)
        {
            int segIdx;
            // This is the XY distance to the nearest projected point, or to the start point when
            // the projection finds nothing.
            double shortestDistance = ShortestDistanceToSegment(p, out segIdx);
            return shortestDistance;
        }

        /// <summary>
        /// Not implemented yet
        /// </summary>
        public override double[] ExtremeValues()
        {
            throw new Exception("The method or operation is not implemented.");
        }
   
        public override void Transform(Matrix3d m)
        {
            // Segments and cached end points are transformed in place and the box is rebuilt.
            // paramRange is left as it was.
            foreach(Curve2d c in curveSegments) {
                c.Transform(m);
            }
            p1 = m * p1;
            p2 = m * p2;
            UpdateBoundingBox();
        }

        public override void Reverse()
        {
            // Parameter u becomes Count - u. Example: 3 segments with range [0.5, 2] gives [1,
            // 2.5]. Saved history ranges are remapped the same way.
            double param = curveSegments.Count;
            ParameterRange range = paramRange;
            paramRange.Start = param - range.End;
            paramRange.End = param - range.Start;
            for(int i=0; i<paramRangeHistory.Count; i++) {
                range = paramRangeHistory[i];
                paramRangeHistory[i] = new ParameterRange(param-range.End, param-range.Start);
            }
            Util.Swap(ref p1, ref p2);

            // Reverse all lines, reverse the order of the lines
            foreach (Curve2d c in curveSegments) {
                c.Reverse();
            }
            // Each segment is reversed and the list order is flipped, so segment k becomes segment
            // Count-1-k.
            curveSegments.Reverse();
        }

        public override Curve Copy()
        {
            PolyCurve2d copy = new PolyCurve2d();
            copy.p1 = p1;
            copy.p2 = p2;
            // Each segment is copied individually. The range, bounding box and trim history are
            // carried over as they are.
            foreach (Curve2d seg in curveSegments) {
                copy.curveSegments.Add(seg.Copy() as Curve2d);
            }
            copy.paramRange = paramRange;
            copy.boundingBox = boundingBox;
            copy.paramRangeHistory.AddRange(paramRangeHistory);
            return copy;
        }

        public override void RemoveTrimHistory()
        {
            // End points are read from the active range before the segment list is replaced. The
            // locals shadow the fields, hence the use of this.
            Point3d p1 = GetStartPoint();
            Point3d p2 = GetEndPoint();
            this.p1 = p1;
            this.p2 = p2;
            // The list is replaced by the trimmed copies, so the active part becomes the whole
            // curve with range [0, n] and no history.
            List<Curve2d> newCurveSegments = new List<Curve2d>();
            int numCurveSegments = GetSegmentCount();
            for (int i = 0; i < numCurveSegments; i++) {
                Curve2d seg = GetCurveSegmentCopy(i);
                newCurveSegments.Add(seg);
            }
            curveSegments.Clear();
            curveSegments = newCurveSegments;
            SetDefaultParameterRange();
            UpdateBoundingBox();
            paramRangeHistory.Clear();
        }

        public override Curve TrimCopy()
        {
            // Seeds a new curve at the start point and appends each trimmed segment through
            // AddSegmentLast. That call copies it, drops it if zero-length and moves it onto the
            // running end.
            PolyCurve2d ret = new PolyCurve2d(GetStartPoint());
            int numCurveSegments = GetSegmentCount();
            for(int i=0; i<numCurveSegments; i++) {
                Curve2d seg = GetCurveSegmentCopy(i);
                if (seg != null) {
                    ret.AddSegmentLast(seg);
                }
            }
            return ret;
        }

        public override List<double> Approximate(double sampleStep)
        {
            return Approximate(sampleStep, false);
        }

        /// <summary>
        /// Collects sample parameters for each active segment and maps them into this curve's
        /// parameter space. On an empty curve only 0.0 is returned.
        /// </summary>
        public override List<double> ApproximateWithMaxDifference(double maxDifference) {
            List<double> p = new List<double>();
            bool tr = IsTrimmed();
            int firstIdx = GetSegmentIndex(paramRange.Start);
            int numSegments = tr ? GetSegmentCount() : curveSegments.Count;
            for(int i=0; i<numSegments; i++) {
                Curve2d c = tr ? GetCurveSegmentCopy(i) : curveSegments[i];
                if (c != null) {
                    List<double> cp = c.ApproximateWithMaxDifference(maxDifference);
                
                    for(int j=0; j<cp.Count; j++) {
                        double u = cp[j];
                        // Each segment's sample parameter is mapped onto the segment's part of the
                        // active range in this curve's parameter space.
                        double ct = c.ParameterRange.Normalize(u);
                        // Clamp yields the part of [firstIdx+i, firstIdx+i+1] inside the active
                        // range, then the normalised sample is interpolated there. Untrimmed, the
                        // midpoint of segment 1 gives 1.5. Under range [0.5, 2], segment 0 maps to
                        // [0.5, 1].
                        double pt = paramRange.Clamp(new ParameterRange(firstIdx + i, firstIdx + i + 1)).Value.Interpolate(ct);
                        p.Add(pt);
                    }
                    // If it's not the segment then we need to remove
                    // its end point, since this overlaps with the next
                    // segment
                    if (i != numSegments - 1) {
                        p.RemoveAt(p.Count - 1);
                    }
                }
            }
            if(numSegments == 0) {
                p.Add(0.0);
            }
            return p;
        }

        /// <summary>
        /// Same mapping as ApproximateWithMaxDifference, but with a fixed sample step.
        /// forceSamplingOnLines is passed on to each segment.
        /// </summary>
        public override List<double> Approximate(double sampleStep, bool forceSamplingOnLines) {
            List<double> p = new List<double>();
            bool tr = IsTrimmed();
            int firstIdx = GetSegmentIndex(paramRange.Start);
            int numSegments = tr ? GetSegmentCount() : curveSegments.Count;
            for(int i=0; i<numSegments; i++) {
                Curve2d c = tr ? GetCurveSegmentCopy(i) : curveSegments[i];
                if (c != null) {
                    List<double> cp = c.Approximate(sampleStep, forceSamplingOnLines);
                
                    for(int j=0; j<cp.Count; j++) {
                        double u = cp[j];
                        double ct = c.ParameterRange.Normalize(u);
                        double pt = paramRange.Clamp(new ParameterRange(firstIdx + i, firstIdx + i + 1)).Value.Interpolate(ct);
                        p.Add(pt);
                    }
                    // If it's not the segment then we need to remove
                    // its end point, since this overlaps with the next
                    // segment
                    if (i != numSegments - 1) {
                        p.RemoveAt(p.Count - 1);
                    }
                }
            }
            if(numSegments == 0) {
                p.Add(0.0);
            }
            return p;
        }

        /// <summary>
        /// This method considers its argument and itself equal if they are geometrically the same.
        /// In other words if they cover the same undelying abstract geometric curve, but may have
        /// different parameterizations.
        /// </summary>
        public override bool EqualsCurve(Curve curve)
        {
            // For polycurves, both start and end must match within XY tolerance, with the same
            // active segment count and each trimmed segment pair equal. The loop stops at the
            // first mismatch. Line and arc inputs delegate back with this curve as the argument.
            // Any other type is unequal.
            bool equals = false;

            if (curve is PolyCurve2d) {
                PolyCurve2d polyCurve = curve as PolyCurve2d;
                Point3d ownStart = GetStartPoint();
                Point3d ownEnd = GetEndPoint();
                Point3d otherEnd = polyCurve.GetEndPoint();
                Point3d otherStart = polyCurve.GetStartPoint();
                int numOtherSegments = polyCurve.GetSegmentCount();
                int numOwnSegments = this.GetSegmentCount();
                equals = otherStart.AreCloseXY(ownStart) && otherEnd.AreCloseXY(ownEnd) && numOwnSegments == numOtherSegments;
                for (int i = 0; i < numOwnSegments && numOwnSegments == numOtherSegments && equals != false; i++) {
                    Curve2d ownSegment = this.GetCurveSegmentCopy(i);
                    Curve2d otherSegment = polyCurve.GetCurveSegmentCopy(i);
                    equals = equals && ownSegment.EqualsCurve(otherSegment);
                }
            } else if (curve is Line2d) {
                equals = (curve as Line2d).EqualsCurve(this);
            } else if (curve is Arc2d) {
                equals = (curve as Arc2d).EqualsCurve(this);
            }

            return equals;
        }

        public override bool IsSelfIntersecting() {
            // Any self-intersection point makes the curve self-intersecting.
            CurveCurveIntersectResult curveSelfIntersectResult = Intersection2d.SelfIntersectPolyCurve(this);
            return curveSelfIntersectResult.IntersectPoints.Count > 0;
        }

        /// <summary>
        /// Returns false with undefined tangents for u outside the active range. At a control
        /// point, inTan is the previous segment's end tangent and outTan the next one's start
        /// tangent. At an open end, the missing side copies the other. Elsewhere both equal
        /// Tangent(u).
        /// </summary>
        public override bool GetTangentsAtPoint(double u, out Vector3d inTan, out Vector3d outTan) {
            inTan = Vector3d.Undefined;
            outTan = Vector3d.Undefined;
            if(paramRange.InRange(u)) {
                int segmentIdx1, segmentIdx2;
                if(IsControlPoint(Position(u), out segmentIdx1, out segmentIdx2)) {
                    if(segmentIdx1 != -1) {
                        Curve2d segment1 = curveSegments[segmentIdx1];
                        inTan = segment1.GetEndTangent();
                    }
                    if(segmentIdx2 != -1) {
                        Curve2d segment2 = curveSegments[segmentIdx2];
                        outTan = segment2.GetStartTangent();
                    }
                    if(inTan.IsUndefined() && !outTan.IsUndefined()) {
                        inTan = outTan;
                    } else if(outTan.IsUndefined() && !inTan.IsUndefined()) {
                        outTan = inTan;
                    }
                } else {
                    inTan = outTan = Tangent(u);
                }
                return true;
            }
            return false;
        }

        #endregion

        #region queryies
        /// <summary>
        /// Falls back to the distance to the start point, with segmentId -1, when projection yields
        /// nothing. Otherwise the projection nearest p after sorting is used, and its parameter
        /// picks the segment.
        /// </summary>
        private double ShortestDistanceToSegment(Point3d p, out int segmentId) {
            segmentId = -1;
            double shortestDistance = p.DistanceXY(GetStartPoint());
            ProjectResult projectResult = Project(p);

            // Try to use projectResult
            projectResult.Sort(p);
            if (projectResult.ProjectPoints.Count > 0) {
                Point3d projectedPoint = projectResult.ProjectPoints[0].Point;
                shortestDistance = p.DistanceXY(projectedPoint);

                segmentId = GetSegmentIndex(projectResult.ProjectPoints[0].CurveParameter);

                // If the closest point is a border point between 2 curve segments (control point), 
                // use the normal of the closest segment
                int segmentIdx1, segmentIdx2;
                if (IsControlPoint(projectedPoint, out segmentIdx1, out segmentIdx2)) {
                    Vector3d dir = p - projectedPoint;
                    // Starting at MinValue guarantees the first adjacent segment is taken.
                    // Max(dot, -dot) is the absolute alignment, so the segment whose normal points
                    // most directly toward p wins and ties keep the earlier one.
                    double dirDotNormal = double.MinValue;
                    if(segmentIdx1 != -1) {
                        Vector3d seg1Normal = curveSegments[segmentIdx1].Normal(curveSegments[segmentIdx1].ParameterRange.End);
                        double tmpDirDotNormal = System.Math.Max(dir.DotXY(seg1Normal), dir.DotXY(-seg1Normal));
                        if(tmpDirDotNormal > dirDotNormal) {
                            segmentId = segmentIdx1;
                            dirDotNormal = tmpDirDotNormal;
                        }
                    }
                    if (segmentIdx2 != -1) {
                        Vector3d seg2Normal = curveSegments[segmentIdx2].Normal(curveSegments[segmentIdx2].ParameterRange.Start);
                        double tmpDirDotNormal = System.Math.Max(dir.DotXY(seg2Normal), dir.DotXY(-seg2Normal));
                        if(tmpDirDotNormal > dirDotNormal) {
                            segmentId = segmentIdx2;
                            dirDotNormal = tmpDirDotNormal;
                        }
                    }
                }

            }
            return shortestDistance;
        }

        /// <summary>
        /// Scans the active segments, using trimmed copies when trimmed, and the first matching
        /// start or end wins. The neighbouring indices are offset by firstIndex into curveSegments.
        /// They wrap around only on closed curves; on an open curve the outer side stays -1.
        /// Example: a closed curve of 4 segments with p at segment 0's start gives idx1 = 3, idx2 =
        /// 0.
        /// </summary>
        public bool IsControlPoint(Point3d p, out int segmentIdx1, out int segmentIdx2) {
            bool isControlPoint = false;
            segmentIdx1 = -1;
            segmentIdx2 = -1;
            bool closed = IsClosed();
            bool trimmed = IsTrimmed();
            int firstIndex = GetSegmentIndex(this.ParameterRange.Start);
            int numSegments = trimmed ? GetSegmentCount() : curveSegments.Count;
            for (int i = 0; i < numSegments; i++) {
                Curve2d segment = trimmed ? GetCurveSegmentCopy(i) : curveSegments[i];
                if (segment != null) {
                    Point3d startPoint = segment.GetStartPoint();
                    if (startPoint.AreCloseXY(p)) {
                        if (closed || i > 0) {
                            segmentIdx1 = firstIndex + (i + numSegments - 1) % numSegments;
                        }
                        segmentIdx2 = firstIndex + i;
                        isControlPoint = true;
                        break;
                    }
                    if (segment.GetEndPoint().AreCloseXY(p)) {
                        if (closed || i < (numSegments - 1)) {
                            segmentIdx2 = firstIndex + (i + 1) % numSegments;
                        }
                        segmentIdx1 = firstIndex + i;
                        isControlPoint = true;
                        break;
                    }
                }
            }
            return isControlPoint;
        }
        #endregion

        #region properties
        /// <summary>
        /// Returns the internal list itself, not a copy. Changes made through it bypass the updates
        /// to p1, p2, the range and the box.
        /// </summary>
        public List<Curve2d> AllCurveSegments {
            get { return this.curveSegments; }
        }

        /// <summary>
        /// The cached first control point, as set by the mutators, rather than one evaluated from
        /// the active range.
        /// </summary>
        public Point3d P1 {
            get { return p1; }
        }

        /// <summary>
        /// The cached last control point, as set by the mutators, rather than one evaluated from
        /// the active range.
        /// </summary>
        public Point3d P2 {
            get { return p2; }
        }
        #endregion
    }
}
