/*
 * Validates the rows of an asset worksheet in Excel cell by cell and returns one validation
 * message per cell. ValidateRowsInRange and ValidateRows loop over rows and call ValidateRow.
 * ValidateRow builds a one-row range and passes each cell to ValidateAssetCell. ValidateAssetCell
 * reads the column's field name from a header row and switches on it: fixed asset columns have
 * built-in rules, and any other column is treated as an attribute of the row's asset class,
 * resolved by GetAssetField and checked by ValidateCell and ValidateField according to the
 * attribute's type. Some paths also write to the sheet: SetRequired puts a "**Required**"
 * placeholder into empty required cells, and ValidateCell clears values of attributes the row's
 * class does not have. Both writes copy the new value into the matching column model in
 * ExcelModels.SheetModels while the sheet-change event is detached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Worksheet = Microsoft.Office.Tools.Excel.Worksheet;
using Excel = Microsoft.Office.Interop.Excel;
using System.Text.RegularExpressions;
using WelraLix.ExcelAddIn.Models;
using System.Windows.Forms;

namespace WelraLix.ExcelAddIn
{
    /// <summary>
    ///     AssetValidator class
    /// </summary>
    public class AssetValidator
    {


        /// <summary>
        ///     validates rows in range
        /// </summary>
        /// <param name="sh"></param>
        /// <param name="StartRow"></param>
        /// <param name="EndRow"></param>
        public static void ValidateRowsInRange(Worksheet sh, int StartRow, int EndRow)
        {
            string SheetID = ExcelManager.GetSheetIDFromWorkSheet(sh);


            // Both bounds are inclusive, so StartRow 5 and EndRow 7 validate rows 5, 6 and 7,
            // while a StartRow above EndRow validates nothing. The message each call returns is
            // discarded here. What remains are the writes validation makes to cells, such as the
            // "**Required**" placeholder or clearing an attribute value that does not belong to
            // the row's asset class.
            for (int r = StartRow; r <= EndRow; r++)
            {
                // A null sheet ID with useCurrentSheet set means ExcelManager is asked for the
                // column count and asset class metadata through that flag rather than through an
                // explicit sheet ID.
                ValidateRow(sh, r, null, true);
            }
        }


        /// <summary>
        ///     validates rows
        /// </summary>
        /// <param name="sh"></param>
        /// <param name="Rows"></param>
        public static void ValidateRows(Worksheet sh, List<int> Rows)
        {
            // Rows are validated in list order, and a row number listed twice is validated twice.
            // An empty list does nothing, and a null list makes the foreach throw a
            // NullReferenceException.
            foreach (var r in Rows)
            {
                ValidateRow(sh, r, null, true);
            }
        }

        /// <summary>
        ///     validates row 
        /// </summary>
        /// <param name="sh"></param>
        /// <param name="rowNumber"></param>
        /// <param name="sheetID"></param>
        /// <param name="useCurrentSheet"></param>
        /// <returns></returns>
        public static RowValidationMessage ValidateRow(Worksheet sh, int rowNumber, string sheetID = null, bool useCurrentSheet = false)
        {
            try
            {
                // The count decides how many cells, starting at column 1, get validated. A count
                // of 12 covers columns A through L of the row.
                int columnsToValidate = ExcelManager.GetColumnsCountForCurrentSheet(sheetID, useCurrentSheet);

                // Using the two corner cells of the same row gives a single-row range. It is
                // dynamic because the interop Range indexer returns an untyped object.
                dynamic rowRange = sh.Range[sh.Cells[rowNumber, 1], sh.Cells[rowNumber, columnsToValidate]];
                // The message keeps the row number and the whole range so a caller can find the
                // cells again. The list gets one entry per cell in the order the cells are
                // enumerated.
                RowValidationMessage rowValidationMessage = new RowValidationMessage
                {
                    RowNumber = rowNumber,
                    RowRange = rowRange,
                    AssetFieldValidationMessage = new List<FieldValidationMessage>()
                };

                // rowRange.Cells yields each cell of the one-row range from left to right. Each
                // cell is cast to Excel.Range before it is validated.
                foreach (dynamic CellRange in rowRange.Cells)
                {

                    Excel.Range c = (Excel.Range)CellRange;
                    FieldValidationMessage Validation = ValidateAssetCell(sh, c, sheetID, useCurrentSheet);
                    // ValidateAssetCell never sets CellRange on the messages it builds, so the
                    // cell is attached here, after validation returns.
                    Validation.CellRange = c;
                    rowValidationMessage.AssetFieldValidationMessage.Add(Validation);


                }


                return rowValidationMessage;
            }
            catch (Exception ex) when (ex is System.Runtime.InteropServices.COMException)
            {
                // Only a COMException from the interop calls above is caught. The modal box waits
                // for OK, and then the exception is thrown on to the caller. Any other exception
                // passes through without the box.
                MessageBox.Show("Cannot validate Excel Add in as the cursor is currently in the formula cell. Click the cursor away from the formula cell in order to validate.", "Alert", MessageBoxButtons.OK);
                throw ex;
            }

        }


        /// <summary>
        ///     checks locked cell is edited
        /// </summary>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        public static FieldValidationMessage CheckLockedCellEdited(string fieldName)
        {
            // These are six fixed names; any of them returns a NotEdit failure, and any other
            // name, null included, returns a pass with type None. The list is separate from the
            // one AddInManager supplies to IsLockedCell. In ValidateAssetCell these same six names
            // simply pass with None, so edits to them are rejected only through this method.
            switch (fieldName)
            {
                case "InternalSystemID":
                case "CreatedBy":
                case "CreatedDate":
                case "LastModifiedDate":
                case "LastSampleStatus":
                case "LastSampledDate":
                    return new FieldValidationMessage
                    {
                        ErrorMessage = "The '" + fieldName + "' field can not be edited",
                        ValidationSuccess = false,
                        ValidationErrorType = ValidationErrorType.NotEdit,
                        ColumnName = fieldName
                    };
                default:
                    return new FieldValidationMessage
                    {
                        ErrorMessage = string.Empty,
                        ValidationSuccess = true,
                        ValidationErrorType = ValidationErrorType.None,
                        ColumnName = fieldName
                    };
            }

        }


        /// <summary>
        ///     checks if cell is locked cell
        /// </summary>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        public static bool IsLockedCell(string fieldName)
        {
            // Whether a column counts as locked depends only on the collection
            // AddInManager.GetLockedCells returns, not on the fixed names in
            // CheckLockedCellEdited.
            return AddInManager.GetLockedCells().Contains(fieldName);
        }



        /// <summary>
        ///     validates duplicates
        /// </summary>
        /// <param name="col"></param>
        public static void ValidateDuplicate(int col)
        {
        }
        /// <summary>
        ///     validates asset cell
        /// </summary>
        /// <param name="sh"></param>
        /// <param name="Target"></param>
        /// <param name="SheetID"></param>
        /// <param name="useCurrentSheet"></param>
        /// <returns></returns>
        public static FieldValidationMessage ValidateAssetCell(Worksheet sh, Excel.Range Target, string SheetID, bool useCurrentSheet)
        {
            // The name is the text of the header cell in the same column. If that header cell is
            // empty the name is null, and a switch on a null string matches no case label, so
            // control goes to the default branch.
            string fieldName = GetFieldName(Target, sh);
            string CellValue = string.Empty;
            // These spellings are compared after the cell text is lowercased and trimmed. " Yes "
            // becomes "yes" and passes, while "t" or "on" fails.
            List<string> BooleanTypeEntries = new List<string> { "y", "yes", "true", "1", "n", "no", "false", "0" };

            switch (fieldName)
            {

                // The asset ID column passes whatever it holds, including an empty cell.
                case "AssetID"://default datatype - int 
                    {
                        return new FieldValidationMessage
                        {
                            ErrorMessage = string.Empty,
                            ValidationSuccess = true,
                            ValidationErrorType = ValidationErrorType.Success,
                            ColumnName = fieldName
                        };
                    }


                // Here these columns pass with type None without reading the cell; rejecting edits
                // to them is left to CheckLockedCellEdited.
                case "InternalSystemID":
                case "CreatedBy":
                case "CreatedDate":
                case "LastModifiedDate":
                case "LastSampleStatus":
                case "LastSampledDate":
                    {

                        return new FieldValidationMessage
                        {
                            ErrorMessage = string.Empty,
                            ValidationSuccess = true,
                            ValidationErrorType = ValidationErrorType.None,
                            ColumnName = fieldName
                        };

                    }


                case "ParentAssetKey": //datatype int
                    {
                        // The value is optional, but when present it must parse as an int after
                        // Convert.ToString. Excel hands back numbers as double in Value2, so 12
                        // becomes "12" and passes. 12.5 becomes "12.5" and fails, as does
                        // 3000000000, which is outside the int range.
                        var Value = Target.Value2;

                        // CheckForNull treats null, empty and whitespace-only cells alike, so a
                        // cell holding only spaces counts as empty.
                        if (CheckForNull(Target))
                        {

                            return new FieldValidationMessage
                            {
                                ErrorMessage = string.Empty,
                                ValidationSuccess = true,
                                ValidationErrorType = ValidationErrorType.Success,
                                ColumnName = fieldName
                            };
                        }
                        else if (int.TryParse(Convert.ToString(Value), out int result))
                        {
                            return new FieldValidationMessage
                            {
                                ErrorMessage = string.Empty,
                                ValidationSuccess = true,
                                ValidationErrorType = ValidationErrorType.Success,
                                ColumnName = fieldName
                            };
                        }
                        else
                        {
                            return new FieldValidationMessage
                            {
                                ErrorMessage = "The '" + fieldName + "' must be a number",
                                ValidationSuccess = false,
                                ValidationErrorType = ValidationErrorType.Invalid,
                                ColumnName = fieldName
                            };
                        }
                    }
                // Latitude and longitude are optional. Any text that double.TryParse accepts
                // passes, with no range check, so -33.9 passes and 500 passes too, while "N33"
                // fails.
                case "Lat":
                case "Lon":
                    {
                        if (CheckForNull(Target))
                        {

                            return new FieldValidationMessage
                            {
                                ErrorMessage = string.Empty,
                                ValidationSuccess = true,
                                ValidationErrorType = ValidationErrorType.Success,
                                ColumnName = fieldName
                            };
                        }
                        else
                        {
                            if (double.TryParse(Convert.ToString(Target.Value2), out double result))
                            {
                                return new FieldValidationMessage
                                {
                                    ErrorMessage = string.Empty,
                                    ValidationSuccess = true,
                                    ValidationErrorType = ValidationErrorType.Success,
                                    ColumnName = fieldName
                                };
                            }
                            else
                            {
                                return new FieldValidationMessage
                                {
                                    ErrorMessage = "The '" + fieldName + "' must be a number",
                                    ValidationSuccess = false,
                                    ValidationErrorType = ValidationErrorType.Invalid,
                                    ColumnName = fieldName
                                };
                            }
                        }
                    }
                // Both branches below return the same success, so these five columns accept any
                // content. The email column here gets no format check; ValidateEmail runs only for
                // class attributes whose type is Email.
                case "Parent Account":
                case "ParentUnitID":
                case "UnitID":
                case "AssetTag":
                case "StakeholderEmail":
                    {
                        if (CheckForNull(Target))
                        {

                            return new FieldValidationMessage
                            {
                                ErrorMessage = string.Empty,
                                ValidationSuccess = true,
                                ValidationErrorType = ValidationErrorType.Success,
                                ColumnName = fieldName
                            };
                        }
                        else
                        {
                            //nvarchar
                            return new FieldValidationMessage
                            {
                                ErrorMessage = string.Empty,
                                ValidationSuccess = true,
                                ValidationErrorType = ValidationErrorType.Success,
                                ColumnName = fieldName
                            };
                        }
                    }

                // Is Active is required. An empty cell gets the placeholder written into it and a
                // Required error.
                case "Is Active": //datatype bool
                    {
                        if (CheckForNull(Target))
                        {

                            SetRequired(Target);

                            return new FieldValidationMessage
                            {
                                ErrorMessage = "The '" + fieldName + "' value cannot be empty",
                                ValidationSuccess = false,
                                ValidationErrorType = ValidationErrorType.Required,
                                ColumnName = fieldName
                            };
                        }
                        else
                        {
                            // Once SetRequired has run, the cell holds "**Required**". On the next
                            // pass it is no longer empty and "**required**" is not one of the
                            // boolean spellings, so the result is Invalid rather than Required.
                            CellValue = Convert.ToString(Target.Value2);

                            // Uses the list declared at the top of the method. The error message
                            // shows its entries joined with commas.
                            if (BooleanTypeEntries.Contains(CellValue.ToLower().Trim()))
                                return new FieldValidationMessage
                                {
                                    ErrorMessage = string.Empty,
                                    ValidationSuccess = true,
                                    ValidationErrorType = ValidationErrorType.Success,
                                    ColumnName = fieldName
                                };
                            else
                                return new FieldValidationMessage
                                {
                                    ErrorMessage = "The '" + fieldName + "' value must be one of the following " + ExcelAssetExtension.Join(BooleanTypeEntries, ","),
                                    ValidationSuccess = false,
                                    ValidationErrorType = ValidationErrorType.Invalid,
                                    ColumnName = fieldName
                                };
                        }
                    }
                // These two boolean columns are optional. A blank cell passes, and a filled cell
                // must be one of the accepted spellings.
                case "Include Lube Chart":
                case "Is Configuration Approved":
                    {
                        if (CheckForNull(Target))
                        {

                            return new FieldValidationMessage
                            {
                                ErrorMessage = string.Empty,
                                ValidationSuccess = true,
                                ValidationErrorType = ValidationErrorType.Success,
                                ColumnName = fieldName
                            };
                        }
                        else
                        {
                            CellValue = Convert.ToString(Target.Value2);
                            if (BooleanTypeEntries.Contains(CellValue.ToLower().Trim()))
                                return new FieldValidationMessage
                                {
                                    ErrorMessage = string.Empty,
                                    ValidationSuccess = true,
                                    ValidationErrorType = ValidationErrorType.Success,
                                    ColumnName = fieldName
                                };
                            else
                                return new FieldValidationMessage
                                {
                                    ErrorMessage = "The '" + fieldName + "' value must be one of the following " + ExcelAssetExtension.Join(BooleanTypeEntries, ","),
                                    ValidationSuccess = false,
                                    ValidationErrorType = ValidationErrorType.Invalid,
                                    ColumnName = fieldName
                                };
                        }
                    }

                // Both columns are required. An empty cell gets the placeholder and a Required
                // error.
                case "AssetDescription":
                case "AccountName":
                    {
                        if (CheckForNull(Target))
                        {

                            SetRequired(Target);

                            return new FieldValidationMessage
                            {
                                ErrorMessage = "The '" + fieldName + "' value cannot be empty",
                                ValidationSuccess = false,
                                ValidationErrorType = ValidationErrorType.Required,
                                ColumnName = fieldName
                            };
                        }
                        else
                        {
                            CellValue = Convert.ToString(Target.Value2);

                            // A cell that still holds the placeholder counts as not filled in and
                            // gets another Required error. The comparison is exact after trimming,
                            // so the text must match "**Required**" with that case.
                            if (CellValue.Trim().Equals("**Required**")){
                            return new FieldValidationMessage
                            {
                                ErrorMessage = "The '" + fieldName + "' value cannot be **Required**",
                                ValidationSuccess = false,
                                ValidationErrorType = ValidationErrorType.Required,
                                ColumnName = fieldName
                            };
                            }
                            else{
                            return new FieldValidationMessage
                            {
                                ErrorMessage = string.Empty,
                                ValidationSuccess = true,
                                ValidationErrorType = ValidationErrorType.Success,
                                ColumnName = fieldName
                            };                            
                            }
                        }
                    }
                // The asset class is required, but unlike the other required columns an empty cell
                // here does not receive the placeholder, so it stays blank.
                case "AssetClass":
                    {
                        if (CheckForNull(Target))
                        {

                            return new FieldValidationMessage
                            {
                                ErrorMessage = "The '" + fieldName + "' value cannot be empty",
                                ValidationSuccess = false,
                                ValidationErrorType = ValidationErrorType.Required,
                                ColumnName = fieldName
                            };
                        }
                        else
                        {
                            CellValue = Convert.ToString(Target.Value2);
                            var AssetClassDetailsModels = ExcelManager.GetAssetClassMetaForCurrentSheet(SheetID, useCurrentSheet);
                            // The match ignores case and surrounding spaces, so " pump " matches a
                            // class named "Pump". If the metadata holds no classes, nothing
                            // matches and the error lists no names.
                            if (AssetClassDetailsModels.Any(c => c.Name.Trim().ToLower() == CellValue.Trim().ToLower()))
                                return new FieldValidationMessage
                                {
                                    ErrorMessage = string.Empty,
                                    ValidationSuccess = true,
                                    ValidationErrorType = ValidationErrorType.Success,
                                    ColumnName = fieldName
                                };
                            else
                                return new FieldValidationMessage
                                {
                                    ErrorMessage = "The Asset Class Name must be one of the following: "

                                        + ExcelAssetExtension.Join(AssetClassDetailsModels.Select(c => c.Name).ToList(), ",")
                                        + ".\nTo include additional asset classes use add asset function.",
                                    ValidationSuccess = false,
                                    ValidationErrorType = ValidationErrorType.Invalid,
                                    ColumnName = fieldName
                                };
                        }

                    }
                // Delegates to ValidateTrueFalse with allowMultiInput set, which accepts the same
                // eight spellings as the fixed boolean columns above.
                case "IsTrendAnalysisEnabled"://bit
                    {
                        if (CheckForNull(Target))
                        {

                            return new FieldValidationMessage
                            {
                                ErrorMessage = string.Empty,
                                ValidationSuccess = true,
                                ValidationErrorType = ValidationErrorType.Success,
                                ColumnName = fieldName
                            };
                        }
                        else
                        {
                            return ValidateTrueFalse(Convert.ToString(Target.Value2), fieldName, true);
                        }

                    }

                default:

                    // Every other header, including a null one, is treated as an attribute of the
                    // asset class named in this row. GetAssetField fills the two strings through
                    // ref parameters and returns that class's attribute list.
                    string AssetClassNames = string.Empty;
                    string CurrentRowAssetClassName = string.Empty;
                    var AssetClassFields = GetAssetField(Target, sh, ref AssetClassNames, ref CurrentRowAssetClassName);
                    // With no class entered in the row, the attribute cannot be checked. The error
                    // is reported against "Asset Class", whichever column is being validated.
                    if (string.IsNullOrEmpty(CurrentRowAssetClassName))
                    {

                        return new FieldValidationMessage
                        {
                            ErrorMessage = "Select an asset class before editing attributes",
                            ValidationSuccess = false,
                            ValidationErrorType = ValidationErrorType.Required,
                            ColumnName = "Asset Class"
                        };
                    }

                    return ValidateCell(Target, AssetClassFields, fieldName, AssetClassNames, CurrentRowAssetClassName);
            }


        }

        /// <summary>
        ///     validates cell
        /// </summary>
        /// <param name="Target"></param>
        /// <param name="AssetClassFields"></param>
        /// <param name="fieldName"></param>
        /// <param name="AssetClassNames"></param>
        /// <param name="CurrentRowAssetClassName"></param>
        /// <returns></returns>
        public static FieldValidationMessage ValidateCell(Excel.Range Target, List<AssetClassField> AssetClassFields, string fieldName, string AssetClassNames, string CurrentRowAssetClassName)
        {


            // The list is empty when the row's class text matched no class in the metadata. In
            // that case every attribute cell passes with type None.
            if (AssetClassFields.Any())
            {
                // The header text must equal the attribute's FieldTitle exactly, including case
                // and spaces.
                var field = AssetClassFields.FirstOrDefault(a => a.FieldTitle == fieldName);
                if (field != null)
                {
                    string CellValue = string.Empty;
                    if (CheckForNull(Target) || Convert.ToString(Target.Value2).Trim() == "**Required**")
                    {
                        // A required field whose visibility is conditional may stay empty. Only
                        // unconditional required fields get the placeholder and a Required error.
                        // A cell still holding the placeholder counts as empty.
                        if (field.Required && !field.IsVisibilityConditional)
                        {
                            SetRequired(Target);

                            return new FieldValidationMessage
                            {
                                ErrorMessage = "The '" + field.FieldTitle + "' value cannot be empty",
                                ValidationSuccess = false,
                                ValidationErrorType = ValidationErrorType.Required,
                                ColumnName = fieldName
                            };
                        }
                        else
                        {

                            // An optional or conditionally visible attribute may be empty. A
                            // placeholder already in the cell is left there and the cell passes.
                            return new FieldValidationMessage
                            {
                                ErrorMessage = string.Empty,
                                ValidationSuccess = true,
                                ValidationErrorType = ValidationErrorType.Success,
                                ColumnName = fieldName
                            };
                        }
                    }
                    else
                    {
                        CellValue = Convert.ToString(Target.Value2);

                        // A non-empty value is checked by ValidateField according to the
                        // attribute's FieldType.
                        return ValidateField(field, CellValue);
                    }
                }
                else
                {
                    //If AssetClass value is empty then skip further validation.
                    if (String.IsNullOrEmpty(AssetClassNames))
                    {
                        // AssetClassNames comes from GetAssetField as the class names of the
                        // metadata requested for "Sheet1", joined with commas. So this tests that
                        // list rather than the class entered in this row.
                        return new FieldValidationMessage
                        {
                            ErrorMessage = string.Empty,
                            ValidationSuccess = true,
                            ValidationErrorType = ValidationErrorType.Success,
                            ColumnName = fieldName
                        };
                    }
                    else
                    {
                        //if field not found it may be an alternate name. try perform validation again
                        if (field == null && fieldName.EndsWith("Alternate Name"))
                        {
                            // A header such as "Serial Alternate Name" matches an attribute titled
                            // "Serial". Such a cell passes with any content and gets no type
                            // check. If there is no match, control falls through to the clearing
                            // logic below.
                            field = AssetClassFields.FirstOrDefault(a => a.FieldTitle + " Alternate Name" == fieldName);

                            if (field != null)
                            {
                                return new FieldValidationMessage
                                {
                                    ErrorMessage = string.Empty,
                                    ValidationSuccess = true,
                                    ValidationErrorType = ValidationErrorType.Success,
                                    ColumnName = fieldName
                                };
                            }
                        }

                        string CellValue = string.Empty;

                        // The header names no attribute of the row's class. A non-empty cell here
                        // is cleared, and an empty one passes.
                        if (Target.Value2 != null)
                        {
                            CellValue = Convert.ToString(Target.Value2);
                        }

                        if (!string.IsNullOrEmpty(CellValue))
                        {

                            // Detaching the sheet-change event before writing means this
                            // programmatic write does not reach the handler that ExcelManager
                            // attaches. The event is attached again after the model is updated.
                            ExcelManager.RemoveEventOnActiveSheetChange();
                            Target.Value2 = string.Empty;

                            // The sheet model is found by the name ExcelManager.GetSheetID
                            // returns, which is looked up without reference to Target's worksheet.
                            var sheet = ExcelModels.SheetModels.FirstOrDefault(c => c.Name == ExcelManager.GetSheetID());
                            // GetCellIndex turns the A1 address into an index. Together with the
                            // row it locates the column model, whose Value and InitialValue are
                            // both set to the same empty text written to the cell.
                            int index = ExcelManager.GetCellIndex((Target.Address[System.Type.Missing, System.Type.Missing, Microsoft.Office.Interop.Excel.XlReferenceStyle.xlA1, System.Type.Missing, System.Type.Missing]));
                            var col = sheet.GetCol(Target.Row, index);
                            col.Value = string.Empty;
                            col.InitialValue = string.Empty;
                            ExcelManager.AddEventOnActiveSheetChange();

                            // For a row of class "Pump" and a header "Voltage", the message reads
                            // 'Voltage' does not belong to asset class 'Pump'.
                            return new FieldValidationMessage
                            {
                                ErrorMessage = "'" + fieldName + "' does not belong to asset class '" + CurrentRowAssetClassName + "'",
                                ValidationSuccess = false,
                                ValidationErrorType = ValidationErrorType.AttributeDoesNotExist,
                                ColumnName = fieldName
                            };
                        }
                        else
                        {
                            return new FieldValidationMessage
                            {
                                ErrorMessage = string.Empty,
                                ValidationSuccess = true,
                                ValidationErrorType = ValidationErrorType.None,
                                ColumnName = fieldName
                            };
                        }
                    }
                }
            }
            else
            {


                // With no attribute list for the row's class, attribute cells are not checked and
                // pass with type None.
                return new FieldValidationMessage
                {
                    ErrorMessage = string.Empty,
                    ValidationSuccess = true,
                    ValidationErrorType = ValidationErrorType.None,
                    ColumnName = fieldName
                };

            }
        }

        /// <summary>
        ///     gets asset field
        /// </summary>
        /// <param name="Target"></param>
        /// <param name="sh"></param>
        /// <param name="AssetClassNames"></param>
        /// <param name="CurrentRowAssetClassName"></param>
        /// <returns></returns>
        public static List<AssetClassField> GetAssetField(Excel.Range Target, Worksheet sh, ref string AssetClassNames, ref string CurrentRowAssetClassName)
        {
            // This empty list is what callers get when the row's class matches no class in the
            // metadata.
            List<AssetClassField> AssetClassFields = new List<AssetClassField>();

            string colAdd = Target.Address[System.Type.Missing, System.Type.Missing, Microsoft.Office.Interop.Excel.XlReferenceStyle.xlA1, System.Type.Missing, System.Type.Missing];

            // An A1 address such as "$C$5" splits on '$' into "", "C" and "5". The last element is
            // the row digits.
            string[] TargetProperties = colAdd.Split('$');
            string RowDigits = TargetProperties[TargetProperties.Length - 1];

            // The class column's position comes from AddInManager, keyed by the billing account ID
            // in the settings. int.Parse throws a FormatException if that setting is not an
            // integer. The position is joined with the row digits to form an address, so a
            // position of "D" and row 5 give "D5".
            var AssetClassPositionInSheet = AddInManager.GetAssetClassPositionInSheet(int.Parse(global::WelraLix.ExcelAddIn.Properties.Settings.Default.BillingAccountId));
            var AssetClassRangeLocation = sh.Range[AssetClassPositionInSheet + RowDigits];
            // Convert.ToString turns the cell value into text, so a number typed in the class
            // column is compared as its string form.
            dynamic AssetClass = Convert.ToString(AssetClassRangeLocation.Value2);
            string SheetID = ExcelManager.GetSheetIDFromWorkSheet(Target.Worksheet);
            // The metadata is fetched using Target's own sheet ID with useCurrentSheet false,
            // whatever sheet ID and flag the caller of ValidateAssetCell was given.
            var AssetClassDetailsModels = ExcelManager.GetAssetClassMetaForCurrentSheet(SheetID, false);
            // The match ignores case and surrounding spaces. If AssetClass is null, the
            // null-conditional call yields null and no class matches.
            var MatchingAssetClass = AssetClassDetailsModels.FirstOrDefault(c => c.Name.Trim().ToLower() == AssetClass?.Trim().ToLower());


            if (MatchingAssetClass != null)
            {
                AssetClassFields = MatchingAssetClass.Attributes;
            }

            AssetClassNames = ExcelAssetExtension.Join(ExcelManager.GetAssetClassMetaForCurrentSheet("Sheet1", true).Select(c => c.Name).ToList(), ","); // used to check if the asset class value is in the considered list
            // The row's class text is passed back untrimmed. ValidateAssetCell checks it only for
            // being empty.
            CurrentRowAssetClassName = AssetClass;


            return AssetClassFields;
        }

        /// <summary>
        ///     gets field name
        /// </summary>
        /// <param name="Target"></param>
        /// <param name="sh"></param>
        /// <returns></returns>
        public static string GetFieldName(Excel.Range Target, Worksheet sh)
        {
            //ref https://stackoverflow.com/a/33251263 for last 2 parameters
            string colAdd = Target.Address[System.Type.Missing, System.Type.Missing, Microsoft.Office.Interop.Excel.XlReferenceStyle.xlA1, System.Type.Missing, System.Type.Missing];

            // For "$C$5" the split gives "", "C" and "5". The second-to-last element is the column
            // letters, which the next statement takes.
            string[] TargetProperties = colAdd.Split('$');

            //for calculating relative address
            string RefFieldNameCellColumn = TargetProperties[TargetProperties.Length - 2];
            // The column letters are joined with Constants.AssetHeaderRows.AssetFields as text to
            // address that column's header cell. If that value renders as 3, column "C" gives
            // "C3".
            string FieldNameCell = RefFieldNameCellColumn + Constants.AssetHeaderRows.AssetFields.ToString();
            Excel.Range rangeLocation = sh.Range[FieldNameCell];
            // Value2 is dynamic. Returning it as string works when the header cell holds text or
            // is empty, which gives null.
            var RefFieldName = rangeLocation.Value2;

            return RefFieldName;
        }

        /// <summary>
        ///     validates field
        /// </summary>
        /// <param name="field"></param>
        /// <param name="cellFieldValue"></param>
        /// <returns></returns>
        public static FieldValidationMessage ValidateField(AssetClassField field, string cellFieldValue)
        {
            // FieldType is matched exactly and is case-sensitive. An unknown or null type falls to
            // default and passes without any check.
            switch (field.FieldType)
            {
                case "Number":
                    {
                        // Min, Max and Step arrive as strings and are parsed inside
                        // ValidateNumber. A missing or unparsable one becomes zero there.
                        return ValidateNumber(cellFieldValue, field.FieldTitle, field.Min, field.Max, field.Step);
                    }
                case "Multiple Choice":
                    {
                        return ValidateMultipleChoice(cellFieldValue, field.FieldTitle, field.ListOptions);
                    }
                case "Multiple Select":
                    {
                        return ValidateMultiSelect(cellFieldValue, field.FieldTitle, field.ListOptions);
                    }
                // The false flag makes attributes of this type accept only "1" or "0", which is
                // stricter than the fixed boolean columns.
                case "True/False":
                    {
                        return ValidateTrueFalse(cellFieldValue, field.FieldTitle, false);
                    }
                case "Email":
                    {
                        return ValidateEmail(cellFieldValue, field.FieldTitle);
                    }
                case "Datetime":
                    {
                        return ValidateDateTime(cellFieldValue, field.FieldTitle);
                    }
                // ValidateDate also accepts any number, because Value2 returns a date-formatted
                // cell as its serial number. A date cell therefore reaches this method as text
                // like "45000".
                case "Date":
                    {
                        return ValidateDate(cellFieldValue, field.FieldTitle);
                    }
                case "Time":
                    {
                        return ValidateTime(cellFieldValue, field.FieldTitle);
                    }
                default:
                    {
                        return new FieldValidationMessage
                        {
                            ValidationSuccess = true,
                            ErrorMessage = string.Empty,
                            ValidationErrorType = ValidationErrorType.Success,
                            ColumnName = field.FieldTitle
                        };
                    }
            }
        }

        /// <summary>
        ///     validates number
        /// </summary>
        /// <param name="cellFieldValue"></param>
        /// <param name="FieldTitle"></param>
        /// <param name="Minimum"></param>
        /// <param name="Maximum"></param>
        /// <param name="Step"></param>
        /// <returns></returns>
        private static FieldValidationMessage ValidateNumber(string cellFieldValue, string FieldTitle, string Minimum, string Maximum, string Step)
        {
            // Each TryParse that fails leaves its out value at zero. That zero decides which
            // checks run below.
            decimal result;
            decimal stepValue;
            decimal maxDecimalValue;
            decimal minDecimalValue;

            bool isStepValid = decimal.TryParse(Step, out stepValue);
            bool isMaxValid = decimal.TryParse(Maximum, out maxDecimalValue);
            bool isMinValid = decimal.TryParse(Minimum, out minDecimalValue);

            // Check if the step value is valid and not zero
            if (isStepValid && stepValue != decimal.Zero)
            {
                // Try to parse the input value
                if (decimal.TryParse(cellFieldValue, out result))
                {
                    // Check if the value is in appropriate steps
                    if (result % stepValue == decimal.Zero)
                    {
                        // The original text is passed on and parsed again inside ValidateMinMax.
                        return ValidateMinMax(cellFieldValue, maxDecimalValue, minDecimalValue, FieldTitle);
                    }
                    else
                    {
                        // Return a validation error message if not in appropriate steps
                        return new FieldValidationMessage
                        {
                            ValidationSuccess = false,
                            ErrorMessage = $"Invalid step: the value should be in increments of {stepValue}.",
                            ValidationErrorType = ValidationErrorType.Invalid,
                            ColumnName = FieldTitle
                        };
                    }
                }
                else
                {
                    // With a step set, text that is not a decimal fails here before any range
                    // check.
                    return new FieldValidationMessage
                    {
                        ValidationSuccess = false,
                        ErrorMessage = "Please enter a Valid Number",
                        ValidationErrorType = ValidationErrorType.Invalid,
                        ColumnName = FieldTitle
                    };
                }
            }
            else
            {
                // Validate min and max if step is invalid
                return ValidateMinMax(cellFieldValue, maxDecimalValue, minDecimalValue, FieldTitle);
            }
        }

        /// <summary>
        ///     validates min max value
        /// </summary>
        /// <param name="cellFieldValue"></param>
        /// <param name="maxValue"></param>
        /// <param name="minValue"></param>
        /// <param name="FieldTitle"></param>
        /// <returns></returns>
        private static FieldValidationMessage ValidateMinMax(string cellFieldValue, decimal maxValue, decimal minValue, string FieldTitle)
        {

            decimal result;
            if (decimal.TryParse(cellFieldValue, out result))
            {
                // The bounds are inclusive. When max equals min, including when both failed to
                // parse and are zero, no range check happens, so min 5 and max 5 accept any
                // number. With only Max given, Min is zero, so Max 10 makes -1 fail and 0 through
                // 10 pass.
                if (maxValue != minValue && (result < minValue || result > maxValue))
                {
                    return new FieldValidationMessage
                    {
                        ValidationSuccess = false,
                        ErrorMessage = "The '" + FieldTitle + "' must be between " + minValue.ToString() + " and " + maxValue.ToString(),
                        ValidationErrorType = ValidationErrorType.Invalid,
                        ColumnName = FieldTitle
                    };
                }
                else
                {
                    return new FieldValidationMessage
                    {
                        ValidationSuccess = true,
                        ErrorMessage = string.Empty,
                        ValidationErrorType = ValidationErrorType.Success,
                        ColumnName = FieldTitle
                    };
                }
            }
            else
            {
                return new FieldValidationMessage
                {
                    ValidationSuccess = false,
                    ErrorMessage = "Please enter a Valid Number",
                    ValidationErrorType = ValidationErrorType.Invalid,
                    ColumnName = FieldTitle
                };
            }
        }

        /// <summary>
        ///     validates multiple choice
        /// </summary>
        /// <param name="cellFieldValue"></param>
        /// <param name="FieldTitle"></param>
        /// <param name="ListOptions"></param>
        /// <returns></returns>
        private static FieldValidationMessage ValidateMultipleChoice(string cellFieldValue, string FieldTitle, List<APIListOption> ListOptions)
        {
            // Only options marked active count. The match ignores case and surrounding spaces, so
            // "red " matches an active option "Red", but an inactive "Red" is rejected.
            bool result = ListOptions.Any(c => c.Value.Trim().ToLower() == cellFieldValue.Trim().ToLower() && c.IsActive);
            if (result)
            {
                return new FieldValidationMessage
                {
                    ValidationSuccess = true,
                    ErrorMessage = string.Empty,
                    ValidationErrorType = ValidationErrorType.Success,
                    ColumnName = FieldTitle
                };
            }
            else
            {
                return new FieldValidationMessage
                {
                    ValidationSuccess = false,
                    ErrorMessage = cellFieldValue + " is not a valid list option for field '" + FieldTitle + "'",
                    ValidationErrorType = ValidationErrorType.Invalid,
                    ColumnName = FieldTitle
                };
            }
        }

        /// <summary>
        ///     validates multiselect
        /// </summary>
        /// <param name="cellFieldValue"></param>
        /// <param name="FieldTitle"></param>
        /// <param name="ListOptions"></param>
        /// <returns></returns>
        private static FieldValidationMessage ValidateMultiSelect(string cellFieldValue, string FieldTitle, List<APIListOption> ListOptions)
        {
            // The cell is trimmed as a whole and then split on '|', but the parts are not trimmed
            // one by one. "A|B" can pass, while "A | B" yields "A " and " B", which match no
            // trimmed option. "A||B" yields an empty part, which also fails.
            List<string> strings = cellFieldValue.Trim().Split('|').ToList();

            // Except ignores case and drops duplicates, so "x|X" reported as invalid is listed
            // once. Only active options are allowed.
            IEnumerable<string> differenceQuery = strings.Except(ListOptions.Where(c => c.IsActive).Select(c => c.Value.Trim()), StringComparer.OrdinalIgnoreCase);
            if (differenceQuery.Any())
            {
                return new FieldValidationMessage
                {
                    ValidationSuccess = false,
                    ErrorMessage = ExcelAssetExtension.Join(differenceQuery, ",") + " is not a valid list option for field '" + FieldTitle + "'",
                    ValidationErrorType = ValidationErrorType.Invalid,
                    ColumnName = FieldTitle
                };
            }
            else
            {
                return new FieldValidationMessage
                {
                    ValidationSuccess = true,
                    ErrorMessage = string.Empty,
                    ValidationErrorType = ValidationErrorType.Success,
                    ColumnName = FieldTitle
                };
            }
        }

        /// <summary>
        ///     validates true or false
        /// </summary>
        /// <param name="cellFieldValue"></param>
        /// <param name="FieldTitle"></param>
        /// <param name="allowMultiInput"></param>
        /// <returns></returns>
        private static FieldValidationMessage ValidateTrueFalse(string cellFieldValue, string FieldTitle, bool allowMultiInput)
        {
            if (allowMultiInput)
            {
                // The same eight spellings as the fixed boolean columns. In this error message
                // they are joined with a comma and a space.
                List<string> BooleanTypeEntries = new List<string> { "y", "n", "yes", "true", "1", "no", "false", "0" };
                if (BooleanTypeEntries.Contains(cellFieldValue.ToLower().Trim()))
                    return new FieldValidationMessage
                    {
                        ErrorMessage = string.Empty,
                        ValidationSuccess = true,
                        ValidationErrorType = ValidationErrorType.Success,
                        ColumnName = FieldTitle
                    };
                else
                    return new FieldValidationMessage
                    {
                        ErrorMessage = "The '" + FieldTitle + "' value must be one of the following " + ExcelAssetExtension.Join(BooleanTypeEntries, ", "),
                        ValidationSuccess = false,
                        ValidationErrorType = ValidationErrorType.Invalid,
                        ColumnName = FieldTitle
                    };
            }

            // Without allowMultiInput, only "1" or "0" pass, with no trimming, so " 1" fails. An
            // Excel number 1 arrives as "1" and passes, but a logical TRUE arrives as "True" and
            // fails.
            if (cellFieldValue.ToLower() == "1" || cellFieldValue.ToLower() == "0")
            {
                return new FieldValidationMessage
                {
                    ValidationSuccess = true,
                    ErrorMessage = string.Empty,
                    ValidationErrorType = ValidationErrorType.Success,
                    ColumnName = FieldTitle
                };
            }
            else
            {
                return new FieldValidationMessage
                {
                    ValidationSuccess = false,
                    ErrorMessage = "Valid input for true is '1' and for false is '0'",
                    ValidationErrorType = ValidationErrorType.Invalid,
                    ColumnName = FieldTitle
                };
            }
        }

        /// <summary>
        ///     validates email
        /// </summary>
        /// <param name="cellFieldValue"></param>
        /// <param name="FieldTitle"></param>
        /// <returns></returns>
        private static FieldValidationMessage ValidateEmail(string cellFieldValue, string FieldTitle)
        {
            // The pattern needs a local part of letters, digits or ._%+-, an @, a host of letters,
            // digits, dots or hyphens, then a dot and two to six letters, ignoring case. A name
            // ending in a seven-letter suffix fails, and so does text with spaces.
            Regex regex = new Regex(@"^[A-Z0-9._%+-]+@[A-Z0-9.-]+\.[A-Z]{2,6}$", RegexOptions.IgnoreCase);

            if (!regex.IsMatch(cellFieldValue))
            {
                return new FieldValidationMessage
                {
                    ValidationSuccess = false,
                    ErrorMessage = "Please enter a Valid Email Address",
                    ValidationErrorType = ValidationErrorType.Invalid,
                    ColumnName = FieldTitle
                };
            }
            else
            {
                return new FieldValidationMessage
                {
                    ValidationSuccess = true,
                    ErrorMessage = string.Empty,
                    ValidationErrorType = ValidationErrorType.Success,
                    ColumnName = FieldTitle
                };
            }
        }

        /// <summary>
        ///     validates date time
        /// </summary>
        /// <param name="cellFieldValue"></param>
        /// <param name="FieldTitle"></param>
        /// <returns></returns>
        private static FieldValidationMessage ValidateDateTime(string cellFieldValue, string FieldTitle)
        {
            // Accepts whatever DateTime.TryParse accepts under the current culture. Unlike
            // ValidateDate, there is no fallback for a plain number.
            if (DateTime.TryParse(cellFieldValue, out DateTime result))
            {
                return new FieldValidationMessage
                {
                    ValidationSuccess = true,
                    ErrorMessage = string.Empty,
                    ValidationErrorType = ValidationErrorType.Success,
                    ColumnName = FieldTitle
                };
            }
            else
            {
                return new FieldValidationMessage
                {
                    ValidationSuccess = false,
                    ErrorMessage = "Invalid DateTime",
                    ValidationErrorType = ValidationErrorType.Invalid,
                    ColumnName = FieldTitle
                };
            }
        }

        /// <summary>
        ///     validates date
        /// </summary>
        /// <param name="cellFieldValue"></param>
        /// <param name="FieldTitle"></param>
        /// <returns></returns>
        private static FieldValidationMessage ValidateDate(string cellFieldValue, string FieldTitle)
        {
            // Text is tried as a date first; any double, such as an Excel date serial, is accepted
            // as a fallback.
            if (DateTime.TryParse(cellFieldValue, out DateTime result))
            {
                return new FieldValidationMessage
                {
                    ValidationSuccess = true,
                    ErrorMessage = string.Empty,
                    ValidationErrorType = ValidationErrorType.Success,
                    ColumnName = FieldTitle
                };
            }
            else if (double.TryParse(cellFieldValue, out double d))
            {
                return new FieldValidationMessage
                {
                    ValidationSuccess = true,
                    ErrorMessage = string.Empty,
                    ValidationErrorType = ValidationErrorType.Success,
                    ColumnName = FieldTitle
                };
            }
            else
            {

                return new FieldValidationMessage
                {
                    ValidationSuccess = false,
                    ErrorMessage = "Invalid DateTime",
                    ValidationErrorType = ValidationErrorType.Invalid,
                    ColumnName = FieldTitle
                };
            }

        }

        /// <summary>
        ///     validates time
        /// </summary>
        /// <param name="cellFieldValue"></param>
        /// <param name="FieldTitle"></param>
        /// <returns></returns>
        private static FieldValidationMessage ValidateTime(string cellFieldValue, string FieldTitle)
        {
            // A Time attribute accepts anything DateTime.TryParse accepts, full dates included. As
            // in ValidateDateTime, there is no fallback for a plain number.
            if (DateTime.TryParse(cellFieldValue, out DateTime result))
            {
                return new FieldValidationMessage
                {
                    ValidationSuccess = true,
                    ErrorMessage = string.Empty,
                    ValidationErrorType = ValidationErrorType.Success,
                    ColumnName = FieldTitle
                };
            }
            else
            {
                return new FieldValidationMessage
                {
                    ValidationSuccess = false,
                    ErrorMessage = "Invalid Time",
                    ValidationErrorType = ValidationErrorType.Invalid,
                    ColumnName = FieldTitle
                };
            }
        }





        /// <summary>
        ///     checks cell is null value
        /// </summary>
        /// <param name="cellRange"></param>
        /// <returns></returns>
        private static bool CheckForNull(Microsoft.Office.Interop.Excel.Range cellRange)
        {
            // Null, empty and whitespace-only values count as empty; the whitespace test alone
            // would also cover empty text. A numeric 0 becomes "0" and is not empty.
            if (cellRange.Value2 == null)
            {
                return true;
            }
            else if (string.IsNullOrEmpty(Convert.ToString(cellRange.Value2)) || string.IsNullOrWhiteSpace(Convert.ToString(cellRange.Value2)))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        ///     sets require value on cells
        /// </summary>
        /// <param name="Target"></param>
        private static void SetRequired(Microsoft.Office.Interop.Excel.Range Target)
        {
            // Detaching the sheet-change event before the write matches the clearing step in
            // ValidateCell, so the placeholder write does not reach the handler that ExcelManager
            // attaches. The event is attached again at the end.
            ExcelManager.RemoveEventOnActiveSheetChange();
            Target.Value2 = "**Required**";

            // The model is found by the name ExcelManager.GetSheetID returns, without reference to
            // Target's worksheet.
            var sheet = ExcelModels.SheetModels.FirstOrDefault(c => c.Name == ExcelManager.GetSheetID());
            int index = ExcelManager.GetCellIndex((Target.Address[System.Type.Missing, System.Type.Missing, Microsoft.Office.Interop.Excel.XlReferenceStyle.xlA1, System.Type.Missing, System.Type.Missing]));
            var col = sheet.GetCol(Target.Row, index);
            // The column model gets the same placeholder in both Value and InitialValue, so the
            // model matches the text now in the cell.
            col.Value = "**Required**";
            col.InitialValue = "**Required**";
            ExcelManager.AddEventOnActiveSheetChange();
        }
    }
}
