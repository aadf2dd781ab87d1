/*
 * Handles change and double-click events on the active asset worksheet. On a change, it ignores
 * rows more than one past the tracked data and undoes edits to the two header rows. When the used
 * range shrinks, it treats the change as a row delete. Otherwise it walks each changed row and
 * cell: it builds a row model for a new row, compares the cell with its Col model, reverts locked
 * or automated fields, validates, styles, and writes the value back into the model. State is
 * shared through the static TrackChanges flag, ExcelModels.SheetModels,
 * AddInManager.RowSubmissions and the row counts kept by ExcelManager. Every cell write made here
 * is wrapped in RemoveEventOnActiveSheetChange/AddEventOnActiveSheetChange so the handler does not
 * re-enter itself. Double-click opens picker forms for asset class, account, and list-type fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Excel = Microsoft.Office.Interop.Excel;
using System.Windows.Forms;
using WelraLix.ExcelAddIn.Models;
using WelraLix.ExcelAddIn.Properties;
using System.Web;
using System.Drawing;

namespace WelraLix.ExcelAddIn
{
    #region Event handlers

    /// <summary>
    /// Holds only static members; the one piece of class-level state is the TrackChanges flag.
    /// </summary>
    public class EventHandlers
    {
        /// <summary>
        /// Defaults to true; while false, CurrentActiveSheet_Change returns before touching any
        /// model or cell.
        /// </summary>
        static public bool TrackChanges { get; set; } = true;
        /// <summary>
        /// Target can span many rows and cells at once (paste, fill, row delete), so every step
        /// below loops over Target.Rows rather than assuming one cell.
        /// </summary>
        public static void CurrentActiveSheet_Change(Excel.Range Target)
        {
            // Both an untracked state and an empty sheet end the handler before the submission
            // list is touched.
            if (!TrackChanges || ExcelManager.IsCurrentSheetEmpty())
                return;
            
            string sheetID = ExcelManager.GetSheetIDFromWorkSheet(Target.Worksheet);
            
            // Remove target row from submission list
            foreach (Excel.Range targetRow in Target.Rows)
            {
                // This runs before the range checks below, so even an edit on a header row or far
                // below the data drops that row's entry from RowSubmissions.
                AddInManager.RowSubmissions.Remove(targetRow.Row);
            }

            var activeSheet = ExcelManager.GetWorkSheetByName(Target.Worksheet.Name);
            // totalRows and totalColumns come from Excel's used range, while rowCount and colCount
            // are the counts stored for the sheet; comparing the two is how a delete is detected
            // further down.
            int totalRows = activeSheet.UsedRange.Rows.Count;
            int totalColumns = activeSheet.UsedRange.Columns.Count;
            
            int rowCount = ExcelManager.GetRowsCountForCurrentSheet(sheetID, false);
            int colCount = ExcelManager.GetColumnsCountForCurrentSheet(sheetID, false);

            // Only the row directly under the data can start a new row. For example, with rowCount
            // 10 an edit in row 11 continues and an edit in row 12 returns.
            if ((Target.Row > rowCount + 1))
            {
                return;
            }

            // An edit in either header row is undone by rewriting the whole header block, columns
            // 1 to totalColumns, through RevertHeaderRowChanges.
            if ((Target.Row == Constants.AssetHeaderRows.AssetClass || Target.Row == Constants.AssetHeaderRows.AssetFields))
            {
                // Revert Changes
                var headerValues = activeSheet.Range[activeSheet.Cells[Constants.AssetHeaderRows.AssetClass, 1], activeSheet.Cells[Constants.AssetHeaderRows.AssetFields, totalColumns]];
                ExcelManager.RevertHeaderRowChanges(sheetID, headerValues);
            }
            else if (totalRows < rowCount)
            {
                // This branch is reached when the used range has fewer rows than the stored count,
                // which the handler reads as a row delete.
                List<int> deletedRows = new List<int>();

                foreach (Excel.Range deletedRow in Target.Rows)
                {
                    // The stored count drops by one per row in Target. For example, rowCount 10
                    // with rows 4 and 5 deleted leaves 8 and deletedRows [4, 5].
                    rowCount--;
                    ExcelManager.UpdateNumberOfRowsForSheet(rowCount, sheetID, false);
                    deletedRows.Add(deletedRow.Row);
                }
                // The deleted row numbers let modified-row tracking and then row errors be
                // re-indexed to the shifted positions.
                ExcelManager.ResetModifyRowsAfterDeleteRow(deletedRows, sheetID, false);

                // Reset row errors relative to new row index of the errors.
                ExcelManager.ResetRowErrorsOrder(deletedRows, sheetID, false, true);
            }
            else
            {
                // isNewRow ends up describing only the last row processed, while
                // lockedCellReverted becomes true if any cell in any row was reverted; both are
                // read after the loop.
                bool isNewRow = false;
                // Failures from all changed rows are gathered here so that a single message box or
                // a single ErrorLog dialog is shown at the end.
                List<RowValidationMessage> rowValidationMessages = new List<RowValidationMessage>();

                bool lockedCellReverted = false;
                
                foreach (Excel.Range changedRow in Target.Rows)
                {
                    // Holds (row, column) pairs that the class check marks as not belonging to the
                    // row's asset class; the list is rebuilt per row and passed to
                    // ColorInvalidCells.
                    List<Tuple<int, int>> invalidCells = new List<Tuple<int, int>>();

                    if (changedRow.Row != Constants.AssetHeaderRows.AssetClass || changedRow.Row != Constants.AssetHeaderRows.AssetFields)
                    {
                        // When the row has more cells than colCount (for example a whole-row
                        // paste), only colCount cells are walked, starting at the row's first
                        // changed cell.
                        Excel.Range activeCell = changedRow.Cells.Count <= colCount ? changedRow : activeSheet.Range[changedRow.Cells[1, 1], changedRow.Cells[1, colCount]];

                        // Counts the cells handled in this row; the value 0 marks the first cell,
                        // where one-time new-row setup runs.
                        int colIdx = 0;

                        // This is the model for the active sheet. Its rows and Cols hold the
                        // values each cell is compared against and written back to.
                        Sheet sheetModel = ExcelModels.SheetModels.FirstOrDefault(c => c.Name == ExcelManager.GetSheetID());

                        // Signifying this is a new row
                        isNewRow = changedRow.Row > rowCount;
                        // rowCount grows when a new row is accepted, so a later row in the same
                        // paste, one further down, can also count as new.
                        if (isNewRow)
                        {
                            var target = activeSheet.Range[activeSheet.Cells[changedRow.Row, 1], activeSheet.Cells[changedRow.Row, colCount]];
                            // Setting the text format "@" makes Excel keep typed values literally,
                            // such as leading zeros, for every data column of the new row.
                            target.NumberFormat = "@";

                            // Borders are cleared and then set to continuous black lines; any
                            // exception from the border calls is swallowed so row setup continues.
                            try
                            {
                                target.Borders.LineStyle = Excel.XlLineStyle.xlLineStyleNone;
                                target.Borders.LineStyle = Excel.XlLineStyle.xlContinuous;
                                target.Borders.Color = ColorTranslator.ToOle(Color.Black);
                            }
                            catch (Exception)
                            {
                            }
                        }

                        foreach (Excel.Range changedCell in activeCell.Cells)
                        {
                            // BillingAccountId must parse as an int. The returned position is
                            // joined with the row number to form an A1 address, so position "C"
                            // and row 12 give "C12".
                            string assetClassPosition = AddInManager.GetAssetClassPositionInSheet(int.Parse(Settings.Default.BillingAccountId));
                            Excel.Range assetClassCell = activeSheet.get_Range(assetClassPosition + changedRow.Row.ToString(), Type.Missing);
                            var AssetClassName = Convert.ToString(assetClassCell.Value2);

                            // A new row is set up once, on its first cell, so a paste of several
                            // cells adds one row model and extends the table once.
                            if (isNewRow && colIdx == 0)
                            {
                                // A new row with no asset class gets one before its model is
                                // built. With a single class it is filled in directly; otherwise a
                                // selection dialog is shown. Events are detached so the write to
                                // the class cell does not re-enter the handler.
                                if (string.IsNullOrEmpty(AssetClassName))
                                {
                                    ExcelManager.RemoveEventOnActiveSheetChange();
                                    var sheetAssetClasses = ExcelManager.GetAssetClassMetaForCurrentSheet(sheetID, false);
                                    if (!(sheetAssetClasses.Count > 1))
                                    {
                                        AssetClassName = sheetAssetClasses[0].Name;
                                        assetClassCell.Value2 = sheetAssetClasses[0].Name;
                                    }
                                    else
                                    {
                                        List<DropDownOptions> dropDownValues = sheetAssetClasses.Select(c => new DropDownOptions() { Value = c.Name, ID = c.ClassId }).ToList();
                                        AssetAttribute assetClassForm = new AssetAttribute(assetClassCell, dropDownValues, "Please select an Asset Class", 0);
                                        assetClassForm.ShowDialog();
                                        // The class is read back from the cell after the dialog
                                        // closes, so it is whatever the form left in the cell.
                                        AssetClassName = Convert.ToString(assetClassCell.Value2);
                                        ExcelManager.AddCellFontStyling(assetClassCell, 12, Color.Black, true);
                                    }
                                    ExcelManager.AddEventOnActiveSheetChange();
                                }

                                // The empty row model gives GetCol below a Col for this row to
                                // update; it is added once, on the first cell.
                                AddEmptyRowToSheetModel(sheetModel, changedRow.Row, sheetID);
                                ExcelManager.RemoveEventOnActiveSheetChange();
                                var currentSheet = Globals.ThisAddIn.Application.ActiveSheet;
                                // The table is re-applied from the field header row down to the
                                // new row. Cells are unlocked for the formatting and then locked
                                // again from row 2 to totalRows, all with events detached.
                                var tableRange = currentSheet.Range[currentSheet.Cells[Constants.AssetHeaderRows.AssetFields, 1], currentSheet.Cells[changedRow.Row, totalColumns]];
                                Assets.UnlockCells(currentSheet);
                                ExcelManager.FormatRangeAsTable(currentSheet, tableRange, "Assets");
                                Assets.LockCells(currentSheet, 2, totalRows, 1, totalColumns);
                                ExcelManager.AddEventOnActiveSheetChange();
                            }

                            //Saves the value to the sheet model
                            int cellIndex = ExcelManager.GetCellIndex(changedCell.get_Address(Type.Missing, Type.Missing, Excel.XlReferenceStyle.xlA1, Type.Missing, Type.Missing));
                            // GetCellIndex turns the cell's A1 address into a column index, which
                            // picks the model Col at this row and column.
                            Col editedCellModel = sheetModel.GetCol(changedRow.Row, cellIndex);
                            colIdx++;

                            string classCategory = AssetClassName.ToString();
                            // A missing model column counts as an empty previous value.
                            string previousValue = editedCellModel?.Value ?? string.Empty;
                            string fieldName = AssetValidator.GetFieldName(changedCell, activeSheet);

                            // Fields that are not locked have their cell's Locked flag cleared;
                            // this flag only takes effect while the sheet is protected.
                            bool isLockedCell = AssetValidator.IsLockedCell(fieldName);

                            if (!isLockedCell)
                            {
                                changedCell.Locked = false;
                            }

                            // A cell is processed when it differs from the model value and the two
                            // are not both empty, or when the row is new. For example, model "A"
                            // with cell "B" is processed, while model "" with an empty cell is
                            // skipped.
                            if ((previousValue != Convert.ToString(changedCell.Value2) && !IsEmptyNull(changedCell.Value2, previousValue)) || isNewRow)
                            {
                                // AssetClass and AccountName values are trimmed in place with
                                // events detached, so the rewrite does not trigger another change.
                                if ((fieldName == "AssetClass" || fieldName == "AccountName") && !string.IsNullOrEmpty(Convert.ToString(changedCell.Value2)))
                                {
                                    ExcelManager.RemoveEventOnActiveSheetChange();
                                    string enteredFieldValue = Convert.ToString(changedCell.Value2);
                                    changedCell.Value2 = enteredFieldValue.Trim();
                                    ExcelManager.AddEventOnActiveSheetChange();

                                    if (string.IsNullOrEmpty(classCategory))
                                    {
                                        // When no class was known, the trimmed value just entered
                                        // becomes the class used by the check below.
                                        classCategory = changedCell.Value2;
                                    }

                                    // A real change of the row's class clears that row's errors
                                    // (under the "Sheet1" ID) and resets the row's font colour to
                                    // black, because field validity depends on the class.
                                    if (!previousValue.Equals(enteredFieldValue.Trim()) && fieldName == "AssetClass")
                                    {
                                        // Reset the row errors
                                        ExcelManager.ClearRowErrors(new List<int> { changedRow.Row }, "Sheet1", true);

                                        // Clear all styling errors for the entire row
                                        var activeCells = activeSheet.Range[activeSheet.Cells[changedRow.Row, 1], activeSheet.Cells[changedRow.Row, colCount]];
                                        ExcelManager.AddCellColorStyling(activeCells, Color.Black);
                                    }
                                }

                                bool isAssetIdAutomated = false;
                                // For AssetID, a trimmed, case-insensitive name match finds the
                                // row's class and reads IsAssetTagAutomated; when no class
                                // matches, the flag stays false.
                                if (fieldName == "AssetID")
                                {
                                    var assetClassDetails = ExcelManager.GetAssetClassMetaForCurrentSheet(sheetID, false);
                                    isAssetIdAutomated = assetClassDetails.FirstOrDefault(c => c.Name.Trim().ToLower() == AssetClassName?.Trim()?.ToLower())?.IsAssetTagAutomated ?? false;
                                }

                                // The model row at the AssetClass header index supplies the
                                // per-column class lists read below.
                                var rootRow = sheetModel.GetRow(Constants.AssetHeaderRows.AssetClass);

                                if (string.IsNullOrEmpty(classCategory))
                                {
                                    // When the class is still empty, it falls back to the value of
                                    // model column 5 in this row.
                                    classCategory = sheetModel.GetCol(changedRow.Row, 5).Value;
                                }

                                #region Propose Attributes

                                // Row 1 of the model lists, for each column, the comma-separated
                                // asset classes that own that field. A column whose list does not
                                // contain the row's class is marked invalid. For example, "Laptop,
                                // Phone" with class "Desk" is marked. Columns with an empty list
                                // are skipped, and the loop runs up to column colCount.
                                if (!string.IsNullOrEmpty(classCategory))
                                {
                                    for (int j = 1; j <= colCount; j++)
                                    {
                                        string subSection = rootRow.GetCol(j).Value?.ToString() ?? "";

                                        if (!string.IsNullOrEmpty(subSection))
                                        {
                                            string[] ArrayValues = subSection.Split(',');

                                            for (int k = 0; k < ArrayValues.Length; k++)
                                            {
                                                ArrayValues[k] = ArrayValues[k].Trim();
                                            }

                                            // The match is exact and case-sensitive after each
                                            // entry is trimmed, so "laptop" does not match the
                                            // class "Laptop".
                                            if (!ArrayValues.Contains(classCategory))
                                            {
                                                invalidCells.Add(new Tuple<int, int>(changedRow.Row, j));
                                            }
                                        }
                                    }
                                }

                                #endregion

                                // Validate cell if it is a locked cell.
                                if ((isLockedCell && fieldName != "AssetID") || (isAssetIdAutomated && fieldName == "AssetID"))
                                {
                                    // Revert to the previous value for the locked cell.
                                    ExcelManager.RemoveEventOnActiveSheetChange();
                                    // A row beyond rowCount is cleared. An existing row gets back
                                    // its model InitialValue, not PreviousValue, and the flag set
                                    // here triggers the locked-cell message after the loop.
                                    changedCell.Value2 = (changedRow.Row > rowCount) ? string.Empty : editedCellModel.InitialValue.ToString();
                                    ExcelManager.AddEventOnActiveSheetChange();
                                    lockedCellReverted = true;
                                }
                                else
                                {
                                    // This class list is used after validation to resolve the
                                    // field ID and list item for the model.
                                    var assetClasses = ExcelManager.GetAssetClassMetaForCurrentSheet(sheetID, false);

                                    // Validate the editing cell
                                    FieldValidationMessage validationResult = AssetValidator.ValidateAssetCell(activeSheet, changedCell, sheetID, false);
                                    // Success needs both the success flag and the Success type. A
                                    // new row then raises the stored count, the row is styled as
                                    // valid, invalid cells are coloured, and the model column is
                                    // marked Success.
                                    if (validationResult.ValidationSuccess && validationResult.ValidationErrorType == ValidationErrorType.Success)
                                    {
                                        if (changedRow.Row > rowCount)
                                        {
                                            rowCount++;
                                            ExcelManager.UpdateNumberOfRowsForSheet(rowCount, sheetID, false);
                                        }

                                        RowValidationSuccess(activeSheet, changedCell, sheetID, fieldName, true);

                                        ExcelManager.ColorInvalidCells(Globals.ThisAddIn.Application.ActiveSheet, invalidCells);
                                        editedCellModel.Value = Convert.ToString(changedCell.Value2);
                                        editedCellModel.ColumnState = State.Success;
                                    }

                                    // Only Invalid and Required failures are collected and mark
                                    // the row as failed. AttributeDoesNotExist shows an immediate
                                    // message instead, and any other failure type gets no handling
                                    // here.
                                    if (!validationResult.ValidationSuccess)
                                    {
                                        if (validationResult.ValidationErrorType == ValidationErrorType.Invalid ||
                                            validationResult.ValidationErrorType == ValidationErrorType.Required)
                                        {
                                            rowValidationMessages.Add(new RowValidationMessage()
                                            {
                                                RowNumber = changedCell.Row,
                                                ErrorMessage = validationResult.ErrorMessage,
                                                ColumnName = fieldName
                                            });

                                            RowValidationFail(activeSheet, changedCell, sheetID, fieldName, true);

                                            editedCellModel.ColumnState = State.Error;
                                            // For an AssetClass failure, the colouring of columns
                                            // outside the class is skipped.
                                            if (fieldName != "AssetClass")
                                            {
                                                ExcelManager.ColorInvalidCells(Globals.ThisAddIn.Application.ActiveSheet, invalidCells);
                                            }

                                            // A new row also raises the stored count when it fails
                                            // validation, so the row and its errors stay within
                                            // the tracked range.
                                            if (changedRow.Row > rowCount)
                                            {
                                                rowCount++;
                                                ExcelManager.UpdateNumberOfRowsForSheet(rowCount, sheetID, false);
                                            }
                                        }

                                        if (validationResult.ValidationErrorType == ValidationErrorType.AttributeDoesNotExist)
                                        {
                                            MessageBox.Show("This attribute does not belong to the selected asset class.", "Error", MessageBoxButtons.OK);
                                        }
                                    }

                                    // Add Current sheet modifications to editable
                                    if (isNewRow)
                                    {
                                        // For a new row the entered value becomes InitialValue,
                                        // which is what a later locked-cell revert restores.
                                        editedCellModel.DataType = ColDataType.String;
                                        editedCellModel.InitialValue = Convert.ToString(changedCell.Value2);
                                        editedCellModel.PreviousValue = Convert.ToString(changedCell.Value2);
                                    }

                                    // The model takes the cell's value whatever the validation
                                    // result, so an invalid entry is still stored along with its
                                    // Error state.
                                    editedCellModel.Value = Convert.ToString(changedCell.Value2);
                                    editedCellModel.PreviousValue = Convert.ToString(changedCell.Value2);
                                    editedCellModel.Type = ColType.Field;
                                    // This return ends the whole handler, skipping the remaining
                                    // cells, ValidateRow, and the messages after the loop.
                                    if (string.IsNullOrEmpty(AssetClassName))
                                    {
                                        MessageBox.Show("Please select an Asset Class");
                                        return;
                                    }

                                    // Set the AssetClassId & FieldId
                                    var assetClass = assetClasses.FirstOrDefault(c => c.Name.ToLower() == AssetClassName.ToLower());
                                    // The class is matched by name ignoring case and the field by
                                    // exact title. SelectedListItemID is set to the matching
                                    // option's ID, or -1 when the value is not one of the options.
                                    if (assetClass != null)
                                    {
                                        var field = assetClass.Attributes.FirstOrDefault(c => c.FieldTitle == fieldName);
                                        if (field != null)
                                        {
                                            editedCellModel.FieldID = field.FieldID;
                                            editedCellModel.SelectedListItemID = field.ListOptions.FirstOrDefault(c => c.Value == editedCellModel.Value)?.ListItemID ?? -1;
                                            editedCellModel.UCDataType = field.FieldType;
                                        }
                                    }
                                    else
                                    {
                                        if (string.IsNullOrEmpty(AssetClassName))
                                        {
                                            MessageBox.Show("Please select an Asset Class");
                                            return;
                                        }
                                    }

                                    ExcelManager.ColorInvalidCells(Globals.ThisAddIn.Application.ActiveSheet, invalidCells);
                                }
                            }
                        }
                    }

                    // After its cells are handled, each changed row is validated as a whole, then
                    // all columns are auto-fitted.
                    AssetValidator.ValidateRow(ExcelManager.GetActiveSheet(), changedRow.Row, sheetID, false);

                    // Resize Column Width.
                    Globals.ThisAddIn.Application.ActiveSheet.Columns.AutoFit();
                }

                // The locked-cell notice lists every locked cell from AddInManager. It is shown
                // only if some cell was reverted and the last processed row was not new.
                if (lockedCellReverted && !isNewRow)
                {
                    MessageBox.Show($"Locked cells cannot be edited.The following cells are locked: {ExcelAssetExtension.Join(AddInManager.GetLockedCells(), ",")}.");
                }

                if (rowValidationMessages.Any())
                {
                    // One failure is shown in a plain message box; several are mapped to ErrorLog
                    // entries giving row, field and message, and shown in a dialog.
                    if (rowValidationMessages.Count == 1)
                    {
                        MessageBox.Show(rowValidationMessages[0].ErrorMessage, "Error", MessageBoxButtons.OK);
                    }
                    else
                    {
                        List<Models.ErrorLog> errorLogs = rowValidationMessages.Select(
                            lg => new Models.ErrorLog
                            {
                                ErrorMessage = lg.ErrorMessage,
                                ExcelRow = lg.RowNumber,
                                FieldName = lg.ColumnName
                            }).ToList();
                        ErrorLog log = new  ErrorLog(errorLogs);
                        log.ShowDialog();
                    }
                }
            }
        }

        /// <summary>
        /// Convert.ToString of null gives an empty string, so this is true only when both the cell
        /// and the previous value are null or empty, meaning an empty cell cleared again is not a
        /// change.
        /// </summary>
        private static bool IsEmptyNull(dynamic cellValue, string cellPreviousValue)
        {
            return String.IsNullOrEmpty(Convert.ToString(cellValue)) && String.IsNullOrEmpty(cellPreviousValue);
        }

        /// <summary>
        /// Attribute Dropdown popup form.
        /// </summary>
        public static void CurrentActiveSheet_BeforeDoubleClick(Excel.Range Target, ref bool Cancel)
        {
            // Counts are read for the fixed ID "Sheet1". Only a single-cell target in a data row,
            // or in the row just below the data, opens a picker.
            var rowCount = ExcelManager.GetRowsCountForCurrentSheet("Sheet1", true);
            var colCount = ExcelManager.GetColumnsCountForCurrentSheet("Sheet1", true);
            if (Target.Cells.Count <= 1)
            {
                if ((Target.Row == Constants.AssetHeaderRows.AssetClass || Target.Row == Constants.AssetHeaderRows.AssetFields) || Target.Row > rowCount + 1)
                {
                    return;
                }

                var sheet = ExcelManager.GetActiveSheet();
                string attributeValue = AssetValidator.GetFieldName(Target, sheet);
                // Leaving Cancel false keeps Excel's default double-click action (entering cell
                // edit) after the picker closes.
                if (attributeValue?.Trim() == "AssetClass")
                {
                    var assetClasses = ExcelManager.GetAssetClassMetaForCurrentSheet("Sheet1", true);
                    List<DropDownOptions> dropDownValues = assetClasses.Select(c => new DropDownOptions() { Value = c.Name, ID = c.ClassId }).ToList();
                    AssetAttribute assetAttr = new AssetAttribute(Target, dropDownValues, "Asset Class");
                    assetAttr.ShowDialog();
                    Cancel = false;

                }
                else if (attributeValue == "AccountName")
                {
                    // The account picker opens only when the sheet has at least one selected
                    // account.
                    var userSelectedAccount = ExcelManager.GetSelectedAccountForCurrentSheet("Sheet1", true);
                    if (userSelectedAccount.Any())
                    {
                        AccountSingleSelect accountSelect = new AccountSingleSelect(Target);
                        accountSelect.ShowDialog();
                        Cancel = false;
                    }

                }
                else
                {
                    string classCategory = string.Empty;
                    string attribute = string.Empty;
                    // GetAssetField returns the fields for the cell's class and fills
                    // classCategory and attribute by reference; only the returned list is used
                    // here.
                    var AssetFields = AssetValidator.GetAssetField(Target, sheet, ref classCategory, ref attribute);

                    if (AssetFields != null && AssetFields.Any())
                    {
                        // The picker depends on the field's FieldType. Fields that are neither
                        // "Multiple Select" nor "Multiple Choice" open nothing.
                        var selectedField = AssetFields.FirstOrDefault(a => a.FieldTitle == attributeValue);

                        if (selectedField != null)
                        {
                            //Checks if the field is a multiple select and opens the custom multiple select form window.
                            if (selectedField.FieldType == "Multiple Select")
                            {
                                AssetAttributeMultiSelect multiSelectionForm = new AssetAttributeMultiSelect(Target, selectedField);
                                multiSelectionForm.ShowDialog();
                                Cancel = false;
                            }

                            if (selectedField.FieldType == "Multiple Choice")
                            {
                                // Only active list options are offered, each carrying its
                                // ListItemID as the dropdown ID.
                                var dropDownValues = selectedField.ListOptions.Where(l => l.IsActive).Select(l => new DropDownOptions { Value = l.Value, ID = l.ListItemID }).ToList();
                                AssetAttribute assetAttributeForm = new AssetAttribute(Target, dropDownValues, selectedField.FieldTitle);
                                assetAttributeForm.ShowDialog();
                                Cancel = false;
                            }
                        }
                    }
                }
            }
        }


        public static void CurrentActiveSheet_SelectionChange(Excel.Range Target)
        {
            if (Target.Row == Constants.AssetHeaderRows.AssetClass || Target.Row == Constants.AssetHeaderRows.AssetFields)
            {
            }
        }

        

        #region Style
        /// <summary>
        /// LogErrorColumn records the column as not in error and returns the row's remaining error
        /// count through totalErrors. The cell font is set to size 12, black, and when no errors
        /// remain the row is added to the modified rows and shaded light blue (204, 235, 255).
        /// </summary>
        private static void RowValidationSuccess(Microsoft.Office.Tools.Excel.Worksheet sh, Excel.Range Target, string sheetID, string columnName, bool rowStyle = true)
        {
            int totalErrors = 0;
            ExcelManager.LogErrorColumn(Target.Row, ref totalErrors, columnName, false, sheetID, false);
            ExcelManager.AddCellFontStyling(Target, 12, Color.Black, true);
            int totalColumns = ExcelManager.GetColumnsCountForCurrentSheet(sheetID, false);
            if (totalErrors == 0)
            {
                ExcelManager.AddModifiedRows(Target.Row, sheetID, false);
                // Mark row as success.
                if (rowStyle)
                {
                    var targetRow = sh.Range[sh.Cells[Target.Row, 1], sh.Cells[Target.Row, totalColumns]];
                    ExcelManager.AddCellInteriorStyling(targetRow, 204, 235, 255);
                }
            }
        }

        /// <summary>
        /// The column is logged as an error and the row is removed from the modified rows. When
        /// rowStyle is true the row is shaded light red (255, 128, 128); the cell itself then gets
        /// a red font if it holds a value, or a white fill if it is empty.
        /// </summary>
        private static void RowValidationFail(Microsoft.Office.Tools.Excel.Worksheet sh, Excel.Range Target, string sheetID, string columnName, bool rowStyle = true)
        {
            int totalErrors = 0;
            ExcelManager.LogErrorColumn(Target.Row, ref totalErrors, columnName, true, sheetID, false);
            ExcelManager.UndoModifyRows(new List<int> { Target.Row  }, sheetID, false);
            int totalColumns = ExcelManager.GetColumnsCountForCurrentSheet(sheetID, false);
            if (rowStyle)
            {
                var targetRow = sh.Range[sh.Cells[Target.Row, 1], sh.Cells[Target.Row, totalColumns]];
                ExcelManager.AddCellInteriorStyling(targetRow, 255, 128, 128);
            }
            if (Target.Value2 != null)
            {
                ExcelManager.AddCellFontStyling(Target, 12, Color.Red, true);
            }
            else
            {
                ExcelManager.AddCellInteriorStyling(Target, Color.White);
            }
        }



        /// <summary>
        /// Builds a Row flagged IsNew with one Col per entry of the field-name dictionary, numbered
        /// from 1 in enumeration order, and appends it to the sheet model's rows.
        /// </summary>
        private static void AddEmptyRowToSheetModel(Sheet sheet, int row_index, string sheetID)
        {
            //Add empty row model
            var emptyModel = new Row()
            {
                Sheet = sheet,
                Index = row_index,
                Type = RowType.Data,
                Cols = new List<Col>(),
                IsNew = true
            };

            var assetClassFields = ExcelManager.GetAssetClassFieldNamesModel(sheetID, false);
            Dictionary<string, string> assetClassAttributes = new Dictionary<string, string>(assetClassFields);
            for (int col_idx = 0; col_idx < assetClassAttributes.Count; col_idx++)
            {
                var currentAttribute = assetClassAttributes.ElementAt(col_idx);
                // Each Col starts as Meta with String data, the dictionary key, and the value or
                // an empty string; an edit later sets its Type to Field.
                Col column = ExcelManager.CreateColumn(emptyModel, col_idx + 1, currentAttribute.Key, currentAttribute.Value ?? string.Empty, ColType.Meta, ColDataType.String, false, true);
                emptyModel.Cols.Add(column);
            }
            sheet.Rows.Add(emptyModel);
        }

        #endregion Style
    }

    #endregion Event handlers
}
