using System;
using System.Globalization;

namespace exp2dae.Exp.Attributes
{
  /// <summary>
  /// One record line of a block. The subclass reads the line in ParseContent; a line that does not
  /// parse leaves the attribute undefined.
  /// </summary>
  public class ExpAttribute
  {
    protected static readonly IFormatProvider _NumFormat = CultureInfo.InvariantCulture;

    public string AttributeContent { get; private set; }
    public AttributeType AttributeType { get; private set; }
    public bool IsDefined { get; private set; }

    public ExpAttribute()
    {
      AttributeContent = "";
      AttributeType = AttributeType.Undefined;
    }

    protected ExpAttribute(string attributeContent, AttributeType type)
    {
      AttributeContent = attributeContent;
      AttributeType = type;
      Parse();
    }

    protected ExpAttribute(ExpAttribute source)
    {
      AttributeContent = source.AttributeContent;
      AttributeType = source.AttributeType;
      if (source.IsDefined)
        Parse();
    }

    private void Parse()
    {
      try
      {
        ParseContent();
        IsDefined = true;
      }
      catch (Exception)
      {
        IsDefined = false;
      }
    }

    public virtual void ParseContent()
    {
    }

    public virtual ExpAttribute Copy()
    {
      return new ExpAttribute(this);
    }

    public bool IsGeometry()
    {
      return this is ExpAttributeGeometry;
    }

    /// <summary>
    /// Picks the class from the record's first token (up to the first '=', ',', space or TAB). An
    /// unknown, blank or comment line gives an undefined attribute, never null.
    /// </summary>
    public static ExpAttribute GetAttribute(string line)
    {
      int end = line.IndexOfAny(new[] { '=', ',', ' ', '\t', '\r', '\n' });
      string keyword = end < 0 ? line : line.Substring(0, end);
      switch (keyword)
      {
        case "MATERIALCOLOR": return new ExpAttributeMaterialColor(line);
        case "TEXTUREFILENAME": return new ExpAttributeTextureFilename(line);
        case "TEXTURECOORDINATES": return new ExpAttributeTextureCoordinates(line);
        case "NORMALS": return new ExpAttributeNormals(line);
        case "ZREF": return new ExpAttributeZRef(line);
        case "POLYGON": return new ExpAttributePolygon(line);
        case "QUADS": return new ExpAttributeQuads(line);
        case "QUADSTRIP": return new ExpAttributeQuadStrip(line);
        case "TRIANGLES": return new ExpAttributeTriangles(line);
        case "TRIANGLESTRIP": return new ExpAttributeTriangleStrip(line);
        case "TRIANGLEFAN": return new ExpAttributeTriangleFan(line);
        case "CYLINDER":
        case "CYLINDERNUMSEGS": return new ExpAttributeCylinder(line);
        case "SPHERE":
        case "SPHERENUMSEGS": return new ExpAttributeSphere(line);
        case "EXP_GEOMETRY": return new ExpAttributeExpGeometry(line);
        default: return new ExpAttribute();
      }
    }
  }
}
