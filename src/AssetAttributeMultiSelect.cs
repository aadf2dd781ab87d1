using System;
using System.Linq;
using System.Windows.Forms;
using WelraLix.ExcelAddIn.Models;
using Excel = Microsoft.Office.Interop.Excel;

namespace WelraLix.ExcelAddIn
{
    /// <summary>
    /// Multiple Select pick list: offers the field's active options, checks those already in the
    /// cell and writes the checked ones back joined with "|", the separator the validator splits
    /// on.
    /// </summary>
    public partial class AssetAttributeMultiSelect : Form
    {
        private readonly Excel.Range _cell;

        public AssetAttributeMultiSelect(Excel.Range cell, AssetClassField field)
        {
            InitializeComponent();
            _cell = cell;
            Text = field.FieldTitle;
            lblTitle.Text = field.FieldTitle;

            object value = cell.Value2;
            string[] cellValues = Convert.ToString(value).Split('|').Select(v => v.Trim()).ToArray();
            foreach (var option in field.ListOptions.Where(l => l.IsActive))
            {
                bool isChecked = cellValues.Any(v => string.Equals(v, option.Value?.Trim(), StringComparison.OrdinalIgnoreCase));
                clbOptions.Items.Add(option.Value, isChecked);
            }
        }

        private void btnDone_Click(object sender, EventArgs e)
        {
            _cell.Value2 = string.Join("|", clbOptions.CheckedItems.Cast<string>());
            DialogResult = DialogResult.OK;
            Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }
    }
}
