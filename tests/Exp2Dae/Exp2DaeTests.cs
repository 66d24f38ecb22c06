/*
 * Drives the exp2dae converter on small EXP inputs written into a folder of its own and checks the
 * COLLADA 1.4.1 XML it writes. Reset nulls each converter singleton through reflection before
 * every run. Main then invokes the converter assembly's entry point as a command line would, while
 * Convert calls ExpParser.Parse2 directly and takes the documents from ColladaCollector.Instance,
 * saving and reloading each one. Assertions read the reloaded XML through the namespace C and the
 * helpers TriangleCount and Floats. The traced numbers show the converter's unit and layout rules,
 * such as EXP coordinates in thousandths coming out divided by 1000.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using exp2dae.Collada;
using exp2dae.Exp;
using exp2dae.Exp.Attributes;
using Xunit;

namespace Tests.Exp2Dae
{
  // The converter keeps its state in singletons, so every test starts them afresh and the tests of
  // this class run one after another.
  public class Exp2DaeTests : IDisposable
  {
    /// <summary>
    /// Every COLLADA element lives in this namespace, so lookups are written as C + "name"; a bare
    /// local name would match nothing.
    /// </summary>
    static readonly XNamespace C = "http://www.collada.org/2005/11/COLLADASchema";
    /// <summary>
    /// A new GUID per instance, formatted without hyphens, gives each xUnit test method its own
    /// temporary folder, because xUnit runs each method on a fresh instance.
    /// </summary>
    readonly string dir = Path.Combine (Path.GetTempPath (), "exp2dae-" + Guid.NewGuid ().ToString ("N"));

    public Exp2DaeTests ()
    {
      Directory.CreateDirectory (dir);
      Reset ();
    }

    // Every run of the converter starts with fresh singletons, as a new process does.
    static void Reset ()
    {
      // Each of the three singletons keeps its instance in a private static _Instance field;
      // setting that field to null drops whatever the last run left there.
      foreach (var type in new[] { typeof (ColladaCollector), typeof (GlobalAttributes), typeof (ExpCollector) })
        type.GetField ("_Instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue (null, null);
    }

    public void Dispose ()
    {
      // The recursive delete removes the inputs, the documents and any textures the converter
      // wrote beside them.
      Directory.Delete (dir, true);
    }

    string Write (string name, params string[] lines)
    {
      string file = Path.Combine (dir, name);
      // WriteAllLines ends each given line with a line break. The full path is returned so it can
      // be handed straight to the converter.
      File.WriteAllLines (file, lines);
      return file;
    }

    static void Main (params string[] args)
    {
      Reset ();
      // Invoke takes the argument list, so the string array is wrapped in an object array. Passed
      // bare, its strings would be read as separate arguments instead of as the one string[]
      // parameter of the entry point.
      typeof (ExpParser).Assembly.EntryPoint.Invoke (null, new object[] { args });
    }

    // Parses the lines as Program.Main does and returns the documents, reloaded from XML.
    XDocument[] Convert (params string[] lines)
    {
      Reset ();
      // Unlike Main, this goes through the parser directly. An output path is given, but the
      // documents are taken from the collector rather than from disk, and Parse2 must report
      // success.
      var parser = new ExpParser (Write ("in.exp", lines), Path.Combine (dir, "in.dae"));
      parser.Path = dir;
      Assert.True (parser.Parse2 ());
      // Each document is saved as doc0.dae, doc1.dae and so on, then reloaded, so the assertions
      // see serialised XML rather than the in-memory objects.
      return ColladaCollector.Instance.ColladaDocuments.Select ((doc, i) => {
        string file = Path.Combine (dir, "doc" + i + ".dae");
        doc.Save (file);
        return XDocument.Load (file);
      }).ToArray ();
    }

    static int TriangleCount (XDocument doc)
    {
      // Sums the count attributes of all triangles elements, so separate meshes add up; a document
      // with none gives 0.
      return doc.Descendants (C + "triangles").Sum (t => (int)t.Attribute ("count"));
    }

    static double[] Floats (XElement e)
    {
      // Splits on single spaces and parses with the invariant culture, so values read the same
      // under any locale. A doubled space would give an empty piece and make Parse throw.
      return e.Value.Split (' ').Select (s => double.Parse (s, System.Globalization.CultureInfo.InvariantCulture)).ToArray ();
    }

    [Fact]
    public void MainConvertsASceneToACollada141Document ()
    {
      // Coordinates are written in thousandths: 1000,0,0 comes out as 1 0 0 in the first float
      // array checked below.
      string exp = Write ("scene.exp", "VERSION=1", "#BEGIN", "MATERIALCOLOR=0.8,0.2,0.2,1,0", "TEXTUREFILENAME=",
        "TRIANGLES=0,0,0,1000,0,0,0,1000,0", "#END");
      Main (exp, Path.Combine (dir, "out.dae"));

      var doc = XDocument.Load (Path.Combine (dir, "out.dae"));
      var root = doc.Root;
      Assert.Equal (C + "COLLADA", root.Name);
      Assert.Equal ("1.4.1", (string)root.Attribute ("version"));
      Assert.NotNull (root.Element (C + "asset").Element (C + "created"));
      Assert.Equal ("Z_UP", root.Element (C + "asset").Element (C + "up_axis").Value);
      Assert.DoesNotContain (root.Elements (), e => e.Name.LocalName.StartsWith ("library_") && !e.HasElements);
      Assert.Equal (new double[] { 0, 0, 0, 1, 0, 0, 0, 1, 0 }, Floats (doc.Descendants (C + "float_array").First ()));
      // Each of the three corners carries two indices. The positions run 0, 1, 2, and the other
      // input stays 0 for all three corners.
      Assert.Equal ("0 0 1 0 2 0", doc.Descendants (C + "p").Single ().Value);
      // The first four MATERIALCOLOR values form the colour; the fifth does not appear in it.
      Assert.Equal ("0.8 0.2 0.2 1", doc.Descendants (C + "color").Single ().Value);
      // Every url and target points at an id in the document.
      var ids = doc.Descendants ().Select (e => (string)e.Attribute ("id")).Where (id => id != null).ToList ();
      // url, target and source attributes are checked alike after stripping any leading '#', so
      // every reference must resolve to an id.
      foreach (var a in doc.Descendants ().Attributes ().Where (a => a.Name == "url" || a.Name == "target" || a.Name == "source"))
        Assert.Contains (a.Value.TrimStart ('#'), ids);

      // A dot in a folder name is not an extension.
      Directory.CreateDirectory (Path.Combine (dir, "v1.2"));
      // The output named "out" in folder v1.2 gets .dae appended, so the ".2" of the folder is not
      // taken for an extension.
      Main (Write (Path.Combine ("v1.2", "scene.exp"), File.ReadAllLines (exp)), Path.Combine (dir, "v1.2", "out"));
      Assert.True (File.Exists (Path.Combine (dir, "v1.2", "out.dae")));
      // Without an output argument, the document is named after the input (scene.dae) and written
      // in the input's folder.
      Main (Write (Path.Combine ("v1.2", "scene"), File.ReadAllLines (exp)));
      Assert.True (File.Exists (Path.Combine (dir, "v1.2", "scene.dae")));
    }

    [Fact]
    public void MainWritesOneDocumentPerLevel ()
    {
      string exp = Write ("house.exp", "#BEGIN",
        "#BEGIN_LEVEL=1,\"Ground\"", "TRIANGLES=0,0,0,1000,0,0,0,1000,0", "#END_LEVEL=1",
        "#BEGIN_LEVEL=1,\"First\"", "QUADS=0,0,0,1000,0,0,1000,1000,0,0,1000,0", "#END_LEVEL=1", "#END");
      Main (exp, Path.Combine (dir, "house.dae"));

      // Two levels give housePart0.dae and housePart1.dae instead of house.dae. The level holding
      // one quad has two triangles.
      Assert.False (File.Exists (Path.Combine (dir, "house.dae")));
      Assert.Equal (1, TriangleCount (XDocument.Load (Path.Combine (dir, "housePart0.dae"))));
      Assert.Equal (2, TriangleCount (XDocument.Load (Path.Combine (dir, "housePart1.dae"))));
    }

    [Fact]
    public void MainWritesTheTintedTextureBesideTheDocument ()
    {
      // The folder path ends with a separator because it is joined to file names by plain
      // concatenation, both here and in the TEXTUREPATH record.
      string textures = Path.Combine (dir, "textures") + Path.DirectorySeparatorChar;
      Directory.CreateDirectory (textures);
      using (var white = new Bitmap (4, 4)) {
        using (var g = Graphics.FromImage (white))
          g.Clear (Color.White);
        white.Save (textures + "wood.png", ImageFormat.Png);
        white.Save (Path.Combine (dir, "stone.bmp"), ImageFormat.Bmp);
      }
      Directory.CreateDirectory (Path.Combine (dir, "out"));
      string exp = Write ("tex.exp", "TEXTUREPATH=" + textures, "#BEGIN", "MATERIALCOLOR=0.5,0.5,1,1,1", "TEXTUREFILENAME=wood.png",
        "TEXTURECOORDINATES=0,0,1,0,0,1", "TRIANGLES=0,0,0,1000,0,0,0,1000,0", "#END");
      Main (exp, Path.Combine (dir, "out", "tex.dae"));

      var doc = XDocument.Load (Path.Combine (dir, "out", "tex.dae"));
      // The tinted copy is named after the colour as 0 to 255 values. 0.5 times 255 is 127.5,
      // written as 127, and 1 gives 255, so wood becomes wood127127255.jpg.
      Assert.Equal ("wood127127255.jpg", doc.Descendants (C + "init_from").First ().Value);
      using (var tinted = new Bitmap (Path.Combine (dir, "out", "wood127127255.jpg"))) {
        var pixel = tinted.GetPixel (1, 1);
        // A white texture tinted by 0.5,0.5,1 should give red near 127 and blue near 255; the
        // ranges leave room for JPEG loss.
        Assert.InRange (pixel.R, 117, 137);
        Assert.InRange (pixel.B, 245, 255);
      }
      Assert.Equal ("TEXCOORDSET0", (string)doc.Descendants (C + "texture").Single ().Attribute ("texcoord"));
      // With texture coordinates, the triangles carry a third input, read through the set
      // TEXCOORDSET0.
      Assert.Equal (3, doc.Descendants (C + "triangles").Single ().Elements (C + "input").Count ());

      // A texture beside the output, without TEXTUREPATH, is read from there.
      Main (Write ("stone.exp", "#BEGIN", "MATERIALCOLOR=1,1,1,1,1", "TEXTUREFILENAME=stone.bmp", "TRIANGLES=0,0,0,1000,0,0,0,1000,0", "#END"),
        Path.Combine (dir, "stone.dae"));
      // With colour 1,1,1 the name gets no colour digits, and the BMP found beside the output is
      // written out as stone.jpg.
      Assert.Equal ("stone.jpg", XDocument.Load (Path.Combine (dir, "stone.dae")).Descendants (C + "init_from").First ().Value);
      Assert.True (File.Exists (Path.Combine (dir, "stone.jpg")));
      // A texture with mix 0 is copied as for a white colour.
      Main (Write ("mix0.exp", "TEXTUREPATH=" + textures, "#BEGIN", "MATERIALCOLOR=1,1,1,1,0", "TEXTUREFILENAME=wood.png",
        "TRIANGLES=0,0,0,1000,0,0,0,1000,0", "#END"), Path.Combine (dir, "mix0.dae"));
      // A mix of 0 keeps the texture as it is: wood.png is copied under its own name into the
      // output's folder, dir.
      Assert.Equal ("wood.png", XDocument.Load (Path.Combine (dir, "mix0.dae")).Descendants (C + "init_from").First ().Value);
      Assert.True (File.Exists (Path.Combine (dir, "wood.png")));
    }

    [Theory]
    [InlineData ("POLYGON=0,0,0,0,2000,0,0,2000,1000,0,1000,1500,0,0,1000,0", 3)]
    [InlineData ("QUADS=0,0,0,1000,0,0,1000,1000,0,0,1000,0,0,0,1,1000,0,1,1000,1000,1,0,1000,1", 4)]
    [InlineData ("QUADSTRIP=0,0,0,1000,0,0,0,1000,0,1000,1000,0,0,2000,0,1000,2000,0", 4)]
    [InlineData ("TRIANGLES=0,0,0,1000,0,0,0,1000,0,0,0,1,1000,0,1,0,1000,1", 2)]
    [InlineData ("TRIANGLESTRIP=0,0,0,1000,0,0,0,1000,0,1000,1000,0,0,2000,0", 3)]
    [InlineData ("TRIANGLEFAN=0,0,0,1000,0,0,1000,1000,0,500,1500,0,0,1000,0", 3)]
    [InlineData ("CYLINDER=0,0,0,100,50,1000", 40)]
    [InlineData ("CYLINDERNUMSEGS=6,0,0,0,100,100,1000,90,45", 12)]
    [InlineData ("SPHERE=0,0,0,500", 196)]
    [InlineData ("SPHERENUMSEGS=4,0,0,0,500", 36)]
    public void EachGeometryRecordYieldsItsTriangles (string record, int triangles)
    {
      // The record alone in one block must give the listed count. For strips and fans, n corners
      // give n − 2 triangles, so 5 give 3; six quad-strip corners make two quads and so four
      // triangles.
      var doc = Convert ("#BEGIN", record, "#END").Single ();
      Assert.Equal (triangles, TriangleCount (doc));
      // Moving the record rebuilds the same triangles.
      var geometry = (ExpAttributeGeometry)ExpAttribute.GetAttribute (record);
      geometry.Transform (BelleRex.Geometry.Math.Matrix3d.Identity ());
      Assert.Equal (triangles * 3, geometry.TriangleIndices.Count);
    }

    [Theory]
    [InlineData ("TRIANGLES=0,0,0,1000,0,0,0,1000,0", "CYLINDERNUMSEGS=3,0,0,0,100,100,1000")]
    [InlineData ("CYLINDERNUMSEGS=3,0,0,0,100,100,1000", "TRIANGLES=0,0,0,1000,0,0,0,1000,0")]
    public void TextureCoordinatesIndexEveryCornerOrNone (string first, string second)
    {
      // Both orders must give the same result, so the assertions sort the triangles elements by
      // count before comparing.
      var doc = Convert ("#BEGIN", first, second, "#END").Single ();
      // The triangle has no texture coordinates, the cylinder has its own.
      var triangles = doc.Descendants (C + "triangles").OrderBy (t => (int)t.Attribute ("count")).ToList ();
      // The one triangle and the three-segment cylinder's six triangles land in separate triangles
      // elements, the first with two inputs and the second with three.
      Assert.Equal (new[] { 1, 6 }, triangles.Select (t => (int)t.Attribute ("count")));
      Assert.Equal (new[] { 2, 3 }, triangles.Select (t => t.Elements (C + "input").Count ()));
      Assert.All (triangles, t => Assert.DoesNotContain ("-1", t.Element (C + "p").Value.Split (' ')));
      // Placed as one block, they share one <triangles>; the triangle samples one (0,0) coordinate.
      doc = Convert ("#BEGIN", "#GEOMETRY=\"m\"", first, second, "#END_GEOMETRY", "EXP_GEOMETRY,\"m\",1,0,0,0,0,1,0,0,0,0,1,0,0,0,0,1", "#END").Single ();
      Assert.Equal (3, doc.Descendants (C + "triangles").Single ().Elements (C + "input").Count ());
      Assert.Equal (7 * 3 * 3, doc.Descendants (C + "p").Single ().Value.Split (' ').Length);
      Assert.DoesNotContain ("-1", doc.Descendants (C + "p").Single ().Value.Split (' '));
      // Given texture coordinates stay in the placed block in either order.
      foreach (var quads in new[] { new[] { "TEXTURECOORDINATES=0,0,1,0,1,1,0,1", "QUADS=0,0,0,1000,0,0,1000,1000,0,0,1000,0", "QUADS=0,0,1,1000,0,1,1000,1000,1,0,1000,1" },
                                    new[] { "QUADS=0,0,1,1000,0,1,1000,1000,1,0,1000,1", "TEXTURECOORDINATES=0,0,1,0,1,1,0,1", "QUADS=0,0,0,1000,0,0,1000,1000,0,0,1000,0" } }) {
        // The texture coordinate record comes before the first quad in one case and between the
        // quads in the other. Both cases must give three inputs and the text "1 -1" in the last
        // float array.
        doc = Convert (new[] { "#BEGIN", "#GEOMETRY=\"q\"" }.Concat (quads).Concat (new[] { "#END_GEOMETRY", "EXP_GEOMETRY,\"q\",1,0,0,0,0,1,0,0,0,0,1,0,0,0,0,1", "#END" }).ToArray ()).Single ();
        Assert.Equal (3, doc.Descendants (C + "triangles").Single ().Elements (C + "input").Count ());
        Assert.Contains ("1 -1", doc.Descendants (C + "float_array").Last ().Value);
        Assert.DoesNotContain ("-1", doc.Descendants (C + "p").Single ().Value.Split (' '));
      }
    }

    [Fact]
    public void FlatQuadsAndPolygonsFaceOneWay ()
    {
      var doc = Convert ("#BEGIN", "QUADS=0,0,0,1000,0,0,1000,1000,0,0,1000,0",
        "POLYGON=0,0,0,0,2000,0,0,2000,1000,0,1000,1500,0,0,1000,0", "#END").Single ();
      // The normals source is the second source of the mesh: every normal is +Z.
      var normals = Floats (doc.Descendants (C + "source").ElementAt (1).Element (C + "float_array"));
      for (int i = 0; i < normals.Length; i += 3)
        Assert.Equal (new double[] { 0, 0, 1 }, normals.Skip (i).Take (3).Select (v => Math.Round (v, 9)));
    }

    [Fact]
    public void ExpGeometryPlacesTheGeometryBlockWithItsMatrix ()
    {
      // Two placements of one block: the first uses a comma list after ZREF 200, the second is
      // separated by tabs.
      var doc = Convert ("#BEGIN", "#GEOMETRY=\"box\"", "TRIANGLES=0,0,0,1000,0,0,0,1000,0", "#END_GEOMETRY",
        "ZREF=200", "EXP_GEOMETRY,\"box\",1,0,0,500,0,1,0,0,0,0,1,0,0,0,0,1",
        "EXP_GEOMETRY\t\"box\"\t0,-1,0,0,1,0,0,0,0,0,1,0,0,0,0,1", "#END").Single ();

      var placed = doc.Descendants (C + "node").Where (n => n.Element (C + "matrix") != null).ToList ();
      Assert.Equal (2, placed.Count);
      // The matrix is written row by row with the translation in the fourth column: 500 becomes
      // 0.5, and ZREF 200 becomes 0.2 in the third row.
      Assert.Equal (new double[] { 1, 0, 0, 0.5, 0, 1, 0, 0, 0, 0, 1, 0.2, 0, 0, 0, 1 }, Floats (placed[0].Element (C + "matrix")));
      // Index 11 is that third-row translation, so the second placement also picks up the ZREF.
      Assert.Equal (0.2, Floats (placed[1].Element (C + "matrix"))[11]);
      // The block is built once and is not drawn in place.
      Assert.Single (doc.Descendants (C + "geometry"));
      Assert.All (placed, n => Assert.Equal ("#" + (string)doc.Descendants (C + "geometry").Single ().Attribute ("id"),
        (string)n.Element (C + "instance_geometry").Attribute ("url")));
      Assert.Empty (doc.Descendants (C + "node").Last ().Elements (C + "instance_geometry"));

      // Without a ZREF the height is 0.
      doc = Convert ("#BEGIN", "#GEOMETRY=\"box\"", "TRIANGLES=0,0,0,1000,0,0,0,1000,0", "#END_GEOMETRY",
        "EXP_GEOMETRY,\"box\",1,0,0,500,0,1,0,0,0,0,1,0,0,0,0,1", "#END").Single ();
      Assert.Equal (new double[] { 1, 0, 0, 0.5, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1 }, Floats (doc.Descendants (C + "matrix").Single ()));
    }

    [Fact]
    public void GetAttributeMatchesTheWholeKeywordAndNeverGivesNull ()
    {
      // QUADSTRIP must not be taken as QUADS, and the keyword may be followed by '=', a space or a
      // tab.
      Assert.IsType<ExpAttributeQuadStrip> (ExpAttribute.GetAttribute ("QUADSTRIP=0,0,0,1,0,0,0,1,0,1,1,0"));
      Assert.IsType<ExpAttributeQuads> (ExpAttribute.GetAttribute ("QUADS 0 0 0 1 0 0 1 1 0 0 1 0"));
      Assert.IsType<ExpAttributeTriangleStrip> (ExpAttribute.GetAttribute ("TRIANGLESTRIP\t0,0,0,1,0,0,0,1,0"));
      // A longer word and a lower-case keyword both give an attribute object that reports
      // Undefined, not null.
      foreach (var line in new[] { "TRIANGLESX=0,0,0,1,0,0,0,1,0", "triangles=0,0,0,1,0,0,0,1,0" }) {
        var attr = ExpAttribute.GetAttribute (line);
        Assert.False (attr.IsDefined);
        Assert.Equal (AttributeType.Undefined, attr.AttributeType);
      }
    }

    [Fact]
    public void UnknownRecordsAndShortGeometryAreDropped ()
    {
      // Only the last line makes a triangle. The comment, the blank line and HEIGHT are unknown;
      // the first TRIANGLES has two points, QUADS has three, POLYGON has seven numbers, and the
      // strip holds a non-numeric value.
      var doc = Convert ("#BEGIN", "// a comment", "", "HEIGHT=12", "TRIANGLES=0,0,0,1000,0,0", "QUADS=0,0,0,1000,0,0,1000,1000,0",
        "POLYGON=0,0,0,0,1000,0,0", "TRIANGLESTRIP=0,0,0,1000,0,0,zero,1,0", "TRIANGLES=0,0,0,1000,0,0,0,1000,0", "#END").Single ();
      Assert.Equal (1, TriangleCount (doc));
    }

    [Fact]
    public void BlocksInheritColourAndZRef ()
    {
      // ZREF 1000 is inherited by #BEGIN_3D, #TREAD overrides it with 5000 and #BEGIN_WALL with
      // 3000, so the z=0 triangles end up at heights 1, 5 and 3.
      var doc = Convert ("#BEGIN", "ZREF=1000", "MATERIALCOLOR=0,0,1,1,0", "TEXTUREFILENAME=",
        "#BEGIN_3D", "TRIANGLES=0,0,0,1000,0,0,0,1000,0", "#TREAD", "ZREF=5000", "TRIANGLES=0,0,0,1000,0,0,0,1000,0", "#END_TREAD", "#END_3D",
        "#BEGIN_WALL", "ZREF=3000", "TRIANGLES=0,0,0,1000,0,0,0,1000,0", "#END_WALL", "#END").Single ();

      var materialIds = doc.Descendants (C + "triangles").Select (t => (string)t.Attribute ("material")).Distinct ().ToList ();
      // All triangles share one material, whose effect colour is the inherited 0,0,1,1.
      var blue = doc.Descendants (C + "material").Single (m => materialIds.Contains ((string)m.Attribute ("name")));
      var effect = doc.Descendants (C + "effect").Single (e => "#" + (string)e.Attribute ("id") == (string)blue.Element (C + "instance_effect").Attribute ("url"));
      Assert.Equal ("0 0 1 1", effect.Descendants (C + "color").Single ().Value);
      Assert.Single (materialIds);

      var positions = doc.Descendants (C + "mesh").SelectMany (m => Floats (m.Descendants (C + "float_array").First ()));
      // Every third float (index 2, 5, 8 and so on) is a z value; the distinct ones must be
      // exactly 1, 3 and 5.
      Assert.Equal (new[] { 1.0, 3.0, 5.0 }, positions.Where ((v, i) => i % 3 == 2).Distinct ().OrderBy (z => z));

      // A plain block inside a plain block ends at its own #END; the outer block goes on.
      doc = Convert ("#BEGIN", "#BEGIN", "TRIANGLES=0,0,0,1000,0,0,0,1000,0", "#END", "TRIANGLES=0,0,1000,1000,0,1000,0,1000,1000", "#END").Single ();
      // The inner block's triangle at z 0 is followed in the same float array by the outer
      // block's, with 1000 mapped to 1, so positions keep file order.
      Assert.Equal (new double[] { 0, 0, 0, 1, 0, 0, 0, 1, 0, 0, 0, 1, 1, 0, 1, 0, 1, 1 }, Floats (doc.Descendants (C + "float_array").First ()));
    }
  }
}
