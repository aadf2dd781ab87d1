/*
 * Builds a dialog for choosing sample report criteria: accounts, assets, a reported date range,
 * statuses, asset classes, a tested lubricant and three include flags. The constructor fills the
 * status and asset class lists, then restores the selections saved for the active sheet's index.
 * btnSubmit_Click turns the controls into a SampleDataRequest, posts it, and writes the header row
 * plus result rows into the active sheet starting at row 1, column 1. It then saves the same
 * criteria under that sheet's key so the next opening restores them. Asset searching is paged at
 * 20 per page, with assetpage and assetPages shared between AssetsSearch and HandleSearchButtons.
 */
using Microsoft.Office.Interop.Excel;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Web.UI.WebControls;
using System.Windows.Forms;
using WelraLix.ExcelAddIn.Models;
using DataTable = System.Data.DataTable;
using StatusBar = System.Windows.Forms.StatusBar;
using TextBox = System.Windows.Forms.TextBox;


namespace WelraLix.ExcelAddIn
{
    public partial class SampleData : Form
    {
        int accountpage;
        /// <summary>
        /// Current 1-based asset result page; HandleSearchButtons moves it and passes it to
        /// AssetsSearch.
        /// </summary>
        int assetpage;
        /// <summary>
        /// Page count from the last successful asset search; it stays 0 until a search returns.
        /// </summary>
        int assetPages;
        int accountPages;


        public SampleData()
        {

            this.accountpage = 1;
            this.assetpage = 1;
            this.assetPages = 0;
            this.accountPages = 0;
                
            InitializeComponent();

            LoadTranslation();

            // With assetpage just set to 1, both conditions are false, so both paging buttons
            // start disabled until AssetsSearch sets them from a real page count.
            this.btnAssetPrev.Enabled = this.assetpage > 1 && this.assetpage < assetPages;
            this.btnAssetNext.Enabled = this.assetpage > 1 && this.assetpage < assetPages;

            

            // Puts the translated placeholder in grey into the empty search box;
            // txtAssetsSearchTerm_Enter and _Leave swap it out and back by comparing against the
            // same translated text.
            if (this.txtAssetsSearchTerm.Text == "")
            {
                this.txtAssetsSearchTerm.Text = AddInManager.GetTranslated("Search Assets");
                this.txtAssetsSearchTerm.ForeColor = Color.LightGray;
            }


            this.lbStatus.Items.Clear();
            // Each status is a key/translated-text pair, so the list shows the translated text
            // while the key is what gets restored and sent.
            foreach (var item in Constants.Statuses)
            {
                lbStatus.Items.Insert(lbStatus.Items.Count, new KeyValuePair<string, string>(item.Key, AddInManager.GetTranslated(item.Value)));
                lbStatus.DisplayMember = "Value";
                lbStatus.ValueMember = "Key";
            }
            // Must run before the restore below, which selects asset classes by index within the
            // items this loads.
            LoadAssetClass();

            var savedSettings = AddInManager.GetSettings();
            SheetSettings settings;
            if (!string.IsNullOrEmpty(savedSettings))
            {
                settings = JsonConvert.DeserializeObject<SheetSettings>(savedSettings);
            }
            else
            {
                settings = new SheetSettings();
            }


            // Saved criteria are keyed by the sheet's position in the workbook, e.g. the third
            // sheet uses Sheet_Sample_3, so moving sheets changes which entry they pick up.
            var sheetKey = $"Sheet_Sample_{Globals.ThisAddIn.Application.ActiveWorkbook.ActiveSheet.Index}";
            if (settings != null && settings.SampleSettings != null && settings.SampleSettings.Any(s => s.SheetName.Equals(sheetKey)))
            {
                var newSettings = settings.SampleSettings.First(s => s.SheetName.Equals(sheetKey));
                foreach (var ast in newSettings.Assets)
                {
                    lbAssignedAssets.Items.Insert(lbAssignedAssets.Items.Count, ast);
                    lbAssignedAssets.DisplayMember = "CustomText";
                    lbAssignedAssets.ValueMember = "UCAssetId";
                }

                cbIncludeData.Checked = newSettings.InCludeWorkFlowData ? true : false;
                cblIncludeComments.Checked = newSettings.IncludeComments ? true : false;
                accountsMultiselectUC.CbIncludeChild.Checked = newSettings.IncludeChildren ? true : false;

                // The stored strings are the ones btnSubmit_Click wrote: a date for the start, and
                // a date with 23:59:59 for the end.
                dtpStart.Value = Convert.ToDateTime(newSettings.StartUtcDateReported);
                dtpEnd.Value = Convert.ToDateTime(newSettings.EndUtcDateReported);

                // Bind Status                
                var Items = lbStatus.Items;
                // The lists are MultiSimple, so each SetSelected call adds to the selection
                // instead of replacing it.
                foreach (var itm in newSettings.SampleStatus)
                {
                    for (int ind = 0; ind < Items.Count; ind++)
                    {
                        if (AddInManager.ToKeyValuePair<string, string>(Items[ind]).Key == itm)
                        {
                            lbStatus.SetSelected(ind, true);
                        }

                    }
                }

                txtLubricant.Text = newSettings.TestedLubricant;
                // Matching is by Value text. The saved AssetClass entries come from the list's own
                // selected items, which carry translated text, so they match when the translation
                // is unchanged.
                var assetclasses = lbAssetClass.Items.Cast<ClassObject>().ToList();
                foreach (ClassObject itm in newSettings.AssetClass)
                {

                    for (int ind = 0; ind < assetclasses.Count; ind++)
                    {
                        if (assetclasses[ind].Value == itm.Value)
                        {
                            lbAssetClass.SetSelected(ind, true);
                        }

                    }
                }


            }
        }

