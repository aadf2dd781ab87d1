// Stand-in for Excel's interop types (Microsoft.Office.Interop.Excel): an in-memory workbook that
// behaves like Excel where the add-in relies on it (sheets, cells, Value/Value2 typing, UsedRange,
// custom properties, tables, sheet events). Only the members the add-in calls, plus the User*
// methods on Worksheet through which a host plays the user's part (edit, delete rows, double-click,
// select). All access is serialised by one lock per Application; events raised by a write on another
// thread are sent to the SynchronizationContext captured when the Application was created.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Threading;

namespace Microsoft.Office.Interop.Excel
{
    /// <summary>
    /// Keeps a whole workbook in memory: an Application owns one lock and one Workbook, whose
    /// Sheets list holds Worksheets that store cells in a dictionary keyed by row and column, with
    /// formats on each cell and sheet-wide defaults. A Range is a set of rectangles over that
    /// store. Reads go through Get and Format, and writes go through Put and Coerce, all under the
    /// lock. Writes then raise Change through Application.Fire. Tables, custom properties and
    /// window state are plain records, checked only for overlap, names and visibility.
    /// </summary>
    public enum XlSheetVisibility { xlSheetVisible = -1, xlSheetHidden = 0, xlSheetVeryHidden = 2 }
    public enum XlLineStyle { xlContinuous = 1, xlLineStyleNone = -4142 }
    public enum XlBorderWeight { xlHairline = 1, xlThin = 2, xlMedium = -4138, xlThick = 4 }
    public enum XlListObjectSourceType { xlSrcRange = 1 }
    public enum XlYesNoGuess { xlGuess = 0, xlYes = 1, xlNo = 2 }
    public enum XlReferenceStyle { xlA1 = 1 }

    public delegate void AppEvents_SheetActivateEventHandler(object Sh);
    public delegate void DocEvents_ChangeEventHandler(Range Target);
    public delegate void DocEvents_BeforeDoubleClickEventHandler(Range Target, ref bool Cancel);
    public delegate void DocEvents_SelectionChangeEventHandler(Range Target);

    public class Application
    {
        internal readonly object Sync = new object();
        readonly SynchronizationContext context = SynchronizationContext.Current;
        readonly int thread = Thread.CurrentThread.ManagedThreadId;
        object statusBar = false;

        /// <summary>Opens Excel with one workbook holding Sheet1, active.</summary>
        public Application()
        {
            ActiveWindow = new Window(this);
            ActiveWorkbook = new Workbook(this);
        }

        public Workbook ActiveWorkbook { get; }
        public Window ActiveWindow { get; }
        public dynamic ActiveSheet => ActiveWorkbook.ActiveSheet;
        public Sheets Sheets => ActiveWorkbook.Sheets;
        public Sheets Worksheets => ActiveWorkbook.Sheets;
        /// <summary>false while Excel shows its own text, as in Excel.</summary>
        public dynamic StatusBar { get { lock (Sync) return statusBar; } set { lock (Sync) statusBar = value; } }

        public event AppEvents_SheetActivateEventHandler SheetActivate;
        internal void OnSheetActivate(Worksheet sheet) => Fire(() => SheetActivate?.Invoke(sheet));

        // Excel ignores what an event handler throws, so a failure is only written to stderr.
        internal void Fire(System.Action raise)
        {
            SendOrPostCallback run = _ =>
            {
                try { raise(); }
                catch (Exception e) { Console.Error.WriteLine("Excel stand-in: event handler threw " + e); }
            };
            if (context != null && Thread.CurrentThread.ManagedThreadId != thread) context.Send(run, null);
            else run(null);
        }

        internal static bool Given(object o) => o != null && !(o is System.Reflection.Missing);
        internal static COMException Error(string message) => new COMException(message, unchecked((int)0x800A03EC));
    }

    public class Window
    {
        readonly Application app;
        internal Window(Application app) { this.app = app; }
        /// <summary>
        /// FreezePanes is only a stored flag in this stub, and nothing records where the split
        /// lies; Excel freezes the panes at the active window's current selection.
        /// </summary>
        public bool FreezePanes
        {
            get { lock (app.Sync) return app.ActiveWorkbook.Active.Frozen; }
            set { lock (app.Sync) app.ActiveWorkbook.Active.Frozen = value; }
        }
    }

    public class Workbook
    {
        internal readonly Application App;
        internal readonly List<Worksheet> List = new List<Worksheet>();
        internal Worksheet Active;
        internal object Vsto;
        internal int SheetNo, TableNo;

