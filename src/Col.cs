/*
 * Holds one cell in an in-memory sheet model: its position, field and type details, current,
 * previous and initial values, and state flags.
 */
using System.Collections.Generic;
using static WelraLix.ExcelAddIn.ExcelHelper;

namespace WelraLix.ExcelAddIn
{
    public class Col
    {
        public State ColumnState { get; set; } = State.Success;
        public bool IsNew { get; set; } = true;

        /// <summary>
        /// Back-reference to the owning row, while Index is the key that Row.GetCol matches on.
        /// </summary>
        public Row Row { get; set; }
        public int Index { get; set; }
        public string Name { get; set; }
        public int FieldID { get; set; }
        public ColType Type { get; set; }
        public ColDataType DataType { get; set; }
        public string UCDataType { get; set; }
        public int? SelectedListItemID { get; set; }
        public string Value { get; set; }
        public string PreviousValue { get; set; }
        public string InitialValue { get; set; }
        public bool IsReadOnly { get; set; }

        /// <summary>
        /// Returns a new empty list on every call, so this column adds no messages to Row.Validate
        /// or Sheet.Validate.
        /// </summary>
        public List<string> Validate()
        {
            return new List<string>();
        }

    }
}
