using System.Collections.Generic;

namespace WelraLix.ExcelAddIn.Models
{
    /// <summary>
    /// Reply of user/details; the roles, names and keys are read from the same reply dynamically.
    /// </summary>
    public class UserDetails
    {
        public UserPreferences Preferences { get; set; }

        public class UserPreferences
        {
            public string PreferredLanguage { get; set; }
            /// <summary>
            /// A Windows time zone id, such as "Eastern Standard Time".
            /// </summary>
            public string Timezone { get; set; }
        }
    }

    public class Authenticate
    {
        public string UserName { get; set; }
        public string Password { get; set; }
    }

    public class Account
    {
        public int AccountID { get; set; }
        /// <summary>
        /// The account's GUID as text.
        /// </summary>
        public string Key { get; set; }
        public string Name { get; set; }
        public string CustomText { get; set; }
    }

    public class APIAsset
    {
        public int UCAssetId { get; set; }
        public int AssetID { get; set; }
        public string UnitID { get; set; }
        public string Description { get; set; }
        public string CustomText { get; set; }
    }

    /// <summary>
    /// Every saved dialog choice of the workbook, kept as JSON in 7UCHideSheet7!A1.
    /// </summary>
    public class SheetSettings
    {
        public SheetSettings()
        {
            SampleSettings = new List<SampleSettings>();
            ReportSettings = new List<ReportSettings>();
            AssetSettings = new List<AssetSettings>();
        }
        public List<SampleSettings> SampleSettings { get; set; }
        public List<ReportSettings> ReportSettings { get; set; }
        public List<AssetSettings> AssetSettings { get; set; }
    }

    public class SampleDataRequest
    {
        public SampleDataRequest()
        {
            SampleStatus = new List<string>();
        }
        public List<string> Accounts { get; set; }
        public List<int> Assets { get; set; }
        public List<string> AssetClasses { get; set; }
        public bool IncludeWorkFlowData { get; set; }
        public bool IncludeComments { get; set; }
        public bool IncludeChildren { get; set; }
        public string StartUtcDateReported { get; set; }
        public string EndUtcDateReported { get; set; }
        public string Lubricant { get; set; }
        public List<string> SampleStatus { get; set; }
    }
}
