/*
 * Builds 2D offset regions: bands of a given half-width around lines, arcs, polycurves and the
 * boundaries of faces. OffsetFace and BuildOffsetFaceForCurve split their input into curves, and
 * BuildOffsetFacesForCurve turns each line or arc segment into a closed band face. Each band is
 * made by BuildOffsetFaceForCurveSegment from two offset copies of the segment, a corner piece
 * toward the next segment and, for open curves, start and end caps. MergeFaces then unions all
 * these faces with Boolean2 and keeps only the polygon with the largest contour area. The class
 * holds no state of its own; it reads only ActiveTolerance, and OffsetOptions picks the corner
 * shapes, the cap shape, the sharp-corner ray length and the arc sampling step.
 */
using System;
using System.Collections.Generic;
using BelleRex.Geometry.Curve;
using BelleRex.Geometry.Math;

namespace BelleRex.Geometry
{
    /// <summary>
    /// Stateless collection of static offset routines, so any method can be called on its own
    /// without setup.
    /// </summary>
    public class Offset2d
    {
        /// <summary>
        /// Convenience overload that uses OffsetOptions.Default.
        /// </summary>
        public static BelleRex.Geometry.Curve.Line2d OffsetLine(BelleRex.Geometry.Curve.Line2d line, double offsetDistance)
        {
            return Offset2d.OffsetLine(line, offsetDistance, OffsetOptions.Default);
        }

        /// <summary>
        /// Returns a new line shifted sideways by offsetDistance along the line's normal, or null
        /// when line is null; a negative distance shifts to the other side, and options is accepted
        /// but not read here.
        /// </summary>
        public static BelleRex.Geometry.Curve.Line2d OffsetLine(BelleRex.Geometry.Curve.Line2d line, double offsetDistance, OffsetOptions options)
        {
            if(line == null) return null;
            
            // A single normal, taken at parameter 0, is applied to both endpoints, so the result
            // is the original segment moved by the same vector at each end.
            BelleRex.Geometry.Math.Vector3d n = line.Normal(0);
            BelleRex.Geometry.Math.Point3d p1 = line.GetStartPoint() + (n * offsetDistance);
            BelleRex.Geometry.Math.Point3d p2 = line.GetEndPoint() + (n * offsetDistance);
            BelleRex.Geometry.Curve.Line2d line2 = new BelleRex.Geometry.Curve.Line2d(p1, p2);

            return line2;
        }

        /// <summary>
        /// Convenience overload that uses OffsetOptions.Default.
        /// </summary>
        public static BelleRex.Geometry.Curve.Arc2d OffsetArc(BelleRex.Geometry.Curve.Arc2d arc, double offsetDistance)
        {
            return Offset2d.OffsetArc(arc, offsetDistance, OffsetOptions.Default);
        }



        /// <summary>
        /// Returns a concentric arc moved offsetDistance along the arc's normals, or null when arc
        /// is null or the new radius would not be positive under model-space tolerance.
        /// </summary>
        public static BelleRex.Geometry.Curve.Arc2d OffsetArc(BelleRex.Geometry.Curve.Arc2d arc, double offsetDistance, OffsetOptions options)
        {
            if (arc == null) return null;

            // Whether the offset grows or shrinks the radius depends on the winding: with radius 5
            // and offset 2, a clockwise arc gives 7 and a counter-clockwise arc gives 3.
            double sign = arc.Clockwise ? offsetDistance : -offsetDistance;
            double newRadius = arc.Radius + sign;

            BelleRex.Geometry.Curve.Arc2d arc2 = null;
            // Collapsed or inverted arcs are rejected: radius 5, counter-clockwise, offset 6 gives
            // -1, so null is returned and callers must handle it.
            if (true == ActiveTolerance.Tolerance.ModelSpace.GreaterThan(newRadius, 0))
            {
                // The new endpoints come from moving each original endpoint along the normal at
                // its own end of the parameter range, while the center and winding are kept, so
                // the result shares the original center point.
                BelleRex.Geometry.Math.Point3d p1 = arc.GetStartPoint() + (offsetDistance * arc.Normal(arc.ParameterRange.Start));
                BelleRex.Geometry.Math.Point3d p2 = arc.GetEndPoint() + (offsetDistance * arc.Normal(arc.ParameterRange.End));
                arc2 = new BelleRex.Geometry.Curve.Arc2d(p1, p2, arc.CenterPoint, arc.Clockwise);
            }
            return arc2;
        }

        /// <summary>
        /// Dispatches to OffsetLine or OffsetArc by runtime type; null input gives null, and
        /// OffsetArc can also return null for a collapsed arc.
        /// </summary>
        public static BelleRex.Geometry.Curve.Curve2d OffsetCurveSegment(BelleRex.Geometry.Curve.Curve2d segment, double offsetDistance, OffsetOptions options)
        {
            if (segment == null) return null;

            Curve2d curve = null;
            if (segment is BelleRex.Geometry.Curve.Line2d)
            {
                curve = OffsetLine(segment as BelleRex.Geometry.Curve.Line2d, offsetDistance, options);
            }
            else if (segment is BelleRex.Geometry.Curve.Arc2d)
            {
               curve = OffsetArc(segment as BelleRex.Geometry.Curve.Arc2d, offsetDistance, options);
            }
            else
            {
                // Any other segment type, such as a PolyCurve2d, throws rather than returning
                // null, so callers must split compound curves into segments first.
                throw new Exception("Not a valid curve segment!");
            }
            return curve;
        }

        /// <summary>
        /// Offsets the whole face: builds band faces around its contour and every hole, adds a copy
        /// of the face itself, unions them and returns the largest resulting region inside an
        /// OffsetResult2d that also references the input face.
        /// </summary>
        public static OffsetResult2d OffsetFace(BelleRex.Geometry.Surface.Face2d face, double offsetDistance, OffsetOptions options)
        {
            if(face == null || face.Contour == null) return null;

            // The sign of the distance is discarded, so -3 and 3 give the same result; the outward
            // and inward growth both come from bands that reach to both sides of each curve.
            offsetDistance = System.Math.Abs(offsetDistance);
            List<BelleRex.Geometry.Surface.Face2d> faceList = 
                        OffsetFacesToBeMerged(face, offsetDistance, options);

            // MergeFaces returns null when the union yields no polygon, and the Copy call on the
            // next lines expects a face.
            BelleRex.Geometry.Surface.Face2d offsetFace = MergeFaces(faceList, options);

            OffsetResult2d offsetResult = new OffsetResult2d(face);
            offsetResult.OffsetFace = offsetFace.Copy();

            return offsetResult;
        }

