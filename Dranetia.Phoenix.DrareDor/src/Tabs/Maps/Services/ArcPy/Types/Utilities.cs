/*
 * Helpers for running an arcpy job inside a throwaway folder. They create a randomly named sandbox
 * under the user's temp path, make unique file names, empty temp files and copies of input files
 * inside it, and remove it again. They also build a Python script that imports a CAD drawing into
 * a new file geodatabase in an ArcGIS Pro project, adds its layers to the first map, and writes
 * and extracts a mobile map package. The script holds string.Format-style placeholders {0} project
 * file, {1} geodatabase name, {2} CAD file, {3} package name and {4} extract folder, and PythonExe
 * is the launcher that runs it.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;

namespace Dranetia.Phoenix.DrareDor.Tabs.Maps.Services.ArcPy.Types
{
    static class Utilities
    {
        /// <summary>
        /// Path to the ArcGIS Pro Python launcher used to run arcpy scripts on the local machine.
        /// </summary>
        public const string PythonExe = @"C:\Program Files\ArcGIS\Pro\bin\Python\Scripts\propy.bat";

        /// <summary>
        /// A new string is built on each read; the script contains no other braces, so composite
        /// formatting sees only the five placeholders.
        /// </summary>
        public static string ScriptCreateRuntimeDatabase
        {
            get
            {
                StringBuilder builder = new StringBuilder();

                builder.AppendLine("import arcpy");

                // activate project
                builder.AppendLine("p = arcpy.mp.ArcGISProject(r'{0}')");

                // create fgdb
                builder.AppendLine("fgdb = arcpy.management.CreateFileGDB(p.homeFolder, '{1}')");
                // Making the new geodatabase the project default lets CADToGeodatabase below write
                // into it by reference.
                builder.AppendLine("p.defaultGeodatabase = fgdb.getOutput(0)");

                // Import CAD file
                builder.AppendLine("c = arcpy.conversion.CADToGeodatabase(r'{2}', p.defaultGeodatabase, 'DefaultDataset', 1000, \"PROJCS['WGS_1984_World_Mercator', GEOGCS['GCS_WGS_1984', DATUM['D_WGS_1984', SPHEROID['WGS_1984', 6378137.0, 298.257223563]], PRIMEM['Greenwich', 0.0], UNIT['Degree', 0.0174532925199433]], PROJECTION['Mercator'], PARAMETER['False_Easting', 0.0], PARAMETER['False_Northing', 0.0], PARAMETER['Central_Meridian', 0.0], PARAMETER['Standard_Parallel_1', 0.0], UNIT['Meter', 1.0]]; -20037700 - 30198300 10000; -100000 10000; -100000 10000; 0.001; 0.001; 0.001; IsHighPrecision\")");

                // Retrieve main map
                builder.AppendLine("m = p.listMaps()[0]");

                //Add in feature layers
                builder.AppendLine("try:");
                // The leading tab is the Python indentation of the try body, and the C# "\\"
                // becomes one backslash, so Python receives r'\Polygon'. Each except only prints,
                // so a drawing with no polygons still reaches the package steps.
                builder.AppendLine("	m.addDataFromPath(c.getOutput(0) + r'\\Polygon')");
                builder.AppendLine("except Exception:");
                builder.AppendLine("	print (\"Polygon layer not found\")");
                builder.AppendLine("try:");
                builder.AppendLine("	m.addDataFromPath(c.getOutput(0) + r'\\Polyline')");
                builder.AppendLine("except Exception:");
                builder.AppendLine("	print (\"Polyline layer not found\")");
                builder.AppendLine("try:");
                builder.AppendLine("	m.addDataFromPath(c.getOutput(0) + r'\\Annotation')");
                builder.AppendLine("except Exception:");
                builder.AppendLine("	print (\"Annotation layer not found\")");
                builder.AppendLine("try:");
                builder.AppendLine("	m.addDataFromPath(c.getOutput(0) + r'\\Point')");
                builder.AppendLine("except Exception:");
                builder.AppendLine("	print (\"Point layer not found\")");

                // Create maps package from template
                builder.AppendLine("mmpk = arcpy.management.CreateMobileMapPackage(m, p.homeFolder + r'\\{3}')");

                // Unzip
                builder.AppendLine("arcpy.management.ExtractPackage(mmpk, p.homeFolder + r'\\{4}')");

                return builder.ToString();
            }
        }

        /// <summary>
        /// Produces a folder such as ImportUtility-ab3cd5efghi: Path.GetRandomFileName returns an
        /// 8.3 name like ab3cd5ef.ghi, and the dot is dropped.
        /// </summary>
        public static string CreateSandBox()
        {
            string tempDir = Path.GetTempPath();
            string copyGuid = $@"ImportUtility-{UniqueFilename(removeDot: true)}";
            string filepath = Path.Combine(tempDir, copyGuid);

            // CreateDirectory returns without error if the folder already exists.
            Directory.CreateDirectory(filepath);

            return filepath;
        }

        /// <summary>
        /// Deletes the folder recursively with all its contents; a missing folder is silently
        /// ignored.
        /// </summary>
        public static void RemoveSandbox(string sandbox)
        {
            if (Directory.Exists(sandbox))
            {
                Directory.Delete(sandbox, true);
            }
        }

        /// <summary>
        /// The random name's own dot is dropped when removeDot is set or the suffix has a dot, so
        /// ".csv" gives ab3cd5efghi.csv rather than ab3cd5ef.ghi.csv. A null suffix throws at
        /// Contains.
        /// </summary>
        public static string UniqueFilename(string suffix = "", bool removeDot = false)
        {
            string guid = Path.GetRandomFileName();

            if (removeDot || suffix.Contains("."))
            {
                guid = guid.Replace(".", string.Empty);
            }

            guid = $@"{guid}{suffix}";

            return guid;
        }

        /// <summary>
        /// Leaves an empty file in the sandbox and returns its path; the sandbox must already exist
        /// or WriteAllText throws.
        /// </summary>
        public static string GetTempFile(string sandbox, string suffix = "")
        {
            string fileName = Path.Combine(sandbox, UniqueFilename(suffix));

            File.WriteAllText(fileName, string.Empty);

            return fileName;
        }

        /// <summary>
        /// Copies only the extension into the new random name. A missing source returns an empty
        /// string instead of throwing, so callers must test the result.
        /// </summary>
        public static string CopyFile(string sandbox, string file)
        {
            string newFile = string.Empty;

            if (File.Exists(file))
            {
                newFile = Path.Combine(sandbox, UniqueFilename(Path.GetExtension(file)));
                // Copy without overwrite throws if the target exists; the random name makes that
                // unlikely.
                File.Copy(file, newFile);
            }

            return newFile;
        }
    }
}
