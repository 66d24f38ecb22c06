/*
 * Runs boolean operations on integer polygons with holes through an overlay graph. Each polygon is
 * inserted into its own graph, the graphs are merged into one, and MakeNoded is called before any
 * edges are read. Each operation then supplies a predicate that chooses which half-edges are
 * traced into closed polylines. The polylines are then sorted into outer boundaries and holes.
 * Intersect also hands the result's HairList to the extraction, while Subtract and Union leave it
 * empty.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using BelleRex.Geometry.Math;
using BelleRex.Geometry.Surface;
using BelleRex.Geometry.Curve;
using BelleRex.Geometry.Math.LongInt;

namespace BelleRex.Geometry.Operation.Boolean
{
    /// <summary>
    /// Both lists start empty and non-null; the operations replace PolyList with the polygons they
    /// build.
    /// </summary>
    public class BooleanResult
    {
        public List<PolyLine2> HairList { get; set; }
        public List<PolygonWHoles> PolyList { get; set; }
        public BooleanResult()
        {
            HairList = new List<PolyLine2>();
            PolyList = new List<PolygonWHoles>();
        }
    }
    public class Boolean2
    {

        public static BooleanResult Subtract(PolygonWHoles poly1, PolygonWHoles poly2)
        {
            //construct graph
            OverlayGraph graph = BuildOverlay(new[] { poly1, poly2 });

            // Faces are matched to the inputs by reference to the polygon object each face was
            // built from.
            Face face1 = graph.Faces.Find(f => f.polygon == poly1);
            Face face2 = graph.Faces.Find(f => f.polygon == poly2);
            Predicate<HalfEdge> predicate = edge =>
            {
                //special case
                HalfEdge twin = edge.TwinEdge;
                // Keeps edges that bound poly1 but not poly2 and whose twin lies outside every
                // face. It also keeps twin half-edges whose twin carries poly2, which is how
                // poly2's boundary inside poly1 gets traced.
                bool deleted = edge.HasFaceToTheRight(face1) && !edge.HasFaceToTheRight(face2)
                    && (twin.HasFaceToTheRight(null) || (twin.HasFaceToTheRight(face2) && edge.IsTwin));
                return deleted;
            };

            List<PolyLine2> polyList = graph.ExtractEdgeLoopsAsClosedPolyLines(predicate);
            BooleanResult result = new BooleanResult { PolyList = BuildPolygonWHolesFromPolyLines(polyList) };

            return result;
        }

        public static BooleanResult Intersect(PolygonWHoles poly1, PolygonWHoles poly2)
        {
            //construct graph
            OverlayGraph graph = BuildOverlay(new[] { poly1, poly2 });

            Face face1 = graph.Faces.Find(f => f.polygon == poly1);
            Face face2 = graph.Faces.Find(f => f.polygon == poly2);
            Predicate<HalfEdge> predicate = edge =>
            {
                //special case
                HalfEdge twin = edge.TwinEdge;
                // Only forward edges are traced, so each boundary yields one loop, not a second one
                // running backwards. A forward edge lies in a polygon when it carries that face or
                // its twin does; a shared edge carries both faces itself.
                bool needTrace = !edge.IsTwin
                                 && (edge.HasFaceToTheRight(face1) || twin.HasFaceToTheRight(face1))
                                 && (edge.HasFaceToTheRight(face2) || twin.HasFaceToTheRight(face2));
                return needTrace;
            };


            BooleanResult result = new BooleanResult();
            List<PolyLine2> polyList = graph.ExtractEdgeLoopsAsClosedPolyLines(predicate,result.HairList);

            result.PolyList = BuildPolygonWHolesFromPolyLines(polyList);

            return result;
        }


        public static BooleanResult Union(IEnumerable<PolygonWHoles> polyList)
        {
            //construct graph
            OverlayGraph finalGraph = new OverlayGraph();
            // Polygons are merged one at a time in input order, and noding happens once, after all
            // of them are in.
            foreach (PolygonWHoles poly in polyList)
            {
                OverlayGraph graph = new OverlayGraph();
                graph.Insert(poly);
                finalGraph.Merge(graph);
            }
            finalGraph.MakeNoded();

            Predicate<HalfEdge> predicate = edge =>
            {
                //IsTwin,because the edges at the same coordinates would be sorted as clockwise and counter-clockwise
                //so one of them has to be eliminated.
                bool deleted = edge.HasFacesToTheRight() && edge.OnBorder && !edge.IsTwin;
                return deleted;
            };

            Stopwatch watch = new Stopwatch();
            watch.Start();
            List<PolyLine2> resultPolyList = finalGraph.ExtractEdgeLoopsAsClosedPolyLines(predicate);
            watch.Stop();
            TimeSpan span = watch.Elapsed;

            BooleanResult result = new BooleanResult() { PolyList = BuildPolygonWHolesFromPolyLines(resultPolyList) };

            return result;
        }

        public static BooleanResult Union(PolygonWHoles poly1, PolygonWHoles poly2)
        {
            // The two-polygon form is just the enumerable Union applied to a two-element array.
            BooleanResult result = Union(new[] { poly1, poly2 });
            return result;
        }
        /// <summary>
        /// Builds the graph the same way Union does, merging in input order and noding once at the
        /// end.
        /// </summary>
        private static OverlayGraph BuildOverlay(IEnumerable<PolygonWHoles> polyList)
        {
            OverlayGraph finalGraph = new OverlayGraph();
            foreach (PolygonWHoles poly in polyList)
            {
                OverlayGraph graph = new OverlayGraph();
                graph.Insert(poly);
                finalGraph.Merge(graph);
            }
            finalGraph.MakeNoded();
            return finalGraph;
        }

        /// <summary>
        /// The list passed in is changed: clockwise loops are removed from it and turned into
        /// polygons, so afterwards it holds only the hole candidates.
        /// </summary>
        private static List<PolygonWHoles> BuildPolygonWHolesFromPolyLines(List<PolyLine2> polyLines)
        {
            //separate the disconnected loops into faces and holes.
            List<PolygonWHoles> resultPolys = new List<PolygonWHoles>();
            for (int i = 0; i < polyLines.Count; i++)
            {
                PolyLine2 h = polyLines[i];
                if (h.IsClockwise)
                {
                    PolygonWHoles f = new PolygonWHoles(h);
                    resultPolys.Add(f);
                    // i is stepped back after the removal so that the loop which moved into slot i
                    // is still checked.
                    polyLines.RemoveAt(i);
                    i--;
                }
            }
            for (int i = 0; i < polyLines.Count; i++)
            {
                PolyLine2 h = polyLines[i];
                foreach (PolygonWHoles poly in resultPolys)
                {
                    // Each hole goes to the first polygon whose outer boundary contains it; a loop
                    // inside no polygon is dropped.
                    if (poly.IsCurveInsideOuterBoundary(h))
                    {
                        poly.AddHoleContour(h);
                        break;
                    }
                }
            }

            return resultPolys;
        }


    }
}
