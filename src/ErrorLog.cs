using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace WelraLix.ExcelAddIn
{
    /// <summary>
    /// Lists validation errors, one line per error with its sheet row, field and message.
    /// </summary>
    public partial class ErrorLog : Form
    {
        public ErrorLog(List<Models.ErrorLog> errors)
        {
            InitializeComponent();
            foreach (var error in errors)
            {
                lvErrors.Items.Add(new ListViewItem(new[] { error.ExcelRow.ToString(), error.FieldName, error.ErrorMessage }));
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