        internal Workbook(Application app)
        {
            App = app;
            Sheets = new Sheets(this);
            Sheets.Add();
        }

        public Sheets Sheets { get; }
        public Sheets Worksheets => Sheets;
        public dynamic ActiveSheet { get { lock (App.Sync) return Active; } }
    }

    public class Sheets : IEnumerable
    {
        readonly Workbook book;
        internal Sheets(Workbook book) { this.book = book; }

        public int Count { get { lock (book.App.Sync) return book.List.Count; } }

        /// <summary>By 1-based position or by name (any case).</summary>
        public dynamic this[object Index]
        {
            get
            {
                lock (book.App.Sync)
                {
                    var s = Index is string n ? book.List.FirstOrDefault(w => w.Is(n))
                        : book.List.ElementAtOrDefault(Convert.ToInt32(Index) - 1);
                    return s ?? throw new COMException("Invalid index.", unchecked((int)0x8002000B));
                }
            }
        }

        /// <summary>Adds before the active sheet, or before/after the given one; the last new sheet is activated.</summary>
        public dynamic Add(object Before = null, object After = null, object Count = null, object Type = null)
        {
            Worksheet sheet = null;
            lock (book.App.Sync)
            {
                int at = Application.Given(Before) ? ((Worksheet)Before).Index - 1
                    : Application.Given(After) ? ((Worksheet)After).Index
                    : Math.Max(0, book.List.IndexOf(book.Active));
                // Type is ignored in this stub, so every added sheet is a worksheet; in Excel it
                // chooses the kind of sheet that is added.
                for (int i = 0; i < (Application.Given(Count) ? Convert.ToInt32(Count) : 1); i++)
                {
                    string name;
                    do name = "Sheet" + ++book.SheetNo; while (book.List.Any(w => w.Is(name)));
                    book.List.Insert(at + i, sheet = new Worksheet(book, name));
                }
            }
            sheet.Activate();
            return sheet;
        }

        public IEnumerator GetEnumerator() { lock (book.App.Sync) return book.List.ToArray().GetEnumerator(); }
    }

    public class Worksheet
    {
        internal const int MaxRow = 1048576, MaxColumn = 16384;
        internal readonly Workbook Book;
        internal Dictionary<long, Cell> Data = new Dictionary<long, Cell>();
        internal readonly Dictionary<string, object> Defaults = new Dictionary<string, object>();
        internal bool Frozen;
        internal object Vsto;
        string name;
        XlSheetVisibility visible = XlSheetVisibility.xlSheetVisible;

        internal Worksheet(Workbook book, string name)
        {
            Book = book;
            this.name = name;
            Range = new RangeIndexer(this);
            CustomProperties = new CustomProperties(Sync);
            ListObjects = new ListObjects(this);
        }

        internal object Sync => Book.App.Sync;
        internal bool Is(string n) => string.Equals(name, n, StringComparison.OrdinalIgnoreCase);

        public string Name
        {
            get { lock (Sync) return name; }
            set
            {
                lock (Sync)
                {
                    if (string.IsNullOrEmpty(value) || value.Length > 31 || value.IndexOfAny("[]:*?/\\".ToCharArray()) >= 0
                        || value[0] == '\'' || value[value.Length - 1] == '\'' || Book.List.Any(w => w != this && w.Is(value)))
                        throw Application.Error("That name is already taken or not valid for a sheet.");
                    name = value;
                }
            }
        }

        public int Index { get { lock (Sync) return Book.List.IndexOf(this) + 1; } }

        /// <summary>Hiding the active sheet activates the next visible one; the last visible sheet cannot be hidden.</summary>
        public XlSheetVisibility Visible
        {
            get { lock (Sync) return visible; }
            set
            {
                Worksheet next = null;
                lock (Sync)
                {
                    if (value != XlSheetVisibility.xlSheetVisible && visible == XlSheetVisibility.xlSheetVisible)
                    {
                        Func<Worksheet, bool> shown = w => w != this && w.visible == XlSheetVisibility.xlSheetVisible;
                        int i = Book.List.IndexOf(this);
                        if (!Book.List.Any(shown)) throw Application.Error("A workbook must contain at least one visible worksheet.");
                        if (Book.Active == this)
                            Book.Active = next = Book.List.Skip(i + 1).FirstOrDefault(shown) ?? Book.List.Take(i).Last(shown);
                    }
                    visible = value;
                }
                if (next != null) Book.App.OnSheetActivate(next);
            }
        }

