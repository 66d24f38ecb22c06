using System;
using System.Collections.Generic;
using BelleRex.Geometry.Math;
using BelleRex.Geometry.Surface;

namespace BelleRex.Geometry.Curve
{
    /// <summary>
    /// This class implements the basic properties and methods for
    /// 2D curves. 
    /// </summary>
    [Serializable]
    public abstract class Curve2d : Curve
    {
        /// <summary>
        /// Tests if point is inside of the curve.
        /// This method presumes that point belongs to
        /// the curve's plane and that this curve is planar.
        /// If point is in the right side according
        /// to the curve's orientation returns true.
        /// </summary>
        /// <param name="p"> Point.</param>
        /// <param name="onBorder"> Tells if point is on
        /// the curve border if true.</param>
        /// <returns> See summary. </returns>
        public abstract bool IsPointInside(Point3d p, out bool onBorder);

        /// <summary>
        /// This method tells if the curve is oriented
        /// in a clockwise orientation (XY coordinates only).
        /// If the curve is not closed it drops the Z coordinate and
        /// performs a test of the points for clockwise orientation.
        /// If the curve is closed it walks along the curve and calculates all the
        /// turns. 
        /// If the right turns exceed the left ones the method will
        /// return clockwise = true.
        /// </summary>
        /// <returns> True if the curve xy points are clockwise
        /// oriented.</returns>
        public abstract bool IsClockwise();

        /// <summary>
        /// Tells if the curve is convex.
        /// </summary>
        /// <returns> True if the curve is convex.</returns>
        public abstract bool IsConvex();

        /// <summary>
        /// This method returns the mirrored copy of the curve using the 
        /// input line <paramref name="l1"/>, <paramref name="l2"/>.
        /// The computation is done considering the mirroring is defined in the xy plane.
        /// </summary>
        /// <param name="l1">Mirroring line first point.</param>
        /// <param name="l2">Mirroring line second point.</param>
        /// <returns>The Mirrored copy of the curve.</returns>
        public virtual Curve2d MirrorCopy(Point3d l1, Point3d l2)
        {
            Curve2d ret = this.Copy() as Curve2d;
            if (ret == null) { return null; }
            if (l1.AreCloseXY(l2)) { return ret;  }
            Angle angle = new Angle(l2 - l1);
            Matrix3d toAxis = Matrix3d.RotateZ(-angle) * Matrix3d.Translate(-l1.X, -l1.Y, 0.0);
            Matrix3d mirrorXAxis = Matrix3d.Scale(1.0, -1.0, 1.0);
            ret.Transform(mirrorXAxis * toAxis);
            toAxis.Invert();
            ret.Transform(toAxis);
            return ret;
        }

        /// <summary>
        /// Intersects this curve and <paramref name="curve"/>.
        /// </summary>
        /// <param name="curve">
        /// The curve.
        /// </param>
        /// <returns>
        /// 
        /// Returns <see cref="CurveCurveIntersectResult"/> containing 
        /// the intersection points, the parameters and the 
        /// <see cref="IntersectionState"/> for the intersection.
        /// 
        /// </returns>
        public CurveCurveIntersectResult Intersect(Curve2d curve)
        {
            return this.Intersect(curve, false);
        }
        /// <summary>
        /// By definition in this mothod we say we are talking about self-intersections
        /// only between pieces of the same curve, never described in another method as overlaping.
        /// In a PolyCurve2d the overlaping is between consecutive curves and in a segment line is between
        /// 2 consecutive lines if the angle is > 180.0, again, not handeled in this method.
        /// </summary>
        /// <returns>True if the curve intersects itself.</returns>
        public virtual bool IsSelfIntersecting()
        {
            return false;
        }

