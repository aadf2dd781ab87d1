using System;
using System.Windows.Forms;

namespace WelraLix.ExcelAddIn
{
    /// <summary>
    /// Asks for the user name (optionally "prefix|name") and password. OK stores both as typed in
    /// the settings; the ribbon then signs in with them, and Authenticate stores them encrypted.
    /// </summary>
    public partial class Login : Form
    {
        public Login()
        {
            InitializeComponent();
            lblUserName.Text = AddInManager.GetTranslated("UserName");
            lblPassword.Text = AddInManager.GetTranslated("Password");
            btnLogin.Text = AddInManager.GetTranslated("LOGIN");
            btnCancel.Text = AddInManager.GetTranslated("Cancel");
        }

        private void btnLogin_Click(object sender, EventArgs e)
        {
            Properties.Settings.Default.UserName = txtUserName.Text;
            Properties.Settings.Default.Password = txtPassword.Text;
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