        public void Activate()
        {
            lock (Sync)
            {
                if (visible != XlSheetVisibility.xlSheetVisible) throw Application.Error("Activate method of Worksheet class failed.");
                if (Book.Active == this) return;
                Book.Active = this;
            }
            Book.App.OnSheetActivate(this);
        }

        public Range Cells => new Range(this, 1, 1, MaxRow, MaxColumn);
        public Range Columns => new Range(this, new[] { new[] { 1, 1, MaxRow, MaxColumn } }, 2);
        public RangeIndexer Range { get; }
        public CustomProperties CustomProperties { get; }
        public ListObjects ListObjects { get; }

        /// <summary>Range["A1"], ["A1:C3"], ["A2,B3"], ["5:5"], ["C:C"], or the box spanning two cells/ranges.</summary>
        public Range get_Range(object Cell1, object Cell2 = null)
        {
            Range a = ToRange(Cell1);
            if (!Application.Given(Cell2)) return a;
            Range b = ToRange(Cell2);
            int[] x = a.Areas[0], y = b.Areas[0];
            return new Range(this, Math.Min(x[0], y[0]), Math.Min(x[1], y[1]), Math.Max(x[2], y[2]), Math.Max(x[3], y[3]));
        }

        Range ToRange(object cell) => cell as Range ?? new Range(this, ParseAddress(Convert.ToString(cell)));

        internal static int[][] ParseAddress(string address)
        {
            return address.Split(',').Select(part =>
            {
                var ends = part.Replace("$", "").Trim().ToUpperInvariant().Split(':')
                    .Select(e => Regex.Match(e, "^([A-Z]{0,3})([0-9]{0,7})$")).ToArray();
                if (ends.Length > 2 || ends.Any(m => !m.Success || m.Length == 0)) throw Application.Error("Invalid range: " + address);
                int[] r = ends.Select(m => m.Groups[2].Length > 0 ? int.Parse(m.Groups[2].Value) : 0).ToArray();
                int[] c = ends.Select(m => m.Groups[1].Value.Aggregate(0, (n, ch) => n * 26 + ch - 'A' + 1)).ToArray();
                bool rowsOnly = c.All(v => v == 0) && r.All(v => v > 0) && ends.Length == 2;
                bool colsOnly = r.All(v => v == 0) && c.All(v => v > 0) && ends.Length == 2;
                if (!rowsOnly && !colsOnly && (r.Contains(0) || c.Contains(0))) throw Application.Error("Invalid range: " + address);
                int[] a = rowsOnly ? new[] { r.Min(), 1, r.Max(), MaxColumn }
                    : colsOnly ? new[] { 1, c.Min(), MaxRow, c.Max() }
                    : new[] { r.Min(), c.Min(), r.Max(), c.Max() };
                if (a[2] > MaxRow || a[3] > MaxColumn) throw Application.Error("Invalid range: " + address);
                return a;
            }).ToArray();
        }

        /// <summary>Bounding box of the cells holding a value or a cell format; $A$1 on an empty sheet.</summary>
        public Range UsedRange
        {
            get
            {
                lock (Sync)
                {
                    if (Data.Count == 0) return new Range(this, 1, 1, 1, 1);
                    var rows = Data.Keys.Select(k => (int)(k >> 16)).ToArray();
                    var cols = Data.Keys.Select(k => (int)(k & 0xFFFF)).ToArray();
                    return new Range(this, rows.Min(), cols.Min(), rows.Max(), cols.Max());
                }
            }
        }

        /// <summary>Contents=false leaves cells editable by the user; code may always write.</summary>
        public bool ProtectContents { get; private set; }

        /// <summary>
        /// Password, UserInterfaceOnly and every Allow* argument are ignored in this stub. Excel
        /// stores the password and applies those permissions, and unless UserInterfaceOnly is set,
        /// code cannot write to locked cells of a protected sheet.
        /// </summary>
        public void Protect(object Password = null, object DrawingObjects = null, object Contents = null, object Scenarios = null,
            object UserInterfaceOnly = null, object AllowFormattingCells = null, object AllowFormattingColumns = null,
            object AllowFormattingRows = null, object AllowInsertingColumns = null, object AllowInsertingRows = null,
            object AllowInsertingHyperlinks = null, object AllowDeletingColumns = null, object AllowDeletingRows = null,
            object AllowSorting = null, object AllowFiltering = null, object AllowUsingPivotTables = null)
        {
            lock (Sync) ProtectContents = !Application.Given(Contents) || Convert.ToBoolean(Contents);
        }

