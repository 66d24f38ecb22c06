/*
 * Tests the library's basic 3D maths: matrix transforms of vectors and points, planes through
 * three points, quaternion rotations, tolerance-based point and vector comparisons, parameter
 * ranges, angles, and culture-independent point text. Near compares doubles to 9 decimals and
 * points by a 1e-9 distance, far below the 0.01 model tolerance that the comparison tests probe.
 */
using System;
using System.Collections.Generic;
using BelleRex.Geometry;
using BelleRex.Geometry.Math;
using Xunit;

// The library keeps its tolerances in one global that some calls change for a while, so the test
// classes run one after another.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

namespace Tests.Geometry
{
  public class MathTests
  {
    static void Near (double expected, double actual)
    {
      Assert.Equal (expected, actual, 9);
    }

    static void Near (Point3d expected, Point3d actual)
    {
      // The message shows both points, which Assert.True alone would not.
      Assert.True (expected.Distance (actual) < 1e-9, expected + " expected, got " + actual);
    }

    [Fact]
    public void MatrixTurnsVectorsButDoesNotMoveThem ()
    {
      // The 90 degree turn about Z takes (1,0,0) to (0,1,0); the translation leaves the vector
      // untouched.
      Vector3d v = Matrix3d.Translate (1, 2, 3) * Matrix3d.RotateZ (Angle.FromDegrees (90)) * new Vector3d (1, 0, 0);
      Near (new Point3d (0, 1, 0), new Point3d (v));
      // A point does take the translation, and the two-argument overload leaves z at 0.
      Near (new Point3d (-1, 2, 0), Matrix3d.Translate (-1f, 2f) * Point3d.Origin);
    }

    [Fact]
    public void PlaneFromThreePointsTellsTheSideOfAPoint ()
    {
      // The cross product of (2,0,0) and (0,2,0) is (0,0,4), which normalizes to (0,0,1); the
      // plane is z = 1.
      Plane plane = Plane.From3Points (new Point3d (0, 0, 1), new Point3d (2, 0, 1), new Point3d (0, 2, 1)).Value;
      Near (new Point3d (0, 0, 1), new Point3d (plane.Normal));
      Assert.Equal (PointOnPlaneSide.Above, plane.PointOnSide (new Point3d (5, 5, 3)));
      // The side code compares below zero for points under the plane.
      Assert.True (plane.PointOnSide (new Point3d (5, 5, -3)) < 0);
      // z = 1.005 is within the 0.01 model tolerance of the plane, so it counts as on it.
      Assert.Equal (PointOnPlaneSide.OnPlane, plane.PointOnSide (new Point3d (5, 5, 1.005)));
      // -3 - 1 = -4: the distance is signed by the normal.
      Near (-4, plane.SignedDistance (new Point3d (5, 5, -3)));
      Near (new Point3d (5, 5, 1), plane.Project (new Point3d (5, 5, -3)));

      // Three collinear points give no plane.
      Assert.Null (Plane.From3Points (new Point3d (0, 0, 0), new Point3d (1, 1, 1), new Point3d (3, 3, 3)));
    }

    [Fact]
    public void QuaternionRotationAgreesWithTheMatrixRotation ()
    {
      Matrix3d byMatrix = Matrix3d.Rotate (new Vector3d (1, 1, 0), Angle.FromDegrees (120));
      // GetRotate turns the matrix into a quaternion, and a matrix built back from it must map p
      // the same way.
      Matrix3d byQuaternion = new Matrix3d (byMatrix.GetRotate ());
      Point3d p = new Point3d (1, 2, 3);
      Near (byMatrix * p, byQuaternion * p);

      // Matrix3d.Rotate(from, to) goes through Quaternion.MakeRotate.
      Near (new Point3d (0, 1, 0), Matrix3d.Rotate (Vector3d.Xaxis, Vector3d.Yaxis) * new Point3d (1, 0, 0));
      // For opposite vectors any half turn maps (1,0,0) to (-1,0,0), so the axis picked does not
      // matter here.
      Near (new Point3d (-1, 0, 0), Matrix3d.Rotate (Vector3d.Xaxis, -Vector3d.Xaxis) * new Point3d (1, 0, 0));

      Quaternion half = new Quaternion ();
      half.Slerp (Matrix3d.Identity ().GetRotate (), Matrix3d.RotateZ (Angle.FromDegrees (90)).GetRotate (), 0.5);
      // Halfway between no turn and 90 degrees about Z is 45 degrees about Z.
      Near (Matrix3d.RotateZ (Angle.FromDegrees (45)) * p, new Matrix3d (half) * p);
    }

    [Fact]
    public void TolerantComparisonsStopAtTheModelAndParallelTolerance ()
    {
      Point3d p = new Point3d (1, 1, 0);
      // The model tolerance is 0.01: a point 0.0099 away is close, one 0.0101 away is not.
      Assert.True (p.AreClose (new Point3d (1.0099, 1, 0)));
      Assert.False (p.AreClose (new Point3d (1.0101, 1, 0)));
      // AreClose measures in 3D, so a 1 unit gap in z fails; AreCloseXY drops z.
      Assert.False (p.AreClose (new Point3d (1, 1, 1)));
      Assert.True (p.AreCloseXY (new Point3d (1, 1, 1)));
      // Each coordinate is off by 0.009, under 0.01, while the straight distance is about 0.0156.
      Assert.True (p.IsEqual (new Point3d (1.009, 0.991, 0.009)));
      // == has no tolerance, so a 1e-7 difference is enough to make the points differ.
      Assert.False (p == new Point3d (1.0000001, 1, 0));

      // Opposite directions count as parallel.
      Assert.True (new Vector3d (2, 0, 0).IsParallel (new Vector3d (-5, 0, 0)));
      // An angle of about 1e-5 radians is already not parallel.
      Assert.False (new Vector3d (1, 0, 0).IsParallel (new Vector3d (1, 1e-5, 0)));
      // Only the XY parts, (1,0) and (3,0), are compared.
      Assert.True (new Vector3d (1, 0, 5).IsParallelXY (new Vector3d (3, 0, -1)));
    }

