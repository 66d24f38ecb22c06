// Stand-in for GisSharpBlog.NetTopologySuite.Geometries of the old generic NetTopologySuite branch:
// the generic geometry factory and the geometries it makes. Each geometry wraps a NetTopologySuite
// 2.6.0 geometry, and buffer, overlay, predicates, centroid and interior point are
// NetTopologySuite's own.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using GeoAPI.Coordinates;
using GeoAPI.Geometries;
using GeoAPI.Operations.Buffer;
using NetTopologySuite.Coordinates;
using NG = global::NetTopologySuite.Geometries;

namespace GisSharpBlog.NetTopologySuite.Geometries
{
  public class GeometryFactory<TCoordinate> : IGeometryFactory<TCoordinate>
    where TCoordinate : ICoordinate<TCoordinate>
  {
    public GeometryFactory(ICoordinateSequenceFactory<TCoordinate> coordinateSequenceFactory)
    {
      CoordinateSequenceFactory = coordinateSequenceFactory;
      Nts = new NG.GeometryFactory();
      PrecisionModel = new PrecisionModel<TCoordinate>(Nts.PrecisionModel);
    }

    internal NG.GeometryFactory Nts { get; }

    public ICoordinateFactory<TCoordinate> CoordinateFactory
    {
      get { return CoordinateSequenceFactory.CoordinateFactory; }
    }

    public ICoordinateSequenceFactory<TCoordinate> CoordinateSequenceFactory { get; }

    public IPrecisionModel<TCoordinate> PrecisionModel { get; }

    public ILineString<TCoordinate> CreateLineString(IEnumerable<TCoordinate> coordinates)
    {
      return (ILineString<TCoordinate>)Wrap(Nts.CreateLineString(CoordinateSequence<TCoordinate>.ToNts(coordinates)));
    }

    public ILineString<TCoordinate> CreateLineString(ICoordinateSequence<TCoordinate> coordinates)
    {
      return (ILineString<TCoordinate>)Wrap(Nts.CreateLineString(CoordinateSequence<TCoordinate>.ToNts(coordinates)));
    }

    public ILinearRing<TCoordinate> CreateLinearRing(IEnumerable<TCoordinate> coordinates)
    {
      return (ILinearRing<TCoordinate>)Wrap(Nts.CreateLinearRing(CoordinateSequence<TCoordinate>.ToNts(coordinates)));
    }

    public IPolygon<TCoordinate> CreatePolygon(ILinearRing<TCoordinate> shell, IEnumerable<ILinearRing<TCoordinate>> holes)
    {
      NG.LinearRing[] h = holes.Select(r => (NG.LinearRing)Unwrap(r)).ToArray();
      return (IPolygon<TCoordinate>)Wrap(Nts.CreatePolygon((NG.LinearRing)Unwrap(shell), h));
    }

    public IGeometryCollection CreateGeometryCollection(IEnumerable<IGeometry> geometries)
    {
      return (IGeometryCollection)Wrap(Nts.CreateGeometryCollection(geometries.Select(Unwrap).ToArray()));
    }

    internal static NG.Geometry Unwrap(IGeometry geometry)
    {
      return ((INtsGeometry)geometry).Nts;
    }

    /// <summary>
    /// Gives a NetTopologySuite geometry the matching interface. Collections (multi-geometries
    /// included) are tested first, as the old design made every multi-geometry a collection.
    /// </summary>
    internal IGeometry Wrap(NG.Geometry geometry)
    {
      if (geometry == null) return null;
      if (geometry is NG.GeometryCollection) return new GeometryCollection<TCoordinate>(this, geometry);
      if (geometry is NG.Polygon) return new Polygon<TCoordinate>(this, geometry);
      if (geometry is NG.LinearRing) return new LinearRing<TCoordinate>(this, geometry);
      if (geometry is NG.LineString) return new LineString<TCoordinate>(this, geometry);
      if (geometry is NG.Point) return new Point<TCoordinate>(this, geometry);
      return new Geometry<TCoordinate>(this, geometry);
    }
  }

  internal class PrecisionModel<TCoordinate> : IPrecisionModel<TCoordinate>
  {
    internal PrecisionModel(NG.PrecisionModel precisionModel)
    {
      Nts = precisionModel;
    }

    internal NG.PrecisionModel Nts { get; }
  }

  internal interface INtsGeometry
  {
    NG.Geometry Nts { get; }
  }

