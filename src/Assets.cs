/*
 * Searches assets and writes them into the active Excel worksheet one page at a time, while
 * keeping an in-memory Sheet/Row/Col model of every cell it writes. The constructor restores the
 * last search saved for the active sheet. The search runs on a BackgroundWorker whose DoWork
 * passes a criteria dictionary to Search. Search saves the criteria, fetches the field metadata
 * into meta, writes two header rows through AddHeaderRow on the UI thread, and then requests 250
 * assets per page. Each asset becomes one row through MapAssetModelToDictionary before
 * ConvertToSheet writes the block. After the last page the data is formatted as a table, the
 * header rows are locked, and cells collected in the static InvalidCellsToColor list are colored.
 */
using Microsoft.Office.Interop.Excel;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using WelraLix.ExcelAddIn.Models;

namespace WelraLix.ExcelAddIn
{
    public partial class Assets : Form
    {
        /// <summary>
        /// Set when a successful response has a body but no asset list, which Search reports to the
        /// user as too many results.
        /// </summary>
        private Boolean error;
        /// <summary>
        /// Ordered map of column names to starting cell values, filled by
        /// GetAssetClassFieldsFromDefinition through a ref argument. Its key order sets the column
        /// order of the field-name header and of every data row, and each mapped row starts as a
        /// copy of it.
        /// </summary>
        private Dictionary<String, String> meta;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox gbSearchBox;
        private System.Windows.Forms.TextBox txtSearchBox;
        private System.Windows.Forms.Button btnReset;
        private System.Windows.Forms.Button btnSearch;
        private System.Windows.Forms.ComboBox cbOptions;
        private System.Windows.Forms.ProgressBar assetsLoadStatusBar;
        private System.Windows.Forms.Label lblStatusLabel1;
        private System.Windows.Forms.Label lblStatusBar;
        private System.ComponentModel.BackgroundWorker backgroundWorkerAssets;
        private System.Windows.Forms.Label lblSearchAssets;
        private System.Windows.Forms.CheckBox cbActive;
        private UserControls.ExcelAddIn.AccountsMultiselectUC accountsMultiselectUC;
        private System.Windows.Forms.CheckBox cbSamplePoint;
        private bool _isUserBSA { get; set; }
        private bool canViewHiddenFields { get; set; }
        /// <summary>
        /// Holds (row, column) pairs of data cells whose asset class is missing from their column's
        /// class header. It is static, so all instances share it, and each constructor replaces it
        /// with an empty list.
        /// </summary>
        private static List<Tuple<int, int>> InvalidCellsToColor { get; set; }

        public Assets()
        {
            error = false;
            meta = new Dictionary<String, String>();
            currentActiveSheet = Globals.Factory.GetVstoObject(Globals.ThisAddIn.Application.ActiveWorkbook.ActiveSheet);
            InitializeComponent();
            InvalidCellsToColor = new List<Tuple<int, int>>();
            // Invoke, which Search uses from the worker thread to reach the UI, needs a window
            // handle. Creating the handle here lets those calls work even before the form is
            // shown.
            if (!IsHandleCreated)
            {
                CreateHandle();
            }
            PopulateAssetFacetOptions();
            LoadSettings();
            // BackgroundWorker raises ProgressChanged and RunWorkerCompleted through the
            // synchronization context that is current when it starts. Installing a WinForms
            // context here makes those handlers run on this form's thread.
            System.Threading.SynchronizationContext.SetSynchronizationContext(
           new System.Windows.Forms.WindowsFormsSynchronizationContext());

            backgroundWorkerAssets.WorkerSupportsCancellation = true;

            backgroundWorkerAssets.WorkerReportsProgress = true;

            accountsMultiselectUC.OnStatusBarChanged += (message) =>
            {
                lblStatusBar.Text = message;
            };

            // A null value only changes the maximum and keeps the bar's current position.
            accountsMultiselectUC.OnProgressBarChanged += (max, value) =>
            {
                assetsLoadStatusBar.Maximum = max;
                assetsLoadStatusBar.Value = value ?? assetsLoadStatusBar.Value;
            };

            accountsMultiselectUC.OnAccountSearchFinished += () =>
            {
                assetsLoadStatusBar.Maximum = 100;
                assetsLoadStatusBar.Value = 100;
            };


            // The sample-point filter is shown only for one billing account id. For any other it
            // stays hidden, but LoadSettings can still restore its checked state.
            if (Properties.Settings.Default.BillingAccountId != "46")
            {
                cbSamplePoint.Visible = false;
            }
        }
        /// <summary>
        /// Shows the worker's message in both the form label and Excel's status bar. A percentage
        /// above 100 leaves the bar where it is, which keeps the value within the default maximum
        /// of 100.
        /// </summary>
        private void backgroundWorkerAssets_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            lblStatusBar.Text = e.UserState.ToString();
            Globals.ThisAddIn.Application.StatusBar = e.UserState.ToString();
            if (e.ProgressPercentage <= 100)
            {
                assetsLoadStatusBar.Value = e.ProgressPercentage;
            }

        }

        /// <summary>
        /// Runs on a pool thread. The argument must be the dictionary Search reads (SearchTerm,
        /// IsActive, SamplePointOnly, Scope, and optionally SelectedAccounts); anything else casts
        /// to null and Search fails on its first lookup.
        /// </summary>
        private void backgroundWorkerAssets_DoWork(object sender, DoWorkEventArgs e)
        {
            Search(e.Argument as Dictionary<string, object>);
        }