        /// <summary>
        /// <para>Performs the OffsetCurve operation and returns all the results as a generic list of <see cref="Curve2d"/> objects.
        /// The <paramref name="offsetDistance"/> is a positive number that gives the offsetting distance; if the offset distance is 
        /// negative then the base curve is reversed, the offset curve is calculated and the final results are all reversed. Using a positive 
        /// distance, the positive normal of the base curve points to the offset curve. If one or more sides of the <paramref name="options"/> parameter 
        /// of the <see cref="OffsetOptions"/> class type is true, the direction of the result curves will be toward the specifieds sides.</para> 
        /// </summary>
        /// <param name="offsetDistance">Offset distance.</param>
        /// <param name="options"> Defines the offset sides. </param>
        /// <returns>A <see cref="System.Collections.Generic.List{Curve2d}"/> list with one or more result curve contours.</returns>
        public List<Curve2d> Offset(double offsetDistance, OffsetOptions options)
        {
            // A negative distance is handled by reversing this curve in place, offsetting by the
            // absolute value and reversing back at the end, so this instance is temporarily
            // modified during the call.
            bool negative = false;
            if (offsetDistance < 0.0)
            {
                offsetDistance = System.Math.Abs(offsetDistance);
                negative = true;
                this.Reverse();
            }
            List<Curve2d> offsetCurves = new List<Curve2d>();
            // Closed curves are offset as faces; open curves build an offset face around the curve
            // and then trim it back to the part beside the curve.
            bool closed = this.IsClosed();
            if (closed)
            {
                // Only a clockwise contour can serve directly as the outer boundary of the face to
                // offset.
                bool isClockwise = this.IsClockwise();
                if (isClockwise)
                {
                    Face2d offsetFace = new Face2d(new PolyCurve2d(this.Copy() as Curve2d));
                    OffsetResult2d result = Offset2d.OffsetFace(offsetFace, offsetDistance, options);
                    if (result != null && result.OffsetFace != null)
                    {
                        offsetCurves.Add(result.OffsetFace.Contour);
                        foreach (PolyCurve2d hole in result.OffsetFace.Holes)
                        {
                            offsetCurves.Add(hole);
                        }
                    }
                }
                else
                {
                    // A counterclockwise contour becomes a hole inside a larger rectangle, and
                    // only the offset holes are returned. The box is grown by its larger side,
                    // e.g. a 10 by 4 box grows by 10, so the rectangle's own offset stays away
                    // from the hole's offset.
                    BoundingBox3d box = this.BoundingBox;
                    box.GrowXY(System.Math.Max(box.SizeX, box.SizeY));
                    PolyCurve2d decomposition = PolyCurveFactory.CreatePolyCurveRectangle(box);
                    Face2d offsetFace = new Face2d(decomposition);
                    offsetFace.AddHoleContour(new PolyCurve2d(this.Copy() as Curve2d));
                    OffsetResult2d result = Offset2d.OffsetFace(offsetFace, offsetDistance, options);
                    if (result != null && result.OffsetFace != null)
                    {
                        foreach (PolyCurve2d hole in result.OffsetFace.Holes)
                        {
                            offsetCurves.Add(hole);
                        }
                    }
                }
            }
            else
            {
                // Distances of 1e-9 or less return an unchanged copy of the curve.
                if (offsetDistance > 1e-09)
                {
                    // The shared model-space epsilon is saved here. The finally block restores it
                    // however the work ends, because other geometry code reads the same global
                    // value.
                    double activeToleranceValue = ActiveTolerance.Tolerance.ModelSpace.Epsilon;
                    try
                    {
                        // The offset face is built with a much tighter tolerance, and the saved
                        // epsilon is restored straight after.
                        ActiveTolerance.Tolerance.ModelSpace.Epsilon = 1e-14;
                        Face2d offsetCurve = Offset2d.BuildOffsetFaceForCurve(this, offsetDistance, options);
                        ActiveTolerance.Tolerance.ModelSpace.Epsilon = activeToleranceValue;
                        activeToleranceValue = ActiveTolerance.Tolerance.ModelSpace.Epsilon;
                        double trimDistance = offsetDistance;
                        Point3d start = this.GetStartPoint();
                        Point3d end = this.GetEndPoint();
                        // create lines perpendicular to reference start and end. These lines are used to make the trimming.
                        Vector3d normalAtStart = this.Normal(this.ParameterRange.Start);
                        Vector3d normalAtEnd = this.Normal(this.ParameterRange.End);
                        // Each trim axis runs from the curve end along its normal out to the
                        // offset distance.
                        Point3d startAxisEnd = start + trimDistance * normalAtStart;
                        Point3d endAxisEnd = end + trimDistance * normalAtEnd;
                        // The trim lines start at a tenth of the distance from the curve, so they
                        // do not touch the curve at its own endpoints.
                        double delta = trimDistance * 0.1;
                        double logDeltaTolerance = System.Math.Floor(System.Math.Log10(delta));
                        double logActiveTol = System.Math.Floor(System.Math.Log10(activeToleranceValue));
                        // If delta is not above the active tolerance in order of magnitude, the
                        // epsilon drops one decade below delta. For example, distance 0.5 gives
                        // delta 0.05, floor(log10) = -2. With epsilon 0.01 (also -2), the epsilon
                        // becomes 1e-3.
                        if (logDeltaTolerance <= logActiveTol)
                        {
                            double deltaTrimTolerance = System.Math.Pow(10.0, (logDeltaTolerance - 1.0));
                            ActiveTolerance.Tolerance.ModelSpace.Epsilon = deltaTrimTolerance;
                        }
                        Line2d lineStart = new Line2d(start + delta * normalAtStart, startAxisEnd);
                        Line2d lineEnd = new Line2d(end + delta * normalAtEnd, endAxisEnd);
                        // If the curve itself crosses the start trim line, the axis end moves to
                        // the midpoint between the start and the nearest crossing, so the trim
                        // point stays on this end's side of the curve.
                        CurveCurveIntersectResult intersectStart = this.Intersect(lineStart);
                        if (intersectStart.HasIntersectionPoints())
                        {
                            intersectStart.SortPoints(start);
                            Point3d p1 = intersectStart.IntersectPoints[0].Point;
                            startAxisEnd = p1.MidPoint(start);
                        }
                        CurveCurveIntersectResult intersectEnd = this.Intersect(lineEnd);
                        if (intersectEnd.HasIntersectionPoints())
                        {
                            intersectEnd.SortPoints(end);
                            endAxisEnd = intersectEnd.IntersectPoints[0].Point.MidPoint(end);
                        }
                        if (offsetCurve != null)
                        {
                            // Each axis end is projected onto the offset contour, and the nearest
                            // projection gives the trim parameter.
                            ProjectResult firstProj = offsetCurve.Contour.Project(startAxisEnd);
                            ProjectResult secondProj = offsetCurve.Contour.Project(endAxisEnd);
                            double startTrimParameter = Double.NaN;
                            if (firstProj.HasProjections())
                            {
                                firstProj.Sort(startAxisEnd);
                                startTrimParameter = firstProj.ProjectPoints[0].CurveParameter;
                            }
                            double endTrimParameter = Double.NaN;
                            if (secondProj.HasProjections())
                            {
                                secondProj.Sort(endAxisEnd);
                                endTrimParameter = secondProj.ProjectPoints[0].CurveParameter;
                            }
                            // The trimmed piece is added only when both ends project; otherwise no
                            // open result is produced.
                            if (!Double.IsNaN(startTrimParameter) && !Double.IsNaN(endTrimParameter))
                            {
                                Curve2d trim = offsetCurve.Contour.ExtractSubCurve(startTrimParameter, endTrimParameter) as Curve2d;
                                offsetCurves.Add(trim);
                            }
                            foreach (PolyCurve2d hole in offsetCurve.Holes)
                            {
                                Point3d start2 = hole.GetStartPoint();
                                // Holes of the offset face are kept only when they lie on the left
                                // of this curve.
                                if (this.PointOnSide(start2) == CurveSide.Left)
                                {
                                    offsetCurves.Add(hole.Copy() as Curve2d);
                                }
                            }
                        }
                    }
                    finally
                    {
                        ActiveTolerance.Tolerance.ModelSpace.Epsilon = activeToleranceValue;
                    }
                }
                else
                {
                    offsetCurves.Add(this.Copy() as Curve2d);
                }
            }
            // This restores this curve's orientation and flips every result, so the results follow
            // the caller's original direction.
            if (negative)
            {
                this.Reverse();
                offsetCurves.ForEach((Curve2d c) => { c.Reverse(); });
            }
            return offsetCurves;
        }
        /// <summary>
        /// <para> Performs the OffsetCurve operation and 
        /// returns all the results as a generic 
        /// list of <see cref="Curve2d"/> objects.</para>
        /// <para>
        /// The <paramref name="offsetDistance"/> is a 
        /// positive number that gives the offsetting 
        /// distance; if the offset distance is negative 
        /// then the base curve is reversed, the offset 
        /// curve is calculated and the final results 
        /// are all reversed. Using a positive distance, 
        /// the positive normal of the base curve points to 
        /// the offset curve. If one or more sides of the 
        /// <paramref name="options"/> parameter of the 
        /// <see cref="OffsetOptions"/> class type is true, 
        /// the direction of the result curves will be 
        /// toward the specifieds sides.</para>
        /// <para>The parameter <paramref name="range"/> indicates 
        /// the portion of the curve that will be offseted. </para> 
        /// </summary>
        /// <param name="offsetDistance">Offset distance.</param>
        /// <param name="options"> Defines the offset sides. </param>
        /// <param name="range">Determine the portion of the curve that will be offseted.</param>
        /// <returns>A <see cref="System.Collections.Generic.List{Curve2d}"/> list with one or more result curve contours.</returns>
        public List<Curve2d> Offset(double offsetDistance, OffsetOptions options, ParameterRange range)
        {
            List<Curve2d> offsetCurves = new List<Curve2d>();
            // A range that does not overlap the curve's parameter range gives an empty list.
            ParameterRange? closestRange = this.ParameterRange.Clamp(range);
            if (closestRange == null)
            {
                return offsetCurves;
            }
            // Each Trim, TrimCopy, UnTrim sequence extracts a copy of a sub-range and leaves this
            // curve untrimmed again. The UnTrim must follow before the next Trim.
            this.Trim(closestRange.Value);
            Curve2d toOffset = this.TrimCopy() as Curve2d;
            this.UnTrim();
            // The extracted portion is offset on its own, so its parameters are local to that
            // portion.
            List<Curve2d> offsetResults = toOffset.Offset(offsetDistance, options);
            // The result is built from the part before the range, a link to each open offset, the
            // offset, a link back to the curve at the range end, and the part after the range.
            this.Trim(new ParameterRange(this.ParameterRange.Start, closestRange.Value.Start));
            PolyCurve2d firstPart = new PolyCurve2d(this.TrimCopy() as Curve2d);
            this.UnTrim();
            List<Curve2d> openCurveResults = new List<Curve2d>();
            foreach (Curve2d offsetCurve in offsetResults)
            {
                if (offsetCurve.IsOpen())
                {
                    firstPart.AddControlPointLast(offsetCurve.GetStartPoint());
                    firstPart.AddSegmentLast(offsetCurve);
                    firstPart.AddControlPointLast(this.Position(closestRange.Value.End));
                }
                else
                {
                    // Closed offset results cannot be spliced into the path, so they are returned
                    // after it as separate curves.
                    openCurveResults.Add(offsetCurve);
                }
            }
            this.Trim(new ParameterRange(closestRange.Value.End, this.ParameterRange.End));
            firstPart.AddSegmentLast(this.TrimCopy() as Curve2d);
            this.UnTrim();
            offsetCurves.Add(firstPart);
            offsetCurves.AddRange(openCurveResults);
            return offsetCurves;
        }
        /// <summary>
        /// <para>Performs the OffsetCurve operation and returns all the results as a generic list of <see cref="Curve2d"/> objects.
        /// The <paramref name="offsetDistance"/> is a positive number that gives the offsetting distance; if the offset distance is 
        /// negative then the base curve is reversed, the offset curve is calculated and the final results are all reversed. Using a positive 
        /// distance, the positive normal of the base curve points to the offset curve.</para> 
        /// <para>If one or more sides of the <paramref name="options"/> parameter of the <see cref="OffsetOptions"/> class type is true, 
        /// the direction of the result curves will be toward the specifieds sides.</para> 
        /// <para>The <paramref name="rangeList"/> parameter defines the range list of the curve that are used to offset the curve.</para>
        /// </summary>
        /// <param name="offsetDistance">Offset distance.</param>
        /// <param name="options"> Defines the offset sides. </param>
        /// <param name="rangeList">Determine the segments of the curve to be offset.</param>
        /// <returns>A <see cref="System.Collections.Generic.List{Curve2d}"/> list with one or more result curve contours.</returns>
        public List<Curve2d> Offset(double offsetDistance, OffsetOptions options, List<ParameterRange> rangeList)
        {
            List<Curve2d> offsetCurves = new List<Curve2d>();
            // This sorts the caller's list in place by range start.
            rangeList.Sort((ParameterRange r1, ParameterRange r2) => { return r1.Start.CompareTo(r2.Start); });
            // For closed curves, the parameter end is passed as a modulus, so ranges can also
            // overlap across the start point.
            double? moduleFlex = null;
            if (this.IsClosed())
            {
                moduleFlex = this.ParameterRange.End;
            }
            // Neighbouring ranges are merged from the back: an overlapping later range is removed
            // and widens the earlier one to the larger end.
            for (int i = rangeList.Count - 1; i - 1 >= 0; i--)
            {
                int j = i - 1;
                ParameterRange r1 = rangeList[i];
                ParameterRange r2 = rangeList[j];
                if (r2.IsOverlapping(r1, moduleFlex))
                {
                    rangeList.RemoveAt(i);
                    rangeList[j] = new ParameterRange(r2.Start, System.Math.Max(r2.End, r1.End));
                }
            }
            // Ranges are applied in descending start order, so each range is processed before any
            // part at a lower parameter has been replaced.
            rangeList.Reverse();
            List<Curve2d> openCurveResults = new List<Curve2d>();
            Curve2d firstPart = this.Copy() as Curve2d;

            foreach (ParameterRange range in rangeList)
            {
                // Each step offsets the current result again, and its open path becomes the input
                // for the next range.
                List<Curve2d> result = firstPart.Offset(offsetDistance, options, range);
                foreach (Curve2d offsetCurve in result)
                {
                    if (offsetCurve.IsOpen())
                    {
                        firstPart = offsetCurve;
                    }
                    else
                    {
                        openCurveResults.Add(offsetCurve);
                    }
                }
            }
            offsetCurves.Add(firstPart);
            offsetCurves.AddRange(openCurveResults);
            return offsetCurves;
        }

