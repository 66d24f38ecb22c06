/*
 * Combines a parsed material color, a texture filename, or both into one material tied to an
 * owning item. It has no text of its own, so each constructor passes empty content to the base.
 * The constructors cover color plus texture, color only and texture only, plus a copy constructor
 * that can attach the copy to a different parent.
 */
namespace exp2dae.Exp.Attributes
{
  public class ExpAttributeMaterial : ExpAttribute
  {
    public double R { get; set; }
    public double G { get; set; }
    public double B { get; set; }
    public double A { get; set; }

    public bool MixWithTexture { get; set; }

    public string FileName { get; set; }

    public ExpItem ParentItem { get; set; }

    public ExpAttributeMaterial(ExpAttributeMaterialColor materialColor, ExpAttributeTextureFilename filename, ExpItem parentItem)
      : base("", AttributeType.Material)
    {
      R = materialColor.R;
      G = materialColor.G;
      B = materialColor.B;
      A = materialColor.A;
      // Mixing is kept only when the color attribute asks for it and a texture name is present; an
      // empty FileName turns it off.
      MixWithTexture = materialColor.MixWithTexture && (filename.FileName != "");
      FileName = filename.FileName;
      ParentItem = parentItem;
    }

    public ExpAttributeMaterial(ExpAttributeMaterialColor materialColor, ExpItem parentItem)
      : base("", AttributeType.Material)
    {
      R = materialColor.R;
      G = materialColor.G;
      B = materialColor.B;
      A = materialColor.A;
      MixWithTexture = false;
      FileName = "";
      ParentItem = parentItem;
    }

    public ExpAttributeMaterial(ExpAttributeTextureFilename filename, ExpItem parentItem)
      : base("", AttributeType.Material)
    {
      // With no color attribute, the material defaults to opaque white.
      R = G = B = A = 1.0;
      MixWithTexture = false;
      FileName = filename.FileName;

      ParentItem = parentItem;
    }

    public ExpAttributeMaterial(ExpAttributeMaterial source, ExpItem parentItem) : base(source)
    {
      R = source.R;
      G = source.G;
      B = source.B;
      A = source.A;
      MixWithTexture = source.MixWithTexture;
      FileName = source.FileName;
      ParentItem = parentItem;
    }

    /// <summary>
    /// The copy keeps the same ParentItem; the two-argument constructor is the way to give it
    /// another parent.
    /// </summary>
    public override ExpAttribute Copy()
    {
      return new ExpAttributeMaterial(this, ParentItem);
    }
  }
}
