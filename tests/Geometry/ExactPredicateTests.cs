/*
 * Checks the exact geometric predicates of the library's rational and long-integer point types. It
 * covers the sign of the orientation test, the four point-in-polygon codes, and how LineIntersect2
 * classifies pairs of segments. Orientation is looked up by reflection for each point type, while
 * the point-in-polygon and intersection calls are made directly. One test sets a double
 * computation that rounds to zero beside the rational one that keeps the sign.
 */
using System;
using System.Collections.Generic;
using Microsoft.FSharp.Math;
using BelleRex.Geometry.Operation.Boolean;
using Xunit;
using L = BelleRex.Geometry.Math.LongInt;
using R = BelleRex.Geometry.Math.Rational;

namespace Tests.Geometry
{
  public class ExactPredicateTests
  {
    // Predicates is internal to the library; its Orientation is reached by reflection.
    static int Orientation<TPoint> (TPoint p1, TPoint p2, TPoint p3)
    {
      // The Predicates type is sought in the point type's own assembly and namespace, so R.Point2
      // and L.Point2 each reach their own class.
      Type predicates = typeof (TPoint).Assembly.GetType (typeof (TPoint).Namespace + ".Predicates");
      // Asking for three parameters of TPoint picks the matching static overload, hence the null
      // target passed to Invoke.
      var orientation = predicates.GetMethod ("Orientation", new[] { typeof (TPoint), typeof (TPoint), typeof (TPoint) });
      return (int)orientation.Invoke (null, new object[] { p1, p2, p3 });
    }

    static R.Point2 RP (int x, int y)
    {
      // Builds a rational point from integers, so every coordinate is exact.
      return new R.Point2 (BigNum.FromInt (x), BigNum.FromInt (y));
    }

    [Fact]
    public void RationalOrientationAndPointInPolygon ()
    {
      // Twice the signed area of (0,0),(2,2),(0,1) is 2*1 - 2*0 = 2, a left turn, so 1. With (1,0)
      // it is -2, and (1,1) lies on the line, giving 0.
      Assert.Equal (1, Orientation (RP (0, 0), RP (2, 2), RP (0, 1)));
      Assert.Equal (-1, Orientation (RP (0, 0), RP (2, 2), RP (1, 0)));
      Assert.Equal (0, Orientation (RP (0, 0), RP (2, 2), RP (1, 1)));

      var triangle = new List<R.Point2> { RP (0, 0), RP (1, 0), RP (0, 1) };
      // One third is held exactly, so (1/3, 1/3) is strictly inside and (1/3, 2/3) lies exactly on
      // the hypotenuse x + y = 1.
      BigNum third = BigNum.One / BigNum.FromInt (3);
      Assert.Equal (R.PointInsidePolygon.Codes.Inside,
        R.PointInsidePolygon.IsPointInsidePolygon (triangle, new R.Point2 (third, third)));
      Assert.Equal (R.PointInsidePolygon.Codes.Outside,
        R.PointInsidePolygon.IsPointInsidePolygon (triangle, new R.Point2 (BigNum.One, BigNum.One)));
      Assert.Equal (R.PointInsidePolygon.Codes.Edge,
        R.PointInsidePolygon.IsPointInsidePolygon (triangle, new R.Point2 (third, BigNum.One - third)));
      Assert.Equal (R.PointInsidePolygon.Codes.Vertex,
        R.PointInsidePolygon.IsPointInsidePolygon (triangle, RP (1, 0)));
    }

    [Fact]
    public void LongIntOrientationAndPointInPolygon ()
    {
      Assert.Equal (1, Orientation (new L.Point2 (0, 0), new L.Point2 (2, 2), new L.Point2 (0, 1)));
      Assert.Equal (-1, Orientation (new L.Point2 (0, 0), new L.Point2 (2, 2), new L.Point2 (1, 0)));
      Assert.Equal (0, Orientation (new L.Point2 (0, 0), new L.Point2 (2, 2), new L.Point2 (1, 1)));

      var square = new List<L.Point2> { new L.Point2 (0, 0), new L.Point2 (2, 0), new L.Point2 (2, 2), new L.Point2 (0, 2) };
      Assert.Equal (L.PointInsidePolygon.Codes.Inside, L.PointInsidePolygon.IsPointInsidePolygon (square, new L.Point2 (1, 1)));
      Assert.Equal (L.PointInsidePolygon.Codes.Outside, L.PointInsidePolygon.IsPointInsidePolygon (square, new L.Point2 (3, 1)));
      Assert.Equal (L.PointInsidePolygon.Codes.Edge, L.PointInsidePolygon.IsPointInsidePolygon (square, new L.Point2 (1, 0)));
      Assert.Equal (L.PointInsidePolygon.Codes.Vertex, L.PointInsidePolygon.IsPointInsidePolygon (square, new L.Point2 (2, 2)));
    }

    [Fact]
    public void RationalOrientationStaysExactWhereDoublesRound ()
    {
      // Twice the signed area is (n+1)(n-1) - n*n = -1; in doubles both products round to 1e18.
      double n = 1e9;
      Assert.Equal (0.0, (n + 1) * (n - 1) - n * n);

      var origin = new R.Point2 (0.0, 0.0, 0);
      // All three coordinates are integers below 2^53, so the doubles hold them exactly and the
      // rational test sees the true -1, a right turn.
      Assert.Equal (-1, Orientation (origin, new R.Point2 (n + 1, n, 0), new R.Point2 (n, n - 1, 0)));
    }
    [Fact]
    public void LineIntersect2ClassifiesSegmentsExactly ()
    {
      var crossing = new LineIntersect2 (new R.Line2 (RP (0, 0), RP (3, 3)), new R.Line2 (RP (0, 2), RP (2, 0)));
      Assert.Equal (LineIntersect2.Codes.Transversal, crossing.Intersect (false));
      // The lines y = x and y = 2 - x meet at (1,1), inside both segments.
      Assert.True (crossing.IntersectPoint.Value == RP (1, 1));

      var overlap = new LineIntersect2 (new R.Line2 (RP (0, 0), RP (4, 0)), new R.Line2 (RP (1, 0), RP (2, 0)));
      Assert.Equal (LineIntersect2.Codes.Coincidental, overlap.Intersect (false));
      // The shared part of two collinear overlapping segments is kept as a line, here the whole
      // shorter segment.
      Assert.True (overlap.IntersectLine.P0 == RP (1, 0) && overlap.IntersectLine.P1 == RP (2, 0));

      var apart = new LineIntersect2 (new R.Line2 (RP (0, 0), RP (1, 1)), new R.Line2 (RP (3, 0), RP (2, 1)));
      // The lines y = x and y = 3 - x meet at (1.5, 1.5), past the end of both segments, so
      // segments rather than infinite lines are tested.
      Assert.Equal (LineIntersect2.Codes.None, apart.Intersect (false));
    }
  }
}
