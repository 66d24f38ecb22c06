/*
 * Parses a list of normal vectors given as consecutive X Y Z triples after a keyword.
 */
using System;
using BelleRex.Geometry.Math;
using System.Collections.Generic;

namespace exp2dae.Exp.Attributes
{
  public class ExpAttributeNormals : ExpAttribute
  {
    public List<Vector3d> Normals { get; set; }

    public ExpAttributeNormals(string attributeContent) : base(attributeContent, AttributeType.Normals) { }

    public ExpAttributeNormals(ExpAttributeNormals source) : base(source) { }

    /// <summary>
    /// Reverses the order of the normals in place, so ParseContent must have filled Normals first.
    /// </summary>
    public void Reverse()
    {
      Normals.Reverse();
    }

    public override void ParseContent()
    {
      Normals = new List<Vector3d>();
      using (var reader = new TokenReader(
        new System.IO.StringReader(AttributeContent), "=, \t\r\n", _NumFormat))
      {
        reader.Next();
        while (reader.Peek() != null)
        {
          Vector3d p = new Vector3d();
          // Any exception while reading a triple is caught and that normal is stored as
          // Vector3d.Zero. The list therefore still gets one entry per attempted triple and
          // parsing continues.
          try
          {
            p.X = double.Parse(reader.Next(), _NumFormat);
            p.Y = double.Parse(reader.Next(), _NumFormat);
            p.Z = double.Parse(reader.Next(), _NumFormat);
          }
          catch (Exception)
          {
            p = Vector3d.Zero;
          }

          Normals.Add(p);

        }
      }
    }

    public override ExpAttribute Copy()
    {
      return new ExpAttributeNormals(this);
    }

    

  }
}
