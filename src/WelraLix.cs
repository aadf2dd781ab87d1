/*
 * Runs the ribbon side of the Excel add-in: on load it reads the saved token and the rights stored
 * in Properties.Settings.Default to decide which groups show, and login and logout switch those
 * same groups while writing or clearing the saved session values. Most buttons open a modal form.
 * Several of them first ask whether to put the data on a new sheet or to reuse the current one.
 * Asset validation and submission work from the rows that ExcelManager marks as modified and from
 * its per-row error map, so those counts must be current before the forms open. Load must run
 * before the static Instance is set, and other code can reach the ribbon through it.
 */
using System;
using System.CodeDom;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Excel;
using Microsoft.Office.Tools.Ribbon;
using Newtonsoft.Json;
using WelraLix.ExcelAddIn.Models;
using WelraLix.CentralizedLogger;
using System.Net;
using System.Diagnostics;
namespace WelraLix.ExcelAddIn
{
    public partial class WelraLix
    {

        /// <summary>
        /// Set only in the load handler, so it stays null until the ribbon has loaded.
        /// </summary>
        public static WelraLix Instance { get; set; }

        /// <summary>
        /// Reads the checked state of the hidden, disabled checkbox defined in the designer;
        /// nothing in this class changes that state.
        /// </summary>
        public bool TrackChanges
        {
            get { return this.chkTrackChanges.Checked; }
        }

        private void FenriZo_Load(object sender, RibbonUIEventArgs e)
        {
            // Switches the process-wide default to TLS 1.2 before any web call that the token
            // check below may make.
            System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
            try
            {
                // Starts passwordValue from whatever the password box holds when the ribbon loads.
                passwordValue = txtPassword.Text;
                Instance = this;
                lbUpdates.Visible = false;

                // The tab shows the billing account name and falls back to "WelraLix" when it is
                // empty.
                tbExcel.Label = !string.IsNullOrEmpty(Properties.Settings.Default.BillingAccount)
                    ? Properties.Settings.Default.BillingAccount : "WelraLix";

                // With a valid token the signed-in layout is built; otherwise only the login group
                // stays visible.
                if (AddInManager.HaveValidateToken())
                {
                    // The update notice shows only when the stored account id is the string "46"
                    // and the saved flag says the add-in is not up to date.
                    if (Properties.Settings.Default.BillingAccountId == "46" && Properties.Settings.Default.IsExcelUptoDate == false)
                    {
                        lbUpdates.Visible = true;
                    }
                    else
                    {
                        lbUpdates.Visible = false;
                    }

                    gpHelp.Visible = true;

                    grpLogOff.Visible = true;
                    grpAuth.Visible = false;
                    // The asset controls are hidden first and shown again below only if the rights
                    // allow, so a stale visible state from the designer cannot remain.
                    grpAssets.Visible = false;
                    btnSubmitChanges.Visible = false;
                    btnValidate.Visible = false;
                    btnAddAsset.Visible = false;

                    // Each optional group needs the general add-in right as well as its own right;
                    // without the general right none of them is shown.
                    if (Properties.Settings.Default.HaveExcelAddinRight && Properties.Settings.Default.HaveSampleRight)
                    {
                        grpSample.Visible = true;
                    }

                    if (Properties.Settings.Default.HaveExcelAddinRight && Properties.Settings.Default.HavewfReportsRight)
                    {

                        grpUcReports.Visible = true;
                    }

                    if (Properties.Settings.Default.HaveExcelAddinRight && Properties.Settings.Default.HaveAssetsRight)
                    {
                        grpAssets.Visible = true;
                        // The submit-level right controls the Submit, Validate and Add Asset
                        // buttons together and also turns change tracking on or off in
                        // EventHandlers.
                        btnSubmitChanges.Visible = Properties.Settings.Default.HaveAssetsSubmitRight;
                        btnValidate.Visible = Properties.Settings.Default.HaveAssetsSubmitRight;
                        btnAddAsset.Visible = Properties.Settings.Default.HaveAssetsSubmitRight;
                        EventHandlers.TrackChanges = Properties.Settings.Default.HaveAssetsSubmitRight;
                    }
                    btnLogOut.Label = Properties.Settings.Default.Fullname;

                    // Translation runs only in the signed-in path, since it relies on the
                    // translations loaded for the session.
                    TranslateRibbonControls();

                }
                else
                {
                    // Signed-out layout: only the login group shows, and every group that needs
                    // rights is hidden.
                    grpAuth.Visible = true;
                    grpSample.Visible = false;
                    grpUcReports.Visible = false;
                    grpLogOff.Visible = false;
                    grpAssets.Visible = false;
                    btnSubmitChanges.Visible = false;
                    btnAddAsset.Visible = false;
                    btnValidate.Visible = false;
                    gpHelp.Visible = false;

                }


            }
            catch (Exception error)
            {
                // A failed silent re-login leaves only the login group, as when signed out.
                grpLogOff.Visible = false;
                grpAssets.Visible = false;
                Log.Post(error, null, DatadogStatus.Error, "WelraLix.ExcelAddIn");
            }
        }

