/*
 * Reads a texture file name from the token after the keyword.
 */
namespace exp2dae.Exp.Attributes
{
  public class ExpAttributeTextureFilename : ExpAttribute
  {
    public string FileName { get; set; }

    public ExpAttributeTextureFilename(string attributeContent) 
      : base(attributeContent, AttributeType.TextureFileName) { }


    public override void ParseContent()
    {

      // This separator set leaves out the space character used by most of the other attributes.
      using (var reader =
        new TokenReader(new System.IO.StringReader(this.AttributeContent), "=,\t\r\n", _NumFormat))
      {
        reader.Next();
        FileName = reader.Next();
        // A missing name becomes an empty string, which ExpAttributeMaterial checks when deciding
        // whether to mix the color with a texture.
        if (FileName == null)
          FileName = "";
      }
    }

    public ExpAttributeTextureFilename(ExpAttributeTextureFilename source) : base(source) 
    {
      this.FileName = source.FileName;
    }

    public override ExpAttribute Copy()
    {
      return new ExpAttributeTextureFilename(this);
    }
  }
}