        void LoadTranslation()
        {
            // Without a valid token the captions stay as the designer left them.
            if (AddInManager.HaveValidateToken())
            {
                this.btnAssetsSearch.Text = AddInManager.GetTranslated("Search");
                this.gbAssets.Text = AddInManager.GetTranslated("Assets");

                // Keeps the current status text and translates it, and uses "Ready" only when the
                // label is empty.
                this.lblStatusBar.Text = AddInManager.GetTranslated(this.lblStatusBar.Text == "" ? "Ready" : this.lblStatusBar.Text);
                this.lblStatusLabel1.Text = AddInManager.GetTranslated("Status");

                this.gbDateReported.Text = AddInManager.GetTranslated("Date Reported");
                this.lblStart.Text = AddInManager.GetTranslated("Start");
                this.lblEnd.Text = AddInManager.GetTranslated("End");

                this.gbAdvancedCriteria.Text = AddInManager.GetTranslated("Advanced Criteria");
                this.lblStatusLabel2.Text = AddInManager.GetTranslated("Status");
                this.lblLubricant.Text = AddInManager.GetTranslated("Tested Lubricant");
                this.lblAssetClass.Text = AddInManager.GetTranslated("Asset Class");
                this.cbIncludeData.Text = AddInManager.GetTranslated("Include Test Results");
                this.cblIncludeComments.Text = AddInManager.GetTranslated("Include Comments");

                this.btnGetData.Text = AddInManager.GetTranslated("Get Data");
                this.btnCancel.Text = AddInManager.GetTranslated("Cancel");
            }
        }

