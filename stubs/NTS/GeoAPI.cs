// Stand-in for GeoAPI, the interface library of the old generic NetTopologySuite branch: only the
// coordinate, geometry, buffer-parameter and enumerable members that the geometry library calls.
// The geometries behind these interfaces are NetTopologySuite 2.6.0 objects (see
// GisSharpBlog.Geometries.cs), which do the computation.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GeoAPI.Coordinates
{
  /// <summary>
  /// Only X and Y are declared, whereas GeoAPI's Ordinates also lists Z and M, so no third or
  /// measure ordinate can be requested through the indexers here.
  /// </summary>
  public enum Ordinates
  {
    X = 0,
    Y = 1
  }

  public interface ICoordinate
  {
    double this[Ordinates ordinate] { get; }
  }

  public interface ICoordinate<TCoordinate> : ICoordinate
  {
  }

  public interface ICoordinateFactory<TCoordinate>
  {
    TCoordinate Create(double x, double y);
  }

  public interface ICoordinateSequence : IEnumerable<ICoordinate>
  {
  }

  public interface ICoordinateSequence<TCoordinate> : ICoordinateSequence
  {
  }

  public interface ICoordinateSequenceFactory<TCoordinate>
  {
    ICoordinateFactory<TCoordinate> CoordinateFactory { get; }

    ICoordinateSequence<TCoordinate> Create(IEnumerable<TCoordinate> coordinates);
  }
}

namespace GeoAPI.Geometries
{
  using GeoAPI.Coordinates;
  using GeoAPI.Operations.Buffer;

  /// <summary>Location of a point relative to a geometry; values as NetTopologySuite's Location.</summary>
  public enum Locations
  {
    None = -1,
    Interior = 0,
    Boundary = 1,
    Exterior = 2
  }

  /// <summary>Side of a directed edge; values as NetTopologySuite's Position.</summary>
  public enum Positions
  {
    /// <summary>
    /// NetTopologySuite's Position also has On with value 0, which this enum leaves out.
    /// </summary>
    Left = 1,
    Right = 2
  }

  public interface IGeometry
  {
    IPoint Centroid { get; }

    IPoint InteriorPoint { get; }

    IGeometry Buffer(double distance);

    IGeometry Buffer(double distance, BufferParameters parameters);

    IGeometry Difference(IGeometry other);

    IGeometry Intersection(IGeometry other);

    IGeometry Union(IGeometry other);

    bool Intersects(IGeometry other);

    bool Contains(IGeometry other);
  }

  public interface IGeometry<TCoordinate> : IGeometry
  {
    IGeometryFactory<TCoordinate> Factory { get; }
  }

  public interface IPoint : IGeometry
  {
    double this[Ordinates ordinate] { get; }
  }

  public interface ILineString : IGeometry
  {
    ICoordinateSequence Coordinates { get; }
  }

  public interface ILineString<TCoordinate> : ILineString, IGeometry<TCoordinate>
  {
  }

  public interface ILinearRing<TCoordinate> : ILineString<TCoordinate>
  {
  }

  public interface IPolygon : IGeometry
  {
    ILineString ExteriorRing { get; }

    IEnumerable<ILineString> InteriorRings { get; }
  }

  public interface IPolygon<TCoordinate> : IPolygon, IGeometry<TCoordinate>
  {
  }

  public interface IGeometryCollection : IGeometry, IEnumerable<IGeometry>
  {
  }

  public interface IPrecisionModel<TCoordinate>
  {
  }

  public interface IGeometryFactory<TCoordinate>
  {
    ICoordinateFactory<TCoordinate> CoordinateFactory { get; }

    ICoordinateSequenceFactory<TCoordinate> CoordinateSequenceFactory { get; }

    IPrecisionModel<TCoordinate> PrecisionModel { get; }

    ILineString<TCoordinate> CreateLineString(IEnumerable<TCoordinate> coordinates);

    ILineString<TCoordinate> CreateLineString(ICoordinateSequence<TCoordinate> coordinates);

    ILinearRing<TCoordinate> CreateLinearRing(IEnumerable<TCoordinate> coordinates);

    IPolygon<TCoordinate> CreatePolygon(ILinearRing<TCoordinate> shell, IEnumerable<ILinearRing<TCoordinate>> holes);

    IGeometryCollection CreateGeometryCollection(IEnumerable<IGeometry> geometries);
  }
}

namespace GeoAPI.Operations.Buffer
{
  /// <summary>Buffer settings, handed to NetTopologySuite's BufferParameters.</summary>
  public class BufferParameters
  {
    public enum BufferEndCapStyle
    {
      Round = 1,
      Flat = 2,
      Square = 3
    }

    public enum BufferJoinStyle
    {
      Round = 1,
      Mitre = 2,
      Bevel = 3
    }

    private readonly int _QuadrantSegments;
    private readonly BufferEndCapStyle _EndCapStyle;
    private readonly BufferJoinStyle _JoinStyle;
    private readonly double _MitreLimit;

    public BufferParameters(int quadrantSegments, BufferEndCapStyle endCapStyle, BufferJoinStyle joinStyle, double mitreLimit)
    {
      _QuadrantSegments = quadrantSegments;
      _EndCapStyle = endCapStyle;
      _JoinStyle = joinStyle;
      _MitreLimit = mitreLimit;
    }

    internal global::NetTopologySuite.Operation.Buffer.BufferParameters ToNts()
    {
      return new global::NetTopologySuite.Operation.Buffer.BufferParameters(_QuadrantSegments,
        (global::NetTopologySuite.Operation.Buffer.EndCapStyle)_EndCapStyle,
        (global::NetTopologySuite.Operation.Buffer.JoinStyle)_JoinStyle,
        _MitreLimit);
    }
  }
}

namespace GeoAPI.DataStructures
{
  public static class EnumerableExtensions
  {
    public static bool CountGreaterThan<T>(this IEnumerable<T> items, int count)
    {
      return items.Skip(count).Any();
    }

    public static IEnumerable<TSuper> Upcast<TSuper, TSub>(this IEnumerable<TSub> items)
      where TSub : TSuper
    {
      return items.Cast<TSuper>();
    }
  }
}
