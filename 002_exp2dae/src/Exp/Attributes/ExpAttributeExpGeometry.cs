/*
 * Parses a reference to another geometry, given as an ID followed by a flat list of transformation
 * numbers. When the list is a full 4x4 matrix, the translation part is multiplied by the global
 * scale.
 */
using System;
using System.Collections.Generic;
using BelleRex.Geometry.Math;

namespace exp2dae.Exp.Attributes
{
  /// <summary>
  /// EXP_GEOMETRY "wallpiece_004whiteflat_geo1" 1 0 0 -0.4425830169204599 0 1 0 2.85766 0 0 1 -4.60861 0 0 0 1
  /// </summary>
  public class ExpAttributeExpGeometry : ExpAttribute
  {
    public string ExpGeometryID { get; set; }
    public List<double> Transformation { get; set; }

    public ExpAttributeExpGeometry(string attributeContent) : base(attributeContent, AttributeType.ExpGeometry) { }

    public override void ParseContent()
    {
      Transformation = new List<double>();
      ExpGeometryID = "";
      // This separator set leaves out the space character that the other attributes include.
      using (var reader = new TokenReader(new System.IO.StringReader(AttributeContent), "=,\t\r\n", _NumFormat))
      {
        reader.Next();
        ExpGeometryID = reader.Next();
        int cc = 0;
        while (reader.Peek() != null)
        {
          try
          {
            double tmp = double.Parse(reader.Next(), _NumFormat);

            
            Transformation.Add(tmp);
            cc++;
          }
          catch (Exception)
          {
            throw;
          }
        }

        // Only a 16-value list is scaled. In the row-major layout shown in the summary, indices 3,
        // 7 and 11 end the first three rows and hold the translation, e.g. -4.60861 at index 11.
        // Lists of other lengths are kept unscaled.
        if (Transformation.Count == 16)
        {
          Transformation[3] *= GlobalAttributes.Instance.Scale;
          Transformation[7] *= GlobalAttributes.Instance.Scale;
          Transformation[11] *= GlobalAttributes.Instance.Scale;
        }
      }
    }

    
  }
}
