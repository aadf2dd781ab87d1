// Stand-in for Excel's window: the add-in's ribbon tab (groups and controls as the add-in sets
// them), the active sheet in a grid with the cell colours the add-in sets (edits, row deletion and
// double-click reach the add-in as Excel's Change and BeforeDoubleClick), the sheet tabs and the
// status bar. Everything is re-read after each user action and on a timer.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Microsoft.Office.Tools.Ribbon;
using Excel = Microsoft.Office.Interop.Excel;

namespace ExcelHost
{
    /// <summary>
    /// Sends every user action through Act, so that an exception from the add-in becomes a message
    /// box instead of ending the window, and rebuilds the ribbon, grid, tabs and status bar from
    /// the add-in's objects afterwards.
    /// </summary>
    public class HostForm : Form
    {
        readonly AddInLoader loader;
        readonly List<Action> ribbonUpdates = new List<Action>();
        readonly FlowLayoutPanel ribbon = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
        readonly DataGridView grid = new SheetGrid { Dock = DockStyle.Fill, VirtualMode = true, AllowUserToAddRows = false, AllowUserToDeleteRows = false, RowHeadersWidth = 60 };
        readonly FlowLayoutPanel tabs = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true };
        readonly ToolStripStatusLabel status = new ToolStripStatusLabel();
        readonly Timer timer = new Timer { Interval = 1000 };
        object[,] cells = new object[0, 0]; // 1-based, from A1
        string tabsShown;

        public HostForm(AddInLoader loader)
        {
            this.loader = loader;
            Text = "Excel (stand-in)";
            Size = new Size(1200, 800);
            var statusStrip = new StatusStrip();
            statusStrip.Items.Add(status);
            Controls.AddRange(new Control[] { grid, tabs, statusStrip, ribbon });

            foreach (var tab in loader.Ribbon.Tabs)
            {
                var label = new Label { AutoSize = true, Font = new Font(Font, FontStyle.Bold) };
                Add(ribbon, label, tab, () => label.Text = tab.Label);
                ribbon.SetFlowBreak(label, true);
                foreach (var group in tab.Groups)
                {
                    var box = new FlowLayoutPanel { AutoSize = true, BorderStyle = BorderStyle.FixedSingle, Margin = new Padding(3) };
                    var title = new Label { AutoSize = true, ForeColor = Color.DimGray };
                    Add(ribbon, box, group, () => title.Text = group.Label);
                    box.Controls.Add(title);
                    box.SetFlowBreak(title, true);
                    foreach (var item in group.Items) AddItem(box, item);
                }
            }

            grid.CellValueNeeded += (s, e) => e.Value = Used(e.RowIndex, e.ColumnIndex) ? Show(cells[e.RowIndex + 1, e.ColumnIndex + 1]) : null;
            grid.CellValuePushed += (s, e) => Act(() => Sheet.UserEdit(e.RowIndex + 1, e.ColumnIndex + 1, e.Value as string));
            grid.CellFormatting += (s, e) =>
            {
                if (!Used(e.RowIndex, e.ColumnIndex)) return;
                var cell = Sheet.Cells[e.RowIndex + 1, e.ColumnIndex + 1];
                if (cell.Interior.Color is int back) e.CellStyle.BackColor = ColorTranslator.FromOle(back);
                if (cell.Font.Color is int fore) e.CellStyle.ForeColor = ColorTranslator.FromOle(fore);
            };
            grid.CellDoubleClick += (s, e) =>
            {
                if (e.RowIndex < 0 || e.ColumnIndex < 0) return;
                bool cancel = false;
                Act(() => cancel = Sheet.UserDoubleClick(e.RowIndex + 1, e.ColumnIndex + 1));
                if (cancel) return;
                RefreshAll(); // Excel edits what the handlers left in the cell
                grid.BeginEdit(true);
            };
            grid.KeyDown += (s, e) => { if (e.KeyData == (Keys.Control | Keys.Delete)) DeleteRows(); };
            grid.ContextMenuStrip = new ContextMenuStrip();
            grid.ContextMenuStrip.Items.Add("Delete rows", null, (s, e) => DeleteRows());

            timer.Tick += (s, e) => RefreshAll();
            timer.Start();
            FormClosed += (s, e) => { timer.Stop(); loader.Shutdown(); };
            RefreshAll();
        }

        Excel.Worksheet Sheet => loader.Application.ActiveSheet;
        bool Used(int row, int column) => row >= 0 && column >= 0 && row < cells.GetLength(0) && column < cells.GetLength(1);

        void Add(Control parent, Control control, RibbonComponent item, Action update)
        {
            parent.Controls.Add(control);
            ribbonUpdates.Add(() =>
            {
                control.Visible = item.Visible;
                control.Enabled = !(item is RibbonControl c) || c.Enabled;
                update();
            });
        }

        void AddItem(Control box, RibbonControl item)
        {
            switch (item)
            {
                case RibbonButton button:
                    var b = new Button { AutoSize = true };
                    b.Click += (s, e) => Act(button.PerformClick);
                    Add(box, b, item, () => b.Text = item.Label);
                    break;
                case RibbonEditBox edit:
                    var caption = new Label { AutoSize = true, Anchor = AnchorStyles.Left };
                    var text = new TextBox { Width = 120 };
                    Action commit = () => { if (text.Text != (edit.Text ?? "")) Act(() => { edit.Text = text.Text; edit.RaiseTextChanged(); }); };
                    text.Leave += (s, e) => commit();
                    text.KeyDown += (s, e) => { if (e.KeyCode == Keys.Enter) commit(); };
                    Add(box, caption, item, () => caption.Text = item.Label);
                    Add(box, text, item, () => { if (!text.Focused) text.Text = edit.Text ?? ""; });
                    break;
                case RibbonCheckBox check:
                    var c = new CheckBox { AutoSize = true };
                    c.Click += (s, e) => Act(() => check.Checked = c.Checked);
                    Add(box, c, item, () => { c.Text = item.Label; c.Checked = check.Checked; });
                    break;
                default:
                    var l = new Label { AutoSize = true };
                    // Any other ribbon control, such as a drop-down or a gallery, appears only as
                    // its label and cannot be used, unlike in Excel.
                    Add(box, l, item, () => l.Text = item.Label);
                    break;
            }
        }

