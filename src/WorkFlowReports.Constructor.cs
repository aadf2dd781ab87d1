/*
 * Sets up the workflow report form and restores its earlier choices from the active Excel sheet.
 * The form first fills its filter and workflow lists and sets a one-month date range ending now.
 * Then, when cell A3 holds a value other than "Domain", each filled cell in B2:C8 overrides the
 * matching control.
 */
using System;
using System.Windows.Forms;
using WelraLix.ExcelAddIn.Models;
using Excel = Microsoft.Office.Interop.Excel;

namespace WelraLix.ExcelAddIn
{
    public partial class WorkFlowReports : Form
    {
        public WorkFlowReports()
        {
            InitializeComponent();
            AddInManager.ShowLabelWaiting += ShowWaitingLabel;

            // An empty search box gets grey placeholder text.
            if (txtAssetSearchTerm.Text == "")
            {
                txtAssetSearchTerm.Text = "Search term";
                txtAssetSearchTerm.ForeColor = System.Drawing.Color.LightGray;
            }

            this.LoadFilters();

            // Without a valid token cbWorkFlows stays empty, so the later workflow lookup finds
            // nothing.
            if(AddInManager.HaveValidateToken())
            {
                this.LoadWorkFlows();
            }            

            // Example: run on 15 March, the range is 15 February to 15 March; sheet dates below
            // can replace either end.
            dtpEndDate.Value = DateTime.Now;
            dtpStartDate.Value = DateTime.Now.AddMonths(-1);

            //First, get data for values that need to be loaded on the selects
            var sheet = Globals.ThisAddIn.Application.ActiveSheet;

            Excel.Range assetClassLabel = sheet.Range["A3", Type.Missing];
            // A3 marks a sheet written by this form; if it is blank or reads "Domain", the
            // defaults above are kept.
            if (assetClassLabel.Value != null && assetClassLabel.Value.ToString() != "Domain")
            {
                Excel.Range accountKey = sheet.Range["B2", Type.Missing];
                Excel.Range accountName = sheet.Range["C2", Type.Missing];
                Excel.Range assetClassFlag = sheet.Range["B3", Type.Missing];
                Excel.Range assetClassName = sheet.Range["C3", Type.Missing];
                Excel.Range workFlowFlag = sheet.Range["B4", Type.Missing];
                Excel.Range workFlowName = sheet.Range["C4", Type.Missing];
                Excel.Range assetId = sheet.Range["B5", Type.Missing];
                Excel.Range assetDescription = sheet.Range["C5", Type.Missing];
                Excel.Range workFlowReport = sheet.Range["B6", Type.Missing];
                Excel.Range startDate = sheet.Range["B7", Type.Missing];
                Excel.Range endDate = sheet.Range["B8", Type.Missing];

                if (startDate.Value != null)
                {
                    dtpStartDate.Value = startDate.Value;
                }

                if (endDate.Value != null)
                {
                    dtpEndDate.Value = endDate.Value;
                }

                if (workFlowFlag.Value != null)
                {
                    // FindStringExact gives -1 when the name is not listed, and index -1 clears
                    // the selection.
                    cbWorkFlows.SelectedIndex = cbWorkFlows.FindStringExact(workFlowName.Value);
                }

                // These three blocks each set cbFilters, so when several are filled the last one
                // wins, and "WorkFlow Report" takes priority.
                if (assetClassFlag.Value != null && assetClassName.Value != null)
                {
                    cbFilters.SelectedIndex = cbFilters.FindStringExact("Asset Class");
                    cbAssetClass.SelectedIndex = cbAssetClass.FindStringExact(assetClassName.Value);
                }

                if (assetId.Value != null && assetDescription.Value != null)
                {
                    cbFilters.SelectedIndex = cbFilters.FindStringExact("Asset");
                    // The saved asset is put at index 0 so it can be selected without running a
                    // search.
                    this.cbAssetResults.Items.Insert(0, new APIAsset { Description = assetDescription.Value, UCAssetId = (int)assetId.Value });
                    cbAssetResults.DisplayMember = "Description";
                    cbAssetResults.ValueMember = "UCAssetId";
                    cbAssetResults.SelectedIndex = cbAssetResults.FindStringExact(assetDescription.Value);
                }

                if (workFlowReport.Value != null)
                {
                    cbFilters.SelectedIndex = cbFilters.FindStringExact("WorkFlow Report");
                    txtWorkFlowReport.Text = Convert.ToString((int)workFlowReport.Value);
                }

                // The box is ticked whenever B2 has a key, even if C2 is empty and the picker
                // below stays unfilled.
                cbLimitAccount.Checked = (accountKey.Value != null);

                if (accountKey.Value != null && accountName.Value != null)
                {
                    this.cbAccountPicker.Items.Insert(0, new Account { Key = accountKey.Value, Name = accountName.Value });
                    cbAccountPicker.DisplayMember = "Name";
                    cbAccountPicker.ValueMember = "Key";
                    cbAccountPicker.SelectedIndex = cbAccountPicker.FindStringExact(accountName.Value);
                }
            }
        }
    }
}