        /// <summary>
        /// Collects, without merging, every face that OffsetFace unions: the bands around the
        /// contour, the bands around each hole and, last, a copy of the original face.
        /// </summary>
        public static List<BelleRex.Geometry.Surface.Face2d> OffsetFacesToBeMerged(BelleRex.Geometry.Surface.Face2d face, 
                                    double offsetDistance, 
                                    OffsetOptions options)
        {
            offsetDistance = System.Math.Abs(offsetDistance);
            List<BelleRex.Geometry.Surface.Face2d> faceList = new List<BelleRex.Geometry.Surface.Face2d>();

            // A null face or a face without a contour gives an empty list rather than null, so
            // callers can always iterate the result.
            if (face == null || face.Contour == null) return faceList;

            List<BelleRex.Geometry.Surface.Face2d> offsetFaces = Offset2d.BuildOffsetFacesForCurve(face.Contour, offsetDistance, options);
            if (offsetFaces != null)
            {
                faceList.AddRange(offsetFaces);
            }

            // Holes are banded the same way as the contour, so a hole shrinks by the same distance
            // that the outer boundary grows.
            foreach (BelleRex.Geometry.Curve.Curve2d crv in face.Holes)
            {
                offsetFaces = Offset2d.BuildOffsetFacesForCurve(crv, offsetDistance, options);
                if (offsetFaces != null)
                {
                    faceList.AddRange(offsetFaces);
                }
            }
            // The original face is added as a copy, so later operations on the list do not touch
            // the caller's face.
            BelleRex.Geometry.Surface.Face2d originalFace = face.Copy();

            faceList.Add(originalFace);

            return faceList;
        }

        /// <summary>
        /// Produces the separate, unmerged faces that cover the band of half-width offsetDistance
        /// around one curve: one face per line or arc segment, plus start and end caps when the
        /// curve is open.
        /// </summary>
        public static List<BelleRex.Geometry.Surface.Face2d> BuildOffsetFacesForCurve(BelleRex.Geometry.Curve.Curve2d curve, 
            double offsetDistance,
                OffsetOptions options)
        {
            List<BelleRex.Geometry.Surface.Face2d> faceList = new List<BelleRex.Geometry.Surface.Face2d>();
            offsetDistance = System.Math.Abs(offsetDistance);
            // Closedness is read once here and controls both the neighbour wrap-around below and
            // whether end caps are added; a null curve is not checked for and fails on this call.
            bool isClosedCurve = curve.IsClosed();

            // A lone line or arc has no neighbours, so no corner piece is built for it.
            if (curve is BelleRex.Geometry.Curve.Line2d || curve is BelleRex.Geometry.Curve.Arc2d)
            {
                BelleRex.Geometry.Surface.Face2d offsetFace = Offset2d.BuildOffsetFaceForCurveSegment(curve, null, null, offsetDistance, options);
                if (offsetFace != null)
                {
                    faceList.Add(offsetFace);
                }
            }
            else if (curve is BelleRex.Geometry.Curve.PolyCurve2d)
            {
                // Curve types other than Line2d, Arc2d and PolyCurve2d add no band faces, though
                // an open one still gets caps below.
                BelleRex.Geometry.Curve.PolyCurve2d pcurve = curve as BelleRex.Geometry.Curve.PolyCurve2d;
                int segmentCount = pcurve.GetSegmentCount();

                List<BelleRex.Geometry.Curve.Curve2d> segmentList = new List<BelleRex.Geometry.Curve.Curve2d>();
                for (int i = 0; i < segmentCount; i++)
                {
                    // Segments are taken as copies, so building bands never changes the caller's
                    // polycurve.
                    segmentList.Add(pcurve.GetCurveSegmentCopy(i));
                }


                // Neighbour indices wrap around: with 4 segments, i = 0 gives next 1 and prev 3,
                // and i = 3 gives next 0 and prev 2.
                for (int i = 0; i < segmentCount; i++)
                {
                    int inext = (i + 1) % segmentCount;
                    int iprev = (i + segmentCount - 1) % segmentCount;

                    BelleRex.Geometry.Curve.Curve2d curSeg = segmentList[i];
                    BelleRex.Geometry.Curve.Curve2d nextSeg = segmentList[inext];
                    BelleRex.Geometry.Curve.Curve2d prevSeg = segmentList[iprev];

                    // On an open curve the first segment has no previous neighbour and the last
                    // has no next one, so no corner is built past the curve's ends.
                    if (i == 0 && isClosedCurve==false)
                    {
                        prevSeg = null;
                    }

                    if (inext == 0 && isClosedCurve==false)
                    {
                        nextSeg = null;
                    }

                    BelleRex.Geometry.Surface.Face2d offsetFace = Offset2d.BuildOffsetFaceForCurveSegment(curSeg, prevSeg, nextSeg, offsetDistance, options);
                    if (offsetFace != null)
                    {
                        faceList.Add(offsetFace);
                    }
                }
            }

            // Closed curves need no caps because the wrapped corner at the last segment already
            // joins the band to its start.
            if (false == isClosedCurve)
            {
                BelleRex.Geometry.Surface.Face2d startGeom = BuildStartGeometry(curve, offsetDistance, options);
                if (startGeom != null)
                {
                    faceList.Add(startGeom);
                }

                BelleRex.Geometry.Surface.Face2d endGeom = BuildEndGeometry(curve, offsetDistance, options);
                if (endGeom != null)
                {
                    faceList.Add(endGeom);
                }
            }

            return faceList;
        }