        /// <summary>
        /// This method return a polyline when the current curve intersects the argument curve.
        /// The polyline has a control point on those intersection points and the segments of each
        /// curve that goes after the first instersection and before the last intersection.
        /// If the curves do not intersect it returns a null value.
        /// </summary>
        /// <param name="otherCurve">Curve2d to intersect with.</param>
        /// <returns>Returns a PolyCurve2d or a null value if the curves don't intersect.</returns>
        public PolyCurve2d ReplaceWhereIntersect(Curve2d otherCurve)
        {
            PolyCurve2d curve1 = PolyCurveFactory.CreatePolyCurve(this);
            PolyCurve2d curve2 = PolyCurveFactory.CreatePolyCurve(otherCurve);
            CurveCurveIntersectResult intersect = curve1.Intersect(curve2);
            PolyCurve2d ret = null;
            // At least two intersections are needed to define the span to replace; otherwise the
            // method returns null.
            if (intersect.IntersectPoints.Count >= 2)
            {
                // The first and last crossings are taken separately along each curve, so the two
                // sorts give independent parameter orders.
                intersect.IntersectPoints.Sort((IntersectPoint a, IntersectPoint b) => { return a.Curve1Parameter.CompareTo(b.Curve1Parameter); });
                double firstInterP1 = intersect.IntersectPoints[0].Curve1Parameter;
                double lastInterP1 = intersect.IntersectPoints[intersect.IntersectPoints.Count - 1].Curve1Parameter;
                intersect.IntersectPoints.Sort((IntersectPoint a, IntersectPoint b) => { return a.Curve2Parameter.CompareTo(b.Curve2Parameter); });
                double firstInterP2 = intersect.IntersectPoints[0].Curve2Parameter;
                double lastInterP2 = intersect.IntersectPoints[intersect.IntersectPoints.Count - 1].Curve2Parameter;
                // If the first crossing on this curve is not also the first on the other curve,
                // the other curve runs the opposite way. It is reversed and its parameters are
                // mirrored, e.g. end 10 and parameter 3 gives 7.
                if (!curve1.Position(firstInterP1).AreCloseXY(curve2.Position(firstInterP2))) 
                {
                    curve2.Reverse();
                    double end = curve2.ParameterRange.End;
                    // A trimmed curve mirrors against the end of its first recorded range instead
                    // of its current end.
                    if (curve2.IsTrimmed()) 
                    {
                        ParameterRange oldRange = curve2.GetTrimHistory()[0];
                        end = oldRange.End;
                    }
                    double mirroredFirst = end - lastInterP2;
                    lastInterP2 = end - firstInterP2;
                    firstInterP2 = mirroredFirst;
                }
                // The path is this curve up to the first crossing, then the other curve between
                // the crossings, then this curve from the last crossing on.
                ret = new PolyCurve2d(curve1.GetStartPoint());

                curve1.Trim(new ParameterRange(curve1.ParameterRange.Start, firstInterP1));
                ret.AddSegmentLast(curve1.TrimCopy() as Curve2d);
                curve1.UnTrim();

                curve2.Trim(new ParameterRange(firstInterP2, lastInterP2));
                ret.AddSegmentLast(curve2.TrimCopy() as Curve2d);
                curve2.UnTrim();

                curve1.Trim(new ParameterRange(lastInterP1, curve1.ParameterRange.End));
                ret.AddSegmentLast(curve1.TrimCopy() as Curve2d);
                curve1.UnTrim();
            }
            return ret;
        }
        /// <summary>
        /// This method return a polyline representing the extrusion of the current curve
        /// in the <paramref name="dir"/> direction with a value <paramref name="distance"/>
        /// and starting in the parameter <paramref name="range"/>.Start and ending in the parameter
        /// <paramref name="range"/>.End.
        /// </summary>
        /// <param name="range">Parameter range of the current curve to extrude.</param>
        /// <param name="dir">Direction of the extrusion.</param>
        /// <param name="distance">Distance of the extrusion.</param>
        /// <returns>Returns a PolyCurve2d or null value if the curves doesn't fit the requirements.</returns>
        public PolyCurve2d Extrude(ParameterRange range, Vector3d dir, double distance)
        {
            // Only the XY part of the direction counts, and after normalizing, the distance alone
            // sets the length of the move.
            dir.ProjectOntoXY();
            dir.Normalize();
            // A range outside the curve gives null.
            ParameterRange? crange = this.ParameterRange.Clamp(range);
            if (crange == null)
                return null;

            Vector3d vec = distance * dir;

            this.Trim(crange.Value);
            Curve2d extCrv = this.TrimCopy() as Curve2d;
            this.UnTrim();

            extCrv.Transform(Matrix3d.Translate(vec));

            this.Trim(new ParameterRange(this.ParameterRange.Start, crange.Value.Start));
            PolyCurve2d poly = new PolyCurve2d(this.TrimCopy() as Curve2d);
            this.UnTrim();

            // These two control points join the unmoved parts to the moved portion with straight
            // segments along the direction.
            poly.AddControlPointLast(poly.GetEndPoint() + vec);
            poly.AddSegmentLast(extCrv);
            poly.AddControlPointLast(poly.GetEndPoint() - vec);

            this.Trim(new ParameterRange(crange.Value.End, this.ParameterRange.End));
            poly.AddSegmentLast(this.TrimCopy() as Curve2d);
            this.UnTrim();

            return poly;
        }
        /// <summary>
        /// This method returns a list of Point3d that represent the 
        /// inner corners of the clockwise oriented Curve. In a non
        /// clockwise oriented curve the inner corners mean the outer corners.
        /// The cornes are considered as the angle at the the Point3d with angle angleConsiderCorner and the previous
        /// and next point. 
        /// </summary>
        /// <param name="minInnerCornerAngle">Minimum angle for a point to be a corner.</param>
        /// <returns>The inner corner points.</returns>
        public List<Point3d> GetInnerCornerPoints(Angle minInnerCornerAngle)
        {
            List<Point3d> ret = new List<Point3d>();
            List<Point3d> curvePoints = null;
            // Points are taken in clockwise order so that a left turn always means an inner
            // corner.
            if (!this.IsClockwise())
            {
                curvePoints = this.ReverseCopy().PointApproximate(1.0);
            }
            else
            {
                curvePoints = this.PointApproximate(1.0);
            }
            bool closed = this.IsClosed();
            // The last approximated point is not visited as a corner. On closed curves it repeats
            // the first, so the first point uses the one before the last as its predecessor. On
            // open curves the first point is skipped, and the last point has no successor.
            for (int i = 0; i < curvePoints.Count - 1; i++)
            {
                int j = i + 1;
                int k;
                if (i == 0)
                {
                    if (!closed) { continue; }
                    k = curvePoints.Count - 2;
                }
                else
                {
                    k = i - 1;
                }
                Point3d pk = curvePoints[k];
                Point3d pi = curvePoints[i];
                Point3d pj = curvePoints[j];
                Vector3d pkToPi = pi - pk;
                Vector3d piTojP = pj - pi;
                // This is the turning angle between incoming and outgoing directions, so a
                // straight continuation gives zero and is never a corner.
                Angle angle = pkToPi.AngleXY(piTojP);
                bool isLeft = Predicates.LeftOf(pk, pi, pj);
                if (isLeft && (angle > minInnerCornerAngle))
                {
                    ret.Add(curvePoints[i]);
                }
            }
            return ret;
        }