        /// <summary>
        /// The password is ignored in this stub, so any call unprotects the sheet; Excel fails when
        /// the sheet was protected with a different password.
        /// </summary>
        public void Unprotect(object Password = null) { lock (Sync) ProtectContents = false; }

        public event DocEvents_ChangeEventHandler Change;
        public event DocEvents_BeforeDoubleClickEventHandler BeforeDoubleClick;
        public event DocEvents_SelectionChangeEventHandler SelectionChange;
        internal void OnChange(Range target) => Book.App.Fire(() => Change?.Invoke(target));
        internal void OnSelect(Range target) => Book.App.Fire(() => SelectionChange?.Invoke(target));

        // ---- User actions, called by a host; handler exceptions reach the caller ----

        /// <summary>The user types text into a cell: stored as Excel stores typed input (a leading ' keeps text),
        /// then Change is raised with the cell. Returns false when the sheet protects a locked cell.</summary>
        public bool UserEdit(int row, int column, string text)
        {
            var cell = new Range(this, row, column, row, column);
            lock (Sync)
            {
                if (ProtectContents && !false.Equals(cell.Locked)) return false;
                if (text != null && text.StartsWith("'")) Put(row, column, text.Substring(1), true);
                else Put(row, column, text);
            }
            Change?.Invoke(cell);
            return true;
        }

        /// <summary>The user deletes whole rows: cells and tables below move up, then Change is raised with the rows.</summary>
        public void UserDeleteRows(int row, int count = 1)
        {
            int last = row + count - 1;
            Func<int, int> moved = r => r - Math.Max(0, Math.Min(r, last + 1) - row);
            lock (Sync)
            {
                Data = Data.Where(kv => (int)(kv.Key >> 16) < row || (int)(kv.Key >> 16) > last)
                    .ToDictionary(kv => Key(moved((int)(kv.Key >> 16)), (int)(kv.Key & 0xFFFF)), kv => kv.Value);
                foreach (var t in ListObjects.List) { t.Area[0] = moved(t.Area[0]); t.Area[2] = moved(t.Area[2] + 1) - 1; }
                ListObjects.List.RemoveAll(t => t.Area[2] < t.Area[0]);
            }
            Change?.Invoke(new Range(this, row, 1, last, MaxColumn));
        }

        /// <summary>The user double-clicks a cell; returns the Cancel the handlers left.</summary>
        public bool UserDoubleClick(int row, int column)
        {
            bool cancel = false;
            BeforeDoubleClick?.Invoke(new Range(this, row, column, row, column), ref cancel);
            return cancel;
        }

        /// <summary>The user selects a cell or a block of cells.</summary>
        public void UserSelect(int row, int column, int lastRow = 0, int lastColumn = 0)
        {
            SelectionChange?.Invoke(new Range(this, row, column, Math.Max(row, lastRow), Math.Max(column, lastColumn)));
        }

        // ---- Cell store (callers hold the lock) ----

        internal class Cell { public object Value; public Dictionary<string, object> Format = new Dictionary<string, object>(); }

        internal static long Key(int row, int column) => ((long)row << 16) | (uint)column;

        internal object Get(int row, int column) => Data.TryGetValue(Key(row, column), out var c) ? c.Value : null;

        internal object Format(int row, int column, string key) =>
            Data.TryGetValue(Key(row, column), out var c) && c.Format.TryGetValue(key, out var v) ? v
            : Defaults.TryGetValue(key, out v) ? v : null;

        internal Cell At(int row, int column)
        {
            if (!Data.TryGetValue(Key(row, column), out var c)) Data[Key(row, column)] = c = new Cell();
            return c;
        }

        internal void Tidy(long key) { if (Data.TryGetValue(key, out var c) && c.Value == null && c.Format.Count == 0) Data.Remove(key); }

        internal void Put(int row, int column, object value, bool asText = false)
        {
            value = asText ? value : Coerce(value, "@".Equals(Format(row, column, "NumberFormat")));
            if (value is string s && s.Length > 32767) throw Application.Error("A cell holds at most 32767 characters.");
            if (value == null) { if (Data.TryGetValue(Key(row, column), out var c)) { c.Value = null; Tidy(Key(row, column)); } }
            else At(row, column).Value = value;
        }

