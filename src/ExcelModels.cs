/*
 * Holds process-wide static state for the add-in: a list of sheet models plus dictionaries with
 * string keys that store per-key row and column counts, modified row numbers, asset class details,
 * field name maps, selected accounts and error messages.
 */
using System.Collections.Generic;
using WelraLix.ExcelAddIn.Models;

namespace WelraLix.ExcelAddIn
{
    public static class ExcelModels
    {
        /// <summary>
        /// Static and mutable, so every caller shares and changes this same list.
        /// </summary>
        public static List<Sheet> SheetModels = new List<Sheet>();

        public static Dictionary<string, List<int>> ModifiedSheetsModel = new Dictionary<string, List<int>>();
        

        public static Dictionary<string, List<AssetClassDetail>> AssetClassDetailsModel = new Dictionary<string, List<AssetClassDetail>>();
        public static Dictionary<string, Dictionary<string, string>> AssetClassFieldNamesModel = new Dictionary<string, Dictionary<string, string>>();
        public static Dictionary<string, int> SheetRowCountModel = new Dictionary<string, int>();
        public static Dictionary<string, int> SheetColumnCountModel = new Dictionary<string, int>();

        /// <summary>
        /// The inner dictionary maps an int to that entry's list of error messages.
        /// </summary>
        public static Dictionary<string, Dictionary<int, List<string>>> SheetErrorsModel = new Dictionary<string, Dictionary<int, List<string>>>();
        public static Dictionary<string, List<ExcelAccount>> SelectedAccounts = new Dictionary<string, List<ExcelAccount>>();

    }
}
