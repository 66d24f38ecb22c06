/*
 * Parses a list of independent quads, four scaled 3D points each, and splits every quad into two
 * triangles, each with its own face normal. ParseContent and Transform both end in
 * GenerateTriangles, which rebuilds Normals and TriangleIndices from Points.
 */
using System;
using System.Collections.Generic;
using BelleRex.Geometry.Math;

namespace exp2dae.Exp.Attributes
{
  public class ExpAttributeQuads : ExpAttributeGeometry
  {
    public ExpAttributeQuads(string attributeContent)
      : base(attributeContent, AttributeType.Quads)
    {
    }

    public ExpAttributeQuads(ExpAttributeQuads source)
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
        // Needs a non-zero multiple of four points: 4 or 8 pass, while 0 or 6 fail.
        return Points.Count % 4 == 0 && (Points.Count > 3);
      }
    }

    public void GenerateTriangles()
    {
      if (!IsValid)
        return;

      this.Normals = new List<Vector3d>();
      this.TriangleIndices = new List<Tuple<int, int>>();

      // Steps four points at a time, so quads share no vertices: 8 points give quads at 0 and 4, 4
      // normals and 12 indices.
      for (int i = 0; (i + 4) <= Points.Count; i += 4)
      {
        var p0 = Points[i + 0];
        var p1 = Points[i + 1];
        var p2 = Points[i + 2];
        var p3 = Points[i + 3];

        // Triangle (i, i+1, i+3) with normal (p1 - p0) x (p3 - p0); each quad is split along the
        // diagonal from p1 to p3.
        Normals.Add(Vector3d.Normalize((p1 - p0).Cross(p3 - p0)));
        TriangleIndices.Add(new Tuple<int, int>(i, Normals.Count - 1));
        TriangleIndices.Add(new Tuple<int, int>(i + 1, Normals.Count - 1));
        TriangleIndices.Add(new Tuple<int, int>(i + 3, Normals.Count - 1));

        // Triangle (i+1, i+2, i+3) keeps the quad's cyclic order, and (p3 - p2) x (p1 - p2) equals
        // its winding normal.
        Normals.Add(Vector3d.Normalize((p3 - p2).Cross(p1 - p2)));
        TriangleIndices.Add(new Tuple<int, int>(i + 1, Normals.Count - 1));
        TriangleIndices.Add(new Tuple<int, int>(i + 2, Normals.Count - 1));
        TriangleIndices.Add(new Tuple<int, int>(i + 3, Normals.Count - 1));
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
      return new ExpAttributeQuads(this);
    }
  }
}