        /// <summary>
        /// Single-curve counterpart of OffsetFace: builds the band faces for curve and returns
        /// their union, which may be null when the union yields no polygon.
        /// </summary>
        public static BelleRex.Geometry.Surface.Face2d BuildOffsetFaceForCurve(BelleRex.Geometry.Curve.Curve2d curve, 
            double offsetDistance,
            OffsetOptions options)
        {
            List<BelleRex.Geometry.Surface.Face2d> faceList = BuildOffsetFacesForCurve(curve, offsetDistance, options);

            BelleRex.Geometry.Surface.Face2d face = MergeFaces(faceList, options);

            return face;
        }

        /// <summary>
        /// Converts each face to a polygon with holes, sampling arcs with
        /// options.SampleStepForArcs, unions them all with Boolean2 and returns the region with the
        /// largest contour area.
        /// </summary>
        private static BelleRex.Geometry.Surface.Face2d MergeFaces(List<BelleRex.Geometry.Surface.Face2d> faceList, OffsetOptions options)
        {
            int faceCount = faceList.Count;

            List<BelleRex.Geometry.Operation.Boolean.PolygonWHoles> polyList = new List<BelleRex.Geometry.Operation.Boolean.PolygonWHoles>(faceCount);



            foreach (BelleRex.Geometry.Surface.Face2d face in faceList)
            {
                // Null entries are skipped instead of failing the conversion.
                if (face == null) continue;

                // Arcs become straight pieces here, so the returned face is built from sampled
                // geometry and its accuracy depends on SampleStepForArcs.
                BelleRex.Geometry.Operation.Boolean.PolygonWHoles polyWHoles = BelleRex.Geometry.Operation.Boolean.PolygonWHolesConverter.FaceToPoly(face, options.SampleStepForArcs);
                polyList.Add(polyWHoles);
            }

            BelleRex.Geometry.Operation.Boolean.BooleanResult result = BelleRex.Geometry.Operation.Boolean.Boolean2.Union(polyList);
            // The comparison puts larger areas first through the sign of the area difference:
            // areas 10, 40 and 25 sort to 40, 25, 10.
            Comparison<BelleRex.Geometry.Operation.Boolean.PolygonWHoles> comparison = (p1, p2) => Microsoft.FSharp.Math.BigNum.Sign(p2.AreaOfContour - p1.AreaOfContour);

            BelleRex.Geometry.Surface.Face2d face2d = null;
            // Only the first polygon after sorting is returned, so any smaller region of the union
            // that does not touch the largest one is dropped; an empty union gives null.
            if(result.PolyList.Count > 0)
            {
                result.PolyList.Sort(comparison);
                face2d = BelleRex.Geometry.Operation.Boolean.PolygonWHolesConverter.PolyToFace(result.PolyList[0]);
            }

            return face2d;
        }

        /// <summary>
        /// Two-face version of MergeFaces: unions face1 and face2 and returns the larger resulting
        /// region, or null for an empty union; both faces need a contour.
        /// </summary>
        private static BelleRex.Geometry.Surface.Face2d MergeTwoFaces(BelleRex.Geometry.Surface.Face2d face1, BelleRex.Geometry.Surface.Face2d face2, OffsetOptions options)
        {
            
            var bbox1 = face1.Contour.BoundingBox;
            var pt1 = bbox1.CenterPoint;

            var cen = pt1.MidPoint(face2.Contour.BoundingBox.CenterPoint);
            var cenv = new BelleRex.Geometry.Math.Vector3d(cen);

            BelleRex.Geometry.Operation.Boolean.PolygonWHoles polyWHoles1 = BelleRex.Geometry.Operation.Boolean.PolygonWHolesConverter.FaceToPoly(face1, options.SampleStepForArcs);
            BelleRex.Geometry.Operation.Boolean.PolygonWHoles polyWHoles2 = BelleRex.Geometry.Operation.Boolean.PolygonWHolesConverter.FaceToPoly(face2, options.SampleStepForArcs);

            // The result is chosen the same way as in MergeFaces, by sorting on contour area,
            // largest first.
            BelleRex.Geometry.Operation.Boolean.BooleanResult result = BelleRex.Geometry.Operation.Boolean.Boolean2.Union(polyWHoles1, polyWHoles2);
            Comparison<BelleRex.Geometry.Operation.Boolean.PolygonWHoles> comparison = (p1, p2) => Microsoft.FSharp.Math.BigNum.Sign(p2.AreaOfContour - p1.AreaOfContour);

            BelleRex.Geometry.Surface.Face2d face = null;

            if (result.PolyList.Count > 0)
            {
                result.PolyList.Sort(comparison);
                face = BelleRex.Geometry.Operation.Boolean.PolygonWHolesConverter.PolyToFace(result.PolyList[0]);
            }

            return face;
        }