    [Fact]
    public void ParameterRangeKeepsReversedBoundsAndAcceptsToleranceOvershoot ()
    {
      var reversed = new ParameterRange (1, 0);
      // Length is end minus start, 0 - 1 = -1. Interpolate(0.25) is 1 + 0.25 * -1 = 0.75, and
      // Normalize inverts it.
      Near (-1, reversed.Length ());
      Near (0.75, reversed.Interpolate (0.25));
      Near (0.25, reversed.Normalize (0.75));
      // Reversed bounds are valid only when the flag allows them.
      Assert.False (reversed.IsValid (false));
      Assert.True (reversed.IsValid (true));
      Assert.False (new ParameterRange2d (1, 0, 0, 1).IsValid ());

      var range = new ParameterRange (0, 2);
      // The end may be overshot by less than the 0.01 tolerance, and Clamp then snaps 2.005 to 2.
      Assert.True (range.InRange (2.005));
      Assert.False (range.InRange (2.02));
      Assert.True (range.InRange (2.5, 2.0));
      Assert.Equal (2.0, range.Clamp (2.005));
      // Clamping one range by another gives their overlap, or null when there is none.
      Assert.Null (range.Clamp (new ParameterRange (3, 4)));
      Assert.Equal (new ParameterRange (1, 2), range.Clamp (new ParameterRange (1, 4)).Value);
      Assert.True (new ParameterRange (0.1, 0.3).IsOverlapping (new ParameterRange (1.9, 2.2), 2.0));
      Assert.False (new ParameterRange (0.1, 0.3).IsOverlapping (new ParameterRange (1.5, 1.8), 2.0));

      // Segment 1 of a poly-curve split at 1.25: the pieces become 1..2 and 2..3.
      Near (0.5, ParameterRange.UpdateParameterIfSplitAt (1.25, 0.5));
      // 1.125 is halfway through 1..1.25, the first piece, so it becomes 1.5; 0.5 lies before the
      // split segment and keeps its value.
      Near (1.5, ParameterRange.UpdateParameterIfSplitAt (1.25, 1.125));
      // 1.625 is halfway through 1.25..2, the second piece, so it becomes 2 + 0.5 = 2.5.
      Near (2.5, ParameterRange.UpdateParameterIfSplitAt (1.25, 1.625));
      // Parameters past the split segment shift up by one.
      Near (3.5, ParameterRange.UpdateParameterIfSplitAt (1.25, 2.5));
    }

    [Fact]
    public void AnglesFromVectorsRunOnceRoundButSumsDoNotWrap ()
    {
      // The angle comes from the XY part alone, (1,-1), and runs in 0..360, giving 315 rather than
      // -45.
      Near (315, new Angle (new Vector3d (1, -1, 7)).InDegrees);
      Near (180, new Vector3d (-2, 0, 0).AngleOnUnitCircleXY ().InDegrees);
      // Without a reference axis the angle is unsigned, 135. Measured counterclockwise about +Z it
      // is 225, and about -Z, (0,-1,0) lies 90 from (1,0,0).
      Near (135, new Vector3d (1, 0, 0).Angle (new Vector3d (-1, -1, 0)).InDegrees);
      Near (225, new Vector3d (1, 0, 0).Angle (new Vector3d (-1, -1, 0), false, Vector3d.Zaxis).InDegrees);
      Near (90, new Vector3d (1, 0, 0).Angle (new Vector3d (0, -1, 0), false, -Vector3d.Zaxis).InDegrees);

      // Sums are not reduced to one turn: 270 + 180 stays 450.
      Angle sum = Angle.Degrees270 + Angle.Degrees180;
      Near (450, sum.InDegrees);
      Assert.True ((Angle.Degrees90 - Angle.Degrees180).IsNegative ());
      // Dividing two angles gives their plain ratio.
      Near (0.5, Angle.Degrees90 / Angle.Degrees180);
      // == is exact: a sweep a hair short of 360 degrees is not a full turn.
      Assert.True (Angle.Degrees180 + Angle.Degrees180 == Angle.Degrees360);
      Assert.False (Angle.FromDegrees (359.9999) == Angle.Degrees360);
    }

    [Fact]
    public void PointTextReadsBackInAnyCulture ()
    {
      var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
      try
      {
        System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo ("de-DE");
        // de-DE would print 1,5, yet the text still uses a point for decimals and a comma between
        // coordinates.
        Assert.Equal ("1.5,-2", new Point2d (1.5, -2).ToString ());
        Assert.Equal ("1.5,-2,0.25", new Point3d (1.5, -2, 0.25).ToString ());
        // Reading two-coordinate text gives a 3D point with z 0.
        Assert.True (new Point3d (1.5, -2, 0) == Point3d.FromString (new Point2d (1.5, -2).ToString ()));
      }
      finally
      {
        // The culture is restored so later tests on this thread see the old one.
        System.Threading.Thread.CurrentThread.CurrentCulture = culture;
      }
    }
  }
}