        /// <summary>
        /// Replaces the designer labels with translated text looked up by the English key. Only the
        /// auth, log-out, sample and assets labels are covered.
        /// </summary>
        private void TranslateRibbonControls()
        {
            txtUser.Label = AddInManager.GetTranslated("UserName");
            txtPassword.Label = AddInManager.GetTranslated("Password");
            btnAuth.Label = AddInManager.GetTranslated("LOGIN");
            grpAuth.Label = AddInManager.GetTranslated("Welcome");
            grpLogOff.Label = AddInManager.GetTranslated("Log Out");
            grpSample.Label = AddInManager.GetTranslated("Sample Data");
            btnSampleAdd.Label = AddInManager.GetTranslated("Get Data");
            grpAssets.Label = AddInManager.GetTranslated("Assets");
        }

        private void btnAuth_Click(object sender, RibbonControlEventArgs e)
        {

            // With a workbook open, the very hidden helper sheet is created if it does not exist
            // yet, so it is in place before login.
            if (Globals.ThisAddIn.Application.ActiveWorkbook != null)
            {
                if (!AddInManager.CheckSheetExists("7UCHideSheet7"))
                {
                    try
                    {
                        // Adding a worksheet throws a COMException while Excel is in cell edit
                        // mode, which is what the catch below reports before it stops the login.
                        Worksheet worksheet =
                             Globals.ThisAddIn.Application.ActiveWorkbook.Worksheets.Add();
                        worksheet.Name = "7UCHideSheet7";
                        worksheet.Visible = XlSheetVisibility.xlSheetVeryHidden;
                    }
                    catch (System.Runtime.InteropServices.COMException error)
                    {
                        MessageBox.Show(@"Cannot log in to " + Properties.Settings.Default.BillingAccount + @" Excel Add in as the cursor is currently in the formula cell. Click the cursor away from the formula cell in order to log in.", @"Alert", MessageBoxButtons.OK);
                        return;
                    }
                }
            }

            // Login is a modal form; only Cancel skips authentication, and any other result goes
            // on to authenticate with the stored user name and password.
            Login f = new Login();

            if (f.ShowDialog() != DialogResult.Cancel)
            {
                try
                {
                    AddInManager.Authenticate(Properties.Settings.Default.UserName, Properties.Settings.Default.Password);

                    // An empty token after Authenticate is taken as a refused login, and the
                    // layout stays in the signed-out state.
                    if (string.IsNullOrEmpty(Properties.Settings.Default.Token))
                    {
                        MessageBox.Show(AddInManager.GetTranslated("Please verify you user name, password, and security rights with your administrator") + @".", AddInManager.GetTranslated("Security"), MessageBoxButtons.OK);
                    }
                    else
                    {
                        btnLogOut.Label = Properties.Settings.Default.Fullname;
                        grpAuth.Visible = false;
                        grpLogOff.Visible = true;
                        gpHelp.Visible = true;

                        if (Properties.Settings.Default.HaveExcelAddinRight)
                        {
                            // Unlike the load handler, which only shows groups, this path sets the
                            // sample and report groups straight from their rights, so a missing
                            // right hides them.
                            grpSample.Visible = Properties.Settings.Default.HaveSampleRight;
                            grpUcReports.Visible = Properties.Settings.Default.HavewfReportsRight;
                            if (Properties.Settings.Default.HaveAssetsRight)
                            {
                                grpAssets.Visible = true;
                                btnSubmitChanges.Visible = Properties.Settings.Default.HaveAssetsSubmitRight;
                                btnAddAsset.Visible = Properties.Settings.Default.HaveAssetsSubmitRight;
                                btnValidate.Visible = Properties.Settings.Default.HaveAssetsSubmitRight;
                                EventHandlers.TrackChanges = Properties.Settings.Default.HaveAssetsSubmitRight;
                            }
                        }


                        // Repeats the tab label rule from load, because authentication may have
                        // stored a different billing account name.
                        tbExcel.Label = !string.IsNullOrEmpty(Properties.Settings.Default.BillingAccount)
                            ? Properties.Settings.Default.BillingAccount : "WelraLix";

                        // A login without the general add-in right still counts as signed in, but
                        // the user is told that the right is missing.
                        if (!Properties.Settings.Default.HaveExcelAddinRight)
                        {
                            MessageBox.Show(AddInManager.GetTranslated("You are missing the right 'Access Excel AddIn'. Please contact administrator to grant you this missing security right.") ?? "", AddInManager.GetTranslated("Security Alert"), MessageBoxButtons.OK);
                        }
                    }

                    // Runs after both a successful and an empty-token login, so the labels are
                    // translated in either case.
                    TranslateRibbonControls();
                }
                catch (Exception error)
                {
                    // A 403 reply says the sign-in was refused. Any other failure, such as a
                    // timeout, a server error or no reply, shows its own message.
                    HttpWebResponse errorResponse = (error as WebException)?.Response as HttpWebResponse;
                    // Only a 403 gets the fixed retry message; each other case, including errors
                    // that are not web errors, shows the exception's own message.
                    if (errorResponse != null)
                    {
                        if (errorResponse.StatusCode == HttpStatusCode.Forbidden)
                        {
                            MessageBox.Show(@"Your login attempt was not successful. Please try again.", AddInManager.GetTranslated("Security"), MessageBoxButtons.OK);

                        }
                    }
                    if (errorResponse == null || errorResponse.StatusCode != HttpStatusCode.Forbidden)
                        MessageBox.Show(error.Message, AddInManager.GetTranslated("Security"), MessageBoxButtons.OK);
                }

            }
        }

