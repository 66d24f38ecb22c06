/*
 * Parses a color attribute of four channel values and a texture-mixing flag, clamping each channel
 * into the range 0 to 1.
 */
using System;
namespace exp2dae.Exp.Attributes
{
  public class ExpAttributeMaterialColor : ExpAttribute
  {
    public double R { get; set; }
    public double G { get; set; }
    public double B { get; set; }
    public double A { get; set; }

    public bool MixWithTexture { get; set; }

    public ExpAttributeMaterialColor(string attributeContent)
      : base(attributeContent, AttributeType.MaterialColor)
    {
    }

    public override void ParseContent()
    {
      // After the keyword, the token order is R G B A, then an integer flag; only the value 1
      // turns MixWithTexture on.
      using(var reader = new TokenReader(new System.IO.StringReader(AttributeContent), "=, \t\r\n", _NumFormat))
      {
        reader.Next();

        R = double.Parse(reader.Next(), _NumFormat);
        G = double.Parse(reader.Next(), _NumFormat);
        B = double.Parse(reader.Next(), _NumFormat);
        A = double.Parse(reader.Next(), _NumFormat);

        MixWithTexture = int.Parse(reader.Next(), _NumFormat) == 1;

        // Clamping happens after parsing, so out-of-range input is accepted and pinned: -0.2
        // becomes 0 and 1.5 becomes 1.
        R = Math.Max(R, 0.0);
        G = Math.Max(G, 0.0);
        B = Math.Max(B, 0.0);
        A = Math.Max(A, 0.0);

        R = Math.Min(R, 1.0);
        G = Math.Min(G, 1.0);
        B = Math.Min(B, 1.0);
        A = Math.Min(A, 1.0);

      }
    }

    /// <summary>
    /// Copies the parsed channels and flag, so a copy needs no second parse.
    /// </summary>
    public ExpAttributeMaterialColor(ExpAttributeMaterialColor source) : base(source)
    {
      R = source.R;
      G = source.G;
      B = source.B;
      A = source.A;
      MixWithTexture = source.MixWithTexture;
    }

    public override ExpAttribute Copy()
    {
      return new ExpAttributeMaterialColor(this);
    }
  }
}