        static readonly CultureInfo US = CultureInfo.GetCultureInfo("en-US");
        static readonly Regex DateWord = new Regex("^(jan(uary)?|feb(ruary)?|mar(ch)?|apr(il)?|may|june?|july?|aug(ust)?|sept?(ember)?|oct(ober)?|nov(ember)?|dec(ember)?|am|pm)$", RegexOptions.IgnoreCase);

        // What Excel stores for a written value: numbers as double; text in a General cell is read like
        // typed en-US input (number, date/time, TRUE/FALSE); text in a "@" cell stays text; "" empties.
        internal static object Coerce(object value, bool textFormat)
        {
            if (value == null || value is DBNull || value is bool || value is DateTime) return value;
            if (value is IConvertible n && n.GetTypeCode() >= TypeCode.SByte && n.GetTypeCode() <= TypeCode.Decimal) return Convert.ToDouble(value);
            string s = value.ToString(), t = s.Trim();
            if (s.Length == 0) return null;
            if (textFormat) return s;
            if (t.Equals("TRUE", StringComparison.OrdinalIgnoreCase)) return true;
            if (t.Equals("FALSE", StringComparison.OrdinalIgnoreCase)) return false;
            if (double.TryParse(t, NumberStyles.Float, US, out double d) && !double.IsNaN(d) && !double.IsInfinity(d)) return d;
            if (t.Any(char.IsDigit) && t.IndexOf('+') < 0 && Regex.Matches(t, "[A-Za-z]+").Cast<Match>().All(m => DateWord.IsMatch(m.Value))
                && DateTime.TryParse(t, US, DateTimeStyles.NoCurrentDateDefault, out DateTime date))
            {
                if (date.Year == 1) date = new DateTime(1899, 12, 30) + date.TimeOfDay;
                if (date.Year >= 1900 || date.Date == new DateTime(1899, 12, 30)) return date;
            }
            return s;
        }

        public class RangeIndexer
        {
            readonly Worksheet sheet;
            internal RangeIndexer(Worksheet sheet) { this.sheet = sheet; }
            public Range this[object Cell1, object Cell2 = null] => sheet.get_Range(Cell1, Cell2);
        }
    }

    public class Range : IEnumerable
    {
        internal readonly Worksheet Sheet;
        internal readonly int[][] Areas; // {firstRow, firstColumn, lastRow, lastColumn}
        readonly int mode; // 0 cells, 1 rows, 2 columns (for Count and enumeration)

        internal Range(Worksheet sheet, int row, int column, int lastRow, int lastColumn) : this(sheet, new[] { new[] { row, column, lastRow, lastColumn } }) { }
        internal Range(Worksheet sheet, int[][] areas, int mode = 0) { Sheet = sheet; Areas = areas; this.mode = mode; }

        object Sync => Sheet.Sync;
        int[] First => Areas[0];
        int Height => First[2] - First[0] + 1;
        int Width => First[3] - First[1] + 1;

        public Worksheet Worksheet => Sheet;
        public int Row => First[0];

        /// <summary>The cell at [row, column] counted from this range's top-left cell (may lie outside it).</summary>
        public dynamic this[object RowIndex, object ColumnIndex]
        {
            get
            {
                int r = First[0] + Convert.ToInt32(RowIndex) - 1, c = First[1] + Convert.ToInt32(ColumnIndex) - 1;
                if (r < 1 || c < 1 || r > Worksheet.MaxRow || c > Worksheet.MaxColumn) throw Application.Error("Cell outside the sheet.");
                return new Range(Sheet, r, c, r, c);
            }
        }

        public Range Cells => new Range(Sheet, Areas);
        public Range Rows => new Range(Sheet, Areas, 1);
        public Range Columns => new Range(Sheet, Areas, 2);
        public int Count => mode == 1 ? Height : mode == 2 ? Width
            : checked((int)Areas.Sum(a => (long)(a[2] - a[0] + 1) * (a[3] - a[1] + 1)));

        public IEnumerator GetEnumerator()
        {
            if (mode == 1) for (int r = First[0]; r <= First[2]; r++) yield return new Range(Sheet, r, First[1], r, First[3]);
            else if (mode == 2) for (int c = First[1]; c <= First[3]; c++) yield return new Range(Sheet, First[0], c, First[2], c);
            else foreach (var a in Areas)
                    for (int r = a[0]; r <= a[2]; r++)
                        for (int c = a[1]; c <= a[3]; c++) yield return new Range(Sheet, r, c, r, c);
        }

