/*
 * Checks AssetValidator.ValidateAssetCell one cell at a time on a sheet loaded by the admin's
 * default asset search. Change tracking is off, so only the validator acts on the written values.
 * Each case writes a value, validates that single cell and compares ValidationSuccess. Side
 * effects are checked too: the required placeholder written into the cell and SheetModels, and
 * attributes of another class erased from both.
 */
using System;
using System.Linq;
using Xunit;
using XL = Microsoft.Office.Interop.Excel;

namespace WelraLix.ExcelAddIn.Tests
{
    /// <summary>AssetValidator's rules per field type, on a loaded asset sheet: row 3 is a Pump
    /// (asset 1), row 4 a Gearbox (asset 3).</summary>
    public class ValidatorTests : AddInTest
    {
        /// <summary>
        /// xUnit supplies the shared ApiServer fixture, which is passed on to AddInTest.
        /// </summary>
        public ValidatorTests(ApiServer api) : base(api) { }

        public override void Dispose()
        {
            // Load turns tracking off, so it is turned back on before the base cleans up, and the
            // next test starts with the handler active.
            EventHandlers.TrackChanges = true;
            base.Dispose();
        }

        private XL.Worksheet Sheet => (XL.Worksheet)ActiveSheet;
        /// <summary>
        /// The cell is returned as dynamic so Value2 can be read and written without casts.
        /// </summary>
        private dynamic Cell(int row, string field) => Sheet.Cells[row, Column(Sheet, field)];

        private void Load()
        {
            SignIn("ana.admin", "Admin#46");
            // The search runs with the Assets dialog's default choices.
            Modal.On<Assets>(f => Modal.Click(f, "btnSearch"));
            Click(Ribbon.btnAddUpdateGetAssetData);
            Modal.AssertDone();
            // The test sets the cells itself, so the change handler stays out of the way.
            EventHandlers.TrackChanges = false;
        }

        /// <summary>Writes the value into the row's cell of the field and validates that cell.</summary>
        private FieldValidationMessage Check(int row, string field, string value)
        {
            var cell = Cell(row, field);
            cell.Value2 = value;
            // Only the one cell just written is validated, on the active sheet and its ID.
            return AssetValidator.ValidateAssetCell(ExcelManager.GetActiveSheet(), cell, ExcelManager.GetSheetID(), false);
        }

        /// <summary>
        /// Both sides are built as "field 'value' result" strings, so one failed assertion shows
        /// every case whose result differs.
        /// </summary>
        private void AssertValid(params (int Row, string Field, string Value, bool Valid)[] cases) =>
            Assert.Equal(cases.Select(c => $"{c.Field} '{c.Value}' {c.Valid}"),
                cases.Select(c => $"{c.Field} '{c.Value}' {Check(c.Row, c.Field, c.Value).ValidationSuccess}"));

        [Fact]
        public void AttributesFollowTheRulesOfTheirFieldType()
        {
            Load();
            // 250.3 and 500.5 parse as numbers yet fail, so fields are checked against their own
            // rules, not just parsed. Drive Type ignores case and outer spaces. Sensors takes
            // values joined by "|" with no spaces around the bar. A date passes as ISO text or as
            // Excel's serial number 45000.
            AssertValid(
                (3, "Flow Rate", "250.5", true), (3, "Flow Rate", "250.3", false), (3, "Flow Rate", "500.5", false), (3, "Flow Rate", "fast", false),
                (4, "Gear Ratio", "50", true), (4, "Gear Ratio", "51", false), (4, "Oil Capacity", "100000", true),
                (3, "Drive Type", " electric ", true), (3, "Drive Type", "Steam", false), (3, "Drive Type", "Gas", false),
                (3, "Sensors", "Temperature|pressure", true), (3, "Sensors", "Temperature | Pressure", false), (3, "Sensors", "Noise", false),
                (3, "Critical", "0", true), (3, "Critical", "yes", false),
                (3, "Owner Email", "ops@harbor.example.com", true), (3, "Owner Email", "ops@harbor.example.technology", false), (3, "Owner Email", "ops", false),
                (3, "Commissioned", "2019-06-01", true), (3, "Commissioned", "45000", true), (3, "Commissioned", "soon", false),
                (3, "Last Inspection", "2024-02-10 08:30", true), (3, "Last Inspection", "someday", false),
                (3, "Shift Start", "06:30", true), (3, "Shift Start", "dawn", false),
                (3, "Seal Type", "", true), (3, "Internal Notes", "any text", true));

            // An empty required field gets the placeholder, in the cell and in the sheet model.
            var required = Check(3, "Manufacturer", "");
            // An empty required field is a Required error whose message names the field.
            Assert.Equal(ValidationErrorType.Required, required.ValidationErrorType);
            Assert.Equal("The 'Manufacturer' value cannot be empty", required.ErrorMessage);
            Assert.Equal("**Required**", Cell(3, "Manufacturer").Value2);
            // This test has exactly one sheet model, so Single is the loaded sheet's model.
            Assert.Equal("**Required**", ExcelModels.SheetModels.Single().GetCol(3, Column(Sheet, "Manufacturer")).Value);
        }