        /// <summary>
        /// Builds one closed band face around a line or arc segment by joining, in order, its
        /// offset copy, the corner piece toward nextSegment, the offset of its reversed copy and
        /// back to the start; any other segment type returns null.
        /// </summary>
        private static BelleRex.Geometry.Surface.Face2d BuildOffsetFaceForCurveSegment(BelleRex.Geometry.Curve.Curve2d segment, 
                                                                                    BelleRex.Geometry.Curve.Curve2d prevSegment, 
                                                                                    BelleRex.Geometry.Curve.Curve2d nextSegment, 
                                                                                    double offsetDistance,
                                                                                    OffsetOptions options)
        {
            if (!(segment is BelleRex.Geometry.Curve.Line2d || 
                    segment is BelleRex.Geometry.Curve.Arc2d))
            {
                return null;
            }

            // Only the magnitude is used; the two sides of the band come from offsetting the
            // segment and its reversed copy, not from the sign.
            offsetDistance = System.Math.Abs(offsetDistance);


            BelleRex.Geometry.Curve.Curve2d offsetSegment = Offset2d.OffsetCurveSegment(segment, offsetDistance, options);
            // Offsetting the reversed copy by the same distance gives the boundary that runs back
            // along the other side of the segment, so the loop can close near its start.
            BelleRex.Geometry.Curve.Curve2d reversedCopy = segment.ReverseCopy() as BelleRex.Geometry.Curve.Curve2d;
            BelleRex.Geometry.Curve.Curve2d reverseSegment = Offset2d.OffsetCurveSegment(reversedCopy, offsetDistance, options);



            // The loop normally starts where the offset segment starts; this value is kept only
            // when the offset fails and the segment is a line.
            BelleRex.Geometry.Math.Point3d commonPoint = segment.GetStartPoint();

            // Only the next neighbour matters, because each corner is attached to the segment
            // ending at it; with no next segment the corner is null and the band ends at the
            // segment end.
            BelleRex.Geometry.Curve.Curve2d cornerCurve = Offset2d.BuildCornerCurve(segment, nextSegment, offsetDistance, options);

            if (offsetSegment != null)
            {
                commonPoint = offsetSegment.GetStartPoint();
            }
            else
            {
                // If the arc collapsed when offset, the loop starts at the arc's center instead,
                // so that side of the band shrinks to that point.
                if (segment is BelleRex.Geometry.Curve.Arc2d)
                {
                    commonPoint = (segment as BelleRex.Geometry.Curve.Arc2d).CenterPoint;
                }
            }


            // The polycurve grows from commonPoint; each appended piece is preceded by a control
            // point at its start, so the loop stays connected.
            BelleRex.Geometry.Curve.PolyCurve2d polyCurve = new BelleRex.Geometry.Curve.PolyCurve2d(commonPoint);

            if (offsetSegment != null)
            {
                polyCurve.AddSegmentLast(offsetSegment);
            }

            // Both corner builders and the collinear case produce a curve that starts at the
            // end-point plus offsetDistance times the segment normal and ends at the end-point
            // minus it, so it always fits between the two offset sides.
            if (cornerCurve != null)
            {
                polyCurve.AddControlPointLast(cornerCurve.GetStartPoint());
                polyCurve.AddSegmentLast(cornerCurve);
            }

            if (reverseSegment != null)
            {
                polyCurve.AddControlPointLast(reverseSegment.GetStartPoint());
                polyCurve.AddSegmentLast(reverseSegment);
            }
            else
            {
                // A reversed arc whose offset collapsed is passed through its center, which closes
                // the band on that side as a wedge.
                if (reversedCopy is BelleRex.Geometry.Curve.Arc2d)
                {
                    polyCurve.AddControlPointLast((reversedCopy as BelleRex.Geometry.Curve.Arc2d).CenterPoint);
                }
            }

            // Returning to commonPoint closes the loop so Face2d receives a closed contour.
            polyCurve.AddControlPointLast(commonPoint);

            BelleRex.Geometry.Surface.Face2d face = new BelleRex.Geometry.Surface.Face2d(polyCurve);

            return face;
        }

        /// <summary>
        /// Chooses the corner piece at the joint where segment ends and nextSegment starts, by the
        /// turn direction between the end direction of one and the start direction of the other.
        /// </summary>
        private static BelleRex.Geometry.Curve.Curve2d BuildCornerCurve(BelleRex.Geometry.Curve.Curve2d segment, BelleRex.Geometry.Curve.Curve2d nextSegment, 
                        double offsetDistance,
                        OffsetOptions options)
        {
            // No corner is built at the open end of a curve, where BuildOffsetFacesForCurve passes
            // a null neighbour.
            if (segment == null || nextSegment == null)
                return null;

            BelleRex.Geometry.Curve.Curve2d curve = null;

            BelleRex.Geometry.Math.Vector3d v1 = segment.Direction(segment.ParameterRange.End);
            BelleRex.Geometry.Math.Vector3d v2 = nextSegment.Direction(nextSegment.ParameterRange.Start);
            // Orientation's sign picks the case: negative is a right turn, positive a left turn,
            // and zero (straight on or a full reversal) takes the last branch.
            int sign = BelleRex.Geometry.Math.Predicates.Orientation(v1,v2);

            bool rightTurn = (sign < 0);
            bool leftTurn = sign > 0;

            if (rightTurn)
            {
                curve = BuildCornerCurveRightTurn(segment, nextSegment, offsetDistance, options);
            }
            else if (leftTurn)
            {
                curve = BuildCornerCurveLeftTurn(segment, nextSegment, offsetDistance, options);
            }
            else
            {
                // With no turn, a clockwise half circle of radius offsetDistance centered on the
                // joint links the two sides, from endPt + d·n to endPt - d·n.
                BelleRex.Geometry.Math.Vector3d n = segment.Normal(segment.ParameterRange.End);
                BelleRex.Geometry.Math.Point3d endPt = segment.GetEndPoint();

                BelleRex.Geometry.Math.Point3d p1 = endPt + offsetDistance * n;
                BelleRex.Geometry.Math.Point3d p2 = endPt - offsetDistance * n;

                curve = new BelleRex.Geometry.Curve.Arc2d(p1,p2,endPt,true);
            }
            return curve;
        }