        /// <summary>One cell: the value (null when empty). Several: a 1-based object[,] of the first area.</summary>
        public dynamic Value { get => Read(false); set => Write(value); }
        /// <summary>As Value, but dates come back as OLE Automation doubles.</summary>
        public dynamic Value2 { get => Read(true); set => Write(value); }

        object Read(bool value2)
        {
            Func<object, object> outside = v => value2 && v is DateTime d ? d.ToOADate() : v;
            lock (Sync)
            {
                if (Height == 1 && Width == 1) return outside(Sheet.Get(First[0], First[1]));
                var values = (object[,])Array.CreateInstance(typeof(object), new[] { Height, Width }, new[] { 1, 1 });
                for (int r = 0; r < Height; r++)
                    for (int c = 0; c < Width; c++) values[r + 1, c + 1] = outside(Sheet.Get(First[0] + r, First[1] + c));
                return values;
            }
        }

        // A rank-2 array fills the first area from its top-left (from the array's own lower bounds);
        // anything else is written to every cell. Change is raised with this range.
        void Write(object value)
        {
            lock (Sync)
            {
                if (value is Array a && a.Rank == 2)
                {
                    // An array smaller than the range leaves the remaining cells as they were in
                    // this stub, whereas Excel fills them with #N/A.
                    for (int r = 0; r < Math.Min(Height, a.GetLength(0)); r++)
                        for (int c = 0; c < Math.Min(Width, a.GetLength(1)); c++)
                            Sheet.Put(First[0] + r, First[1] + c, a.GetValue(a.GetLowerBound(0) + r, a.GetLowerBound(1) + c));
                }
                else if (Worksheet.Coerce(value, false) == null) Erase(false);
                else foreach (var area in Areas)
                        for (int r = area[0]; r <= area[2]; r++)
                            for (int c = area[1]; c <= area[3]; c++) Sheet.Put(r, c, value);
            }
            Sheet.OnChange(this);
        }

        bool Holds(long key)
        {
            int r = (int)(key >> 16), c = (int)(key & 0xFFFF);
            return Areas.Any(a => r >= a[0] && r <= a[2] && c >= a[1] && c <= a[3]);
        }

        bool WholeSheet => Areas.Any(a => a[0] == 1 && a[1] == 1 && a[2] == Worksheet.MaxRow && a[3] == Worksheet.MaxColumn);

        void Erase(bool formatsToo)
        {
            foreach (var key in Sheet.Data.Keys.Where(Holds).ToList())
            {
                Sheet.Data[key].Value = null;
                if (formatsToo) Sheet.Data[key].Format.Clear();
                Sheet.Tidy(key);
            }
            if (!formatsToo) return;
            if (WholeSheet) Sheet.Defaults.Clear();
            Sheet.ListObjects.List.RemoveAll(t => Holds(Worksheet.Key(t.Area[0], t.Area[1])) && Holds(Worksheet.Key(t.Area[2], t.Area[3])));
        }

        /// <summary>Removes values, formats and the tables lying inside; raises Change.</summary>
        public dynamic Clear() { lock (Sync) Erase(true); Sheet.OnChange(this); return true; }
        /// <summary>Removes values only; raises Change.</summary>
        public dynamic ClearContents() { lock (Sync) Erase(false); Sheet.OnChange(this); return true; }

        // Formats are kept per cell. On whole rows/columns they go to the cells already stored there,
        // and on the whole sheet they become the sheet's default (so UsedRange does not grow).
        internal void SetFormat(string key, object value)
        {
            lock (Sync)
                foreach (var a in Areas)
                {
                    if (a[2] - a[0] + 1 == Worksheet.MaxRow || a[3] - a[1] + 1 == Worksheet.MaxColumn)
                    {
                        bool all = a[0] == 1 && a[1] == 1 && a[2] == Worksheet.MaxRow && a[3] == Worksheet.MaxColumn;
                        if (all) Sheet.Defaults[key] = value;
                        foreach (var k in Sheet.Data.Keys.Where(k => new Range(Sheet, new[] { a }).Holds(k)).ToList())
                        {
                            if (all) Sheet.Data[k].Format.Remove(key); else Sheet.Data[k].Format[key] = value;
                            Sheet.Tidy(k);
                        }
                    }
                    else
                        for (int r = a[0]; r <= a[2]; r++)
                            for (int c = a[1]; c <= a[3]; c++) Sheet.At(r, c).Format[key] = value;
                }
        }

