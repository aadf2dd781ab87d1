using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Newtonsoft.Json;
using WelraLix.ExcelAddIn.Models;
using Excel = Microsoft.Office.Interop.Excel;

namespace WelraLix.ExcelAddIn
{
    /// <summary>
    /// Prepares the active sheet for new assets: the user assigns accounts and checks asset
    /// classes of those accounts; Create writes the two header rows the way Assets does for found
    /// assets and sets up the sheet models and counts with no data rows, so that rows typed from
    /// row 3 on go through the sheet change handler and Submit posts them as new assets.
    /// </summary>
    public partial class CreateAsset : Form
    {
        public CreateAsset()
        {
            InitializeComponent();
            accountsMultiselectUC.OnStatusBarChanged += (message) =>
            {
                lblStatusBar.Text = message;
            };
            clbAssetClasses.DisplayMember = "Value";
        }

        private List<Account> AssignedAccounts()
        {
            return accountsMultiselectUC.LbAssignedAccounts.Items.Cast<Account>().ToList();
        }

        private void ShowStatus(string status)
        {
            lblStatusBar.Text = status;
            Globals.ThisAddIn.Application.StatusBar = status;
            Refresh();
        }

        /// <summary>
        /// Lists the asset classes of every assigned account once each, by name.
        /// </summary>
        private void btnGetAssetClasses_Click(object sender, EventArgs e)
        {
            var accounts = AssignedAccounts();
            if (!accounts.Any())
            {
                MessageBox.Show("Please assign at least one account.", "Add Asset", MessageBoxButtons.OK);
                return;
            }

            ShowStatus("Loading asset classes...");
            var assetClasses = new List<AssetClassDropDownOptions>();
            foreach (var account in accounts)
            {
                var json = AddInManager.GetAssetClassesByAccount(account.Key);
                assetClasses.AddRange(JsonConvert.DeserializeObject<List<AssetClassDropDownOptions>>(json) ?? new List<AssetClassDropDownOptions>());
            }

            clbAssetClasses.Items.Clear();
            foreach (var assetClass in assetClasses.GroupBy(c => c.ID).Select(g => g.First()).OrderBy(c => c.Value))
            {
                clbAssetClasses.Items.Add(assetClass);
            }
            ShowStatus(AddInManager.GetTranslated(clbAssetClasses.Items.Count == 0 ? "No search results" : "Ready"));
        }

        /// <summary>
        /// Fetches the field definitions of the checked classes for the assigned accounts and
        /// writes the asset sheet header with Assets' and ExcelManager's header code.
        /// </summary>
        private void btnCreate_Click(object sender, EventArgs e)
        {
            var accounts = AssignedAccounts();
            var pickedClasses = clbAssetClasses.CheckedItems.Cast<AssetClassDropDownOptions>().ToList();
            if (!accounts.Any() || !pickedClasses.Any())
            {
                MessageBox.Show("Please assign at least one account and check at least one asset class.", "Add Asset", MessageBoxButtons.OK);
                return;
            }

            try
            {
                ShowStatus("Getting Header Information...");
                ExcelManager.RemoveEventOnActiveSheetChange();
                Excel.Worksheet sheet = Globals.ThisAddIn.Application.ActiveSheet;
                // Tags the sheet first, so that GetSheetID returns its id rather than the empty
                // first answer.
                ExcelManager.SetSheetID(sheet);
                string sheetID = ExcelManager.GetSheetID();

                var searchResult = AddInManager.GetAssetClassMetaDataByAssetSearchTerm(string.Empty, false, accountsMultiselectUC.CbIncludeChild.Checked,
                    accounts.Select(a => Guid.Parse(a.Key)).ToList(), Constants.AssetSearchScopeTypes.SELECTED_CLIENTS);
                var controlStructureResponse = JsonConvert.DeserializeObject<AssetClassMetaResponse>(searchResult);
                if (controlStructureResponse?.controlstructures == null)
                {
                    MessageBox.Show($"{AddInManager.GetTranslated("No search results")}.", "Add Asset", MessageBoxButtons.OK);
                    return;
                }
                controlStructureResponse.controlstructures = controlStructureResponse.controlstructures.Where(c => pickedClasses.Any(p => p.ID == c.ClassId)).ToList();
                controlStructureResponse.controlstructures.ForEach(cs =>
                {
                    if (cs.Attributes == null)
                        cs.Attributes = new List<AssetClassField>();
                });
                if (!controlStructureResponse.controlstructures.Any())
                {
                    MessageBox.Show($"{AddInManager.GetTranslated("No search results")}.", "Add Asset", MessageBoxButtons.OK);
                    return;
                }

                ExcelModels.AssetClassDetailsModel[sheetID] = controlStructureResponse.controlstructures;
                ExcelModels.SelectedAccounts[sheetID] = controlStructureResponse.Clients;

                ShowStatus("Writing Header Information...");
                var meta = new Dictionary<string, string>();
                var assetClassValues = AddInManager.getAssetClassMetaDataByBillingAccount(int.Parse(Properties.Settings.Default.BillingAccountId));
                var assetClassHeader = ExcelManager.GetAssetClassFieldsFromDefinition(controlStructureResponse, assetClassValues, ref meta);
                var sheetModel = ExcelModels.SheetModels.FirstOrDefault(c => c.Name == sheetID);
                if (sheetModel == null)
                {
                    sheetModel = new Sheet { Name = sheetID };
                    ExcelModels.SheetModels.Add(sheetModel);
                }
                Assets.AddHeaderRow(assetClassHeader, meta, sheetModel);

                // Only the two header rows so far: the change handler takes row 3 as the first
                // new asset.
                ExcelManager.UpdateNumberOfRowsForSheet(2, sheetID, false);
                ExcelManager.UpdateColumnsCountForSheet(meta.Count, sheetID, false);
                ExcelManager.SetAssetClassFieldNamesModel(meta, sheetID, false);
                ExcelManager.UndoAllModifiedRows(sheetID, false);
                ExcelManager.ClearErrors(sheetID, false);

                ExcelManager.FormatRangeAsTable(sheet, sheet.get_Range(sheet.Cells[Constants.AssetHeaderRows.AssetFields, 1], sheet.Cells[Constants.AssetHeaderRows.AssetFields, meta.Count]), "Assets");
                Assets.LockCells(sheet, Constants.AssetHeaderRows.AssetClass, Constants.AssetHeaderRows.AssetFields, 1, meta.Count);
                ExcelManager.FreezeHeader(true);
                sheet.Columns.AutoFit();
                ExcelManager.AddEventOnActiveSheetChange();
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception error)
            {
                MessageBox.Show(error.Message, "Add Asset", MessageBoxButtons.OK);
            }
            finally
            {
                ShowStatus(AddInManager.GetTranslated("Ready"));
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }
    }
}
