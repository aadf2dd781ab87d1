using Microsoft.Office.Interop.Excel;
using Microsoft.Office.Tools.Excel;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Web.UI.WebControls;
using System.Windows.Forms;
using WelraLix.ExcelAddIn.Models;

namespace WelraLix.ExcelAddIn
{
    public partial class ExcelManager
    {
        /// <summary>
        /// Builds the ordered column list into meta (keys become headers, values start empty) and
        /// returns a parallel array giving, per column, the comma-joined names of the asset classes
        /// that own it. The caller's field-name list is mutated.
        /// </summary>
        public static string[] GetAssetClassFieldsFromDefinition(AssetClassMetaResponse assetResultsStringResponse, List<string> assetMetaFieldNames, ref Dictionary<string, string> meta)
        {
            List<AssetClassDetail> responseContent = assetResultsStringResponse.controlstructures;
            if (!assetResultsStringResponse.showUnitID)
            {
                assetMetaFieldNames.Remove("UnitID");
                assetMetaFieldNames.Remove("ParentUnitID");
            }

            // All() returns true for an empty controlstructures list, so with no classes Lat and
            // Lon are not appended.
            bool AllTypesShowLatLon = responseContent.All(c => c.ShowLatLon);

            if (!AllTypesShowLatLon)
            {
                assetMetaFieldNames.Add("Lat");
                assetMetaFieldNames.Add("Lon");
            }

            foreach (var field in assetMetaFieldNames)
            {
                try
                {
                    // Lat and Lon only reach this point as names that were already in the list,
                    // and they are dropped when every class shows location itself.
                    if ((field == "Lat" || field == "Lon") && AllTypesShowLatLon)
                    {
                        continue;
                    }

                    // A generic meta field is skipped when an active attribute of any class
                    // already has the same title, so the class attribute supplies that column and
                    // no duplicate key is added.
                    if (responseContent.SelectMany(sm => sm.Attributes.Where(s => s.IsActive).Select(s => s.FieldTitle)).Any(a => a == field))
                    {
                        continue;
                    }

                    // Dictionary.Add throws on a duplicate key; the catch below turns a repeated
                    // field name into a skip instead of an abort.
                    meta.Add(field, string.Empty);

                }
                catch (Exception)
                {
                    continue;
                }
            }


            foreach (var structure in responseContent.OrderBy(o => o.Name))
            {
                // Heading attributes are layout-only and never become columns. Within a class,
                // columns follow OrderIndex; classes are taken by Name.
                foreach (var structureAttribute in structure.Attributes.Where(o => o.FieldType.ToLower() != "heading").OrderBy(o => o.OrderIndex))
                {
                    // The first class to claim a title wins, so a shared field becomes a single
                    // column placed where its alphabetically first class lists it.
                    if (meta.ContainsKey(structureAttribute.FieldTitle))
                    {
                        continue;
                    }

                    // Without the setting, attributes whose visibility rule resolves to hidden
                    // ("HIDE|TRUE" or "SHOW|FALSE", compared case-insensitively) are left out of
                    // the sheet.
                    if (!Properties.Settings.Default.CAN_VIEW_HIDDEN_FIELDS && structureAttribute.IsVisibilityConditional && (structureAttribute.VisibilityCriteria?.ToUpper() == "HIDE|TRUE" || structureAttribute.VisibilityCriteria?.ToUpper() == "SHOW|FALSE"))
                    {
                        continue; //userSettings does not have access to CAN_VIEW_HIDDEN_FIELDS and needs to omit hiddenFields
                    }

                    else if (!structureAttribute.IsActive)
                    {
                        continue;
                    }


                    // Unlike the first loop, this Add has no catch, so a title repeated within one
                    // class after passing the checks above throws.
                    meta.Add(structureAttribute.FieldTitle, string.Empty);

                    if (structureAttribute.FieldType == "Multiple Choice" && structureAttribute.ListOptions.Any(l => l.IsImpersonate))
                    {
                        meta.Add(structureAttribute.FieldTitle + " Alternate Name", string.Empty);
                    }
                }
            }

            // int.Parse throws if the BillingAccountId setting is empty or not numeric.
            if (int.Parse(Properties.Settings.Default.BillingAccountId) == 46)
            {
                meta.Add("LastSampleStatus", string.Empty);
                meta.Add("LastSampledDate", string.Empty);
            }

            // These audit columns always come last; Add throws if a class attribute already used
            // one of these titles.
            meta.Add("CreatedBy", string.Empty);
            meta.Add("CreatedDate", string.Empty);
            meta.Add("LastModifiedDate", string.Empty);

            int i = 0;
            string[] AssetTypes = new string[meta.Count];

            foreach (var item in meta)
            {

                // Attributes are matched here by FieldTitle alone, without the IsActive filter, so
                // a field owned by several classes lists every class name, e.g. "Hydrant,Valve".
                var assetTypeForCurrentField = responseContent.Where(c => c.Attributes.Any(a => a.FieldTitle == item.Key)).Select(s => s.Name);
                if (assetTypeForCurrentField != null && assetTypeForCurrentField.Any())
                {
                    // Each slot in the returned array lines up by position with the key enumerated
                    // from meta, so the array must be built from the same dictionary, in the same
                    // order, as the column headers.
                    AssetTypes[i] = String.Join(",", assetTypeForCurrentField.Distinct().OrderBy(c => c).ToArray());

                    //--- Impersonation Reference ---
                    var concatenatedFieldNameClassName = responseContent
                        .Where(c => c.Attributes.Any(a => a.FieldTitle == item.Key && a.FieldType == "Multiple Choice" && a.ListOptions.Any(l => l.IsImpersonate)))
                        .Select(s => s.Name).Distinct().OrderBy(o => o).ToList();


                    if (concatenatedFieldNameClassName.Any())
                    {
                        // The alternate-name column is added to meta straight after its base
                        // field, so it occupies the slot at i + 1; this write relies on that order
                        // and is overwritten if the next field also matches.
                        AssetTypes[i + 1] = string.Join(",", concatenatedFieldNameClassName.ToArray());
                    }
                }
                i++;
            }
            return AssetTypes;
        }