        /// <summary>
        /// Prepends an "All" entry with ID 0 to the billing account's asset classes and binds the
        /// result to lbAssetClass. The raw billing JSON is stored in settings because
        /// btnSubmit_Click later maps selected IDs back to these untranslated values.
        /// </summary>
        void LoadAssetClass()
        {
            var billingAssetclasses = AddInManager.GetAssetClassByBillingAccount();
            Properties.Settings.Default.AssetClasessBillingAccount = billingAssetclasses;
            List<ClassObject> items = new List<ClassObject>();
            items.Add(new ClassObject
            {
                ID = 0,
                Value = AddInManager.GetTranslated( "All")
            });
            items.AddRange(JsonConvert.DeserializeObject<List<ClassObject>>(billingAssetclasses));

            var endPoint = Constants.Environment + "resource/translatelist";
            // Posts every Value, including the already-translated "All", to the translate list
            // endpoint and saves the reply before the next line replaces each Value with its
            // translated text.
            Properties.Settings.Default.AssetClassesTranslationJson = AddInManager.APIPostInvoke(JsonConvert.SerializeObject(items.Select(s => s.Value)), endPoint, Properties.Settings.Default.Token, false);
            Properties.Settings.Default.Save();
            items.ForEach(s => s.Value = AddInManager.GetTranslated(s.Value));

            // WinForms refuses Items.Clear while a DataSource is bound, so the source is detached
            // first.
            lbAssetClass.DataSource = null;
            lbAssetClass.Items.Clear();
            lbAssetClass.DataSource = new BindingSource(items, null);
            lbAssetClass.DisplayMember = "Value";
            lbAssetClass.ValueMember = "ID";
        }

        private void txtAssetsSearchTerm_Enter(object sender, EventArgs e)
        {
            // Clears the box only when it holds the placeholder, so text the user typed is kept on
            // re-entry.
            if (this.txtAssetsSearchTerm.Text == AddInManager.GetTranslated("Search Assets"))
            {
                this.txtAssetsSearchTerm.Text = "";
                this.txtAssetsSearchTerm.ForeColor = Color.Black;
            }

        }

        private void txtAssetsSearchTerm_Leave(object sender, EventArgs e)
        {
            if (this.txtAssetsSearchTerm.Text == "")
            {
                this.txtAssetsSearchTerm.Text = AddInManager.GetTranslated("Search Assets");
                this.txtAssetsSearchTerm.ForeColor = Color.LightGray;
            }

        }

        