        /// <summary>
        /// Corner piece for a right turn, from commonPt + d·n1 to commonPt - d·n1, with the first
        /// part shaped by options.RightTurnCornerGeometryType; returns null when either segment is
        /// null or the turn is not to the right.
        /// </summary>
        private static BelleRex.Geometry.Curve.Curve2d BuildCornerCurveRightTurn(BelleRex.Geometry.Curve.Curve2d segment, BelleRex.Geometry.Curve.Curve2d nextSegment, 
                            double offsetDistance,
                            OffsetOptions options)
        {
            if (segment == null || nextSegment == null)
                return null;

            BelleRex.Geometry.Curve.Curve2d curve = null;

            BelleRex.Geometry.Math.Vector3d n1 = segment.Normal(segment.ParameterRange.End);
            BelleRex.Geometry.Math.Vector3d n2 = nextSegment.Normal(nextSegment.ParameterRange.Start);
            BelleRex.Geometry.Math.Vector3d v1 = segment.Tangent(segment.ParameterRange.End);
            BelleRex.Geometry.Math.Vector3d v2 = nextSegment.Tangent(nextSegment.ParameterRange.Start);

            BelleRex.Geometry.Math.Vector3d l1 = segment.Direction(segment.ParameterRange.End);
            BelleRex.Geometry.Math.Vector3d l2 = nextSegment.Direction(nextSegment.ParameterRange.Start);

            // The turn is tested again, so a direct call for a left or straight joint returns null
            // instead of building the wrong shape.
            bool rightTurn = BelleRex.Geometry.Math.Predicates.Orientation(l1,l2) < 0;

            if (rightTurn)
            {
                // Points are placed around the shared vertex: p1 ends the current segment's offset
                // on the +n1 side, p2 is the opposite point on the -n1 side, and endPt starts the
                // next segment's offset on the +n2 side.
                BelleRex.Geometry.Math.Point3d commonPt = nextSegment.GetStartPoint();
                BelleRex.Geometry.Math.Point3d p1 = commonPt + offsetDistance * n1;
                BelleRex.Geometry.Math.Point3d p2 = commonPt - offsetDistance * n1;
                BelleRex.Geometry.Math.Point3d endPt = commonPt + offsetDistance * n2;

                BelleRex.Geometry.Curve.PolyCurve2d polyCurve = new BelleRex.Geometry.Curve.PolyCurve2d(p1);

                // Sharp corner: a ray from p1 forward along v1 and a ray from endPt backward along
                // -v2, each of length MaxRayLengthToDetectSharpCorner, are intersected to find the
                // mitre point.
                if (options.RightTurnCornerGeometryType == OffsetOptions.CornerGeometryTypes.Sharp)
                {
                    //@sharp
                    double dista = options.MaxRayLengthToDetectSharpCorner;

                    BelleRex.Geometry.Curve.Line2d line1 = new BelleRex.Geometry.Curve.Line2d(p1, v1, dista);
                    BelleRex.Geometry.Curve.Line2d line2 = new BelleRex.Geometry.Curve.Line2d(endPt, -v2, dista);


                    CurveCurveIntersectResult res = Intersection2d.IntersectLineLine(line1,line2);

                    // Sorting by distance from p1 makes the intersection nearest to p1 the one
                    // used when several are reported.
                    res.SortPoints(p1);

                    if (res.IntersectPoints.Count > 0)
                    {
                        polyCurve.AddControlPointLast(res.IntersectPoints[0].Point);
                    }
                    else
                    {
                        // If the rays do not meet within that length, both ray tips are used,
                        // which cuts the mitre off at the ray length.
                        polyCurve.AddControlPointLast(p1 + dista * v1);
                        polyCurve.AddControlPointLast(endPt - dista * v2);
                    }
                    polyCurve.AddControlPointLast(endPt);


                    // After the outer shape reaches endPt, a clockwise arc around the vertex
                    // carries the piece over to p2 on the opposite side.
                    polyCurve.AddSegmentLast(new BelleRex.Geometry.Curve.Arc2d(endPt, p2, commonPt, true));

                    curve = polyCurve;
                }
                else if (options.RightTurnCornerGeometryType == OffsetOptions.CornerGeometryTypes.Flat)
                {
                    //@flat
                    BelleRex.Geometry.Math.Angle halfAngle = n1.AngleXY(n2) / 4.0;
                    // Flat corner: each side is cut back by offsetDistance times tan of a quarter
                    // of the normal angle; a 90° angle gives tan 22.5° ≈ 0.414, so with d = 2 each
                    // cut is about 0.83.
                    double delta = offsetDistance * System.Math.Tan(halfAngle.InRadians);

                    polyCurve.AddControlPointLast(p1 + delta * v1);
                    polyCurve.AddControlPointLast(endPt - delta * v2);
                    polyCurve.AddControlPointLast(endPt);
                    polyCurve.AddSegmentLast(new BelleRex.Geometry.Curve.Arc2d(endPt, p2, commonPt, true));

                    curve = polyCurve;
                }
                else
                {
                    // Round corner: one clockwise arc around the vertex from p1 to p2 stands for
                    // the whole corner.
                    BelleRex.Geometry.Curve.Arc2d arc = new BelleRex.Geometry.Curve.Arc2d(p1, p2, commonPt, true);
                    polyCurve.AddSegmentLast(arc);

                    curve = polyCurve;
                }
            }

            return curve;
        }

