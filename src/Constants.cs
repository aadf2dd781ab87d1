using System.Collections.Generic;
using System.Linq;

namespace WelraLix.ExcelAddIn
{
    /// <summary>
    /// Addresses, lookup lists and fixed values shared by the ribbon, the forms and the sheet
    /// events. Declared in this namespace so that it wins over the Interop Constants enum.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// The API base, read again on every call because Authenticate sets the environment
        /// prefix just before it builds its URLs. It is the same base as AddInManager.LbBaseUrl.
        /// </summary>
        public static string Environment
        {
            get { return AddInManager.LbBaseUrl; }
        }

        /// <summary>
        /// The reports service address; the query string is appended to it.
        /// </summary>
        public static string GetReports
        {
            get { return Properties.Settings.Default.ReportsUrl; }
        }

        /// <summary>
        /// Sample status code, as sent and saved, and its English label, as translated and shown.
        /// </summary>
        public static Dictionary<string, string> Statuses = new Dictionary<string, string>
        {
            { "Received", "Received" },
            { "In Lab", "In Lab" },
            { "Reported", "Reported" },
            { "Cancelled", "Cancelled" }
        };

        /// <summary>
        /// Search facets of the Assets dialog: the key is sent before the term as "key:term",
        /// except for All, which sends the bare term.
        /// </summary>
        public static Dictionary<string, string> AssetFacets = new Dictionary<string, string>
        {
            { "All", "All" },
            { "AssetID", "Asset ID" },
            { "AssetDescription", "Description" },
            { "AssetClass", "Asset Class" },
            { "AccountName", "Account" },
            { "UnitID", "Unit ID" },
            { "AssetTag", "Asset Tag" }
        };

        /// <summary>
        /// Every text the add-in looks up with AddInManager.GetTranslated, plus the status labels.
        /// </summary>
        public static IEnumerable<string> Translations
        {
            get
            {
                return new[]
                {
                    "UserName", "Password", "LOGIN", "Welcome", "Log Out", "Sample Data", "Get Data", "Assets",
                    "Security", "Security Alert", "Do you want to open a new sheet?",
                    "Please verify you user name, password, and security rights with your administrator",
                    "You are missing the right 'Access Excel AddIn'. Please contact administrator to grant you this missing security right.",
                    "Ready", "All", "Search", "Search Accounts", "Search Assets", "No search results",
                    "Accounts", "Accounts loading", "Assets Loading", "Include Child Accounts",
                    "Search complete with", "results in", "Please enter some search term", "Validation",
                    "Status", "Date Reported", "Start", "End", "Advanced Criteria", "Tested Lubricant", "Asset Class",
                    "Include Test Results", "Include Comments", "Cancel", "Getting data", "Loading",
                    "At least one account or asset is mandatory"
                }.Concat(Statuses.Values);
            }
        }

        /// <summary>
        /// Which clients an asset search covers; sent as its number.
        /// </summary>
        public enum AssetSearchScopeTypes
        {
            ALL_CLIENTS = 0,
            SELECTED_CLIENTS = 1
        }

        /// <summary>
        /// The two header rows of an asset sheet: the owning asset classes, then the field names.
        /// Data starts on row 3.
        /// </summary>
        public static class AssetHeaderRows
        {
            public const int AssetClass = 1;
            public const int AssetFields = 2;
        }
    }
}
