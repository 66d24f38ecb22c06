/*
 * Runs the library's NTS-backed 2D operations (buffer, boolean, centroid, offset and Minkowski
 * sum) on small faces whose areas can be worked out by hand. It also round-trips faces through the
 * NTS converter. Ring builds a closed PolyCurve2d from x,y pairs, Square wraps one in a Face2d,
 * and Converter wires the NTS geometry factory over the simple coordinate types. The last test
 * feeds empty and degenerate input.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelleRex.Geometry.Convert;
using BelleRex.Geometry.Curve;
using BelleRex.Geometry.Math;
using BelleRex.Geometry.Operation.Boolean.NTS;
using BelleRex.Geometry.Operation.Buffer.NTS;
using BelleRex.Geometry.Operation.Centroid;
using BelleRex.Geometry.Operation.MinkowskiSum.NTS;
using BelleRex.Geometry.Surface;
using GeoAPI.Coordinates;
using GisSharpBlog.NetTopologySuite.Geometries;
using NetTopologySuite.Coordinates.Simple;
using Xunit;
using OffsetNts = BelleRex.Geometry.Operation.Offset.NTS.Offset2d;

namespace Tests.Geometry
{
  public class NtsTests
  {
    /// <summary>
    /// Takes alternating x and y values and repeats the first point at the end so the contour
    /// closes.
    /// </summary>
    static PolyCurve2d Ring (params double[] xy)
    {
      var points = new List<Point3d> ();
      for (int i = 0; i < xy.Length; i += 2)
        points.Add (new Point3d (xy[i], xy[i + 1]));
      points.Add (points[0]);
      return new PolyCurve2d (points);
    }

    static Face2d Square (double x, double y, double size)
    {
      // Corners run counterclockwise from (x, y).
      return new Face2d (Ring (x, y, x + size, y, x + size, y + size, x, y + size));
    }

    static NTSGeometryConverter<Coordinate> Converter ()
    {
      return new NTSGeometryConverter<Coordinate> (
        new GeometryFactory<Coordinate> (new CoordinateSequenceFactory (new CoordinateFactory ())));
    }

    [Fact]
    public void BufferOfSquareAddsStripsAndRoundCorners ()
    {
      Face2d buffer = Buffer2d.Buffer (Square (0, 0, 10), 1, 0.1, true);

      // Rounded corners give the 10 x 10 square, four 10 x 1 strips and four quarter circles of
      // radius 1, so 100 + 40 + pi. The arcs are drawn as chords, so only one decimal is checked.
      Assert.Equal (100 + 40 + System.Math.PI, buffer.ComputeFaceArea (), 1);
      // Square corners give the 12 x 12 square, and a negative distance shrinks it to 8 x 8.
      Assert.Equal (144, Buffer2d.Buffer (Square (0, 0, 10), 1, 0.1, false).ComputeFaceArea (), 6);
      Assert.Equal (64, Buffer2d.Buffer (Square (0, 0, 10), -1, 0.1, false).ComputeFaceArea (), 6);
    }

    [Fact]
    public void BooleanOfOverlappingSquares ()
    {
      Face2d a = Square (0, 0, 10), b = Square (5, 5, 10);

      // The squares overlap in a 5 x 5 square: 100 - 25, 25, and 100 + 100 - 25.
      Assert.Equal (75, Boolean2.Subtract (a, b).FaceList.Single ().ComputeFaceArea (), 6);
      Assert.Equal (25, Boolean2.Intersect (a, b).FaceList.Single ().ComputeFaceArea (), 6);
      Assert.Equal (175, Boolean2.Union (a, b).FaceList.Single ().ComputeFaceArea (), 6);
      Assert.Equal (175, Boolean2.Union (new[] { a, b }).FaceList.Single ().ComputeFaceArea (), 6);
      // IsInside asks whether the second face lies inside the first.
      Assert.True (Boolean2.IsInside (a, Square (1, 1, 2)));
      Assert.False (Boolean2.IsInside (Square (1, 1, 2), a));
    }

    [Fact]
    public void CentroidOfClosedCurveIsCentreOfArea ()
    {
      Point3d c = CentroidFactory.CenterPoint (Ring (0, 0, 4, 0, 4, 2, 0, 2));

      // The 4 x 2 rectangle's centre of area is (2, 1).
      Assert.Equal (2, c.X, 9);
      Assert.Equal (1, c.Y, 9);
    }

    [Fact]
    public void OffsetOfOpenPolylineBuffersBothSides ()
    {
      var polyline = new PolyCurve2d (new[] { new Point3d (0, 0), new Point3d (10, 0), new Point3d (10, 5) });

      // Flat ends: 2 x 15 long strips, less the 1 x 1 inner corner counted twice, plus the
      // outer round corner drawn with two chords (quarter circle of radius 1 -> 0.7071).
      Face2d face = OffsetNts.BuildOffsetFaceForCurve (polyline, 1, null);

      Assert.Equal (30 - 1 + System.Math.Sqrt (0.5), face.ComputeFaceArea (), 6);
    }

    [Fact]
    public void MinkowskiSumOfSquareAndTriangleIsPentagon ()
    {
      MinkowskiSumResult2d result = MinkowskiSum2d.MinkowskiSum (Square (0, 0, 10), new Face2d (Ring (0, 0, 1, 0, 0, 1)));

      Face2d sum = result.FaceList.Single ();
      // The 11 x 11 square less the 0.5 corner cut off by the triangle's hypotenuse: 121 - 0.5.
      Assert.Equal (120.5, sum.ComputeFaceArea (), 9);
      // The contour is sampled so the five corners can be looked up as plain pairs.
      var corners = sum.Contour.PointApproximate (100).Select (p => (p.X, p.Y)).ToList ();
      foreach (var corner in new[] { (0.0, 0.0), (11.0, 0.0), (11.0, 10.0), (10.0, 11.0), (0.0, 11.0) })
        Assert.Contains (corner, corners);
      Assert.Single (result.ConvolveCurves);
    }

    [Fact]
    public void MinkowskiSumOfNonConvexFaceFillsTheNotch ()
    {
      // A U shape whose 3 wide slot is closed by a 3 x 0.5 bar: the sum is the full 8 x 5.5 box.
      Face2d u = new Face2d (Ring (0, 0, 5, 0, 5, 5, 4, 5, 4, 1, 1, 1, 1, 5, 0, 5));
      Face2d bar = new Face2d (Ring (0, 0, 3, 0, 3, 0.5, 0, 0.5));

      Assert.Equal (44, MinkowskiSum2d.MinkowskiSum (u, bar).FaceList.Single ().ComputeFaceArea (), 9);
      // A unit square leaves a 2 wide slot: 36 - 2 x 4.
      Assert.Equal (28, MinkowskiSum2d.MinkowskiSum (u, Square (0, 0, 1)).FaceList.Single ().ComputeFaceArea (), 9);
      // A 2 x 2 square can't sit in a 1 x 1 hole, so the hole is filled: the 12 x 12 square.
      Face2d holed = new Face2d (Ring (0, 0, 10, 0, 10, 10, 0, 10), Ring (4, 4, 5, 4, 5, 5, 4, 5));
      Face2d filled = MinkowskiSum2d.MinkowskiSum (holed, Square (0, 0, 2)).FaceList.Single ();
      Assert.Equal (144, filled.ComputeFaceArea (), 9);
      // Checking Holes shows the hole is gone, not only that the area adds up.
      Assert.Empty (filled.Holes);
    }

    [Fact]
    public void FaceWithHoleSurvivesRoundTrip ()
    {
      var converter = Converter ();
      var face = new Face2d (Ring (0, 0, 10, 0, 10, 10, 0, 10), Ring (2, 2, 4, 2, 4, 4, 2, 4));

      // The 2 x 2 hole must come back as a hole, leaving 100 - 4 = 96.
      Face2d back = converter.PolygonToFace2d (converter.Face2dToPolygon (face, 1));

      Assert.Single (back.Holes);
      Assert.Equal (96, back.ComputeFaceArea (), 9);
    }

    [Fact]
    public void ConverterClosesAnUnclosedContour ()
    {
      var converter = Converter ();
      var points = new List<Point3d> { new Point3d (0, 0), new Point3d (10, 0), new Point3d (10, 10), new Point3d (0, 10) };

      var ring = converter.ClosedCurveToLinearRing (points);

      List<Point3d> coords = converter.CoordinateSequenceToPointList (ring.Coordinates);
      // Four open points come back as five, the first repeated at the end.
      Assert.Equal (5, coords.Count);
      Assert.Equal (coords[0].X, coords[4].X);
      Assert.Equal (coords[0].Y, coords[4].Y);
      // The closing point is appended to the caller's list too, so it now holds five.
      Assert.Equal (5, points.Count);
      // Three points, (0,0), (10,0) and (10,10), give null.
      Assert.Null (converter.ClosedCurveToLinearRing (points.Take (3).ToList ()));
    }

    [Fact]
    public void EmptyOrDegenerateFacesGiveEmptyResults ()
    {
      var converter = Converter ();
      Face2d square = Square (0, 0, 10);

      // An empty face and a contour of just two distinct points both give no polygon.
      Assert.Null (converter.Face2dToPolygon (new Face2d (), 1));
      Assert.Null (converter.Face2dToPolygon (new Face2d (Ring (0, 0, 4, 0)), 1));
      // A null face gives a null buffer.
      Assert.Null (Buffer2d.Buffer ((Face2d)null, 1, 0.1, true));
      // With an empty second operand, Subtract returns no faces rather than the square.
      Assert.Empty (Boolean2.Subtract (square, new Face2d ()).FaceList);
      Assert.False (Boolean2.Intersects (square, new Face2d ()));
      // A contour of a single point gives no polygon: every rotation is tried once, then the
      // result is empty.
      Assert.Empty (MinkowskiSum2d.MinkowskiSum (square, new Face2d (new PolyCurve2d (new Point3d (0, 0)))).FaceList);
    }
  }
}