        /// <summary>
        /// A multi-cell range reports its top-left cell's format in this stub; Excel returns null
        /// when the cells of the range differ.
        /// </summary>
        internal object GetFormat(string key) { lock (Sync) return Sheet.Format(First[0], First[1], key); }

        public dynamic NumberFormat { get => GetFormat("NumberFormat") ?? "General"; set => SetFormat("NumberFormat", value); }
        public dynamic Locked { get => GetFormat("Locked") ?? true; set => SetFormat("Locked", value); }
        public Font Font => new Font(this);
        public Interior Interior => new Interior(this);
        public Borders Borders => new Borders(this);

        /// <summary>
        /// Only SelectionChange is raised in this stub, and no selection is recorded. Excel's
        /// Select fails when the sheet is not the active one, and it moves the selection.
        /// </summary>
        public dynamic Select() { Sheet.OnSelect(this); return true; }
        /// <summary>Column widths are not modelled.</summary>
        public dynamic AutoFit() => true;

        /// <summary>Absolute A1 address such as "$C$5", "$A$1:$C$5", "$5:$5"; areas joined by commas.</summary>
        public string get_Address(object RowAbsolute = null, object ColumnAbsolute = null, object ReferenceStyle = null, object External = null, object RelativeTo = null)
        {
            // ReferenceStyle, External and RelativeTo are ignored in this stub. In Excel, External
            // true prefixes the address with the workbook and sheet name.
            string row = !Application.Given(RowAbsolute) || Convert.ToBoolean(RowAbsolute) ? "$" : "";
            string col = !Application.Given(ColumnAbsolute) || Convert.ToBoolean(ColumnAbsolute) ? "$" : "";
            return string.Join(",", Areas.Select(a =>
                a[1] == 1 && a[3] == Worksheet.MaxColumn ? $"{row}{a[0]}:{row}{a[2]}"
                : a[0] == 1 && a[2] == Worksheet.MaxRow ? $"{col}{Letters(a[1])}:{col}{Letters(a[3])}"
                : $"{col}{Letters(a[1])}{row}{a[0]}" + (a[0] == a[2] && a[1] == a[3] ? "" : $":{col}{Letters(a[3])}{row}{a[2]}")));
        }

        /// <summary>
        /// Gives exactly what get_Address gives in this stub; Excel writes the local address in the
        /// user's language conventions.
        /// </summary>
        public string get_AddressLocal(object RowAbsolute = null, object ColumnAbsolute = null, object ReferenceStyle = null, object External = null, object RelativeTo = null)
            => get_Address(RowAbsolute, ColumnAbsolute, ReferenceStyle, External, RelativeTo);

        public AddressIndexer Address => new AddressIndexer(this);

        static string Letters(int column) => column == 0 ? "" : Letters((column - 1) / 26) + (char)('A' + (column - 1) % 26);

        // Address[...] as in Excel. Read bare (e.g. through dynamic, where get_Address() also lands on
        // this property's getter) it is the default absolute address.
        public class AddressIndexer
        {
            readonly Range range;
            internal AddressIndexer(Range range) { this.range = range; }
            public static implicit operator string(AddressIndexer a) => a.range.get_Address();
            public override string ToString() => range.get_Address();
            public string this[object RowAbsolute = null, object ColumnAbsolute = null, object ReferenceStyle = null, object External = null, object RelativeTo = null]
                => range.get_Address(RowAbsolute, ColumnAbsolute, ReferenceStyle, External, RelativeTo);
        }
    }

    /// <summary>Formatting is kept on the cells (not drawn) and never raises Change.</summary>
    public class Font
    {
        readonly Range range;
        internal Font(Range range) { this.range = range; }
        /// <summary>
        /// Unformatted cells give null for Size, Bold and Color in this stub, whereas Excel reports
        /// the values of the workbook's default font.
        /// </summary>
        public dynamic Size { get => range.GetFormat("Font.Size"); set => range.SetFormat("Font.Size", value); }
        public dynamic Bold { get => range.GetFormat("Font.Bold"); set => range.SetFormat("Font.Bold", value); }
        public dynamic Color { get => range.GetFormat("Font.Color"); set => range.SetFormat("Font.Color", value); }
    }

    public class Interior
    {
        readonly Range range;
        internal Interior(Range range) { this.range = range; }
        /// <summary>
        /// An unformatted cell gives null in this stub, where Excel returns white (16777215).
        /// </summary>
        public dynamic Color { get => range.GetFormat("Interior.Color"); set => range.SetFormat("Interior.Color", value); }
    }

