/*
 * Registers a file-import plug-in for .wire files that turns each file into a 3dm file with an
 * external converter and then loads that output. Four license values persist in plug-in settings,
 * and both DisplayOptionsDialog and ReadFile edit them through ImportOptionsDialog. ReadFile
 * copies the values into process environment variables, moves the license folder to the front of
 * PATH, and runs the converter via ProcessHelper. It then reads the temporary output and reworks
 * each Brep that is not a single surface. An exit code of -2 clears all four settings, so the next
 * import asks for them again.
 */
using System;
using System.IO;
using Rhino;
using Rhino.DocObjects;
using Rhino.FileIO;
using Rhino.Geometry;
using Rhino.PlugIns;
using Rhino.UI;
using Environment = System.Environment;

namespace ImportAlias2027
{
    public class ImportAliasPlugin2027 : FileImportPlugIn
    {
        public ImportAliasPlugin2027()
        {
            Instance = this;
        }

        public static ImportAliasPlugin2027 Instance
        {
            get; private set;
        }
        
        /// <summary>
        /// Each property reads and writes one plug-in setting and returns an empty string when the
        /// setting is absent, which ReadFile treats as missing.
        /// </summary>
        public string AliasKey { get { return Settings.GetString("AK", ""); } set { Settings.SetString("AK", value); } }
        public string AliasVer { get { return Settings.GetString("AV", ""); } set { Settings.SetString("AV", value); } }
        public string AliasTyp { get { return Settings.GetString("AT", ""); } set { Settings.SetString("AT", value); } }
        public string AliasPth { get { return Settings.GetString("AP", ""); } set { Settings.SetString("AP", value); } }

        protected override FileTypeList AddFileTypes(FileReadOptions options)
        {
            FileTypeList fileTypes = new FileTypeList();
            fileTypes.AddFileType("Alias wire file (*.wire)", "wire");
            return fileTypes;
        }

        protected override void DisplayOptionsDialog(IntPtr parent, string description, string extension)
        {
            ImportOptionsDialog dialog = new ImportOptionsDialog(AliasKey, AliasVer, AliasTyp, AliasPth);
            
            if (dialog.ShowModal(RhinoEtoApp.MainWindow))
            {
                AliasKey = dialog.Key.Text;
                AliasVer = dialog.Version.Text;
                AliasTyp = dialog.LicType.Text;
                AliasPth = dialog.LicPath.Text;
            }
        }

        protected override bool ReadFile(string filename, int index, RhinoDoc doc, FileReadOptions options)
        {
            // Check if settings are missing and trigger dialog if needed
            if (string.IsNullOrWhiteSpace(AliasKey) || string.IsNullOrWhiteSpace(AliasVer) ||
                string.IsNullOrWhiteSpace(AliasTyp) || string.IsNullOrWhiteSpace(AliasPth))
            {
                ImportOptionsDialog dialog = new ImportOptionsDialog(AliasKey, AliasVer, AliasTyp, AliasPth);
                if (dialog.ShowModal(RhinoEtoApp.MainWindow))
                {
                    AliasKey = dialog.Key.Text;
                    AliasVer = dialog.Version.Text;
                    AliasTyp = dialog.LicType.Text;
                    AliasPth = dialog.LicPath.Text;
                }
                else
                {
                    // User cancelled the dialog
                    RhinoApp.WriteLine("Import cancelled: Alias configuration is incomplete.");
                    return false;
                }
            }

            // These are process-level variables, so the converter started below inherits them
            // along with the reordered PATH.
            Environment.SetEnvironmentVariable("ALIAS_PRODUCT_KEY", AliasKey);
            Environment.SetEnvironmentVariable("ALIAS_PRODUCT_VERSION", AliasVer);
            Environment.SetEnvironmentVariable("ALIAS_PRODUCT_LIC_TYPE", AliasTyp);
            Environment.SetEnvironmentVariable("ALIAS_PRODUCT_LIC_PATH", AliasPth);
            
            // A license path with no folder part, such as a bare file name, gives an empty
            // directory here, and RepositionPathToFront then throws.
            EnvPathHelper.RepositionPathToFront(Path.GetDirectoryName(AliasPth));
            
            string tempFileName = Path.Combine(Path.GetTempPath(), "altorh.3dm");
            // Swapping Name + ".rhp" for the executable name in the plug-in's own path points at a
            // converter in the same folder.
            string converterPath = PlugIn.PathFromName(Name).Replace(Name + ".rhp", "AlTo3DM_2027.exe");
            // For C:\in\part.wire the arguments become "8" "C:\in\part.wire" "<temp>\altorh.3dm",
            // and each one is quoted so that paths with spaces stay whole.
            string args = $"\"8\" \"{filename}\" \"{tempFileName}\"";
            int exitCode = ProcessHelper.RunAndWait(converterPath, args);
            
            // An exit code of -2 is handled as a license failure. A -1 from ProcessHelper means no
            // path was given or the start failed, and it falls to the general error below.
            if (-2 == exitCode)
            {
                RhinoApp.WriteLine("Alias License information is not correct.\n");
                AliasKey = ""; AliasVer = ""; AliasTyp = ""; AliasPth = "";
                Dialogs.ShowMessage("Alias License information is not correct", "Fernhill Labs", ShowMessageButton.OK, ShowMessageIcon.Warning);
                return false;
            }
            else if (0 != exitCode)
            {
                Dialogs.ShowMessage("External Process Failed!\nPlease contact support", "Fernhill Labs", ShowMessageButton.OK, ShowMessageIcon.Warning);
                RhinoApp.Write("Import Error: External converter failed.\n");
                return false;
            }

            // The output always goes to the same temp file name, so that file is deleted right
            // after it is read.
            RhinoDoc.ReadFile(tempFileName, options);
            File.Delete(tempFileName);

            if (options.OpenMode)
            {
                doc.Layers.Delete(0, true);
            }

            ObjectEnumeratorSettings settings = new ObjectEnumeratorSettings();
            settings.ObjectTypeFilter = ObjectType.Brep;

            // Each Brep that is not a single surface has its edges split at kinks over 1 degree,
            // is standardized and compacted, and has its closed faces split. It replaces the
            // original object only if the result is valid.
            foreach (RhinoObject obj in doc.Objects.GetObjectList(settings))
            {
                if (obj is BrepObject brepObject)
                {
                    Brep brep = brepObject.BrepGeometry;
                    if (brep != null && !brep.IsSurface)
                    {
                        foreach (BrepEdge edge in brep.Edges)
                        {
                            brep.Edges.SplitKinkyEdge(edge.EdgeIndex, RhinoMath.ToRadians(1));
                        }
                        
                        brep.Standardize();
                        brep.Compact();
                        brep.Faces.SplitClosedFaces(2);
                        
                        if (brep.IsValid)
                            doc.Objects.Replace(new ObjRef(obj), brep);
                    }
                }
            }

            doc.Views.Redraw();
            return true;
        }
    }
}
