/*
 * Converts between this library's points, curves and faces and the geometry types of a GeoAPI
 * geometry factory supplied at construction. Outgoing conversions sample curves into point lists
 * with PointApproximate, round X and Y to six decimals, and pass the coordinates to the factory as
 * line strings, linear rings or polygons with holes. Incoming conversions read only X and Y from
 * coordinate sequences and rebuild them as PolyCurve2d contours and Face2d faces. Null input or
 * too few points yields null, while undersized holes are skipped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GeoAPI.Geometries;

using NetTopologySuite.Coordinates;
using NPack.Interfaces;
using GeoAPI.Coordinates;
using BelleRex.Geometry.Math;
using BelleRex.Geometry.Curve;
using BelleRex.Geometry.Surface;

namespace BelleRex.Geometry.Convert
{
    public class NTSGeometryConverter<TCoordinate> where TCoordinate : ICoordinate<TCoordinate>, IEquatable<TCoordinate>, IComparable<TCoordinate>, IConvertible, IComputable<double, TCoordinate>
    {
        /// <summary>
        /// Supplies the coordinate factory and the ring, line string and polygon constructors that
        /// every outgoing conversion uses.
        /// </summary>
        private IGeometryFactory<TCoordinate> _GeoFactory;
        public NTSGeometryConverter(IGeometryFactory<TCoordinate> geoFactory)
        {
            _GeoFactory = geoFactory;
        }

        public TCoordinate Point3dToCoordinate(Point3d p)
        {
            // Rounds half away from zero to six decimals, so 1.0000005 becomes 1.000001 and
            // -1.0000005 becomes -1.000001. Z is not passed on.
            const int digits = 6;
            double rX = System.Math.Round(p.X, digits, System.MidpointRounding.AwayFromZero);
            double rY = System.Math.Round(p.Y, digits, System.MidpointRounding.AwayFromZero);

            return _GeoFactory.CoordinateFactory.Create(rX, rY);
        }
        public ILinearRing<TCoordinate> ClosedCurveToLinearRing(List<Point3d> points)
        {
            if (points == null) return null;
            // At least four points are required. An open ring gets its first point appended, which
            // also changes the caller's list.
            if (points.Count <= 3) return null;

            // HACK - make closed if it is not!
            if (!points[0].IsEqualXY(points[points.Count - 1]))
                points.Add(points[0]);

            List<TCoordinate> c = points.ConvertAll(p => Point3dToCoordinate(p));
            ILinearRing<TCoordinate> r = _GeoFactory.CreateLinearRing(c);
            return r;
        }

        public ILineString<TCoordinate> Curve2dToLineString(Curve2d curve, double sampleStep)
        {
            if (curve == null) return null;
            // Fewer than two sampled points gives null instead of a line string.
            List<Point3d> points = curve.PointApproximate(sampleStep);
            ILineString<TCoordinate> r = null;
            if (points.Count >= 2)
            {
                List<TCoordinate> c = points.ConvertAll(p => Point3dToCoordinate(p));
                r = _GeoFactory.CreateLineString(c);
            }
            return r;
        }

        public Curve2d LineStringToCurve2d(ILineString lineString)
        {
            if (lineString == null) return null;
            // An empty coordinate sequence gives null instead of an empty curve.
            List<Point3d> points = CoordinateSequenceToPointList(lineString.Coordinates);
            if (points.Count == 0) return null;
            PolyCurve2d pc = new PolyCurve2d(points);
            return pc;
        }

        public List<Point3d> CoordinateSequenceToPointList(ICoordinateSequence coordSequence)
        {
            List<Point3d> points = new List<Point3d>();

            foreach (ICoordinate c in coordSequence)
                points.Add(new Point3d(c[Ordinates.X], c[Ordinates.Y]));
            return points;
        }

        public IPolygon<TCoordinate> Face2dToPolygon(Face2d face, double sampleStep)
        {
            if (face == null) return null;
            if (face.Contour == null) return null;
            List<Point3d> p = face.Contour.PointApproximate(sampleStep);
            // At least four samples are needed. The last sample is then replaced with a copy of
            // the first, so the ring closes exactly even when sampling ended slightly away from
            // the start.
            if (p.Count <= 3) return null;

            // HACK - make closed if it is not!
            p.RemoveAt(p.Count - 1); p.Add(p[0]);

            List<TCoordinate> c = p.ConvertAll(pt => Point3dToCoordinate(pt));
            ILinearRing<TCoordinate> r = _GeoFactory.CreateLinearRing(c);

            List<ILinearRing<TCoordinate>> holes = new List<ILinearRing<TCoordinate>>();
            // Holes that are null or sample to three or fewer points are skipped. They do not
            // void the whole polygon.
            foreach (PolyCurve2d pc in face.Holes)
            {
                if (pc == null) continue;
                List<Point3d> q = pc.PointApproximate(sampleStep);
                if (q.Count <= 3) continue;
                // HACK - make closed if it is not!
                q.RemoveAt(q.Count - 1); q.Add(q[0]);

                List<TCoordinate> d = q.ConvertAll(pt => Point3dToCoordinate(pt));
                holes.Add(_GeoFactory.CreateLinearRing(d));
            }

            IPolygon<TCoordinate> pg = _GeoFactory.CreatePolygon(r, holes);
            return pg;
        }

        public Face2d PolygonToFace2d(IPolygon polygon)
        {
            if (polygon == null) return null;

            // A null result comes from an exterior ring with fewer than three coordinates, or one
            // whose PolyCurve2d has fewer than three segments. Holes that fail the same tests are
            // dropped.
            List<Point3d> ec = CoordinateSequenceToPointList(polygon.ExteriorRing.Coordinates);
            if (ec.Count < 3) return null;
            PolyCurve2d pe = new PolyCurve2d(ec);
            if (pe.AllCurveSegments.Count < 3) return null;

            List<PolyCurve2d> holes = new List<PolyCurve2d>();
            foreach (ILineString l in polygon.InteriorRings)
            {
                List<Point3d> h = CoordinateSequenceToPointList(l.Coordinates);
                if (h.Count < 3) continue;
                PolyCurve2d ph = new PolyCurve2d(h);
                if (ph.AllCurveSegments.Count < 3) continue;
                holes.Add(ph);
            }

            Face2d face = new Face2d(pe, holes);
            return face;
        }
    }
}