        /// <summary>
        /// The order matters: validation and the token check return before anything changes, and
        /// the request, sheet write and saving of criteria follow. Saving runs after both the
        /// results and the no-results branches, including after this.Close() in the results branch.
        /// </summary>
        private void btnSubmit_Click(object sender, EventArgs e)
        {

            if (!ValidateSetup())
            {

                // ValidateSetup only asks for one account or one asset, not both.
                MessageBox.Show(AddInManager.GetTranslated("At least one account or asset is mandatory"), AddInManager.GetTranslated("Validation"), MessageBoxButtons.OK);
                return;
            }

            if (!AddInManager.HaveValidateToken())
            {
                MessageBox.Show("Your token expired please Aunthenticate first", "Token", MessageBoxButtons.OK);
                return;
            }

            // This runs after validation and the token check, before the request, so the sheet is
            // emptied only when a request is made, even when it returns no rows.
            Globals.ThisAddIn.Application.ActiveSheet.Cells.Clear();

            var URL = Constants.Environment + @"samplereport/getsampledata";

            var payloadC = new SampleDataRequest();
            // Accounts are sent by Name and assets by AssetID, while the saved settings below keep
            // the whole objects.
            payloadC.Accounts = accountsMultiselectUC.LbAssignedAccounts.Items.Cast<Account>().Select(p => p.Name).ToList();
            payloadC.Assets = lbAssignedAssets.Items.Cast<APIAsset>().Select(g => g.AssetID).ToList();
            var lbassetClass = lbAssetClass.SelectedItems.Cast<ClassObject>().ToList();

            // Selecting only "All" removes it and leaves AssetClasses unset. Any other selection
            // drops "All" if present and sends the rest. Selecting nothing reaches the else branch
            // and sends an empty list.
            if (lbassetClass.Count == 1 && lbassetClass.First().Value == AddInManager.GetTranslated("All"))
            {
                if (lbassetClass.Exists(c => c.ID == 0))
                    lbassetClass.Remove(lbassetClass.First(c => c.ID == 0));
            }
            else
            {
                if (lbassetClass.Exists(c => c.ID == 0))
                    lbassetClass.Remove(lbassetClass.First(c => c.ID == 0));

                var billingAssetclasses = JsonConvert.DeserializeObject<List<ClassObject>>(Properties.Settings.Default.AssetClasessBillingAccount);

                // The list items carry translated text from LoadAssetClass and keep it. The service
                // is sent the billing-account values looked up by ID, so every selected ID other
                // than 0 must exist in the stored list, or First throws.
                lbassetClass = lbassetClass.Select(s => new ClassObject { ID = s.ID, Value = billingAssetclasses.First(b => s.ID == b.ID).Value }).ToList();

                payloadC.AssetClasses = lbassetClass.Select(s => s.Value).ToList();
            }

            // Copies the three checkbox flags into the request; the same flags are saved with the
            // criteria below.
            payloadC.IncludeWorkFlowData = cbIncludeData.Checked ? true : false;
            payloadC.IncludeComments = cblIncludeComments.Checked ? true : false;
            payloadC.IncludeChildren = accountsMultiselectUC.CbIncludeChild.Checked ? true : false;
            // The start is sent as a bare date and the end as that day at 23:59:59, so the range
            // covers the whole end day.
            payloadC.StartUtcDateReported = dtpStart.Value.ToString("yyyy-MM-dd");
            payloadC.EndUtcDateReported = dtpEnd.Value.ToString("yyyy-MM-ddT23:59:59");

            // Lubricant is set only when the box has text; otherwise the request keeps its
            // default.
            if (!string.IsNullOrEmpty(txtLubricant.Text))
            {
                payloadC.Lubricant = txtLubricant.Text;
            }

            if (lbStatus.SelectedItems.Count > 0)
            {
                // Only the status keys are sent; the translated text stays in the list.
                foreach (var kvp in lbStatus.SelectedItems)
                {
                    payloadC.SampleStatus.Add(AddInManager.ToKeyValuePair<string, string>(kvp).Key);
                }
            }



            var savedSettings = AddInManager.GetSettings();
            // Loaded before the request so the entry for this sheet can be replaced in the same
            // object afterwards.
            var settings = string.IsNullOrEmpty(savedSettings) ? new SheetSettings() : JsonConvert.DeserializeObject<SheetSettings>(savedSettings);

            Globals.ThisAddIn.Application.StatusBar = $"{AddInManager.GetTranslated("Getting data")}..";
            this.lblStatusBar.Text = $"{AddInManager.GetTranslated("Getting data")}..";
            var CurrentSearchResult = AddInManager.APIPostInvoke(JsonConvert.SerializeObject(payloadC), URL, Properties.Settings.Default.Token, false);
            var searchResult = JsonConvert.DeserializeObject<SampleDataResponse>(CurrentSearchResult);

            // AssetClass here holds the list's selected items with translated Values, not the
            // remapped billing values sent in the request.
            var sampleSettings = new SampleSettings()
            {
                Accounts = accountsMultiselectUC.LbAssignedAccounts.Items.Cast<Account>().ToList(),
                Assets = lbAssignedAssets.Items.Cast<APIAsset>().ToList(),
                AssetClass = lbAssetClass.SelectedItems.Cast<ClassObject>().ToList(),
                StartUtcDateReported = payloadC.StartUtcDateReported,
                EndUtcDateReported = payloadC.EndUtcDateReported,
                IncludeChildren = accountsMultiselectUC.CbIncludeChild.Checked,
                InCludeWorkFlowData = cbIncludeData.Checked,
                IncludeComments = cblIncludeComments.Checked,
                TestedLubricant = txtLubricant.Text,
                SampleStatus = payloadC.SampleStatus,
                SheetName = $"Sheet_Sample_{Globals.ThisAddIn.Application.ActiveWorkbook.ActiveSheet.Index}"

            };
            // Rows are written only when the reply parses and holds at least one result row; an
            // empty or unparsed reply shows the no-results message, after the sheet has already
            // been cleared.
            if (!string.IsNullOrEmpty(CurrentSearchResult) && searchResult != null && searchResult.Results.Count > 0)
            {
                Globals.ThisAddIn.Application.StatusBar = $"{AddInManager.GetTranslated("Loading")}..";
                this.lblStatusBar.Text = $"{AddInManager.GetTranslated("Loading")}..";
                pbData.Maximum = searchResult.Results.Count;

                // One extra row holds the headers. For example, 3 results with 4 columns give a 4
                // by 4 array with the column names in row 0.
                var arr0 = new string[searchResult.Results.Count + 1, searchResult.Columns.Count];

                List<string[]> newArrays = new List<string[]>();
                newArrays.Add(searchResult.Columns.ToArray());
                newArrays.AddRange(searchResult.Results);
                var index1 = 1;
                foreach (var arrStr in newArrays)
                {
                    // Copies only as many cells per row as there are columns, so any values past
                    // that count are dropped.
                    for (int index2 = 0; index2 < searchResult.Columns.Count; index2++)
                    {
                        arr0[index1 - 1, index2] = arrStr[index2];
                    }
                    // Runs from 0 for the header row up to Results.Count for the last row, which
                    // equals the bar's Maximum.
                    this.pbData.Value = index1 - 1;
                    this.lblStatusBar.Text = $"{AddInManager.GetTranslated("Loading")} {this.pbData.Value} of {this.pbData.Maximum}";
                    index1++;
                }

                // The whole array is handed over at once, starting at row 1, column 1 of the
                // active sheet.
                AddInManager.PublishToSheet(Globals.ThisAddIn.Application.ActiveSheet, 1, 1, ref arr0);
                this.Close();
            }
            else
            {
                MessageBox.Show($"{AddInManager.GetTranslated("No search results")}.", AddInManager.GetTranslated("Sample Data"), MessageBoxButtons.OK);
            }

            var currentSheet = $"Sheet_Sample_{Globals.ThisAddIn.Application.ActiveWorkbook.ActiveSheet.Index}";
            //save for future loads
            if (settings == null)
            {
                settings = new SheetSettings();
            }
            // Removes this sheet's previous entry so each sheet key is stored only once.
            if (settings.SampleSettings != null && settings.SampleSettings.Any(s => s.SheetName == currentSheet))
            {

                settings.SampleSettings.Remove(settings.SampleSettings.First(s => s.SheetName == currentSheet));
            }

            settings.SampleSettings.Add(sampleSettings);
            AddInManager.SaveSettings(settings);

            Globals.ThisAddIn.Application.StatusBar = AddInManager.GetTranslated("Ready") ?? "";
            this.lblStatusBar.Text = AddInManager.GetTranslated("Ready") ?? "";
        }

