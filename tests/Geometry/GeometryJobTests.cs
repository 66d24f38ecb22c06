using System;
using System.Collections.Generic;
using System.Linq;
using BelleRex.Geometry;
using BelleRex.Geometry.Curve;
using BelleRex.Geometry.Math;
using BelleRex.Geometry.Operation.Distance;
using BelleRex.Geometry.Operation.Extend;
using BelleRex.Geometry.Surface;
using Xunit;

namespace Tests.Geometry
{
  public class GeometryJobTests
  {
    static Point3d P (double x, double y, double z = 0) => new Point3d (x, y, z);

    static void Near (double expected, double actual, double eps = 1e-6) => Assert.InRange (actual, expected - eps, expected + eps);

    static void Near (Point3d expected, Point3d actual, double eps = 1e-6)
    {
      Near (expected.X, actual.X, eps);
      Near (expected.Y, actual.Y, eps);
      Near (expected.Z, actual.Z, eps);
    }

    static List<Point3d> Square (double size) => new List<Point3d> { P (0, 0), P (size, 0), P (size, size), P (0, size) };

    [Fact]
    public void J03_OrientationAndPointInPolygon ()
    {
      Assert.Equal (1, Predicates.Orientation (P (0, 0), P (1, 0), P (0, 1)));
      Assert.Equal (-1, Predicates.Orientation (P (0, 0), P (0, 1), P (1, 0)));
      Assert.Equal (0, Predicates.Orientation (P (0, 0), P (1, 1), P (2, 2)));
      var square = Square (1);
      Assert.Equal (PointInsidePolygon.Codes.Inside, PointInsidePolygon.IsPointInsidePolygon (square, P (0.5, 0.5)));
      Assert.Equal (PointInsidePolygon.Codes.Edge, PointInsidePolygon.IsPointInsidePolygon (square, P (1, 0.5)));
      Assert.Equal (PointInsidePolygon.Codes.Vertex, PointInsidePolygon.IsPointInsidePolygon (square, P (1, 1)));
      Assert.Equal (PointInsidePolygon.Codes.Outside, PointInsidePolygon.IsPointInsidePolygon (square, P (2, 0.5)));
    }

    [Fact]
    public void J04_TransformsMapPoints ()
    {
      Near (P (0, 1), Matrix3d.RotateZ (Angle.FromDegrees (90)) * P (1, 0));
      Near (P (1, 2, 3), Matrix3d.Translate (1, 2, 3) * Point3d.Origin);
      Near (P (0, 1), Matrix3d.MirrorOnXYPlane (P (0, 0), P (1, 1)) * P (1, 0));
      Matrix3d m = Matrix3d.Translate (1, 2, 3) * Matrix3d.RotateZ (Angle.FromDegrees (30));
      Point3d moved = m * P (4, 5, 6);
      Assert.True (m.Invert ());
      Near (P (4, 5, 6), m * moved);
    }

    [Fact]
    public void J05_CircleThroughThreePointsAndPolygonArea ()
    {
      Point3d centre;
      double radius;
      Assert.True (Trigonometry.Create3PointCircleXY (P (0, 0), P (2, 0), P (0, 2), out centre, out radius));
      Near (P (1, 1), centre);
      Near (System.Math.Sqrt (2), radius);
      Assert.False (Trigonometry.Create3PointCircleXY (P (0, 0), P (1, 1), P (2, 2), out centre, out radius));
      Near (1, Trigonometry.SignedPolygonArea (Square (1)));
      Near (-1, Trigonometry.SignedPolygonArea (Enumerable.Reverse (Square (1))));
    }

    [Fact]
    public void J06_BoundingBoxesAndSpheres ()
    {
      var box = new BoundingBox3d (new[] { P (0, 0, 0), P (2, 1, 3) });
      Near (2, box.SizeX);
      Near (1, box.SizeY);
      Near (3, box.SizeZ);
      Near (P (1, 0.5, 1.5), box.CenterPoint);
      Assert.True (box.IsPointInside (P (1, 1, 1)));
      Assert.False (box.IsPointInside (P (3, 1, 1)));

      var sphere = new BoundingSphere (P (0, 0), 1);
      sphere.Merge (new BoundingSphere (P (4, 0), 1));
      Near (P (2, 0), sphere.CenterPoint);
      Near (3, sphere.Radius);
    }

    [Fact]
    public void J08_PolyLineAndArcEvaluate ()
    {
      var poly = new PolyCurve2d (new[] { P (0, 0), P (10, 0), P (10, 10) });
      Near (0, poly.ParameterRange.Start);
      Near (2, poly.ParameterRange.End);
      Near (20, poly.Length ());
      Near (P (10, 5), poly.Position (1.5));
      Near (1.5, poly.Parameter (P (10, 5)));

      var arc = new Arc2d (P (1, 0), P (-1, 0), P (0, 0), false);
      Near (System.Math.PI, arc.Length ());
      Near (P (0, 1), arc.Position (0.5));

      var line = new Line2d (P (0, 0), P (10, 0));
      Assert.Equal (CurveSide.Left, line.PointOnSide (P (5, 1)));
      Assert.Equal (CurveSide.Right, line.PointOnSide (P (5, -1)));
      Assert.Equal (CurveSide.On, line.PointOnSide (P (5, 0)));
      Assert.Equal (CurveSide.OnInvalidRange, line.PointOnSide (P (15, 0)));
    }

    [Fact]
    public void J09_RationalBezierAndHelix ()
    {
      var bezier = new BezierCurve3d ();
      bezier.AddControlPoint (P (0, 0));
      bezier.AddControlPoint (P (2, 0));
      bezier.AddControlPoint (P (1, 1));
      Near (P (1, 0.5), bezier.Position (0.5));
      Near (P (2, 0), bezier.GetEndPoint ());
      Vector3d tangent = bezier.Tangent (0.5);
      Near (1, tangent.X);
      Near (0, tangent.Y);
      Near (0.5, bezier.Parameter (bezier.Position (0.5)), 0.01);
      Assert.Equal (CurveSide.On, bezier.PointOnSide (P (1, 0.5)));
      Near (0.5, bezier.Distance (P (1, 1)), 0.01);

      var helix = PolyCurveFactory.CreateHelicalCurve (1, 2, 1, 8, false, Matrix3d.Identity ());
      Assert.Equal (16, helix.GetSegmentCount ());
      Near (P (1, 0, 0), helix.GetStartPoint ());
      Near (P (1, 0, 2), helix.GetEndPoint ());
    }

    [Fact]
    public void J10_FilletAndTangentLine ()
    {
      Arc2d fillet = ArcFactory.CreateFillet (P (0, 10), P (0, 0), P (10, 0), 2);
      Near (P (0, 2), fillet.GetStartPoint ());
      Near (P (2, 0), fillet.GetEndPoint ());
      Near (P (2, 2), fillet.CenterPoint);

      Line2d tangent = LineFactory.CreateLine (P (0, 0), 1, P (10, 0), 1);
      Near (P (0, 1), tangent.GetStartPoint ());
      Near (P (10, 1), tangent.GetEndPoint ());
    }
  }
}
