/*
 * Exercises the asset sheet end to end as one signed-in user. Each test first queues scripts for
 * the dialogs it expects with Modal.On and answers for message boxes with Modal.Message. It then
 * triggers the action (a ribbon Click, UserEdit, UserDoubleClick, UserDeleteRows or a plain Value2
 * write) and calls Modal.AssertDone. Results are read back from cell values, fill and font
 * colours, the Assets table and the ExcelModels dictionaries keyed by the sheet id. Modal.Messages
 * holds the shown messages in order, as strings such as "Error: Please enter a Valid Number".
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using WelraLix.ExcelAddIn.Models;
using XL = Microsoft.Office.Interop.Excel;

namespace WelraLix.ExcelAddIn.Tests
{
    /// <summary>Get Assets and the asset sheet's edits, as ana.admin (billing 46, every right).</summary>
    public class AssetTests : AddInTest
    {
        public AssetTests(ApiServer api) : base(api) { }

        /// <summary>
        /// Re-read on every access, so after Get Assets opens a new sheet this points at the new
        /// sheet, not Sheet1.
        /// </summary>
        private XL.Worksheet Sheet => (XL.Worksheet)ActiveSheet;
        /// <summary>
        /// Also re-read each time; it is the key under which every ExcelModels dictionary holds
        /// this sheet's state.
        /// </summary>
        private string Id => ExcelManager.GetSheetID();
        /// <summary>
        /// Finds the column by field name, then reads the cell; Convert.ToString of an empty cell
        /// gives "", which is why row 6, past three assets, compares as "".
        /// </summary>
        private string Text(int row, string field) => Convert.ToString((object)Sheet.Cells[row, Column(field)].Value2);
        /// <summary>
        /// Gives the integer Excel reports as a colour; e.g. Ole(95, 95, 95) is 95 + 95*256 +
        /// 95*65536 = 6250335.
        /// </summary>
        private static int Ole(int r, int g, int b) => ColorTranslator.ToOle(Color.FromArgb(r, g, b));

        private int Column(string field) => Column(Sheet, field);

        /// <summary>Signs in and runs Get Assets on the empty Sheet1 for every client: asset ids
        /// 1 (Pump), 3, 5, 6 (Gearbox) and 7 (Pump) fill rows 3 to 7.</summary>
        internal void LoadAssets()
        {
            SignIn("ana.admin", "Admin#46");
            // The handler is registered before the click because the Assets dialog opens during
            // Click.
            Modal.On<Assets>(f => Modal.Click(f, "btnSearch"));
            Click(Ribbon.btnAddUpdateGetAssetData);
            Modal.AssertDone();
        }

        [Fact]
        public void GetAssetsWritesTheAssetsOfTheAssignedAccountsToANewSheet()
        {
            SignIn("ana.admin", "Admin#46");
            // A value in A1 makes the sheet non-empty, so Get Assets asks about a new sheet; the
            // queued Yes sends the results to a new sheet and leaves "notes" in Sheet1.
            ActiveSheet.Cells[1, 1].Value2 = "notes";
            Modal.Message(DialogResult.Yes);
            Modal.On<Assets>(f =>
            {
                // With children included, assigning Harbor Refinery leaves three accounts in
                // SelectedAccounts for the sheet (checked further down), and only three assets are
                // returned instead of LoadAssets' five.
                Modal.Find<CheckBox>(f, "cbIncludeChild").Checked = true;
                Modal.AssignAccount(f, "Harbor Refinery");
                Modal.Click(f, "btnSearch");
            });
            Click(Ribbon.btnAddUpdateGetAssetData);

            Modal.AssertDone();
            Assert.Equal(new[] { "Alert: Do you want to open a new sheet?" }, Modal.Messages);
            // The dialog must be closed after the search, not only hidden.
            Assert.DoesNotContain(System.Windows.Forms.Application.OpenForms.Cast<Form>(), f => f is Assets);
            Assert.Equal("Get Assets_3", Sheet.Name);
            Assert.Equal("notes", Convert.ToString(Excel.Application.Sheets["Sheet1"].Cells[1, 1].Value2));
            // Row 1 the owning classes, row 2 the field names, one asset per row from row 3.
            Assert.Equal("Gearbox,Pump", Convert.ToString(Sheet.Cells[1, Column("Manufacturer")].Value2));
            Assert.Equal("Pump", Convert.ToString(Sheet.Cells[1, Column("Flow Rate")].Value2));
            // Three assets fill rows 3 to 5, so row 6 reads as "".
            Assert.Equal(new[] { "10001", "10003", "10007", "" }, new[] { 3, 4, 5, 6 }.Select(r => Text(r, "AssetID")));
            // Flags are written as Y or N, while Critical keeps its numeric 1.
            Assert.Equal(new[] { "Y", "Y", "Y", "1" }, new[] { "Is Active", "Is Configuration Approved", "Include Lube Chart", "Critical" }.Select(f => Text(3, f)));
            Assert.Equal("N", Text(4, "Include Lube Chart"));
            Assert.Equal("Turbine Oil 46", Text(3, "Service Lubricant"));
            Assert.Equal("Marine Blend 46", Text(3, "Service Lubricant Alternate Name"));
            Assert.Equal("1/15/2023 4:00:00 AM", Text(3, "CreatedDate"));   // 09:00 UTC in New York
            Assert.Equal("2/12/2024", Text(3, "LastSampledDate"));
            // Header rows dark grey and locked, other classes' cells greyed, table and panes set.
            Assert.Equal(Ole(95, 95, 95), (int)Sheet.Cells[2, 5].Interior.Color);
            // Column 37 is the last header column (AK); data cells such as A3 stay unlocked so
            // they can be edited.
            Assert.True(Sheet.Cells[2, 37].Locked && !Sheet.Cells[3, 1].Locked);
            // Row 3 holds asset 1, a Pump, so the Gearbox-only Gear Ratio cell is greyed while its
            // Flow Rate cell keeps no colour; row 4's Flow Rate is greyed, so that asset is not a
            // Pump.
            Assert.Equal(ColorTranslator.ToOle(Color.LightGray), (int)Sheet.Cells[3, Column("Gear Ratio")].Interior.Color);
            Assert.Equal(ColorTranslator.ToOle(Color.LightGray), (int)Sheet.Cells[4, Column("Flow Rate")].Interior.Color);
            Assert.Null(Sheet.Cells[3, Column("Flow Rate")].Interior.Color);
            // The table runs from the field-name row 2 to the last asset row 5, and across 37
            // columns: 26 for A to Z plus AA to AK.
            Assert.Equal("$A$2:$AK$5", Sheet.ListObjects["Assets"].Range.get_Address());
            Assert.True(Excel.Application.ActiveWindow.FreezePanes);
            // The sheet's models under its id.
            Assert.Equal(new[] { "Gearbox", "Pump" }, ExcelModels.AssetClassDetailsModel[Id].Select(c => c.Name));
            Assert.Equal(3, ExcelModels.SelectedAccounts[Id].Count);
            // Five rows: the two header rows plus three assets.
            Assert.Equal(5, ExcelModels.SheetRowCountModel[Id]);
            Assert.Equal(37, ExcelModels.SheetColumnCountModel[Id]);
            Assert.Equal(37, ExcelModels.AssetClassFieldNamesModel[Id].Count);
            Assert.Equal(5, ExcelModels.SheetModels.Single(s => s.Name == Id).Rows.Count);
        }

        [Fact]
        public void GetAssetsAsksOnASheetWhoseOnlyValueIsNotInA1()
        {
            SignIn("ana.admin", "Admin#46");
            // Only C5 holds a value, so the emptiness check must look beyond A1; the queued Yes
            // still opens a new sheet and leaves the value in place.
            ActiveSheet.Cells[5, 3].Value2 = "notes";
            Modal.Message(DialogResult.Yes);
            Modal.On<Assets>(f => Modal.Click(f, "btnSearch"));
            Click(Ribbon.btnAddUpdateGetAssetData);
            Modal.AssertDone();
            Assert.Equal("notes", Convert.ToString(Excel.Application.Sheets["Sheet1"].Cells[5, 3].Value2));
        }

        [Fact]
        public void GetAssetsAgainRestoresTheSheetsSearchAndReportsNoResults()
        {
            SignIn("ana.admin", "Admin#46");
            // The sheet is empty at the first run, so no new-sheet question is asked and no answer
            // is queued.
            Modal.On<Assets>(f =>
            {
                Modal.Find<ComboBox>(f, "cbOptions").SelectedValue = "AssetClass";
                Modal.Set(f, "txtSearchBox", "Pump");
                Modal.Find<CheckBox>(f, "cbSamplePoint").Checked = false;
                Modal.Click(f, "btnSearch");
            });
            Click(Ribbon.btnAddUpdateGetAssetData);
            // Searching by class "Pump" without sample points returns 10001, 10004 and 10007.
            Assert.Equal(new[] { "10001", "10004", "10007", "" }, new[] { 3, 4, 5, 6 }.Select(r => Text(r, "AssetID")));

            // On the second run the sheet is filled; No reuses it, and the dialog reopens with the
            // previous search.
            Modal.Message(DialogResult.No);
            string restored = null;
            Modal.On<Assets>(f =>
            {
                // cbActive is never set here, so its True comes either from its default or from
                // the restored search.
                restored = $"{Modal.Find<ComboBox>(f, "cbOptions").SelectedValue}:{Modal.Find<TextBox>(f, "txtSearchBox").Text} "
                    + $"{Modal.Find<CheckBox>(f, "cbActive").Checked} {Modal.Find<CheckBox>(f, "cbSamplePoint").Checked}";
                Modal.Set(f, "txtSearchBox", "Turbine");
                Modal.Click(f, "btnSearch");
            });
            // Queued for the "No search results" message raised by the second search.
            Modal.Message();
            Click(Ribbon.btnAddUpdateGetAssetData);

            Modal.AssertDone();
            Assert.Equal("AssetClass:Pump True False", restored);
            Assert.Equal("Assets: No search results.", Modal.Messages.Last());
            // The rows from the first search are cleared even though the second search writes
            // nothing.
            Assert.True(ExcelManager.IsCurrentSheetEmpty());
        }

        [Fact]
        public void AnEditIsValidatedAndTracked()
        {
            LoadAssets();
            int flow = Column("Flow Rate");
            // A valid number raises no message, tracks row 3 as modified and tints its first cell
            // light blue.
            Sheet.UserEdit(3, flow, "250.5");
            Assert.Empty(Modal.Messages);
            Assert.Equal(new[] { 3 }, ExcelModels.ModifiedSheetsModel[Id]);
            Assert.Equal(Ole(204, 235, 255), (int)Sheet.Cells[3, 1].Interior.Color);

            // Queued for the error that the non-number raises.
            Modal.Message();
            // "fast" is not a number: the row leaves the modified set, Flow Rate is logged under
            // row 3, the row turns red with a red font on the cell, and the sheet model keeps the
            // typed text.
            Sheet.UserEdit(3, flow, "fast");
            Modal.AssertDone();
            Assert.Equal("Error: Please enter a Valid Number", Modal.Messages.Single());
            Assert.Empty(ExcelModels.ModifiedSheetsModel[Id]);
            Assert.Equal(new[] { "Flow Rate" }, ExcelModels.SheetErrorsModel[Id][3]);
            Assert.Equal(Ole(255, 128, 128), (int)Sheet.Cells[3, 1].Interior.Color);
            Assert.Equal(Ole(255, 0, 0), (int)Sheet.Cells[3, flow].Font.Color);
            Assert.Equal("fast", ExcelModels.SheetModels.Single(s => s.Name == Id).GetCol(3, flow).Value);

            // Header and locked cells are put back.
            Modal.Message();
            Modal.Message();
            // Row 2 holds the field names, so the edit is undone; A4 is locked, so its previous
            // value 3 comes back.
            Sheet.UserEdit(2, flow, "Speed");
            Sheet.UserEdit(4, 1, "99");
            Modal.AssertDone();
            Assert.Equal("Flow Rate", Convert.ToString(Sheet.Cells[2, flow].Value2));
            Assert.Equal("3", Convert.ToString(Sheet.Cells[4, 1].Value2));
            // Index 0 is still the number error from earlier, so these two messages are at 1 and
            // 2.
            Assert.Equal("Error: Asset sheet header cells cannot be edited.", Modal.Messages[1]);
            Assert.StartsWith(": Locked cells cannot be edited.", Modal.Messages[2]);
            // Neither rejected edit tracks a row.
            Assert.Empty(ExcelModels.ModifiedSheetsModel[Id]);
        }

        [Fact]
        public void ANewRowAsksItsClassAndDoubleClicksPickValues()
        {
            LoadAssets();
            // Typing in row 8, just below the five assets of rows 3 to 7, makes a new row, and the
            // class list is offered; index 1 picks Pump.
            Modal.On<AssetAttribute>(f =>
            {
                Assert.Equal(new[] { "Gearbox", "Pump" }, Modal.Find<ListBox>(f, "lbOptions").Items.Cast<DropDownOptions>().Select(o => o.Value));
                Modal.Find<ListBox>(f, "lbOptions").SelectedIndex = 1;
                Modal.Click(f, "btnDone");
            });
            Sheet.UserEdit(8, Column("AssetDescription"), "Booster Pump");
            Assert.Equal("Pump", Text(8, "AssetClass"));
            // Fields the chosen class requires are marked until filled in, and the row count grows
            // from 7 to 8.
            Assert.Equal("**Required**", Text(8, "Manufacturer"));
            Assert.Equal(8, ExcelModels.SheetRowCountModel[Id]);

            // The handlers are queued in the order the three double-clicks below open their
            // pickers: single choice for Drive Type, multiple choice for Sensors, and account
            // search for AccountName.
            Modal.On<AssetAttribute>(f =>
            {
                Assert.Equal(new[] { "Electric", "Diesel" }, Modal.Find<ListBox>(f, "lbOptions").Items.Cast<DropDownOptions>().Select(o => o.Value));
                Modal.Find<ListBox>(f, "lbOptions").SelectedIndex = 0;
                Modal.Click(f, "btnDone");
            });
            Modal.On<AssetAttributeMultiSelect>(f => { Modal.Find<CheckedListBox>(f, "clbOptions").SetItemChecked(2, true); Modal.Click(f, "btnDone"); });
            Modal.On<AccountSingleSelect>(f =>
            {
                Modal.Set(f, "txtAccountsSearchTerm", "Ridge");
                Modal.Click(f, "btnAccountSearch");
                Modal.Find<ListBox>(f, "lbAccounts").SelectedIndex = 0;
                Modal.Click(f, "btnDone");
            });
            Sheet.UserDoubleClick(7, Column("Drive Type"));
            Sheet.UserDoubleClick(3, Column("Sensors"));
            Sheet.UserDoubleClick(4, Column("AccountName"));
            Modal.AssertDone();
            Assert.Equal("Electric", Text(7, "Drive Type"));
            // The picked values are joined with "|".
            Assert.Equal("Temperature|Vibration|Pressure", Text(3, "Sensors"));
            Assert.Equal("Ridge Mining", Text(4, "AccountName"));
            // Each double-clicked row and the new row are tracked; the set is ordered first,
            // because the order of tracking is not checked.
            Assert.Equal(new[] { 3, 4, 7, 8 }, ExcelModels.ModifiedSheetsModel[Id].OrderBy(r => r));
        }

        [Fact]
        public void APasteOnTheRowBelowTheDataAddsOneRow()
        {
            LoadAssets();
            // One write covers three adjacent cells of the row below the data, as a paste does.
            Sheet.Range[Sheet.Cells[8, Column("AssetClass")], Sheet.Cells[8, Column("AssetDescription")]].Value2 = new object[,] { { "Pump", "U-9", "Booster Pump" } };
            Modal.AssertDone();
            // Row 8 gets exactly one row model, and the table's range grows from row 7 to row 8.
            Assert.Single(ExcelModels.SheetModels.Single(s => s.Name == Id).Rows, r => r.Index == 8);
            Assert.Equal("$A$2:$AK$8", Sheet.ListObjects["Assets"].Range.get_Address());
        }

        [Fact]
        public void TablesAndNumberColumnsBesideOthersAndOnOneRow()
        {
            // An unrelated table already exists at H1:I3; naming and sizing the new Assets table
            // must not depend on it.
            Sheet.ListObjects.Add(XL.XlListObjectSourceType.xlSrcRange, Sheet.Range["H1:I3"], Type.Missing, XL.XlYesNoGuess.xlYes, Type.Missing);
            ExcelManager.FormatRangeAsTable(Sheet, Sheet.Range["A2:C4"], "Assets");
            Assert.Equal("$A$2:$C$4", Sheet.ListObjects["Assets"].Range.get_Address());

            object[,] row = { { "Feed Pump", "12" } };
            // The last argument lists the columns to write as numbers, so "12" in column 2 arrives
            // as the double 12.0.
            ExcelManager.ConvertToSheet(Sheet, 6, 1, ref row, null, new System.Collections.Generic.List<int> { 2 });
            Assert.Equal(12.0, Sheet.Cells[6, 2].Value2);
        }

        [Fact]
        public void ANewAccountSearchWithoutMatchesEmptiesTheAssignableList()
        {
            SignIn("ana.admin", "Admin#46");
            string shown = null;
            Modal.On<Assets>(f =>
            {
                // The first search fills the assignable list; the second, which finds nothing,
                // must empty it and reset the page label, rather than keep the earlier matches.
                Modal.Set(f, "txtAccountsSearchTerm", "Harbor");
                Modal.Click(f, "btnAccountSearch");
                Modal.Set(f, "txtAccountsSearchTerm", "zzz");
                Modal.Click(f, "btnAccountSearch");
                shown = $"{Modal.Find<ListBox>(f, "lbAssignableAccounts").Items.Count} of {Modal.Find<Label>(f, "lblAccountPage2").Text}";
                // Closing without a search raises no message, so none is queued.
                f.Close();
            });
            Click(Ribbon.btnAddUpdateGetAssetData);
            Modal.AssertDone();
            Assert.Equal("0 of 0", shown);
        }

        [Fact]
        public void TheAccountPickerOpensOnANumberAndANewSearchWithoutMatchesEmptiesIt()
        {
            LoadAssets();
            // A number pasted with its own format stays a number.
            Sheet.Cells[4, Column("AccountName")].NumberFormat = "General";
            Sheet.Cells[4, Column("AccountName")].Value2 = 101;
            string shown = null;
            Modal.On<AccountSingleSelect>(f =>
            {
                // The picker opens with the cell's number as its search term, which the last
                // assertion checks as "101".
                shown = Modal.Find<TextBox>(f, "txtAccountsSearchTerm").Text;
                Modal.Set(f, "txtAccountsSearchTerm", "Ridge");
                Modal.Click(f, "btnAccountSearch");
                Modal.Set(f, "txtAccountsSearchTerm", "zzz");
                Modal.Click(f, "btnAccountSearch");
                shown += $" {Modal.Find<ListBox>(f, "lbAccounts").Items.Count} of {Modal.Find<Label>(f, "lblAccountPage2").Text}";
                f.Close();
            });
            Sheet.UserDoubleClick(4, Column("AccountName"));
            Modal.AssertDone();
            Assert.Equal("101 0 of 0", shown);
        }

        [Fact]
        public void SeveralErrorsGoToTheLogAndDeletedRowsShiftTrackedRows()
        {
            LoadAssets();
            // A valid edit on row 5, raising no message, tracks row 5 as modified.
            Sheet.UserEdit(5, Column("Gear Ratio"), "20");
            int errors = 0;
            // Two errors in one paste are listed in the error log dialog rather than shown one by
            // one, so Messages stays empty.
            Modal.On<ErrorLog>(f => { errors = Modal.Find<ListView>(f, "lvErrors").Items.Count; Modal.Click(f, "btnClose"); });
            // "fast" is not a number for Flow Rate, and "Wind" is the second error, in Drive Type;
            // both are logged under row 7.
            Sheet.Range[Sheet.Cells[7, Column("Flow Rate")], Sheet.Cells[7, Column("Drive Type")]].Value2 = new object[,] { { "fast", "Wind" } };
            Modal.AssertDone();
            Assert.Equal(2, errors);
            Assert.Empty(Modal.Messages);

            // Removing two rows from row 3 shifts the tracked row 5 to 3, the error row 7 to 5,
            // and the row count from 7 to 5.
            Sheet.UserDeleteRows(3, 2);
            Assert.Equal(new[] { 3 }, ExcelModels.ModifiedSheetsModel[Id]);
            Assert.Equal(new[] { 5 }, ExcelModels.SheetErrorsModel[Id].Keys);
            Assert.Equal(5, ExcelModels.SheetRowCountModel[Id]);
        }
    }
}
