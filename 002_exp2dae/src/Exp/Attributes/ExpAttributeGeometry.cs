using System;
using System.Collections.Generic;
using BelleRex.Geometry.Math;

namespace exp2dae.Exp.Attributes
{
  /// <summary>
  /// A record that yields triangles: points in scaled units, a pool of normals and one
  /// (point index, normal index) pair per triangle corner.
  /// </summary>
  public abstract class ExpAttributeGeometry : ExpAttribute
  {
    public List<Point3d> Points { get; set; }
    public List<Vector3d> Normals { get; set; }
    public List<Tuple<int, int>> TriangleIndices { get; set; }
    public List<Point2d> TextCoords { get; set; }
    public bool Clockwise { get; set; }

    protected ExpAttributeGeometry(string attributeContent, AttributeType type)
      : base(attributeContent, type)
    {
    }

    protected ExpAttributeGeometry(ExpAttributeGeometry source)
      : base(source)
    {
      if (source.TextCoords != null)
        TextCoords = new List<Point2d>(source.TextCoords);
    }

    public abstract bool IsValid { get; }

    public abstract void Transform(Matrix3d matrix);
  }
}
