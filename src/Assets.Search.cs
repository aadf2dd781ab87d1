using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using WelraLix.ExcelAddIn.Models;

namespace WelraLix.ExcelAddIn
{
    public partial class Assets
    {
        private Microsoft.Office.Tools.Excel.Worksheet currentActiveSheet;

        /// <summary>
        /// Starts the search on the worker with the dialog's choices: the term ("facet:term", or
        /// the bare term for All), the flags, the assigned accounts' keys and the scope.
        /// </summary>
        private void btnSearch_Click(object sender, EventArgs e)
        {
            error = false;
            // A search after one that stopped (e.g. too many assets) starts from empty columns.
            meta.Clear();
            string searchTerm = cbOptions.SelectedIndex <= 0 ? txtSearchBox.Text : cbOptions.SelectedValue + ":" + txtSearchBox.Text;
            var searchData = new Dictionary<string, object>
            {
                { "SearchTerm", searchTerm },
                { "IsActive", cbActive.Checked },
                { "SamplePointOnly", cbSamplePoint.Checked },
                { "Scope", Constants.AssetSearchScopeTypes.ALL_CLIENTS }
            };
            List<string> accountKeys = accountsMultiselectUC.LbAssignedAccounts.Items.Cast<Account>().Select(a => a.Key).ToList();
            if (accountKeys.Any())
            {
                searchData["SelectedAccounts"] = accountKeys;
                searchData["Scope"] = Constants.AssetSearchScopeTypes.SELECTED_CLIENTS;
            }

            // The worker writes the sheet, so the sheet events stay off until it has finished.
            ExcelManager.RemoveEventOnActiveSheetChange();
            btnSearch.Enabled = false;
            backgroundWorkerAssets.RunWorkerAsync(searchData);
        }

        /// <summary>
        /// Shows an error the search did not catch itself, resets status and progress, attaches
        /// the sheet events to the loaded sheet and closes, unless the search failed.
        /// </summary>
        private void backgroundWorkerAssets_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                MessageBox.Show(e.Error.Message, "Error Loading Assets", MessageBoxButtons.OK);
            }

            lblStatusBar.Text = AddInManager.GetTranslated("Ready");
            Globals.ThisAddIn.Application.StatusBar = AddInManager.GetTranslated("Ready");
            assetsLoadStatusBar.Value = 0;
            btnSearch.Enabled = true;
            ExcelManager.AddEventOnActiveSheetChange();

            if (e.Error == null && !error)
            {
                Close();
            }
        }
    }
}