    public class Borders
    {
        readonly Range range;
        internal Borders(Range range) { this.range = range; }
        public dynamic LineStyle { get => range.GetFormat("Borders.LineStyle"); set => range.SetFormat("Borders.LineStyle", value); }
        public dynamic Weight { get => range.GetFormat("Borders.Weight"); set => range.SetFormat("Borders.Weight", value); }
        public dynamic Color { get => range.GetFormat("Borders.Color"); set => range.SetFormat("Borders.Color", value); }
    }

    public class CustomProperties : IEnumerable
    {
        readonly object sync;
        readonly List<CustomProperty> list = new List<CustomProperty>();
        internal CustomProperties(object sync) { this.sync = sync; }
        public int Count { get { lock (sync) return list.Count; } }
        public CustomProperty Add(string Name, object Value)
        {
            var p = new CustomProperty(sync) { Name = Name, Value = Value };
            lock (sync) list.Add(p);
            return p;
        }
        public IEnumerator GetEnumerator() { lock (sync) return list.ToArray().GetEnumerator(); }
    }

    /// <summary>Values are stored, and come back, as strings.</summary>
    public class CustomProperty
    {
        readonly object sync;
        string value;
        internal CustomProperty(object sync) { this.sync = sync; }
        public string Name { get; set; }
        public dynamic Value { get { lock (sync) return value; } set { lock (sync) this.value = Convert.ToString(value, CultureInfo.InvariantCulture); } }
    }

    public class ListObjects : IEnumerable
    {
        readonly Worksheet sheet;
        internal readonly List<ListObject> List = new List<ListObject>();
        internal ListObjects(Worksheet sheet) { this.sheet = sheet; }

        public int Count { get { lock (sheet.Sync) return List.Count; } }

        /// <summary>By name (any case) or 1-based position; an unknown one throws.</summary>
        public ListObject this[object Index]
        {
            get
            {
                lock (sheet.Sync)
                    return (Index is string n ? List.FirstOrDefault(t => string.Equals(t.Name, n, StringComparison.OrdinalIgnoreCase))
                        : List.ElementAtOrDefault(Convert.ToInt32(Index) - 1)) ?? throw new COMException("Invalid index.", unchecked((int)0x8002000B));
            }
        }

        /// <summary>A table over the first area of Source (first row = headers); tables may not overlap.</summary>
        public ListObject Add(XlListObjectSourceType SourceType = XlListObjectSourceType.xlSrcRange, object Source = null, object LinkSource = null,
            XlYesNoGuess XlListObjectHasHeaders = XlYesNoGuess.xlGuess, object Destination = null, object TableStyleName = null)
        {
            // XlListObjectHasHeaders is ignored, so the first row is always the header row. Excel
            // also writes Column1, Column2 and so on into blank header cells, which this stub does
            // not.
            var a = (int[])((Range)Source).Areas[0].Clone();
            lock (sheet.Sync)
            {
                if (List.Any(t => t.Overlaps(a, null))) throw Application.Error("A table cannot overlap another table.");
                var table = new ListObject(sheet, a, "Table" + ++sheet.Book.TableNo)
                    { TableStyle = Application.Given(TableStyleName) ? TableStyleName : "TableStyleMedium2" };
                List.Add(table);
                return table;
            }
        }

        public IEnumerator GetEnumerator() { lock (sheet.Sync) return List.ToArray().GetEnumerator(); }
    }

    public class ListObject
    {
        readonly Worksheet sheet;
        internal int[] Area;
        internal ListObject(Worksheet sheet, int[] area, string name) { this.sheet = sheet; Area = area; Name = name; }

        public string Name { get; set; }
        public dynamic TableStyle { get; set; }
        public Range Range { get { lock (sheet.Sync) return new Range(sheet, new[] { (int[])Area.Clone() }); } }

        internal bool Overlaps(int[] a, ListObject except) => this != except && a[0] <= Area[2] && Area[0] <= a[2] && a[1] <= Area[3] && Area[1] <= a[3];

        /// <summary>The header row must stay where it is.</summary>
        public dynamic Resize(Range Range)
        {
            var a = (int[])Range.Areas[0].Clone();
            lock (sheet.Sync)
            {
                if (a[0] != Area[0] || sheet.ListObjects.List.Any(t => t.Overlaps(a, this))) throw Application.Error("Resize method of ListObject class failed.");
                Area = a;
            }
            return true;
        }
    }
}