  internal class Geometry<TCoordinate> : IGeometry<TCoordinate>, INtsGeometry
    where TCoordinate : ICoordinate<TCoordinate>
  {
    internal Geometry(GeometryFactory<TCoordinate> factory, NG.Geometry geometry)
    {
      Factory = factory;
      Nts = geometry;
    }

    internal GeometryFactory<TCoordinate> Factory { get; }

    IGeometryFactory<TCoordinate> IGeometry<TCoordinate>.Factory
    {
      get { return Factory; }
    }

    public NG.Geometry Nts { get; }

    public IPoint Centroid
    {
      get { return (IPoint)Factory.Wrap(Nts.Centroid); }
    }

    public IPoint InteriorPoint
    {
      get { return (IPoint)Factory.Wrap(Nts.InteriorPoint); }
    }

    public IGeometry Buffer(double distance)
    {
      return Factory.Wrap(Nts.Buffer(distance));
    }

    public IGeometry Buffer(double distance, BufferParameters parameters)
    {
      return Factory.Wrap(Nts.Buffer(distance, parameters.ToNts()));
    }

    public IGeometry Difference(IGeometry other)
    {
      return Factory.Wrap(Nts.Difference(GeometryFactory<TCoordinate>.Unwrap(other)));
    }

    public IGeometry Intersection(IGeometry other)
    {
      return Factory.Wrap(Nts.Intersection(GeometryFactory<TCoordinate>.Unwrap(other)));
    }

    public IGeometry Union(IGeometry other)
    {
      return Factory.Wrap(Nts.Union(GeometryFactory<TCoordinate>.Unwrap(other)));
    }

    public bool Intersects(IGeometry other)
    {
      return Nts.Intersects(GeometryFactory<TCoordinate>.Unwrap(other));
    }

    public bool Contains(IGeometry other)
    {
      return Nts.Contains(GeometryFactory<TCoordinate>.Unwrap(other));
    }
  }

  internal class Point<TCoordinate> : Geometry<TCoordinate>, IPoint
    where TCoordinate : ICoordinate<TCoordinate>
  {
    internal Point(GeometryFactory<TCoordinate> factory, NG.Geometry geometry) : base(factory, geometry) { }

    public double this[Ordinates ordinate]
    {
      // Any ordinate other than X gives Y here, Z included; the library's point gives the value of
      // the ordinate asked for.
      get { return ordinate == Ordinates.X ? ((NG.Point)Nts).X : ((NG.Point)Nts).Y; }
    }
  }

  internal class LineString<TCoordinate> : Geometry<TCoordinate>, ILineString<TCoordinate>
    where TCoordinate : ICoordinate<TCoordinate>
  {
    internal LineString(GeometryFactory<TCoordinate> factory, NG.Geometry geometry) : base(factory, geometry) { }

    public ICoordinateSequence Coordinates
    {
      get { return new CoordinateSequence<TCoordinate>(Factory.CoordinateFactory, Nts.Coordinates); }
    }
  }

  internal class LinearRing<TCoordinate> : LineString<TCoordinate>, ILinearRing<TCoordinate>
    where TCoordinate : ICoordinate<TCoordinate>
  {
    internal LinearRing(GeometryFactory<TCoordinate> factory, NG.Geometry geometry) : base(factory, geometry) { }
  }

  internal class Polygon<TCoordinate> : Geometry<TCoordinate>, IPolygon<TCoordinate>
    where TCoordinate : ICoordinate<TCoordinate>
  {
    internal Polygon(GeometryFactory<TCoordinate> factory, NG.Geometry geometry) : base(factory, geometry) { }

    public ILineString ExteriorRing
    {
      get { return (ILineString)Factory.Wrap(((NG.Polygon)Nts).Shell); }
    }

    public IEnumerable<ILineString> InteriorRings
    {
      get { return ((NG.Polygon)Nts).Holes.Select(h => (ILineString)Factory.Wrap(h)).ToList(); }
    }
  }

  internal class GeometryCollection<TCoordinate> : Geometry<TCoordinate>, IGeometryCollection
    where TCoordinate : ICoordinate<TCoordinate>
  {
    internal GeometryCollection(GeometryFactory<TCoordinate> factory, NG.Geometry geometry) : base(factory, geometry) { }

    public IEnumerator<IGeometry> GetEnumerator()
    {
      for (int i = 0; i < Nts.NumGeometries; i++)
        yield return Factory.Wrap(Nts.GetGeometryN(i));
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
      return GetEnumerator();
    }
  }
}