        /// <summary>
        /// This method returns a list of Point3d that represent the 
        /// outer corners of the clockwise oriented Curve. In a non
        /// clockwise oriented curve the outer corners means the inner corners.
        /// The cornes are considered as the angle at the the Point3d with angle angleConsiderCorner and the previous
        /// and next point. 
        /// </summary>
        /// <param name="minOuterCornerAngle">Minimum angle for a point to be a corner.</param>
        /// <returns>The outer corner points.</returns>
        public List<Point3d> GetOuterCornerPoints(Angle minOuterCornerAngle)
        {
            List<Point3d> ret = new List<Point3d>();
            List<Point3d> curvePoints = null;
            // Points are taken in clockwise order so that a right turn always means an outer
            // corner.
            if (!this.IsClockwise())
            {
                curvePoints = this.ReverseCopy().PointApproximate(1.0);
            }
            else
            {
                curvePoints = this.PointApproximate(1.0);
            }
            bool closed = this.IsClosed();
            // The wrap-around rules match GetInnerCornerPoints: closed curves pair the first point
            // with the one before the last, and open curves skip both ends.
            for (int i = 0; i < curvePoints.Count - 1; i++)
            {
                int j = i + 1;
                int k;
                if (i == 0)
                {
                    if (!closed) { continue; }
                    k = curvePoints.Count - 2;
                }
                else
                {
                    k = i - 1;
                }
                Point3d pk = curvePoints[k];
                Point3d pi = curvePoints[i];
                Point3d pj = curvePoints[j];
                Vector3d pkToPi = pi - pk;
                Vector3d piTojP = pj - pi;
                Angle angle = pkToPi.AngleXY(piTojP);
                bool isRight = Predicates.RightOf(pk, pi, pj);
                if (isRight && (angle > minOuterCornerAngle))
                {
                    ret.Add(curvePoints[i]);
                }
            }
            return ret;
        }