        // Application Data Methods and Tracker Classes

        /// <summary>
        /// Add structure that holds data about which Excel Rows have been modified so we know which rows to send back to WelraLix
        /// </summary>
        /// <param name="sheetName">The current active sheet in Excel</param>
        /// <param name="useCurrentSheet">decides if we will be use the current sheet as a reference</param>     
        public static void AddModifiedRows(int row, string sheetName = "Sheet1", bool useCurrentSheet = false)
        {
            if (useCurrentSheet)
            {
                // GetSheetID returns an empty string rather than null when the active sheet
                // carries no SheetID yet, so the emptiness check is what keeps the passed name in
                // that case.
                var sheetID = GetSheetID();
                if (!string.IsNullOrEmpty(sheetID))
                {
                    sheetName = sheetID;
                }
            }

            if (!ExcelModels.ModifiedSheetsModel.ContainsKey(sheetName))
            {
                ExcelModels.ModifiedSheetsModel.Add(sheetName, new List<int>());
            }

            List<int> currentSheetModifications = ExcelModels.ModifiedSheetsModel[sheetName];

            // Each row is recorded at most once per sheet, so counts reflect distinct rows.
            if (!currentSheetModifications.Contains(row))
            {
                currentSheetModifications.Add(row);
            }
        }

        /// <summary>
        ///  Get structure that holds data about which Excel Rows have been modified so we know which rows to send back to WelraLix
        /// </summary>
        /// <param name="sheetName">The current active sheet in Excel</param>
        /// <param name="useCurrentSheet">decides if we will be use the current sheet as a reference</param>  
        /// <returns></returns>
        public static List<int> GetModifiedRows(string sheetName = "Sheet1", bool useCurrentSheet = false)
        {
            sheetName = ExcelManager.GetSheetName(sheetName, useCurrentSheet);
            // A missing sheet yields a fresh list that is not stored, so adding to it has no
            // effect on the tracker.
            return ExcelModels.ModifiedSheetsModel.GetValueOrDefault(sheetName, new List<int>());
        }

        /// <summary>
        /// Returns the number of modified rows accross all worksheets
        /// </summary>
        /// <returns>Number of modified rows</returns>
        public static int GetModifiedRowCount()
        {
            int count = 0;

            foreach (var key in ExcelModels.ModifiedSheetsModel.Keys)
            {
                count += ExcelModels.ModifiedSheetsModel[key].Count;
            }

            return count;
        }

        /// <summary>
        ///  Undo a modfied rows by id from the  structure that holds data about which Excel Rows have been modified so we know which rows to send back to WelraLix
        /// </summary>
        /// <param name="Rows">Rows ids</param>
        /// <param name="sheetName">The current active sheet in Excel</param>
        /// <param name="useCurrentSheet">decides if we will be use the current sheet as a reference</param>  
        public static void UndoModifyRows(List<int> Rows, string sheetName = "Sheet1", bool useCurrentSheet = true)
        {
            List<int> currentModifiedRows = null;
            // The ?? only falls back on null; an empty ID from GetSheetID becomes the key, unlike
            // AddModifiedRows which also treats empty as missing.
            sheetName = !useCurrentSheet ? sheetName : GetSheetID() ?? sheetName;

            if (ExcelModels.ModifiedSheetsModel.ContainsKey(sheetName))
            {
                currentModifiedRows = ExcelModels.ModifiedSheetsModel[sheetName];
                foreach (int row in Rows)
                {
                    currentModifiedRows.Remove(row);
                }
            }
        }

        /// <summary>
        ///  ReArrenges the keys (rows) after deleting a row
        /// </summary>
        /// <param name="deletedRow">Row id</param>
        /// <param name="sheetName">The current active sheet in Excel</param>
        /// <param name="useCurrentSheet">decides if we will be use the current sheet as a reference</param>        
        /// <param name="changeOrder">decides if we subtract 1 to rows after the deleted row</param>        
        public static void ResetModifyRowsAfterDeleteRow(int deletedRow, string sheetName = "Sheet1", bool useCurrentSheet = true, bool changeOrder = true)
        {
            List<int> currentModifiedRows = null;
            sheetName = !useCurrentSheet ? sheetName : GetSheetID() ?? sheetName;

            if (ExcelModels.ModifiedSheetsModel.ContainsKey(sheetName))
            {
                currentModifiedRows = ExcelModels.ModifiedSheetsModel[sheetName];

                #region remove deleted row

                if (currentModifiedRows.Contains(deletedRow))
                {
                    currentModifiedRows.Remove(deletedRow);
                }

                #endregion

                #region rearrange rows after deleted row

                if (changeOrder)
                {
                    // Rows below the deleted one shift up by one so indexes keep matching the
                    // sheet after Excel closes the gap. Example: with row 5 deleted, tracked rows
                    // 3 and 8 become 3 and 7.
                    for (int i = 0; i < currentModifiedRows.Count; i++)
                    {
                        if (deletedRow < currentModifiedRows[i])
                        {
                            currentModifiedRows[i] = currentModifiedRows[i] - 1;
                        }
                    }
                }

                #endregion
            }
        }

