/*
 * Adds a Rhino command that asks for a wire file in an open dialog and hands the chosen file to
 * the document's standard import, returning Cancel when the dialog is dismissed and Failure when
 * the import reports false.
 */
using Rhino;
using Rhino.Commands;
using Rhino.UI;
using Eto.Forms;

namespace ImportAlias2027
{
    public class ImportAliasCommand2027 : Command
    {
        public ImportAliasCommand2027()
        {
            Instance = this;
        }

        public static ImportAliasCommand2027 Instance
        {
            get; private set;
        }

        public override string EnglishName => "ImportAliasCommand2027";

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            OpenFileDialog ofd = new OpenFileDialog { Title = "Select Alias Wire File" };
            if (ofd.ShowDialog(RhinoEtoApp.MainWindow) != DialogResult.Ok)
                return Result.Cancel;

            if (!doc.Import(ofd.FileName))
                return Result.Failure;
            return Result.Success;
        }
    }
}
