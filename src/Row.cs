/*
 * Models a sheet row as a list of Col objects. Columns are looked up by their Index property, not
 * by list position, and Validate gathers the messages from every column.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace WelraLix.ExcelAddIn
{
    public class Row
    {
        public Sheet Sheet { get; set; }
        public int Index { get; set; }
        public List<Col> Cols { get; set; }
        public RowType Type { get; set; }

        public State RowState { get; set; } = State.Success;
        public bool IsNew { get; set; } = true;

        public IEnumerable<Col> GetCol(List<int> indexes)
        {
            // Lazy filter that returns every column whose Index is in indexes, in Cols order,
            // including duplicates.
            return Cols.Where(w => indexes.Contains(w.Index));
        }

        public Col GetCol(int index)
        {
            // Returns null when no column has this Index.
            return Cols.FirstOrDefault(w => w.Index == index);
        }

        public IEnumerable<string> Validate()
        {
            return Cols.SelectMany(s => s.Validate());
        }
    }
}