        /// <summary>
        /// True when at least one account or at least one asset is assigned.
        /// </summary>
        private bool ValidateSetup()
        {
            if (this.accountsMultiselectUC.LbAssignedAccounts.Items.Count < 1 && this.lbAssignedAssets.Items.Count < 1)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        private void btnAssetsSearch_Click(object sender, EventArgs e)
        {
            // A new search always restarts at page 1, discarding the page reached by paging.
            assetpage = 1;
            AssetsSearch(assetpage);
        }

        private void AssetsSearch(int page)
        {
            // The placeholder text is not empty, so this message appears only when the user has
            // cleared the box and left focus inside it.
            if (string.IsNullOrEmpty(txtAssetsSearchTerm.Text))
            {
                MessageBox.Show($"{AddInManager.GetTranslated("Please enter some search term")}.", AddInManager.GetTranslated("Validation"), MessageBoxButtons.OK);
                return;
            }

            Globals.ThisAddIn.Application.StatusBar = $"{AddInManager.GetTranslated("Assets Loading")}..";
            this.lblStatusBar.Text = $"{AddInManager.GetTranslated("Assets Loading")}..";
            // Requests page number "page" of the asset search at 20 assets per page. A box showing
            // only the placeholder searches with an empty term, as the accounts search does.
            var assetSearchResult = AddInManager.APIGetAssetsByTerm(txtAssetsSearchTerm.Text == AddInManager.GetTranslated("Search Assets") ? string.Empty : txtAssetsSearchTerm.Text, 20, page, null, false, Constants.AssetSearchScopeTypes.ALL_CLIENTS, true, true);

            // The reply is read twice: first as ServiceValidateResponse for the Success flag, then
            // as AssetSearchResponse for the page count and assets. On failure the list and page
            // labels stay unchanged.
            var serializeAssetServiceResp = JsonConvert.DeserializeObject<ServiceValidateResponse>(assetSearchResult);
            if (serializeAssetServiceResp.Success)
            {
                var index = 1;
                var assets = JsonConvert.DeserializeObject<AssetSearchResponse>(assetSearchResult.ToString());
                // The assignable list shows only the current page; earlier pages are cleared,
                // while assigned assets stay.
                lbAssignableAssets.Items.Clear();
                this.assetPages = assets.body.Pages;
                if (assets.body.assets.Count > 0)
                {
                    pbData.Maximum = assets.body.assets.Count;
                    var currentDate = DateTime.UtcNow;
                    foreach (APIAsset item in assets.body.assets)
                    {
                        // Display text joins AssetID, UnitID and Description with underscores, and
                        // both the draw and measure handlers use it.
                        item.CustomText = item.AssetID + "_" + item.UnitID + "_" + item.Description;
                        lbAssignableAssets.Items.Insert(lbAssignableAssets.Items.Count, item);
                        lbAssignableAssets.DisplayMember = "CustomText";
                        lbAssignableAssets.ValueMember = "UCAssetId";

                        this.pbData.Value = index;
                        index++;
                    }
                    // Times only the list fill loop, not the service call.
                    var diff = (DateTime.UtcNow - currentDate).TotalMilliseconds;

                    this.lblStatusBar.Text = $"{AddInManager.GetTranslated("Search complete with")} {this.pbData.Maximum} {AddInManager.GetTranslated("results in")} {diff} ms";
                    // Pauses two seconds so the timing message can be seen before the Excel status
                    // bar is reset.
                    AddInManager.Wait(2000);
                }
                this.lblAssetPage1.Text = page.ToString();
                this.lblAssetPage2.Text = assetPages.ToString();
                // For page 2 of 3 both buttons are enabled; on page 3 of 3 Next is disabled, and
                // with one page only both are disabled.
                this.btnAssetNext.Enabled = page != assetPages && assetPages > 1;
                this.btnAssetPrev.Enabled = page > 1;
            }

            // Only Excel's status bar is reset here; the form's label keeps the timing message.
            Globals.ThisAddIn.Application.StatusBar = AddInManager.GetTranslated("Ready") ?? "";






        }



        private void btnAddAssetAssigned_Click(object sender, EventArgs e)
        {
            if (this.lbAssignableAssets.SelectedItems.Count <= 0)
                return;
            // MoveOrRemoveItem gets both lists in the same order for add and remove; the third
            // argument, true here and false in the remove handler, selects the direction inside
            // that method.
            AddInManager.MoveOrRemoveItem(this.lbAssignableAssets, this.lbAssignedAssets, true, false);
        }

        private void btnRemoveAssignedAsset_Click(object sender, EventArgs e)
        {
            if (this.lbAssignedAssets.SelectedItems.Count <= 0)
                return;
            // Same list order as the add handler, with the third argument false; it returns early
            // when nothing is selected.
            AddInManager.MoveOrRemoveItem(this.lbAssignableAssets, this.lbAssignedAssets, false, false);
        }
        
        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Closes without sending a request or saving criteria.
            this.Close();
        }


