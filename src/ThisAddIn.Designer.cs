// The part Visual Studio generates for an Excel add-in, written on the Office/VSTO stand-in: the
// host (stubs/ExcelHost) hands in the factory and Excel's Application, as the VSTO runtime does,
// then calls Initialize, FinishInitialization and, on exit, OnShutdown.
namespace WelraLix.ExcelAddIn
{
    public sealed partial class ThisAddIn
    {
        internal Microsoft.Office.Interop.Excel.Application Application;
        private readonly global::Microsoft.Office.Tools.Excel.ApplicationFactory factory;
        private readonly Microsoft.Office.Interop.Excel.Application hostApplication;

        public event global::System.EventHandler Startup;
        public event global::System.EventHandler Shutdown;

        public ThisAddIn(global::Microsoft.Office.Tools.Excel.ApplicationFactory factory, Microsoft.Office.Interop.Excel.Application application)
        {
            this.factory = factory;
            this.hostApplication = application;
        }

        internal void Initialize()
        {
            Globals.Factory = this.factory;
            this.Application = this.hostApplication;
            Globals.ThisAddIn = this;
        }

        internal void FinishInitialization()
        {
            this.InternalStartup();
            this.Startup?.Invoke(this, global::System.EventArgs.Empty);
        }

        internal void OnShutdown()
        {
            this.Shutdown?.Invoke(this, global::System.EventArgs.Empty);
        }
    }

    internal sealed partial class Globals
    {
        private Globals()
        {
        }

        private static ThisRibbonCollection _ThisRibbonCollection;

        // Set by each ThisAddIn.Initialize (VSTO allows one set; a host may load the add-in again).
        internal static ThisAddIn ThisAddIn { get; set; }

        internal static global::Microsoft.Office.Tools.Excel.ApplicationFactory Factory
        {
            get { return _factory; }
            set { _factory = value; _ThisRibbonCollection = null; }
        }
        private static global::Microsoft.Office.Tools.Excel.ApplicationFactory _factory;

        internal static ThisRibbonCollection Ribbons
        {
            get
            {
                if ((_ThisRibbonCollection == null))
                {
                    _ThisRibbonCollection = new ThisRibbonCollection(_factory.GetRibbonFactory());
                }
                return _ThisRibbonCollection;
            }
        }
    }

    internal sealed partial class ThisRibbonCollection : Microsoft.Office.Tools.Ribbon.RibbonCollectionBase
    {
        internal ThisRibbonCollection(global::Microsoft.Office.Tools.Ribbon.RibbonFactory factory) :
                base(factory)
        {
        }
    }
}