        /// <summary>
        /// Calculates the area of the PolyCurve if it's closed, otherwise 
        /// it returns 0.0.
        /// </summary>
        /// <returns>Returns a double with the area.</returns>
        public double Area()
        {
            double ret = 0.0;
            if (this.IsClosed())
            {
                List<Point3d> cp = this.PointApproximate(1.0);
                // The closing point repeats the first and is dropped before the polygon area is
                // computed.
                cp.RemoveAt(cp.Count - 1);
                ret = Trigonometry.PolygonArea(cp);
            }
            return ret;
        }

        /// <summary>
        /// This method return a Curve2d with the current instance control point as the points
        /// in this list and segments line; if the current instance is an arc it creates a list
        /// of points and extract lines from those points. The points are rounded a certain number
        /// of decimals specified by the <paramref name="precision"/> argument.
        /// </summary>
        /// <param name="precision">Number of decimals to round.</param>
        /// <returns>Returns a Curve2d where its control point was moved toward the rounded points
        /// of this method.</returns>
        public Curve2d RoundToDecimals(int precision)
        {
            // Arcs are approximated by points, so the result is always a polyline of straight
            // segments even when this curve is not.
            List<Point3d> oldPoints = this.PointApproximate(1.0);
            List<Point3d> newPoints = new List<Point3d>();
            // Math.Round with a digit count rounds midpoint values to even, e.g. 0.125 at two
            // decimals gives 0.12.
            oldPoints.ForEach((Point3d p) => { newPoints.Add(new Point3d(System.Math.Round(p.X, precision), System.Math.Round(p.Y, precision), System.Math.Round(p.Z, precision))); });
            PolyCurve2d ret = new PolyCurve2d(newPoints);
            return ret;
        }

