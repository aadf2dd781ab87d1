/*
 * Handles the get-data button on the workflow report form. It writes the chosen report parameters
 * into a fixed block of cells on the active sheet: rows 2 to 8 hold a label in column 1, a key or
 * value in column 2 and display text in column 3. It then builds a ReportSettings record for that
 * sheet and merges it into the stored SheetSettings, replacing any earlier entry with the same
 * sheet key. After saving, it closes the form and passes the active sheet to
 * AddInManager.CallServiceWithSheet.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using WelraLix.ExcelAddIn.Models;

namespace WelraLix.ExcelAddIn
{
    public partial class WorkFlowReports : Form
    {
        private void btnGetData_Click(object sender, EventArgs e)
        {
            // The token is checked before any cell is touched, so an expired session leaves the
            // sheet and the stored settings unchanged.
            if (!AddInManager.HaveValidateToken())
            {
                MessageBox.Show("Your token expired please Aunthenticate first", "Token",MessageBoxButtons.OK);
                return;
            }
            // When ValidateSetup returns false, nothing is written, saved or closed.
            if (ValidateSetup())
            {
                var settings = AddInManager.GetSettings();
                // An empty stored settings string starts a fresh SheetSettings instead of being
                // deserialized.
                var reportSettings = string.IsNullOrEmpty(settings) ? new SheetSettings() : JsonConvert.DeserializeObject<SheetSettings>(settings);

                Globals.ThisAddIn.Application.ActiveSheet.Cells[2, 1].Value2 = "Account";
                ReportSettings report;
                if (cbLimitAccount.Checked)
                {
                    var account = (Account)cbAccountPicker.SelectedItem;
                    Globals.ThisAddIn.Application.ActiveSheet.Cells[2, 2].Value2 = account.Key;
                    Globals.ThisAddIn.Application.ActiveSheet.Cells[2, 3].Value2 = account.Name;

                } else
                {
                    // The account cells are blanked when the limit box is unchecked, so values
                    // from an earlier run on this sheet don't linger.
                    Globals.ThisAddIn.Application.ActiveSheet.Cells[2, 2].Value2 = string.Empty;
                    Globals.ThisAddIn.Application.ActiveSheet.Cells[2, 3].Value2 = string.Empty;
                }




                Globals.ThisAddIn.Application.ActiveSheet.Cells[3, 1].Value2 = "Asset Class";
                Globals.ThisAddIn.Application.ActiveSheet.Cells[3, 2].Value2 = cbAssetClass.SelectedValue;
                Globals.ThisAddIn.Application.ActiveSheet.Cells[3, 3].Value2 = cbAssetClass.Text;

                Globals.ThisAddIn.Application.ActiveSheet.Cells[4, 1].Value2 = "WorkFlow Class";
                Globals.ThisAddIn.Application.ActiveSheet.Cells[4, 2].Value2 = cbWorkFlows.SelectedValue;
                Globals.ThisAddIn.Application.ActiveSheet.Cells[4, 3].Value2 = cbWorkFlows.Text;

                Globals.ThisAddIn.Application.ActiveSheet.Cells[5, 1].Value2 = "Asset";

                // Asset cells are filled only when the filter text is exactly "Asset"; any other
                // filter clears them.
                if (cbFilters.Text == "Asset")
                {
                    var asset = (APIAsset)cbAssetResults.SelectedItem;
                    Globals.ThisAddIn.Application.ActiveSheet.Cells[5, 2].Value2 = asset.UCAssetId;
                    Globals.ThisAddIn.Application.ActiveSheet.Cells[5, 3].Value2 = asset.Description;
                }
                else
                {
                    Globals.ThisAddIn.Application.ActiveSheet.Cells[5, 2].Value2 = string.Empty;
                    Globals.ThisAddIn.Application.ActiveSheet.Cells[5, 3].Value2 = string.Empty;
                }
                Globals.ThisAddIn.Application.ActiveSheet.Cells[6, 1].Value2 = "WorkFlow Report";
                Globals.ThisAddIn.Application.ActiveSheet.Cells[6, 2].Value2 = txtWorkFlowReport.Text;
                Globals.ThisAddIn.Application.ActiveSheet.Cells[7, 1].Value2 = "StartDate";
                // Seconds are fixed at 00 in the cell text, so a picked time of 15:45:27 is
                // written as 15:45:00.
                Globals.ThisAddIn.Application.ActiveSheet.Cells[7, 2].Value2 = dtpStartDate.Value.ToString("MM/dd/yyyy HH:mm:00");

                Globals.ThisAddIn.Application.ActiveSheet.Cells[8, 1].Value2 = "EndDate";
                Globals.ThisAddIn.Application.ActiveSheet.Cells[8, 2].Value2 = dtpEndDate.Value.ToString("MM/dd/yyyy HH:mm:00");




                // The sheet key comes from the sheet's position in the workbook, not its name; the
                // third sheet gives "Sheet_Sample_3".
                var currentSheet = string.Format("{0}_{1}", "Sheet_Sample", Globals.ThisAddIn.Application.ActiveWorkbook.ActiveSheet.Index);

               

                report = new ReportSettings();

                // These fields are set whenever the combo shows text, independent of the limit
                // checkbox, which is saved separately in IsAccountChecked.
                if (!string.IsNullOrEmpty(cbAccountPicker.Text))
                {
                    report.Account = (Account)cbAccountPicker.SelectedItem;
                }
                if (!string.IsNullOrEmpty(cbAssetResults.Text))
                {
                    report.Asset = (APIAsset)cbAssetResults.SelectedItem;
                }
                if (!string.IsNullOrEmpty(cbAssetClass.Text))
                {
                    report.AssetClass = (ClassObject)cbAssetClass.SelectedItem;
                }
                // Unlike the cells, the saved dates take the pickers' display text rather than the
                // formatted string.
                report.StartUtcDate = dtpStartDate.Text;
                report.EndUtcDate = dtpEndDate.Text;
                report.WorkFlowClass = new ClassObject()
                {
                    ID = (int)cbWorkFlows.SelectedValue,
                    Value = cbWorkFlows.Text,

                };
                report.WorkFlowReport = txtWorkFlowReport.Text;
                report.SheetName = currentSheet;
                report.FilterOption = cbFilters.Text;
                report.IsAccountChecked = cbLimitAccount.Checked;

                // Covers stored JSON that deserializes to null, such as the literal "null".
                if(reportSettings == null)
                {
                    reportSettings = new SheetSettings();
                }
                // Only the first entry with a matching key is removed before the new report is
                // added.
                if (reportSettings.ReportSettings != null && reportSettings.ReportSettings.Any(s => s.SheetName == currentSheet))
                {
                    reportSettings.ReportSettings.Remove(reportSettings.ReportSettings.First(s => s.SheetName == currentSheet));
                }
                reportSettings.ReportSettings.Add(report);

                AddInManager.SaveSettings(reportSettings);

                // The form closes before the service call, so that call runs after the dialog is
                // gone.
                this.Close();
                AddInManager.CallServiceWithSheet(Globals.ThisAddIn.Application.ActiveSheet, false);
            }
        }
    }
}