        /// <summary>
        /// Mirror of BuildCornerCurveRightTurn for a left turn: sides are swapped, arcs run
        /// counter-clockwise, and the curve is reversed at the end; returns null when either
        /// segment is null or the turn is not to the left.
        /// </summary>
        private static BelleRex.Geometry.Curve.Curve2d BuildCornerCurveLeftTurn(BelleRex.Geometry.Curve.Curve2d segment, BelleRex.Geometry.Curve.Curve2d nextSegment, 
                    double offsetDistance,
                    OffsetOptions options)
        {
            if (segment == null || nextSegment == null)
                return null;

            BelleRex.Geometry.Curve.Curve2d curve = null;

            BelleRex.Geometry.Math.Vector3d n1 = segment.Normal(segment.ParameterRange.End);
            BelleRex.Geometry.Math.Vector3d n2 = nextSegment.Normal(nextSegment.ParameterRange.Start);
            BelleRex.Geometry.Math.Vector3d v1 = segment.Tangent(segment.ParameterRange.End);
            BelleRex.Geometry.Math.Vector3d v2 = nextSegment.Tangent(nextSegment.ParameterRange.Start);

            BelleRex.Geometry.Math.Vector3d l1 = segment.Direction(segment.ParameterRange.End);
            BelleRex.Geometry.Math.Vector3d l2 = nextSegment.Direction(nextSegment.ParameterRange.Start);

            bool leftTurn = BelleRex.Geometry.Math.Predicates.Orientation(l1, l2) > 0;

            if (leftTurn)
            {
                BelleRex.Geometry.Math.Point3d commonPt = nextSegment.GetStartPoint();
                // Here p1 lies on the -n1 side and p2 on the +n1 side, the opposite of the
                // right-turn case, because the outer side of a left turn is the -n side.
                BelleRex.Geometry.Math.Point3d p1 = commonPt - offsetDistance * n1;
                BelleRex.Geometry.Math.Point3d p2 = commonPt + offsetDistance * n1;
                BelleRex.Geometry.Math.Point3d endPt = commonPt - offsetDistance * n2;

                BelleRex.Geometry.Curve.PolyCurve2d polyCurve = new BelleRex.Geometry.Curve.PolyCurve2d(p1);

                if (options.LeftTurnCornerGeometryType == OffsetOptions.CornerGeometryTypes.Sharp)
                {
                    //@sharp
                    double dista = options.MaxRayLengthToDetectSharpCorner;

                    // Same mitre search as the right-turn case, with rays of length
                    // MaxRayLengthToDetectSharpCorner from p1 along v1 and from endPt along -v2.
                    BelleRex.Geometry.Curve.Line2d line1 = new BelleRex.Geometry.Curve.Line2d(p1, v1, dista);
                    BelleRex.Geometry.Curve.Line2d line2 = new BelleRex.Geometry.Curve.Line2d(endPt, -v2, dista);


                    CurveCurveIntersectResult res = Intersection2d.IntersectLineLine(line1, line2);

                    // The intersection nearest p1 is used first, and the two ray tips are the
                    // fallback when the rays do not meet.
                    res.SortPoints(p1);

                    if (res.IntersectPoints.Count > 0)
                    {
                        polyCurve.AddControlPointLast(res.IntersectPoints[0].Point);
                    }
                    else
                    {
                        polyCurve.AddControlPointLast(p1 + dista * v1);
                        polyCurve.AddControlPointLast(endPt - dista * v2);
                    }
                    polyCurve.AddControlPointLast(endPt);


                    // A counter-clockwise arc around the vertex carries the piece from endPt over
                    // to p2.
                    polyCurve.AddSegmentLast(new BelleRex.Geometry.Curve.Arc2d(endPt, p2, commonPt, false));

                    curve = polyCurve;
                }
                else if (options.LeftTurnCornerGeometryType == OffsetOptions.CornerGeometryTypes.Flat)
                {
                    //@flat
                    BelleRex.Geometry.Math.Angle halfAngle = n1.AngleXY(n2) / 4.0;
                    // Same quarter-angle cut as the right-turn flat corner.
                    double delta = offsetDistance * System.Math.Tan(halfAngle.InRadians);

                    polyCurve.AddControlPointLast(p1 + delta * v1);
                    polyCurve.AddControlPointLast(endPt - delta * v2);
                    polyCurve.AddControlPointLast(endPt);
                    polyCurve.AddSegmentLast(new BelleRex.Geometry.Curve.Arc2d(endPt, p2, commonPt, false));

                    curve = polyCurve;
                }
                else
                {
                    // Round corner: one counter-clockwise arc from p1 to p2 around the vertex.
                    BelleRex.Geometry.Curve.Arc2d arc = new BelleRex.Geometry.Curve.Arc2d(p1, p2, commonPt, false);
                    polyCurve.AddSegmentLast(arc);

                    curve = polyCurve;
                }

                // Reversing makes the piece run from p2 (the +n1 side) to p1 (the -n1 side), the
                // same direction as the right-turn result, which is what
                // BuildOffsetFaceForCurveSegment appends after the offset segment.
                polyCurve.Reverse();
            }

            return curve;
        }

        /// <summary>
        /// Builds a closed face filling the outer corner at the joint of segment and nextSegment,
        /// choosing right or left by the sign of the Z component of the cross product of the two
        /// directions; a zero cross product gives null.
        /// </summary>
        private static BelleRex.Geometry.Surface.Face2d BuildCornerFace(BelleRex.Geometry.Curve.Curve2d segment, BelleRex.Geometry.Curve.Curve2d nextSegment, 
                        double offsetDistance,
                        OffsetOptions options)
        {
            BelleRex.Geometry.Surface.Face2d face = null;

            BelleRex.Geometry.Math.Vector3d v1 = segment.Direction(segment.ParameterRange.End);
            BelleRex.Geometry.Math.Vector3d v2 = nextSegment.Direction(nextSegment.ParameterRange.Start);

            double ar = v1.CrossXY(v2).Z;

            bool rightTurn = ar < 0;
            bool leftTurn = ar > 0;

            if (rightTurn)
            {
                face = BuildCornerFaceForRightTurn(segment, nextSegment, offsetDistance, options);
            }
            else if (leftTurn)
            {
                face = BuildCornerFaceForLeftTurn(segment, nextSegment, offsetDistance, options);
            }

            return face;
        }

