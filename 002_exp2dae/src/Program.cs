/*
 * Command-line entry point: takes an EXP file and an optional output name, runs ExpParser on it,
 * and saves every COLLADA document the shared collector holds. Output files are named after the
 * output name, with a Part index added when there is more than one document.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;
using BelleRex.Geometry;
using exp2dae.Collada;
using exp2dae.Exp;
using exp2dae.Exp.Attributes;

namespace exp2dae
{
    class Program
    {
        /// <summary>
        /// Drops the text after the last dot only when that dot comes after the last directory
        /// separator. For example, "a.b.exp" becomes "a.b", while "dir.v2\file" and "file" are
        /// returned unchanged.
        /// </summary>
        public static string RemoveExtension(string fileName)
        {
            string actualFileName = fileName;
            int value = actualFileName.LastIndexOf('.');
            if (value > actualFileName.LastIndexOfAny(new[] { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar }))
            {
                actualFileName = actualFileName.Remove(value);
            }
            return actualFileName;
        }

        static void Main(string[] args)
        {
            string expFile = "";
            string daeFile = "";

            // The first argument is the input, with its default output being the same name with
            // .dae. Each later argument replaces the output name, so the last one wins.
            for (int i = 0; i < args.GetLength(0); i++)
            {
                string arg = args[i];

                if (expFile.Length == 0)
                {
                    expFile = arg;
                    daeFile = RemoveExtension(expFile) + ".dae";
                }
                else
                {
                    daeFile = RemoveExtension(arg);
                    daeFile += ".dae";
                }
            }

            if (expFile == "")
            {
                System.Console.WriteLine("Usage: exp2dae.exe infile.exp [outfile.dae]");
                return;
            }

            if (File.Exists(expFile))
            {
                string path = "";
                // The output directory is the part of the .dae name before its last separator, or
                // the current directory if there is none, and it overrides the Path the
                // constructor set.
                if (daeFile.LastIndexOf(Path.DirectorySeparatorChar) > 0)
                {
                    path = daeFile.Substring(0, daeFile.LastIndexOf(Path.DirectorySeparatorChar));
                }
                else
                {
                    path = Directory.GetCurrentDirectory();
                }

                ExpParser parser = new ExpParser(expFile, daeFile);
                parser.Path = path;

                parser.Parse2();

                for (int i = 0; i < ColladaCollector.Instance.ColladaDocuments.Count; i++)
                {
                    string docFile = RemoveExtension(daeFile);

                    COLLADA doc = ColladaCollector.Instance.ColladaDocuments[i];

                    // A single document is saved as name.dae; several are saved as namePart0.dae,
                    // namePart1.dae and so on.
                    if (ColladaCollector.Instance.ColladaDocuments.Count == 1)
                    {
                        doc.Save(docFile + ".dae");
                    }
                    else
                    {
                        doc.Save(docFile + "Part" + i + ".dae");
                    }
                }
            }
        }
    }
}
