/*
 * Tests the Sample Data dialog. Each test scripts the dialog through InDialog and opens it from
 * the ribbon, or directly with ShowDialog. Afterwards it checks that the script stored no
 * exception, calls Modal.AssertDone, and reads the active sheet. List boxes are set through Pick
 * and read through Texts by each item's display text, such as "101_Harbor Refinery".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using WelraLix.ExcelAddIn.Models;
using Xunit;

namespace WelraLix.ExcelAddIn.Tests
{
    public class SampleDataTests : AddInTest
    {
        /// <summary>
        /// Holds an exception thrown inside a dialog script; null after the dialog closes means the
        /// script ran to its end.
        /// </summary>
        private Exception failure;

        public SampleDataTests(ApiServer api) : base(api) { }

        /// <summary>Runs the script in the open Sample Data dialog from its own message loop, so
        /// the message boxes it raises can be answered.</summary>
        private void InDialog(Action<SampleData> script) => Modal.On<SampleData>(f => f.BeginInvoke(new Action(() =>
        {
            // A failing assertion is stored and the form closed, so ShowDialog returns and the
            // test fails at Assert.Null(failure) instead of leaving the dialog open.
            try { script(f); }
            catch (Exception e) { failure = e; f.Close(); }
        })));

        /// <summary>
        /// Sets every item: selected exactly when its text is among texts, so earlier selections
        /// are cleared and unknown texts are ignored.
        /// </summary>
        private static void Pick(Form f, string list, params string[] texts)
        {
            var box = Modal.Find<ListBox>(f, list);
            for (int i = 0; i < box.Items.Count; i++)
                box.SetSelected(i, texts.Contains(box.GetItemText(box.Items[i])));
        }

        private static string[] Texts(Form f, string list, bool selected = false)
        {
            var box = Modal.Find<ListBox>(f, list);
            // The cast lets one expression read either the selected items or all of them, each
            // through the list's display text; selected items come back in list order.
            return (selected ? (System.Collections.IEnumerable)box.SelectedItems : box.Items).Cast<object>().Select(box.GetItemText).ToArray();
        }

        /// <summary>
        /// An empty cell reads as "", so positions past the data can be compared as strings.
        /// </summary>
        private string Cell(int row, int column) => Convert.ToString(ActiveSheet.Cells[row, column].Value2) ?? "";

        [Fact]
        public void GetDataWritesTheMatchingSamplesAndReopensWithTheCriteria()
        {
            SignIn("ana.admin", "Admin#46");
            ActiveSheet.Cells[1, 1].Value2 = "old";
            // A1 makes the sheet non-empty; Cancel on the new-sheet question stops before the
            // dialog opens, so no script is queued and "old" stays.
            Modal.Message(DialogResult.Cancel);
            Click(Ribbon.btnSampleAdd);
            Assert.Equal("old", Cell(1, 1));

            Modal.Message(DialogResult.Yes);
            InDialog(f =>
            {
                Modal.Set(f, "txtAccountsSearchTerm", "in");
                Modal.Find<CheckBox>(f, "cbIncludeChild").Checked = true;
                Modal.Click(f, "btnAccountSearch");
                Pick(f, "lbAssignableAccounts", "101_Harbor Refinery", "104_Ridge Mining");
                Modal.Click(f, "btnAddAssignedAccount");
                Modal.Set(f, "txtAssetsSearchTerm", "Gear");
                Modal.Click(f, "btnAssetsSearch");
                // Passing every current text selects all found assets, so moving them leaves the
                // assignable list empty.
                Pick(f, "lbAssignableAssets", Texts(f, "lbAssignableAssets"));
                Modal.Click(f, "btnAddAssetAssigned");
                Assert.Equal(new[] { "10003_G-201_Mixer Gearbox", "10005_G-302_Conveyor Drive", "10006_G-303_Crusher Gearbox" }, Texts(f, "lbAssignedAssets"));
                Assert.Empty(Texts(f, "lbAssignableAssets"));
                Modal.Find<DateTimePicker>(f, "dtpStart").Value = new DateTime(2024, 1, 1);
                // 9005 is reported on the end day itself, at 16:45.
                Modal.Find<DateTimePicker>(f, "dtpEnd").Value = new DateTime(2024, 3, 5);
                Pick(f, "lbStatus", "Reported", "In Lab");
                Pick(f, "lbAssetClass", "Gearbox");
                Modal.Set(f, "txtLubricant", "Gear Oil");
                Modal.Find<CheckBox>(f, "cbIncludeData").Checked = true;
                Modal.Find<CheckBox>(f, "cblIncludeComments").Checked = true;
                Modal.Click(f, "btnGetData");
            });
            // Sample Data has no Get Assets handler queued, so only the Yes answer and the script
            // run here.
            Click(Ribbon.btnSampleAdd);
            Assert.Null(failure);
            Modal.AssertDone();
            Assert.Equal("Sample Data_3", ActiveSheet.Name);
            Assert.Equal("Sample ID|Account|Asset ID|Unit ID|Asset|Asset Class|Date Reported|Status|Lubricant|Viscosity 40C (cSt)|Iron (ppm)|Comments||",
                string.Concat(Enumerable.Range(1, 13).Select(c => Cell(1, c) + "|")));
            // Only samples 9003 and 9005 match, so row 4 is empty.
            Assert.Equal(new[] { "9003", "9005", "" }, new[] { Cell(2, 1), Cell(3, 1), Cell(4, 1) });
            Assert.Equal("Ridge Mining - Conveyor Line|221|48|Wear metals rising", string.Join("|", Cell(3, 2), Cell(3, 10), Cell(3, 11), Cell(3, 12)));

            // Reopened on the same sheet (No cleans it), the dialog shows the saved criteria (not
            // the accounts); a query that finds nothing only says so, keeps the dialog open and
            // writes nothing.
            Modal.Message(DialogResult.No);
            InDialog(f =>
            {
                Assert.Equal(3, Texts(f, "lbAssignedAssets").Length);
                Assert.Empty(Texts(f, "lbAssignedAccounts"));
                // Picked as "Reported", "In Lab", but read back in list order.
                Assert.Equal(new[] { "In Lab", "Reported" }, Texts(f, "lbStatus", true));
                Assert.Contains("Gearbox", Texts(f, "lbAssetClass", true));
                Assert.Equal("Gear Oil", Modal.Find<TextBox>(f, "txtLubricant").Text);
                Assert.Equal(new DateTime(2024, 1, 1), Modal.Find<DateTimePicker>(f, "dtpStart").Value.Date);
                Assert.Equal(new DateTime(2024, 3, 5), Modal.Find<DateTimePicker>(f, "dtpEnd").Value.Date);
                Assert.True(Modal.Find<CheckBox>(f, "cbIncludeChild").Checked && Modal.Find<CheckBox>(f, "cbIncludeData").Checked
                    && Modal.Find<CheckBox>(f, "cblIncludeComments").Checked);
                // The placeholder left in the asset box searches every sample point asset.
                Modal.Click(f, "btnAssetsSearch");
                // Without any assigned account the search returns all five sample point assets.
                Assert.Equal(5, Texts(f, "lbAssignableAssets").Length);
                Modal.Set(f, "txtLubricant", "Turbine");
                // Queued for the no-results message; the dialog then stays visible and Cancel
                // closes it.
                Modal.Message();
                Modal.Click(f, "btnGetData");
                Assert.True(f.Visible);
                Modal.Click(f, "btnCancel");
            });
            Click(Ribbon.btnSampleAdd);
            Assert.Null(failure);
            Modal.AssertDone();
            Assert.Contains("Sample Data: No search results.", Modal.Messages);
            // A1 is empty because No cleared the sheet, even though nothing was written.
            Assert.Equal("", Cell(1, 1));
        }

        [Fact]
        public void GetDataWithNothingAssignedLeavesTheSheetAsItWas()
        {
            SignIn("ana.admin", "Admin#46");
            ActiveSheet.Cells[3, 3].Value2 = "notes";
            InDialog(f =>
            {
                // Queued before the click because the validation message appears during it.
                Modal.Message();
                Modal.Click(f, "btnGetData");
                Modal.Click(f, "btnCancel");
            });
            // Opened directly rather than from the ribbon, so no new-sheet question is asked and
            // the value in C3 must survive.
            using (var dialog = new SampleData()) dialog.ShowDialog();
            Assert.Null(failure);
            Modal.AssertDone();
            Assert.Equal(new[] { "Validation: At least one account or asset is mandatory" }, Modal.Messages);
            Assert.Equal("notes", Cell(3, 3));
        }

        [Fact]
        public void ClassesAreShownTranslatedAndSentByTheirOwnNames()
        {
            SignIn("bo.viewer", "Viewer#47");
            InDialog(f =>
            {
                Assert.Equal(new[] { "Todos", "Hidrante", "Válvula" }, Texts(f, "lbAssetClass"));
                // The placeholder left in the box searches every account.
                Modal.Find<CheckBox>(f, "cbIncludeChild").Checked = true;
                Modal.Click(f, "btnAccountSearch");
                Assert.Equal(3, Texts(f, "lbAssignableAccounts").Length);
                Pick(f, "lbAssignableAccounts", "201_Cedar City Water");
                Modal.Click(f, "btnAddAssignedAccount");
                // An empty box warns, and no search runs.
                Modal.Set(f, "txtAssetsSearchTerm", "");
                // Answers the warning for the empty asset term.
                Modal.Message();
                Modal.Click(f, "btnAssetsSearch");
                Modal.Find<DateTimePicker>(f, "dtpStart").Value = new DateTime(2024, 1, 1);
                Pick(f, "lbAssetClass", "Hidrante");
                Modal.Click(f, "btnGetData");
            });
            Click(Ribbon.btnSampleAdd);
            Assert.Null(failure);
            Modal.AssertDone();
            Assert.Contains("Validation: Please enter some search term.", Modal.Messages);
            // The class picked as "Hidrante" is sent and written by its own name, "Hydrant"; one
            // sample matches, so row 3 is empty.
            Assert.Equal(new[] { "9102", "Hydrant", "" }, new[] { Cell(2, 1), Cell(2, 6), Cell(3, 1) });
        }
    }
}
