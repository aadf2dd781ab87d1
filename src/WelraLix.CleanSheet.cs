namespace WelraLix.ExcelAddIn
{
    public partial class WelraLix
    {
        /// <summary>
        /// Empties the active sheet before a dialog writes new data to it: the sheet events are
        /// detached, its row and column counts, modified rows, errors and asset model are
        /// dropped, then every cell is cleared. The events stay detached, since the sheet no
        /// longer holds assets.
        /// </summary>
        private void CleanSheet()
        {
            ExcelManager.RemoveEventOnActiveSheetChange();
            string sheetID = ExcelManager.GetSheetID();
            ExcelManager.UpdateNumberOfRowsForSheet(0, sheetID, false);
            ExcelManager.UpdateColumnsCountForSheet(0, sheetID, false);
            ExcelManager.UndoAllModifiedRows(sheetID, false);
            ExcelManager.ClearErrors(sheetID, false);
            ExcelModels.SheetModels.RemoveAll(c => c.Name == sheetID);
            Globals.ThisAddIn.Application.ActiveSheet.Cells.Clear();
        }
    }
}
