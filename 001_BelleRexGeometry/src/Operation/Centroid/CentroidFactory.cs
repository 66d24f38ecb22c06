/*
 * Computes the centroid of a Curve2d through NetTopologySuite. A closed curve is wrapped into a
 * poly-curve face and converted to a polygon, which gives an area centroid. An open curve becomes
 * a line string, which gives a length-weighted centroid. Arcs are sampled with a fixed step of 1.0
 * whatever the curve's size, and only X and Y of the centroid are returned.
 */
using BelleRex.Geometry.Math;
using GeoAPI.Coordinates;
using GeoAPI.Geometries;
using BelleRex.Geometry.Curve;
using BelleRex.Geometry.Convert;
using NetTopologySuite.Coordinates.Simple;
using GisSharpBlog.NetTopologySuite.Geometries;

namespace BelleRex.Geometry.Operation.Centroid
{
    public class CentroidFactory
    {
        #region Methods

        // Compute the centroid of an open or closed 2d Curve.
        public static Point3d CenterPoint(Curve2d curve)
        {
            var geometryFactory = new GeometryFactory<Coordinate>(new CoordinateSequenceFactory(new CoordinateFactory()));
            NTSGeometryConverter<Coordinate> converter = new NTSGeometryConverter<Coordinate>(geometryFactory);

            IGeometry nts = null;

            if (curve.IsClosed())
            {
                nts = converter.Face2dToPolygon(new BelleRex.Geometry.Surface.Face2d(PolyCurveFactory.CreatePolyCurve(curve)), 1.0);
            }
            else
            {
                nts = converter.Curve2dToLineString(curve, 1.0);
            }

            var center = nts.Centroid;

            Point3d pt = new Point3d(center[Ordinates.X], center[Ordinates.Y]);
            return pt;
        }
        
        #endregion


    }
}