        /// <summary>Deletes the whole rows from the first to the last selected one.</summary>
        void DeleteRows()
        {
            var rows = grid.SelectedCells.Cast<DataGridViewCell>().Select(c => c.RowIndex + 1).ToList();
            // Every row from the lowest to the highest selected row is deleted, including
            // unselected rows in between, whereas Excel deletes only the rows that are selected.
            if (rows.Count > 0) Act(() => Sheet.UserDeleteRows(rows.Min(), rows.Max() - rows.Min() + 1));
        }

        /// <summary>A user action: what the add-in throws is shown, as Excel would, then the window is re-read.</summary>
        void Act(Action action)
        {
            try { action(); }
            catch (Exception e) { ShowError(e); }
            BeginInvoke((Action)RefreshAll);
        }

        /// <summary>Shows what the add-in threw; Program also hands it what is thrown inside the add-in's dialogs.</summary>
        public void ShowError(Exception e) => MessageBox.Show(this, e.ToString(), "Add-in error");

        /// <summary>
        /// Dates always appear in one of these fixed invariant forms and other values by plain
        /// conversion, whatever number format the cell has, while Excel displays each value through
        /// its cell's format.
        /// </summary>
        static string Show(object v) =>
            v is DateTime d ? d.ToString(d.TimeOfDay == TimeSpan.Zero ? "M/d/yyyy" : "M/d/yyyy H:mm", CultureInfo.InvariantCulture)
            : Convert.ToString(v, CultureInfo.InvariantCulture);

        void RefreshAll()
        {
            ribbon.SuspendLayout();
            ribbonUpdates.ForEach(u => u());
            ribbon.ResumeLayout();

            // The used range plus spare rows and columns, read from A1.
            var sheet = Sheet;
            var end = Regex.Match(sheet.UsedRange.get_Address(), @"([A-Z]+)\$?(\d+)$");
            int rows = int.Parse(end.Groups[2].Value), columns = end.Groups[1].Value.Aggregate(0, (n, ch) => n * 26 + ch - 'A' + 1);
            object all = sheet.get_Range("A1", sheet.Cells[rows, columns]).Value;
            if (!(all is object[,] block))
            {
                block = (object[,])Array.CreateInstance(typeof(object), new[] { 1, 1 }, new[] { 1, 1 });
                block[1, 1] = all;
            }
            cells = block;
            // Unlike Excel, whose grid always spans every row and column of the sheet, this grid
            // ends 5 columns and 20 rows past the used range. Cells further out can only be
            // reached once something is written nearer to them.
            if (grid.ColumnCount != columns + 5)
            {
                if (grid.ColumnCount > columns + 5) grid.CurrentCell = grid[0, 0]; // scrolls back: Mono paints no narrower sheet from a scrolled-off column
                grid.ColumnCount = columns + 5;
                for (int c = 0; c < grid.ColumnCount; c++) grid.Columns[c].HeaderText = Letters(c + 1);
            }
            int old = grid.RowCount;
            if (old != rows + 20)
            {
                grid.RowCount = rows + 20;
                for (int r = old; r < grid.RowCount; r++) grid.Rows[r].HeaderCell.Value = (r + 1).ToString();
            }
            grid.Invalidate();

            var visible = loader.Application.ActiveWorkbook.Sheets.Cast<Excel.Worksheet>().Where(w => w.Visible == Excel.XlSheetVisibility.xlSheetVisible).ToList();
            string shown = string.Join("|", visible.Select(w => w.Name)) + "|" + sheet.Name;
            if (shown != tabsShown)
            {
                tabsShown = shown;
                tabs.Controls.Clear();
                foreach (var w in visible)
                {
                    var b = new Button { Text = w.Name, AutoSize = true, BackColor = w == sheet ? Color.White : SystemColors.Control };
                    b.Click += (s, e) => Act(w.Activate);
                    tabs.Controls.Add(b);
                }
            }
            status.Text = loader.Application.StatusBar is string text ? text : "Ready";
        }

        /// <summary>Excel's cells: a click selects and takes the keyboard, and starts no edit; typing, F2
        /// or a double-click does. Mono's grid edits the clicked cell when it is already current, and
        /// after a dialog closes a click gives it no keyboard unless it asks for the focus itself.</summary>
        class SheetGrid : DataGridView
        {
            protected override void OnMouseDown(MouseEventArgs e)
            {
                Focus();
                base.OnMouseDown(e);
            }

            protected override bool SetCurrentCellAddressCore(int columnIndex, int rowIndex, bool setAnchorCellAddress, bool validateCurrentCell, bool throughMouseClick) =>
                base.SetCurrentCellAddressCore(columnIndex, rowIndex, setAnchorCellAddress, validateCurrentCell, false);
        }

        static string Letters(int column) => column == 0 ? "" : Letters((column - 1) / 26) + (char)('A' + (column - 1) % 26);
    }
}
