/*
 * Shows a modal single-choice list tied to one Excel cell. The constructor keeps the cell in _cell
 * and chooses the starting selection. Done and a double-click share one handler, which writes the
 * choice to the cell. Both Done and Cancel set DialogResult before closing, so ShowDialog reports
 * which path was taken.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using WelraLix.ExcelAddIn.Models;
using Excel = Microsoft.Office.Interop.Excel;

namespace WelraLix.ExcelAddIn
{
    /// <summary>
    /// Pick list for one cell: offers the options, preselects the one matching the cell (or the
    /// one at selectedIndex) and writes the chosen Value into the cell on Done.
    /// </summary>
    public partial class AssetAttribute : Form
    {
        private readonly Excel.Range _cell;

        public AssetAttribute(Excel.Range cell, List<DropDownOptions> options, string title, int selectedIndex = 0)
        {
            InitializeComponent();
            _cell = cell;
            Text = title;
            lblTitle.Text = title;
            lbOptions.DisplayMember = "Value";
            lbOptions.Items.AddRange(options.ToArray());

            // A null cell value converts to an empty string. Matching trims both sides and ignores
            // case.
            object value = cell.Value2;
            string cellValue = Convert.ToString(value).Trim();
            int index = options.FindIndex(o => string.Equals(o.Value?.Trim(), cellValue, StringComparison.OrdinalIgnoreCase));
            // If nothing matches and selectedIndex is beyond the list, index stays -1 and no item
            // starts selected.
            if (index < 0 && selectedIndex < options.Count)
            {
                index = selectedIndex;
            }
            lbOptions.SelectedIndex = index;
        }

        private void btnDone_Click(object sender, EventArgs e)
        {
            var selected = lbOptions.SelectedItem as DropDownOptions;
            if (selected == null)
            {
                MessageBox.Show("Please select a value.", Text, MessageBoxButtons.OK);
                return;
            }
            // The cell is written directly, so the choice lands in the worksheet even if the
            // caller ignores DialogResult.
            _cell.Value2 = selected.Value;
            DialogResult = DialogResult.OK;
            Close();
        }

        private void lbOptions_DoubleClick(object sender, EventArgs e)
        {
            // A double-click with nothing selected shows the same prompt as pressing Done.
            btnDone_Click(sender, e);
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }
    }
}
