/*
 * Stores points, one texture coordinate per point, and triangles as index triples into Points. The
 * constructor derives texture coordinates from each point's offset from the lower corner of the
 * bounding box. Transform moves only the points, so the texture coordinates keep their original
 * values.
 */
using System.Collections.Generic;
using BelleRex.Geometry.Math;

namespace BelleRex.Geometry.Operation.Tessellation
{
  public class TriangleMesh
  {
    public struct Triangle
    {
      int i0, i1, i2;

      public int I0
      {
        get { return i0; }
        set { i0 = value; }
      }

      public int I1
      {
        get { return i1; }
        set { i1 = value; }
      }

      public int I2
      {
        get { return i2; }
        set { i2 = value; }
      }

      public Triangle(int i0, int i1, int i2)
      {
        this.i0 = i0; this.i1 = i1; this.i2 = i2;
      }
    }

    private List<Point2d> texCoords;
    private List<Point3d> points;
    public List<Point3d> Points
    {
      get { return points; }
      set { points = value; }
    }
    public List<Point2d> TextureCoordinates
    {
      get { return texCoords; }
      set { texCoords = value; }
    }
    private List<Triangle> triangles = new List<Triangle>();
    public List<Triangle> Triangles
    {
      get { return triangles; }
      set { triangles = value; }
    }

    /// <summary>
    /// The input is enumerated twice, once for the box and once for copying, so it must yield the
    /// same points both times. With a lower corner of (1,2,0), the point (4,6,5) gets the texture
    /// coordinate (3,4).
    /// </summary>
    public TriangleMesh(IEnumerable<Point3d> pointList)
    {
      points = new List<Point3d>();
      var bbox = new BoundingBox3d(pointList);
      texCoords = new List<Point2d>();
      foreach (Point3d p in pointList)
      {
        points.Add(p);
        Vector3d v = p - bbox.LowerLeftCorner;
        v.ProjectOntoXY();
        texCoords.Add(new Point2d(v.X, v.Y));
      }
    }

    /// <summary>
    /// Replaces each point in place with m times that point.
    /// </summary>
    public void Transform(Matrix3d m)
    {
      for (int i = 0; i < points.Count; i++)
      {
        points[i] = m * points[i];
      }
    }
  }
}
