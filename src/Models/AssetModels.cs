using System;
using System.Collections.Generic;

namespace WelraLix.ExcelAddIn.Models
{
    /// <summary>
    /// An asset as read from and posted to the assets service, one sheet row.
    /// </summary>
    public class ExcelAsset
    {
        public ExcelAsset()
        {
            AssetAttributes = new List<ExcelAssetAttribute>();
        }

        /// <summary>
        /// The value of the property with this exact name, or null when there is none (attribute
        /// titles and "Is Active", for example).
        /// </summary>
        public object this[string propertyName]
        {
            get
            {
                var property = GetType().GetProperty(propertyName);
                return property == null || property.GetIndexParameters().Length > 0 ? null : property.GetValue(this, null);
            }
        }

        public int InternalSystemID { get; set; }
        public string AssetID { get; set; }
        public bool IsActive { get; set; }
        public bool IsConfigurationApproved { get; set; }
        public bool IncludeLubeChart { get; set; }
        public string AccountName { get; set; }
        public string AssetClass { get; set; }
        public int AssetClassID { get; set; }
        public string UnitID { get; set; }
        public string AssetDescription { get; set; }
        public long? ParentAssetKey { get; set; }
        public string ParentUnitID { get; set; }
        public string AssetTag { get; set; }
        public string StakeholderEmail { get; set; }
        public bool IsTrendAnalysisEnabled { get; set; }
        public double? Lat { get; set; }
        public double? Lon { get; set; }
        public string LastSampleStatus { get; set; }
        public DateTime? LastSampledDate { get; set; }
        public string CreatedBy { get; set; }
        public DateTime? CreatedDate { get; set; }
        public DateTime? LastModifiedDate { get; set; }
        public List<ExcelAssetAttribute> AssetAttributes { get; set; }
    }

    public class ExcelAssetAttribute
    {
        public int AssetClassFieldID { get; set; }
        public string Title { get; set; }
        public string Value { get; set; }
        public int? SelectedListItemID { get; set; }
    }

    /// <summary>
    /// Body of asset/getassets and asset/getexceladdinmetadata requests.
    /// </summary>
    public class AssetSearch
    {
        public bool isactive { get; set; }
        public int ItemCount { get; set; }
        public int page { get; set; }
        public string SearchFacets { get; set; }
        public List<Guid> accountIds { get; set; }
        public Guid? clientID { get; set; }
        public bool isExcel { get; set; }
        public Constants.AssetSearchScopeTypes scope { get; set; }
        public bool samplePointAssetsOnly { get; set; }
        public bool includeChildren { get; set; }
    }

    /// <summary>
    /// An asset class with the fields its assets carry.
    /// </summary>
    public class AssetClassDetail
    {
        public int ClassId { get; set; }
        public string Name { get; set; }
        public bool ShowLatLon { get; set; }
        public bool IsAssetTagAutomated { get; set; }
        public List<AssetClassField> Attributes { get; set; }
    }

    public class AssetClassField
    {
        public int FieldID { get; set; }
        public string FieldTitle { get; set; }
        /// <summary>
        /// Heading, True/False, Multiple Choice, Multiple Select, Number, Email, Date, Datetime,
        /// Time or free text.
        /// </summary>
        public string FieldType { get; set; }
        public int OrderIndex { get; set; }
        public bool IsActive { get; set; }
        public bool Required { get; set; }
        public bool IsVisibilityConditional { get; set; }
        public string VisibilityCriteria { get; set; }
        public string Min { get; set; }
        public string Max { get; set; }
        public string Step { get; set; }
        public List<APIListOption> ListOptions { get; set; }
    }

    public class APIListOption
    {
        public int ListItemID { get; set; }
        public string Value { get; set; }
        public bool IsActive { get; set; }
        public bool IsImpersonate { get; set; }
    }

    /// <summary>
    /// A client returned with the asset metadata; only kept per sheet, never read.
    /// </summary>
    public class ExcelAccount
    {
    }

    /// <summary>
    /// A choice offered by the AssetAttribute pick list.
    /// </summary>
    public class DropDownOptions
    {
        public int ID { get; set; }
        public string Value { get; set; }
    }

    /// <summary>
    /// One line of the ErrorLog form.
    /// </summary>
    public class ErrorLog
    {
        public int ExcelRow { get; set; }
        public string FieldName { get; set; }
        public string ErrorMessage { get; set; }
    }
}