        /// <summary>
        ///  ReArrenges the keys (rows) after deleting a row
        /// </summary>
        /// <param name="deletedRows">Row ids</param>
        /// <param name="sheetName">The current active sheet in Excel</param>
        /// <param name="useCurrentSheet">decides if we will be use the current sheet as a reference</param>        
        public static void ResetModifyRowsAfterDeleteRow(List<int> deletedRows, string sheetName = "Sheet1", bool useCurrentSheet = true)
        {
            List<int> currentModifiedRows = null;
            sheetName = !useCurrentSheet ? sheetName : GetSheetID() ?? sheetName;

            if (ExcelModels.ModifiedSheetsModel.ContainsKey(sheetName))
            {
                currentModifiedRows = ExcelModels.ModifiedSheetsModel[sheetName];

                #region removed all the rows that are getting deleted in the modified rows tracker

                foreach (var deletedRow in deletedRows)
                {
                    if (currentModifiedRows.Contains(deletedRow))
                    {
                        currentModifiedRows.Remove(deletedRow); //remvoe the rows getting deleted
                    }
                }

                #endregion

                #region rearrange rows after deleted row

                // Each tracked row drops by the number of deleted rows above it. Example: deleting
                // 4 and 6 turns tracked row 9 into 7, while row 5 becomes 4.
                for (int i = 0; i < currentModifiedRows.Count; i++)
                {
                    int trackedRow = currentModifiedRows[i];
                    foreach (var deletedRow in deletedRows)
                    {
                        if (deletedRow < trackedRow)
                        {
                            currentModifiedRows[i] = currentModifiedRows[i] - 1; //change the rows that come after this deleted row
                        }
                    }
                }

                #endregion
            }
        }


        /// <summary>
        /// Resets the modified rows tracker for a sheet
        /// </summary>  
        public static void UndoAllModifiedRows(string sheetName = "Sheet1", bool useCurrentSheet = true)
        {
            sheetName = !useCurrentSheet ? sheetName : GetSheetID() ?? sheetName;

            if (ExcelModels.ModifiedSheetsModel.ContainsKey(sheetName))
            {
                // The sheet entry is kept with an empty list, so later adds go to the same key.
                ExcelModels.ModifiedSheetsModel[sheetName] = new List<int>();
            }
        }

        /// <summary>
        /// Used to log data about which Column is causing a row to be invalid and stores it in a Row-Columns structure
        /// </summary>
        /// <param name="row">invalid row</param>
        /// <param name="countErrorsInRow">out variable with the number of errors in the row</param>
        /// <param name="column">column causing the error</param>
        /// <param name="addErrorColumn">to decide weather to add or remove a column from being logged as invalid from the Row-Column structure</param>        
        public static void LogErrorColumn(int row, ref int countErrorsInRow, string column, bool addErrorColumn = true, string sheetName = "Sheet1", bool useCurrentSheet = false)
        {
            // A fresh list is used only when the row has no entry yet; for an existing row the
            // stored list is changed in place.
            List<string> errors = new List<string>();
            sheetName = !useCurrentSheet ? sheetName : GetSheetID() ?? sheetName;

            if (!ExcelModels.SheetErrorsModel.ContainsKey(sheetName))
            {
                ExcelModels.SheetErrorsModel.Add(sheetName, new Dictionary<int, List<string>>());
            }

            Dictionary<int, List<string>> columns = ExcelModels.SheetErrorsModel[sheetName];

            // Removing a column from a row with no entry does nothing and reports zero errors.
            if (!columns.ContainsKey(row))
            {
                if (addErrorColumn)
                {
                    if (!errors.Contains(column))
                    {
                        errors.Add(column);
                        columns.Add(row, errors);
                    }
                }
            }
            else
            {
                if (addErrorColumn)
                {
                    errors = columns[row];
                    if (!errors.Contains(column))
                    {
                        errors.Add(column);
                    }
                }
                else
                {
                    errors = columns[row];
                    if (errors.Contains(column))
                    {
                        errors.Remove(column);
                    }
                }
            }
            // A row whose last error column is removed keeps its entry with an empty list; callers
            // judge validity from this count, not from key presence.
            countErrorsInRow = errors.Count;
        }

        /// <summary>
        /// Clears errors for a given list of rows
        /// </summary>
        /// <param name="Rows">List of Rows ids</param>
        /// <param name="sheetName">The current active sheet in Excel</param>
        /// <param name="useCurrentSheet">decides if we will be use the current sheet as a reference</param>  
        public static void ClearRowErrors(List<int> Rows, string sheetName = "Sheet1", bool useCurrentSheet = false)
        {
            Dictionary<int, List<string>> columns = null;
            sheetName = !useCurrentSheet ? sheetName : GetSheetID() ?? sheetName;

            if (ExcelModels.SheetErrorsModel.ContainsKey(sheetName))
            {
                columns = ExcelModels.SheetErrorsModel[sheetName];

                foreach (int row in Rows)
                {
                    if (columns.ContainsKey(row))
                    {
                        columns.Remove(row);
                    }
                }
            }
        }

