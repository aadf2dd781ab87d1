using System.Linq;

namespace WelraLix.ExcelAddIn
{
    public partial class ExcelManager
    {
        /// <summary>
        /// The sheet whose events are attached, kept so that the handlers are taken off the same
        /// object they were put on, even after another sheet became active.
        /// </summary>
        private static Microsoft.Office.Tools.Excel.Worksheet eventSheet;

        /// <summary>
        /// Attaches the change, double-click and selection handlers to the active sheet when it is
        /// an asset sheet (one with a sheet model); any earlier attachment is removed first, so
        /// calling it twice attaches once.
        /// </summary>
        public static void AddEventOnActiveSheetChange()
        {
            RemoveEventOnActiveSheetChange();
            string sheetID = GetSheetID();
            if (!ExcelModels.SheetModels.Any(c => c.Name == sheetID))
            {
                return;
            }

            eventSheet = GetActiveSheet();
            eventSheet.Change += EventHandlers.CurrentActiveSheet_Change;
            eventSheet.BeforeDoubleClick += EventHandlers.CurrentActiveSheet_BeforeDoubleClick;
            eventSheet.SelectionChange += EventHandlers.CurrentActiveSheet_SelectionChange;
        }

        /// <summary>
        /// Detaches the handlers attached by AddEventOnActiveSheetChange; does nothing when none
        /// are attached.
        /// </summary>
        public static void RemoveEventOnActiveSheetChange()
        {
            if (eventSheet == null)
            {
                return;
            }

            eventSheet.Change -= EventHandlers.CurrentActiveSheet_Change;
            eventSheet.BeforeDoubleClick -= EventHandlers.CurrentActiveSheet_BeforeDoubleClick;
            eventSheet.SelectionChange -= EventHandlers.CurrentActiveSheet_SelectionChange;
            eventSheet = null;
        }
    }
}
