// Stand-in for NetTopologySuite.Coordinates and NetTopologySuite.Coordinates.Simple of the old
// generic NetTopologySuite branch: the plain X/Y coordinate, its factories, and the coordinate
// sequence that the geometries hand out. The points themselves live in NetTopologySuite 2.6.0
// Coordinate arrays.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using GeoAPI.Coordinates;
using NPack.Interfaces;
using NtsCoordinate = global::NetTopologySuite.Geometries.Coordinate;

namespace NetTopologySuite.Coordinates
{
  /// <summary>A read-only run of NetTopologySuite coordinates, handed out as TCoordinate.</summary>
  public class CoordinateSequence<TCoordinate> : ICoordinateSequence<TCoordinate>
    where TCoordinate : ICoordinate<TCoordinate>
  {
    internal CoordinateSequence(ICoordinateFactory<TCoordinate> factory, NtsCoordinate[] coordinates)
    {
      Factory = factory;
      Nts = coordinates;
    }

    internal ICoordinateFactory<TCoordinate> Factory { get; }

    internal NtsCoordinate[] Nts { get; }

    /// <summary>The NetTopologySuite coordinates of a sequence; every sequence is one of these.</summary>
    internal static NtsCoordinate[] ToNts(ICoordinateSequence sequence)
    {
      return ((CoordinateSequence<TCoordinate>)sequence).Nts;
    }

    internal static NtsCoordinate[] ToNts(IEnumerable<TCoordinate> coordinates)
    {
      return coordinates.Select(c => new NtsCoordinate(c[Ordinates.X], c[Ordinates.Y])).ToArray();
    }

    public IEnumerator<ICoordinate> GetEnumerator()
    {
      foreach (NtsCoordinate c in Nts)
        yield return Factory.Create(c.X, c.Y);
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
      return GetEnumerator();
    }
  }
}

namespace NetTopologySuite.Coordinates.Simple
{
  /// <summary>An immutable X/Y coordinate.</summary>
  public class Coordinate : ICoordinate<Coordinate>, IEquatable<Coordinate>, IComparable<Coordinate>,
                            IConvertible, IComputable<double, Coordinate>
  {
    private readonly double _X;
    private readonly double _Y;

    public Coordinate(double x, double y)
    {
      _X = x;
      _Y = y;
    }

    public double this[Ordinates ordinate]
    {
      get { return ordinate == Ordinates.X ? _X : _Y; }
    }

    public bool Equals(Coordinate other)
    {
      return !ReferenceEquals(other, null) && _X == other._X && _Y == other._Y;
    }

    public int CompareTo(Coordinate other)
    {
      int c = _X.CompareTo(other._X);
      return c != 0 ? c : _Y.CompareTo(other._Y);
    }

    // The constraint of the coordinate type names IConvertible; no caller converts a coordinate.
    TypeCode IConvertible.GetTypeCode() { return TypeCode.Object; }
    bool IConvertible.ToBoolean(IFormatProvider provider) { throw new NotSupportedException(); }
    byte IConvertible.ToByte(IFormatProvider provider) { throw new NotSupportedException(); }
    char IConvertible.ToChar(IFormatProvider provider) { throw new NotSupportedException(); }
    DateTime IConvertible.ToDateTime(IFormatProvider provider) { throw new NotSupportedException(); }
    decimal IConvertible.ToDecimal(IFormatProvider provider) { throw new NotSupportedException(); }
    double IConvertible.ToDouble(IFormatProvider provider) { throw new NotSupportedException(); }
    short IConvertible.ToInt16(IFormatProvider provider) { throw new NotSupportedException(); }
    int IConvertible.ToInt32(IFormatProvider provider) { throw new NotSupportedException(); }
    long IConvertible.ToInt64(IFormatProvider provider) { throw new NotSupportedException(); }
    sbyte IConvertible.ToSByte(IFormatProvider provider) { throw new NotSupportedException(); }
    float IConvertible.ToSingle(IFormatProvider provider) { throw new NotSupportedException(); }
    string IConvertible.ToString(IFormatProvider provider) { throw new NotSupportedException(); }
    object IConvertible.ToType(Type conversionType, IFormatProvider provider) { throw new NotSupportedException(); }
    ushort IConvertible.ToUInt16(IFormatProvider provider) { throw new NotSupportedException(); }
    uint IConvertible.ToUInt32(IFormatProvider provider) { throw new NotSupportedException(); }
    ulong IConvertible.ToUInt64(IFormatProvider provider) { throw new NotSupportedException(); }
  }

  public class CoordinateFactory : ICoordinateFactory<Coordinate>
  {
    public Coordinate Create(double x, double y)
    {
      return new Coordinate(x, y);
    }
  }

  public class CoordinateSequenceFactory : ICoordinateSequenceFactory<Coordinate>
  {
    public CoordinateSequenceFactory(CoordinateFactory coordinateFactory)
    {
      CoordinateFactory = coordinateFactory;
    }

    public ICoordinateFactory<Coordinate> CoordinateFactory { get; }

    public ICoordinateSequence<Coordinate> Create(IEnumerable<Coordinate> coordinates)
    {
      return new CoordinateSequence<Coordinate>(CoordinateFactory, CoordinateSequence<Coordinate>.ToNts(coordinates));
    }
  }
}