        private void btnAssetNext_Click(object sender, EventArgs e)
        {
            HandleSearchButtons("Next");
        }

        private void btnAssetPrev_Click(object sender, EventArgs e)
        {
            HandleSearchButtons("Prev");
        }

        private void HandleSearchButtons(string action)
        {
            // These values come from the page before the move; AssetsSearch overwrites them from
            // the new page once its reply succeeds.
            this.btnAssetNext.Enabled = this.assetpage != this.assetPages && this.assetpage < assetPages;
            this.btnAssetPrev.Enabled = this.assetpage > 1;

            // Any action other than "Prev" is treated as Next.
            switch (action)
            {
                case "Prev":
                    if (assetpage > 1)
                    {
                        // The net effect is a decrement by one, e.g. page 3 becomes 2 before the
                        // search for page 2.
                        this.assetpage = --this.assetpage;
                        AssetsSearch(assetpage);
                    }
                    break;
                default:
                    if (assetpage < assetPages)
                    {
                        // Moves forward only while below assetPages, e.g. page 2 of 3 becomes 3.
                        this.assetpage = ++this.assetpage;
                        AssetsSearch(assetpage);
                    }
                    break;
            }
        }

        private void lbAssignableAccounts_MeasureItem(object sender, MeasureItemEventArgs e)
        {
            // Item height is the measured height of the account's CustomText wrapped to the list
            // width, read from accountsMultiselectUC.LbAssignedAccounts at e.Index.
            e.ItemHeight = (int)e.Graphics.MeasureString(((Account)this.accountsMultiselectUC.LbAssignedAccounts.Items[e.Index]).CustomText, this.accountsMultiselectUC.LbAssignedAccounts.Font, this.accountsMultiselectUC.LbAssignedAccounts.Width).Height;
        }

