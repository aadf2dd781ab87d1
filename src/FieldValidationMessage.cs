/*
 * Holds one field's validation outcome: a success flag, error text, the column name, the Excel
 * cell range it covers and the error category.
 */
using System;
using Excel = Microsoft.Office.Interop.Excel;

namespace WelraLix.ExcelAddIn
{
    public class FieldValidationMessage
    {
        public Boolean ValidationSuccess { get; set; }
        public string ErrorMessage { get; set; }
        public string ColumnName { get; set; }
        public Excel.Range CellRange { get; set; }
        public ValidationErrorType ValidationErrorType { get; set; }
    }
}
