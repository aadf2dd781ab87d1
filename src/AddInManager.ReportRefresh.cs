/*
 * Refreshes one worksheet's report from a configuration block stored in the sheet's first two
 * columns: labels in A2:A8 and their values in B2:B8. The block is first checked for the old
 * layout, then for being completely empty, and in both cases the method stops. Otherwise the
 * labels must match exactly before the values are converted to strings and passed to
 * UCReportsData. When isMultiple is false, the user may be offered the WorkFlowReports dialog. The
 * boolean result tells whether the service call was actually made.
 */
using Microsoft.Office.Interop.Excel;
using System;
using System.Windows.Forms;

namespace WelraLix.ExcelAddIn
{
    public static partial class AddInManager
    {
        /// <summary>
        /// Returns true only when all seven labels match and UCReportsData returns without
        /// throwing, even if its result is not "Success". Every other path returns false.
        /// </summary>
        public static bool CallServiceWithSheet(Worksheet sheet, bool isMultiple)
        {
            // A3 is read here only as a layout marker. In the current layout the same cell holds
            // the "Asset Class" label.
            Range accountId = sheet.Range["A3"];

            //detect old config layout
            if (accountId.Value != null && accountId.Value.ToString() == "Domain")
            {
                // Prompts are skipped when isMultiple is true, so such calls end without any
                // dialog.
                if (!isMultiple)
                {
                    DialogResult dialogResult = MessageBox.Show("You have old Config, would you like to set config now?", "On - " + sheet.Name, System.Windows.Forms.MessageBoxButtons.OKCancel);
                    if (dialogResult == DialogResult.OK)
                    {
                        WorkFlowReports workFlowReports = new WorkFlowReports();
                        workFlowReports.ShowDialog();
                    }
                }

                // The old layout is never processed, even after the user opens the dialog.
                return false;
            }

            //get config data
            Range accountLabel = sheet.Range["A2"];
            Range accountValue = sheet.Range["B2"];
            Range assetClassLabel = sheet.Range["A3"];
            Range assetClassValue = sheet.Range["B3"];
            Range workflowClassLabel = sheet.Range["A4"];
            Range workflowClassValue = sheet.Range["B4"];
            Range assetLabel = sheet.Range["A5"];
            Range assetValue = sheet.Range["B5"];
            Range workflowReportLabel = sheet.Range["A6"];
            Range workflowReportValue = sheet.Range["B6"];
            Range startDateLabel = sheet.Range["A7"];
            Range startDateValue = sheet.Range["B7"];
            Range endDateLabel = sheet.Range["A8"];
            Range endDateValue = sheet.Range["B8"];

            // Any exception raised from here on, such as a failed cast of a cell value, ends the
            // method with false and shows no message.
            try
            {
                //validate config data
                if (accountValue.Value == null && assetClassValue.Value == null && assetValue.Value == null && workflowClassValue.Value == null
                    && workflowReportValue.Value == null && startDateValue.Value == null && endDateValue.Value == null)
                {
                    // Only a fully empty block counts as missing config. If some values are empty,
                    // the method continues and those values become empty strings.
                    if (!isMultiple)
                    {
                        DialogResult dialogResult = MessageBox.Show("No Config, would you like to set config now?", "On - " + sheet.Name, MessageBoxButtons.OKCancel); if (dialogResult == DialogResult.OK)
                        {
                            WorkFlowReports workFlowReports = new WorkFlowReports();
                            workFlowReports.ShowDialog();
                        }
                    }
                    return false;
                }

                // Each label must equal its text exactly, including case and spacing. Otherwise no
                // branch is taken and control falls through to return false without a message.
                if (accountLabel.Value != null && accountLabel.Value == "Account"
                    && assetClassLabel.Value != null && assetClassLabel.Value == "Asset Class"
                    && workflowClassLabel.Value != null && workflowClassLabel.Value == "WorkFlow Class"
                    && assetLabel.Value != null && assetLabel.Value == "Asset"
                    && workflowReportLabel.Value != null && workflowReportLabel.Value == "WorkFlow Report"
                    && startDateLabel.Value != null && startDateLabel.Value == "StartDate"
                    && endDateLabel.Value != null && endDateLabel.Value == "EndDate")
                {
                    //convert
                    String qu_accountName = accountValue.Value != null ? (String)accountValue.Value : String.Empty;
                    // The id cells are cast to int before being turned into strings. A cell
                    // holding text that cannot be cast throws and lands in the catch.
                    String qu_assetClassId = assetClassValue.Value != null ? Convert.ToString((int)assetClassValue.Value) : String.Empty;
                    String qu_assetId = assetValue.Value != null ? Convert.ToString((int)assetValue.Value) : String.Empty;
                    String qu_workflowClassId = workflowClassValue.Value != null ? Convert.ToString((int)workflowClassValue.Value) : String.Empty;
                    String qu_workflowReportId = workflowReportValue.Value != null ? Convert.ToString((int)workflowReportValue.Value) : String.Empty;
                    // The invariant culture keeps the month-first pattern the same whatever the
                    // user's regional settings are.
                    String qu_startDate = startDateValue.Value != null ? startDateValue.Value.ToString("MM/dd/yyyy HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture) : String.Empty;
                    String qu_endDate = endDateValue.Value != null ? endDateValue.Value.ToString("MM/dd/yyyy HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture) : String.Empty;

                    // The status bar text is set before the service call.
                    Globals.ThisAddIn.Application.StatusBar = "Loading " + sheet.Name;
                    var validateResult = UCReportsData(sheet, "0", qu_accountName, qu_assetClassId, qu_assetId, qu_workflowClassId, qu_workflowReportId, qu_startDate, qu_endDate);
                    if (validateResult != "Success")
                    {
                        // With isMultiple set, the message tells the user to press Ok to continue.
                        String message = isMultiple ? validateResult + " - hit 'Ok' to go forward" : validateResult;
                        MessageBox.Show(message, "Validation", MessageBoxButtons.OK);
                    }
                    // True is returned even when validation fails, because the service call itself
                    // was made.
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }

            return false;
        }
    }
}
