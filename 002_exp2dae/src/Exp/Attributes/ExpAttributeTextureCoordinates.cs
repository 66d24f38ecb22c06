/*
 * Parses texture coordinates given as U V pairs after a keyword, negating V as it is read.
 */
using System;
using BelleRex.Geometry.Math;
using System.Collections.Generic;

namespace exp2dae.Exp.Attributes
{
  public class ExpAttributeTextureCoordinates : ExpAttribute
  {

    public List<Point2d> Points { get; set; }


    public ExpAttributeTextureCoordinates(string attributeContent) : base(attributeContent, AttributeType.TextureCoordinates) { }

    public override void ParseContent()
    {
      Points = new List<Point2d>();
      using (var reader = new TokenReader(
        new System.IO.StringReader(AttributeContent), "=, \t\r\n", _NumFormat))
      {
        reader.Next();
        // Reads two tokens per point, and any parse failure propagates out of ParseContent.
        while (reader.Peek() != null)
        {
          Point2d p = new Point2d();

          try
          {
            p.X = double.Parse(reader.Next(), _NumFormat);
            // V is stored negated, so an input pair 0.25 0.75 becomes (0.25, -0.75).
            p.Y = -double.Parse(reader.Next(), _NumFormat);
          }
          catch (Exception)
          {
            throw;
          }

          Points.Add(p);

        }
      }
    }

    public ExpAttributeTextureCoordinates(ExpAttributeTextureCoordinates source) 
      : base(source) { }

    public override ExpAttribute Copy()
    {
      return new ExpAttributeTextureCoordinates(this);
    }
  }
}