        private void lbAssignableAccounts_DrawItem(object sender, DrawItemEventArgs e)
        {
            e.DrawBackground();
            e.DrawFocusRectangle();
            // Draws the account's CustomText inside the item bounds in the current foreground
            // color, over the standard background and focus rectangle.
            using (var brush = new SolidBrush(e.ForeColor))
                e.Graphics.DrawString(((Account)this.accountsMultiselectUC.LbAssignedAccounts.Items[e.Index]).CustomText, e.Font, brush, e.Bounds);
        }

        private void lbAssignedAccounts_MeasureItem(object sender, MeasureItemEventArgs e)
        {
            e.ItemHeight = (int)e.Graphics.MeasureString(((Account)this.accountsMultiselectUC.LbAssignedAccounts.Items[e.Index]).CustomText, this.accountsMultiselectUC.LbAssignedAccounts.Font, this.accountsMultiselectUC.LbAssignedAccounts.Width).Height;

        }

        private void lbAssignedAccounts_DrawItem(object sender, DrawItemEventArgs e)
        {
            e.DrawBackground();
            e.DrawFocusRectangle();
            using (var brush = new SolidBrush(e.ForeColor))
                e.Graphics.DrawString(((Account)this.accountsMultiselectUC.LbAssignedAccounts.Items[e.Index]).CustomText, e.Font, brush, e.Bounds);
        }

        private void lbAssignableAssets_MeasureItem(object sender, MeasureItemEventArgs e)
        {
            // Measures the asset's CustomText wrapped to the list width, so a long
            // AssetID_UnitID_Description string gets a taller row.
            e.ItemHeight = (int)e.Graphics.MeasureString(((APIAsset)this.lbAssignableAssets.Items[e.Index]).CustomText, this.lbAssignableAssets.Font, this.lbAssignableAssets.Width).Height;
        }

        private void lbAssignableAssets_DrawItem(object sender, DrawItemEventArgs e)
        {
            e.DrawBackground();
            e.DrawFocusRectangle();
            // The brush is disposed after each item is drawn; the text is clipped to e.Bounds.
            using (var brush = new SolidBrush(e.ForeColor))
                e.Graphics.DrawString(((APIAsset)this.lbAssignableAssets.Items[e.Index]).CustomText, e.Font, brush, e.Bounds);
        }

        private void lbAssignedAssets_MeasureItem(object sender, MeasureItemEventArgs e)
        {
            // Same measurement as the assignable list, applied to the assigned assets.
            e.ItemHeight = (int)e.Graphics.MeasureString(((APIAsset)this.lbAssignedAssets.Items[e.Index]).CustomText, this.lbAssignedAssets.Font, this.lbAssignedAssets.Width).Height;
        }

        private void lbAssignedAssets_DrawItem(object sender, DrawItemEventArgs e)
        {
            e.DrawBackground();
            e.DrawFocusRectangle();
            // Draws the assigned asset's CustomText in the item bounds with the current foreground
            // color.
            using (var brush = new SolidBrush(e.ForeColor))
                e.Graphics.DrawString(((APIAsset)this.lbAssignedAssets.Items[e.Index]).CustomText, e.Font, brush, e.Bounds);
        }



    }

}