        /// <summary>
        /// rearrange the errors after a row gets deleted
        /// </summary>
        /// <param name="Row">row that got deleted</param>
        /// <param name="sheetName">The current active sheet in Excel</param>
        /// <param name="useCurrentSheet">decides if we will be use the current sheet as a reference</param>  
        public static void ResetRowErrorsOrder(int Row, string sheetName = "Sheet1", bool useCurrentSheet = false, bool changeOrder = true)
        {
            Dictionary<int, List<string>> rowErrors = null;
            sheetName = !useCurrentSheet ? sheetName : GetSheetID() ?? sheetName;
            sheetName = !useCurrentSheet ? sheetName : GetSheetID() ?? sheetName;

            if (ExcelModels.SheetErrorsModel.ContainsKey(sheetName))
            {
                rowErrors = ExcelModels.SheetErrorsModel[sheetName];

                #region remove deleted errors

                if (rowErrors.ContainsKey(Row))
                {
                    rowErrors.Remove(Row);
                }

                #endregion

                #region rearrange remaining rowerrors

                if (changeOrder)
                {
                    // Keys are snapshotted in ascending order before moving entries. Going from
                    // lowest to highest, each key is moved to key minus one only after the lower
                    // key has already moved, so no entry is overwritten.
                    List<int> currentRowErrorsRows = rowErrors.Keys.OrderBy(k => k).ToList();

                    for (int i = 0; i < currentRowErrorsRows.Count; i++)
                    {
                        if (Row < currentRowErrorsRows[i])
                        {
                            List<string> currentData = rowErrors[currentRowErrorsRows[i]];
                            rowErrors.Remove(currentRowErrorsRows[i]);

                            int newRow = currentRowErrorsRows[i] - 1;
                            rowErrors[newRow] = currentData;
                        }
                    }
                }

                #endregion
            }
        }

        /// <summary>
        /// rearrange the errors after rows get deleted
        /// </summary>
        /// <param name="DeletedRows">rows that got deleted</param>
        /// <param name="sheetName">The current active sheet in Excel</param>
        /// <param name="useCurrentSheet">decides if we will be use the current sheet as a reference</param>  
        public static void ResetRowErrorsOrder(List<int> DeletedRows, string sheetName = "Sheet1", bool useCurrentSheet = false, bool changeOrder = true)
        {
            Dictionary<int, List<string>> rowErrors = null;
            sheetName = !useCurrentSheet ? sheetName : GetSheetID() ?? sheetName;
            sheetName = !useCurrentSheet ? sheetName : GetSheetID() ?? sheetName;

            if (ExcelModels.SheetErrorsModel.ContainsKey(sheetName))
            {
                rowErrors = ExcelModels.SheetErrorsModel[sheetName];

                #region remove deleted errors

                foreach (var row in DeletedRows)
                {
                    if (rowErrors.ContainsKey(row))
                    {
                        rowErrors.Remove(row);

                    }
                }

                #endregion

                #region rearrange remaining rowerrors

                // Each remaining row moves up by the count of deleted rows above it. Example:
                // deleting 2 and 4 moves errors on row 7 to row 5. Ascending order means the
                // target key has already been vacated.
                var currentRowErrorsRows = rowErrors.Keys.OrderBy(k => k).ToList();
                for (int i = 0; i < currentRowErrorsRows.Count; i++)
                {
                    int lowerRows = 0;
                    foreach (var Row in DeletedRows)
                    {
                        if (Row < currentRowErrorsRows[i])
                        {
                            lowerRows++;
                        }
                    }
                    // Rows with no deleted row above them are removed and written back under the
                    // same key, which leaves them unchanged.
                    List<string> currentData = rowErrors[currentRowErrorsRows[i]];

                    rowErrors.Remove(currentRowErrorsRows[i]);

                    int newRow = currentRowErrorsRows[i] - lowerRows;
                    rowErrors[newRow] = currentData;

                }

                #endregion
            }
        }



        /// <summary>
        /// Retruns the error structure
        /// </summary>
        /// <param name="sheetName">The current active sheet in Excel</param> 
        /// <param name="useCurrentSheet">decides if we will be use the current sheet as a reference</param>    
        public static Dictionary<int, List<string>> GetErrors(string sheetName = "Sheet1", bool useCurrentSheet = true)
        {
            sheetName = !useCurrentSheet ? sheetName : GetSheetID() ?? sheetName;
            return ExcelModels.SheetErrorsModel.GetValueOrDefault(sheetName, new Dictionary<int, List<string>>());
        }

        /// <summary>
        /// Retruns the sheet name/id
        /// </summary>
        /// <param name="sheetName">user input</param>        
        /// <param name="useCurrentSheet">decides if it will return the current sheet id</param>    
        public static string GetSheetName(string sheetName = "Sheet1", bool useCurrentSheet = false)
        {
            // Shared resolver for the sheet key: the given name, or the active sheet's SheetID
            // when asked to use the current sheet.
            return !useCurrentSheet ? sheetName : GetSheetID() ?? sheetName;
        }


        /// <summary>
        /// Removes all the errors in the structure
        /// </summary>
        /// <param name="sheetName">The current active sheet in Excel</param>  
        /// <param name="useCurrentSheet">decides if we will be use the current sheet as a reference</param>  
        public static void ClearErrors(string sheetName = "Sheet1", bool useCurrentSheet = true)
        {
            sheetName = !useCurrentSheet ? sheetName : GetSheetID() ?? sheetName;
            if (ExcelModels.SheetErrorsModel.ContainsKey(sheetName))
            {
                ExcelModels.SheetErrorsModel[sheetName] = new Dictionary<int, List<string>>();
            }
        }

        /// <summary>
        /// Returns the structure about the current asset class
        /// </summary>
        /// <returns>List of AssetClassDetail</returns>
        public static List<AssetClassDetail> GetAssetClassMetaForCurrentSheet(string sheetName = "Sheet1", bool useCurrentSheet = true)
        {
            sheetName = !useCurrentSheet ? sheetName : GetSheetID() ?? sheetName;
            // Unknown sheets get a new empty list that is not stored in the model.
            return ExcelModels.AssetClassDetailsModel.GetValueOrDefault(sheetName, new List<AssetClassDetail>());
        }

