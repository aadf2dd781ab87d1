// Test harness: starts the API stand-in once, joins the add-in to a new stand-in Excel the way the
// host does (ExcelHost.AddInLoader), starts each test from known settings and models, and answers
// the modal dialogs a job opens (find the open form, set its controls, click its button).
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using ExcelHost;
using Microsoft.Office.Tools.Ribbon;
using WelraLix.ExcelAddIn;
using Xunit;
using Settings = WelraLix.ExcelAddIn.Properties.Settings;

namespace WelraLix.ExcelAddIn.Tests
{
    [CollectionDefinition("AddIn")]
    public class AddInCollection : ICollectionFixture<ApiServer> { }

    /// <summary>The API stand-in, started on a free port for the whole run.</summary>
    public sealed class ApiServer : IDisposable
    {
        public readonly int Port;
        public readonly string Outbox = Path.Combine(Path.GetTempPath(), "welralix-outbox-" + Guid.NewGuid().ToString("N"));
        private readonly Process process;

        public ApiServer()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            string dir = Path.GetDirectoryName(typeof(ApiServer).Assembly.Location);
            string exe = Path.GetFullPath(Path.Combine(dir, "../../../../../stubs/Api/bin/Debug/net48/WelraLix.Api.StandIn.exe"));
            process = Process.Start(new ProcessStartInfo("mono", $"\"{exe}\" {Port} \"{Path.Combine(Path.GetDirectoryName(exe), "data.json")}\" \"{Outbox}\"")
            { UseShellExecute = false, RedirectStandardOutput = true });
            string line = process.StandardOutput.ReadLine();
            Assert.StartsWith("listening", line);
        }

        public void Dispose()
        {
            if (!process.HasExited) process.Kill();
        }
    }

    /// <summary>One test's add-in: known settings and models, a new Excel, the add-in loaded.</summary>
    [Collection("AddIn")]
    public abstract class AddInTest : IDisposable
    {
        protected readonly ApiServer Api;
        protected readonly AddInLoader Excel;
        protected WelraLix Ribbon => Excel.Ribbon;
        protected dynamic ActiveSheet => Excel.Application.ActiveSheet;

        protected AddInTest(ApiServer api)
        {
            Api = api;
            Settings.Default.Reset();
            foreach (SettingsProperty p in Settings.Default.Properties)
                Settings.Default[p.Name] = p.PropertyType == typeof(bool) ? (object)bool.Parse((string)p.DefaultValue) : p.DefaultValue;
            Settings.Default["ApiBaseUrl"] = $"http://127.0.0.1:{api.Port}/api/";
            Settings.Default["ReportsUrl"] = $"http://127.0.0.1:{api.Port}/getwfreports.ashx?";
            foreach (var field in typeof(ExcelModels).GetFields())
                (field.GetValue(null) as System.Collections.IDictionary)?.Clear();
            ExcelModels.SheetModels.Clear();
            User.thisUser = null;
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            Excel = new AddInLoader();
        }

        public virtual void Dispose()
        {
            Excel.Shutdown();
            Modal.Reset();
        }

        /// <summary>Signs in through the ribbon's Login button and the Login dialog.</summary>
        protected void SignIn(string user, string password)
        {
            Modal.On<Login>(f => { Modal.Set(f, "txtUserName", user); Modal.Set(f, "txtPassword", password); Modal.Click(f, "btnLogin"); });
            Ribbon.btnAuth.PerformClick();
            Modal.AssertDone();
        }

        protected static void Click(RibbonButton button) => button.PerformClick();

        /// <summary>The column whose row 2 holds the field name.</summary>
        protected internal static int Column(Microsoft.Office.Interop.Excel.Worksheet sheet, string field) =>
            Enumerable.Range(1, 60).First(c => Convert.ToString(sheet.Cells[2, c].Value2) == field);
    }

    /// <summary>Answers the modal dialogs a job opens, in order, from a timer on the test thread.</summary>
    public static class Modal
    {
        private static readonly Queue<KeyValuePair<Type, Action<Form>>> expected = new Queue<KeyValuePair<Type, Action<Form>>>();
        private static readonly HashSet<Form> handled = new HashSet<Form>();
        private static System.Windows.Forms.Timer timer;
        private static readonly Type messageBox = typeof(MessageBox).GetNestedType("MessageBoxForm", BindingFlags.NonPublic);
        /// <summary>Every message box seen, as "caption: text".</summary>
        public static readonly List<string> Messages = new List<string>();
        public static readonly List<string> Unexpected = new List<string>();

        public static void On<T>(Action<T> answer) where T : Form
        {
            expected.Enqueue(new KeyValuePair<Type, Action<Form>>(typeof(T), f => answer((T)f)));
            Start();
        }

        /// <summary>Answers the next message box with the given result.</summary>
        public static void Message(DialogResult result = DialogResult.OK)
        {
            expected.Enqueue(new KeyValuePair<Type, Action<Form>>(messageBox, f => f.DialogResult = result));
            Start();
        }

        private static void Start()
        {
            if (timer != null) return;
            timer = new System.Windows.Forms.Timer { Interval = 50 };
            DateTime since = DateTime.MaxValue;
            timer.Tick += (s, e) =>
            {
                var open = System.Windows.Forms.Application.OpenForms.Cast<Form>().Where(f => f.Visible && !handled.Contains(f)).ToArray();
                foreach (var form in open.Where(f => f.GetType() == messageBox))
                    if (!Messages.Contains(Describe(form))) Messages.Add(Describe(form));
                var top = open.LastOrDefault();
                if (top == null) { since = DateTime.MaxValue; return; }
                if (expected.Count > 0 && expected.Peek().Key == top.GetType())
                {
                    handled.Add(top);
                    // Run after this tick: a Mono timer does not tick again inside its own Tick,
                    // and the answer may open the next dialog.
                    var answer = expected.Dequeue().Value;
                    top.BeginInvoke((Action)(() => answer(top)));
                    since = DateTime.MaxValue;
                }
                else if (since == DateTime.MaxValue) since = DateTime.Now;
                else if (DateTime.Now - since > TimeSpan.FromSeconds(15))
                {
                    // Nothing answers this dialog: close it so the test fails instead of hanging.
                    Unexpected.Add(top.GetType().Name + " " + Describe(top));
                    handled.Add(top);
                    top.DialogResult = DialogResult.Cancel;
                    top.Close();
                }
            };
            timer.Start();
        }

        public static string Describe(Form form) => form.GetType() == messageBox
            ? form.Text + ": " + messageBox.GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form)
            : form.Text;

        public static T Find<T>(Form form, string name) where T : Control => (T)form.Controls.Find(name, true).Single();
        public static void Set(Form form, string name, string text) => Find<Control>(form, name).Text = text;
        public static void Click(Form form, string name) => Find<Button>(form, name).PerformClick();

        /// <summary>Searches a dialog's account picker for the term and assigns the first account found.</summary>
        public static void AssignAccount(Form form, string term)
        {
            Set(form, "txtAccountsSearchTerm", term);
            Click(form, "btnAccountSearch");
            Find<ListBox>(form, "lbAssignableAccounts").SelectedIndex = 0;
            Click(form, "btnAddAssignedAccount");
        }

        /// <summary>Every expected dialog came, and no other stayed open unanswered.</summary>
        public static void AssertDone()
        {
            Assert.Empty(Unexpected);
            Assert.Empty(expected.Select(e => e.Key.Name));
        }

        public static void Reset()
        {
            timer?.Stop();
            timer?.Dispose();
            timer = null;
            expected.Clear();
            handled.Clear();
            Messages.Clear();
            Unexpected.Clear();
        }
    }
}