        [Fact]
        public void StockColumnsHaveTheirOwnRules()
        {
            Load();
            AssertValid(
                (3, "Is Active", " YES ", true), (3, "Is Active", "0", true), (3, "Is Active", "maybe", false),
                (3, "Include Lube Chart", "", true), (3, "Include Lube Chart", "n", true), (3, "Is Configuration Approved", "x", false),
                (3, "IsTrendAnalysisEnabled", "false", true), (3, "IsTrendAnalysisEnabled", "x", false),
                (3, "AssetDescription", "**Required**", false), (3, "AccountName", "Anyone", true),
                (3, "ParentAssetKey", "", true), (3, "ParentAssetKey", "12", true), (3, "ParentAssetKey", "1.5", false),
                (3, "Lat", "40.5", true), (3, "Lon", "west", false),
                // Row 8, below the data, is General: a typed number is stored there as a double.
                (8, "ParentAssetKey", "12", true), (8, "Lat", "-33.9", true), (8, "Lon", "151.2", true),
                (3, "AssetID", "any", true), (3, "CreatedBy", "any", true), (3, "UnitID", "any", true),
                (3, "AssetClass", " gearbox ", true), (3, "AssetClass", "", false));

            // Is Active is required, so emptying it writes the placeholder just like other
            // required fields.
            Assert.Equal(ValidationErrorType.Required, Check(3, "Is Active", "").ValidationErrorType);
            Assert.Equal("**Required**", Cell(3, "Is Active").Value2);
            // The message lists the sheet's classes joined by commas with no spaces.
            Assert.StartsWith("The Asset Class Name must be one of the following: Gearbox,Pump.", Check(3, "AssetClass", "Valve").ErrorMessage);
        }

        [Fact]
        public void AttributesOutsideTheRowsClassAreErased()
        {
            Load();
            // Gear Ratio belongs to Gearbox and row 3 is a Pump, so the value is refused.
            var foreign = Check(3, "Gear Ratio", "5");
            Assert.Equal(ValidationErrorType.AttributeDoesNotExist, foreign.ValidationErrorType);
            // The refused value is erased from the cell, and its model column is set to an empty
            // string.
            Assert.Null(Cell(3, "Gear Ratio").Value2);
            Assert.Equal("", ExcelModels.SheetModels.Single().GetCol(3, Column(Sheet, "Gear Ratio")).Value);
            // The alternate name of the class's own field passes; on another class's row it goes.
            Assert.True(Check(3, "Service Lubricant Alternate Name", "Blend").ValidationSuccess);
            Assert.Equal(ValidationErrorType.AttributeDoesNotExist, Check(4, "Service Lubricant Alternate Name", "Blend").ValidationErrorType);

            // No class: attributes wait for one; an unknown class checks none.
            Cell(3, "AssetClass").Value2 = "";
            // An attribute written while AssetClass is empty is a Required error asking for a
            // class first.
            var noClass = Check(3, "Flow Rate", "1");
            Assert.Equal("Select an asset class before editing attributes", noClass.ErrorMessage);
            Assert.Equal(ValidationErrorType.Required, noClass.ValidationErrorType);
            Cell(3, "AssetClass").Value2 = "Turbine";
            // "Turbine" is no class on the sheet, so no attribute rule applies and even "fast"
            // passes.
            Assert.True(Check(3, "Flow Rate", "fast").ValidationSuccess);
        }
    }
}
