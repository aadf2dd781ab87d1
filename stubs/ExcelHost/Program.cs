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
            var host = new HostForm(new AddInLoader());
            Application.ThreadException += (s, e) => host.ShowError(e.Exception); // thrown inside an add-in dialog
            Application.Run(host);
        }
    }
}
