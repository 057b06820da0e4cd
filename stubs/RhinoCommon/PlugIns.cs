// Stand-in for RhinoCommon's plug-in SDK: loads a .rhp as Rhino does and keeps its settings for the run.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Rhino.Commands;
using Rhino.FileIO;

namespace Rhino.PlugIns
{
    public abstract class PlugIn
    {
        internal static readonly List<PlugIn> Loaded = new List<PlugIn>();

        protected PlugIn()
        {
            Loaded.Add(this);
        }

        public string Name => GetType().Assembly.GetName().Name;

        public PersistentSettings Settings { get; } = new PersistentSettings();

        public static string PathFromName(string name) => new Uri(Loaded.First(p => p.Name == name).GetType().Assembly.CodeBase).LocalPath;

        public static PlugIn LoadPlugIn(string path)
        {
            Type[] types = Assembly.LoadFrom(Path.GetFullPath(path)).GetTypes();
            foreach (Type command in types.Where(t => typeof(Command).IsAssignableFrom(t)))
                Activator.CreateInstance(command);
            // Each call creates a fresh plug-in and a fresh instance of every command class, so
            // loading the same .rhp twice adds duplicates to both Loaded lists. Rhino loads a
            // plug-in only once.
            return (PlugIn)Activator.CreateInstance(types.First(t => typeof(PlugIn).IsAssignableFrom(t)));
        }
    }

    public abstract class FileImportPlugIn : PlugIn
    {
        protected abstract FileTypeList AddFileTypes(FileReadOptions options);

        protected abstract void DisplayOptionsDialog(IntPtr parent, string description, string extension);

        protected abstract bool ReadFile(string filename, int index, RhinoDoc doc, FileReadOptions options);

        public FileTypeList FileTypes(FileReadOptions options) => AddFileTypes(options);

        public void ShowOptionsDialog(IntPtr parent, string description, string extension) => DisplayOptionsDialog(parent, description, extension);

        public bool Read(string filename, int index, RhinoDoc doc, FileReadOptions options) => ReadFile(filename, index, doc, options);
    }

    public class FileTypeList
    {
        public List<string> Descriptions { get; } = new List<string>();
        public List<string> Extensions { get; } = new List<string>();

        public void AddFileType(string description, string extension)
        {
            Descriptions.Add(description);
            Extensions.Add(extension);
        }
    }
}
