/*
 * Parses a sphere's center and radius, then meshes it by sweeping a half-circle profile around the
 * X axis. The profile lies in the XY plane, with Segments points running from angle 0 to pi.
 * Copies of the profile rotated about X form rings, which are stitched together into triangles.
 * Transform moves only the center and rebuilds the mesh.
 */
using System;
using System.Collections.Generic;
using BelleRex.Geometry.Math;

namespace exp2dae.Exp.Attributes
{
  public class ExpAttributeSphere : ExpAttributeGeometry
  {
    public Point3d _Position = new Point3d();
    public Point3d Position
    {
      get { return _Position; }
    }

    public double Radius { get; set; }
    public int Segments { get; set; }

    public ExpAttributeSphere(string attributeContent)
      : base(attributeContent, AttributeType.Sphere)
    {
    }

    public ExpAttributeSphere(ExpAttributeSphere source)
      : base(source)
    {
    }

    public override void ParseContent()
    {
      _Position = new Point3d();
      using (var reader = new TokenReader(new System.IO.StringReader(AttributeContent), "=, \t\r\n", _NumFormat))
      {
        reader.Next();
        // Content starting with SPHERENUMSEGS carries the segment count before the center;
        // otherwise 8 segments are used.
        if (AttributeContent.StartsWith("SPHERENUMSEGS"))
          Segments = int.Parse(reader.Next(), _NumFormat);
        else
          Segments = 8;

        _Position.X = double.Parse(reader.Next(), _NumFormat) * GlobalAttributes.Instance.Scale;
        _Position.Y = double.Parse(reader.Next(), _NumFormat) * GlobalAttributes.Instance.Scale;
        _Position.Z = double.Parse(reader.Next(), _NumFormat) * GlobalAttributes.Instance.Scale;
        Radius = double.Parse(reader.Next(), _NumFormat) * GlobalAttributes.Instance.Scale;
      }

      GenerateTriangles();
    }

    public override bool IsValid
    {
      get { return true; }
    }

    public void GenerateTriangles()
    {
      Points = new List<Point3d>();
      Normals = new List<Vector3d>();
      TriangleIndices = new List<Tuple<int, int>>();

      // Dividing by Segments - 1 puts the profile's last point exactly at pi: with 8 segments the
      // step is pi/7, and points sit at 0, pi/7, ..., 7pi/7.
      double angleDelta = Math.PI / (Segments - 1);
      Matrix3d transform = Matrix3d.Translate(Position.X, Position.Y, Position.Z);

      List<Point3d> localPoints = new List<Point3d>();
      List<Vector3d> localNormals = new List<Vector3d>();

      for (int j = 0; j < Segments; j++)
      {
        double cosA = Math.Cos(j * angleDelta);
        double sinA = Math.Sin(j * angleDelta);
        var localNormal = new Vector3d(Angle.FromRadians(j * angleDelta));
        localNormals.Add(localNormal);
        var localPt = new Point3d(Radius * cosA, Radius * sinA, 0.0);
        localPoints.Add(localPt);
      }

      foreach (var locPt in localPoints)
        Points.Add(transform * locPt);

      // The first ring's normals are stored as computed, without the transform.
      Normals.AddRange(localNormals);

      // Rings j = 1 to 2*Segments - 2 rotate the profile by j * angleDelta, so the last ring
      // reaches 2pi and coincides with the first. With 8 segments this gives 15 rings of 8 points,
      // 120 points in all.
      for (int j = 1; j < (Segments * 2) - 1; j++)
      {
        var revTransform = transform * Matrix3d.RotateX(Angle.FromRadians(j * angleDelta));
        foreach (var locPt in localPoints)
          Points.Add(revTransform * locPt);
        foreach (var locN in localNormals)
          Normals.Add(revTransform * locN);

        // Ring j starts at j * Segments in Points, and each of its Segments - 1 profile intervals
        // is joined to ring j - 1 by two triangles. Each tuple uses the same index for point and
        // normal, because both lists grow in step.
        int baseCurrentIdx = (j - 1) * Segments;
        int baseNextIdx = j * Segments;
        for (int i = 0; i < Segments - 1; i += 1)
        {
          int curPtIdx = baseCurrentIdx + i;
          int nextPtIdx = baseCurrentIdx + 1 + i;
          int curRevIdx = baseNextIdx + i;
          int nextRevIdx = baseNextIdx + 1 + i;

          var t1 = new Tuple<int, int>(curPtIdx, curPtIdx);
          var t2 = new Tuple<int, int>(nextRevIdx, nextRevIdx);
          var t3 = new Tuple<int, int>(curRevIdx, curRevIdx);

          TriangleIndices.Add(t1);
          TriangleIndices.Add(t2);
          TriangleIndices.Add(t3);

          var t4 = new Tuple<int, int>(curPtIdx, curPtIdx);
          var t5 = new Tuple<int, int>(nextPtIdx, nextPtIdx);
          var t6 = new Tuple<int, int>(nextRevIdx, nextRevIdx);

          TriangleIndices.Add(t4);
          TriangleIndices.Add(t5);
          TriangleIndices.Add(t6);
        }
      }
    }

    public override void Transform(BelleRex.Geometry.Math.Matrix3d matrix)
    {
      // Only the center goes through the matrix; Radius keeps its value when the mesh is rebuilt.
      _Position = matrix * _Position;

      GenerateTriangles();
    }

    public override ExpAttribute Copy()
    {
      return new ExpAttributeSphere(this);
    }
  }
}