        private void cmbAccounts_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Puts the criteria back to their defaults: an empty term, active assets only, and the
        /// facet whose key is "All".
        /// </summary>
        private void btnReset_Click(object sender, EventArgs e)
        {
            txtSearchBox.Text = string.Empty;
            cbActive.Checked = true;
            cbOptions.SelectedValue = "All";
        }

        /// <summary>
        /// Binding through a BindingSource makes the combo display each facet's Value text while
        /// SelectedValue reads and writes its Key. LoadSettings depends on this when it assigns a
        /// saved facet key.
        /// </summary>
        private void PopulateAssetFacetOptions()
        {
            cbOptions.DataSource = new BindingSource(Constants.AssetFacets, null);
            cbOptions.DisplayMember = "Value";
            cbOptions.ValueMember = "Key";
        }

        /// <summary>
        /// Saved searches are stored per worksheet under "SHEET_ASSETS_" plus the sheet's position,
        /// so the third sheet uses "SHEET_ASSETS_3". Moving a sheet therefore changes which saved
        /// search it picks up. When no entry matches, the designer defaults stay in place.
        /// </summary>
        private void LoadSettings()
        {
            var settingsString = AddInManager.GetSettings();
            SheetSettings settings = string.IsNullOrEmpty(settingsString) ? new SheetSettings() : JsonConvert.DeserializeObject<SheetSettings>(settingsString);

            string sheetKey = string.Format("{0}_{1}", "SHEET_ASSETS", Globals.ThisAddIn.Application.ActiveWorkbook.ActiveSheet.Index);
            if (settings != null && settings.AssetSettings != null && settings.AssetSettings.Any(s => s.SheetName.Equals(sheetKey)))
            {
                var setting = settings.AssetSettings.First(s => s.SheetName.Equals(sheetKey));
                cbActive.Checked = setting.ActiveOnly;
                cbSamplePoint.Checked = setting.SamplePointOnly;
                if (!string.IsNullOrEmpty(setting.SearchTerm))
                {
                    // A term saved as "facet:text" is split into the combo key and the text, so
                    // "Name:pump" selects key "Name" and shows "pump". Only the first two pieces
                    // are used, so "a:b:c" shows "b".
                    if (setting.SearchTerm.Contains(":"))
                    {
                        string[] items = setting.SearchTerm.Split(':');
                        txtSearchBox.Text = items[1];
                        cbOptions.SelectedValue = items[0];
                    }
                    else
                    {
                        txtSearchBox.Text = setting.SearchTerm;
                        cbOptions.SelectedIndex = 0;
                    }
                }

                accountsMultiselectUC.LbAssignedAccounts.SelectedValue = setting.AccountIds;

            }
        }

        /// <summary>
        /// Clears Locked on every cell, sets it again only on the given rectangle, and then
        /// protects the sheet without a password. Every flag after the third argument is true,
        /// which turns on UserInterfaceOnly and grants the formatting, inserting, deleting,
        /// sorting, filtering and pivot allowances.
        /// </summary>
        public static void LockCells(Worksheet sheet, int startRow, int endRow, int startColumn, int endColumn)
        {
            sheet.Cells.Locked = false;
            dynamic range = sheet.Range[sheet.Cells[startRow, startColumn], sheet.Cells[endRow, endColumn]];
            range.Locked = true;
            dynamic missing = null;
            sheet.Protect(missing, true, false, true, true, true, true, true, true, true, true, true, true, true, true, true);

        }

        /// <summary>
        /// Reverses LockCells: it clears Locked on every cell and removes protection without a
        /// password.
        /// </summary>
        public static void UnlockCells(Worksheet sheet)
        {
            sheet.Cells.Locked = false;
            sheet.Unprotect(Type.Missing);
        }

