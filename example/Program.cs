/*
 * Runs the import plug-in from the console in place of Rhino. It lists the plug-in's import file
 * types, then takes each argument in turn as a command to run, as Options to open the settings
 * dialog, or as a file to import.
 */
using System;
using System.IO;
using System.Linq;
using Rhino;
using Rhino.Commands;
using Rhino.FileIO;
using Rhino.PlugIns;

namespace Example
{
    public static class Program
    {
        // Plays Rhino's part: loads the plug-in, then takes each argument as typed at Rhino's command line.
        [STAThread]
        public static void Main(string[] args)
        {
            FileImportPlugIn plugIn = (FileImportPlugIn)PlugIn.LoadPlugIn(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ImportAlias2027.rhp"));
            FileTypeList fileTypes = plugIn.FileTypes(new FileReadOptions { ImportMode = true });
            fileTypes.Descriptions.ForEach(Console.WriteLine);

            RhinoDoc doc = new RhinoDoc();
            foreach (string arg in args)
            {
                Command command = Command.Loaded.FirstOrDefault(c => c.EnglishName == arg);
                // Options is tested before the command match, so it wins even over a command of
                // that name. Any other argument that names no loaded command is taken as a file
                // path.
                if (arg == "Options")
                    plugIn.ShowOptionsDialog(IntPtr.Zero, fileTypes.Descriptions[0], fileTypes.Extensions[0]);
                else if (command != null)
                    Console.WriteLine($"{arg}: {command.Run(doc)}");
                else
                    Console.WriteLine(doc.Import(arg) ? $"Imported {arg}" : $"Not imported: {arg}");
            }
        }
    }
}
