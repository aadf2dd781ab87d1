/*
 * Plain data holders for settings: sample queries, report queries, asset searches, and an
 * integer/string pair used for class selections. They carry no logic; only SampleSettings fills in
 * its collections, while the other classes leave every property at its default until a caller sets
 * it.
 */
using Microsoft.Office.Tools.Excel;
using System;
using System.Collections.Generic;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Security.Cryptography;
using System.Windows.Forms;
using WelraLix.CentralizedLogger;
using WelraLix.ExcelAddIn.Models;
using Microsoft.Office.Tools;
using System.Web;

namespace WelraLix.ExcelAddIn.Models
{
    public class SampleSettings
    {
        /// <summary>
        /// Starting every list empty lets a caller add items or iterate without a null check, as
        /// long as no one assigns null through a setter.
        /// </summary>
        public SampleSettings()
        {
            Accounts = new List<Account>();
            Assets = new List<APIAsset>();
            AssetClass = new List<ClassObject>();
            SampleStatus = new List<string>();
        }
        public string SheetName { get; set; }
        public List<Account> Accounts { get; set; }
        public List<APIAsset> Assets { get; set; }
        public bool IncludeChildren { get; set; }
        /// <summary>
        /// Date bounds are kept as strings, so nothing here checks their format or that start comes
        /// before end.
        /// </summary>
        public string StartUtcDateReported { get; set; }
        public string EndUtcDateReported { get; set; }
        public bool InCludeWorkFlowData { get; set; }
        public bool IncludeComments { get; set; }
        public string TestedLubricant { get; set; }
        public List<string> SampleStatus { get; set; }
        public List<ClassObject> AssetClass { get; set; }
    }
    public class ReportSettings
    {
        public ReportSettings()
        {
        }
        public Account Account { get; set; }
        public APIAsset Asset { get; set; }
        public ClassObject AssetClass { get; set; }
        public ClassObject WorkFlowClass { get; set; }
        public string WorkFlowReport { get; set; }
        public string SheetName { get; set; }
        public string StartUtcDate { get; set; }
        public string EndUtcDate { get; set; }
        public bool IsAccountChecked { get; set; }
        public string FilterOption { get; set; }
    }
    public class AssetSettings
    {
        public AssetSettings()
        {
        }
        /// <summary>
        /// The constructor leaves AccountIds null until it is assigned, unlike the lists in
        /// SampleSettings.
        /// </summary>
        public List<Guid> AccountIds { get; set; }
        public string SearchTerm { get; set; }
        public bool ActiveOnly { get; set; }
        public bool SamplePointOnly { get; set; }
        public string SheetName { get; set; }
    }
    /// <summary>
    /// Backs AssetClass in both settings classes and WorkFlowClass in ReportSettings.
    /// </summary>
    public class ClassObject
    {
        public int ID { get; set; }
        public string Value { get; set; }
    }

}
