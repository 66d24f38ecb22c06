/*
 * Declares a public class Approximate whose only member is a public parameterless constructor with
 * an empty body.
 */
namespace BelleRex.Geometry
{
    using GeoAPI.Coordinates;
    using GeoAPI.Geometries;
    using GisSharpBlog.NetTopologySuite.Geometries;
    using NetTopologySuite.Coordinates.Simple;
    using BelleRex.Geometry.Convert;
    using BelleRex.Geometry.Math;

    public class Approximate
    {
        public Approximate()
        {
            
        }
    }
}
