// Stand-in for the VSTO runtime's Excel host items (Microsoft.Office.Tools.Excel; this also makes the
// Microsoft.Office.Tools namespace exist): one Worksheet/Workbook wrapper per interop object, so
// event subscriptions survive repeated GetVstoObject calls, and the factory handed to the add-in.
using Microsoft.Office.Tools.Ribbon;
using I = Microsoft.Office.Interop.Excel;

namespace Microsoft.Office.Tools.Excel
{
    /// <summary>
    /// Wraps interop worksheets and workbooks, forwarding members and events to InnerObject.
    /// GetVstoObject keeps the wrapper in the interop object's Vsto field under a lock, so repeated
    /// calls return the same wrapper and its event subscriptions.
    /// </summary>
    public class Worksheet
    {
        internal Worksheet(I.Worksheet sheet) { InnerObject = sheet; }

        public I.Worksheet InnerObject { get; }
        public string Name { get => InnerObject.Name; set => InnerObject.Name = value; }
        public I.CustomProperties CustomProperties => InnerObject.CustomProperties;
        public I.Range UsedRange => InnerObject.UsedRange;
        public I.Range Cells => InnerObject.Cells;
        public I.Worksheet.RangeIndexer Range => InnerObject.Range;
        public I.Range get_Range(object Cell1, object Cell2 = null) => InnerObject.get_Range(Cell1, Cell2);

        public event I.DocEvents_ChangeEventHandler Change { add => InnerObject.Change += value; remove => InnerObject.Change -= value; }
        public event I.DocEvents_BeforeDoubleClickEventHandler BeforeDoubleClick { add => InnerObject.BeforeDoubleClick += value; remove => InnerObject.BeforeDoubleClick -= value; }
        public event I.DocEvents_SelectionChangeEventHandler SelectionChange { add => InnerObject.SelectionChange += value; remove => InnerObject.SelectionChange -= value; }
    }

    public class Workbook
    {
        internal Workbook(I.Workbook book) { InnerObject = book; }

        public I.Workbook InnerObject { get; }
        public I.Sheets Worksheets => InnerObject.Worksheets;
        public I.Sheets Sheets => InnerObject.Sheets;
    }

    /// <summary>What the add-in reaches as Globals.Factory.</summary>
    public class ApplicationFactory
    {
        readonly RibbonFactory ribbonFactory = new RibbonFactory();

        public Worksheet GetVstoObject(I.Worksheet sheet)
        {
            lock (sheet.Sync) return (Worksheet)(sheet.Vsto ?? (sheet.Vsto = new Worksheet(sheet)));
        }

        public Workbook GetVstoObject(I.Workbook book)
        {
            lock (book.App.Sync) return (Workbook)(book.Vsto ?? (book.Vsto = new Workbook(book)));
        }

        public RibbonFactory GetRibbonFactory() => ribbonFactory;
    }
}
