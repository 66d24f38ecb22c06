/*
 * Runs 2D boolean overlays and spatial tests on Face2d and Curve2d by converting them to
 * NetTopologySuite geometries. NTS performs the difference, intersection, union, intersects or
 * contains. Results are converted back and sorted into the point, curve and face lists of
 * BooleanResult2d by type. Every method builds its own geometry factory and converter, so calls
 * share no state. When either input fails to convert, the operation is skipped and an empty
 * result, false or null comes back instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NetTopologySuite.Coordinates.Simple;
using GisSharpBlog.NetTopologySuite.Geometries;
using BelleRex.Geometry.Convert;
using GeoAPI.Coordinates;
using GeoAPI.Geometries;
using BelleRex.Geometry.Surface;
using BelleRex.Geometry.Curve;
using BelleRex.Geometry.Math;


namespace BelleRex.Geometry.Operation.Boolean.NTS
{
    /// <summary>
    /// Holds the mixed output of an overlay. One operation can yield faces, leftover curves and
    /// isolated points together.
    /// </summary>
    public class BooleanResult2d
    {
        public List<Point3d> PointList { get; set; }
        public List<Curve2d> CurveList { get; set; }
        public List<Face2d> FaceList { get; set; }

        /// <summary>
        /// All three lists start empty, so callers can read Count without null checks.
        /// </summary>
        public BooleanResult2d()
        {
            PointList = new List<Point3d>();
            CurveList = new List<Curve2d>();
            FaceList = new List<Face2d>();
        }
    }

    public class Boolean2
    {
        /// <summary>
        /// Returns face1 minus face2. The difference may split into several faces or degenerate
        /// into curves and points, and each lands in its own list.
        /// </summary>
        public static BooleanResult2d Subtract(Face2d face1, Face2d face2)
        {
            IGeometryFactory<Coordinate> gs = new GeometryFactory<Coordinate>(new CoordinateSequenceFactory(new CoordinateFactory()));
            NTSGeometryConverter<Coordinate> convertNTS = new NTSGeometryConverter<Coordinate>(gs);

            BooleanResult2d result = new BooleanResult2d();
            var poly1 = convertNTS.Face2dToPolygon(face1, 1);
            var poly2 = convertNTS.Face2dToPolygon(face2, 1);
            if (poly1 != null && poly2 != null)
            {
                var geom = poly1.Difference(poly2);
                AddGeometryToResult(result, geom, convertNTS);
            }
            return result;
        }

        /// <summary>
        /// Cuts every face of the list out of targetFace in turn. The queue holds the surviving
        /// pieces after each cutter, and those pieces feed the next cutter.
        /// </summary>
        public static BooleanResult2d Subtract(Face2d targetFace, List<Face2d> faces)
        {
            Queue<Face2d> piecesLeftOfTarget = new Queue<Face2d>();
            piecesLeftOfTarget.Enqueue(targetFace);
            foreach (Face2d toBeSubtracted in faces)
            {
                var nextListOfPieces = new List<Face2d>();
                while (piecesLeftOfTarget.Count > 0)
                {
                    var face = piecesLeftOfTarget.Dequeue();
                    // Only a true result triggers a cut. Pieces that miss the cutter, or that fail
                    // conversion (Intersects returns false for them), pass through unchanged.
                    bool? intersects = Boolean2.Intersects(face, toBeSubtracted);
                    if (intersects == true)
                    {
                        var res = Boolean2.Subtract(face, toBeSubtracted);
                        // Only faces from the difference are kept, and its curves and points are
                        // dropped. A piece entirely covered by the cutter yields no faces and
                        // disappears.
                        if (res.FaceList.Count > 0)
                            nextListOfPieces.AddRange(res.FaceList);
                    }
                    else
                    {
                        nextListOfPieces.Add(face);
                    }
                }
                // The new pieces are queued only after the inner loop has drained the queue, so
                // each cutter sees each piece exactly once.
                nextListOfPieces.ForEach(f => piecesLeftOfTarget.Enqueue(f));
            }
            BooleanResult2d result = new BooleanResult2d();
            result.FaceList.AddRange(piecesLeftOfTarget);
            return result;
        }

        public static BooleanResult2d Intersect(Face2d face1, Face2d face2)
        {
            IGeometryFactory<Coordinate> gs = new GeometryFactory<Coordinate>(new CoordinateSequenceFactory(new CoordinateFactory()));
            NTSGeometryConverter<Coordinate> convertNTS = new NTSGeometryConverter<Coordinate>(gs);

            BooleanResult2d result = new BooleanResult2d();
            var poly1 = convertNTS.Face2dToPolygon(face1, 1);
            var poly2 = convertNTS.Face2dToPolygon(face2, 1);
            if (poly1 != null && poly2 != null)
            {
                var geom = poly1.Intersection(poly2);
                AddGeometryToResult(result, geom, convertNTS);
            }
            return result;
        }

        /// <summary>
        /// With treatClosedCurvesAsFaces, a closed curve is tested as a filled polygon, so a curve
        /// lying wholly inside it also counts as intersecting. Otherwise only the lines themselves
        /// are compared.
        /// </summary>
        public static bool? Intersects(Curve2d curve1, Curve2d curve2, bool treatClosedCurvesAsFaces)
        {
            IGeometryFactory<Coordinate> gs = new GeometryFactory<Coordinate>(new CoordinateSequenceFactory(new CoordinateFactory()));
            NTSGeometryConverter<Coordinate> convertNTS = new NTSGeometryConverter<Coordinate>(gs);

            // null here means at least one curve could not be converted, so no answer exists. The
            // face overload below returns false in that case instead.
            bool? result = null;
            IGeometry poly1 = null;
            IGeometry poly2 = null;
            if (treatClosedCurvesAsFaces && curve1.IsClosed())
            {
                poly1 = convertNTS.Face2dToPolygon(new Face2d(PolyCurveFactory.CreatePolyCurve(curve1)), 1);
            }
            else
            {
                poly1 = convertNTS.Curve2dToLineString(curve1, 1);
            }
            if (treatClosedCurvesAsFaces && curve2.IsClosed())
            {
                poly2 = convertNTS.Face2dToPolygon(new Face2d(PolyCurveFactory.CreatePolyCurve(curve2)), 1);
            }
            else
            {
                poly2 = convertNTS.Curve2dToLineString(curve2, 1);
            }
            if (poly1 != null && poly2 != null)
            {
                result = poly1.Intersects(poly2);
            }
            return result;
        }

        public static bool? Intersects(Face2d face1, Face2d face2)
        {
            IGeometryFactory<Coordinate> gs = new GeometryFactory<Coordinate>(new CoordinateSequenceFactory(new CoordinateFactory()));
            NTSGeometryConverter<Coordinate> convertNTS = new NTSGeometryConverter<Coordinate>(gs);

            bool? result = false;
            var poly1 = convertNTS.Face2dToPolygon(face1, 1);
            var poly2 = convertNTS.Face2dToPolygon(face2, 1);
            if (poly1 != null && poly2 != null)
            {
                result = poly1.Intersects(poly2);
            }
            return result;
        }

        /// <summary>
        /// Returns true when face1 contains face2, meaning face2 lies inside face1. Conversion
        /// failure gives false.
        /// </summary>
        public static bool? IsInside(Face2d face1, Face2d face2)
        {
            IGeometryFactory<Coordinate> gs = new GeometryFactory<Coordinate>(new CoordinateSequenceFactory(new CoordinateFactory()));
            NTSGeometryConverter<Coordinate> convertNTS = new NTSGeometryConverter<Coordinate>(gs);

            bool? result = false;
            var poly1 = convertNTS.Face2dToPolygon(face1, 1);
            var poly2 = convertNTS.Face2dToPolygon(face2, 1);
            if (poly1 != null && poly2 != null)
            {
                result = poly1.Contains(poly2);
            }
            return result;
        }

        /// <summary>
        /// Faces that fail conversion are skipped rather than failing the whole union. An empty
        /// input yields an empty collection and an empty result.
        /// </summary>
        public static BooleanResult2d Union(IEnumerable<Face2d> faceList)
        {
            IGeometryFactory<Coordinate> gs = new GeometryFactory<Coordinate>(new CoordinateSequenceFactory(new CoordinateFactory()));
            NTSGeometryConverter<Coordinate> convertNTS = new NTSGeometryConverter<Coordinate>(gs);

            BooleanResult2d result = new BooleanResult2d();

            List<IGeometry> polys = new List<IGeometry>();
            foreach (var face in faceList)
            {
                var poly = convertNTS.Face2dToPolygon(face, 1);
                if (poly != null)
                    polys.Add(poly);
            }
            var geomC = gs.CreateGeometryCollection(polys);
            // Buffer(0) on the collection merges overlapping polygons into a single geometry. This
            // stands in for Union() on the collection.
            var geom = geomC.Buffer(0); // Must do this as Union() does not work properly

            AddGeometryToResult(result, geom, convertNTS);
            return result;
        }

        public static BooleanResult2d Union(Face2d face1, Face2d face2)
        {
            IGeometryFactory<Coordinate> gs = new GeometryFactory<Coordinate>(new CoordinateSequenceFactory(new CoordinateFactory()));
            NTSGeometryConverter<Coordinate> convertNTS = new NTSGeometryConverter<Coordinate>(gs);

            BooleanResult2d result = new BooleanResult2d();

            var poly1 = convertNTS.Face2dToPolygon(face1, 1);
            var poly2 = convertNTS.Face2dToPolygon(face2, 1);
            if (poly1 != null && poly2 != null)
            {
                var geom = poly1.Union(poly2);
                AddGeometryToResult(result, geom, convertNTS);
            }
            return result;
        }

        /// <summary>
        /// Flattens an NTS result recursively: collections, including multi-part geometries, are
        /// walked element by element. Each polygon, line string or point is converted and appended
        /// to the matching list.
        /// </summary>
        static void AddGeometryToResult(BooleanResult2d result, IGeometry geometry, NTSGeometryConverter<Coordinate> convertNTS)
        {
            if (geometry == null)
                return;
            // Collections are tested first, so multi-part results are split before the
            // single-geometry branches run. Geometry of any other type is ignored.
            if (geometry is IGeometryCollection)
            {
                var collection = (IGeometryCollection)geometry;
                foreach (var geome in collection)
                {
                    AddGeometryToResult(result, geome, convertNTS);
                }
            }
            else if (geometry is IPolygon)
            {
                var poly1 = (IPolygon)geometry;
                var face1 = convertNTS.PolygonToFace2d(poly1);
                if (face1 != null)
                    result.FaceList.Add(face1);
            }
            else if (geometry is ILineString)
            {
                var lineString = (ILineString)geometry;
                var curve = convertNTS.LineStringToCurve2d(lineString);
                if (curve != null)
                    result.CurveList.Add(curve);
            }
            else if (geometry is IPoint)
            {
                var nPnt = (IPoint)geometry;
                // Only X and Y are read from the NTS point.
                Point3d pnt = new Point3d(nPnt[Ordinates.X], nPnt[Ordinates.Y]);
                result.PointList.Add(pnt);
            }

        }
    }

}
