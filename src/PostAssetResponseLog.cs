using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Newtonsoft.Json;
using WelraLix.ExcelAddIn.Models;

namespace WelraLix.ExcelAddIn
{
    /// <summary>
    /// Lists the reply of every posted asset: its ID and the server's message, or "Success" when
    /// there is none. E-mail sends the same lines to the signed-in user.
    /// </summary>
    public partial class PostAssetResponseLog : Form
    {
        private readonly List<CreateAssetResponse> _log;

        public PostAssetResponseLog(List<CreateAssetResponse> log)
        {
            InitializeComponent();
            // The lines carry the text shown, so a successful post reads "Success" in the mail too.
            _log = log.Select(c => new CreateAssetResponse
            {
                ErroredAssetID = c.ErroredAssetID,
                ErrorMessage = string.IsNullOrEmpty(c.ErrorMessage) ? "Success" : c.ErrorMessage
            }).ToList();
            foreach (var response in _log)
            {
                lvLog.Items.Add(new ListViewItem(new[] { response.ErroredAssetID, response.ErrorMessage }));
            }
            lblSummary.Text = $"{log.Count(c => string.IsNullOrEmpty(c.ErrorMessage))} of {log.Count} asset(s) submitted successfully.";
        }

        private void btnEmail_Click(object sender, EventArgs e)
        {
            try
            {
                // The stored user name is encrypted; EmailPostAssetLog decrypts it as the address.
                var reply = JsonConvert.DeserializeObject<ServiceValidateResponse>(
                    AddInManager.EmailPostAssetLog(_log, Properties.Settings.Default.UserName, "Asset submission log"));
                MessageBox.Show(reply == null || reply.Success ? "The log was sent by e-mail." : reply.ErrorMessage, "E-mail", MessageBoxButtons.OK);
            }
            catch (Exception error)
            {
                MessageBox.Show(error.Message, "E-mail", MessageBoxButtons.OK);
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
