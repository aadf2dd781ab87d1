// Stand-in for Excel's program: opens the host window (HostForm) with the add-in loaded.
using System;
using System.Threading;
using System.Windows.Forms;

namespace ExcelHost
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            Application.Run(new HostForm(new AddInLoader()));
        }
    }
}