        /// <summary>
        /// Returns the structure about the current selected accounts
        /// </summary>
        /// <returns>List of ExcelAccount</returns>
        public static List<ExcelAccount> GetSelectedAccountForCurrentSheet(string sheetName = "Sheet1", bool useCurrentSheet = true)
        {
            sheetName = !useCurrentSheet ? sheetName : GetSheetID() ?? sheetName;
            return ExcelModels.SelectedAccounts.GetValueOrDefault(sheetName, new List<ExcelAccount>());
        }

        /// <summary>
        /// Refresh the amount of rows on the current sheet
        /// </summary>   
        public static void UpdateNumberOfRowsForSheet(int RowCount, string sheetName = "Sheet1", bool useCurrentSheet = false)
        {
            sheetName = GetSheetName(sheetName, useCurrentSheet);

            if (!ExcelModels.SheetRowCountModel.ContainsKey(sheetName))
            {
                ExcelModels.SheetRowCountModel.Add(sheetName, RowCount);
            }

            // The indexer alone would insert or replace; the Add branch before it only covers a
            // missing key.
            ExcelModels.SheetRowCountModel[sheetName] = RowCount;
        }

        /// <summary>
        /// Refresh cache from new asset class selection
        /// </summary>   
        public static void SetAssetClassFieldNamesModel(Dictionary<string, string> assetClassFieldNames, string sheetName = "Sheet1", bool useCurrentSheet = false)
        {
            sheetName = GetSheetName(sheetName, useCurrentSheet);

            if (!ExcelModels.AssetClassFieldNamesModel.ContainsKey(sheetName))
            {
                ExcelModels.AssetClassFieldNamesModel.Add(sheetName, assetClassFieldNames);
            }

            ExcelModels.AssetClassFieldNamesModel[sheetName] = assetClassFieldNames;
        }

        public static Dictionary<string, string> GetAssetClassFieldNamesModel(string sheetName = "Sheet1", bool useCurrentSheet = false)
        {
            sheetName = GetSheetName(sheetName, useCurrentSheet);
            return ExcelModels.AssetClassFieldNamesModel.GetValueOrDefault(sheetName, new Dictionary<string, string>());
        }

        /// <summary>
        /// Refresh the amount of columns on the current sheet
        /// </summary>   
        public static void UpdateColumnsCountForSheet(int NumberOfColumns, string sheetName = "Sheet1", bool useCurrentSheet = false)
        {
            sheetName = GetSheetName(sheetName, useCurrentSheet);

            if (!ExcelModels.SheetColumnCountModel.ContainsKey(sheetName))
            {
                ExcelModels.SheetColumnCountModel.Add(sheetName, NumberOfColumns);
            }
            ExcelModels.SheetColumnCountModel[sheetName] = NumberOfColumns;
        }

        /// <summary>
        /// Returns the number of rows for the current sheet
        /// </summary>  
        /// <returns>returns the number of rows</returns>  
        public static int GetRowsCountForCurrentSheet(string sheetName = "Sheet1", bool useCurrentSheet = false)
        {
            return ExcelModels.SheetRowCountModel.GetValueOrDefault(GetSheetName(sheetName, useCurrentSheet), 0);
        }

        /// <summary>
        /// Returns the number of columns for the current sheet
        /// </summary>  
        /// <returns>returns the number of columns</returns>  
        public static int GetColumnsCountForCurrentSheet(string sheetName = "Sheet1", bool useCurrentSheet = false)
        {
            return ExcelModels.SheetColumnCountModel.GetValueOrDefault(GetSheetName(sheetName, useCurrentSheet), 0);
        }

        /// <summary>
        /// Set the current sheet custom ID
        /// </summary>  
        public static void SetSheetID(dynamic worksheet)
        {
            // The SheetID custom property keeps tracker keys stable when the sheet's visible name
            // changes later; it is seeded from the name at first sight.
            string SheetID = string.Empty;

            if (worksheet.CustomProperties != null)
            {
                foreach (var item in worksheet.CustomProperties)
                {
                    if (item.Name == "SheetID")
                    {
                        SheetID = item.Value;
                    }
                }

                if (string.IsNullOrEmpty(SheetID))
                {
                    worksheet.CustomProperties.Add("SheetID", worksheet.Name);
                }
            }
        }

        /// <summary>
        /// Returns the current sheet ID
        /// </summary>  
        public static string GetSheetID()
        {
            // Reading the ID of the active sheet also creates the property if absent, but this
            // call still returns an empty string on that first read.
            dynamic worksheet = Globals.ThisAddIn.Application.ActiveSheet;
            string SheetID = string.Empty;

            if (worksheet != null)
            {
                if (worksheet.CustomProperties != null)
                {
                    foreach (var item in worksheet.CustomProperties)
                    {
                        if (item.Name == "SheetID")
                        {
                            SheetID = item.Value;
                        }
                    }
                    if (string.IsNullOrEmpty(SheetID))
                    {
                        worksheet.CustomProperties.Add("SheetID", worksheet.Name);
                    }
                }
            }

            return SheetID;
        }

        public static string GetSheetIDFromWorkSheet(dynamic worksheet)
        {
            string SheetID = string.Empty;

            if (worksheet != null)
            {
                if (worksheet.CustomProperties != null)
                {
                    foreach (var item in worksheet.CustomProperties)
                    {
                        if (item.Name == "SheetID")
                        {
                            SheetID = item.Value;
                        }
                    }
                    if (string.IsNullOrEmpty(SheetID))
                    {
                        // Same as GetSheetID: the first call on an untagged sheet adds the
                        // property and returns empty.
                        worksheet.CustomProperties.Add("SheetID", worksheet.Name);
                    }
                }
            }

            return SheetID;
        }