        /// <summary>
        /// Runs on the worker thread. Progress is reported at 5 and 8 while headers are prepared,
        /// 10 when loading starts, and then up to 100 across the assets. Header writing and row
        /// styling are marshalled to the UI thread with Invoke.
        /// </summary>
        private void Search(Dictionary<string, object> searchData)
        {
            int TotalCount = 0;
            int Pages = 0;
            int PageSize = 0;
            int currentPage = 1;
            string searchTerm = searchData["SearchTerm"].ToString();
            bool isActive = (bool)searchData["IsActive"];
            bool isSamplePointOnly = (bool)searchData["SamplePointOnly"];
            bool addChildAccounts = accountsMultiselectUC.CbIncludeChild.Checked;
            List<Guid> selectedAccounts = null;
            if (searchData.TryGetValue("SelectedAccounts", out var selectedItemsObject))
            {
                // Account ids arrive as strings, and Guid.Parse throws on any malformed id. When
                // the key is missing the list stays null.
                selectedAccounts = ((List<string>)selectedItemsObject).Select(a => Guid.Parse(a)).ToList();
            }
            var scope = (Constants.AssetSearchScopeTypes)searchData["Scope"];
            // The criteria are saved before any server call, so they persist even when the search
            // then fails or finds nothing.
            SaveSheetSettings(searchData);
            var assetClassValues = AddInManager.getAssetClassMetaDataByBillingAccount(int.Parse(Properties.Settings.Default.BillingAccountId));

            backgroundWorkerAssets.ReportProgress(5, "Getting Header Information...");
            var searchResult = AddInManager.GetAssetClassMetaDataByAssetSearchTerm(searchTerm, isActive, addChildAccounts, selectedAccounts, scope);
            var ControlStructureResponse = JsonConvert.DeserializeObject<AssetClassMetaResponse>(searchResult);
            // Null attribute lists are replaced with empty ones, so the later SelectMany and
            // per-class Attributes lookups in MapAssetModelToDictionary never meet null.
            ControlStructureResponse?.controlstructures.ForEach(cs =>
            {
                if (cs.Attributes == null)
                    cs.Attributes = new List<AssetClassField>();
            });

            if (ControlStructureResponse == null)
            {
                MessageBox.Show($"{AddInManager.GetTranslated("No search results")}.", "Assets", MessageBoxButtons.OK);
                return;
            }
            var assetClasses = ControlStructureResponse.controlstructures;

            // Both models are stored under the sheet id, falling back to "Sheet1" when there is
            // none.
            ExcelModels.AssetClassDetailsModel[ExcelManager.GetSheetID() ?? "Sheet1"] = ControlStructureResponse.controlstructures;
            ExcelModels.SelectedAccounts[ExcelManager.GetSheetID() ?? "Sheet1"] = ControlStructureResponse.Clients;



            try
            {
                if (!assetClasses.Any())
                {
                    MessageBox.Show($"{AddInManager.GetTranslated("No search results")}.", "Assets", MessageBoxButtons.OK);
                    return;
                }

                backgroundWorkerAssets.ReportProgress(8, "Writing Header Information...");
                // Fills meta by ref, so this call must come before keys is taken from meta and
                // before any row is mapped.
                var assetClassHeader = ExcelManager.GetAssetClassFieldsFromDefinition(ControlStructureResponse, assetClassValues, ref meta);
                var sheetModel = ExcelModels.SheetModels
                                 .FirstOrDefault(c => c.Name == ExcelManager.GetSheetID());
                if (sheetModel == null)
                {
                    sheetModel = new Sheet
                    {
                        Name = ExcelManager.GetSheetID()
                    };
                    ExcelModels.SheetModels.Add(sheetModel);
                }
                List<string> keys = meta.Select(kv => kv.Key).ToList();
                // AddHeaderRow replaces sheetModel.Rows. Rows kept in memory from an earlier
                // search on this sheet are dropped before the new data rows are added.
                this.Invoke(new MethodInvoker(() => { AddHeaderRow(assetClassHeader, meta, sheetModel); }));
                backgroundWorkerAssets.ReportProgress(10, "Loading Assets...");
                var assetSearchResult = AddInManager.GetAssetsByTerm(searchTerm, addChildAccounts, 250, 1, selectedAccounts, true, scope, isActive, isSamplePointOnly);
                var assetSearchResultsResponse = JsonConvert.DeserializeObject<ExcelAssetResponse>(assetSearchResult);
                if (assetSearchResultsResponse.Success && assetSearchResultsResponse.body != null)
                {
                    TotalCount = assetSearchResultsResponse.body.TotalCount;
                    Pages = assetSearchResultsResponse.body.Pages;
                    PageSize = assetSearchResultsResponse.body.PageSize;

                    // A successful body with no asset list is treated as a result too large to
                    // return, and the search stops here.
                    if (assetSearchResultsResponse.body.assets == null)
                    {
                        backgroundWorkerAssets.ReportProgress(100, "Done...");
                        MessageBox.Show("Your search response contains more than 25000 assets. Please narrow down your search term.",
                                    "Search",
                                    MessageBoxButtons.OK); error = true;
                        return;
                    }
                }
                int startIndexCell = 1;
                int startRow = 0;
                // This is the last data row. Data starts at row 3, so with TotalCount 500 the rows
                // run from 3 to 502.
                int assetModelRowStart = TotalCount + 2;
                ExcelManager.UpdateNumberOfRowsForSheet(assetModelRowStart, "Sheet1", true);
                ExcelManager.UpdateColumnsCountForSheet(keys.Count, "Sheet1", true);
                ExcelManager.SetAssetClassFieldNamesModel(meta, "Sheet1", true);
                // The loop ends after the page count reported by the first response, or as soon as
                // a fetched page is unsuccessful or empty.
                while (assetSearchResultsResponse.Success && assetSearchResultsResponse.body != null && assetSearchResultsResponse.body.assets.Any() && currentPage <= Pages)
                {
                    List<ExcelAsset> assets = assetSearchResultsResponse.body.assets;
                    // startIndexCell is the running asset number across pages, starting at 1. Each
                    // asset is mapped to model row startIndexCell + 2, which keeps the model rows
                    // in step with the sheet rows.
                    var assetDictionary = MapAssetModelToDictionary(assetClasses, assets, sheetModel, keys, TotalCount, ref startIndexCell, ref startRow);

                    // Page p starts at row 3 + (p - 1) * PageSize, so with PageSize 250 page 2
                    // starts at row 253. PageSize comes from the first response, not from the 250
                    // requested.
                    ExcelManager.ConvertToSheet(Globals.ThisAddIn.Application.ActiveSheet, 3 + ((currentPage - 1) * PageSize), 1, ref assetDictionary);
                    ApplyHeaderStyling(assets, currentPage, PageSize, keys);
                    // The next page is fetched before currentPage advances. On the last page
                    // nothing is fetched, and the increment then ends the loop.
                    if (currentPage + 1 <= Pages)
                    {
                        assetSearchResult = AddInManager.GetAssetsByTerm(searchTerm, addChildAccounts, 250, currentPage + 1, selectedAccounts, true, scope, isActive, isSamplePointOnly);
                        assetSearchResultsResponse = JsonConvert.DeserializeObject<ExcelAssetResponse>(assetSearchResult);
                    }
                    currentPage++;
                }
                //dataset Named Range
                Microsoft.Office.Interop.Excel.Worksheet sheet = (Microsoft.Office.Interop.Excel.Worksheet)Globals.ThisAddIn.Application.ActiveSheet;
                // The range runs from the field-name row to the last data row, so the field names
                // become the table's header row.
                Microsoft.Office.Interop.Excel.Range datasetRange = sheet.get_Range(sheet.Cells[Constants.AssetHeaderRows.AssetFields, 1], sheet.Cells[assetModelRowStart, keys.Count]);
                ExcelManager.FormatRangeAsTable(sheet, datasetRange, "Assets");
                // Only the header rows are locked, across all field columns.
                LockCells(sheet, Constants.AssetHeaderRows.AssetClass, Constants.AssetHeaderRows.AssetFields, 1, keys.Count);
                // The cells collected while mapping every page are colored once, after all the
                // data is written.
                ExcelManager.ColorInvalidCells(Globals.ThisAddIn.Application.ActiveSheet, InvalidCellsToColor);
                ExcelManager.FreezeHeader(true);
            }
            catch (Exception exception)
            {

                // Any exception inside the try ends the search with this generic message and is
                // not rethrown, so the worker completes without an error. Exceptions thrown before
                // the try escape DoWork instead.
                MessageBox.Show("UnExpected Error Occured.Please try again.",
                                    "Error Loading Assets",
                                    MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// Replaces the active sheet's saved search with these criteria, leaves the entries of
        /// other sheets unchanged, and writes all settings back.
        /// </summary>
        private void SaveSheetSettings(Dictionary<string, object> data)
        {
            var settingsString = AddInManager.GetSettings();
            SheetSettings settings = string.IsNullOrEmpty(settingsString) ? new SheetSettings() : JsonConvert.DeserializeObject<SheetSettings>(settingsString);
            var searchTerm = data["SearchTerm"].ToString();
            bool isActive = (bool)data["IsActive"];
            bool isSamplePointOnly = (bool)data["SamplePointOnly"];
            List<Guid> selectedAccounts = null;
            if (data.TryGetValue("SelectedAccounts", out var selectedItemsObject))
            {
                selectedAccounts = ((List<string>)selectedItemsObject).Select(a => Guid.Parse(a)).ToList();
            }
            AssetSettings assetSettings = new AssetSettings
            {
                AccountIds = selectedAccounts,
                ActiveOnly = isActive,
                SamplePointOnly = isSamplePointOnly,
                SearchTerm = searchTerm,
                SheetName = string.Format("{0}_{1}", "SHEET_ASSETS", Globals.ThisAddIn.Application.ActiveWorkbook.ActiveSheet.Index)
            };
            // Uses the same key format as LoadSettings, so the next dialog opened on this sheet
            // restores these values.
            var currentSheet = string.Format("{0}_{1}", "SHEET_ASSETS", Globals.ThisAddIn.Application.ActiveWorkbook.ActiveSheet.Index);
            if (settings == null)
            {
                settings = new SheetSettings();
            }
            // Keeps at most one entry per sheet key by removing any existing entry before the new
            // one is added.
            if (settings.AssetSettings != null && settings.AssetSettings.Any(s => s.SheetName == currentSheet))
            {
                settings.AssetSettings.Remove(settings.AssetSettings.First(s => s.SheetName == currentSheet));
            }
            settings.AssetSettings.Add(assetSettings);
            AddInManager.SaveSettings(settings);

        }

        /// <summary>
        /// Turns one page of assets into a rows-by-columns array for ConvertToSheet, with one row
        /// per asset and one column per field name. count carries the running asset number across
        /// pages. It drives the progress, e.g. asset 125 of 250 gives 125 * 90 / 250 + 10 = 55, and
        /// places each asset at model row count + 2. LastRow grows by the page size plus 2 on each
        /// call.
        /// </summary>
        private object[,] MapAssetModelToDictionary(List<AssetClassDetail> assetClassDefinition,
                                                         List<ExcelAsset> assets,
                                                         Sheet sheetModel,
                                                         List<string> fieldNames,
                                                         int totalAssets,
                                                         ref int count,
                                                         ref int LastRow)
        {
            LastRow = LastRow + assets.Count + 2;
            object[,] Data = new object[assets.Count, fieldNames.Count];
            int index = 1;
            Dictionary<string, string> mappedAsset = null;
            foreach (var asset in assets)
            {
                backgroundWorkerAssets.ReportProgress((count * 90 / totalAssets) + 10, $"Loading {count} of {totalAssets} assets");
                mappedAsset = MapAssetModelToDictionary(asset, meta, assetClassDefinition, sheetModel, (count + 2));
                // Values are copied in mappedData order, which starts as a copy of meta. Columns
                // line up with the field-name header as long as no key outside meta is added.
                var row = mappedAsset.Select(kv => kv.Value).ToList();
                for (int i = 0; i < row.Count; i++)
                {
                    Data[index - 1, i] = row[i];
                }
                index++;
                count = count + 1;
            }

            return Data;
        }

        /// <summary>
        /// Builds one asset's cell values, keyed by the meta column names, and records them as a
        /// data Row of Col objects at Row_index in the sheet model. Fixed fields are read by name,
        /// dates are formatted, Y/N flags are set, and then each asset-class attribute overwrites
        /// its column. Any key the asset has no value for keeps its starting value from metaInfo.
        /// </summary>
        public static Dictionary<string, string> MapAssetModelToDictionary(ExcelAsset asset, Dictionary<string, string> metaInfo, List<AssetClassDetail> assetClassMeta, Sheet sheet, int Row_index)
        {
            Row row = sheet.GetRow(Row_index);
            if (row == null)
            {
                row = new Row
                {
                    Sheet = sheet,
                    Index = Row_index,
                    Type = RowType.Data,
                    Cols = new List<Col>(),
                    IsNew = false
                };
            }


            Dictionary<string, string> mappedData = new Dictionary<string, string>(metaInfo);
            Dictionary<string, Col> cols = mappedData.FromKeys<string, string, Col>();

            string assetClassName = asset.AssetClass ?? string.Empty;
            // Changing a dictionary inside a foreach can invalidate the enumerator, so an indexed
            // ElementAt loop is used while values are replaced.
            for (int i = 0; i < mappedData.Count; i++)
            {
                var kv = mappedData.ElementAt(i);
                var key = kv.Key;

                var value = asset[key];
                if (value != null)
                {
                    // LastSampledDate is formatted as a date only. CreatedDate and
                    // LastModifiedDate are formatted with both the preferred language and the
                    // configured time zone.
                    if (key == "LastSampledDate")
                    {
                        mappedData[key] = DateTime.Parse(value.ToString()).ToCultureDate(Properties.Settings.Default.PreferredLanguage);
                    }
                    else if (key == "CreatedDate" || key == "LastModifiedDate")
                    {
                        mappedData[key] = DateTime.Parse(value.ToString()).ToCultureDateTime(Properties.Settings.Default.PreferredLanguage, Properties.Settings.Default.TimeZone);
                    }
                    else
                    {
                        mappedData[key] = value.ToString();
                    }
                    if (key == "AssetClass")
                    {
                        assetClassName = value.ToString();
                    }
                }

                // A column that already exists is refreshed in place, with its initial, previous
                // and current values all set to the same string.
                Col col = row.GetCol(i + 1);
                if (col == null)
                {
                    col = ExcelManager.CreateColumn(row, i + 1, kv.Key, mappedData[key] ?? string.Empty, ColType.Meta, ColDataType.String);
                }
                else
                {
                    col.InitialValue = mappedData[key] ?? string.Empty;
                    col.PreviousValue = mappedData[key] ?? string.Empty;
                    col.Value = mappedData[key] ?? string.Empty;
                    col.IsReadOnly = false;
                    col.Type = ColType.Meta;
                    col.DataType = ColDataType.String;
                }

                // The class header row, written by AddHeaderRow, holds a comma-separated list of
                // asset class names per column. It must have a column at every index used here, or
                // GetCol returns null.
                Row headerRow = sheet.GetRow(Constants.AssetHeaderRows.AssetClass);
                string approvedVals = headerRow.GetCol(i + 1).Value?.ToString() ?? "";

                if (!string.IsNullOrEmpty(approvedVals))
                {
                    string[] approved = approvedVals.Split(',');
                    for (int l = 0; l < approved.Length; l++)
                    {
                        approved[l] = approved[l].Trim();
                    }

                    // When the list is non-empty and lacks this asset's class, the cell is queued
                    // for coloring, e.g. "Pump, Motor" for an asset of class "Fan". An empty
                    // header cell skips the check.
                    if (!approved.Contains(assetClassName))
                    {
                        InvalidCellsToColor.Add(new Tuple<int, int>(row.Index, col.Index));
                    }
                }

                cols[key] = col;
            }
            // meta must contain "Is Active", because the lookup below throws when that key is
            // missing.
            mappedData["Is Active"] = asset.IsActive ? "Y" : "N";

            Col isActive = cols["Is Active"];
            isActive.InitialValue = mappedData["Is Active"];
            isActive.PreviousValue = mappedData["Is Active"];
            isActive.Value = mappedData["Is Active"];


            // This column, and the lube chart column below, are filled only when meta defines
            // them.
            if (cols.ContainsKey("Is Configuration Approved"))
            {
                mappedData["Is Configuration Approved"] = asset.IsConfigurationApproved ? "Y" : "N";
                var col = cols["Is Configuration Approved"];
                col.InitialValue = mappedData["Is Configuration Approved"];
                col.PreviousValue = mappedData["Is Configuration Approved"];
                col.Value = mappedData["Is Configuration Approved"];
            }

            if (cols.ContainsKey("Include Lube Chart"))
            {
                mappedData["Include Lube Chart"] = asset.IncludeLubeChart ? "Y" : "N";



                Col isLubeChartEnabled = cols["Include Lube Chart"];
                isLubeChartEnabled.InitialValue = mappedData["Include Lube Chart"];
                isLubeChartEnabled.PreviousValue = mappedData["Include Lube Chart"];
                isLubeChartEnabled.Value = mappedData["Include Lube Chart"];
            }

            // Indexes the attributes of all returned asset classes by FieldID. A FieldID shared by
            // two classes makes ToDictionary throw.
            var dictionaryFields = assetClassMeta.SelectMany(c => c.Attributes).ToDictionary(k => k.FieldID, v => v);

            assetClassName = asset.AssetClass;

            foreach (var assetAttribute in asset.AssetAttributes)
            {
                // The asset's class must match a returned class name ignoring case, or First
                // throws.
                var attributes = assetClassMeta.First(c => c.Name.ToLower() == assetClassName?.ToLower()).Attributes;
                var attribute = attributes.FirstOrDefault(c => c.FieldID == assetAttribute.AssetClassFieldID);
                // Attributes that the asset's class does not define, and Heading fields, are
                // skipped.
                if (attribute is object && attribute.FieldType != "Heading")
                {
                    bool includeAlternateName = false;
                    var fieldDictionary = dictionaryFields[assetAttribute.AssetClassFieldID];
                    string headerName = fieldDictionary.FieldTitle;

                    // Without hidden-field permission, a conditionally visible field whose
                    // criteria reads HIDE|TRUE or SHOW|FALSE in any case keeps its starting value.
                    if (!Properties.Settings.Default.CAN_VIEW_HIDDEN_FIELDS &&
                        fieldDictionary.IsVisibilityConditional &&
                        (
                            fieldDictionary.VisibilityCriteria?.ToUpper() == "HIDE|TRUE"
                            || fieldDictionary.VisibilityCriteria?.ToUpper() == "SHOW|FALSE"
                            )
                        )
                    {
                        continue;
                    }

                    switch (attribute.FieldType.ToLower())
                    {
                        // "true" in any case becomes "1" and any other non-empty text becomes "0".
                        // An empty value keeps the starting value.
                        case "true/false":
                            if (!string.IsNullOrEmpty(assetAttribute.Value))
                            {
                                mappedData[headerName] = assetAttribute.Value.ToUpper() == "TRUE" ? "1" : "0";
                            }

                            break;
                        // When the selected item matches an option flagged IsImpersonate, the cell
                        // shows that option's Value, and any alternate-name column receives the
                        // asset's raw value. Otherwise the raw value is used.
                        case "multiple choice":
                            if (assetAttribute.SelectedListItemID is object)
                            {
                                var foundOption = attribute.ListOptions.Any(flp => flp.ListItemID == (assetAttribute.SelectedListItemID.Value) && flp.IsImpersonate);
                                if (foundOption)
                                {
                                    mappedData[headerName] = attribute.ListOptions.First(flp => flp.ListItemID == (assetAttribute.SelectedListItemID.Value) && flp.IsImpersonate).Value;

                                    if (mappedData.ContainsKey(headerName + " Alternate Name"))
                                    {
                                        includeAlternateName = true;
                                        mappedData[headerName + " Alternate Name"] = assetAttribute.Value;
                                    }

                                }
                                else
                                {
                                    mappedData[headerName] = assetAttribute.Value;
                                }
                            }
                            else
                            {
                                mappedData[headerName] = assetAttribute.Value;
                            }

                            break;
                        default:
                            mappedData[headerName] = assetAttribute.Value;
                            break;
                    }

                    // The attribute's FieldTitle must be a meta key, or this lookup throws.
                    // Marking the column ColType.Field with its FieldID separates attribute
                    // columns from the fixed Meta ones.
                    var col = cols[attribute.FieldTitle];
                    col.Name = attribute.FieldTitle;
                    col.DataType = ColDataType.String;
                    col.InitialValue = mappedData[headerName];
                    col.PreviousValue = mappedData[headerName];
                    col.Value = mappedData[headerName];
                    col.Type = ColType.Field;
                    col.FieldID = attribute.FieldID;
                    col.SelectedListItemID = assetAttribute.SelectedListItemID;
                    col.UCDataType = attribute.FieldType;
                    col.IsReadOnly = false;

                    if (includeAlternateName)
                    {
                        var col1 = cols[attribute.FieldTitle + " Alternate Name"];
                        col1.Name = attribute.FieldTitle + " Alternate Name";
                        col1.DataType = ColDataType.String;
                        col1.InitialValue = mappedData[headerName + " Alternate Name"];
                        col1.PreviousValue = mappedData[headerName + " Alternate Name"];
                        col1.Value = mappedData[headerName + " Alternate Name"];
                        col1.Type = ColType.Field;
                        col1.UCDataType = attribute.FieldType;
                        col1.IsReadOnly = false;
                    }

                }
            }

            // Every column is appended to the row in key order, and the row is then added to the
            // sheet model.
            foreach (KeyValuePair<string, Col> col in cols)
            {
                row.Cols.Add(col.Value);
            }
            sheet.Rows.Add(row);

            return mappedData;
        }

        /// <summary>
        /// Formats a rectangle of the active sheet: font size 10, continuous black borders, and,
        /// when needStyle is set, a dark grey fill with white text. Failures while setting borders
        /// are ignored, so the fill and font are still applied.
        /// </summary>
        public static void AddNamedRange(int beginRow, int beginColumn, int endRow, int endColumn, string Name, bool bindEvent = false, bool needStyle = false)
        {
            Worksheet sheet = Globals.ThisAddIn.Application.ActiveSheet;
            Microsoft.Office.Interop.Excel.Range range = sheet.Range[sheet.Cells[beginRow, beginColumn], sheet.Cells[endRow, endColumn]];
            Microsoft.Office.Tools.Excel.Worksheet vstoSheet = Globals.Factory.GetVstoObject(Globals.ThisAddIn.Application.ActiveWorkbook.ActiveSheet);
            range.Font.Size = 10;
            try
            {
                range.Borders.LineStyle = XlLineStyle.xlLineStyleNone;
                range.Borders.LineStyle = XlLineStyle.xlContinuous;
                range.Borders.Color = ColorTranslator.ToOle(Color.Black);
            }
            catch (Exception)
            {
            }

            if (needStyle)
            {
                range.Interior.Color = ColorTranslator.ToOle(Color.FromArgb(95, 95, 95));
                range.Font.Color = ColorTranslator.ToOle(Color.White);
            }
        }

        /// <summary>
        /// Runs on the UI thread through Invoke and formats each asset row of this page. Rows are
        /// computed the same way as the ConvertToSheet start row, so on page 2 with 250 per page
        /// the first asset is row 253.
        /// </summary>
        private void ApplyHeaderStyling(List<ExcelAsset> assets, int currentPage, int countPerPage, List<string> fieldNames)
        {
            this.Invoke(new MethodInvoker(() =>
            {
                for (int index = 0; index < assets.Count; index++)
                {
                    AddNamedRange(3 + ((currentPage - 1) * countPerPage) + index, 1, 3 + ((currentPage - 1) * countPerPage) + index, fieldNames.Count, '_' + assets[index].InternalSystemID.ToString(), true, false);
                }
            }));
        }

        /// <summary>
        /// Replaces sheet.Rows with two header rows. The first holds the given class-header strings
        /// and the second holds meta's keys. Both are written straight into the active worksheet's
        /// cells and styled dark. It must run on the UI thread and before any data row is mapped,
        /// because mapping reads the class row. Each row is styled to its own length.
        /// </summary>
        public static void AddHeaderRow(string[] header, Dictionary<string, string> meta, Sheet sheet)
        {
            sheet.Rows = new List<Row>();

            //Header Row 1
            Row row = new Row
            {
                Sheet = sheet,
                Index = Constants.AssetHeaderRows.AssetClass,
                Type = RowType.Header,
                Cols = new List<Col>(),
                IsNew = false
            };

            //Meta Row 1
            Row row2 = new Row
            {
                Sheet = sheet,
                Index = Constants.AssetHeaderRows.AssetFields,
                Type = RowType.Header,
                Cols = new List<Col>(),
                IsNew = false
            };

            sheet.Rows.Add(row);
            sheet.Rows.Add(row2);

            for (int index = 0; index < header.Length; index++)
            {
                Globals.ThisAddIn.Application.ActiveSheet.Cells[Constants.AssetHeaderRows.AssetClass, index + 1].Value2 = header[index];

                // add cols for header row
                row.Cols.Add(new Col
                {
                    Index = index + 1,
                    Value = header[index],
                    InitialValue = header[index],
                    PreviousValue = header[index],
                    Row = row,
                    IsNew = false
                });
            }

            AddNamedRange(Constants.AssetHeaderRows.AssetClass, 1, Constants.AssetHeaderRows.AssetClass, header.Length, "AssetClassHeader", false, true);

            List<string> keys = meta.Select(kv => kv.Key).ToList();
            for (int index = 0; index < keys.Count; index++)
            {
                Globals.ThisAddIn.Application.ActiveSheet.Cells[Constants.AssetHeaderRows.AssetFields, index + 1].Value2 = keys[index];

                // add cols for header row
                row2.Cols.Add(new Col
                {
                    Index = index + 1,
                    Value = keys[index],
                    InitialValue = keys[index],
                    PreviousValue = keys[index],
                    Row = row2,
                    IsNew = false
                });
            }

            AddNamedRange(Constants.AssetHeaderRows.AssetFields, 1, Constants.AssetHeaderRows.AssetFields, keys.Count, "AssetFieldNames", false, true);

        }

        /// <summary>
        /// Disposes the designer-created components only on an explicit dispose, then lets the base
        /// form release the rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components is object))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the dialog's layout and wires the Reset and Get Data clicks plus the worker's
        /// DoWork, ProgressChanged and RunWorkerCompleted handlers. The constructor calls it before
        /// touching any control or the worker.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Assets));
            gbSearchBox = new System.Windows.Forms.GroupBox();
            lblSearchAssets = new System.Windows.Forms.Label();
            lblStatusBar = new System.Windows.Forms.Label();
            lblStatusLabel1 = new System.Windows.Forms.Label();
            assetsLoadStatusBar = new System.Windows.Forms.ProgressBar();
            btnReset = new System.Windows.Forms.Button();
            btnSearch = new System.Windows.Forms.Button();
            cbOptions = new System.Windows.Forms.ComboBox();
            txtSearchBox = new System.Windows.Forms.TextBox();
            cbActive = new System.Windows.Forms.CheckBox();
            this.accountsMultiselectUC = new UserControls.ExcelAddIn.AccountsMultiselectUC();
            backgroundWorkerAssets = new System.ComponentModel.BackgroundWorker();
            this.cbSamplePoint = new System.Windows.Forms.CheckBox();
            gbSearchBox.SuspendLayout();
            SuspendLayout();
            // 
            // gbSearchBox
            // 
            gbSearchBox.BackColor = System.Drawing.SystemColors.Control;
            gbSearchBox.Controls.Add(this.cbSamplePoint);
            gbSearchBox.Controls.Add(lblSearchAssets);
            gbSearchBox.Controls.Add(lblStatusBar);
            gbSearchBox.Controls.Add(lblStatusLabel1);
            gbSearchBox.Controls.Add(assetsLoadStatusBar);
            gbSearchBox.Controls.Add(btnReset);
            gbSearchBox.Controls.Add(btnSearch);
            gbSearchBox.Controls.Add(cbOptions);
            gbSearchBox.Controls.Add(txtSearchBox);
            gbSearchBox.Controls.Add(cbActive);
            gbSearchBox.Controls.Add(this.accountsMultiselectUC);
            gbSearchBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            gbSearchBox.Location = new System.Drawing.Point(-4, -2);
            gbSearchBox.Margin = new System.Windows.Forms.Padding(4);
            gbSearchBox.Name = "gbSearchBox";
            gbSearchBox.Padding = new System.Windows.Forms.Padding(4);
            gbSearchBox.Size = new System.Drawing.Size(754, 455);
            gbSearchBox.TabIndex = 6;
            gbSearchBox.TabStop = false;
            gbSearchBox.Text = "Quick Search";
            // 
            // lblSearchAssets
            // 
            lblSearchAssets.AutoSize = true;
            lblSearchAssets.Location = new System.Drawing.Point(16, 304);
            lblSearchAssets.Name = "lblSearchAssets";
            lblSearchAssets.Size = new System.Drawing.Size(99, 17);
            lblSearchAssets.TabIndex = 38;
            lblSearchAssets.Text = "Search Assets";
            // 
            // lblStatusBar
            // 
            lblStatusBar.AutoSize = true;
            lblStatusBar.Location = new System.Drawing.Point(81, 378);
            lblStatusBar.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            lblStatusBar.Name = "lblStatusBar";
            lblStatusBar.Size = new System.Drawing.Size(49, 17);
            lblStatusBar.TabIndex = 37;
            lblStatusBar.Text = "Ready";
            lblStatusBar.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblStatusLabel1
            // 
            lblStatusLabel1.AutoSize = true;
            lblStatusLabel1.Location = new System.Drawing.Point(17, 378);
            lblStatusLabel1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            lblStatusLabel1.Name = "lblStatusLabel1";
            lblStatusLabel1.Size = new System.Drawing.Size(56, 17);
            lblStatusLabel1.TabIndex = 36;
            lblStatusLabel1.Text = "Status :";
            lblStatusLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // assetsLoadStatusBar
            // 
            assetsLoadStatusBar.Location = new System.Drawing.Point(8, 419);
            assetsLoadStatusBar.Margin = new System.Windows.Forms.Padding(4);
            assetsLoadStatusBar.Name = "assetsLoadStatusBar";
            assetsLoadStatusBar.Size = new System.Drawing.Size(741, 28);
            assetsLoadStatusBar.TabIndex = 7;
            // 
            // btnReset
            // 
            btnReset.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            btnReset.Location = new System.Drawing.Point(651, 372);
            btnReset.Margin = new System.Windows.Forms.Padding(5);
            btnReset.Name = "btnReset";
            btnReset.Size = new System.Drawing.Size(98, 32);
            btnReset.TabIndex = 33;
            btnReset.Text = "Reset";
            btnReset.UseVisualStyleBackColor = true;
            btnReset.Click += btnReset_Click;
            // 
            // btnSearch
            // 
            btnSearch.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            btnSearch.Location = new System.Drawing.Point(534, 372);
            btnSearch.Margin = new System.Windows.Forms.Padding(5);
            btnSearch.Name = "btnSearch";
            btnSearch.Size = new System.Drawing.Size(98, 32);
            btnSearch.TabIndex = 32;
            btnSearch.Text = "Get Data";
            btnSearch.UseVisualStyleBackColor = true;
            btnSearch.Click += btnSearch_Click;
            // 
            // cbOptions
            // 
            cbOptions.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            cbOptions.FormattingEnabled = true;
            cbOptions.Location = new System.Drawing.Point(651, 328);
            cbOptions.Margin = new System.Windows.Forms.Padding(4);
            cbOptions.Name = "cbOptions";
            cbOptions.Size = new System.Drawing.Size(98, 24);
            cbOptions.TabIndex = 8;
            // 
            // txtSearchBox
            // 
            txtSearchBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            txtSearchBox.Location = new System.Drawing.Point(19, 330);
            txtSearchBox.Margin = new System.Windows.Forms.Padding(4);
            txtSearchBox.Name = "txtSearchBox";
            txtSearchBox.Size = new System.Drawing.Size(613, 23);
            txtSearchBox.TabIndex = 7;
            // 
            // cbActive
            // 
            cbActive.AutoSize = true;
            cbActive.Checked = true;
            cbActive.CheckState = System.Windows.Forms.CheckState.Checked;
            cbActive.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F);
            cbActive.Location = new System.Drawing.Point(411, 87);
            cbActive.Margin = new System.Windows.Forms.Padding(4);
            cbActive.Name = "cbActive";
            cbActive.Size = new System.Drawing.Size(80, 17);
            cbActive.TabIndex = 40;
            cbActive.Text = "Active Only";
            cbActive.UseVisualStyleBackColor = true;
            // 
            // accountsMultiselectUC
            // 
            this.accountsMultiselectUC.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.accountsMultiselectUC.Location = new System.Drawing.Point(16, 26);
            this.accountsMultiselectUC.Name = "accountsMultiselectUC";
            this.accountsMultiselectUC.Size = new System.Drawing.Size(733, 289);
            this.accountsMultiselectUC.TabIndex = 41;

            // 
            // backgroundWorkerAssets
            // 
            backgroundWorkerAssets.DoWork += backgroundWorkerAssets_DoWork;
            backgroundWorkerAssets.ProgressChanged += backgroundWorkerAssets_ProgressChanged;
            backgroundWorkerAssets.RunWorkerCompleted += backgroundWorkerAssets_RunWorkerCompleted;
            // 
            // cbSamplePoint
            // 
            this.cbSamplePoint.AutoSize = true;
            this.cbSamplePoint.Checked = true;
            this.cbSamplePoint.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbSamplePoint.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F);
            this.cbSamplePoint.Location = new System.Drawing.Point(534, 87);
            this.cbSamplePoint.Margin = new System.Windows.Forms.Padding(4);
            this.cbSamplePoint.Name = "cbSamplePoint";
            this.cbSamplePoint.Size = new System.Drawing.Size(117, 17);
            this.cbSamplePoint.TabIndex = 42;
            this.cbSamplePoint.Text = "Sample Points Only";
            this.cbSamplePoint.UseVisualStyleBackColor = true;
            // 
            // Assets
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(754, 453);
            Controls.Add(gbSearchBox);
            Cursor = System.Windows.Forms.Cursors.Default;
            Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            Icon = ((System.Drawing.Icon)resources.GetObject("$this.Icon"));
            Margin = new System.Windows.Forms.Padding(4);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "Assets";
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            Text = "Assets";
            gbSearchBox.ResumeLayout(false);
            gbSearchBox.PerformLayout();
            ResumeLayout(false);

        }
    }
}