        /// <summary>
        /// If the active sheet has content, Yes opens the form on a new sheet named "Sample Data",
        /// No calls CleanSheet and reuses the current sheet, and Cancel does nothing. An empty
        /// sheet goes straight to the form.
        /// </summary>
        private void btnSampleAdd_Click(object sender, RibbonControlEventArgs e)
        {
            if (!ExcelManager.IsCurrentSheetEmpty())
            {
                var response = MessageBox.Show(AddInManager.GetTranslated("Do you want to open a new sheet?"), @"Alert", MessageBoxButtons.YesNoCancel);
                if (response == DialogResult.Yes)
                {
                    ExcelManager.CreateNewSheet("Sample Data");
                    SampleData f = new SampleData();
                    f.ShowDialog();
                }
                else if (response == DialogResult.No)
                {
                    CleanSheet();
                    SampleData f = new SampleData();
                    f.ShowDialog();
                }
            }
            else
            {
                SampleData f = new SampleData();
                f.ShowDialog();
            }
        }

        /// <summary>
        /// Keeps the typed text in passwordValue and puts the masked form from
        /// AddInManager.MaskString into the box; clearing the box clears passwordValue as well.
        /// </summary>
        private void txtPassword_TextChanged(object sender, RibbonControlEventArgs e)
        {

            string textBoxValue = txtPassword.Text;

            if (!textBoxValue.Equals(string.Empty))
            {
                passwordValue = txtPassword.Text;
                this.txtPassword.Text = AddInManager.MaskString(this.txtPassword.Text);
            }
            else
            {
                this.passwordValue = textBoxValue;
            }

        }