        /// <summary>
        /// Returns the current Excel Worksheet
        /// </summary> 
        public static Microsoft.Office.Tools.Excel.Worksheet GetActiveSheet()
        {
            return Globals.Factory.GetVstoObject(Globals.ThisAddIn.Application.ActiveWorkbook.ActiveSheet);
        }

        /// <summary>
        /// Returns the Excel Worksheet by name
        /// </summary> 
        public static Microsoft.Office.Tools.Excel.Worksheet GetWorkSheetByName(string Name)
        {
            return Globals.Factory.GetVstoObject(Globals.ThisAddIn.Application.Worksheets[Name]);
        }

        /// <summary>
        /// Returns the current Excel Workbook
        /// </summary> 
        public static Microsoft.Office.Tools.Excel.Workbook GetWorkBook()
        {
            return Globals.Factory.GetVstoObject(Globals.ThisAddIn.Application.ActiveWorkbook);
        }

        /// <summary>
        /// Change the current active cell or cell range styling (Font)
        /// </summary> 
        public static void AddCellFontStyling(Microsoft.Office.Interop.Excel.Range range, int fontSize, int red, int green, int blue, bool fontweight_Bold = false)
        {
            try
            {
                // Interop calls can fail while Excel is busy, so styling is retried (three
                // attempts, 500 ms apart) and a final failure is swallowed so the sheet still
                // loads.
                Function.Try(() =>
                {
                    range.Font.Size = fontSize;
                    range.Font.Bold = fontweight_Bold;
                    range.Font.Color = System.Drawing.ColorTranslator.ToOle(System.Drawing.Color.FromArgb(red, green, blue));
                }, 3, 500);
            }
            catch (Exception)
            {

            }
        }

        public static void AddCellFontStyling(Microsoft.Office.Interop.Excel.Range range, int fontSize, System.Drawing.Color color, bool fontweight_Bold = false)
        {
            try
            {
                Function.Try(() =>
                {
                    range.Font.Size = fontSize;
                    range.Font.Bold = fontweight_Bold;
                    range.Font.Color = System.Drawing.ColorTranslator.ToOle(color);
                }, 3, 500);
            }
            catch (Exception)
            {

            }
        }