        /// <summary>
        /// Right-turn corner face: an outer boundary from p1 to endPt shaped by
        /// options.RightTurnCornerGeometryType, closed by a clockwise arc around the vertex back to
        /// p1.
        /// </summary>
        private static BelleRex.Geometry.Surface.Face2d BuildCornerFaceForRightTurn(BelleRex.Geometry.Curve.Curve2d segment, BelleRex.Geometry.Curve.Curve2d nextSegment, 
                    double offsetDistance,
                    OffsetOptions options)
        {
            BelleRex.Geometry.Surface.Face2d face = null;

            BelleRex.Geometry.Math.Vector3d n1 = segment.Normal(segment.ParameterRange.End);
            BelleRex.Geometry.Math.Vector3d n2 = nextSegment.Normal(nextSegment.ParameterRange.Start);
            BelleRex.Geometry.Math.Vector3d v1 = segment.Tangent(segment.ParameterRange.End);
            BelleRex.Geometry.Math.Vector3d v2 = nextSegment.Tangent(nextSegment.ParameterRange.Start);

            BelleRex.Geometry.Math.Vector3d vec = n1 + n2;
            vec.Normalize();

            // The angle between the two normals sets the flat-corner cut below.
            BelleRex.Geometry.Math.Angle angSeg = n1.AngleXY(n2);

            double ar = v1.CrossXY(v2).Z;
            // The turn is checked again from the tangents, so a call on a non-right joint returns
            // null.
            bool rightTurn = ar < 0;

            if (rightTurn)
            {
                BelleRex.Geometry.Math.Point3d commonPt = nextSegment.GetStartPoint();
                // p1 and endPt are the offset points of the two segments on the +n side of the
                // shared vertex.
                BelleRex.Geometry.Math.Point3d p1 = commonPt + offsetDistance * n1;
                BelleRex.Geometry.Math.Point3d endPt = commonPt + offsetDistance * n2;

                BelleRex.Geometry.Curve.PolyCurve2d polyCurve = new BelleRex.Geometry.Curve.PolyCurve2d(p1);

                // Sharp corner: mitre point from the two rays of length
                // MaxRayLengthToDetectSharpCorner, the one nearest p1 first, or both ray tips when
                // they do not meet.
                if (options.RightTurnCornerGeometryType == OffsetOptions.CornerGeometryTypes.Sharp)
                {
                    //@sharp
                    double dista = options.MaxRayLengthToDetectSharpCorner;

                    BelleRex.Geometry.Curve.Line2d line1 = new BelleRex.Geometry.Curve.Line2d(p1, v1, dista);
                    BelleRex.Geometry.Curve.Line2d line2 = new BelleRex.Geometry.Curve.Line2d(endPt, -v2, dista);


                    CurveCurveIntersectResult res = Intersection2d.IntersectLineLine(line1, line2);

                    res.SortPoints(p1);

                    if(res.IntersectPoints.Count > 0)
                    {
                        polyCurve.AddControlPointLast(res.IntersectPoints[0].Point);
                    }
                    else
                    {
                        polyCurve.AddControlPointLast(p1 + dista * v1);
                        polyCurve.AddControlPointLast(endPt - dista * v2);
                    }
                }
                else if (options.RightTurnCornerGeometryType == OffsetOptions.CornerGeometryTypes.Flat)
                {
                    //@flat
                    BelleRex.Geometry.Math.Angle halfAngle = angSeg / 4.0;
                    // Cuts each side back by offsetDistance times tan of a quarter of the normal
                    // angle.
                    double delta = offsetDistance * System.Math.Tan(halfAngle.InRadians);

                    polyCurve.AddControlPointLast(p1 + delta * v1);
                    polyCurve.AddControlPointLast(endPt - delta * v2);
                }
                else
                {
                    //@round
                    BelleRex.Geometry.Curve.Arc2d tempArc = new BelleRex.Geometry.Curve.Arc2d(p1, endPt, commonPt, true);
                    // Round corner: a clockwise arc around the vertex from p1 to endPt.
                    polyCurve.AddSegmentLast(tempArc);
                }


                polyCurve.AddControlPointLast(endPt);
                BelleRex.Geometry.Math.Point3d p2 = commonPt - offsetDistance * vec;
                // Every variant then goes to endPt and returns to p1 along a clockwise arc around
                // the vertex, so the face closes on itself.
                polyCurve.AddSegmentLast(new BelleRex.Geometry.Curve.Arc2d(endPt,p1,commonPt,true));

                polyCurve.AddControlPointLast(p1);

                face = new BelleRex.Geometry.Surface.Face2d(polyCurve);
            }

            return face;
        }

        /// <summary>
        /// Left-turn corner face: like the right-turn version but with negated normals,
        /// counter-clockwise arcs and a final reversal of the outline.
        /// </summary>
        private static BelleRex.Geometry.Surface.Face2d BuildCornerFaceForLeftTurn(BelleRex.Geometry.Curve.Curve2d segment, BelleRex.Geometry.Curve.Curve2d nextSegment, 
                            double offsetDistance,
                            OffsetOptions options)
        {
            BelleRex.Geometry.Surface.Face2d face = null;

            // The normals are negated so the offset points fall on the outer side of a left turn,
            // which is the -n side.
            BelleRex.Geometry.Math.Vector3d n1 = -segment.Normal(segment.ParameterRange.End);
            BelleRex.Geometry.Math.Vector3d n2 = -nextSegment.Normal(nextSegment.ParameterRange.Start);
            BelleRex.Geometry.Math.Vector3d v1 = segment.Tangent(segment.ParameterRange.End);
            BelleRex.Geometry.Math.Vector3d v2 = nextSegment.Tangent(nextSegment.ParameterRange.Start);

            BelleRex.Geometry.Math.Vector3d vec = n1 + n2;
            vec.Normalize();

            BelleRex.Geometry.Math.Angle angSeg = n1.AngleXY(n2);

            double ar = v1.CrossXY(v2).Z;
            bool leftTurn = ar > 0;

            if (leftTurn)
            {
                // The shared vertex is taken as the end of segment here, while the right-turn face
                // takes the start of nextSegment; both are the same point for connected segments.
                BelleRex.Geometry.Math.Point3d commonPt = segment.GetEndPoint();
                BelleRex.Geometry.Math.Point3d p1 = commonPt + offsetDistance * n1;
                BelleRex.Geometry.Math.Point3d endPt = commonPt + offsetDistance * n2;

                BelleRex.Geometry.Curve.PolyCurve2d polyCurve = new BelleRex.Geometry.Curve.PolyCurve2d(p1);

                // Sharp corner: same ray intersection and ray-tip fallback as the other sharp
                // branches.
                if (options.LeftTurnCornerGeometryType == OffsetOptions.CornerGeometryTypes.Sharp)
                {
                    //@sharp
                    double dista = options.MaxRayLengthToDetectSharpCorner;

                    BelleRex.Geometry.Curve.Line2d line1 = new BelleRex.Geometry.Curve.Line2d(p1, v1, dista);
                    BelleRex.Geometry.Curve.Line2d line2 = new BelleRex.Geometry.Curve.Line2d(endPt, -v2, dista);


                    CurveCurveIntersectResult res = Intersection2d.IntersectLineLine(line1, line2);

                    res.SortPoints(p1);

                    if (res.IntersectPoints.Count > 0)
                    {
                        polyCurve.AddControlPointLast(res.IntersectPoints[0].Point);
                    }
                    else
                    {
                        polyCurve.AddControlPointLast(p1 + dista * v1);
                        polyCurve.AddControlPointLast(endPt - dista * v2);
                    }
                }
                else if (options.LeftTurnCornerGeometryType == OffsetOptions.CornerGeometryTypes.Flat)
                {
                    //@flat
                    BelleRex.Geometry.Math.Angle halfAngle = angSeg / 4.0;
                    // Same quarter-angle cut as the other flat corners.
                    double delta = offsetDistance * System.Math.Tan(halfAngle.InRadians);


                    polyCurve.AddControlPointLast(p1 + delta * v1);
                    polyCurve.AddControlPointLast(endPt - delta * v2);
                }
                else
                {
                    //@round
                    BelleRex.Geometry.Curve.Arc2d tempArc = new BelleRex.Geometry.Curve.Arc2d(p1, endPt, commonPt, false);
                    polyCurve.AddSegmentLast(tempArc);
                }


                polyCurve.AddControlPointLast(endPt);
                BelleRex.Geometry.Curve.Arc2d arc = new BelleRex.Geometry.Curve.Arc2d(endPt, p1, commonPt, false);
                // A counter-clockwise arc around the vertex brings the outline from endPt back to
                // p1.
                polyCurve.AddSegmentLast(arc);
                polyCurve.AddControlPointLast(p1);

                // The outline is reversed before the face is made, flipping its winding relative
                // to the right-turn face.
                polyCurve.Reverse();

                face = new BelleRex.Geometry.Surface.Face2d(polyCurve);
            }

            return face;
        }

