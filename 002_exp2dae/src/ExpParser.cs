/*
 * Reads an EXP text file line by line and hands each line that starts an item to ExpItem for
 * parsing. It then rewrites the attribute lists of the gathered items so that loose colors and
 * texture file names become material attributes. The current color, texture name and material
 * carry over from one gathered item to the next, in list order. Textures named by materials are
 * found, converted or tinted into JPEG files in the output directory, and the materials are
 * pointed at those files. Finally the items are handed to the shared ColladaCollector, split by
 * level where level markers exist, with CreateNewColladaDocument called before each
 * GenerateCollada2.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using exp2dae;
using BelleRex.Geometry;

namespace exp2dae
{
    namespace Exp
    {
        public class ExpParser
        {
            public string ExpFilename
            {
                get;
                set;
            }

            /// <summary>
            /// OutFilename is the output file name; Path is the output directory. Every generated
            /// or copied texture is written to Path, and the constructor's value for it can be
            /// overwritten afterwards, as Main does.
            /// </summary>
            public string OutFilename { get; set; }
            public string Path { get; set; }

            public ExpItem Root
            {
                get;
                set;
            }

            /// <summary>
            /// Path is everything before the last backslash, e.g. "C:\out\scene.dae" gives
            /// "C:\out". With no backslash, or one only at index 0, Path is empty.
            /// </summary>
            public ExpParser(string expFilename, string outFilename)
            {
                ExpFilename = expFilename;
                OutFilename = outFilename;

                if (outFilename.Length > 0 && outFilename.LastIndexOf('\\') > 0)
                {
                    Path = outFilename.Substring(0, outFilename.LastIndexOf('\\'));
                }
                else
                {
                    Path = "";
                }
            }

            /// <summary>
            /// Bakes a material color into its texture. When materialColor is null or not mixed
            /// with the texture, both outputs stay null and nothing is written. texturePath is
            /// joined directly with the file name, and results go to Path joined with a backslash.
            /// </summary>
            public void MakeTexture(
                Exp.Attributes.ExpAttributeMaterialColor materialColor,
                Exp.Attributes.ExpAttributeTextureFilename textureFilename,
                out Exp.Attributes.ExpAttributeMaterialColor replacementMaterialColor,
                out Exp.Attributes.ExpAttributeTextureFilename replacementTextureFilename,
                string texturePath)
            {
                replacementTextureFilename = null;
                replacementMaterialColor = null;

                if (materialColor != null)
                {
                    if (materialColor.MixWithTexture)
                    {
                        // Exact comparison with 1.0: only a pure white color counts as "no tint",
                        // and any other value takes the tinting branch.
                        if (materialColor.R == 1.0 &&
                            materialColor.G == 1.0 &&
                            materialColor.B == 1.0)
                        {
                            // White color: the texture is used as is, but textureFilename is
                            // renamed in place when converted, and both replacement outputs stay
                            // null.
                            string fn2 = textureFilename.FileName;

                            // BMP textures are re-encoded as JPEG with the same base name, e.g.
                            // wood.bmp becomes wood.jpg in the output directory.
                            if(fn2.EndsWith(".bmp"))
                            {
                                fn2 = Program.RemoveExtension(fn2);
                                fn2 += ".jpg";

                                // An existing output file is reused and not regenerated, so
                                // repeated materials with the same texture cost one conversion.
                                if (!File.Exists(Path + "\\" + fn2))
                                {
                                    Image img = Image.FromFile(texturePath + textureFilename.FileName);
                                    img.Save(Path + "\\" + fn2, ImageFormat.Jpeg);
                                }
                                
                                textureFilename.FileName = fn2;
                            }
                            else
                            {
                                // Non-BMP textures are copied unchanged under their own name,
                                // unless a file of that name is already in the output directory.
                                if (!File.Exists(Path + "\\" + fn2))
                                {
                                    File.Copy(texturePath + textureFilename.FileName, Path + "\\" + fn2);
                                }
                            }
                            
                        }
                        else
                        {
                            string fn = textureFilename.FileName;

                            fn = Program.RemoveExtension(fn);

                            // The tint goes into the new name as three truncated 0-255 integers,
                            // e.g. wood.bmp with R=0.5, G=0.25, B=1.0 gives "wood" + 127 + 63 +
                            // 255 = wood12763255.jpg, so each color gets its own baked file.
                            fn += "" + (int)(materialColor.R * 255) + "" + (int)(materialColor.G * 255) + "" + (int)(materialColor.B * 255) + ".jpg";

                            if (!File.Exists(Path + "\\" + fn))
                            {
                                Image img = Image.FromFile(texturePath + textureFilename.FileName);

                                Bitmap bmp = new Bitmap(img);
                                for (int y = 0; y < bmp.Height; y++)
                                {
                                    for (int x = 0; x < bmp.Width; x++)
                                    {
                                        Color pixelColor = bmp.GetPixel(x, y);

                                        // Each channel is scaled to 0..1 and multiplied by the
                                        // material color, e.g. pixel red 200 with R=0.5 gives
                                        // 200/255*0.5*255 = 100. Math.Min caps channels at 255
                                        // when a color component exceeds 1, and alpha is forced to
                                        // 255.
                                        double r1 = (double)pixelColor.R / 255;
                                        double g1 = (double)pixelColor.G / 255;
                                        double b1 = (double)pixelColor.B / 255;

                                        double r2 = materialColor.R * r1;
                                        double g2 = materialColor.G * g1;
                                        double b2 = materialColor.B * b1;

                                        double r = r2;
                                        double g = g2;
                                        double b = b2;

                                        Color c = Color.FromArgb(255, (int)(Math.Min(r * 255, 255)), (int)(Math.Min(g * 255, 255)), (int)(Math.Min(b * 255, 255)));
                                        bmp.SetPixel(x, y, c);
                                    }
                                }

                                // The edited bitmap goes back through an HBITMAP into an Image and
                                // is saved as JPEG under the tinted name.
                                img = Image.FromHbitmap(bmp.GetHbitmap());

                                img.Save(Path + "\\" + fn, ImageFormat.Jpeg);
                            }

                            // The replacements are built from copy constructors and leave the
                            // inputs unchanged. Their color is set to white because the tint now
                            // lives in the image, and white multiplied with the texture leaves it
                            // as is.
                            replacementTextureFilename = new Exp.Attributes.ExpAttributeTextureFilename(textureFilename);
                            replacementTextureFilename.FileName = fn;

                            replacementMaterialColor = new Exp.Attributes.ExpAttributeMaterialColor(materialColor);

                            replacementMaterialColor.R = 1.0;
                            replacementMaterialColor.G = 1.0;
                            replacementMaterialColor.B = 1.0;
                        }
                    }
                }
            }

            /// <summary>
            /// Returns false when File.ReadLines throws; any later exception propagates. Otherwise
            /// it returns true after every item found in the file has been turned into COLLADA
            /// documents on ColladaCollector.Instance.
            /// </summary>
            public bool Parse2()
            {
                string _TEXTUREPATH = "";

                IEnumerable<string> iexpLines = new List<string>();

                try
                {
                    iexpLines = File.ReadLines(ExpFilename);
                }
                catch(Exception)
                {
                    return false;
                }

                // The lines are copied into a list because ExpItem reads them by index and moves
                // through them from a given position.
                List<String> expLines = new List<string>(iexpLines);
                iexpLines = null;

                for (int i = 0; i < expLines.Count; i++)
                {
                    String str = expLines[i];

                    // Blank lines and lines starting with "//" are skipped before any keyword or
                    // item check.
                    if (str != "")
                    {
                        if (!str.StartsWith("//"))
                        {
                            if (str.StartsWith("VERSION"))
                            {
                                int startIndex = str.IndexOf('=') + 1;
                                int version = int.Parse(str.Substring(startIndex, str.Length - startIndex));
                            }

                            // Everything after the first '=' is kept verbatim and later joined
                            // directly with texture names, e.g. TEXTUREPATH=C:\tex\ and wood.bmp
                            // give C:\tex\wood.bmp. A later TEXTUREPATH line replaces an earlier
                            // one.
                            if (str.StartsWith("TEXTUREPATH"))
                            {
                                int startIndex = str.IndexOf('=') + 1;
                                _TEXTUREPATH = str.Substring(startIndex, str.Length - startIndex);
                            }

                            // A null result means the line does not start an item, and the loop
                            // goes on to the next line.
                            ExpItem item = ExpItem.GetItem(i, expLines);

                            if (item != null)
                            {
                                // i is passed by ref, so the item's parser can move it forward,
                                // and the outer loop resumes from wherever the item leaves it.
                                item.Parse2(ref i, expLines);

                                List<ExpItem> items = item.GatherAll();

                                // The starting state is a white color, no texture file and a
                                // material built from that white color and the root item. These
                                // three variables then carry over from one gathered item to the
                                // next.
                                Exp.Attributes.ExpAttributeMaterialColor globalClr =
                                    new Exp.Attributes.ExpAttributeMaterialColor("MATERIALCOLOR,1.00,1.00,1.00,1.00,1");
                                Exp.Attributes.ExpAttributeTextureFilename globalFn =
                                    null;

                                Exp.Attributes.ExpAttributeMaterial globalMaterial =
                                    new Exp.Attributes.ExpAttributeMaterial(globalClr, item);


                                foreach (ExpItem parentToExpItem in items)
                                {
                                    if (globalMaterial != null)
                                    {
                                        // Items whose StartString does not begin with "GEOMETRY_"
                                        // get a copy of the current material at index 0. The
                                        // collapse pass below drops it again if the item's own
                                        // attributes start with a material.
                                        if (!parentToExpItem.StartString.StartsWith("GEOMETRY_"))
                                        {
                                            parentToExpItem.ExpAttributes.Insert(0,
                                                                                 new Exp.Attributes.
                                                                                     ExpAttributeMaterial(
                                                                                     globalMaterial, parentToExpItem));
                                        }
                                    }

                                    for (int j = 0; j < parentToExpItem.ExpAttributes.Count; j++)
                                    {
                                        Exp.Attributes.ExpAttribute attLocal = parentToExpItem.ExpAttributes[(j)];

                                        // A color attribute replaces the current color. A material
                                        // is built from it only once a texture name has been seen,
                                        // so colors that come before any texture just update the
                                        // state.
                                        if (attLocal is Exp.Attributes.ExpAttributeMaterialColor)
                                        {
                                            globalClr =
                                                attLocal as Exp.Attributes.ExpAttributeMaterialColor;

                                            if (globalClr != null)
                                            {
                                                if (globalFn != null)
                                                {
                                                    globalMaterial = new Exp.Attributes.ExpAttributeMaterial(
                                                        globalClr, globalFn, parentToExpItem);
                                                    parentToExpItem.ExpAttributes.Insert((j),
                                                                                         globalMaterial.Copy());

                                                    // The new material was inserted in front of
                                                    // attLocal, which moved to j+1. Incrementing j here,
                                                    // plus the loop's increment, steps past attLocal to
                                                    // the next attribute.
                                                    j++;
                                                }
                                            }
                                        }

                                        // A texture file name replaces the current one and
                                        // combines with the current color in the same way. The
                                        // color is never null here, since it starts white and is
                                        // only replaced by non-null values.
                                        if (attLocal is Exp.Attributes.ExpAttributeTextureFilename)
                                        {
                                            globalFn =
                                                attLocal as Exp.Attributes.ExpAttributeTextureFilename;

                                            if (globalFn != null)
                                            {
                                                if (globalClr != null)
                                                {
                                                    globalMaterial = new Exp.Attributes.ExpAttributeMaterial(
                                                        globalClr, globalFn, parentToExpItem);
                                                    parentToExpItem.ExpAttributes.Insert((j),
                                                                                         globalMaterial.Copy());

                                                    j++;
                                                }
                                            }
                                        }
                                    }

                                    // The raw color and texture name attributes are removed,
                                    // leaving their values only in the materials. j is stepped
                                    // back after each removal so that the element that moves into
                                    // slot j is still checked.
                                    for (int j = 0; j < parentToExpItem.ExpAttributes.Count; j++)
                                    {
                                        Exp.Attributes.ExpAttribute attLocal = parentToExpItem.ExpAttributes[(j)];

                                        if (attLocal is Exp.Attributes.ExpAttributeMaterialColor)
                                        {
                                            parentToExpItem.ExpAttributes.RemoveAt(j);
                                            j--;
                                        }

                                        if (attLocal is Exp.Attributes.ExpAttributeTextureFilename)
                                        {
                                            parentToExpItem.ExpAttributes.RemoveAt(j);
                                            j--;
                                        }
                                    }

                                    // Runs of neighbouring materials shrink to their last one,
                                    // e.g. [M0, M1, Poly] becomes [M1, Poly]. After a removal, j--
                                    // makes the same slot be compared again.
                                    for (int j = 0; j < parentToExpItem.ExpAttributes.Count; j++)
                                    {
                                        if (j < (parentToExpItem.ExpAttributes.Count - 1))
                                        {
                                            if (parentToExpItem.ExpAttributes[(j)] is Exp.Attributes.ExpAttributeMaterial &&
                                                parentToExpItem.ExpAttributes[(j + 1)] is Exp.Attributes.ExpAttributeMaterial)
                                            {
                                                parentToExpItem.ExpAttributes.RemoveAt(j);
                                                j--;
                                            }
                                        }
                                    }

                                    for (int j = 0; j < parentToExpItem.ExpAttributes.Count; j++)
                                    {
                                        Exp.Attributes.ExpAttribute attLocal = parentToExpItem.ExpAttributes[(j)];

                                        if (attLocal is Exp.Attributes.ExpAttributeMaterial)
                                        {
                                            Exp.Attributes.ExpAttributeMaterial m =
                                                attLocal as Exp.Attributes.ExpAttributeMaterial;

                                            bool fileFound = false;
                                            string texturePath = _TEXTUREPATH;
                                            // The texture is looked for first under TEXTUREPATH
                                            // and then in the output directory. In the second case
                                            // texturePath is switched so the conversion below
                                            // reads from there.
                                            if (m.FileName != "")
                                            {
                                                if (File.Exists(_TEXTUREPATH + m.FileName))
                                                {
                                                    fileFound = true;
                                                }
                                                else if (File.Exists(Path + System.IO.Path.DirectorySeparatorChar + m.FileName))
                                                {
                                                    fileFound = true;
                                                    texturePath = Path + System.IO.Path.DirectorySeparatorChar;
                                                }
                                            }

                                            if(fileFound)
                                            {
                                                // && binds tighter than ||, so this branch runs when
                                                // the material does not mix with its texture, or
                                                // when its color is pure white.
                                                if (!m.MixWithTexture ||
                                                    m.R == 1.0 &&
                                                    m.G == 1.0 &&
                                                    m.B == 1.0)
                                                {
                                                    string fn2 = m.FileName;

                                                    // BMP files become JPEG copies in the output
                                                    // directory and the material is renamed to the .jpg.
                                                    // Other formats are copied once and keep their name.
                                                    if (fn2.EndsWith(".bmp"))
                                                    {
                                                        fn2 = Program.RemoveExtension(fn2);
                                                        fn2 += ".jpg";

                                                        if (!File.Exists(Path + System.IO.Path.DirectorySeparatorChar + fn2))
                                                        {
                                                            Image img = Image.FromFile(texturePath + m.FileName);
                                                            img.Save(Path + System.IO.Path.DirectorySeparatorChar + fn2, ImageFormat.Jpeg);
                                                        }

                                                        m.FileName = fn2;
                                                    }
                                                    else
                                                    {
                                                        if (!File.Exists(Path + System.IO.Path.DirectorySeparatorChar + fn2))
                                                        {
                                                            File.Copy(texturePath + m.FileName, Path + System.IO.Path.DirectorySeparatorChar + fn2);
                                                        }
                                                    }

                                                }
                                                else
                                                {
                                                    string fn = m.FileName;

                                                    fn = Program.RemoveExtension(fn);

                                                    // Same naming as MakeTexture, e.g. stone.png with
                                                    // R=1.0, G=0.5, B=0.0 gives stone2551270.jpg. An
                                                    // existing file of that name is reused and not
                                                    // rebaked.
                                                    fn += "" + (int)(m.R * 255) + "" + (int)(m.G * 255) + "" + (int)(m.B * 255) + ".jpg";

                                                    if (!File.Exists(Path + System.IO.Path.DirectorySeparatorChar + fn))
                                                    {
                                                        Image img = Image.FromFile(texturePath + m.FileName);

                                                        Bitmap bmp = new Bitmap(img);
                                                        for (int y = 0; y < bmp.Height; y++)
                                                        {
                                                            for (int x = 0; x < bmp.Width; x++)
                                                            {
                                                                Color pixelColor = bmp.GetPixel(x, y);

                                                                double r1 = (double) pixelColor.R/255;
                                                                double g1 = (double) pixelColor.G/255;
                                                                double b1 = (double) pixelColor.B/255;

                                                                double r2 = m.R*r1;
                                                                double g2 = m.G*g1;
                                                                double b2 = m.B*b1;

                                                                double r = r2;
                                                                double g = g2;
                                                                double b = b2;

                                                                Color c = Color.FromArgb(255,
                                                                                         (int)
                                                                                         (Math.Min(r*255, 255)),
                                                                                         (int)
                                                                                         (Math.Min(g*255, 255)),
                                                                                         (int)
                                                                                         (Math.Min(b*255,
                                                                                                   255)));
                                                                bmp.SetPixel(x, y, c);
                                                            }
                                                        }

                                                        img = Image.FromHbitmap(bmp.GetHbitmap());

                                                        img.Save(Path + System.IO.Path.DirectorySeparatorChar + fn, ImageFormat.Jpeg);
                                                    }

                                                    // The tint is now in the image, so the material
                                                    // points at the baked file and its color becomes
                                                    // white, so the color is not multiplied in a second
                                                    // time.
                                                    m.FileName = fn;
                                                    m.R = 1.0;
                                                    m.G = 1.0;
                                                    m.B = 1.0;
                                                }
                                            }
                                            else
                                            {
                                                // A material whose texture is missing, or that names
                                                // no file, loses its texture: mixing is switched off
                                                // and the name cleared, leaving its plain color.
                                                m.MixWithTexture = false;
                                                m.FileName = "";
                                            }
                                        }
                                    }
                                }

                                // Only direct children of the parsed item whose StartString is
                                // exactly "#BEGIN_LEVEL=1" count as levels. Each level gets its
                                // own COLLADA document built from its own gathered items.
                                List<ExpItem> levels = new List<ExpItem>();

                                foreach(ExpItem exp in item.ExpContent)
                                {
                                    if(exp.StartString == "#BEGIN_LEVEL=1")
                                    {
                                        levels.Add(exp);
                                    }
                                }

                                foreach (ExpItem level in levels)
                                {
                                    exp2dae.Collada.ColladaCollector.Instance.CreateNewColladaDocument();
                                    exp2dae.Collada.ColladaCollector.Instance.GenerateCollada2(level.GatherAll());
                                }

                                // Without level markers, one document is built from the whole
                                // gathered list, which now carries the rewritten material
                                // attributes.
                                if(levels.Count == 0)
                                {
                                    exp2dae.Collada.ColladaCollector.Instance.CreateNewColladaDocument();
                                    exp2dae.Collada.ColladaCollector.Instance.GenerateCollada2(items);
                                }
                            }
                        }
                    }
                }

                return true;
            }
        }
    }
}
