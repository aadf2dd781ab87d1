/*
 * Runs the ribbon's Validate, Submit Changes and Add Asset commands on asset sheets loaded through
 * the Get Assets dialog. Each test gets its own ApiServer: the constructor points ApiBaseUrl at
 * it, and Dispose turns change tracking back on and stops it. Write sets cells with change
 * tracking off, so they are not counted as edits, while edits made with UserEdit show up in
 * ExcelManager.GetModifiedRows. Dialog answers are registered with Modal in the order the dialogs
 * appear, before the ribbon click that opens them.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using Settings = WelraLix.ExcelAddIn.Properties.Settings;
using XL = Microsoft.Office.Interop.Excel;

namespace WelraLix.ExcelAddIn.Tests
{
    /// <summary>Validate, Submit and Add Asset from the ribbon. Each test posts to its own API
    /// stand-in, so the assets other tests load stay as in data.json. After Get Assets for
    /// "Harbor Refinery" and its children, row 3 is asset 10001 (Pump), 4 is 10003 (Gearbox) and
    /// 5 is 10007 (Pump).</summary>
    public class SubmitTests : AddInTest
    {
        /// <summary>
        /// The server's Outbox collects the mails sent during the test, which the submit test reads
        /// back.
        /// </summary>
        private readonly ApiServer own = new ApiServer();

        public SubmitTests(ApiServer api) : base(api)
        {
            // ApiBaseUrl is set through the Settings indexer for the whole process, so every call
            // the add-in makes during this test goes to this server's port.
            Settings.Default["ApiBaseUrl"] = $"http://127.0.0.1:{own.Port}/api/";
        }

        /// <summary>
        /// Tracking is switched back on first, since a Write that threw would have left it off. The
        /// own server is stopped only after the base has shut the add-in down.
        /// </summary>
        public override void Dispose()
        {
            EventHandlers.TrackChanges = true;
            base.Dispose();
            own.Dispose();
        }

        private XL.Worksheet Sheet => (XL.Worksheet)ActiveSheet;

        /// <summary>
        /// Columns are found by their header text, so tests do not depend on column order.
        /// </summary>
        private int Column(string field) => Column(Sheet, field);

        /// <summary>
        /// An empty cell gives null, which the later Assert.Null checks rely on.
        /// </summary>
        private string Cell(int row, string field) => Convert.ToString(Sheet.Cells[row, Column(field)].Value2);

        /// <summary>Writes cells without the change handler, as if they had been loaded so.</summary>
        private void Write(int row, string field, string text)
        {
            // With tracking off the change handler neither marks the row modified nor validates
            // it. It is turned back on straight after the write.
            EventHandlers.TrackChanges = false;
            Sheet.Cells[row, Column(field)].Value2 = text;
            EventHandlers.TrackChanges = true;
        }

        /// <summary>Get Assets for Harbor Refinery with children; on a non-empty sheet the
        /// Yes/No answer picks a new sheet or the cleaned current one.</summary>
        private void GetAssets(DialogResult? newSheet = null)
        {
            // The new-sheet question comes only when the current sheet has data, so an answer is
            // registered only when the caller passes one.
            if (newSheet != null) Modal.Message(newSheet.Value);
            Modal.On<Assets>(f =>
            {
                // Children are included and sample points left out, so the three rows described
                // above are what gets loaded.
                Modal.Find<CheckBox>(f, "cbIncludeChild").Checked = true;
                Modal.AssignAccount(f, "Harbor Refinery");
                Modal.Find<CheckBox>(f, "cbSamplePoint").Checked = false;
                Modal.Click(f, "btnSearch");
            });
            Click(Ribbon.btnAddUpdateGetAssetData);
            Modal.AssertDone();
        }

        [Fact]
        public void ValidateMarksErrorsOfTheWholeSheetOrTheCurrentChanges()
        {
            SignIn("ana.admin", "Admin#46");
            // Any value in A1 makes the sheet non-empty, so Get Assets asks the question, and Yes
            // gives the new "Get Assets_" sheet.
            ActiveSheet.Cells[1, 1].Value2 = "x";
            GetAssets(DialogResult.Yes);
            Assert.StartsWith("Get Assets_", Sheet.Name);

            Modal.Reset();
            // Nothing has been edited yet, so "current changes" finds no assets and says so.
            Modal.On<ConfirmDialog>(f => Modal.Click(f, "btnCurrentChanges"));
            Modal.Message();
            Click(Ribbon.btnValidate);
            Modal.AssertDone();
            Assert.Equal(new[] { "No Assets: No assets found to Validate" }, Modal.Messages);

            // These writes bypass tracking, so they are not current changes; only whole-sheet
            // validation finds them.
            Write(3, "Flow Rate", "abc");
            Write(5, "Manufacturer", "");
            string[] errors = null;
            Modal.Reset();
            Modal.On<ConfirmDialog>(f => Modal.Click(f, "btnWholeSheet"));
            Modal.On<ErrorLog>(f => { errors = Lines(f); f.Close(); });
            Click(Ribbon.btnValidate);
            Modal.AssertDone();
            // Each error line reads "row field", as built by Lines.
            Assert.Equal(new[] { "3 Flow Rate", "5 Manufacturer" }, errors);
            // Only rows 3 and 5 have a non-empty error list.
            Assert.Equal(new[] { 3, 5 }, ExcelManager.GetErrors("Sheet1", true).Where(e => e.Value.Any()).Select(e => e.Key));
            // Excel stores colours as BGR integers, so 255 is pure red.
            Assert.Equal(255, (int)Sheet.Cells[3, Column("Flow Rate")].Font.Color);
            Assert.Equal("**Required**", Cell(5, "Manufacturer"));

            // The placeholder is no value: validating the error rows again keeps both errors.
            Modal.Reset();
            Modal.On<ConfirmDialog>(f => Modal.Click(f, "btnCurrentChanges"));
            Modal.On<ErrorLog>(f => { errors = Lines(f); f.Close(); });
            Click(Ribbon.btnValidate);
            Modal.AssertDone();
            Assert.Equal(new[] { "3 Flow Rate", "5 Manufacturer" }, errors);

            // The error rows are still what "current changes" covers, so the fixed values are
            // checked again, and the message counts those 2 assets.
            Write(3, "Flow Rate", "100");
            Write(5, "Manufacturer", "Acme");
            Modal.Reset();
            Modal.On<ConfirmDialog>(f => Modal.Click(f, "btnCurrentChanges"));
            Modal.Message();
            Click(Ribbon.btnValidate);
            Modal.AssertDone();
            Assert.Equal(new[] { "Validation: No errors found in 2 asset(s)." }, Modal.Messages);
            Assert.DoesNotContain(ExcelManager.GetErrors("Sheet1", true), e => e.Value.Any());
        }

        /// <summary>
        /// Each line joins the item text, which is the row, with its first sub-item, which is the
        /// field.
        /// </summary>
        private static string[] Lines(Form log) =>
            Modal.Find<ListView>(log, "lvErrors").Items.Cast<ListViewItem>().Select(i => i.Text + " " + i.SubItems[1].Text).ToArray();

        [Fact]
        public void SubmitPostsChangedAssetsKeepsTheRefusedOneAndMailsTheLog()
        {
            SignIn("ana.admin", "Admin#46");
            GetAssets();
            // Row 3's first 40 cells are copied so they can be compared after the reload.
            var before = Enumerable.Range(1, 40).Select(c => Convert.ToString(Sheet.Cells[3, c].Value2)).ToArray();
            Modal.Reset();
            Assert.True(Sheet.UserEdit(3, Column("AssetDescription"), "Feed Pump A2"));
            Assert.True(Sheet.UserEdit(4, Column("AssetDescription"), "Mixer Gearbox 2"));
            // 999 is a parent the server does not know, so asset 10007 is refused.
            Assert.True(Sheet.UserEdit(5, Column("ParentAssetKey"), "999"));

            string[] log = null;
            // Answers in order: Yes to the confirmation, the log dialog's handler (email, then
            // close), and the message box that follows the email.
            Modal.Message(DialogResult.Yes);
            Modal.On<PostAssetResponseLog>(f =>
            {
                log = Modal.Find<ListView>(f, "lvLog").Items.Cast<ListViewItem>().Select(i => i.Text + ": " + i.SubItems[1].Text).ToArray();
                Modal.Click(f, "btnEmail");
                Modal.Click(f, "btnClose");
            });
            Modal.Message();
            Click(Ribbon.btnSubmitChanges);
            Modal.AssertDone();
            // The confirmation counts the three edited rows.
            Assert.Equal(new[] { "Confirm Changes!: Are you sure you want to submit changes to 3 asset(s)?", "E-mail: The log was sent by e-mail." }, Modal.Messages);
            Assert.Equal(new[] { "10001: Success", "10003: Success", "10007: Parent asset 999 was not found." }, log);
            // Only the refused row stays modified, so it can be submitted again; the accepted rows
            // are cleared.
            Assert.Equal(new[] { 5 }, ExcelManager.GetModifiedRows("Sheet1", true));
            // Single proves exactly one mail was sent, and its body lists each result as "asset :
            // message" lines.
            string mail = File.ReadAllText(Directory.GetFiles(own.Outbox).Single());
            Assert.Contains("To: ana.admin\r\n", mail);
            Assert.Contains("10001 : Success\r\n10003 : Success\r\n10007 : Parent asset 999 was not found.\r\n", mail);

            Modal.Reset();
            // No reloads into the current sheet: row 4 shows the saved description and row 5 keeps
            // its old empty parent.
            GetAssets(DialogResult.No);
            Assert.Equal("Mixer Gearbox 2", Cell(4, "AssetDescription"));
            Assert.Null(Cell(5, "ParentAssetKey"));
            // Row 3 must match the snapshot except for the new description and LastModifiedDate,
            // whose reloaded value is copied in because the save may change it.
            before[Column("AssetDescription") - 1] = "Feed Pump A2";
            before[Column("LastModifiedDate") - 1] = Cell(3, "LastModifiedDate");
            Assert.Equal(before, Enumerable.Range(1, 40).Select(c => Convert.ToString(Sheet.Cells[3, c].Value2)).ToArray());
        }

        [Fact]
        public void SubmitDoesNothingWithoutChangesAndNothingWhileErrorsShow()
        {
            SignIn("ana.admin", "Admin#46");
            GetAssets();
            Modal.Reset();
            // With no changes, Submit shows no message at all.
            Click(Ribbon.btnSubmitChanges);
            Modal.AssertDone();
            Assert.Empty(Modal.Messages);

            // One message is registered for the invalid edit on row 3 and one for the Submit
            // click.
            Modal.Message();
            Assert.True(Sheet.UserEdit(3, Column("Flow Rate"), "abc"));
            Assert.True(Sheet.UserEdit(4, Column("AssetDescription"), "Mixer Gearbox 2"));
            Modal.Message();
            Click(Ribbon.btnSubmitChanges);
            Modal.AssertDone();
            Assert.Equal("Alert: Please fix all hightlighted errors below", Modal.Messages.Last());
            // Submit is refused while errors show, and only the valid edit on row 4 is listed as
            // modified.
            Assert.Equal(new[] { 4 }, ExcelManager.GetModifiedRows("Sheet1", true));
        }

        [Fact]
        public void AddAssetCreatesTheTypedAssetThatGetAssetsThenFinds()
        {
            SignIn("ana.admin", "Admin#46");
            // The non-empty sheet makes Add Asset ask, and Yes opens the new "Add Asset_" sheet.
            ActiveSheet.Cells[1, 1].Value2 = "x";
            Modal.Message(DialogResult.Yes);
            Modal.On<CreateAsset>(f =>
            {
                Modal.AssignAccount(f, "Harbor Refinery");
                // The classes are fetched for the chosen account before one of them can be
                // checked.
                Modal.Click(f, "btnGetAssetClasses");
                var classes = Modal.Find<CheckedListBox>(f, "clbAssetClasses");
                classes.SetItemChecked(classes.FindStringExact("Pump"), true);
                Modal.Click(f, "btnCreate");
            });
            Click(Ribbon.btnAddAsset);
            Modal.AssertDone();
            Assert.StartsWith("Add Asset_", Sheet.Name);
            // The new row starts with no class.
            Assert.Null(Cell(3, "AssetClass"));

            // Each entry is "field=value", split into the header to look up and the text to enter.
            foreach (var edit in new[] { "AccountName=Harbor Refinery", "AssetClass=Pump", "AssetDescription=New Pump", "Manufacturer=Acme", "Is Active=Y" })
                Assert.True(Sheet.UserEdit(3, Column(edit.Split('=')[0]), edit.Split('=')[1]));
            Modal.Reset();
            Modal.Message(DialogResult.Yes);
            Modal.On<PostAssetResponseLog>(f => Modal.Click(f, "btnClose"));
            Click(Ribbon.btnSubmitChanges);
            Modal.AssertDone();
            // After a successful post no row is left modified.
            Assert.Empty(ExcelManager.GetModifiedRows("Sheet1", true));

            Modal.Reset();
            GetAssets(DialogResult.Yes);
            // The created asset must be exactly one of rows 3 to 7 of the reloaded sheet.
            int row = Enumerable.Range(3, 5).Single(r => Cell(r, "AssetDescription") == "New Pump");
            Assert.Equal(new[] { "Harbor Refinery", "Pump", "Acme", "Y" }, new[] { "AccountName", "AssetClass", "Manufacturer", "Is Active" }.Select(f => Cell(row, f)));
        }
    }
}
