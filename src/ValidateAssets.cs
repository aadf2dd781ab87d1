using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Newtonsoft.Json;
using WelraLix.ExcelAddIn.Models;
using Excel = Microsoft.Office.Interop.Excel;

namespace WelraLix.ExcelAddIn
{
    /// <summary>
    /// Progress dialog that validates asset rows of the active sheet and, when submitting, posts
    /// them. It starts when shown and closes itself when the work ends, after showing the errors,
    /// the outcome of a validation or the log of a submit.
    /// </summary>
    public partial class ValidateAssets : Form
    {
        private readonly List<int> _rows;
        private readonly bool _post;

        /// <summary>
        /// Validates the listed rows or, when the list is empty, startRow to endRow inclusive. A
        /// submit (validateOnly false) posts the rows only when none of them has an error.
        /// </summary>
        public ValidateAssets(int startRow, int endRow, List<int> rows, bool validateOnly, bool submit = false)
        {
            InitializeComponent();
            // A copy: the caller may pass the tracker's own list, which the submit changes.
            _rows = rows.Any() ? rows.Distinct().OrderBy(r => r).ToList()
                : Enumerable.Range(startRow, Math.Max(0, endRow - startRow + 1)).ToList();
            _post = submit && !validateOnly;
            Text = _post ? "Submit Assets" : "Validate Assets";
        }

        private void ValidateAssets_Shown(object sender, EventArgs e)
        {
            Progress.PostAssetResponses = new List<CreateAssetResponse>();
            try
            {
                List<Models.ErrorLog> errors = ValidateRows();
                if (errors.Any())
                {
                    new ErrorLog(errors).ShowDialog();
                }
                else if (_post)
                {
                    PostRows();
                    WelraLix.DisplayAssetPostsLog(Progress.PostAssetResponses);
                }
                else
                {
                    MessageBox.Show($"No errors found in {_rows.Count} asset(s).", "Validation", MessageBoxButtons.OK);
                }
            }
            catch (COMException)
            {
                // AssetValidator has already told the user about the formula cell.
            }
            catch (Exception error)
            {
                MessageBox.Show(error.Message, Text, MessageBoxButtons.OK);
            }
            Globals.ThisAddIn.Application.StatusBar = AddInManager.GetTranslated("Ready");
            DialogResult = DialogResult.OK;
            Close();
        }

        private void ShowProgress(int done, string status)
        {
            validateStatusBar.Value = done;
            lblStatusBar.Text = status;
            Globals.ThisAddIn.Application.StatusBar = status;
            Refresh();
        }

        /// <summary>
        /// Validates each row through AssetValidator and keeps the sheet's error tracker in step:
        /// failed Invalid/Required fields are logged and shown in red, fields that pass are taken
        /// off the log and shown in black again.
        /// </summary>
        private List<Models.ErrorLog> ValidateRows()
        {
            var errors = new List<Models.ErrorLog>();
            var sheet = ExcelManager.GetActiveSheet();
            string sheetID = ExcelManager.GetSheetID();
            validateStatusBar.Maximum = Math.Max(1, _rows.Count);
            for (int i = 0; i < _rows.Count; i++)
            {
                int row = _rows[i];
                ShowProgress(i, $"Validating {i + 1} of {_rows.Count} assets");
                List<string> previousErrors = ExcelManager.GetErrors(sheetID, false).GetValueOrDefault(row, new List<string>()).ToList();
                RowValidationMessage result = AssetValidator.ValidateRow(sheet, row, null, true);
                int errorCount = 0;
                foreach (var field in result.AssetFieldValidationMessage.Where(f => !string.IsNullOrEmpty(f.ColumnName)))
                {
                    bool failed = !field.ValidationSuccess && (field.ValidationErrorType == ValidationErrorType.Invalid || field.ValidationErrorType == ValidationErrorType.Required);
                    ExcelManager.LogErrorColumn(row, ref errorCount, field.ColumnName, failed, sheetID, false);
                    if (failed)
                    {
                        errors.Add(new Models.ErrorLog { ExcelRow = row, FieldName = field.ColumnName, ErrorMessage = field.ErrorMessage });
                        if (field.CellRange.Value2 != null)
                        {
                            ExcelManager.AddCellFontStyling(field.CellRange, 12, Color.Red, true);
                        }
                        else
                        {
                            ExcelManager.AddCellInteriorStyling(field.CellRange, 255, 128, 128);
                        }
                    }
                    else if (previousErrors.Contains(field.ColumnName))
                    {
                        ExcelManager.AddCellColorStyling(field.CellRange, Color.Black);
                    }
                }
            }
            ShowProgress(_rows.Count, "Validation done");
            return errors;
        }

        /// <summary>
        /// Posts each row as an asset and collects every reply in Progress.PostAssetResponses. A
        /// posted row leaves the modified rows and is recorded in RowSubmissions under this
        /// submit's id; a refused one stays modified. A failed request stops the submit.
        /// </summary>
        private void PostRows()
        {
            Guid submission = Guid.NewGuid();
            string sheetID = ExcelManager.GetSheetID();
            Excel.Worksheet sheet = Globals.ThisAddIn.Application.ActiveSheet;
            List<AssetClassDetail> assetClasses = ExcelManager.GetAssetClassMetaForCurrentSheet(sheetID, false);
            for (int i = 0; i < _rows.Count; i++)
            {
                int row = _rows[i];
                ShowProgress(i, $"Submitting {i + 1} of {_rows.Count} assets");
                Dictionary<string, object> values = WelraLix.GetAssetModelAsDictionary(sheet, row);
                values.TryGetValue("AssetID", out object assetID);
                string label = string.IsNullOrEmpty(Convert.ToString(assetID)) ? "Row " + row : Convert.ToString(assetID);

                ExcelAsset asset = null;
                CreateAssetResponse response = null;
                bool stop = false;
                try
                {
                    asset = values.ToDynamicObject(assetClasses);
                }
                catch (Exception error)
                {
                    response = new CreateAssetResponse { ErrorMessage = error.Message };
                }
                if (asset != null)
                {
                    try
                    {
                        response = JsonConvert.DeserializeObject<CreateAssetResponse>(AddInManager.PostAsset(asset));
                    }
                    catch (Exception error)
                    {
                        response = new CreateAssetResponse { ErrorMessage = error.Message };
                        stop = true;
                    }
                }

                if (string.IsNullOrEmpty(response.ErroredAssetID))
                {
                    response.ErroredAssetID = label;
                }
                Progress.PostAssetResponses.Add(response);

                if (string.IsNullOrEmpty(response.ErrorMessage))
                {
                    AddInManager.RowSubmissions[row] = submission;
                    ExcelManager.UndoModifyRows(new List<int> { row }, sheetID, false);
                }
                else
                {
                    AddInManager.RowSubmissions.Remove(row);
                }

                if (stop)
                {
                    break;
                }
            }
            ShowProgress(_rows.Count, "Submit done");
        }
    }

    /// <summary>
    /// Replies of the last submit, one per posted row, read by the ribbon after the dialog closes.
    /// </summary>
    public static class Progress
    {
        public static List<CreateAssetResponse> PostAssetResponses = new List<CreateAssetResponse>();
    }
}
