/*
 * Defines the reply shapes of the add-in's service calls as plain settable properties.
 * AccountsResponse, AssetSearchResponse and ExcelAssetResponse derive from
 * ServiceValidateResponse, so callers can check Success and ErrorMessage before reading body. The
 * other replies carry no such flag, and UC is read as XML whose root element is UC.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace WelraLix.ExcelAddIn.Models
{
    /// <summary>
    /// Base of the paged replies: Success and ErrorMessage are the only members the three derived
    /// types share.
    /// </summary>
    public class ServiceValidateResponse
    {
        public bool Success { get; set; }
        public string ErrorMessage { get; set; }
    }

    public class AccountsResponse : ServiceValidateResponse
    {
        public AccountsBody body { get; set; }

        public class AccountsBody
        {
            public List<Account> Accounts { get; set; }
            public int Pages { get; set; }
        }
    }

    public class AssetSearchResponse : ServiceValidateResponse
    {
        public AssetsBody body { get; set; }

        public class AssetsBody
        {
            public List<APIAsset> assets { get; set; }
            public int Pages { get; set; }
        }
    }

    public class ExcelAssetResponse : ServiceValidateResponse
    {
        public AssetsBody body { get; set; }

        public class AssetsBody
        {
            /// <summary>
            /// Unlike the other bodies, this one also reports TotalCount and PageSize beside Pages.
            /// </summary>
            public int TotalCount { get; set; }
            public int Pages { get; set; }
            public int PageSize { get; set; }
            public List<ExcelAsset> assets { get; set; }
        }
    }

    public class AssetClassMetaResponse
    {
        /// <summary>
        /// Each list here is null until it is assigned.
        /// </summary>
        public List<AssetClassDetail> controlstructures { get; set; }
        public List<ExcelAccount> Clients { get; set; }
        public bool showUnitID { get; set; }
    }

    /// <summary>
    /// Reply of asset/postasset for one asset.
    /// </summary>
    public class CreateAssetResponse
    {
        public string ErroredAssetID { get; set; }
        public string ErrorMessage { get; set; }
    }

    public class SampleDataResponse
    {
        public List<string> Columns { get; set; }
        public List<string[]> Results { get; set; }
    }

    /// <summary>
    /// Reports service reply when it holds a message instead of rows.
    /// </summary>
    [XmlRoot("UC")]
    public class UC
    {
        public string data { get; set; }
    }
}