        /// <summary>
        /// Builds the cap at an open curve's start: a rectangle or half disc of half-width
        /// offsetDistance that reaches back past the start point, or null when EndGeometryType is
        /// None.
        /// </summary>
        private static BelleRex.Geometry.Surface.Face2d BuildStartGeometry(BelleRex.Geometry.Curve.Curve2d curve, 
                double offsetDistance,
                OffsetOptions options)
        {
            BelleRex.Geometry.Math.Point3d startPt = curve.GetStartPoint();
            BelleRex.Geometry.Math.Vector3d v = curve.GetStartTangent();
            BelleRex.Geometry.Math.Vector3d n = curve.Normal(curve.ParameterRange.Start);

            //if unchecked, do not add start geometry
            if (options.EndGeometryType == OffsetOptions.EndGeometryTypes.None)
            {
                return null;
            }

            // The cap's base point is moved forward along the start tangent by twice
            // ModelThreshold, so its straight edge lies slightly inside the band rather than
            // exactly on the band's end.
            startPt = startPt + ActiveTolerance.Tolerance.ModelThreshold * 2.0 * v;

            BelleRex.Geometry.Math.Point3d p1 = startPt - offsetDistance * n;
            BelleRex.Geometry.Math.Point3d p2 = startPt + offsetDistance * n;

            BelleRex.Geometry.Curve.PolyCurve2d polyCurve = new BelleRex.Geometry.Curve.PolyCurve2d(startPt);

            // The outline starts at the base point, steps to p1 on the -n side and returns through
            // p2 on the +n side.
            polyCurve.AddControlPointLast(p1);

            // Flat cap: a rectangle that reaches offsetDistance backward, against the start
            // tangent.
            if (options.EndGeometryType == OffsetOptions.EndGeometryTypes.Flat)
            {
                polyCurve.AddControlPointLast(p1 - offsetDistance * v);
                polyCurve.AddControlPointLast(p2 - offsetDistance * v);
            }
            else if (options.EndGeometryType == OffsetOptions.EndGeometryTypes.Round)
            {
                //add arc
                polyCurve.AddSegmentLast(new BelleRex.Geometry.Curve.Arc2d(p1, p2, startPt, true));
            }

            // If EndGeometryType is neither Flat nor Round, only the straight edge from p1 to p2
            // is added, and the cap becomes a flat sliver along the normal.
            polyCurve.AddControlPointLast(p2);

            polyCurve.AddControlPointLast(startPt);

            BelleRex.Geometry.Surface.Face2d face = new BelleRex.Geometry.Surface.Face2d(polyCurve);

            return face;
        }

        /// <summary>
        /// Builds the cap at an open curve's end, mirroring BuildStartGeometry; it uses the same
        /// EndGeometryType, so both ends always get the same shape.
        /// </summary>
        private static BelleRex.Geometry.Surface.Face2d BuildEndGeometry(BelleRex.Geometry.Curve.Curve2d curve, 
                double offsetDistance,
                OffsetOptions options)
        {
            BelleRex.Geometry.Math.Point3d endPt = curve.GetEndPoint();
            BelleRex.Geometry.Math.Vector3d v = curve.GetEndTangent();
            BelleRex.Geometry.Math.Vector3d n = curve.Normal(curve.ParameterRange.End);

            //if unchecked, do not add end geometry
            if (options.EndGeometryType == OffsetOptions.EndGeometryTypes.None)
            {
                return null;
            }

            // Here the base point moves backward along the end tangent by twice ModelThreshold,
            // which places it inside the curve's last segment.
            endPt = endPt - ActiveTolerance.Tolerance.ModelThreshold * 2.0 * v;

            // The sides are swapped compared with the start cap (p1 on +n, p2 on -n), and the cap
            // reaches forward along the tangent.
            BelleRex.Geometry.Math.Point3d p1 = endPt + offsetDistance * n;
            BelleRex.Geometry.Math.Point3d p2 = endPt - offsetDistance * n;

            BelleRex.Geometry.Curve.PolyCurve2d polyCurve = new BelleRex.Geometry.Curve.PolyCurve2d(endPt);

            polyCurve.AddControlPointLast(p1);

            // Flat cap: a rectangle extending offsetDistance forward past the end; the Round
            // branch instead adds a clockwise arc from p1 to p2 around the base point.
            if (options.EndGeometryType == OffsetOptions.EndGeometryTypes.Flat)
            {
                polyCurve.AddControlPointLast(p1 + offsetDistance * v);
                polyCurve.AddControlPointLast(p2 + offsetDistance * v);
            }
            else if (options.EndGeometryType == OffsetOptions.EndGeometryTypes.Round)
            {
                //add arc
                polyCurve.AddSegmentLast(new BelleRex.Geometry.Curve.Arc2d(p1, p2, endPt, true));
            }

            polyCurve.AddControlPointLast(p2);

            // Returning to the base point closes the outline before it is wrapped in a Face2d.
            polyCurve.AddControlPointLast(endPt);

            BelleRex.Geometry.Surface.Face2d face = new BelleRex.Geometry.Surface.Face2d(polyCurve);

            return face;
        }
    }
}
