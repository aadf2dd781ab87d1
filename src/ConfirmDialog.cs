using System;
using System.Windows.Forms;

namespace WelraLix.ExcelAddIn
{
    /// <summary>
    /// Asks whether Validate covers only the current changes (changed rows and rows with errors)
    /// or the whole sheet. The answer is left in currentChanges for the ribbon to read.
    /// </summary>
    public partial class ConfirmDialog : Form
    {
        public bool currentChanges;

        public ConfirmDialog(string title)
        {
            InitializeComponent();
            Text = title;
        }

        private void btnCurrentChanges_Click(object sender, EventArgs e)
        {
            currentChanges = true;
            DialogResult = DialogResult.OK;
            Close();
        }

        private void btnWholeSheet_Click(object sender, EventArgs e)
        {
            currentChanges = false;
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
