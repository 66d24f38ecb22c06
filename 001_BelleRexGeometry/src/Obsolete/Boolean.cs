/*
 * Computes the intersection, union or difference of two 2D faces with holes. Every outline is cut
 * where it meets the other face's outlines, and the pieces are joined into a graph of paired
 * half-edges. Each piece gives a forward half-edge carrying its own face on the right, plus a
 * reversed twin that is later given the other face if the piece lies inside that face. Loop
 * tracing starts at the top-most, then left-most, unvisited vertex, and at each vertex takes the
 * first outgoing edge the operator's rule accepts. Finished loops that run clockwise become new
 * faces, and the rest are attached as holes to the first face that takes them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelleRex.Geometry.Math;
using BelleRex.Geometry.Surface;
using BelleRex.Geometry.Curve;
using BelleRex.Geometry.Obsolete;

namespace BelleRex.Geometry.Obsolete
{
    public class Boolean
    {
        /// <summary>
        /// Returns an empty list when either input is null, since an intersection with nothing is
        /// empty.
        /// </summary>
        public static List<Face2d> And(Face2d f1, Face2d f2)
        {
            if (f1 == null || f2 == null)
            {
                return new List<Face2d>();
            }

            return Overlay(f1, f2, BooleanOperators.And);
        }

        /// <summary>
        /// With one face missing, the result is a copy of the other face; with both missing, the
        /// list stays empty.
        /// </summary>
        public static List<Face2d> Or(Face2d f1, Face2d f2)
        {
            if (f1 == null || f2 == null)
            {
                List<Face2d> faceList1 = new List<Face2d>();
                if (f1 != null)
                {
                    faceList1.Add(f1.Copy());
                }
                else if (f2 != null)
                {
                    faceList1.Add(f2.Copy());
                }

                return faceList1;

            }

            return Overlay(f1, f2, BooleanOperators.Or);
        }

        /// <summary>
        /// Subtracting from a null face yields an empty list, and subtracting a null face yields a
        /// copy of f1.
        /// </summary>
        public static List<Face2d> Sub(Face2d f1, Face2d f2)
        {
            if (f1 == null || f2 == null)
            {
                List<Face2d> faceList1 = new List<Face2d>();
                if (f1 != null)
                {
                    faceList1.Add(f1.Copy());
                }
                return faceList1;
            }

            return Overlay(f1, f2, BooleanOperators.Sub);
        }
        /// <summary>
        /// The three wrappers call this after their null checks; a direct caller must pass non-null
        /// faces.
        /// </summary>
        public static List<Face2d> Overlay(Face2d f1, Face2d f2, BooleanOperators op)
        {
            List<Face2d> faceList1 = new List<Face2d>();
            //test input data
            if (f1.Contour == null || f2.Contour == null)
            {
                return faceList1;
            }
            // When both faces share the same contour object, the result is empty for every
            // operator.
            if (f1.Contour == f2.Contour)
            {
                return faceList1;
            }

            //split contours into pieces
            List<ContourPiece> pieceList = SplitContoursIntoPieces(f1, f2);

            //construct graph
            List<HalfEdge> edgeList = new List<HalfEdge>();
            List<Vertex> vertexList = new List<Vertex>();
            foreach (ContourPiece piece in pieceList)
            {
                Point3d p3d1 = piece.curve.GetStartPoint();
                Point3d p3d2 = piece.curve.GetEndPoint();
                // Pieces whose ends lie within squared distance 1e-6 of each other, that is closer
                // than 0.001, are dropped before any vertex is made.
                if (p3d1.DistanceSq(p3d2) < 0.000001)
                {//degenerated edge
                    continue;
                }
                // The twin starts with no face; the labeling pass below decides whether it lies
                // inside the other face.
                HalfEdge he = new HalfEdge(piece.curve);
                he.FaceOnTheRight = piece.face;
                HalfEdge etw = new HalfEdge(piece.curve.ReverseCopy() as Curve2d);
                etw.FaceOnTheRight = null;
                etw.IsTwin = true;

                // Vertices are found by a linear scan with the same squared-distance tolerance, so
                // the ends of neighbouring pieces that nearly meet share one vertex.
                int index = vertexList.FindIndex(v => v.Point.DistanceSq(p3d1) < 0.000001);//check very close points
                Vertex v1;
                if (index >= 0)
                {
                    v1 = vertexList[index];
                }
                else
                {
                    v1 = new Vertex(p3d1);
                    vertexList.Add(v1);
                }
                // he leaves v1 and its twin leaves v2, so each vertex's outgoing list holds both
                // directions of every piece that touches it.
                v1.OutgoingEdges.Add(he);

                index = vertexList.FindIndex(v => v.Point.DistanceSq(p3d2) < 0.000001);//check very close points
                Vertex v2;
                if (index >= 0)
                {
                    v2 = vertexList[index];
                }
                else
                {
                    v2 = new Vertex(p3d2);
                    vertexList.Add(v2);
                }
                v2.OutgoingEdges.Add(etw);

                he.Origin = v1;
                he.Destination = v2;
                etw.Origin = v2;
                etw.Destination = v1;

                he.TwinEdge = etw;
                etw.TwinEdge = he;

                // The pair is added to edgeList only when no edge already there equals he under
                // HalfEdge.Equals.
                index = edgeList.FindIndex(e => he.Equals(e));
                if (index < 0)
                {
                    edgeList.Add(he);
                    edgeList.Add(etw);
                }
            }
            // Orders vertices by descending Y and then ascending X: (0,5) comes before (3,5),
            // which comes before (0,2).
            Comparison<Vertex> pointComp = delegate(Vertex v1, Vertex v2)
            {
                if (v1.Point.Y > v2.Point.Y)
                {
                    return -1;
                }
                else if (v1.Point.Y == v2.Point.Y)
                {
                    if (v1.Point.X < v2.Point.X)
                    {
                        return -1;
                    }
                    else if (v1.Point.X > v2.Point.X)
                    {
                        return 1;
                    }

                    return 0;
                }

                return 1;

            };

            // This order decides where loop tracing starts, since the outer loop always takes the
            // first unvisited vertex in it.
            vertexList.Sort(pointComp);

            //whether the half-edges are in f1 or in f2
            foreach (HalfEdge e in edgeList)
            {
                // Only twins start without a face, so this pass visits each reversed piece and
                // asks whether the piece lies in the face it did not come from.
                if (e.FaceOnTheRight == null)
                {
                    HalfEdge twin = e.TwinEdge;
                    // The twin of an f1 piece is tested against f2, and the twin of an f2 piece
                    // against f1.
                    Face2d f = f1;
                    if (twin.FaceOnTheRight == f1)
                    {
                        f = f2;
                    }

                    // The sample point is the piece's parameter midpoint, so the whole piece is
                    // judged by that one point.
                    Point3d p3d = twin.Curve.Position(twin.Curve.ParameterRange.Middle());
                    bool onOutline;
                    if (f.IsPointInFace(p3d, out onOutline))
                    {
                        e.FaceOnTheRight = f;
                        // A piece on the other face's outline keeps its border flag, while a piece
                        // strictly inside is marked off the border in both directions; the union
                        // rule depends on this flag.
                        if (!onOutline)
                        {
                            e.OnBorder = false;//the half-edge is in the inner position
                            twin.OnBorder = false;
                        }
                    }
                }
            }

            //pick up outgoing and create regions
            List<PolyCurve2d> holeList = new List<PolyCurve2d>();
            // Each pass traces at most one loop, starting from the first unvisited vertex, and the
            // loop ends when no unvisited vertex is left.
            while (true)
            {
                Vertex v = null;
                foreach (Vertex vt in vertexList)
                {
                    if (!vt.Visited)
                    {
                        v = vt;
                        break;
                    }
                }
                if (v == null)
                {
                    break;
                }
                PolyCurve2d loop = new PolyCurve2d(v.Point);

                Vertex firstVertex = v;
                HalfEdge entrance = null;
                bool start = true;
                while (start)
                {
                    // The edge used to arrive is passed in, null at the loop's first vertex,
                    // before the outgoing edges are scanned in their resulting order.
                    v.SortOutGoingEdges(entrance);

                    start = false;
                    // Every unvisited edge that is scanned is marked visited whether or not it is
                    // taken, so a rejected edge is not offered again.
                    foreach (HalfEdge e in v.OutgoingEdges)
                    {
                        if (!e.Visited)
                        {
                            HalfEdge twin = e.TwinEdge;
                            // Union keeps the forward edges of either face that are not strictly
                            // inside the other face.
                            if (op == BooleanOperators.Or)
                            {
                                if ((e.FaceOnTheRight == f1 || e.FaceOnTheRight == f2) && e.OnBorder && !e.IsTwin)
                                {
                                    start = true;
                                }
                            }
                            else if (op == BooleanOperators.And)
                            {
                                // Intersection needs the edge and its twin to carry different
                                // faces, which happens when a piece of one face lies inside the
                                // other. The twin is then marked visited so the same piece is not
                                // walked back.
                                if ((e.FaceOnTheRight == f1 && twin.FaceOnTheRight == f2)||
                                    (e.FaceOnTheRight == f2 && twin.FaceOnTheRight == f1))
                                {
                                    start = true;
                                    twin.Visited = true;
                                }
                            }
                            else if (op== BooleanOperators.Sub)
                            {
                                // Difference keeps a forward f1 piece unless its twin shows it
                                // lies inside f2. It also keeps the reversed half of an f2 piece
                                // lying inside f1, so that part of f2's outline is walked
                                // backwards.
                                if (e.FaceOnTheRight == f1)
                                {
                                    if (twin.FaceOnTheRight != f2 ||
                                        (twin.FaceOnTheRight == f2 && !twin.IsTwin))
                                    {
                                        start = true;
                                    }
                                }
                            }

                            e.Visited = true;
                            if (start)
                            {
                                v = e.Destination;
                                // Stepping straight back along the twin of the previous edge moves
                                // to its end but adds no segment.
                                if (entrance == null || entrance != e.TwinEdge)
                                {
                                    loop.AddControlPointLast(e.Curve.GetStartPoint());
                                    loop.AddSegmentLast(e.Curve);
                                }
                                entrance = e;

                                break;
                            }

                        }
                    }

                    // Returning to the start closes the loop. A walk that finds no acceptable edge
                    // at any other vertex ends with start false, and its partial loop is
                    // discarded.
                    if (v == firstVertex)
                    {
                        // Loops of zero or one segment enclose nothing and are dropped.
                        if (loop.AllCurveSegments.Count <= 1)
                        {
                            //no curve segments found
                        }
                        else
                        {
                            //because it is a clockwise polycurve, has to add the first control point at last.
                            loop.AddControlPointLast(loop.GetStartPoint());
                            holeList.Add(loop);
                        }
                        break;
                    }
                }
            }


            //separate the disconnected loops into faces and holes.
            for (int i = 0; i < holeList.Count; i++)
            {
                PolyCurve2d h = holeList[i];
                // Clockwise loops become faces and are removed from the list, with i stepped back
                // so the next loop is not skipped; the loops that remain are hole candidates.
                if (h.IsClockwise())
                {
                    Face2d f = new Face2d(h);
                    faceList1.Add(f);
                    holeList.RemoveAt(i);
                    i--;
                }
            }
            for (int i = 0; i < holeList.Count; i++)
            {
                PolyCurve2d h = holeList[i];
                foreach (Face2d f in faceList1)
                {
                    // Each remaining loop joins the first face that reports it as lying on it; a
                    // loop that matches no face is left out of the result.
                    if (f.IsCurveOnFace(h))
                    {
                        f.AddHoleContour(h);
                        break;
                    }
                }
            }

            return faceList1;
        }

        /// <summary>
        /// Links a cut piece of an outline to the face that outline came from; that face becomes
        /// the forward half-edge's face.
        /// </summary>
        internal struct ContourPiece
        {
            public Curve2d curve;
            public Face2d face;
            public ContourPiece(Curve2d curve, Face2d face)
            {
                this.curve = curve;
                this.face = face;
            }
        }

        /// <summary>
        /// One cut on a curve: the point and its parameter, which is the value the cuts are sorted
        /// by.
        /// </summary>
        internal struct IntsecPoint
        {
            public double param;
            public Point3d point;
            public IntsecPoint(Point3d p, double u)
            {
                this.point = p;
                this.param = u;
            }
        }

        /// <summary>
        /// Per-curve record holding the owning face, a PolyCurve2d copy of the curve and the cuts
        /// collected on it.
        /// </summary>
        internal struct CurveParamOwner
        {
            public Face2d face;
            public List<IntsecPoint> paramsList;
            public PolyCurve2d curve;
            public CurveParamOwner(Face2d f, PolyCurve2d curve, List<IntsecPoint> list)
            {
                this.face = f;
                this.curve = curve;
                this.paramsList = list;
            }
        }
        /// <summary>
        /// Collects the cut parameters that every intersection puts on each outline. It then splits
        /// each outline between consecutive sorted cuts into pieces tagged with their face.
        /// </summary>
        static List<ContourPiece> SplitContoursIntoPieces(Face2d f1, Face2d f2)
        {
            List<ContourPiece> pieceList = new List<ContourPiece>();
            //calculate all intersections
            List<CurveCurveIntersectResult> intsectionList = GetAllIntersections(f1, f2);

            //construct the dictionary
            Dictionary<Curve.Curve, CurveParamOwner> paramDic = new Dictionary<Curve.Curve, CurveParamOwner>();

            foreach (CurveCurveIntersectResult intsect in intsectionList)
            {
                if (!paramDic.ContainsKey(intsect.Curve1))
                {
                    // Curve1 of a result is always attributed to f1 and Curve2 to f2, which
                    // matches the operand order used in GetAllIntersections.
                    paramDic.Add(intsect.Curve1, new CurveParamOwner(f1, intsect.Curve1.Copy() as PolyCurve2d, new List<IntsecPoint>()));
                }

                if (!paramDic.ContainsKey(intsect.Curve2))
                {
                    paramDic.Add(intsect.Curve2, new CurveParamOwner(f2, intsect.Curve2.Copy() as PolyCurve2d, new List<IntsecPoint>()));
                }

                List<IntsecPoint> paramList1 = paramDic[intsect.Curve1].paramsList;
                List<IntsecPoint> paramList2 = paramDic[intsect.Curve2].paramsList;

                foreach (IntersectPoint intPoint in intsect.IntersectPoints)
                {
                    paramList1.Add(new IntsecPoint(intPoint.Point, intPoint.Curve1Parameter));
                    paramList2.Add(new IntsecPoint(intPoint.Point, intPoint.Curve2Parameter));
                }

                // An overlapping stretch cuts both curves at its two ends, so the shared part
                // becomes a separate piece.
                foreach (IntersectCurve intCurve in intsect.IntersectCurves)
                {
                    ParameterRange pr1 = intCurve.Curve1ParameterRange;
                    ParameterRange pr2 = intCurve.Curve2ParameterRange;

                    if (pr1.IsValid(false))
                    {
                        paramList1.Add(new IntsecPoint(intsect.Curve1.Position(pr1.Start), pr1.Start));
                        paramList1.Add(new IntsecPoint(intsect.Curve1.Position(pr1.End), pr1.End));
                    }
                    else
                    {
                        // A range that fails IsValid(false) is treated as running past the curve's
                        // parameter end. The curve's own end and start are then cut as well,
                        // splitting the overlap into a tail piece and a head piece.
                        paramList1.Add(new IntsecPoint(intsect.Curve1.Position(pr1.Start), pr1.Start));
                        paramList1.Add(new IntsecPoint(intsect.Curve1.Position(intsect.Curve1.ParameterRange.End), intsect.Curve1.ParameterRange.End));
                        paramList1.Add(new IntsecPoint(intsect.Curve1.Position(intsect.Curve1.ParameterRange.Start), intsect.Curve1.ParameterRange.Start));
                        paramList1.Add(new IntsecPoint(intsect.Curve1.Position(pr1.End), pr1.End));
                    }

                    if (pr2.IsValid(false))
                    {
                        paramList2.Add(new IntsecPoint(intsect.Curve2.Position(pr2.Start), pr2.Start));
                        paramList2.Add(new IntsecPoint(intsect.Curve2.Position(pr2.End), pr2.End));
                    }
                    else
                    {
                        paramList2.Add(new IntsecPoint(intsect.Curve2.Position(pr2.Start), pr2.Start));
                        paramList2.Add(new IntsecPoint(intsect.Curve2.Position(intsect.Curve2.ParameterRange.End), intsect.Curve2.ParameterRange.End));
                        paramList2.Add(new IntsecPoint(intsect.Curve2.Position(intsect.Curve2.ParameterRange.Start), intsect.Curve2.ParameterRange.Start));
                        paramList2.Add(new IntsecPoint(intsect.Curve2.Position(pr2.End), pr2.End));
                    }
                }
            }

            //split the curves into pieces
            foreach (Curve2d curve in paramDic.Keys)
            {
                CurveParamOwner cpo = paramDic[curve];
                List<IntsecPoint> parasList = cpo.paramsList;
                // An outline with no cuts is a closed loop; cutting it at the middle gives two
                // pieces with distinct ends, so it still enters the graph.
                if (parasList.Count == 0)
                {
                    double mid = curve.ParameterRange.Middle();
                    parasList.Add(new IntsecPoint(curve.Position(mid), mid));
                }
                // Cuts are ordered by parameter so that consecutive entries bound the pieces.
                parasList.Sort(delegate(IntsecPoint ip1, IntsecPoint ip2) { return ip1.param.CompareTo(ip2.param); });
                //devide a curve in to pieces Cut the curves into pieces

                ParameterRange rang1 = curve.ParameterRange;
                int intsectCount = parasList.Count;
                // count cuts give count+1 pieces: a range [0,4] with cuts at 1 and 3 yields [0,1],
                // [1,3] and [3,4].
                for (int i = 0; i < intsectCount + 1; i++)
                {
                    if (i == intsectCount)
                    {
                        rang1.End = curve.ParameterRange.End;
                    }
                    else
                    {
                        rang1.End = parasList[i].param;
                    }


                    // The curve is trimmed in place, copied, and untrimmed again, so each range is
                    // taken from the full curve.
                    curve.Trim(rang1);
                    double length = curve.Length();
                    // Pieces no longer than the model tolerance, such as those between repeated
                    // cuts, are skipped.
                    if (ActiveTolerance.Tolerance.ModelSpace.GreaterThan(length, 0))
                    {
                        pieceList.Add(new ContourPiece(curve.TrimCopy() as Curve2d, cpo.face));

                    }
                    curve.UnTrim();
                    rang1.Start = rang1.End;
                }
            }

            return pieceList;
        }

        /// <summary>
        /// Pairs f1's outline and holes with f2's outline and holes, always with the f1 curve
        /// first. With h1 holes in f1 and h2 in f2 this gives (1+h1)(1+h2) results, for example 6
        /// when h1 is 2 and h2 is 1.
        /// </summary>
        internal static List<CurveCurveIntersectResult> GetAllIntersections(Face2d f1, Face2d f2)
        {
            List<CurveCurveIntersectResult> cresultList = new List<CurveCurveIntersectResult>();
            cresultList.Add(f1.Contour.Intersect(f2.Contour));
            foreach (Curve2d h2 in f2.Holes)
            {
                cresultList.Add(f1.Contour.Intersect(h2));
            }
            foreach (Curve2d h1 in f1.Holes)
            {
                cresultList.Add(h1.Intersect(f2.Contour));
            }
            foreach (Curve2d h1 in f1.Holes)
            {
                foreach (Curve2d h2 in f2.Holes)
                {
                    cresultList.Add(h1.Intersect(h2));
                }
            }

            return cresultList;
        }
    }
}
