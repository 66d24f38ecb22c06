/*
 * Checks the BelleRex.Geometry library against small cases whose results can be worked out by
 * hand. The cases cover orientation and point-in-polygon predicates; matrices; lines, arcs, poly
 * curves and Bézier curves with trimming, splitting and extension; projection, intersection and
 * distance; offsets and polygon booleans on rational points; hulls, simplification, triangulation
 * and meshes; surfaces, sweeps and spatial search; GDI drawing, the straight skeleton and a DCEL
 * triangulator. Each check builds its own objects through P, Square, Rect and UnitSquareMesh,
 * which return new instances on every call, so no state passes between checks. Numbers are
 * compared with Near, an absolute tolerance applied per coordinate.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using BelleRex.Geometry;
using BelleRex.Geometry.Curve;
using BelleRex.Geometry.Draw;
using BelleRex.Geometry.Math;
using BelleRex.Geometry.Operation;
using BelleRex.Geometry.Operation.Boolean;
using BelleRex.Geometry.Operation.ConvexHull;
using BelleRex.Geometry.Operation.Distance;
using BelleRex.Geometry.Operation.Extend;
using BelleRex.Geometry.Operation.Search;
using BelleRex.Geometry.Operation.Search.Quadtree;
using BelleRex.Geometry.Operation.Simplify;
using BelleRex.Geometry.Operation.Tessellation;
using BelleRex.Geometry.Surface;
using Xunit;
using R = BelleRex.Geometry.Math.Rational;

namespace Tests.Geometry
{
  public class GeometryJobTests
  {
    /// <summary>
    /// Z defaults to 0, so the plane cases all sit in XY.
    /// </summary>
    static Point3d P (double x, double y, double z = 0) => new Point3d (x, y, z);

    /// <summary>
    /// Passes when actual lies in [expected − eps, expected + eps]. The tolerance is absolute, so
    /// large values need a larger eps.
    /// </summary>
    static void Near (double expected, double actual, double eps = 1e-6) => Assert.InRange (actual, expected - eps, expected + eps);

    /// <summary>
    /// Each coordinate is checked on its own, so the allowed region is a box of half-width eps, not
    /// a ball.
    /// </summary>
    static void Near (Point3d expected, Point3d actual, double eps = 1e-6)
    {
      Near (expected.X, actual.X, eps);
      Near (expected.Y, actual.Y, eps);
      Near (expected.Z, actual.Z, eps);
    }

    /// <summary>
    /// Counter-clockwise corners (0,0), (s,0), (s,s), (0,s), left open: the first point is not
    /// repeated, unlike in Rect. As an open poly curve it has three segments and parameters 0 to 3.
    /// </summary>
    static List<Point3d> Square (double size) => new List<Point3d> { P (0, 0), P (size, 0), P (size, size), P (0, size) };

    [Fact]
    public void J03_OrientationAndPointInPolygon ()
    {
      // +1 for a left turn, -1 for a right turn, 0 for three collinear points.
      Assert.Equal (1, Predicates.Orientation (P (0, 0), P (1, 0), P (0, 1)));
      Assert.Equal (-1, Predicates.Orientation (P (0, 0), P (0, 1), P (1, 0)));
      Assert.Equal (0, Predicates.Orientation (P (0, 0), P (1, 1), P (2, 2)));
      var square = Square (1);
      Assert.Equal (PointInsidePolygon.Codes.Inside, PointInsidePolygon.IsPointInsidePolygon (square, P (0.5, 0.5)));
      Assert.Equal (PointInsidePolygon.Codes.Edge, PointInsidePolygon.IsPointInsidePolygon (square, P (1, 0.5)));
      Assert.Equal (PointInsidePolygon.Codes.Vertex, PointInsidePolygon.IsPointInsidePolygon (square, P (1, 1)));
      // A corner raised to z 5 still counts as Vertex, so the classification looks at X and Y
      // only.
      Assert.Equal (PointInsidePolygon.Codes.Vertex, PointInsidePolygon.IsPointInsidePolygon (square, P (0, 0, 5)));
      Assert.Equal (PointInsidePolygon.Codes.Outside, PointInsidePolygon.IsPointInsidePolygon (square, P (2, 0.5)));
      // The unit in the last place of 0 and of −Epsilon is the smallest subnormal, so the sign of
      // the argument does not matter.
      Assert.Equal (double.Epsilon, BelleRex.Geometry.Math.UnitInLastPlace.GetULP (0.0));
      Assert.Equal (double.Epsilon, BelleRex.Geometry.Math.UnitInLastPlace.GetULP (-double.Epsilon));
    }

    [Fact]
    public void J04_TransformsMapPoints ()
    {
      // A 90° turn about Z maps (1,0) to (0,1), that is, counter-clockwise.
      Near (P (0, 1), Matrix3d.RotateZ (Angle.FromDegrees (90)) * P (1, 0));
      Near (P (1, 2, 3), Matrix3d.Translate (1, 2, 3) * Point3d.Origin);
      // Mirroring on the vertical plane through (0,0) and (1,1) reflects across y = x, sending
      // (1,0) to (0,1).
      Near (P (0, 1), Matrix3d.MirrorOnXYPlane (P (0, 0), P (1, 1)) * P (1, 0));
      Matrix3d m = Matrix3d.Translate (1, 2, 3) * Matrix3d.RotateZ (Angle.FromDegrees (30));
      Point3d moved = m * P (4, 5, 6);
      // Invert replaces m by its inverse and reports success, so applying m to moved returns the
      // original (4,5,6).
      Assert.True (m.Invert ());
      Near (P (4, 5, 6), m * moved);

      // At gimbal lock (middle turn exactly 90 degrees) the factored angles must still rebuild the matrix.
      Func<double, Angle> D = Angle.FromDegrees;
      Angle x, y, z;
      // With a middle turn of exactly ±90° the angles are not unique, so only the rebuilt product
      // is compared on a point, never the angles.
      Matrix3d f = Matrix3d.RotateX (D (30)) * Matrix3d.RotateZ (D (90)) * Matrix3d.RotateY (D (25));
      f.FactorRotationAsXZY (out x, out y, out z);
      Near (f * P (1, 2, 3), Matrix3d.RotateX (x) * Matrix3d.RotateZ (z) * Matrix3d.RotateY (y) * P (1, 2, 3));
      f = Matrix3d.RotateY (D (30)) * Matrix3d.RotateX (D (90)) * Matrix3d.RotateZ (D (25));
      f.FactorRotationAsYXZ (out x, out y, out z);
      Near (f * P (1, 2, 3), Matrix3d.RotateY (y) * Matrix3d.RotateX (x) * Matrix3d.RotateZ (z) * P (1, 2, 3));
      f = Matrix3d.RotateZ (D (30)) * Matrix3d.RotateY (D (-90)) * Matrix3d.RotateX (D (25));
      f.FactorRotationAsZYX (out x, out y, out z);
      Near (f * P (1, 2, 3), Matrix3d.RotateZ (z) * Matrix3d.RotateY (y) * Matrix3d.RotateX (x) * P (1, 2, 3));

      // Squaring in place, with the matrix as both operands.
      Matrix3d sq = Matrix3d.RotateZ (D (90)) * Matrix3d.Translate (1, 2, 3);
      // The expected point is taken first by applying sq twice; Multiply then writes the product
      // into the matrix that is also both of its operands.
      Point3d squared = sq * (sq * P (5, 1));
      sq.Multiply (sq, sq);
      Near (squared, sq * P (5, 1));
      sq = Matrix3d.RotateZ (D (90)) * Matrix3d.Translate (1, 2, 3);
      sq.PostMultiply (sq);
      Near (squared, sq * P (5, 1));
      // Same in-place squaring for the 2D matrix type.
      Matrix2d sq2 = Matrix2d.Rotate (D (90)) * Matrix2d.Translate (1, 2);
      Point2d squared2 = sq2 * (sq2 * new Point2d (5, 1));
      sq2.Multiply (sq2, sq2);
      Near (squared2.X, (sq2 * new Point2d (5, 1)).X);
      Near (squared2.Y, (sq2 * new Point2d (5, 1)).Y);
    }

    [Fact]
    public void J05_CircleThroughThreePointsAndPolygonArea ()
    {
      Point3d centre;
      double radius;
      // The circle through (0,0), (2,0) and (0,2) has centre (1,1) and radius √2. Three collinear
      // points give false.
      Assert.True (Trigonometry.Create3PointCircleXY (P (0, 0), P (2, 0), P (0, 2), out centre, out radius));
      Near (P (1, 1), centre);
      Near (System.Math.Sqrt (2), radius);
      Assert.False (Trigonometry.Create3PointCircleXY (P (0, 0), P (1, 1), P (2, 2), out centre, out radius));
      Near (1, Trigonometry.SignedPolygonArea (Square (1)));
      // Enumerable.Reverse is named because List.Reverse works in place and returns nothing. The
      // clockwise order gives area −1.
      Near (-1, Trigonometry.SignedPolygonArea (Enumerable.Reverse (Square (1))));
    }

    [Fact]
    public void J06_BoundingBoxesAndSpheres ()
    {
      // The box of the two corners has sizes 2, 1 and 3, and its centre is their midpoint.
      var box = new BoundingBox3d (new[] { P (0, 0, 0), P (2, 1, 3) });
      Near (2, box.SizeX);
      Near (1, box.SizeY);
      Near (3, box.SizeZ);
      Near (P (1, 0.5, 1.5), box.CenterPoint);
      Assert.True (box.IsPointInside (P (1, 1, 1)));
      Assert.False (box.IsPointInside (P (3, 1, 1)));

      // The unit spheres at x 0 and 4 span −1 to 5, so the merged sphere has centre 2 and radius
      // 3.
      var sphere = new BoundingSphere (P (0, 0), 1);
      sphere.Merge (new BoundingSphere (P (4, 0), 1));
      Near (P (2, 0), sphere.CenterPoint);
      Near (3, sphere.Radius);

      // At 3e15 the rational corners are compared with == exactly, with no tolerance.
      var exact = new R.BoundingBox2 (new[] { new R.Point2 (3e15, 3e15, 0), new R.Point2 (4e15, 5e15, 0) });
      Assert.True (exact.LowerLeftCorner == new R.Point2 (3e15, 3e15, 0));
      Assert.True (exact.UpperRightCorner == new R.Point2 (4e15, 5e15, 0));
    }

    [Fact]
    public void J08_PolyLineAndArcEvaluate ()
    {
      // Each segment takes one unit of parameter: two segments give 0 to 2, and 1.5 is halfway up
      // (10,0)–(10,10), that is (10,5).
      var poly = new PolyCurve2d (new[] { P (0, 0), P (10, 0), P (10, 10) });
      Near (0, poly.ParameterRange.Start);
      Near (2, poly.ParameterRange.End);
      Near (20, poly.Length ());
      Near (P (10, 5), poly.Position (1.5));
      Near (1.5, poly.Parameter (P (10, 5)));

      // Counter-clockwise from (1,0) to (−1,0) about the origin is the upper half circle: length
      // π, parameter 0.5 at (0,1), and length π/2 up to there.
      var arc = new Arc2d (P (1, 0), P (-1, 0), P (0, 0), false);
      Near (System.Math.PI, arc.Length ());
      Near (P (0, 1), arc.Position (0.5));
      Near (System.Math.PI / 2, arc.Length (0, 0.5));
      Point3d diagonal = P (System.Math.Sqrt (0.5), System.Math.Sqrt (0.5));
      // Clockwise from (0,1), a distance of π/4 on the unit circle reaches the 45° point.
      Near (diagonal, new Arc2d (P (0, 1), P (1, 0), P (0, 0), true).MoveByDistance (0, System.Math.PI / 4));
      var bulged = new PolyCurve2d (P (0, 0));
      // A bulge of 1 from (0,0) to (2,0) gives a half circle of radius 1. Halfway along it, after
      // π/2, lies its top (1,1).
      bulged.AddControlPointLast (P (2, 0), 1.0);
      Near (P (1, 1), bulged.MoveByDistance (0, System.Math.PI / 2));
      var placed = new PolyCurve2d (P (0, 0));
      // The added line is moved to start at the curve's end, becoming (0,0)–(10,0), so the
      // vertical at x 5 cuts it at (5,0).
      placed.AddSegmentLast (new Line2d (P (-20, -20), P (-10, -20)));
      Near (P (5, 0), placed.Intersect (new Line2d (P (5, -1), P (5, 1))).IntersectPoints.Single ().Point);
      var placed3d = new PolyCurve3d (P (0, 0));
      // AddSegmentFirst moves the line to end at the curve's start, (−10,0)–(0,0), so the box runs
      // from x −10 to 0.
      placed3d.AddSegmentFirst (new Line3d (P (-20, -20), P (-10, -20)));
      Near (P (-10, 0), placed3d.BoundingBox.LowerLeftCorner);
      Near (P (0, 0), placed3d.BoundingBox.UpperRightCorner);
      var arcFirst = new PolyCurve2d (new[] { P (0, 0), P (10, 0) });
      arcFirst.AddControlPointFirst (P (0, 0, 5), 1);
      // The new first point differs from (0,0) only in z. A parameter of 0.5 for (5,0) means the
      // line is still the only segment.
      Near (0.5, arcFirst.Parameter (P (5, 0)));

      var line = new Line2d (P (0, 0), P (10, 0));
      Assert.Equal (CurveSide.Left, line.PointOnSide (P (5, 1)));
      Assert.Equal (CurveSide.Right, line.PointOnSide (P (5, -1)));
      Assert.Equal (CurveSide.On, line.PointOnSide (P (5, 0)));
      // A point on the line's extension past its end is OnInvalidRange, not On.
      Assert.Equal (CurveSide.OnInvalidRange, line.PointOnSide (P (15, 0)));

      double h = System.Math.Sqrt (0.5);
      // From (0,1), a sweep of 90° counter-clockwise ends at (−1,0); (−h,h) at 135° is π/4 along.
      var quarter = new Arc2d (P (0, 1), Angle.Degrees90, P (0, 0), false);
      Near (0, quarter.Parameter (quarter.GetStartPoint ()));
      Near (System.Math.PI / 4, quarter.Length (quarter.GetStartPoint (), P (-h, h)));

      var rising = new Arc2d (P (1, 0), P (-1, 0, 10), P (0, 0), false);
      // The parameter stays that of the untrimmed arc, and z climbs linearly from 0 to 10, so
      // parameter 0.5 gives z 5.
      rising.Trim (new ParameterRange (0.5, 1));
      Near (5, rising.Position (0.5).Z);

      var circle = new Arc2d (P (0, 0), 1);
      circle.Trim (new ParameterRange (0, 0.5));
      Assert.False (circle.IsClosed ());
      // Once trimmed to a half, the circle is open, and IsPointInside reports false even for a
      // point at its centre side.
      Assert.False (circle.IsPointInside (P (0, 0.5), out bool onBorder));

      var firstHalf = new Arc2d (P (1, 0), P (-1, 0), P (0, 0), false);
      // The upper half trimmed to 0..0.5 is the first quadrant. The nearest point to (−2,0.01) is
      // the end (0,1), at √(4 + 0.9801) ≈ 2.2316. (−1,0) is on the circle but outside the range.
      firstHalf.Trim (new ParameterRange (0, 0.5));
      Assert.False (firstHalf.IsPointInArcSector (P (-h, h)));
      Near (2.2316, firstHalf.Distance (P (-2, 0.01)), 1e-4);
      Assert.Equal (CurveSide.OnInvalidRange, firstHalf.PointOnSide (P (-1, 0)));

      var moved = new Arc2d (P (1, 0), P (0, 1), P (0, 0), false);
      // Setting P2 moves the end of the quarter to (−1,0) and widens the bounding box.
      moved.P2 = P (-1, 0);
      Near (P (-1, 0), moved.GetEndPoint ());
      var startMoved = new Arc2d (P (1, 0), P (0, 1), P (0, 0), false);
      // Setting P1 to (0,−1) keeps the end at (0,1), so the arc becomes the right half circle of
      // length π.
      startMoved.P1 = P (0, -1);
      Near (P (0, 1), startMoved.GetEndPoint ());
      Near (System.Math.PI, startMoved.Length ());
      Near (P (0, -1), startMoved.BoundingBox.LowerLeftCorner);
      Near (P (-1, 0), moved.BoundingBox.LowerLeftCorner);
      var widened = new Arc2d (P (1, 0), P (0, 1), P (0, 0), false);
      // Radius 3 puts the end at (0,3) and the box corner at (3,3). A sweep of 180° then ends at
      // (−3,0).
      widened.Radius = 3;
      Near (P (3, 3), widened.BoundingBox.UpperRightCorner);
      widened.SweepAngle = Angle.Degrees180;
      Near (P (-3, 0), widened.BoundingBox.LowerLeftCorner);
      var movedLine = new Line2d (P (0, 0), P (1, 0));
      movedLine.P2 = P (5, 5);
      Near (P (5, 5), movedLine.BoundingBox.UpperRightCorner);
      var resweptHalf = new Arc2d (P (1, 0), P (-1, 0), P (0, 0), false);
      resweptHalf.Trim (new ParameterRange (0, 0.5));
      // After the trim, setting the sweep to 90° puts P2 at (0,1), 90° on from the start (1,0).
      resweptHalf.SweepAngle = Angle.Degrees90;
      Near (P (0, 1), resweptHalf.P2);

      var swapped = new Arc2d (P (2, 0), P (0, 2), P (0, 0), false);
      // The matrix swaps X and Y. The image of the start (2,0) is (0,2) and stays the start, while
      // the 45° midpoint maps to itself.
      swapped.Transform (new Matrix3d (0, 1, 0, 0, 1, 0, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1));
      Near (P (0, 2), swapped.GetStartPoint ());
      Near (P (2, 0), swapped.GetEndPoint ());
      Near (P (System.Math.Sqrt (2), System.Math.Sqrt (2)), swapped.Position (0.5));

      var extended = new Line2d (P (0, 0), P (10, 0));
      extended.Trim (new ParameterRange (0.2, 0.8));
      // Extended at its start, the line trimmed to 0.2..0.8 accepts 0.1, which lies before the
      // trimmed start.
      extended.LineExtend = CurveExend.CurveExtendStart;
      Assert.True (extended.InRangeExtended (0.1));
      var reversed = new Line2d (P (0, 0), P (10, 0));
      reversed.LineExtend = CurveExend.CurveExtendStart;
      // After Reverse the extension stays on the (0,0) side, which is now the end: (−5,0) is On
      // and (15,0) is out of range.
      reversed.Reverse ();
      Assert.Equal (CurveSide.On, reversed.PointOnSide (P (-5, 0)));
      Assert.Equal (CurveSide.OnInvalidRange, reversed.PointOnSide (P (15, 0)));
    }

    [Fact]
    public void J09_RationalBezierAndHelix ()
    {
      var bezier = new BezierCurve3d ();
      // Points are taken as start, end, then control: with start (0,0), control (1,1) and end
      // (2,0), B(0.5) = 0.25·(0,0) + 0.5·(1,1) + 0.25·(2,0) = (1,0.5).
      bezier.AddControlPoint (P (0, 0));
      bezier.AddControlPoint (P (2, 0));
      bezier.AddControlPoint (P (1, 1));
      Near (P (1, 0.5), bezier.Position (0.5));
      Near (P (2, 0), bezier.GetEndPoint ());
      // The derivative at 0.5 is end − start, (2,0). X 1 shows the tangent comes back as a unit
      // vector.
      Vector3d tangent = bezier.Tangent (0.5);
      Near (1, tangent.X);
      Near (0, tangent.Y);
      Near (0.5, bezier.Parameter (bezier.Position (0.5)), 0.01);
      Assert.Equal (CurveSide.On, bezier.PointOnSide (P (1, 0.5)));
      // The nearest point to (1,1) is (1,0.5), 0.5 away.
      Near (0.5, bezier.Distance (P (1, 1)), 0.01);
      bezier.Transform (Matrix3d.Scale (2));
      // After scaling by 2 the curve peaks at y 1, yet the corner is (4,2), the height of the
      // scaled control point (2,2).
      Near (P (4, 2), bezier.BoundingBox.UpperRightCorner);

      var helix = PolyCurveFactory.CreateHelicalCurve (1, 2, 1, 8, false, Matrix3d.Identity ());
      // These arguments give 16 segments from (1,0,0) to (1,0,2).
      Assert.Equal (16, helix.GetSegmentCount ());
      Near (P (1, 0, 0), helix.GetStartPoint ());
      Near (P (1, 0, 2), helix.GetEndPoint ());
      var leftHelix = PolyCurveFactory.CreateHelicalCurve (-1, 8, 8, 8, false, Matrix3d.Identity ());
      Near (P (1, 0, 0), leftHelix.GetStartPoint ());
      Near (10.074, leftHelix.Length (), 1e-3);

      // The control point at the midpoint makes B(t) = 2t(1−t)·5 + t²·10 = 10t, so length grows
      // linearly: 10 in all, 5 up to t 0.5.
      Func<BezierCurve3d> straight = () => {
        var b = new BezierCurve3d ();
        b.AddControlPoint (P (0, 0));
        b.AddControlPoint (P (10, 0));
        b.AddControlPoint (P (5, 0));
        return b;
      };
      var seeded = new PolyCurve3d (straight ());
      Assert.Equal (1, seeded.GetSegmentCount ());
      Near (10, seeded.Length ());
      var front = new PolyCurve3d (P (0, 0));
      front.AddSegmentFirst (straight ());
      Near (10, front.Length ());
      var halved = straight ();
      Near (10, halved.Length ());
      Near (5, halved.Length (0, 0.5));
      var quarterTrim = straight ();
      quarterTrim.Trim (new ParameterRange (0, 0.25));
      // A copy keeps the trim, so its range still ends at 0.25.
      Near (0.25, quarterTrim.Copy ().ParameterRange.End);
      var flattened = (BezierCurve3d) quarterTrim.Copy ();
      // Once the trim history is removed, the trimmed piece is the whole curve and ends at B(0.25)
      // = (2.5,0).
      flattened.RemoveTrimHistory ();
      Near (P (2.5, 0), flattened.GetEndPoint ());
      quarterTrim.Reverse ();
      Near (P (2.5, 0), quarterTrim.GetStartPoint ());
      Near (P (0, 0), quarterTrim.GetEndPoint ());
      var bent = new BezierCurve3d ();
      bent.AddControlPoint (P (0, 0));
      bent.AddControlPoint (P (3, 1));
      bent.AddControlPoint (P (1, 0));
      bent.AddControlPoint (P (2, 0));
      // All four control points have z 0, so the cubic is planar.
      Assert.True (bent.IsPlanar ());

      var quarterArc = new Arc3d (new Arc2d (P (1, 0), P (0, 1), P (0, 0), false));
      // A poly curve holding only the arc equals the arc.
      Assert.True (new PolyCurve3d (quarterArc).EqualsCurve (quarterArc));

      var clockwise = new Arc3d (new Arc2d (P (0, 1), P (1, 0), P (0, 0), true));
      Near (P (System.Math.Sqrt (0.5), System.Math.Sqrt (0.5)), clockwise.MoveByDistance (0, System.Math.PI / 4));
      // Clockwise from (0,1) to (1,0), the unit tangent starts along +X and ends along −Y.
      Near (P (1, 0), Point3d.Origin + clockwise.GetStartTangent ());
      Near (P (0, -1), Point3d.Origin + clockwise.GetEndTangent ());
      Near (0, clockwise.Parameter (clockwise.GetStartPoint ()));
      Assert.Equal (CurveSide.On, clockwise.PointOnSide (clockwise.GetStartPoint ()));

      double h = System.Math.Sqrt (0.5);
      var half = new Arc2d (P (1, 0), P (-1, 0), P (0, 0), false);
      half.Trim (new ParameterRange (0.5, 1));
      // The 3D arc takes only the trimmed part of the 2D arc, a quarter from (0,1) to (−1,0) of
      // length π/2.
      var fromTrimmed = new Arc3d (half);
      Near (P (-1, 0), fromTrimmed.GetEndPoint ());
      Near (System.Math.PI / 2, fromTrimmed.Length ());

      var trimmed = new Arc3d (new Arc2d (P (1, 0), P (-1, 0), P (0, 0), false));
      trimmed.Trim (new ParameterRange (0.5, 1));
      // Counter-clockwise at 135° the tangent is (−sin, cos) = (−h,−h). Parameters stay those of
      // the untrimmed half, so (0,1) is 0.5.
      Near (P (-h, -h), Point3d.Origin + trimmed.Tangent (0.75));
      Near (1, trimmed.Parameter (P (-1, 0)));
      Near (0.5, trimmed.Parameter (P (0, 1)));
      Assert.Equal (CurveSide.On, trimmed.PointOnSide (P (-h, h)));
      // Moving π/8 on from (0,1) reaches 112.5°, that is (−0.38268, 0.92388).
      Near (P (-0.38268, 0.92388), trimmed.MoveByDistance (0.5, System.Math.PI / 8), 1e-5);

      var movedLine = new Line3d (P (0, 0), P (1, 0));
      movedLine.P1 = P (-5, -5, -5);
      Near (P (-5, -5, -5), movedLine.BoundingBox.LowerLeftCorner);

      // The same axis, angles, centre and radius but opposite normals make two different arcs.
      var up = new Arc3d (Vector3d.Xaxis, Vector3d.Zaxis, Angle.Degrees0, Angle.Degrees90, P (0, 0), 1, false);
      var down = new Arc3d (Vector3d.Xaxis, -Vector3d.Zaxis, Angle.Degrees0, Angle.Degrees90, P (0, 0), 1, false);
      Assert.False (up.EqualsCurve (down));

      var extended = new Line3d (P (0, 0), P (10, 0));
      extended.Trim (new ParameterRange (0.2, 0.8));
      extended.LineExtend = CurveExend.CurveExtendStart;
      // The same extension rules as the 2D line.
      Assert.True (extended.InRangeExtended (0.1));
      var reversed = new Line3d (P (0, 0), P (10, 0));
      reversed.LineExtend = CurveExend.CurveExtendStart;
      reversed.Reverse ();
      Assert.Equal (CurveSide.On, reversed.PointOnSide (P (-5, 0)));
      Assert.Equal (CurveSide.OnInvalidRange, reversed.PointOnSide (P (15, 0)));
    }

    [Fact]
    public void J10_FilletAndTangentLine ()
    {
      // A radius-2 fillet in the corner at the origin touches the legs at (0,2) and (2,0), with
      // its centre at (2,2).
      Arc2d fillet = ArcFactory.CreateFillet (P (0, 10), P (0, 0), P (10, 0), 2);
      Near (P (0, 2), fillet.GetStartPoint ());
      Near (P (2, 0), fillet.GetEndPoint ());
      Near (P (2, 2), fillet.CenterPoint);

      // Going by the expected points, the result runs at distance 1 from both given points, from
      // (0,1) to (10,1).
      Line2d tangent = LineFactory.CreateLine (P (0, 0), 1, P (10, 0), 1);
      Near (P (0, 1), tangent.GetStartPoint ());
      Near (P (10, 1), tangent.GetEndPoint ());

      // Three points in the XZ plane on the unit circle about the origin.
      var upright = new Circle (P (1, 0, 0), P (0, 0, 1), P (-1, 0, 0));
      Near (P (0, 0, 0), upright.Center);
      Near (1, upright.Radius);
    }
    [Fact]
    public void J11_FitArcsAndLinesToPoints ()
    {
      var points = new List<Point3d> ();
      // Nineteen points on the upper half of a radius-100 circle, then ten points straight down
      // from (−100,−10) to (−100,−100).
      for (int i = 0; i <= 18; i++)
        points.Add (P (100 * System.Math.Cos (i * System.Math.PI / 18), 100 * System.Math.Sin (i * System.Math.PI / 18)));
      for (int i = 1; i <= 10; i++)
        points.Add (P (-100, -10 * i));

      List<Curve2d> segments = new ArcLineSegmentFactory ().IdentifySegments (points);
      Assert.IsType<Arc2d> (segments.First ());
      Assert.IsType<Line2d> (segments.Last ());
      // The first piece is an arc of radius about 100, and the last is a line ending where the
      // points end.
      Near (100, ((Arc2d) segments.First ()).Radius, 0.5);
      Near (P (-100, -100), segments.Last ().GetEndPoint ());

      var lineThenArc = new List<Point3d> ();
      for (int i = 0; i <= 4; i++)
        lineThenArc.Add (P (10 * i, 0));
      for (int i = 1; i <= 10; i++)
        lineThenArc.Add (P (40 + 100 * System.Math.Sin (i * 0.1), 100 - 100 * System.Math.Cos (i * 0.1)));
      // Five points along y 0, then a bend. The old method must start with a line, which ends at
      // (10,0).
      List<Curve2d> old = new ArcLineSegmentFactory ().IdentifySegmentsOld (lineThenArc);
      Assert.IsType<Line2d> (old.First ());
      Near (P (10, 0), old.First ().GetEndPoint ());
    }

    [Fact]
    public void J12_ProjectAndConvertCurvesTo2d ()
    {
      // Dropping z from (0,0,5)–(3,4,9) leaves the 3-4-5 triangle's hypotenuse: a line of length 5
      // ending at (3,4).
      Curve2d flat = Curve2dFactory.ProjectCurve3dOntoXY (new Line3d (P (0, 0, 5), P (3, 4, 9)), 1);
      Assert.IsType<Line2d> (flat);
      Near (5, flat.Length ());
      Near (P (3, 4), flat.GetEndPoint ());

      var poly = new PolyCurve2d (new[] { P (0, 0), P (10, 0), P (10, 10) });
      // Writing to a string and reading back keeps the vertices, so parameter 1 is again the
      // corner (10,0).
      Curve2d back = Curve2dFactory.FromString (Curve2dFactory.Curve2dToString (poly));
      Near (P (10, 0), back.Position (1));
      Near (P (10, 10), back.GetEndPoint ());

      var trimmed2d = new PolyCurve2d (Square (10));
      trimmed2d.Trim (new ParameterRange (0.5, 2.5));
      // The string lists the trimmed vertices as x,y separated by spaces: the cut points at
      // parameters 0.5 and 2.5 and the two corners between.
      Assert.Equal ("5,0 10,0 10,10 5,10", Curve2dFactory.Curve2dToString (trimmed2d));
      var trimmed3d = new PolyCurve3d (Square (10));
      trimmed3d.Trim (new ParameterRange (0.5, 1.5));
      // All three conversions keep the trim 0.5..1.5: from (5,0) to (10,5), length 5 + 5.
      foreach (Curve2d c in new[] { Curve2dFactory.Convert3dCurveTo2d (trimmed3d, 1), Curve2dFactory.ProjectCurve3dOntoXY (trimmed3d, 1), Curve2dFactory.ConvertCurveTo2d (trimmed3d) }) {
        Near (10, c.Length ());
        Near (P (5, 0), c.GetStartPoint ());
        Near (P (10, 5), c.GetEndPoint ());
      }
      var corner = new PolyCurve3d (new[] { P (0, 0), P (10, 0), P (10, 10) });
      corner.Trim (new ParameterRange (0, 1));
      // Trimmed to its first segment, the corner no longer reaches the line at y 5.
      Assert.Empty (corner.Intersect (new Line3d (P (5, 5), P (15, 5)), Vector3d.Zaxis).IntersectPoints);
    }

    [Fact]
    public void J13_SplitTrimAndSubCurve ()
    {
      var line = new Line2d (P (0, 0), P (10, 0));
      // Parameter 0.3 on a line of length 10 is (3,0), shared by both halves.
      SplitResult split = line.Split (0.3);
      Near (P (3, 0), split.Curve1.GetEndPoint ());
      Near (P (3, 0), split.Curve2.GetStartPoint ());
      Near (P (10, 0), split.Curve2.GetEndPoint ());

      // Trimmed to 0.2..0.5 the length is 3; UnTrim restores the full 10.
      line.Trim (new ParameterRange (0.2, 0.5));
      Near (3, line.Length ());
      line.UnTrim ();
      Near (10, line.Length ());
      line.TrimStart (0.5);
      Near (-0.2, line.Interpolate (0.2));
      line.UnTrim ();

      // The square bracket crosses the line at x 2 and x 8. The result runs 2 along, 1 up, 6
      // across, 1 down and 2 along, 12 in all, ending at (10,0).
      PolyCurve2d replaced = line.ReplaceWhereIntersect (new PolyCurve2d (new[] { P (8, -1), P (8, 1), P (2, 1), P (2, -1) }));
      Near (12, replaced.Length ());
      Near (P (10, 0), replaced.GetEndPoint ());

      var poly = new PolyCurve2d (new[] { P (0, 0), P (10, 0), P (10, 10) });
      // Half of each of the two segments: from (5,0) to (10,5), length 10.
      Curve sub = poly.ExtractSubCurve (0.5, 1.5);
      Near (10, sub.Length ());
      Near (P (5, 0), sub.GetStartPoint ());
      Near (P (10, 5), sub.GetEndPoint ());

      foreach (Curve path in new Curve[] { new PolyCurve2d (Square (10)), new PolyCurve3d (Square (10)) }) {
        // Trimmed to 1.5..3 the path runs from (10,5) to (0,10). Distance 2 from 1.5 reaches
        // (10,7); 8 turns the corner to (7,10); −3 from the end goes back to (3,10).
        path.Trim (new ParameterRange (1.5, 3));
        Near (P (10, 7), path.MoveByDistance (1.5, 2));
        Near (P (7, 10), path.MoveByDistance (1.5, 8));
        Near (P (3, 10), path.MoveByDistance (3, -3));
        // At this tolerance only the trimmed start, the corner and the end are sampled: parameters
        // 1.5, 2 and 3.
        Assert.Equal (new[] { 1.5, 2, 3 }, path.Approximate (100));
        List<Point3d> samples = path.PointApproximate (100);
        Near (P (10, 5), samples[0]);
        Near (P (0, 10), samples[2]);
        path.UnTrim ();
        path.Trim (new ParameterRange (0.5, 2.5));
        // Re-trimmed to start at (5,0), a distance of 3 lands at (8,0).
        Near (P (8, 0), path.MoveByDistance (0.5, 3));
      }

      Func<double, double, Curve[]> splitAtHalf = (start, end) => {
        var split2d = new PolyCurve2d (new[] { P (0, 0), P (10, 0), P (10, 10) });
        var split3d = new PolyCurve3d (new[] { P (0, 0), P (10, 0), P (10, 10) });
        split2d.Trim (new ParameterRange (start, end));
        split3d.Trim (new ParameterRange (start, end));
        // A split inside the trimmed range keeps the trim: 0.2..1.5 still starts at (2,0) with
        // length 8 + 5 = 13.
        split2d.InsertSplitAt (0.5);
        split3d.InsertSplitAt (0.5);
        return new Curve[] { split2d, split3d };
      };
      foreach (Curve c in splitAtHalf (0.2, 1.5)) {
        Near (P (2, 0), c.GetStartPoint ());
        Near (13, c.Length ());
      }
      foreach (Curve c in splitAtHalf (0, 0.8))
        Near (P (8, 0), c.GetEndPoint ());

      var toCorner2d = new PolyCurve2d (new[] { P (0, 0), P (10, 0), P (10, 10) });
      // A bulge of 1 adds a half circle from (10,10) to (0,10). Trimming to 0..2 leaves the two
      // straight segments, and going back 5 from (10,10) reaches (10,5).
      toCorner2d.AddControlPointLast (P (0, 10), 1.0);
      var toCorner3d = new PolyCurve3d (toCorner2d);
      toCorner2d.Trim (new ParameterRange (0, 2));
      toCorner3d.Trim (new ParameterRange (0, 2));
      Assert.Equal (2, toCorner2d.GetSegmentCount ());
      Assert.Equal (2, toCorner3d.GetSegmentCount ());
      Near (P (10, 5), toCorner2d.MoveByDistance (2, -5));
      Near (P (10, 5), toCorner3d.MoveByDistance (2, -5));

      var half = new Arc2d (P (1, 0), P (-1, 0), P (0, 0), false);
      half.Trim (new ParameterRange (0.5, 1));
      // Removing the trim history makes the trimmed quarter the whole arc, ending at (−1,0) with
      // length π/2.
      half.RemoveTrimHistory ();
      Near (P (-1, 0), half.GetEndPoint ());
      Near (System.Math.PI / 2, half.Length ());

      // On an arc rising from z 0 to 10, the split at 0.5 sits at (0,1,5) for both parts.
      SplitResult rising = new Arc2d (P (1, 0), P (-1, 0, 10), P (0, 0), false).Split (0.5);
      Near (P (0, 1, 5), rising.Curve1.GetEndPoint ());
      Near (P (0, 1, 5), rising.Curve2.GetStartPoint ());

      for (int i = 0; i < 24; i++)
      {
        // Full circles starting at 24 angles 15° apart must each keep length 2π after TrimCopy.
        var circle = new Arc2d (P (System.Math.Cos (i * System.Math.PI / 12), System.Math.Sin (i * System.Math.PI / 12)), Angle.Degrees360, P (0, 0), false);
        Near (2 * System.Math.PI, circle.TrimCopy ().Length ());
      }
    }

    [Fact]
    public void J14_ExtendLineAndArc ()
    {
      var line = new Line2d (P (0, 0), P (1, 0));
      // Extending returns a new curve of length 2 ending at (2,0); the given line keeps its end at
      // (1,0).
      Curve longer = ExtendCurve.ExtendEnd (line, 1, ExtendMethods.Tangent);
      Near (2, longer.Length ());
      Near (P (2, 0), longer.GetEndPoint ());
      Near (P (1, 0), line.GetEndPoint ());

      var arc = new Arc2d (P (1, 0), P (0, 1), P (0, 0), false);
      // Along its curvature the quarter continues on the unit circle, and a further π/2 reaches
      // (−1,0).
      Curve arcLonger = ExtendCurve.ExtendEnd (arc, System.Math.PI / 2, ExtendMethods.Curvature);
      Near (P (-1, 0), arcLonger.GetEndPoint ());

      var bezier = new BezierCurve3d ();
      bezier.AddControlPoint (P (0, 0));
      bezier.AddControlPoint (P (10, 0));
      bezier.AddControlPoint (P (5, 0));
      // The straight Bézier of length 10 gains 2 at its start.
      Near (12, ExtendCurve.ExtendStart (bezier, 2, ExtendMethods.Tangent).Length ());
      var bezierFirst = new PolyCurve3d (bezier);
      bezierFirst.AddSegmentLast (new Line3d (P (10, 0), P (20, 0)));
      // For a poly curve that starts with a Bézier, a curvature extension at the start returns
      // null.
      Assert.Null (ExtendCurve.ExtendStart (bezierFirst, 2, ExtendMethods.Curvature));
      foreach (Curve path in new Curve[] { new PolyCurve2d (Square (10)), new PolyCurve3d (Square (10)) }) {
        path.Trim (new ParameterRange (1.5, 3));
        // Trimmed to 1.5..3 the path starts at (10,5) and is 5 + 10 long. Extending the start by 2
        // goes back along that segment to (10,3), for 17 in all.
        Curve extended = ExtendCurve.ExtendStart (path, 2, ExtendMethods.Curvature);
        Near (P (10, 3), extended.GetStartPoint ());
        Near (17, extended.Length ());
      }

      var clockwise = new Arc3d (new Arc2d (P (0, 1), P (1, 0), P (0, 0), true));
      // The clockwise quarter starts at (0,1) heading +X, so going back 1 along the tangent
      // reaches (−1,1). The counter-clockwise quarter ends at (0,1) heading −X, reaching the same
      // point.
      Near (P (-1, 1), ExtendCurve.ExtendStart (clockwise, 1, ExtendMethods.Tangent).GetStartPoint ());
      var counter = new Arc3d (new Arc2d (P (1, 0), P (0, 1), P (0, 0), false));
      Near (P (-1, 1), ExtendCurve.ExtendEnd (counter, 1, ExtendMethods.Tangent).GetEndPoint ());
    }

    [Fact]
    public void J15_ProjectPointOnCurve ()
    {
      var line = new Line2d (P (0, 0), P (10, 0));
      // The foot of (5,3) is (5,0) at parameter 0.5, a normal projection. A point beyond the end
      // is sent to the end point instead.
      ProjectPoint inner = Projection.ProjectPointOnCurve (line, P (5, 3)).ProjectPoints.Single ();
      Near (P (5, 0), inner.Point);
      Near (0.5, inner.CurveParameter);
      Assert.Equal (ProjectionType.Normal, inner.ProjectionType);

      ProjectPoint end = Projection.ProjectPointOnCurve (line, P (12, 1)).ProjectPoints.Single ();
      Near (P (10, 0), end.Point);
      Assert.Equal (ProjectionType.EndPoint, end.ProjectionType);

      var half = new Line2d (P (0, 0), P (10, 0));
      half.Trim (new ParameterRange (0.5, 1));
      // The parameter is the untrimmed one, so (7.5,0) is 0.75 on both the 2D and the 3D line.
      // Splitting at a point splits at that foot.
      Near (0.75, Projection.ProjectPointOnCurve (half, P (7.5, 3)).ProjectPoints.Single ().CurveParameter);
      Near (P (7.5, 0), half.Split (P (7.5, 3)).Curve1.GetEndPoint ());
      var half3d = new Line3d (P (0, 0), P (10, 0));
      half3d.Trim (new ParameterRange (0.5, 1));
      Near (0.75, Projection.ProjectPointOnCurve (half3d, P (7.5, 3)).ProjectPoints.Single ().CurveParameter);

      double h = System.Math.Sqrt (0.5);
      var trimmed = new Arc3d (new Arc2d (P (1, 0), P (-1, 0), P (0, 0), false));
      trimmed.Trim (new ParameterRange (0.5, 1));
      // (−2,2) projects radially onto the circle at 135°, which is 0.75 of the untrimmed half.
      ProjectPoint onArc3d = trimmed.Project (P (-2, 2)).ProjectPoints.Single ();
      Near (P (-h, h), onArc3d.Point);
      Near (0.75, onArc3d.CurveParameter);

      var firstHalf = new Arc2d (P (1, 0), P (-1, 0), P (0, 0), false);
      firstHalf.Trim (new ParameterRange (0, 0.5));
      // Outside the first-quadrant sector, (−2,0.01) goes to the nearer end, (0,1), at 0.5.
      ProjectPoint onArc2d = firstHalf.Project (P (-2, 0.01)).ProjectPoints.Single ();
      Near (P (0, 1), onArc2d.Point);
      Near (0.5, onArc2d.CurveParameter);

      var bend = new PolyCurve3d (new Line3d (P (0, 0), P (10, 0)));
      // The half circle about (10,5) from (10,0) to (10,10) bulges out to (15,5). (16,5) projects
      // there, at the middle of the second segment, 1.5.
      bend.AddSegmentLast (new Arc3d (new Arc2d (P (10, 0), P (10, 10), P (10, 5), false)));
      ProjectPoint onBend = Projection.ProjectPointOnCurve (bend, P (16, 5)).ProjectPoints.Single ();
      Near (P (15, 5), onBend.Point);
      Near (1.5, onBend.CurveParameter);
    }

    [Fact]
    public void J16_IntersectLinesAndCircle ()
    {
      // Both diagonals of the 2 × 2 square cross at their midpoints, transversally.
      CurveCurveIntersectResult cross = Intersection2d.IntersectCurveCurve (new Line2d (P (0, 0), P (2, 2)), new Line2d (P (0, 2), P (2, 0)));
      IntersectPoint ip = cross.IntersectPoints.Single ();
      Near (P (1, 1), ip.Point);
      Near (0.5, ip.Curve1Parameter);
      Near (0.5, ip.Curve2Parameter);
      Assert.Equal (IntersectType.Transversal, ip.IntersectType);

      CurveCurveIntersectResult circle = Intersection2d.IntersectCurveCurve (new Line2d (P (-2, 0), P (2, 0)), new Arc2d (P (0, 0), 1));
      var xs = circle.IntersectPoints.Select (p => p.Point.X).OrderBy (x => x).ToList ();
      Assert.Equal (2, xs.Count);
      Near (-1, xs[0]);
      Near (1, xs[1]);

      // Parallel lines give an empty list.
      Assert.Empty (Intersection2d.IntersectCurveCurve (new Line2d (P (0, 0), P (1, 0)), new Line2d (P (0, 1), P (1, 1))).IntersectPoints);

      var line = new Line2d (P (-2, 0), P (2, 0));
      // The start parameter skips earlier hits: from 0 the line meets the circle at x −1 (0.25),
      // and from 0.5 at x 1 (0.75). Unit circles about 0 and 1 first meet at 60°, which is 1/6 of
      // the first circle.
      Near (0.25, Intersection2d.IntersectFirstCurveCurve (line, new Arc2d (P (0, 0), 1), 0).IntersectPoints.Single ().Curve1Parameter);
      Near (0.75, Intersection2d.IntersectFirstCurveCurve (line, new Arc2d (P (0, 0), 1), 0.5).IntersectPoints.Single ().Curve1Parameter);
      Near (1.0 / 6, Intersection2d.IntersectFirstCurveCurve (new Arc2d (P (0, 0), 1), new Arc2d (P (1, 0), 1), 0).IntersectPoints.Single ().Curve1Parameter);

      var corner = new PolyCurve2d (new[] { P (0, 0), P (10, 0), P (10, 10) });
      CurveCurveIntersectResult first = Intersection2d.IntersectFirstCurveCurve (corner, new Line2d (P (8, 5), P (18, 5)), 0);
      // The result refers to the very curve passed in, and the hit (10,5) is 1.5 on the corner and
      // 0.2 on the line from x 8 to 18.
      Assert.Same (corner, first.Curve1);
      Near (1.5, first.IntersectPoints.Single ().Curve1Parameter);
      Near (0.2, first.IntersectPoints.Single ().Curve2Parameter);
      Assert.Equal (IntersectType.Transversal, first.IntersectPoints.Single ().IntersectType);

      // The circle about (5,0) cuts the first segment at x 4 and 6; the first hit is (4,0), at
      // 0.4.
      IntersectPoint onCircle = Intersection2d.IntersectFirstCurveCurve (corner, new Arc2d (P (5, 0), 1), 0).IntersectPoints.Single ();
      Near (P (4, 0), onCircle.Point);
      Near (0.4, onCircle.Curve1Parameter);

      var path = new PolyCurve2d (new[] { P (0, 0), P (10, 0), P (10, 10), P (0, 10) });
      path.Trim (new ParameterRange (1.5, 3));
      // With parameters kept from the untrimmed path, (10,7) lies at 1.7. The top edge at y 10
      // never reaches the line.
      IntersectPoint onTrimmed = Intersection2d.IntersectFirstCurveCurve (path, new Line2d (P (-5, 7), P (15, 7)), 1.5).IntersectPoints.Single ();
      Near (P (10, 7), onTrimmed.Point);
      Near (1.7, onTrimmed.Curve1Parameter);
      // A poly curve that holds only (5,0) meets the line at its own parameter 0 and the line's
      // 0.5, also against a poly curve.
      IntersectPoint onEmpty = Intersection2d.IntersectFirstCurveCurve (new PolyCurve2d (P (5, 0)), new Line2d (P (0, 0), P (10, 0)), 0).IntersectPoints.Single ();
      Near (0, onEmpty.Curve1Parameter);
      Near (0.5, onEmpty.Curve2Parameter);

      IntersectPoint emptyOnPoly = Intersection2d.IntersectCurveCurve (new PolyCurve2d (P (5, 0)), new PolyCurve2d (new[] { P (0, 0), P (10, 0) })).IntersectPoints.Single ();
      Near (0, emptyOnPoly.Curve1Parameter);
      Near (0.5, emptyOnPoly.Curve2Parameter);

      // With y = 2x + 2, x² + y² = 1 becomes 5x² + 8x + 3 = 0, so x is −1 or −0.6.
      var steep = Intersection2d.IntersectCurveCurve (new Line2d (P (-2, -2), P (0, 2)), new Arc2d (P (0, 0), 1)).IntersectPoints.Select (p => p.Point.X).OrderBy (x => x).ToList ();
      Assert.Equal (2, steep.Count);
      Near (-1, steep[0]);
      Near (-0.6, steep[1]);

      var quarter = new Arc2d (P (1, 0), P (-1, 0), P (0, 0), false);
      quarter.Trim (new ParameterRange (0, 0.5));
      // The lines at x 0.5 and √3/2 hit the quarter at 60° and 30°, that is 1/3 and 1/6 of the
      // untrimmed half.
      Near (1.0 / 3, Intersection2d.IntersectCurveCurve (new Line2d (P (0.5, -2), P (0.5, 2)), quarter).IntersectPoints.Single ().Curve2Parameter);
      Near (1.0 / 6, Intersection2d.IntersectCurveCurve (new Line2d (P (System.Math.Sqrt (3) / 2, -2), P (System.Math.Sqrt (3) / 2, 2)), quarter).IntersectPoints.Single ().Curve2Parameter);

      // The first arc runs from 0° to 180°, the second from 90° round to 0°, 270° in all. They
      // overlap from 90° to 180° (0.5..1 on the first, the first third of the second) and touch at
      // (1,0).
      CurveCurveIntersectResult arcs = Intersection2d.IntersectCurveCurve (new Arc2d (Angle.Degrees0, Angle.Degrees180, P (0, 0), 1, false), new Arc2d (Angle.Degrees90, Angle.Degrees0, P (0, 0), 1, false));
      Near (P (1, 0), arcs.IntersectPoints.Single ().Point);
      IntersectCurve overlap = arcs.IntersectCurves.Single ();
      Near (P (0, 1), overlap.Curve.GetStartPoint ());
      Near (P (-1, 0), overlap.Curve.GetEndPoint ());
      Near (0.5, overlap.Curve1ParameterRange.Start);
      Near (1, overlap.Curve1ParameterRange.End);
      Near (0, overlap.Curve2ParameterRange.Start);
      Near (1.0 / 3, overlap.Curve2ParameterRange.End);

      var extended = new Line2d (P (0, 0), P (10, 0));
      extended.Trim (new ParameterRange (0.2, 0.8));
      extended.LineExtend = CurveExend.CurveExtendStart;
      // x 1 is parameter 0.1, before the trimmed start 0.2; it is found only because the start is
      // extended.
      Near (P (1, 0), Intersection2d.IntersectCurveCurve (extended, new Line2d (P (1, -1), P (1, 1))).IntersectPoints.Single ().Point);
    }

    [Fact]
    public void J17_SelfIntersectionOfPolyCurve ()
    {
      var bow = new PolyCurve2d (new[] { P (0, 0), P (2, 2), P (2, 0), P (0, 2) });
      // The first and third segments cross at (1,1), halfway along each, so the parameters are 0.5
      // and 2.5. Cutting there gives three pieces.
      IntersectPoint ip = Intersection2d.SelfIntersectPolyCurve (bow).IntersectPoints.Single ();
      Near (P (1, 1), ip.Point);
      Near (0.5, System.Math.Min (ip.Curve1Parameter, ip.Curve2Parameter));
      Near (2.5, System.Math.Max (ip.Curve1Parameter, ip.Curve2Parameter));
      Assert.True (bow.IsSelfIntersecting ());
      Assert.Equal (3, PolyCurveFactory.SeparateSelfIntersectingCurve (bow).Count);

      var touch = new PolyCurve2d (new[] { P (0, 0), P (10, 0), P (10, 5), P (5, 0), P (5, -5) });
      // The vertex (5,0), where the fourth segment starts (parameter 3), lies halfway along the
      // first segment.
      IntersectPoint vertex = Intersection2d.SelfIntersectPolyCurve (touch).IntersectPoints.Single ();
      Near (0.5, vertex.Curve1Parameter);
      Near (3, vertex.Curve2Parameter);
      Assert.Equal (3, PolyCurveFactory.SeparateSelfIntersectingCurve (touch).Count);
    }

    [Fact]
    public void J18_Intersect3dCurvesAlongViewDirection ()
    {
      // Seen along Z the lines cross at (1,1). The point reported is on the first curve, at z 0,
      // although the second lies at z 5.
      CurveCurveIntersectResult result = BelleRex.Geometry.Operation.Intersect.Intersection3d.IntersectCurveCurve (
        new Line3d (P (0, 0, 0), P (2, 2, 0)), new Line3d (P (0, 2, 5), P (2, 0, 5)), Vector3d.Zaxis);
      IntersectPoint ip = result.IntersectPoints.Single ();
      Near (P (1, 1, 0), ip.Point);
      Near (0.5, ip.Curve1Parameter);
      Near (0.5, ip.Curve2Parameter);

      // Seen along X the lines cross at right angles; in world XY both run along Y.
      IntersectPoint side = BelleRex.Geometry.Operation.Intersect.Intersection3d.IntersectCurveCurve (
        new Line3d (P (0, 0, 0), P (0, 2, 2)), new Line3d (P (5, 0, 2), P (5, 2, 0)), Vector3d.Xaxis).IntersectPoints.Single ();
      // Seen along X, the (y,z) traces (0,0)–(2,2) and (2,0)–(0,2) cross at (1,1), away from any
      // end.
      Near (P (0, 1, 1), side.Point);
      Assert.Equal (IntersectType.Transversal, side.IntersectType);
      Assert.False (side.IsEndPoint);
    }

    [Fact]
    public void J19_DistancesBetweenCurves ()
    {
      Near (2, Distance2d.Distance (new Line2d (P (0, 0), P (1, 0)), new Line2d (P (0, 2), P (1, 2))));
      Near (0, Distance2d.Distance (new Line2d (P (0, 0), P (2, 2)), new Line2d (P (0, 2), P (2, 0))));
      // The line at y 2 is 1 from the unit circle.
      Near (1, Distance2d.Distance (new Line2d (P (-5, 2), P (5, 2)), new Arc2d (P (0, 0), 1)));
      // The skew segments are closest at their midpoints, 1 apart in z.
      DistanceResult skew = Distance3d.Distance (new Line3d (P (0, 0, 0), P (2, 0, 0)), new Line3d (P (1, -1, 1), P (1, 1, 1)));
      Near (1, skew.Distance);
      Near (0.5, skew.Param1);
      Near (0.5, skew.Param2);
      // The line at x 0.5 passes 1 above (0.5,0), a quarter of the way along the poly curve.
      DistanceResult polyLine = Distance3d.Distance (new PolyCurve3d (new[] { P (0, 0), P (2, 0), P (2, 2) }), new Line3d (P (0.5, -1, 1), P (0.5, 1, 1)));
      Near (1, polyLine.Distance);
      Near (0.25, polyLine.Param1);
      Near (0.5, polyLine.Param2);

      // The line runs from inside the circle (r² 0.8) to outside (r² 1.6), so it crosses and the
      // distance is 0.
      Near (0, Distance2d.Distance (new Line2d (P (-0.8, 0.4), P (-0.4, 1.2)), new Arc2d (P (0, 0), 1)));
      Near (2, Distance2d.Distance (new Line2d (P (0, 0, 5), P (10, 0, 5)), new Line2d (P (0, 2, 5), P (10, 2, 5))));
      // The right half about 0 passes (1,0) and the left half about 4 passes (3,0): 2 apart. The
      // small right half about 5 reaches (6,0), 4 inside the radius-10 circle.
      Near (2, Distance2d.Distance (new Arc2d (P (0, -1), P (0, 1), P (0, 0), false), new Arc2d (P (4, 1), P (4, -1), P (4, 0), false)));
      Near (4, Distance2d.Distance (new Arc2d (P (0, -10), P (0, 10), P (0, 0), false), new Arc2d (P (5, -1), P (5, 1), P (5, 0), false)));
      // The infinite lines cross in XY whatever their z, so the distance is 0.
      Near (0, Distance3d.DistanceInfiniteLineToInfiniteLineOnXY (P (0, 0, 0), P (1, 0, 1), P (0, -1, 5), P (0, 1, 5)).Distance);

      var path3d = new PolyCurve3d (new[] { P (0, 0), P (10, 0), P (10, 10), P (0, 10) });
      path3d.Trim (new ParameterRange (1.5, 3));
      // The line at y 7, z 1 passes over (10,7) on the trimmed path, at parameter 1.7.
      Near (1.7, Distance3d.Distance (new Line3d (P (5, 7, 1), P (15, 7, 1)), path3d).Param2);
      DistanceResult trimmedFirst = Distance3d.Distance (path3d, new PolyCurve3d (new[] { P (15, 7, 1), P (25, 7, 1) }));
      // The other curve starts at (15,7,1), and its nearest path point is (10,7,0): √(25 + 1).
      Near (System.Math.Sqrt (26), trimmedFirst.Distance);
      Near (1.7, trimmedFirst.Param1);
      var trimmedLine = new Line3d (P (0, 0, 0), P (10, 0, 0));
      trimmedLine.Trim (new ParameterRange (0.5, 1));
      // The foot (7.5,0,0) is 0.75 on the trimmed line, and the other line's start (7.5,5,1) is
      // its parameter 0.
      DistanceResult trimmedLines = Distance3d.Distance (trimmedLine, new Line3d (P (7.5, 5, 1), P (7.5, 10, 1)));
      Near (0.75, trimmedLines.Param1);
      Near (0, trimmedLines.Param2);

      var a = new Line3d (P (0, 0, 0), P (10, 0, 0));
      Action<double, double, DistanceResult> check = (param1, param2, r) => { Near (param1, r.Param1); Near (param2, r.Param2); };
      // Parameters follow argument order: swapping the lines swaps Param1 and Param2. End points
      // are chosen where the closest pair lies beyond a segment.
      check (0, 0.5, Distance3d.Distance (a, new Line3d (P (-5, -2), P (-5, 2))));
      check (1, 0.5, Distance3d.Distance (a, new Line3d (P (15, -2), P (15, 2))));
      check (0.5, 1, Distance3d.Distance (new Line3d (P (15, -2), P (15, 2)), a));
      check (0, 1, Distance3d.Distance (new Line3d (P (12, 3), P (14, 3)), a));
      check (0, 0.2, Distance3d.Distance (new Line3d (P (2, 1), P (4, 5)), a));
      check (1, 0.2, Distance3d.Distance (new Line3d (P (4, 5), P (2, 1)), a));
      check (0.2, 1, Distance3d.Distance (a, new Line3d (P (4, 5), P (2, 1))));
      // The other line at 0.3 is (10.8,1.6,1). Against a's end (10,0,0) that gives 0.64 + 2.56 + 1
      // = 4.2.
      DistanceResult pastEnd = Distance3d.Distance (a, new Line3d (P (12, 1, 1), P (8, 3, 1)));
      Near (System.Math.Sqrt (4.2), pastEnd.Distance);
      check (1, 0.3, pastEnd);
      // Mirrored at a's start: (−0.8,1.6,1) against (0,0,0) gives the same 4.2.
      check (0, 0.3, Distance3d.Distance (a, new Line3d (P (-2, 1, 1), P (2, 3, 1))));
    }

    [Fact]
    public void J20_AreaInsideAndOrientation ()
    {
      var outer = new PolyCurve2d (new[] { P (0, 0), P (10, 0), P (10, 10), P (0, 10), P (0, 0) });
      var hole = new PolyCurve2d (new[] { P (4, 4), P (6, 4), P (6, 6), P (4, 6), P (4, 4) });
      // The closed outline is counter-clockwise with area 100. The hole takes 4 off the face, and
      // a point on the outer edge counts as inside with onBorder set.
      Near (100, System.Math.Abs (outer.Area ()));
      Assert.False (outer.IsClockwise ());
      bool onBorder;
      Assert.True (outer.IsPointInside (P (1, 1), out onBorder));
      Assert.False (onBorder);

      var face = new Face2d (outer, hole);
      Near (96, face.ComputeFaceArea ());
      Assert.True (face.IsPointInFace (P (1, 1), out onBorder));
      Assert.False (face.IsPointInFace (P (5, 5), out onBorder));
      Assert.True (face.IsPointInFace (P (10, 5), out onBorder));
      Assert.True (onBorder);
    }

    /// <summary>
    /// Closed: the first point is repeated at the end.
    /// </summary>
    static PolyCurve2d Rect (double x0, double y0, double x1, double y1) =>
      new PolyCurve2d (new[] { P (x0, y0), P (x1, y0), P (x1, y1), P (x0, y1), P (x0, y0) });

    /// <summary>
    /// Each result polygon is turned back into a face and its area summed, so holes are taken off.
    /// </summary>
    static double Area (BooleanResult result) =>
      result.PolyList.Sum (p => PolygonWHolesConverter.PolyToFace (p).ComputeFaceArea ());

    [Fact]
    public void J21_OffsetLineAndFace ()
    {
      Line2d offsetLine = Offset2d.OffsetLine (new Line2d (P (0, 0), P (10, 0)), 1);
      Near (P (0, 1), offsetLine.GetStartPoint ());
      Near (P (10, 1), offsetLine.GetEndPoint ());

      // Grown by 1, the 10 × 10 square spans −1 to 11. The area bounds sit just under 100 + 40 +
      // π, the square plus four sides plus four rounded quarter corners.
      Face2d grown = Offset2d.OffsetFace (new Face2d (Rect (0, 0, 10, 10)), 1, new OffsetOptions ()).OffsetFace;
      BoundingBox3d box = grown.Contour.BoundingBox;
      Near (-1, box.LowerLeftCorner.X, 0.01);
      Near (11, box.UpperRightCorner.Y, 0.01);
      Assert.InRange (grown.ComputeFaceArea (), 142.5, 100 + 40 + System.Math.PI);

      List<Curve2d> parallel = new Line2d (P (0, 0), P (10, 0)).Offset (1, new OffsetOptions ());
      Assert.Contains (parallel, c => c.GetStartPoint ().AreClose (P (0, 1)) && c.GetEndPoint ().AreClose (P (10, 1)));
      List<Curve2d> bent = new PolyCurve2d (new[] { P (0, 0), P (10, 0), P (10, 10) }).Offset (1, new OffsetOptions ());
      // On the left of the corner path, one offset curve runs from (0,1) to (9,10).
      Assert.Contains (bent, c => c.GetStartPoint ().AreClose (P (0, 1)) && c.GetEndPoint ().AreClose (P (9, 10)));

      // Offset to the left, the gap at the corner is closed by a counter-clockwise quarter of
      // radius 1, length π/2.
      Arc2d leftGap = Offset.OffsetCurve (new PolyCurve2d (new[] { P (0, 0), P (10, 0), P (10, 10) }), -1).OfType<Arc2d> ().First ();
      Assert.False (leftGap.Clockwise);
      Near (System.Math.PI / 2, leftGap.Length ());
      List<Curve2d> rightTurn = Offset.OffsetCurve (new PolyCurve2d (new[] { P (0, 0), P (10, 0), P (10, -10) }), 1);
      // Offset by 1 round a right turn, the curves are a line, an arc about the corner from (10,1)
      // to (11,0), and a line.
      Assert.Equal (new[] { typeof (Line2d), typeof (Arc2d), typeof (Line2d) }, rightTurn.Select (c => c.GetType ()));
      Near (P (10, 1), rightTurn[1].GetStartPoint ());
      Near (P (11, 0), rightTurn[1].GetEndPoint ());
      // For a radius-5 arc, a distance of 7 returns null.
      Assert.Null (Offset.OffsetArc (new Arc2d (P (5, 0), P (0, 5), P (0, 0), false), 7));
    }

    [Fact]
    public void J23_PolygonBooleans ()
    {
      PolygonWHoles a = PolygonWHolesConverter.FaceToPoly (new Face2d (Rect (0, 0, 2, 2)), 1);
      PolygonWHoles b = PolygonWHolesConverter.FaceToPoly (new Face2d (Rect (1, 1, 3, 3)), 1);

      // Two 2 × 2 squares overlapping in a 1 × 1 square: the union is 4 + 4 − 1 = 7, the
      // intersection 1, and a minus b gives 3.
      BooleanResult union = Boolean2.Union (a, b);
      Assert.Single (union.PolyList);
      Near (7, Area (union));
      Near (1, Area (Boolean2.Intersect (a, b)));
      Near (3, Area (Boolean2.Subtract (a, b)));
      Assert.Empty (Boolean2.Intersect (a, PolygonWHolesConverter.FaceToPoly (new Face2d (Rect (5, 5, 6, 6)), 1)).PolyList);

      Func<PolyCurve2d, PolygonWHoles> poly = c => PolygonWHolesConverter.FaceToPoly (new Face2d (c), 1);
      var holed = new Face2d (Rect (0, 0, 10, 10));
      holed.AddHoleContour (Rect (3, 3, 7, 7));
      // Cut to 2..8, the 10 × 10 square with a 4 × 4 hole keeps that hole: 36 − 16 = 20.
      BooleanResult cut = Boolean2.Intersect (PolygonWHolesConverter.FaceToPoly (holed, 1), poly (Rect (2, 2, 8, 8)));
      Assert.Single (Assert.Single (cut.PolyList).Holes);
      Near (20, Area (cut));
      Near (25, Area (Boolean2.Intersect (poly (Rect (0, 0, 10, 10)), poly (Rect (0, 0, 5, 5)))));
      Near (100, Area (Boolean2.Intersect (poly (Rect (0, 0, 10, 10)), poly (Rect (0, 0, 10, 10)))));
      // The right triangle of legs 4 lies inside the 4 × 4 square, so the intersection is its
      // area, 8.
      Near (8, Area (Boolean2.Intersect (poly (new PolyCurve2d (new[] { P (0, 0), P (4, 0), P (0, 4), P (0, 0) })), poly (Rect (0, 0, 4, 4)))));
      // A segment with an end on an edge, not a vertex: a chord is inside, a piece of an edge on the border.
      Func<double, double, R.Point2> q = (x, y) => new R.Point2 (x, y, 0);
      var square = new PolyLine2 (new[] { q (0, 0), q (0, 10), q (10, 10), q (10, 0), q (0, 0) });
      bool lineOnBorder;
      Assert.True (square.IsLineInInside (new R.Line2 (q (0, 5), q (10, 5)), out lineOnBorder));
      Assert.False (lineOnBorder);
      // Ending at the corner (10,10) the chord still counts as inside. A piece of the edge x 0 is
      // inside with lineOnBorder set.
      Assert.True (square.IsLineInInside (new R.Line2 (q (0, 5), q (10, 10)), out lineOnBorder));
      Assert.True (square.IsLineInInside (new R.Line2 (q (0, 2), q (0, 8)), out lineOnBorder));
      Assert.True (lineOnBorder);

      // Sweep noding: a new edge along an active one is cut to (0,10)-(0,5)-(0,0)-(0,-5).
      var graph = new OverlayGraph ();
      graph.Insert (new R.Point2 (0, 10, 0), new R.Point2 (0, 0, 0), new Face[0]);
      graph.Insert (new R.Point2 (0, 5, 0), new R.Point2 (0, -5, 0), new Face[0]);
      graph.MakeNoded2 ();
      // The overlapping pieces along x 0 are cut at y 5 and 0 into three edges, counted once per
      // twin pair.
      Assert.Equal (3, graph.HalfEdges.Count (e => !e.IsTwin));
      // An edge on the sweep line is keyed by its right end, also beyond x = 1000.
      Func<double, double, double, double, HalfEdge> edge = (x0, y0, x1, y1) =>
        new HalfEdge { Origin = new Vertex (new R.Point2 (x0, y0, 0)), Destination = new Vertex (new R.Point2 (x1, y1, 0)) };
      var sweep = new EdgesOnSweepLineComparer ();
      // The horizontal edge is keyed by its right end, 1500 and 3000, and compares greater than
      // the vertical edge at 1200 and 2500.
      Assert.Equal (1, sweep.Compare (edge (500, 0, 1500, 0), edge (1200, -5, 1200, 5)));
      Assert.Equal (1, sweep.Compare (edge (2000, 0, 3000, 0), edge (2500, -5, 2500, 5)));

      // Disjoint squares stay two faces under Or; And of nested squares leaves the inner one, area
      // 4.
      Assert.Equal (2, BelleRex.Geometry.Obsolete.Boolean.Or (new Face2d (Rect (0, 0, 2, 2)), new Face2d (Rect (5, 0, 7, 2))).Count);
      Near (4, Assert.Single (BelleRex.Geometry.Obsolete.Boolean.And (new Face2d (Rect (0, 0, 4, 4)), new Face2d (Rect (1, 1, 3, 3)))).ComputeFaceArea ());
    }

    [Fact]
    public void J27_ConvexHull ()
    {
      // The centre (1,1) and the edge point (1,0) are dropped. The corners come back clockwise
      // from (0,0).
      List<Point3d> hull = ConvexHull2d.ComputeHull (new[] { P (0, 0), P (2, 0), P (2, 2), P (0, 2), P (1, 1), P (1, 0) });
      Assert.Equal (4, hull.Count);
      Near (P (0, 0), hull[0]);
      Near (P (0, 2), hull[1]);
      Near (P (2, 2), hull[2]);
      Near (P (2, 0), hull[3]);
    }

    [Fact]
    public void J29_SimplifyDropsNearlyCollinearPoint ()
    {
      var simplifier = new CurveSimplifier (0.01, 0.01);
      // The middle point is 0.001 off the chord, under the 0.01 tolerance, so one segment remains
      // and one removal is counted.
      PolyCurve2d simple = simplifier.Simplify (new PolyCurve2d (new[] { P (0, 0), P (5, 0.001), P (10, 0) }));
      Assert.Equal (1, simple.GetSegmentCount ());
      Assert.Equal (1, simplifier.SegmentsRemoved);
      Near (P (10, 0), simple.GetEndPoint ());

      // At 1 off the chord the point stays.
      Assert.Equal (3, simplifier.Simplify (new List<Point3d> { P (0, 0), P (5, 1), P (10, 0) }).Count);
      Assert.Equal (new[] { P (0, 0), P (2, 0), P (2, 2), P (0, 2), P (0, 0) },
        simplifier.Simplify (new List<Point3d> { P (0, 0), P (2, 0), P (2, 2), P (1, 2), P (0, 2), P (0, 0) }));
      // Point lists drop the midpoint (1,2) of an edge. A closed list starting mid-edge at (1,0)
      // restarts and closes at (2,0).
      Assert.Equal (new[] { P (2, 0), P (2, 2), P (0, 2), P (0, 0), P (2, 0) },
        simplifier.Simplify (new List<Point3d> { P (1, 0), P (2, 0), P (2, 2), P (0, 2), P (0, 0), P (1, 0) }));

      var ring = new PolyCurve2d (new[] { P (5, 0), P (10, 0), P (10, 10), P (0, 10), P (0, 0), P (5, 0) });
      // Merging collinear lines joins the two halves of the bottom edge, so the ring now starts at
      // (10,0) and (5,0) lies halfway along its fourth segment, at 3.5.
      ring.RemoveCollinearLines ();
      Near (3.5, ring.Parameter (P (5, 0)));
      // The added point extends from the ring's end, so the last segment starts at (10,0).
      ring.AddControlPointLast (P (20, 0));
      Near (P (10, 0), ring.AllCurveSegments.Last ().GetStartPoint ());
    }

    [Fact]
    public void J30_InnerCornersFoundAndRemoved ()
    {
      var notched = new PolyCurve2d (new[] { P (0, 0), P (0, 10), P (10, 10), P (10, 0), P (5, 2), P (0, 0) });
      // At (5,2) the outline turns inward, beyond the 10° limit, and it is the only such corner.
      // Removing it leaves four segments.
      List<Point3d> inner = notched.GetInnerCornerPoints (Angle.FromDegrees (10));
      Near (P (5, 2), inner.Single ());

      PolyCurve3d cleaned = new InnerCornerRemover ().RemoveInnerCorners (new PolyCurve3d (notched), Angle.FromDegrees (10), Vector3d.Zaxis);
      Assert.Equal (4, cleaned.GetSegmentCount ());
    }

    [Fact]
    public void J31_SampleCurves ()
    {
      List<Point3d> points = new CurveTessellator ().Tessellate (new Line3d (P (0, 0, 0), P (10, 0, 0)), 5);
      // Five samples split the line into four equal steps of 2.5.
      Assert.Equal (new[] { 0, 2.5, 5, 7.5, 10 }, points.Select (p => p.X));

      List<Point3d> samples = new Line2d (P (0, 0), P (10, 0)).PointApproximate (2.0);
      Near (P (0, 0), samples.First ());
      Near (P (10, 0), samples.Last ());
      List<double> arcParams = new Arc2d (P (0, 0), 10).Approximate (1.0);
      // Steps of at most 1 on a circle of radius 10, whose length is about 62.8, give 60 to 70
      // parameters.
      Assert.InRange (arcParams.Count, 60, 70);

      var trimmed2d = new PolyCurve2d (Square (10));
      trimmed2d.Trim (new ParameterRange (0.5, 2.5));
      var trimmed3d = new PolyCurve3d (Square (10));
      trimmed3d.Trim (new ParameterRange (0.5, 2.5));
      foreach (Curve trimmedPath in new Curve[] { trimmed2d, trimmed3d }) {
        // Sampling a trimmed path starts and ends at the trim, at parameters 0.5 and 2.5, which
        // are (5,0) and (5,10).
        List<double> maxDifferenceParams = trimmedPath.ApproximateWithMaxDifference (0.1);
        Near (0.5, maxDifferenceParams.First ());
        Near (2.5, maxDifferenceParams.Last ());
        List<Point3d> maxDifferencePoints = trimmedPath.PointApproximateWithMaxDifference (0.1);
        Near (P (5, 0), maxDifferencePoints.First ());
        Near (P (5, 10), maxDifferencePoints.Last ());
      }
    }

    [Fact]
    public void J33_EarClippingTriangulation ()
    {
      var square = new SimplePolygon (Square (1));
      TriangleMesh mesh = new SimplePolygonTriangulator (square).Triangulate ();
      // The square splits into two triangles whose areas add up to 1.
      Assert.Equal (2, mesh.Triangles.Count);
      Near (1, mesh.Triangles.Sum (t => Trigonometry.TriangleArea (mesh.Points[t.I0], mesh.Points[t.I1], mesh.Points[t.I2])));

      var pentagon = new List<Point3d> { P (0, 0), P (4, 0), P (4, 3), P (2, 1), P (0, 3) };
      // Five corners give 5 − 2 = 3 triangles. By the shoelace formula the concave outline's area
      // is (0 + 12 − 2 + 6 + 0)/2 = 8. (2,2) lies above the notch at (2,1), so it is outside.
      TriangleMesh concave = new SimplePolygonTriangulator (new SimplePolygon (pentagon)).Triangulate ();
      Assert.Equal (3, concave.Triangles.Count);
      Near (8, concave.Triangles.Sum (t => System.Math.Abs (Trigonometry.TriangleArea (concave.Points[t.I0], concave.Points[t.I1], concave.Points[t.I2]))));
      Assert.True (new SimplePolygon (pentagon).IsPointInsidePolygon (P (1, 2)));
      Assert.False (new SimplePolygon (pentagon).IsPointInsidePolygon (P (2, 2)));
    }

    /// <summary>
    /// Triangles (0,1,2) and (0,2,3) share the diagonal from 0 to 2.
    /// </summary>
    static IndexedTriangleMesh UnitSquareMesh () =>
      new IndexedTriangleMesh (Square (1), new[] { 0, 1, 2, 0, 2, 3 });

    [Fact]
    public void J35_IndexedMeshNeighboursAndClosestTriangle ()
    {
      IndexedTriangleMesh mesh = UnitSquareMesh ();
      Assert.Equal (2, mesh.NumberOfTriangles);
      Assert.Contains (1, mesh.GetTriangleByIndex (0).Neighbours);
      Assert.Contains (0, mesh.GetTriangleByIndex (1).Neighbours);

      int index;
      bool inside;
      // (0.8,0.2,5) is placed by X and Y below the diagonal, in triangle 0.
      mesh.GetClosestTriangle (P (0.8, 0.2, 5), out index, out inside);
      Assert.Equal (0, index);
      Assert.True (inside);
      Near (P (0.25, 0.5), mesh.Position (0.25, 0.5));
      // An offset of 2 moves every point 2 from the plane. After turning the mesh 90° about X, an
      // offset of 1 puts it at y −1.
      Assert.All (((IndexedTriangleMesh) mesh.Offset (2)).Points, p => Near (2, System.Math.Abs (p.Z)));
      mesh.Transform (Matrix3d.RotateX (Angle.Degrees90));
      Assert.All (((IndexedTriangleMesh) mesh.Offset (1)).Points, p => Near (-1, p.Y));

      // Six corners with two repeats merge into four points and two triangles.
      var soup = new IndexedTriangleMesh (new[] { P (0, 0), P (1, 0), P (1, 1), P (0, 0), P (1, 1), P (0, 1) });
      Assert.Equal (4, soup.NumberOfPoints);
      Assert.Equal (2, soup.NumberOfTriangles);

      // A point that no triangle uses does not change which triangle is closest.
      var stray = new IndexedTriangleMesh (new[] { P (0, 0), P (1, 0), P (1, 1), P (0, 1), P (0.75, 0.2) }, new[] { 0, 1, 2, 0, 2, 3 });
      stray.GetClosestTriangle (P (0.75, 0.2, 5), out index, out inside);
      Assert.Equal (0, index);
      Assert.True (inside);

      IndexedTriangle first = UnitSquareMesh ().GetTriangleByIndex (0);
      // Reversed, the triangle's edge 0 now faces neighbour 1, and edge 2 has none, given as −1.
      first.Reverse ();
      Assert.Equal (1, first.GetNeighbourIndex (0));
      Assert.Equal (-1, first.GetNeighbourIndex (2));
      IndexedTriangle tilted = new IndexedTriangleMesh (new[] { P (0, 0), P (1, 0), P (0, 1), P (0, 0, 1) }, new[] { 0, 1, 2 }).GetTriangleByIndex (0);
      Near (1, tilted.NormalVector.Z);
      // With corners (0,0,0), (1,0,0) and (0,0,1), the normal is (1,0,0) × (0,0,1) = (0,−1,0).
      tilted.SetCornerPointIndices (0, 1, 3);
      Near (-1, tilted.NormalVector.Y);
    }

    [Fact]
    public void J36_MeshCutByPlane ()
    {
      var plane = new Plane (Vector3d.Xaxis, P (0.5, 0));
      // The plane x 0.5 cuts the bottom edge, the diagonal at y 0.5 and the top edge.
      List<Point3d> cut = UnitSquareMesh ().Intersect (plane, Vector3d.Zaxis, P (0.5, 0.5)).ToList ();
      Assert.Equal (new[] { 0, 0.5, 1 }, cut.Select (p => System.Math.Round (p.Y, 6)).OrderBy (y => y));
      Assert.All (cut, p => Near (0.5, p.X));
    }

    [Fact]
    public void J37_ParametricSurfaces ()
    {
      var ruled = new RuledSurface (new Line3d (P (0, 0, 0), P (1, 0, 0)), new Line3d (P (0, 1, 1), P (1, 1, 1)));
      // Halfway across and along, the ruled surface between the two lines is (0.5,0.5,0.5).
      Near (P (0.5, 0.5, 0.5), ruled.Position (0.5, 0.5));
      var arcs = new RuledSurface (new Arc3d (Angle.FromDegrees (0), Angle.FromDegrees (90), P (0, 0), 10, false), new Arc3d (Angle.FromDegrees (0), Angle.FromDegrees (90), P (0, 0), 20, false));
      // Both offsets lift the flat ruled surface by 1 in z, and the 45° midpoints of radius 10 and
      // 20 keep their X and Y.
      foreach (RuledSurface offset in new[] { (RuledSurface) arcs.Offset (1), (RuledSurface) arcs.OffsetWithoutControl (1) })
      {
        Near (P (10 * System.Math.Sqrt (0.5), 10 * System.Math.Sqrt (0.5), 1), offset.Curve1.Position (offset.Curve1.ParameterRange.Middle ()), 0.01);
        Near (P (20 * System.Math.Sqrt (0.5), 20 * System.Math.Sqrt (0.5), 1), offset.Curve2.Position (offset.Curve2.ParameterRange.Middle ()), 0.01);
        Near (P (0, 20, 1), offset.Curve2.GetEndPoint ());
      }

      var rect = new RectangularSurface (P (0, 0), Vector3d.Xaxis, Vector3d.Yaxis, 4, 2);
      // The 4 × 2 rectangle's middle is (2,1), and the offset lifts it to z 3.
      Near (P (2, 1), rect.Position (0.5, 0.5));
      Near (P (2, 1, 3), ((RectangularSurface) rect.Offset (3)).Position (0.5, 0.5));

      var cylinder = new CylindricalSurface (P (0, 0), Vector3d.Xaxis, Vector3d.Yaxis, Angle.FromDegrees (0), Angle.FromDegrees (90), 5, 10, true);
      // The numbers match a 90° arc of radius 10: the chord is 10·√2 ≈ 14.142 and the sagitta
      // 10·(1 − cos 45°) ≈ 2.929.
      Near (14.142, cylinder.ComputeSurfaceWidth (), 0.01);
      Near (2.929, cylinder.ComputeSurfaceDepth (), 0.01);

      var loft = new UniformCurveSurface (new List<PolyCurve3d> {
        new PolyCurve3d (new[] { P (0, 0, 0), P (10, 0, 0) }),
        new PolyCurve3d (new[] { P (0, 0, 1), P (10, 0, 1) }),
        new PolyCurve3d (new[] { P (0, 0, 2), P (10, 0, 2) }) });
      // The first parameter runs across the three lines (z 0 to 2) and the second along them (x 0
      // to 10).
      Near (P (5, 0, 1), loft.Position (0.5, 0.5));
      Near (P (5, 0, 1.5), loft.Position (0.75, 0.5));
    }

    [Fact]
    public void J38_SweepPointAlongFrames ()
    {
      var frames = new List<Matrix3d> { Matrix3d.Translate (0, 0, 0), Matrix3d.Translate (10, 0, 0), Matrix3d.Translate (10, 10, 0) };
      var sweep = new OrientedSweepSurface (new Line3d (P (0, 0, 0), P (0, 0, 1)), frames);
      // The point (0,0,1) is carried through each translation frame in turn: (0,0,1), (10,0,1) at
      // parameter 1, then (10,10,1).
      Curve3d path = sweep.SweepPointMax (P (0, 0, 1));
      Near (P (0, 0, 1), path.GetStartPoint ());
      Near (P (10, 0, 1), path.Position (1));
      Near (P (10, 10, 1), path.GetEndPoint ());

      var profile = new Line3d (P (-1, 0, 0), P (1, 0, 0));
      Func<double, double, Matrix3d> frame = (x, y) => { Matrix3d m = Matrix3d.Rotate (-Vector3d.Zaxis, Vector3d.Xaxis, Vector3d.Yaxis, Vector3d.Zaxis); m.SetTranslate (x, y, 0); return m; };
      // Seven frames 0.5 apart, extended by 2 in steps of 0.5, give eleven frames from x 0 to 5.
      var straight = new OrientedSweepSurface (profile, Enumerable.Range (0, 7).Select (i => frame (i * 0.5, 0)).ToList ());
      straight.ExtendEnd (2, 0.5);
      Assert.Equal (Enumerable.Range (0, 11).Select (i => i * 0.5), straight.OrientedSweepCurve.Select (m => System.Math.Round ((m * Point3d.Origin).X, 6)));
      var bent = new OrientedSweepSurface (profile, new List<Matrix3d> { frame (0, 0), frame (5, 0), frame (5.5, 0), frame (6, 0.5), frame (6, 1) });
      // Adding 0.5 in one step past (6,1) gives six frames ending at (6,1.5).
      bent.ExtendEnd (0.5, 0.5);
      Assert.Equal (6, bent.OrientedSweepCurve.Count);
      Near (P (6, 0.5), bent.OrientedSweepCurve[3] * Point3d.Origin);
      Near (P (6, 1.5), bent.SweepCurve.GetEndPoint ());

      var line = new PolyCurve3d (new[] { P (0, 0, 0), P (10, 0, 0), P (20, 0, 0) });
      Matrix3d f = Matrix3d.Rotate (-Vector3d.Zaxis, Vector3d.Xaxis);
      // Built from a sweep along a poly line, there is one frame per vertex, so frame 1 sits at
      // (10,0,0). The rotated profile start (−1,0,0) lands at (20,0,−1).
      var fromSweep = new OrientedSweepSurface (new SweepSurface (profile, line, f, f));
      Near (P (10, 0, 0), fromSweep.OrientedSweepCurve[1] * Point3d.Origin);
      Near (P (20, 0, -1), fromSweep.Position (1, 0));

      // With identity frames, the traced point starts at (0,0,1) and follows the line to (20,0,1).
      Curve3d traced = new SweepSurface (profile, line, Matrix3d.Identity (), Matrix3d.Identity ()).SweepPoint (P (1, 0, 0), 5);
      Near (P (0, 0, 1), traced.GetStartPoint ());
      Near (P (20, 0, 1), traced.GetEndPoint ());
    }

    [Fact]
    public void J39_SearchFindsNearestPointAndCurve ()
    {
      var search = new SearchStructure ();
      search.Add (new SearchValue (P (1, 1), "A"));
      search.Add (new SearchValue (P (5, 5), "B"));
      // Update is called after adding and before querying.
      search.Update ();

      var collector = new SearchCollector ();
      collector.AddNearestSelectionType (typeof (string));
      collector.SetTypeNearest (SearchCollector.QueryTypeNearest.NearestInRectangle);
      collector.SetSelectionArea (new BoundingBox3d (P (0, 0), P (2, 2)));
      search.Query (collector);
      // Only "A" lies in the selection box from (0,0) to (2,2).
      Assert.Equal ("A", collector.NearestValues[typeof (string)].References.Single ());

      var curves = new SearchStructure ();
      curves.Add (new SearchValue (new Line2d (P (0, 3), P (10, 3)), "far"));
      curves.Add (new SearchValue (new Line2d (P (0, 1), P (10, 1)), "near"));
      curves.Update ();
      collector = new SearchCollector ();
      collector.AddNearestSelectionType (typeof (string));
      collector.SetTypeNearest (SearchCollector.QueryTypeNearest.NearestInRectangle);
      collector.SetSelectionArea (new BoundingBox3d (P (4, 0), P (6, 3.5)));
      curves.Query (collector);
      // Within the box, the line at y 1 is nearer than the one at y 3.
      Assert.Equal ("near", collector.NearestValues[typeof (string)].References.Single ());

      // Each call builds a fresh collector for both nearest and area queries over the ±5
      // rectangle.
      Func<SearchCollector> around = () =>
      {
        var c = new SearchCollector ();
        c.AddNearestSelectionType (typeof (string));
        c.AddAreaSelectionType (typeof (string));
        c.SetTypeNearest (SearchCollector.QueryTypeNearest.NearestInRectangle);
        c.SetTypeArea (SearchCollector.QueryTypeArea.AreaRectangle);
        c.SetSelectionArea (new BoundingBox3d (P (-5, -5), P (5, 5)));
        return c;
      };
      // A point's squared distance against a curve's plain distance.
      var mixed = new SearchStructure ();
      mixed.Add (new SearchValue (P (2, 0), "point"));
      mixed.Add (new SearchValue (new Line2d (P (-10, 3), P (10, 3)), "line"));
      mixed.Query (collector = around ());
      Assert.Equal ("point", collector.NearestValues[typeof (string)].References.Single ());
      mixed.Clear ();
      mixed.Add (new SearchValue (P (0.6, 0), "point"));
      mixed.Add (new SearchValue (new Line2d (P (-10, 0.5), P (10, 0.5)), "line"));
      mixed.Query (collector = around ());
      Assert.Equal ("line", collector.NearestValues[typeof (string)].References.Single ());
      // A nearest candidate that is no area hit stays out of the area list: a curve crossing the
      // rectangle, a point inside the rectangle but outside the area circle.
      mixed.Clear ();
      // The crossing line may win the nearest query but must not enter the area list.
      mixed.Add (new SearchValue (new Line2d (P (1, 1), P (2, 1)), "inside"));
      mixed.Add (new SearchValue (new Line2d (P (-10, 3), P (10, 3)), "crossing"));
      mixed.Query (collector = around ());
      Assert.Equal ("inside", collector.AreaValues[typeof (string)].Single ().References.Single ());
      mixed.Clear ();
      mixed.Add (new SearchValue (P (1, 1), "centre"));
      mixed.Add (new SearchValue (P (4, 4), "corner"));
      collector = around ();
      collector.SetTypeArea (SearchCollector.QueryTypeArea.AreaCircle);
      mixed.Query (collector);
      // (4,4) lies √32 ≈ 5.66 from the origin, past 5, so in circle mode only "centre" is an area
      // hit.
      Assert.Equal ("centre", collector.AreaValues[typeof (string)].Single ().References.Single ());

      var multi = new QuadValue (new List<Point3d> { P (1, 0), P (10, 0) }, "multi");
      // DistanceTo records the closest of the value's points, and returns 25 for (10,5) against
      // (10,0), the squared distance.
      multi.DistanceTo (P (0, 0));
      Near (P (1, 0), multi.ClosestPoint);
      Near (25, multi.DistanceTo (P (10, 5)));

      var pair = new SearchStructure ();
      pair.Add (new SearchValue { QuadValue = new QuadValue (new List<Point3d> { P (1, 0), P (4, 0) }, "multi") });
      pair.Query (collector = around ());
      Assert.Equal ("multi", collector.AreaValues[typeof (string)].Single ().References.Single ());
      var manager = new QuadTreeManager ();
      manager.Add (new QuadValue (new List<Point3d> { P (1, 0), P (4, 0) }, "multi"));
      manager.Query (collector = around ());
      Assert.Equal ("multi", collector.AreaValues[typeof (string)].Single ().References.Single ());
      Assert.Equal ("multi", collector.NearestValues[typeof (string)].References.Single ());

      // Three values are added to a tree built with argument 2. The cell found for (−0.5,−0.5)
      // still removes values[0], so two remain.
      var cells = new QuadTreeManager (2);
      List<QuadValue> values = new[] { P (0.5, 0.5), P (-0.5, -0.5), P (0, 0) }.Select (p => new QuadValue (p, "q")).ToList ();
      cells.Add (values);
      cells.Update ();
      Assert.True (cells.RootCell.FindCell (P (-0.5, -0.5)).RemoveValue (values[0]));
      Assert.Equal (2, cells.RootCell.GetNumberOfValues ());

      var removed = new SearchValue (new Line2d (P (0, 0), P (1, 0)), "line");
      curves.Add (removed);
      curves.Update ();
      // The value removed from the brute-force manager is gone from its list and from the area
      // results.
      curves.BFSearchManager.RemoveValue (removed.BFValue);
      curves.Query (collector = around ());
      Assert.DoesNotContain (removed.BFValue, curves.BFSearchManager.Values);
      Assert.DoesNotContain (removed, collector.AreaValues[typeof (string)]);
    }

    [Fact]
    public void J42_CurveToGraphicsPath ()
    {
      GraphicsPath path = GDIDraw.MakeCurveIntoPath (new PolyCurve2d (new[] { P (0, 0), P (10, 0), P (10, 10) }));
      PointF[] points = path.PathPoints;
      // The path starts at (0,0), passes the corner (10,0) and ends at (10,10).
      Assert.Equal (new PointF (0, 0), points.First ());
      Assert.Contains (new PointF (10, 0), points);
      Assert.Equal (new PointF (10, 10), points.Last ());

      using (var bitmap = new Bitmap (100, 100))
      using (Graphics g = Graphics.FromImage (bitmap))
      {
        g.Clear (Color.White);
        // With the origin moved to the bitmap's middle, pixel (20,20) is world (−30,−30), inside
        // the face, and pixel (50,50) is world (0,0), in the white hole.
        g.TranslateTransform (50, 50);
        GDIDraw.DrawFace (g, new Face2d (Rect (-40, -40, 40, 40), Rect (-10, -10, 10, 10)), Color.Red, Color.Blue);
        Assert.NotEqual (Color.White.ToArgb (), bitmap.GetPixel (20, 20).ToArgb ());
        Assert.Equal (Color.White.ToArgb (), bitmap.GetPixel (50, 50).ToArgb ());
      }
    }

    [Fact]
    public void SideOfCurveFollowsExtensionAndKind ()
    {
      var line = new Line2d (P (0, 0), P (10, 0));
      line.LineExtend = CurveExend.CurveExtendEnd;
      // Extended at its end, the line counts (15,0) as On but still rejects (−5,0).
      Assert.Equal (CurveSide.On, line.PointOnSide (P (15, 0)));
      Assert.Equal (CurveSide.OnInvalidRange, line.PointOnSide (P (-5, 0)));

      // 3D curves report Outside for points off the curve, not a side.
      Assert.Equal (CurveSide.Outside, new Line3d (P (0, 0, 0), P (1, 0, 0)).PointOnSide (P (0.5, 1, 0)));
      Assert.Equal (CurveSide.On, new Line3d (P (0, 0, 0), P (1, 0, 0)).PointOnSide (P (0.5, 0, 0)));
      var quarter = new Arc3d (new Arc2d (P (1, 0), P (0, 1), P (0, 0), false));
      Assert.Equal (CurveSide.On, quarter.PointOnSide (P (System.Math.Sqrt (0.5), System.Math.Sqrt (0.5))));
      Assert.Equal (CurveSide.OnInvalidRange, quarter.PointOnSide (P (-1, 0)));
      Assert.Equal (CurveSide.Outside, quarter.PointOnSide (P (3, 3)));
    }

    [Fact]
    public void TouchingIsTangentialAndKinkProjectionIsSingular ()
    {
      // The line y 1 touches the unit circle at (0,1) in a single tangential point, checked to
      // 1e-3.
      IntersectPoint touch = Intersection2d.IntersectCurveCurve (new Line2d (P (-2, 1), P (2, 1)), new Arc2d (P (0, 0), 1)).IntersectPoints.Single ();
      Near (P (0, 1), touch.Point, 1e-3);
      Assert.Equal (IntersectType.Tangential, touch.IntersectType);

      var poly = new PolyCurve2d (new[] { P (0, 0), P (10, 0), P (10, 10) });
      // (12,−2) is nearest to the corner (10,0) and lies outside both segments' normal ranges, so
      // the corner is a singular projection at 1.
      ProjectPoint corner = Projection.ProjectPointOnCurve (poly, P (12, -2)).ProjectPoints.Single ();
      Near (P (10, 0), corner.Point);
      Near (1, corner.CurveParameter);
      Assert.Equal (ProjectionType.SingularPoint, corner.ProjectionType);
    }

    [Fact]
    public void InvalidInputsAreRejectedOrGiveEmptyResults ()
    {
      // Null inputs give null for intersections and NaN for distance. The 3D distance of a line
      // and an arc throws a plain Exception.
      Assert.Null (Intersection2d.IntersectCurveCurve (null, new Line2d (P (0, 0), P (1, 0))));
      Assert.Null (BelleRex.Geometry.Operation.Intersect.Intersection3d.IntersectCurveCurve (null, new Line3d (P (0, 0), P (1, 0)), Vector3d.Zaxis));
      Assert.True (double.IsNaN (Distance3d.Distance (null, new Line3d (P (0, 0), P (1, 0))).Distance));
      Assert.Throws<Exception> (() => Distance3d.Distance (new Line3d (P (0, 0), P (1, 0)), new Arc3d (new Arc2d (P (0, 0), 1))));
      // No points for a poly curve, two points for a polygon, and two indices for a mesh (fewer
      // than one triangle's three) are rejected.
      Assert.Throws<Exception> (() => new PolyCurve3d (new List<Point3d> ()));
      Assert.Throws<InvalidOperationException> (() => new SimplePolygon (new List<Point3d> { P (0, 0), P (1, 0) }));
      Assert.Throws<ArgumentOutOfRangeException> (() => new IndexedTriangleMesh (Square (1), new[] { 0, 1 }));
      Assert.Null (Curve2dFactory.ConvertCurveTo2d (null));
    }

    [Fact]
    public void J26_CentroidOfClosedOutline ()
    {
      // The repeated closing point is not counted twice: the unit square's centroid is (0.5,0.5),
      // and the 4 × 2 rectangle's is (2,1).
      Near (P (0.5, 0.5), Algorithms.Centroid (new List<Point3d> { P (0, 0), P (1, 0), P (1, 1), P (0, 1), P (0, 0) }));
      Near (P (2, 1), Algorithms.Centroid (new List<Point3d> { P (0, 0), P (4, 0), P (4, 2), P (0, 2), P (0, 0) }));
    }

    [Fact]
    public void J28_MinimumWidthByRotatingCalipers ()
    {
      Vector3d direction;
      double width;
      // The 4 × 1 rectangle's minimum width is 1, with the direction along X.
      Algorithms.RotatingCalipers (new List<Point3d> { P (0, 0), P (4, 0), P (4, 1), P (0, 1) }, out direction, out width);
      Near (1, width);
      Near (1, System.Math.Abs (direction.X));
    }

    [Fact]
    public void J32_StraightSkeletonOfSquare ()
    {
      // The corners are listed clockwise.
      var square = new PolyCurve2d (new[] { P (0, 0), P (0, 10), P (10, 10), P (10, 0), P (0, 0) });
      using (var bitmap = new Bitmap (100, 100))
      using (Graphics g = Graphics.FromImage (bitmap))
      {
        // Clockwise, as outer contours are kept; the last event adds one zero-length edge.
        List<Line2d> edges = new BelleRex.Geometry.Operation.StraightSkeleton.StraightSkeleton (g, square).SkeletonEdges
          .Where (e => e.Length () > 1e-9).ToList ();
        Assert.Equal (4, edges.Count);
        // All four skeleton edges of the square meet at its centre (5,5).
        Assert.All (edges, e => Assert.True (e.GetEndPoint ().AreClose (P (5, 5)) || e.GetStartPoint ().AreClose (P (5, 5))));

        var pentagon = new PolyCurve2d (new[] { P (4, 31), P (17, 37), P (24, 29), P (39, 26), P (25, 9), P (4, 31) });
        List<Line2d> arcs = new BelleRex.Geometry.Operation.StraightSkeleton.StraightSkeleton (g, pentagon).SkeletonEdges
          .Where (e => e.Length () > 1e-9).ToList ();
        // The pentagon's seven edges may share end points but must not cross anywhere else.
        Assert.Equal (7, arcs.Count);
        Func<Line2d, Line2d, bool> apart = (a, b) => new[] { a.GetStartPoint (), a.GetEndPoint () }.All (p => !p.AreClose (b.GetStartPoint ()) && !p.AreClose (b.GetEndPoint ()));
        Assert.DoesNotContain (arcs, a => arcs.Any (b => apart (a, b) && a.Intersect (b).HasIntersectionPoints ()));
      }
    }

    [Fact]
    public void J34_DcelTriangulationAndPointInsertion ()
    {
      var triangulator = new Triangulator ();
      triangulator.CreateTriangulationFromSimplePolygon (new[] { P (0, 0), P (4, 0), P (4, 4), P (0, 4) }.Select (p => Tuple.Create (p, (object) null)).ToList ());
      // The 4 × 4 square gives two triangles. A point inside one of them replaces it by three,
      // making four.
      Assert.Equal (2, triangulator.DCEL.Faces.Count (f => f.IsTriangular));
      Assert.True (triangulator.InsertPointInTriangle (P (3, 1), null));
      Assert.Equal (4, triangulator.DCEL.Faces.Count (f => f.IsTriangular));
      // Points outside the box of the triangle centroids.
      foreach (Point3d inside in new[] { P (1, 2), P (7, 1), P (0.5, 7.5) })
      {
        // The triangulation is rebuilt from Square(8) for each point, so each insertion again ends
        // with four triangles.
        triangulator.CreateTriangulationFromSimplePolygon (Square (8));
        Assert.True (triangulator.InsertPointInTriangle (inside));
        Assert.Equal (4, triangulator.DCEL.Faces.Count (f => f.IsTriangular));
      }
      foreach (Point3d[] inserted in new[] { new[] { P (3, 3.5) }, new[] { P (1, 6), P (1, 4) } })
      {
        triangulator.CreateTriangulationFromSimplePolygon (Square (8));
        Assert.All (inserted, p => Assert.True (triangulator.InsertPointInTriangle (p)));
        // After each insertion, every vertex's incident edge must start at that vertex.
        Assert.All (triangulator.DCEL.Vertices, v => Assert.Same (v, v.IncidentEdge.Origin));
      }

      triangulator.CreateTriangulationFromSimplePolygon (Square (8));
      bool onBorder;
      DCELFace start = triangulator.DCEL.Faces.Single (f => f.IsPointInside (P (7, 2), out onBorder));
      // The walk from the face holding (7,2) finds the face holding (1,6). A point outside the
      // square gives null.
      Assert.Same (triangulator.DCEL.Faces.Single (f => f.IsPointInside (P (1, 6), out onBorder)), triangulator.DCEL.FindFace (start, P (1, 6)));
      Assert.Null (triangulator.DCEL.FindFace (start, P (20, 6)));

      triangulator.CreateTriangulationFromSimplePolygon (new[] { P (0, 0), P (10, 0), P (10, 0.5), P (0, 0.5) }.Select (p => Tuple.Create (p, (object) null)).ToList ());
      int before = triangulator.DCEL.Vertices.Count;
      // The thin 10 × 0.5 strip has small angles, so refinement adds vertices.
      triangulator.RunRuppertsAlgorithm (Angle.FromDegrees (20), 0.5, 0.01);
      Assert.True (triangulator.DCEL.Vertices.Count > before);

      // Half the z of the cross product of two edges from the first vertex; this is positive for
      // counter-clockwise triangles.
      Func<DCELFace, double> area = f => 0.5 * (f.OuterComponent.Next.Origin.Point - f.OuterComponent.Origin.Point).Cross (f.OuterComponent.Prev.Origin.Point - f.OuterComponent.Origin.Point).Z;
      // A merge vertex (hexagon) and an end vertex whose upper neighbour's helper is a merge vertex (pentagon).
      foreach (var polygon in new[] { Tuple.Create (new[] { P (13, 36), P (0, 19), P (6, 8), P (38, 14), P (30, 38), P (11, 24) }, 4, 661.5),
                                      Tuple.Create (new[] { P (25, 12), P (36, 31), P (19, 18), P (12, 33), P (11, 19) }, 3, 167.5) })
      {
        triangulator.CreateTriangulationFromSimplePolygon (polygon.Item1.ToList ());
        List<DCELFace> bounded = triangulator.DCEL.Faces.Where (f => f.OuterComponent != null).ToList ();
        Assert.Equal (polygon.Item2, bounded.Count (f => f.IsTriangular));
        Assert.Equal (polygon.Item2, bounded.Count);
        Near (polygon.Item3, bounded.Sum (area));
      }
      // The point-list overload run again indexes each triangle's centroid once.
      triangulator.CreateTriangulationFromSimplePolygon (new List<Point3d> { P (0, 0), P (10, 0), P (10, 1), P (5, 3), P (0, 1) });
      // The centroid tree holds one value per triangle (five corners give three), with nothing
      // left from earlier runs.
      Assert.Equal (3, triangulator.QuadTreeTriangleCentroids.RootCell.GetNumberOfValues ());

      var dcel = new DCEL ();
      dcel.CreateFromSimplePolygon (Square (4));
      DCELFace square = dcel.Faces.Single (f => f.OuterComponent != null);
      // Before any diagonal, the square face's value sits at its centre (2,2).
      Near (P (2, 2), square.QuadValue.Point);
      // The diagonal from (0,0) to (4,4) leaves the old face as (0,0), (4,0), (4,4) with centroid
      // (8/3, 4/3). The new last face, (0,0), (4,4), (0,4), has (4/3, 8/3), each once its box is
      // recalculated.
      dcel.AddDiagonal (dcel.Vertices.Single (v => v.Point.AreClose (P (0, 0))), dcel.Vertices.Single (v => v.Point.AreClose (P (4, 4))));
      square.RecalculateBoundingBox ();
      Near (P (8 / 3.0, 4 / 3.0), square.QuadValue.Point);
      Near (P (8 / 3.0, 4 / 3.0), square.Centroid);
      DCELFace fresh = dcel.Faces.Last ();
      fresh.RecalculateBoundingBox ();
      Near (P (4 / 3.0, 8 / 3.0), fresh.QuadValue.Point);

      // A diagonal whose only common face is the outer face, across the notch.
      var notched = new DCEL ();
      notched.CreateFromSimplePolygon (new List<Point3d> { P (0, 0), P (2, 0), P (2, 2), P (1, 1), P (0, 2) });
      Func<double, double, DCELVertex> corner = (x, y) => notched.Vertices.Single (v => v.Point.AreClose (P (x, y)));
      DCELFace outside = notched.GetOuterFace ();
      notched.AddDiagonal (corner (2, 0), corner (1, 1));
      // (2,2) to (0,2) passes over the notch corner (1,1), outside the polygon. The outer face
      // stays the same object with no outer component.
      notched.AddDiagonal (corner (2, 2), corner (0, 2));
      Assert.Same (outside, notched.GetOuterFace ());
      Assert.Null (outside.OuterComponent);
    }

    [Fact]
    public void J38_VerticalizedSweepKeepsSectionsUpright ()
    {
      var frames = new List<Matrix3d> ();
      for (int i = 0; i <= 9; i++)
      {
        double a = i * System.Math.PI / 18;
        // Ten frames along a radius-50 quarter circle, rising 0.5 per 10° step, so the last frame
        // is at (0,50,4.5).
        frames.Add (Matrix3d.Translate (50 * System.Math.Cos (a), 50 * System.Math.Sin (a), i * 0.5) * Matrix3d.RotateZ (Angle.FromRadians (a + System.Math.PI / 2)));
      }
      var sweep = new OrientedSweepSurface (new Line3d (P (0, -1, 0), P (0, 1, 0)), frames);
      var upright = new VerticalizedOrientedSweepSurface (sweep, new BezierArcConfig (), new BezierArcConfig ());
      // The profile's X is horizontal, its Y is up.
      Curve3d centre = upright.SweepPointMax (P (0, 0, 0));
      Near (P (50, 0, 0), centre.GetStartPoint (), 1e-6);
      Near (P (0, 50, 4.5), centre.GetEndPoint (), 1e-6);
      // The profile's (0,1,0) ends up 1 higher and its (1,0,0) 1 further out, at (51,0,0).
      Near (P (50, 0, 1), upright.SweepPointMax (P (0, 1, 0)).GetStartPoint (), 0.01);
      Near (P (51, 0, 0), upright.SweepPointMax (P (1, 0, 0)).GetStartPoint (), 1e-6);

      Matrix3d turn = Matrix3d.RotateZ (Angle.FromDegrees (-90));
      var level = new OrientedSweepSurface (new Line3d (P (-1, 0, 0), P (1, 0, 0)),
        new List<Matrix3d> { Matrix3d.Translate (0, 0, 0) * turn, Matrix3d.Translate (10, 0, 0) * turn, Matrix3d.Translate (20, 0, 0) * turn });
      Near (P (10, 1, 0), level.Position (0.5, 0));
      // Made upright with Z as up, the flat sweep keeps its point (10,1,0).
      Near (P (10, 1, 0), new VerticalizedOrientedSweepSurface (level, Vector3d.Zaxis).Position (0.5, 0));

      Matrix3d along = Matrix3d.Rotate (-Vector3d.Zaxis, Vector3d.Xaxis, Vector3d.Yaxis, Vector3d.Zaxis);
      var profile = new Line3d (P (-1, 0, 0), P (1, 0, 0));
      var straight = new OrientedSweepSurface (profile, Enumerable.Range (0, 5).Select (i => Matrix3d.Translate (i, 0, 0) * along).ToList ());
      Surface copied = new VerticalizedOrientedSweepSurface (straight, true, true).Copy ();
      // Five frames give U from 0 to 4 and the profile gives V from 0 to 1, and the copy keeps
      // both.
      Assert.Equal (new[] { 0.0, 4, 0, 1 }, new[] { copied.ParameterRange.URange.Start, copied.ParameterRange.URange.End, copied.ParameterRange.VRange.Start, copied.ParameterRange.VRange.End });
      var ramp = new OrientedSweepSurface (profile, Enumerable.Range (0, 10).Select (i => Matrix3d.Translate (20 * System.Math.Cos (i * System.Math.PI / 18), 20 * System.Math.Sin (i * System.Math.PI / 18), i * 2.0 / 9)
        * Matrix3d.RotateZ (Angle.FromRadians (i * System.Math.PI / 18 + System.Math.PI / 2)) * along).ToList ());
      var bezier = new VerticalizedOrientedSweepSurface (ramp, new BezierArcConfig (), new BezierArcConfig (), true, true, 0.3);
      // The copy keeps the profile height 0.3. Setting the up direction to Z or reassigning the
      // same sweep leaves z at (0.25,1) unchanged.
      Near (0.3, ((VerticalizedOrientedSweepSurface) bezier.Copy ()).GetProfileHeight ());
      double z = bezier.Position (0.25, 1).Z;
      bezier.UpDirection = Vector3d.Zaxis;
      Near (z, bezier.Position (0.25, 1).Z);
      bezier.OrientedSweepSurface = ramp;
      Near (z, bezier.Position (0.25, 1).Z);

      var moved = new VerticalizedOrientedSweepSurface (straight, true, true);
      moved.Transform (Matrix3d.Translate (0, 0, 5));
      // The translation lifts the start to z 5. After the sweep is reassigned, the start comes
      // from the ramp, (20,0,0), without the earlier lift.
      Near (P (0, 0, 5), moved.SweepCurve.GetStartPoint ());
      moved.OrientedSweepSurface = ramp;
      Near (P (20, 0, 0), moved.SweepCurve.GetStartPoint ());

      var upY = new VerticalizedOrientedSweepSurface (straight, Vector3d.Yaxis, true, true);
      // An offset of 0 keeps the up direction Y and the positions.
      var offset = (VerticalizedOrientedSweepSurface) upY.Offset (0);
      Assert.Equal (1, offset.UpDirection.Y);
      Near (upY.Position (0, 0), offset.Position (0, 0));
    }
  }
}