        /// <summary>
        /// Signs out by clearing the cached translations, the asset class data, the credentials,
        /// the environment prefix, the auth time and the token in user settings.
        /// </summary>
        private void btnLogOut_Click(object sender, RibbonControlEventArgs e)
        {
            Properties.Settings.Default.TraslationsJson = string.Empty;


            Properties.Settings.Default.AssetClasessBillingAccount = String.Empty;
            Properties.Settings.Default.AssetClassesTranslationJson = string.Empty;
            Properties.Settings.Default.Fullname = String.Empty;
            Properties.Settings.Default.UserName = String.Empty;
            Properties.Settings.Default.Password = String.Empty;


            Properties.Settings.Default.EnvironmentPrefix = string.Empty;
            Properties.Settings.Default.AuthDateTime = string.Empty;

            Properties.Settings.Default.Token = String.Empty;

            // BillingAccount is reset before BillingAccountId because the id line reads the value
            // just written. "Mobil Serv" keeps id 46 and anything else becomes "WelraLix" with id
            // 47.
            Properties.Settings.Default.BillingAccount = !string.IsNullOrEmpty(Properties.Settings.Default.BillingAccount) && Properties.Settings.Default.BillingAccount == "Mobil Serv" ? "Mobil Serv" : "WelraLix";
            // The id therefore follows the account name written above: the one fixed name keeps
            // "46" and "WelraLix" gets "47". For example, any other saved name becomes "WelraLix"
            // and then "47".
            Properties.Settings.Default.BillingAccountId = !string.IsNullOrEmpty(Properties.Settings.Default.BillingAccount) && Properties.Settings.Default.BillingAccount == "Mobil Serv" ? "46" : "47";

            // Only the general, sample and report rights are reset here; the asset rights keep
            // their saved values.
            Properties.Settings.Default.HaveExcelAddinRight = false;
            Properties.Settings.Default.HaveSampleRight = false;
            Properties.Settings.Default.HavewfReportsRight = false;

            // Save writes the cleared values to the user settings store, so the next load finds
            // them empty.
            Properties.Settings.Default.Save();

            // Puts back the signed-out layout that the load handler uses.
            grpLogOff.Visible = false;
            gpHelp.Visible = false;
            grpAuth.Visible = true;
            grpSample.Visible = false;
            grpUcReports.Visible = false;
            grpAssets.Visible = false;

            tbExcel.Label = !string.IsNullOrEmpty(Properties.Settings.Default.BillingAccount)
                ? Properties.Settings.Default.BillingAccount : "WelraLix";

        }

        /// <summary>
        /// Same new-sheet prompt as the sample button: Yes creates a sheet named "Report", No calls
        /// CleanSheet first, and Cancel opens nothing.
        /// </summary>
        private void btnUcReports_Click(object sender, RibbonControlEventArgs e)
        {
            if (!ExcelManager.IsCurrentSheetEmpty())
            {
                var response = MessageBox.Show(AddInManager.GetTranslated("Do you want to open a new sheet?"), @"Alert", MessageBoxButtons.YesNoCancel);
                if (response == DialogResult.Yes)
                {
                    ExcelManager.CreateNewSheet("Report");
                    WorkFlowReports f = new WorkFlowReports();
                    f.ShowDialog();
                }
                else if (response == DialogResult.No)
                {
                    CleanSheet();
                    WorkFlowReports f = new WorkFlowReports();
                    f.ShowDialog();
                }
            }
            else
            {
                WorkFlowReports f = new WorkFlowReports();
                f.ShowDialog();
            }
        }

