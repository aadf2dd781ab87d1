/*
 * Drives the workflow report commands through the WorkFlowReports dialog. Save Config writes a
 * config block to rows 2–8 (labels in column A, values in B, display text in C), then loads the
 * report beneath it: the count in row 9, a link in row 10, and report keys from row 18 under a
 * header in row 17. Refresh Current Sheet and Refresh All Reports read that block back, and a
 * missing or edited block leads to a prompt. Every dialog the tests answer is collected and
 * disposed when the test ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

namespace WelraLix.ExcelAddIn.Tests
{
    public class WorkFlowReportTests : AddInTest
    {
        /// <summary>
        /// xUnit supplies the shared ApiServer fixture, which is passed on to AddInTest.
        /// </summary>
        public WorkFlowReportTests(ApiServer api) : base(api) { }

        // Forms left to the finalizer crash Mono's DateTimePicker at exit: dispose the dialogs here.
        private readonly List<Form> shown = new List<Form>();
        /// <summary>
        /// Each answered dialog is recorded before the answer runs, so Dispose reaches it even when
        /// the answer throws.
        /// </summary>
        private void Answer(Action<WorkFlowReports> answer) => Modal.On<WorkFlowReports>(f => { shown.Add(f); answer(f); });
        public override void Dispose()
        {
            // The dialogs are disposed before the base cleans up.
            shown.ForEach(f => f.Dispose());
            base.Dispose();
        }

        private static void Pick(Form f, string combo, string text)
        {
            var cb = Modal.Find<ComboBox>(f, combo);
            // FindStringExact gives -1 for a missing text, and setting -1 leaves nothing selected.
            cb.SelectedIndex = cb.FindStringExact(text);
        }

        /// <summary>Add Data from the ribbon: answers the new-sheet question if asked, lets choose set the
        /// dialog, starts in 2024 and clicks Save Config.</summary>
        private void AddData(DialogResult? newSheet, Action<Form> choose)
        {
            // An answer to the new-sheet question is registered only when the caller expects it.
            if (newSheet != null) Modal.Message(newSheet.Value);
            Answer(f =>
            {
                choose(f);
                // The start date is set after choose, so every Add Data here starts on 1 January
                // 2024.
                Modal.Find<DateTimePicker>(f, "dtpStartDate").Value = new DateTime(2024, 1, 1);
                Modal.Click(f, "btnSaveConfig");
            });
            Click(Ribbon.btnUcReports);
        }

        private static void Search(Form f, string box, string term, string button)
        {
            Modal.Set(f, box, term);
            // Each search shows one message box, so an answer is registered before the button is
            // clicked.
            Modal.Message();
            Modal.Click(f, button);
        }

        private static object[] Column(dynamic sheet, int column, int from, int to) =>
            Enumerable.Range(from, to - from + 1).Select(r => (object)sheet.Cells[r, column].Value).ToArray();

        private static void AssertReport(dynamic sheet, params double[] keys)
        {
            // Excel returns numbers as double, so the count is compared as a double.
            Assert.Equal(new object[] { "Count", (double)keys.Length }, new object[] { sheet.Cells[9, 1].Value, sheet.Cells[9, 2].Value });
            // Rows 17 to 18+n read the header, n keys and one empty cell, which shows the list
            // ends there. For 3 keys that is rows 17–21, five values.
            Assert.Equal(new object[] { "Report Key" }.Concat(keys.Cast<object>()).Concat(new object[] { null }), Column(sheet, 1, 17, 18 + keys.Length));
        }

        /// <summary>
        /// The current sheet is empty, so no new-sheet question is asked.
        /// </summary>
        private void LubricationRoute() => AddData(null, f => Pick(f, "cbWorkFlows", "Lubrication Route"));

        /// <summary>
        /// Picks an account by search, switches the filter to Asset and picks the asset from a
        /// second search, on a new sheet.
        /// </summary>
        private void FeedPumpOnNewSheet() => AddData(DialogResult.Yes, f =>
        {
            Modal.Find<CheckBox>(f, "cbLimitAccount").Checked = true;
            Search(f, "txtAccountSearchTerm", "Unit 1", "btnAccountSearch");
            Pick(f, "cbAccountPicker", "Harbor Refinery - Unit 1");
            Modal.Find<ComboBox>(f, "cbFilters").SelectedItem = "Asset";
            Search(f, "txtAssetSearchTerm", "Feed Pump", "btnSearch");
            Pick(f, "cbAssetResults", "Feed Pump A");
        });

        [Fact]
        public void AddDataWritesTheConfigLoadsTheReportAndReopensWithIt()
        {
            SignIn("ana.admin", "Admin#46");
            LubricationRoute();
            // The labels of the config block fill A2:A8.
            Assert.Equal(new object[] { "Account", "Asset Class", "WorkFlow Class", "Asset", "WorkFlow Report", "StartDate", "EndDate" }, Column(ActiveSheet, 1, 2, 8));
            // The workflow class is stored as its id 2, and the start date as a real date.
            Assert.Equal(new object[] { null, null, 2.0, null, null, new DateTime(2024, 1, 1) }, Column(ActiveSheet, 2, 2, 7));
            Assert.IsType<DateTime>(ActiveSheet.Cells[8, 2].Value);
            Assert.Equal("Lubrication Route", ActiveSheet.Cells[4, 3].Value);
            AssertReport(ActiveSheet, 7003, 7004, 7005);
            // The link starts with ReportsUrl followed by the config as query values, including
            // workflow 2 and the start date.
            Assert.StartsWith(Properties.Settings.Default.ReportsUrl + "sr=0&c=&ac=&wf=2&a=&wfr=&s=01-01-2024-00-00-00&e=", ActiveSheet.Cells[10, 1].Value);
            Assert.Equal(new object[] { "Reading", 0.5, 1.2, 0.0 }, Column(ActiveSheet, 11, 17, 20));
            Assert.Equal("Ridge Mining - Conveyor Line", ActiveSheet.Cells[19, 3].Value);

            FeedPumpOnNewSheet();
            Assert.Equal("Report_3", ActiveSheet.Name);
            // Column B holds the chosen account's id, and column C its name and the asset.
            Assert.Equal(new object[] { "bc06a3de-188e-450e-ac76-f561593c6ccb", null, 0.0, 1.0 }, Column(ActiveSheet, 2, 2, 5));
            Assert.Equal(new object[] { "Harbor Refinery - Unit 1", null, "None", "Feed Pump A" }, Column(ActiveSheet, 3, 2, 5));
            AssertReport(ActiveSheet, 7001, 7003);

            // The dialog opened on the configured sheet shows its choices, and saving them again gives the same report.
            ActiveSheet.Cells[18, 1].Value2 = "x";
            Answer(f =>
            {
                Assert.True(Modal.Find<CheckBox>(f, "cbLimitAccount").Checked);
                Assert.Equal(new[] { "Harbor Refinery - Unit 1", "Asset", "Feed Pump A", "None" },
                    new[] { "cbAccountPicker", "cbFilters", "cbAssetResults", "cbWorkFlows" }.Select(n => Modal.Find<ComboBox>(f, n).Text));
                Assert.Equal(new DateTime(2024, 1, 1), Modal.Find<DateTimePicker>(f, "dtpStartDate").Value);
                Modal.Click(f, "btnSaveConfig");
            });
            // The dialog is opened directly on the configured sheet, so it loads its choices from
            // the block.
            new WorkFlowReports().ShowDialog();
            AssertReport(ActiveSheet, 7001, 7003);

            // No rows: the service's message is shown and no report is written.
            AddData(DialogResult.No, f =>
            {
                Modal.Find<ComboBox>(f, "cbFilters").SelectedItem = "WorkFlow Report";
                Modal.Set(f, "txtWorkFlowReport", "9999");
                Modal.Message();
            });
            Modal.AssertDone();
            Assert.Contains("Validation: No data found for the selected criteria.", Modal.Messages);
            Assert.Equal(new object[] { 9999.0, null, null }, new object[] { ActiveSheet.Cells[6, 2].Value, ActiveSheet.Cells[9, 1].Value, ActiveSheet.Cells[17, 1].Value });
        }

        [Fact]
        public void SaveConfigWithAnExpiredTokenOnlySaysSo()
        {
            SignIn("ana.admin", "Admin#46");
            Answer(f =>
            {
                Pick(f, "cbWorkFlows", "Lubrication Route");
                // Signed in 20 minutes ago, with no stored password to sign in again.
                Properties.Settings.Default.AuthDateTime = DateTime.UtcNow.AddMinutes(-20).ToString();
                Properties.Settings.Default.Password = string.Empty;
                Modal.Click(f, "btnSaveConfig");
                // The handler closes the dialog itself after Save Config.
                f.Close();
            });
            Modal.Message();
            Click(Ribbon.btnUcReports);
            Modal.AssertDone();
            Assert.Equal(new[] { "Token: Your token expired please Aunthenticate first" }, Modal.Messages);
            // Nothing is written, not even the config block.
            Assert.Null(ActiveSheet.Cells[2, 1].Value);
        }

        [Fact]
        public void RefreshCurrentSheetReloadsFromItsConfigOrOffersTheDialog()
        {
            SignIn("ana.admin", "Admin#46");
            LubricationRoute();
            Excel.Worksheet sheet = Excel.Application.ActiveSheet;
            // Moving the start date to March leaves only the keys after it.
            sheet.UserEdit(7, 2, "03/03/2024");
            Click(Ribbon.btnCurrentSheet);
            AssertReport(ActiveSheet, 7004, 7005);
            // A culture that writes dates with dots sends the same dates and reads the same numbers.
            var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try { Click(Ribbon.btnCurrentSheet); }
            finally { System.Threading.Thread.CurrentThread.CurrentCulture = culture; }
            AssertReport(ActiveSheet, 7004, 7005);
            Assert.Equal(new object[] { "Reading", 1.2, 0.0 }, Column(ActiveSheet, 11, 17, 19));

            // A new sheet has no config, so OK to the prompt opens the dialog, which is closed
            // unanswered.
            Excel.Application.ActiveWorkbook.Sheets.Add();
            Modal.Message(DialogResult.OK);
            Answer(f => f.Close());
            Click(Ribbon.btnCurrentSheet);
            ((Excel.Worksheet)Excel.Application.ActiveSheet).UserEdit(3, 1, "Domain");
            Modal.Message(DialogResult.Cancel);
            Click(Ribbon.btnCurrentSheet);
            Modal.AssertDone();
            Assert.Equal(new[] { "On - Sheet3: No Config, would you like to set config now?", "On - Sheet3: You have old Config, would you like to set config now?" }, Modal.Messages);
        }

        [Fact]
        public void SheetStepsStopAtTheFirstSuccessAndAFinalFailureReachesTheCaller()
        {
            int calls = 0;
            // The action throws on its first call and succeeds on its second, so Try stops there
            // and no third call happens.
            Function.Try(() => { if (++calls != 2) throw new InvalidOperationException(); }, 3);
            Assert.Equal(2, calls);
            // When every attempt fails, the last exception reaches the caller.
            Assert.Throws<InvalidOperationException>(() => Function.Try(() => throw new InvalidOperationException(), 3));
        }

        [Fact]
        public void RefreshAllReloadsEveryConfiguredSheet()
        {
            SignIn("ana.admin", "Admin#46");
            Modal.Message();
            // With no config on any sheet, only this message is shown.
            Click(Ribbon.btnRefreshAllReports);
            Assert.Equal(new[] { "Validation: No Config on all sheets!!" }, Modal.Messages);

            LubricationRoute();
            FeedPumpOnNewSheet();
            Modal.AssertDone();
            int seen = Modal.Messages.Count;
            Excel.Worksheet first = Excel.Application.ActiveWorkbook.Sheets["Sheet1"], second = Excel.Application.ActiveSheet;
            foreach (var sheet in new[] { first, second })
            {
                // Deleting key rows and zeroing the count on both sheets proves the refresh
                // rewrites each sheet in full.
                sheet.UserDeleteRows(18, 2);
                sheet.UserEdit(9, 2, "0");
            }
            Click(Ribbon.btnRefreshAllReports);
            Modal.AssertDone();
            // No new message appears, and the active sheet is unchanged afterwards.
            Assert.Equal(seen, Modal.Messages.Count);
            AssertReport(first, 7003, 7004, 7005);
            AssertReport(second, 7001, 7003);
            Assert.Same(second, Excel.Application.ActiveSheet);
        }
    }
}
