/*
 * Models a named sheet as a list of Row objects that are looked up by Index. It finds a cell
 * through its row and gathers validation messages from every row.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace WelraLix.ExcelAddIn
{
    public class Sheet
    {
        public string Name { get; set; }
        public List<Row> Rows { get; set; }

        public Col GetCol(int row_index, int col_index)
        {
            // If no row has row_index, GetRow returns null and this call throws
            // NullReferenceException.
            return GetRow(row_index).GetCol(col_index);
        }

        public IEnumerable<Row> GetRow(List<int> indexes)
        {
            // Deferred query, so it reflects Rows as it stands when the result is enumerated.
            return Rows.Where(w => indexes.Contains(w.Index));
        }

        public Row GetRow(int index)
        {
            return Rows.FirstOrDefault(w => w.Index == index);
        }

        public IEnumerable<string> Validate()
        {
            return Rows.SelectMany(s => s.Validate());
        }
    }
}
