// Stand-in for Eto.Forms: each control hands on to its Windows Forms counterpart.
using System;
using Eto.Drawing;
using WinForms = System.Windows.Forms;

namespace Eto.Drawing
{
    public struct Size
    {
        public int Width, Height;

        public Size(int width, int height)
        {
            Width = width;
            Height = height;
        }
    }

    public struct Padding
    {
        public int All;

        public Padding(int all)
        {
            All = all;
        }
    }
}

namespace Eto.Forms
{
    public enum DialogResult
    {
        Ok,
        Cancel
    }

    public class Control
    {
        public Control(WinForms.Control nativeControl)
        {
            NativeControl = nativeControl;
        }

        public WinForms.Control NativeControl { get; }

        public static implicit operator Control(string labelText) => new Control(new WinForms.Label { Text = labelText, AutoSize = true });
    }

    public class TextControl : Control
    {
        public TextControl(WinForms.Control nativeControl) : base(nativeControl)
        {
        }

        public string Text
        {
            get { return NativeControl.Text; }
            set { NativeControl.Text = value; }
        }
    }

    public class TextBox : TextControl
    {
        public TextBox() : base(new WinForms.TextBox { Width = 200 })
        {
        }
    }

    public class Button : TextControl
    {
        public Button() : base(new WinForms.Button())
        {
            NativeControl.Click += (s, e) => Click?.Invoke(this, e);
        }

        public event EventHandler<EventArgs> Click;
    }

    public class Window : Control
    {
        public Window() : base(new WinForms.Form { AutoSize = true, AutoSizeMode = WinForms.AutoSizeMode.GrowAndShrink })
        {
        }

        protected WinForms.Form Form => (WinForms.Form)NativeControl;

        public string Title
        {
            set { Form.Text = value; }
        }

        public Padding Padding
        {
            set { Form.Padding = new WinForms.Padding(value.All); }
        }

        public bool Resizable
        {
            set { Form.FormBorderStyle = value ? WinForms.FormBorderStyle.Sizable : WinForms.FormBorderStyle.FixedDialog; }
        }

        public Control Content
        {
            // Each set adds one more control to the form, so setting Content twice leaves both
            // controls docked in it. In Eto, the setter replaces the previous content.
            set
            {
                value.NativeControl.Dock = WinForms.DockStyle.Fill;
                Form.Controls.Add(value.NativeControl);
            }
        }

        public void Close() => Form.Close();
    }

    public class Dialog<T> : Window
    {
        public T Result { get; set; }

        public T ShowModal(Window owner)
        {
            Form.ShowDialog(owner?.NativeControl);
            return Result;
        }
    }

    public class OpenFileDialog
    {
        private readonly WinForms.OpenFileDialog dialog = new WinForms.OpenFileDialog();

        public string Title
        {
            set { dialog.Title = value; }
        }

        public string FileName => dialog.FileName;

        public DialogResult ShowDialog(Control parent) => dialog.ShowDialog(parent?.NativeControl) == WinForms.DialogResult.OK ? DialogResult.Ok : DialogResult.Cancel;
    }

    public class TableRow
    {
        public TableRow(params Control[] cells)
        {
            Cells = cells;
        }

        public Control[] Cells { get; }
    }

    public class TableLayout : Control
    {
        public TableLayout(params TableRow[] rows) : base(new WinForms.TableLayoutPanel { AutoSize = true })
        {
            foreach (TableRow row in rows)
                AddCells(row.Cells);
        }

        protected Size spacing = new Size(3, 3);

        public static TableLayout Horizontal(params Control[] cells) => new TableLayout(new TableRow(cells));

        protected void AddCells(Control[] cells)
        {
            WinForms.TableLayoutPanel panel = (WinForms.TableLayoutPanel)NativeControl;
            panel.ColumnCount = Math.Max(panel.ColumnCount, cells.Length);
            int row = panel.RowCount++;
            for (int column = 0; column < cells.Length; column++)
            {
                if (cells[column] == null)
                    continue;
                cells[column].NativeControl.Margin = new WinForms.Padding(0, 0, spacing.Width, spacing.Height);
                panel.Controls.Add(cells[column].NativeControl, column, row);
            }
        }
    }

    public class DynamicLayout : TableLayout
    {
        public Size DefaultSpacing
        {
            set { spacing = value; }
        }

        public void AddRow(params Control[] cells) => AddCells(cells);

        public void AddSpace() => AddRow("");
    }
}