        /// <summary>
        /// When sort is true, intersection points are ordered by their parameter on this curve.
        /// </summary>
        public CurveCurveIntersectResult Intersect(Curve2d curve, bool sort)
        {
            CurveCurveIntersectResult cr = Intersection2d.IntersectCurveCurve(this, curve);
            Comparison<IntersectPoint> comparison = (IntersectPoint ic1, IntersectPoint ic2) => { return ic1.Curve1Parameter.CompareTo(ic2.Curve1Parameter); };
            if (sort)
            {
                cr.SortPoints(comparison);
            }
            return cr;
        }

        /// <summary>
        /// Merges consecutive collinear line segments of a PolyCurve2d.
        /// </summary>
        public void RemoveCollinearLines()
        {
            if (this is PolyCurve2d)
            {
                List<Curve2d> collection = (this as PolyCurve2d).AllCurveSegments;
                // Open curves check pairs up to the last segment; closed curves also check the
                // last segment against the first through the modulo index.
                int count = collection.Count - 1;
                if (this.IsClosed())
                {
                    count += 1;
                }
                for (int i = 0; i < count; i++)
                {
                    if (collection[i] is Line2d && collection[(i + 1) % collection.Count] is Line2d)
                    {
                        Line2d line = new Line2d((collection[i] as Line2d).P1, (collection[(i + 1) % collection.Count] as Line2d).P2);
                        // Two lines merge only when they touch and the shared point lies on the
                        // line from the first start to the second end, i.e. when they are
                        // collinear.
                        if ((collection[i] as Line2d).P2.AreCloseXY((collection[(i + 1) % collection.Count] as Line2d).P1) &&
                            (line.PointOnSide((collection[i] as Line2d).P2) == CurveSide.On))
                        {
                            (collection[i] as Line2d).P2 = (collection[(i + 1) % collection.Count] as Line2d).P2;
                            // This removes the absorbed segment; i is stepped back so that the
                            // widened line is tested against its new neighbour, and count shrinks
                            // with the list.
                            collection.RemoveAt((i + 1) % collection.Count);
                            i--;
                            count--;
                        }
                    }
                }
                // The parameter range and the end points are recomputed because segments were
                // merged or removed in place; a merge across the seam moves the start.
                this.SetDefaultParameterRange();
                (this as PolyCurve2d).RemoveTrimHistory();
            }
        }
    }
}