        /// <summary>
        /// Refreshes every sheet in the active workbook and counts the ones that could not be
        /// refreshed.
        /// </summary>
        private void btnRefreshAllReports_Click(object sender, RibbonControlEventArgs e)
        {
            //For current Workbook: ActiveWorkbook.Sheets or Worksheets
            //For Whole Application: Application.ActiveWorkbook.Sheets or Worksheets
            int configsNotFound = 0;
            Sheets sheets = Globals.ThisAddIn.Application.ActiveWorkbook.Sheets;

            foreach (Worksheet sheet in sheets)
            {
                // The hidden helper sheet is never sent to the service but still counts, so it
                // cannot keep the count below the sheet total.
                if (sheet.Name.Equals("7UCHideSheet7"))
                {
                    configsNotFound++;
                    continue;
                }
                if (!this.CallServiceWithSheet(sheet, true))
                {
                    configsNotFound++;
                }
            }

            // The message shows only when every sheet was counted. For example, with 3 sheets, the
            // hidden one plus 2 whose call returns false gives 3 == 3, so the message shows.
            if (sheets.Count == configsNotFound)
            {
                MessageBox.Show(@"No Config on all sheets!!", @"Validation", MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// Calls the service using the settings from the config column.
        /// </summary>
        /// <param name="sheet">The sheet.</param>
        /// <param name="isMultiple">if set to <c>true</c> [is multiple].</param>
        /// <returns></returns>
        private bool CallServiceWithSheet(Worksheet sheet, bool isMultiple)
        {
            // Passes the sheet straight to AddInManager; isMultiple is true for the refresh-all
            // loop and false for a single sheet.
            return AddInManager.CallServiceWithSheet(sheet, isMultiple);
        }

        private void btnCurrentSheet_Click(object sender, RibbonControlEventArgs e)
        {
            // The return value is ignored here, so a sheet without a config shows nothing from
            // this handler.
            this.CallServiceWithSheet(Globals.ThisAddIn.Application.ActiveSheet, false);
        }

        /// <summary>
        /// Same new-sheet prompt pattern, with a sheet named "Get Assets" before the Assets form
        /// opens.
        /// </summary>
        private void btnAddUpdateGetAssetData_Click(object sender, RibbonControlEventArgs e)
        {
            if (!ExcelManager.IsCurrentSheetEmpty())
            {
                var response = MessageBox.Show(AddInManager.GetTranslated("Do you want to open a new sheet?"), @"Alert", MessageBoxButtons.YesNoCancel);
                if (response == DialogResult.Yes)
                {
                    ExcelManager.CreateNewSheet("Get Assets");
                    Assets f = new Assets();
                    f.ShowDialog();
                }
                else if (response == DialogResult.No)
                {
                    CleanSheet();
                    Assets f = new Assets();
                    f.ShowDialog();
                }
            }
            else
            {
                Assets f = new Assets();
                f.ShowDialog();
            }
        }

        /// <summary>
        /// Disables the clicked button while the modal submit flow runs, and finally turns it back
        /// on even if the flow throws.
        /// </summary>
        private void btnSubmitChanges_Click(object sender, RibbonControlEventArgs e)
        {
            try
            {
                ((RibbonButton)sender).Enabled = false;
                // The list of responses that comes back is not used by the click handler.
                SubmitAssetChanges();
            }
            finally
            {
                ((RibbonButton)sender).Enabled = true;
            }

        }

        /// <summary>
        /// Submits only when no row has errors; it returns an empty list when there are errors, no
        /// modified rows, or the user declines.
        /// </summary>
        private List<CreateAssetResponse> SubmitAssetChanges()
        {
            List<CreateAssetResponse> postAssetResponses = new List<CreateAssetResponse>();


            Dictionary<int, List<string>> errors = ExcelManager.GetErrors();

            // A row is treated as failing when its error list has at least one entry; rows that
            // map to empty lists do not block.
            List<int> listOfErrorKeys = errors.Where(c => c.Value.Count >= 1).Select(c => c.Key).ToList(); //contains the errors

            if (listOfErrorKeys.Any())
            {
                MessageBox.Show("Please fix all hightlighted errors below", "Alert", MessageBoxButtons.OK);
                return postAssetResponses;
            }
            else
            {
                // Reads modified rows for "Sheet1"; the count in the confirmation below is the
                // number of rows, not of distinct assets.
                List<int> modifiedRows = ExcelManager.GetModifiedRows("Sheet1", true);
                if (modifiedRows.Count < 1)
                {

                    return postAssetResponses;
                }
                else
                {
                    DialogResult result = System.Windows.Forms.MessageBox.Show("Are you sure you want to submit changes to " + modifiedRows.Count.ToString() + " asset(s)?", "Confirm Changes!", System.Windows.Forms.MessageBoxButtons.YesNo);
                    if (result == DialogResult.Yes)
                    {
                        // After the modal validate-and-submit form closes, the results are read
                        // from the static Progress.PostAssetResponses rather than from the form.
                        ValidateAssets v = new ValidateAssets(0, 0, modifiedRows, false, true);
                        v.ShowDialog();
                        return Progress.PostAssetResponses;

                    }
                    else
                    {
                        return postAssetResponses;
                    }
                }
            }
        }



        /// <summary>
        /// Shows the update notice from outside the load handler, for example through Instance.
        /// </summary>
        public void ShowUpdatedVersionText()
        {
            lbUpdates.Visible = true;
        }

        /// <summary>
        /// Shows the given post results in a modal log form.
        /// </summary>
        public static void DisplayAssetPostsLog(List<CreateAssetResponse> log)
        {
            PostAssetResponseLog v = new PostAssetResponseLog(log);
            v.ShowDialog();
        }

        /// <summary>
        /// Maps each header in row 2 to the value in the same column of currentRow. For currentRow
        /// 5 with A2="Id", B2="Name" and C2 empty, it reads "5:5" and returns {Id: A5, Name: B5}.
        /// </summary>
        public static Dictionary<string, object> GetAssetModelAsDictionary(Worksheet sh, int currentRow)
        {

            string formulaRange = currentRow + ":" + currentRow;

            Range userRange = sh.Range[formulaRange, Type.Missing];

            // Value2 of a whole-row range is a one-based object[1, n] array, which is why both
            // loops start at 1.
            object[,] rangeValues = (object[,])userRange.Cells.Value2;

            Range headerRange = sh.Range["2:2", Type.Missing];

            object[,] headerValues = (object[,])headerRange.Cells.Value2;

            Dictionary<string, object> assetValues = new Dictionary<string, object>();

            for (int row = 1; row <= headerValues.GetLength(0); row++)
            {
                for (int col = 1; col <= headerValues.GetLength(1); col++)
                {
                    object headerValue = headerValues[row, col];
                    // The first empty header ends the scan, so columns after a gap in row 2 are
                    // never read.
                    if (headerValue == null) break;
                    object columnValue = rangeValues[row, col];
                    // Dictionary.Add throws on a repeated key, so two equal header texts in row 2
                    // make this method fail.
                    assetValues.Add(headerValue.ToString(), columnValue);
                }
            }

            return assetValues;
        }

        private void btnValidate_Click(object sender, RibbonControlEventArgs e)
        {
        }
        /// <summary>
        /// Joins the modified rows with the rows that have errors and removes duplicates. Modified
        /// [4, 5] and errors [5, 7] give [4, 5, 7], since Distinct keeps the first-seen order.
        /// </summary>
        private List<int> GetAllRows()
        {
            Dictionary<int, List<string>> errors = ExcelManager.GetErrors();
            List<int> modifiedRows = ExcelManager.GetModifiedRows("Sheet1", true);
            List<int> listOfErrorKeys = errors.Where(c => c.Value.Count >= 1).Select(c => c.Key).ToList(); //contains the errors
            modifiedRows.AddRange(listOfErrorKeys);
            return modifiedRows.Distinct().ToList();
        }
        /// <summary>
        /// The confirm dialog's currentChanges flag chooses between validating only the changed and
        /// failing rows and validating the whole sheet.
        /// </summary>
        private void btnValidate_Click_1(object sender, RibbonControlEventArgs e)
        {
            ConfirmDialog confirmDialog = new ConfirmDialog("Confirm");
            confirmDialog.ShowDialog();
            // The active sheet read here is not used later in this handler.
            Microsoft.Office.Tools.Excel.Worksheet worksheet = ExcelManager.GetActiveSheet();
            if (confirmDialog.currentChanges)
            {
                var changedRows = GetAllRows();
                if (changedRows.Any())
                {
                    // Rows are passed as an explicit list, with 0 and 0 for the two leading
                    // arguments.
                    ValidateAssets v = new ValidateAssets(0, 0, changedRows, true);
                    v.ShowDialog();

                }
                else
                {
                    MessageBox.Show("No assets found to Validate", "No Assets", MessageBoxButtons.OK);
                }
            }
            else
            {
                // The whole-sheet path passes 3 and the row count from "Sheet1" with an empty row
                // list; zero rows shows the no-assets message.
                int rowsCount = ExcelManager.GetRowsCountForCurrentSheet("Sheet1", true);
                if (rowsCount != 0)
                {
                    ValidateAssets v = new ValidateAssets(3, rowsCount, new List<int>(), true);
                    v.ShowDialog();
                }
                else
                {
                    MessageBox.Show("No assets found to Validate", "No Assets", MessageBoxButtons.OK);
                }
            }
        }

        private void checkBox1_Click(object sender, RibbonControlEventArgs e)
        {
        }

        private void btnLogOut_Click_1(object sender, RibbonControlEventArgs e)
        {

        }

        /// <summary>
        /// Resets ExcelManager's row and column counts, undoes the modified-row marks and clears
        /// the errors before Cells.Clear removes all content and formatting from the active sheet.
        /// </summary>
        private void btnCleanSheet_Click(object sender, RibbonControlEventArgs e)
        {
            ExcelManager.UpdateNumberOfRowsForSheet(0);
            ExcelManager.UpdateColumnsCountForSheet(0);
            ExcelManager.UndoAllModifiedRows();
            ExcelManager.ClearErrors();
            Globals.ThisAddIn.Application.ActiveSheet.Cells.Clear();
        }

        /// <summary>
        /// Same new-sheet prompt pattern, with a sheet named "Add Asset" before the CreateAsset
        /// form opens.
        /// </summary>
        private void btnAddAsset_Click(object sender, RibbonControlEventArgs e)
        {
            if (!ExcelManager.IsCurrentSheetEmpty())
            {
                var response = MessageBox.Show(AddInManager.GetTranslated("Do you want to open a new sheet?"), @"Alert", MessageBoxButtons.YesNoCancel);
                if (response == DialogResult.Yes)
                {
                    ExcelManager.CreateNewSheet("Add Asset");
                    CreateAsset v = new CreateAsset();
                    v.ShowDialog();
                }
                else if (response == DialogResult.No)
                {
                    CleanSheet();
                    CreateAsset v = new CreateAsset();
                    v.ShowDialog();
                }
            }
            else
            {
                CreateAsset v = new CreateAsset();
                v.ShowDialog();
            }
        }

        private void Host_WizardCompleted()
        {
            MessageBox.Show("Done!");
        }

        private void button1_Click(object sender, RibbonControlEventArgs e)
        {
            string jsonString = JsonConvert.SerializeObject(ExcelModels.AssetClassDetailsModel);
        }

        private void btnHelp_Click(object sender, RibbonControlEventArgs e)
        {
            // int.Parse throws if the stored id is empty or not numeric; only id 46 picks the
            // first help page.
            int accountId = int.Parse(global::WelraLix.ExcelAddIn.Properties.Settings.Default.BillingAccountId);
            ProcessStartInfo info;
            if (accountId == 46)
            {
                 info = new ProcessStartInfo("https://help-partner.example/docs/Excel-Add-In.650510337.html");
            }
            else{
                info = new ProcessStartInfo("https://help.example/docs/Reporting-using-the-Excel-Add-In.79626309.html");
            }
                // Starting a ProcessStartInfo built from a web address hands it to the system's
                // default handler, which is normally the browser.
                Process.Start(info);
        }
    }
}
