// Stand-in for RhinoCommon's application, document and UI: the command line is standard output; there is no .3dm reader.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Rhino.DocObjects.Tables;
using Rhino.FileIO;
using Rhino.PlugIns;

namespace Rhino
{
    public static class RhinoApp
    {
        public static void WriteLine(string message) => Console.WriteLine(message);

        public static void Write(string message) => Console.Write(message);

        public static void Wait() => System.Windows.Forms.Application.DoEvents();
    }

    public static class RhinoMath
    {
        public static double ToRadians(double degrees) => degrees * Math.PI / 180.0;
    }

    public class PersistentSettings
    {
        private readonly Dictionary<string, string> values = new Dictionary<string, string>();

        public string GetString(string key, string defaultValue) => values.TryGetValue(key, out string value) ? value : defaultValue;

        public void SetString(string key, string value) => values[key] = value;
    }

    public class RhinoDoc
    {
        public LayerTable Layers { get; } = new LayerTable();
        public ObjectTable Objects { get; } = new ObjectTable();
        public ViewTable Views { get; } = new ViewTable();

        public bool Import(string filePath)
        {
            FileReadOptions options = new FileReadOptions { ImportMode = true };
            string extension = Path.GetExtension(filePath).TrimStart('.');
            foreach (FileImportPlugIn plugIn in PlugIn.Loaded.OfType<FileImportPlugIn>())
            {
                int index = plugIn.FileTypes(options).Extensions.IndexOf(extension);
                if (index >= 0)
                    return plugIn.Read(filePath, index, this, options);
            }
            RhinoApp.WriteLine($"No plug-in reads {filePath}");
            return false;
        }

        public static bool ReadFile(string path, FileReadOptions options) => false;
    }
}

namespace Rhino.FileIO
{
    public class FileReadOptions
    {
        public bool OpenMode { get; set; }
        public bool ImportMode { get; set; }
    }
}

namespace Rhino.UI
{
    public enum ShowMessageButton
    {
        OK
    }

    public enum ShowMessageIcon
    {
        Warning
    }

    public static class RhinoEtoApp
    {
        /// <summary>
        /// This always gives null here, so a dialog given it as owner opens with no parent. Rhino
        /// returns its main window.
        /// </summary>
        public static Eto.Forms.Window MainWindow => null;
    }

    public static class Dialogs
    {
        /// <summary>
        /// This stub writes the title and message to the command line and returns at once, where
        /// Rhino shows a modal message box.
        /// </summary>
        public static void ShowMessage(string message, string title, ShowMessageButton buttons, ShowMessageIcon icon) => RhinoApp.WriteLine($"{title}: {message}");
    }
}

namespace Rhino.Commands
{
    public enum Result
    {
        Success,
        Cancel,
        Failure
    }

    public enum RunMode
    {
        Interactive
    }

    public abstract class Command
    {
        public static readonly List<Command> Loaded = new List<Command>();

        protected Command()
        {
            Loaded.Add(this);
        }

        public abstract string EnglishName { get; }

        protected abstract Result RunCommand(RhinoDoc doc, RunMode mode);

        public Result Run(RhinoDoc doc) => RunCommand(doc, RunMode.Interactive);
    }
}
