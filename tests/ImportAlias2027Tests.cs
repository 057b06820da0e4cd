/*
 * Tests the ImportAlias2027 plug-in against the stubs. The static constructor loads the .rhp once.
 * Each test then gets its own temporary folder holding a dummy .wire file, standard output
 * captured as Rhino's command line, and blank plug-in settings. Dispose restores the console and
 * the five environment variables, then deletes the folder. Dialogs are answered by Answer, which
 * has to be queued before the blocking call that opens them. The tests share the process
 * environment, the console and the static plug-in settings, so parallel runs are turned off.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Rhino;
using Rhino.Commands;
using Rhino.FileIO;
using Rhino.PlugIns;
using Xunit;
using System.Windows.Forms;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ImportAlias2027.Tests
{
    public class ImportAlias2027Tests : IDisposable
    {
        /// <summary>
        /// These are PATH and the four Alias variables the import writes. The import test reads all
        /// but PATH in this order.
        /// </summary>
        private static readonly string[] Variables = { "PATH", "ALIAS_PRODUCT_KEY", "ALIAS_PRODUCT_VERSION", "ALIAS_PRODUCT_LIC_TYPE", "ALIAS_PRODUCT_LIC_PATH" };
        private static readonly FileImportPlugIn ImportPlugIn;

        /// <summary>
        /// The snapshot is taken per test instance. An unset variable is kept as null, and setting
        /// null back in Dispose removes the variable again.
        /// </summary>
        private readonly Dictionary<string, string> saved = Variables.ToDictionary(v => v, Environment.GetEnvironmentVariable);
        private readonly TextWriter console = Console.Out;
        private readonly StringWriter commandLine = new StringWriter();
        private readonly string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        private readonly string wireFile;

        // Rhino loads the plug-in before any of its code runs.
        static ImportAlias2027Tests()
        {
            ImportPlugIn = (FileImportPlugIn)PlugIn.LoadPlugIn(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ImportAlias2027.rhp"));
        }

        public ImportAlias2027Tests()
        {
            Directory.CreateDirectory(folder);
            wireFile = Path.Combine(folder, "drawing.wire");
            // Only the extension matters here, because RhinoDoc.Import chooses the plug-in whose
            // file types list wire.
            File.WriteAllText(wireFile, "wire");
            // RhinoApp.WriteLine goes through Console, so everything the plug-in prints lands in
            // commandLine.
            Console.SetOut(commandLine);
            // The settings live on a static plug-in instance, so without this reset each test
            // would start with what the previous test left.
            SetSettings("", "", "", "");
        }

        public void Dispose()
        {
            Console.SetOut(console);
            foreach (var variable in saved)
                Environment.SetEnvironmentVariable(variable.Key, variable.Value);
            Directory.Delete(folder, true);
        }

        private static void SetSettings(string key, string version, string type, string path)
        {
            ImportAliasPlugin2027 plugIn = ImportAliasPlugin2027.Instance;
            plugIn.AliasKey = key;
            plugIn.AliasVer = version;
            plugIn.AliasTyp = type;
            plugIn.AliasPth = path;
        }

        private static string[] Settings()
        {
            ImportAliasPlugin2027 plugIn = ImportAliasPlugin2027.Instance;
            return new[] { plugIn.AliasKey, plugIn.AliasVer, plugIn.AliasTyp, plugIn.AliasPth };
        }

        /// <summary>
        /// This walks the tree depth-first, each control before its descendants. That order decides
        /// which text box Answer fills first.
        /// </summary>
        private static IEnumerable<Control> All(Control parent) => parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));

        // Answers the next modal window: types the texts into its text boxes and clicks the named button.
        private static void Answer(string button, params string[] texts)
        {
            // A Windows Forms timer ticks inside the message loop that ShowDialog runs, so it can
            // act on the modal form while the caller is blocked. It polls every 100 ms until a
            // modal form is open.
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal);
                if (form == null)
                    return;
                timer.Dispose();
                TextBox[] boxes = All(form).OfType<TextBox>().ToArray();
                // Texts fill the boxes in walk order. Passing more texts than the form has boxes
                // throws, and so does naming a button that does not exist.
                for (int i = 0; i < texts.Length; i++)
                    boxes[i].Text = texts[i];
                All(form).OfType<Button>().First(b => b.Text == button).PerformClick();
            };
            timer.Start();
        }

        private const string ConverterFailed = "Fernhill Labs: External Process Failed!\nPlease contact support\nImport Error: External converter failed.\n";

        [Fact]
        public void LoadedPlugInRegistersWireFilesAndItsCommand()
        {
            FileTypeList fileTypes = ImportPlugIn.FileTypes(new FileReadOptions { ImportMode = true });
            Assert.Equal(new[] { "Alias wire file (*.wire)" }, fileTypes.Descriptions);
            Assert.Equal(new[] { "wire" }, fileTypes.Extensions);
            // The command is present only because LoadPlugIn also instantiates every command class
            // in the assembly.
            Assert.Contains(Command.Loaded, c => c.EnglishName == "ImportAliasCommand2027");
        }

        [Fact]
        public void OptionsDialogSavesOnOkAndKeepsOnCancel()
        {
            SetSettings("K", "V", "T", "/lic/a.lic");
            // The four boxes take the key, version, licence type and licence path, in the same
            // order Settings returns them.
            Answer("Cancel", "K2", "V2", "T2", "/lic/b.lic");
            ImportPlugIn.ShowOptionsDialog(IntPtr.Zero, "Alias wire file (*.wire)", "wire");
            Assert.Equal(new[] { "K", "V", "T", "/lic/a.lic" }, Settings());

            Answer("OK", "K2", "V2", "T2", "/lic/b.lic");
            ImportPlugIn.ShowOptionsDialog(IntPtr.Zero, "Alias wire file (*.wire)", "wire");
            Assert.Equal(new[] { "K2", "V2", "T2", "/lic/b.lic" }, Settings());
        }

        [Fact]
        public void ImportWithSettingsSetsVariablesAndRunsConverter()
        {
            string licence = Path.Combine(folder, "lic", "alias.lic");
            SetSettings("KEY", "2027", "node", licence);

            // The import returns false because the converter fails, but the environment is already
            // set by then.
            Assert.False(new RhinoDoc().Import(wireFile));

            Assert.Equal(new[] { "KEY", "2027", "node", licence }, Variables.Skip(1).Select(Environment.GetEnvironmentVariable));
            // The licence file's folder has to become the first PATH entry. The folder itself is
            // never created.
            Assert.Equal(Path.GetDirectoryName(licence), Environment.GetEnvironmentVariable("PATH").Split(Path.PathSeparator)[0]);
            Assert.Equal(ConverterFailed, commandLine.ToString());
        }

        [Fact]
        public void ImportWithMissingSettingsAsksForThem()
        {
            string licence = Path.Combine(folder, "alias.lic");
            SetSettings("KEY", "", "", "");
            // With only the key set, the import asks for the rest. Cancel aborts the import and
            // leaves the settings untouched.
            Answer("Cancel", "KEY", "2027", "node", licence);
            Assert.False(new RhinoDoc().Import(wireFile));
            Assert.Equal("Import cancelled: Alias configuration is incomplete.\n", commandLine.ToString());
            Assert.Equal(new[] { "KEY", "", "", "" }, Settings());

            // Clearing the capture lets the second assertion see only the second import's output.
            commandLine.GetStringBuilder().Clear();
            Answer("OK", "KEY", "2027", "node", licence);
            Assert.False(new RhinoDoc().Import(wireFile));
            Assert.Equal(new[] { "KEY", "2027", "node", licence }, Settings());
            Assert.Equal(ConverterFailed, commandLine.ToString());
        }

        [Fact]
        public void CommandWithFileDialogCancelledImportsNothing()
        {
            Answer("Cancel");
            Assert.Equal(Result.Cancel, Command.Loaded.First(c => c.EnglishName == "ImportAliasCommand2027").Run(new RhinoDoc()));
            Assert.Equal("", commandLine.ToString());
        }

        [Fact]
        public void RepositionPathToFrontMovesTargetFirstOnce()
        {
            // The target moves to the front and its later copies are dropped, so /a:/b:/c:/b
            // becomes /b:/a:/c.
            Environment.SetEnvironmentVariable("PATH", "/a:/b:/c:/b");
            EnvPathHelper.RepositionPathToFront("/b");
            Assert.Equal("/b:/a:/c", Environment.GetEnvironmentVariable("PATH"));

            // When the target is already first, PATH stays exactly as it was, the duplicate
            // included.
            Environment.SetEnvironmentVariable("PATH", "/b:/a:/b");
            EnvPathHelper.RepositionPathToFront("/b");
            Assert.Equal("/b:/a:/b", Environment.GetEnvironmentVariable("PATH"));

            Assert.Throws<ArgumentException>(() => EnvPathHelper.RepositionPathToFront(" "));
        }

        [Fact]
        public void RunAndWaitReturnsExitCodeOrMinusOne()
        {
            // The exit code comes back unchanged. An empty program name, or a program that cannot
            // start, gives -1 rather than an exception.
            Assert.Equal(3, ProcessHelper.RunAndWait("/bin/sh", "-c \"exit 3\""));
            Assert.Equal(-1, ProcessHelper.RunAndWait("", ""));
            Assert.Equal(-1, ProcessHelper.RunAndWait("/no/such/program", ""));
        }
    }
}
