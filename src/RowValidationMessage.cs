/*
 * Holds one row's validation outcome: its number and Excel range, and a row-level error with
 * column, cell address and type.
 */
using System;
using System.Collections.Generic;
using Excel = Microsoft.Office.Interop.Excel;

namespace WelraLix.ExcelAddIn
{
    public class RowValidationMessage
    {
        public int RowNumber { get; set; }
        public Excel.Range RowRange { get; set; }
        /// <summary>
        /// Collects the individual field results that belong to this row.
        /// </summary>
        public List<FieldValidationMessage> AssetFieldValidationMessage { get; set; }
        public string ColumnName { get; set; }
        public string ErrorMessage { get; set; }
        public string CellAddress { get; set; }
        public ValidationErrorType ValidationErrorType { get; set; }
    }
}
