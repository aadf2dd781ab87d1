namespace WelraLix.ExcelAddIn
{
    public partial class ThisAddIn
    {
        private void ThisAddIn_Startup(object sender, System.EventArgs e)
        {
            // The sheet events are what EventHandlers runs on: the active sheet gets its SheetID
            // and its handlers now, and every sheet the user moves to gets them when activated.
            ExcelManager.SetSheetID(this.Application.ActiveSheet);
            ExcelManager.AddEventOnActiveSheetChange();
            this.Application.SheetActivate += Application_SheetActivate;
        }

        private void ThisAddIn_Shutdown(object sender, System.EventArgs e)
        {
            this.Application.SheetActivate -= Application_SheetActivate;
            ExcelManager.RemoveEventOnActiveSheetChange();
        }

        private void Application_SheetActivate(object Sh)
        {
            ExcelManager.SetSheetID(Sh);
            ExcelManager.AddEventOnActiveSheetChange();
        }

        #region VSTO generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InternalStartup()
        {
            this.Startup += new System.EventHandler(ThisAddIn_Startup);
            this.Shutdown += new System.EventHandler(ThisAddIn_Shutdown);
        }

        #endregion
    }
}
