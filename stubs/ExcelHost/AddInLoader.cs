// Stand-in for Excel and the VSTO runtime loading the add-in: opens Excel (a workbook with Sheet1
// active), creates ThisAddIn with the factory and the Application, builds and registers the
// WelraLix ribbon, starts the add-in up and raises the ribbon's Load. The host window and the
// tests join the add-in through this class only.
using Microsoft.Office.Tools.Excel;
using WelraLix.ExcelAddIn;
using Excel = Microsoft.Office.Interop.Excel;

namespace ExcelHost
{
    public class AddInLoader
    {
        /// <summary>Loads the add-in into a new Excel. Create it on the UI thread once its
        /// SynchronizationContext is set: the Application sends its events there.</summary>
        public AddInLoader()
        {
            Application = new Excel.Application();
            AddIn = new ThisAddIn(new ApplicationFactory(), Application);
            AddIn.Initialize();
            Ribbon = new WelraLix.ExcelAddIn.WelraLix();
            Globals.Ribbons.Register(Ribbon);
            AddIn.FinishInitialization();
            Ribbon.RaiseLoad();
        }

        public Excel.Application Application { get; }
        public ThisAddIn AddIn { get; }
        public WelraLix.ExcelAddIn.WelraLix Ribbon { get; }

        /// <summary>Excel closing: the add-in's Shutdown.</summary>
        public void Shutdown() => AddIn.OnShutdown();
    }
}
