/*
 * Parses a quad strip of scaled 3D points, in which each new pair of points closes a quad with the
 * previous pair. Every quad is split into two triangles, each with its own face normal.
 * ParseContent and Transform both end in GenerateTriangles, which rebuilds Normals and
 * TriangleIndices from Points.
 */
using System;
using System.Collections.Generic;
using BelleRex.Geometry.Math;


namespace exp2dae.Exp.Attributes
{
  public class ExpAttributeQuadStrip : ExpAttributeGeometry
  {
    public ExpAttributeQuadStrip(string attributeContent)
      : base(attributeContent, AttributeType.QuadStrip)
    {
    }

    public ExpAttributeQuadStrip(ExpAttributeQuadStrip source)
      : base(source)
    {
    }

    public override void ParseContent()
    {
      Points = new List<Point3d>();
      using (var reader = new TokenReader(
        new System.IO.StringReader(AttributeContent), "=, \t\r\n", _NumFormat))
      {
        reader.Next();

        while (reader.Peek() != null)
        {
          Point3d p = new Point3d();

          try
          {
            p.X = double.Parse(reader.Next(), _NumFormat) * GlobalAttributes.Instance.Scale;
            p.Y = double.Parse(reader.Next(), _NumFormat) * GlobalAttributes.Instance.Scale;
            p.Z = double.Parse(reader.Next(), _NumFormat) * GlobalAttributes.Instance.Scale;
          }
          catch (Exception)
          {
            throw;
          }

          Points.Add(p);

        }
      }

      GenerateTriangles();
    }


    public override bool IsValid
    {
      get
      {
        // A strip needs whole pairs and at least two of them, e.g. 4 or 6 points; 2 or 5 points
        // are rejected.
        return Points.Count % 2 == 0 && (Points.Count > 3);
      }
    }

    public void GenerateTriangles()
    {
      if (!IsValid)
        return;

      this.Normals = new List<Vector3d>();
      this.TriangleIndices = new List<Tuple<int, int>>();

      // The window advances one pair at a time, so neighbouring quads share an edge: 6 points give
      // quads starting at 0 and 2, making 4 triangles and 4 normals.
      for (int i = 0; (i + 4) <= Points.Count; i += 2)
      {
        var p0 = Points[i];
        var p1 = Points[i + 1];
        var p2 = Points[i + 2];
        var p3 = Points[i + 3];

        // The first triangle is (i, i+1, i+2) with normal (p1 - p0) x (p2 - p0); Normals.Count - 1
        // is the index of the normal just added.
        Normals.Add(Vector3d.Normalize((p1 - p0).Cross(p2 - p0)));

        this.TriangleIndices.Add(new Tuple<int, int>(i, Normals.Count - 1));
        this.TriangleIndices.Add(new Tuple<int, int>(i + 1, Normals.Count - 1));
        this.TriangleIndices.Add(new Tuple<int, int>(i + 2, Normals.Count - 1));

        // The second triangle's order (i+3, i+2, i+1) is a rotation of (i+2, i+1, i+3), which
        // keeps the strip's winding consistent, and the normal (p3 - p2) x (p3 - p1) follows that
        // order.
        Normals.Add(Vector3d.Normalize((p3 - p2).Cross(p3 - p1)));
        this.TriangleIndices.Add(new Tuple<int, int>(i + 3, Normals.Count - 1));
        this.TriangleIndices.Add(new Tuple<int, int>(i + 2, Normals.Count - 1));
        this.TriangleIndices.Add(new Tuple<int, int>(i + 1, Normals.Count - 1));
      }
    }

    public override void Transform(BelleRex.Geometry.Math.Matrix3d matrix)
    {
      List<Point3d> tmp = new List<Point3d>();

      foreach (var pt in this.Points)
        tmp.Add(matrix * pt);

      this.Points = tmp;

      GenerateTriangles();
    }

    public override ExpAttribute Copy()
    {
      return new ExpAttributeQuadStrip(this);
    }
  }
}