        public static void AddCellColorStyling(Microsoft.Office.Interop.Excel.Range range, System.Drawing.Color color)
        {
            try
            {
                Function.Try(() =>
                {
                    range.Font.Color = System.Drawing.ColorTranslator.ToOle(color);
                }, 3, 500);
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// Change the current active cell or cell range styling (Border)
        /// </summary>   
        public static void AddCellBorderStyling(Microsoft.Office.Interop.Excel.Range range, Microsoft.Office.Interop.Excel.XlLineStyle lineStyle, Microsoft.Office.Interop.Excel.XlBorderWeight borderWeight, int red, int green, int blue)
        {
            try
            {
                Function.Try(() =>
                {
                    // Borders are cleared first so the new line style replaces any existing edges
                    // instead of mixing with them.
                    range.Borders.LineStyle = Microsoft.Office.Interop.Excel.XlLineStyle.xlLineStyleNone;
                    range.Borders.LineStyle = lineStyle;
                    range.Borders.Weight = borderWeight;
                    range.Borders.Color = System.Drawing.ColorTranslator.ToOle(System.Drawing.Color.FromArgb(red, green, blue));
                }, 3, 500);
            }
            catch (Exception)
            {

            }

        }

        public static void AddCellBorderStyling(Microsoft.Office.Interop.Excel.Range range, Microsoft.Office.Interop.Excel.XlLineStyle lineStyle, Microsoft.Office.Interop.Excel.XlBorderWeight borderWeight, System.Drawing.Color color)
        {
            try
            {
                Function.Try(() =>
                {
                    range.Borders.LineStyle = Microsoft.Office.Interop.Excel.XlLineStyle.xlLineStyleNone;
                    range.Borders.LineStyle = lineStyle;
                    range.Borders.Weight = borderWeight;
                    range.Borders.Color = System.Drawing.ColorTranslator.ToOle(color);
                }, 3, 500);
            }
            catch (Exception)
            {

            }

        }

        /// <summary>
        /// Change the current active cell or cell range styling (Interior)
        /// </summary> 
        public static void AddCellInteriorStyling(Microsoft.Office.Interop.Excel.Range range, int red, int green, int blue)
        {
            // No catch here, so a failure after the retries reaches the caller.
            Function.Try(() =>
            {
                range.Interior.Color = System.Drawing.ColorTranslator.ToOle(System.Drawing.Color.FromArgb(red, green, blue));

            }, 3, 500);

        }
        public static void AddCellInteriorStyling(Microsoft.Office.Interop.Excel.Range range, System.Drawing.Color color)
        {
            Function.Try(() =>
            {
                range.Interior.Color = System.Drawing.ColorTranslator.ToOle(color);

            }, 3, 500);

        }

        /// <summary>
        /// function encapsulating everything we need to setup an Asset List sheet for upload
        /// </summary> 
        public static void SetupSheet(string Name)
        {
            Function.Try(() =>
            {
                // A non-empty active sheet is left untouched and a new sheet is added for the
                // upload; an empty active sheet is reused as it is.
                if (!ExcelManager.IsCurrentSheetEmpty())
                {
                    Microsoft.Office.Tools.Excel.Workbook workbook = GetWorkBook();
                    // Short pauses give Excel time to finish adding the sheet before it is counted
                    // and renamed.
                    Thread.Sleep(100);
                    var newSheet = workbook.Worksheets.Add();
                    Thread.Sleep(100);
                    int lastSheetNo = workbook.Worksheets.Count;
                    // Name worksheet
                    newSheet.Name = $"{Name}_{lastSheetNo}";
                }
            }, 3, 1000);


        }
        public static void CreateNewSheet(string Name)
        {
            Function.Try(() =>
            {
                Microsoft.Office.Tools.Excel.Workbook workbook = GetWorkBook();
                Thread.Sleep(100);
                // Adding after the last sheet puts the new sheet at the end of the tab order,
                // unlike SetupSheet which adds before the active sheet.
                Microsoft.Office.Interop.Excel.Worksheet newSheet = workbook.Worksheets.Add(After: workbook.Sheets[workbook.Sheets.Count]);
                Thread.Sleep(100);
                int lastSheetNo = workbook.Worksheets.Count;
                // Name worksheet
                newSheet.Name = $"{Name}_{lastSheetNo}";
            }, 3, 1000);
        }

        #region Tools

        /// <summary>
        /// returns if the current sheet is empty
        /// </summary>    
        public static bool IsCurrentSheetEmpty()
        {
            Microsoft.Office.Tools.Excel.Worksheet workSheet = GetActiveSheet();
            int columns = workSheet.UsedRange.Columns.Count;
            int rows = workSheet.UsedRange.Rows.Count;

            string cellValue = Convert.ToString(workSheet.UsedRange.Cells[1, 1].Value2);

            // UsedRange is at least one cell even on a blank sheet, so a 1x1 used range is empty
            // only when its one cell holds no value. A single row or column wider than one cell
            // counts as non-empty.
            if (columns > 1 && rows > 1)
            {
                return false;
            }
            else if (columns == 1 && rows == 1)
            {
                if (string.IsNullOrEmpty(cellValue)) return true;
                else return false;
            }
            else return false;
        }

        /// <summary>
        /// returns the the current column index from a cell reference
        /// </summary>   
        public static int GetCellIndex(string cellAddress)
        {
            // Expects an absolute address such as "$AB$12": after reversing the split, element 1
            // is the column letters. A relative address without '$' throws.
            string alphabet = cellAddress.Split('$').Reverse().ToArray()[1];
            int result = 0;

            for (int i = 0; i < alphabet.Length; i++)
            {
                char current = alphabet[i];
                // Base-26 with A=1, e.g. "AB" gives 1*26 + 2 = 28.
                result = result * 26 + Char.ToUpper(current) - 64;
            }

            return result;
        }

        /// <summary>
        /// Create a new Col object
        /// </summary>    
        public static Col CreateColumn(Row row, int index, string Name, string Value, ColType Type, ColDataType colDataType, bool isReadOnly = false, bool IsNew = false)
        {
            return new Col
            {
                Row = row,
                Index = index,
                Name = Name,
                DataType = colDataType,
                InitialValue = Value,
                PreviousValue = Value,
                Value = Value,
                Type = Type,
                IsNew = IsNew
            };
        }


        /// <summary>
        /// Converts the edit row to a object[,] Excel Array presentation to be attached to Excel
        /// </summary>    
        public static void ConvertToSheet(Microsoft.Office.Interop.Excel.Worksheet theSheet, int startRow, int startColumn, ref object[,] outputArray, List<int> stringLiterals = null, List<int> numberFields = null)
        {
            int m = outputArray.GetLength(0);
            int n = outputArray.GetLength(1);
            int endRow = startRow + m - 1;
            int endCol = startColumn + n - 1;

            dynamic formattingRange = theSheet.Range[theSheet.Cells[startRow, startColumn], theSheet.Cells[endRow, endCol]];

            #region set all formating to string value (text)

            // Text format is set before writing so Excel keeps values as typed (leading zeros, IDs
            // that look like dates or numbers).
            formattingRange.NumberFormat = "@";

            #endregion

            // Writing the whole array at once is one interop call instead of one per cell.
            formattingRange.Value2 = outputArray;

            #region set the remmaining fields as float (number) and not literals (text)

            if (numberFields != null)
            {
                for (int i = 0; i < numberFields.Count; i++)
                {
                    // numberFields holds absolute sheet column numbers, not offsets into
                    // outputArray.
                    int column = numberFields[i];
                    formattingRange = theSheet.Range[theSheet.Cells[startRow, column], theSheet.Cells[endRow, column]];
                    if (formattingRange != null && formattingRange.Value2 != null)
                    {
                        // Value2 of a multi-cell range comes back as a 1-based object[,]; a
                        // one-row range returns a single value, which is put into a 1-based 1x1
                        // array.
                        object[,] attachedValues = formattingRange.Value2 as object[,];
                        if (attachedValues == null)
                        {
                            attachedValues = (object[,])Array.CreateInstance(typeof(object), new[] { 1, 1 }, new[] { 1, 1 });
                            attachedValues[1, 1] = formattingRange.Value2;
                        }

                        int lbArray0 = attachedValues.GetLowerBound(0);
                        int ubArray0 = attachedValues.GetUpperBound(0);

                        for (int j = lbArray0; j <= ubArray0; j++)
                        {
                            // Cells that parse as double are stored as numbers so that switching
                            // the column to General shows them as numeric, not text.
                            if (attachedValues[j, 1] != null && double.TryParse(attachedValues[j, 1].ToString(), System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out double numberValue))
                            {
                                attachedValues[j, 1] = numberValue;
                            }
                        }
                        formattingRange.Value2 = attachedValues;
                    }
                    formattingRange.NumberFormat = "General";
                }
            }
            #endregion
        }

        /// <summary>
        /// Assign colors to an array of Cell coordinates that need to be marked as invalid
        /// </summary>  
        /// <param name="sheet">The current sheet being manipulated</param> 
        /// <param name="coordinates">A list of all the Item1:rows and Item2:columns <Item1 Item2> Eg A5 (100,1) </param>
        public static void ColorInvalidCells(Microsoft.Office.Interop.Excel.Worksheet sheet, List<Tuple<int, int>> coordinates)
        {
            // Addresses are joined into one union range per batch of 20 because the text passed to
            // Range has a length limit of 255 characters: 20 of the longest addresses ("XFD1048576")
            // and their commas take 219. One interop call per batch avoids per-cell calls.
            for (int i = 0; i < coordinates.Count; i += 20)
            {
                // We only highligh 20 cells at once to better handle performance
                var batch = coordinates.Skip(i).Take(20).ToList();
                // Compose the ranges e.g A2,B2,C2
                var sb = new System.Text.StringBuilder();
                foreach (var coord in batch)
                {
                    if (sb.Length > 0) sb.Append(",");
                    sb.Append(GetExcelColumnName(coord.Item2) + coord.Item1.ToString());
                }

                // change color
                Microsoft.Office.Interop.Excel.Range range = sheet.Range[sb.ToString()];
                if (range != null)
                {
                    range.Interior.Color = ColorTranslator.ToOle(Color.LightGray);
                }
            }
        }

        private static string GetExcelColumnName(int columnNumber)
        {
            string columnName = string.Empty;
            while (columnNumber > 0)
            {
                int modulo = (columnNumber - 1) % 26;
                columnName = Convert.ToChar(65 + modulo).ToString() + columnName;
                // Example: 28 gives modulo 1 ("B"), then (28-1)/26 = 1 gives "A", result "AB".
                columnNumber = (columnNumber - modulo) / 26;
            }
            return columnName;
        }

        /// <summary>
        /// Freeze header
        /// </summary>  
        public static void FreezeHeader(bool freeze)
        {
            dynamic worksheet = Globals.ThisAddIn.Application.ActiveSheet;
            int row = 3; //first row below the headers
            int column = 1;

            // Freeze panes split above and left of the active cell, so selecting row 3 column 1
            // keeps rows 1 and 2 in view.
            worksheet.Cells[row, column].Select();

            Globals.ThisAddIn.Application.ActiveWindow.FreezePanes = freeze;
        }


        /// <summary>
        /// Revert changes from the user if they tried to change unintended cells 
        /// </summary>  
        public static void RevertHeaderRowChanges(string sheetID, Microsoft.Office.Interop.Excel.Range range)
        {
            if (range.Row == Constants.AssetHeaderRows.AssetClass || range.Row == Constants.AssetHeaderRows.AssetFields)
            {
                var currentSheet = ExcelModels.SheetModels.Find(c => c.Name == sheetID);

                foreach (Microsoft.Office.Interop.Excel.Range item in range.Cells)
                {
                    // The change event is detached while writing the old value back, otherwise the
                    // write would fire this handler again.
                    RemoveEventOnActiveSheetChange();
                    int colIndex = ExcelManager.GetCellIndex(item.get_AddressLocal());

                    Col col = currentSheet.GetCol(item.Row, colIndex);
                    if (col != null)
                    {
                        // Only cells that have a Col model are restored, to the value they were
                        // loaded with.
                        var originalValue = col.InitialValue == null ? string.Empty : col.InitialValue.ToString();

                        var temp = item.Value2 == null ? string.Empty : item.Value2.ToString();
                        if (originalValue != temp)
                        {
                            item.Value2 = originalValue;

                            // Pasting over many header cells would raise one box per cell; this
                            // limits the warning to once per three seconds.
                            if (DateTime.Now > TimeWarningLastDisplayed.AddSeconds(3))
                            {
                                MessageBox.Show("Asset sheet header cells cannot be edited.", "Error", MessageBoxButtons.OK);
                                TimeWarningLastDisplayed = DateTime.Now;
                            }
                        }
                    }
                    AddEventOnActiveSheetChange();
                }

            }
        }
        private static DateTime TimeWarningLastDisplayed = DateTime.MinValue;


        /// <summary>
        /// Format a range of cells as a table  
        /// </summary>   
        public static void FormatRangeAsTable(Microsoft.Office.Interop.Excel.Worksheet worksheet, Microsoft.Office.Interop.Excel.Range range, string tableName)
        {
            Microsoft.Office.Interop.Excel.ListObjects listObjects = worksheet.ListObjects;

            // The name indexer throws for a missing table rather than returning null, so the tables
            // are looked through by name instead.
            if (listObjects.Count > 0 && listObjects.Cast<Microsoft.Office.Interop.Excel.ListObject>().Any(t => string.Equals(t.Name, tableName, StringComparison.OrdinalIgnoreCase)))
            {
                ResizeTable(worksheet, tableName, range);
            }
            else
            {
                Microsoft.Office.Interop.Excel.ListObject listObj = listObjects.Add(XlListObjectSourceType.xlSrcRange, range, Type.Missing, XlYesNoGuess.xlYes, Type.Missing);
                listObj.Name = tableName;
                // An empty style name leaves the table with no banding or colours, so the sheet's
                // own cell styling stays visible.
                listObj.TableStyle = string.Empty;
            }
        }

        /// <summary>
        /// Resize a tabled range of cells 
        /// </summary>   
        public static void ResizeTable(Microsoft.Office.Interop.Excel.Worksheet worksheet, string tableName, Microsoft.Office.Interop.Excel.Range range)
        {
            Microsoft.Office.Interop.Excel.ListObjects listObjects = worksheet.ListObjects;

            if (listObjects.Count > 0)
            {
                Microsoft.Office.Interop.Excel.ListObject listObj = listObjects[tableName];

                if (listObj == null)
                {
                    // Handle the situation where the table doesn't exist
                    return;
                }

                // Resize keeps the table's name and settings; the new range must keep the header
                // row in the same place.
                listObj.Resize(range);
            }
        }
        #endregion
    }
}
