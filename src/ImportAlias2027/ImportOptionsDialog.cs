/*
 * Builds a modal form with four text boxes prefilled from the given values and a browse button
 * that fills the license path from a file picker. Its OK and Cancel buttons set the bool result
 * and close the form. Callers read the public text boxes after ShowModal returns true.
 */
using Eto.Drawing;
using Eto.Forms;

namespace ImportAlias2027
{
    public class ImportOptionsDialog : Dialog<bool>
    {
        /// <summary>
        /// These fields are public so callers can read the edited text directly, and the dialog
        /// keeps no other copy of the values.
        /// </summary>
        public TextBox Key = new TextBox();
        public TextBox Version = new TextBox();
        public TextBox LicType = new TextBox();
        public TextBox LicPath = new TextBox();

        public ImportOptionsDialog(string key, string version, string licenseType, string licensePath)
        {
            Title = "Alias Product Configuration";
            Padding = new Padding(15);
            Resizable = false;

            Key.Text = key;
            Version.Text = version;
            LicType.Text = licenseType;
            LicPath.Text = licensePath;

            // File browser button for the License Path
            Button btnBrowse = new Button { Text = "..." };
            btnBrowse.Click += (s, e) => {
                OpenFileDialog ofd = new OpenFileDialog { Title = "Select License File" };
                // Cancelling the file picker leaves the current license path unchanged.
                if (ofd.ShowDialog(this) == DialogResult.Ok)
                    LicPath.Text = ofd.FileName;
            };

            DynamicLayout layout = new DynamicLayout { DefaultSpacing = new Size(5, 5) };
            layout.AddRow("Product Key:", Key);
            layout.AddRow("Version:", Version);
            layout.AddRow("License Type:", LicType);
            layout.AddRow("License Path:", new TableLayout(new TableRow(LicPath, btnBrowse)));
            layout.AddSpace();

            Button btnOk = new Button { Text = "OK" };
            btnOk.Click += (s, e) => {
                Result = true;
                Close();
            };

            Button btnCancel = new Button { Text = "Cancel" };
            // Closing the window without either button leaves Result at its default of false,
            // which callers treat like Cancel.
            btnCancel.Click += (s, e) => {
                Result = false;
                Close();
            };

            layout.AddRow(null, TableLayout.Horizontal(btnOk, btnCancel));

            Content = layout;
        }
    }
}
