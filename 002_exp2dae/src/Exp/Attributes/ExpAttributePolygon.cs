/*
 * Parses a single planar polygon from a winding flag and a list of scaled 3D points, then
 * triangulates it with SimplePolygonTriangulator. ParseContent and Transform both end by calling
 * GenerateTriangles, which rebuilds Normals and TriangleIndices from Points. The whole polygon
 * shares one normal, stored at index 0.
 */
using System;
using System.Collections.Generic;
using BelleRex.Geometry.Math;
using BelleRex.Geometry.Surface;
using BelleRex.Geometry.Operation.Tessellation;

namespace exp2dae.Exp.Attributes
{
  public class ExpAttributePolygon : ExpAttributeGeometry
  {
    public ExpAttributePolygon(string attributeContent)
      : base(attributeContent, AttributeType.Polygon)
    {
    }

    public ExpAttributePolygon(ExpAttributePolygon source)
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

        // A flag of 0 marks the points as clockwise; any other integer means counter-clockwise.
        Clockwise = int.Parse(reader.Next(), _NumFormat) == 0;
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
        // At least three points are needed to enclose an area.
        return (Points.Count > 2);
      }
    }

    public void GenerateTriangles()
    {
      // On invalid input, the earlier Normals and TriangleIndices are left as they were.
      if (!IsValid)
        return;

      this.Normals = new List<Vector3d>();
      this.TriangleIndices = new List<Tuple<int, int>>();

      SimplePolygon poly = new SimplePolygon(this.Points);
      SimplePolygonTriangulator triangulater = new SimplePolygonTriangulator(poly);
      TriangleMesh mesh = triangulater.Triangulate();

      // For counter-clockwise input, the plane normal is negated here and each triangle below
      // swaps I1 and I2, so winding and normal flip together.
      if (Clockwise)
        Normals.Add(poly.Plane.Normal);
      else
        Normals.Add(-poly.Plane.Normal);

      foreach (var tri in mesh.Triangles)
      {
        // Each index pairs the triangulator's vertex index, which refers into Points, with normal
        // 0.
        var i0 = new Tuple<int, int>(tri.I0, 0);
        var i1 = new Tuple<int, int>(tri.I1, 0);
        var i2 = new Tuple<int, int>(tri.I2, 0);

        if (Clockwise)
        {
          this.TriangleIndices.Add(i0);
          this.TriangleIndices.Add(i1);
          this.TriangleIndices.Add(i2);
        }
        else
        {
          this.TriangleIndices.Add(i0);
          this.TriangleIndices.Add(i2);
          this.TriangleIndices.Add(i1);
        }
      }
    }

    public override void Transform(BelleRex.Geometry.Math.Matrix3d matrix)
    {
      // Builds a new list so the matrix is applied to every point before re-triangulating.
      List<Point3d> tmp = new List<Point3d>();

      foreach (var pt in this.Points)
        tmp.Add(matrix * pt);

      this.Points = tmp;

      GenerateTriangles();
    }

    public override ExpAttribute Copy()
    {
      return new ExpAttributePolygon(this);
    }
  }
}
