/*
 * Fetches workflow report data from a web service and writes it into a worksheet, and also
 * supplies small helpers for encrypting settings text, choosing column lists by billing account,
 * and turning column positions into letters. UCReportsData turns its filter arguments into a query
 * string, calls APIGetReportsInvoke, and retries once against an alternate host on a gateway
 * timeout. It then clears the sheet from row 9 down and parses the XML reply. The reply is either
 * returned as text or laid out from row 17 through ExcelManager.ConvertToSheet.
 * GetAssetClassPositionInSheet and GetColumnPositionInSheet both read positions from the list that
 * getAssetClassMetaDataByBillingAccount returns, so that list's order decides the sheet positions.
 */
using Microsoft.Office.Interop.Excel;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.Dynamic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Web;
using System.Windows.Forms;
using System.Xml.Linq;
using System.Data.SqlClient;
using WelraLix.ExcelAddIn.Models;
using System.Security.Cryptography.X509Certificates;

namespace WelraLix.ExcelAddIn
{
    public static partial class AddInManager
    {
        /// <summary>
        /// Static, so one dictionary from int to Guid is shared by every caller for the life of the
        /// process; nothing in these helpers reads or writes it.
        /// </summary>
        public static Dictionary<int, Guid> RowSubmissions = new Dictionary<int, Guid>();


        #region Helper Functions




        /// <summary>
        /// Returns "Success" after writing rows to the sheet, returns the UC model's data text when
        /// the reply has no child elements, or returns a message when no API key is set. Failed
        /// requests surface as exceptions rather than as return values.
        /// </summary>
        public static string UCReportsData(Worksheet sheet
            , string sortOrder
            , string accountID
            , string assetClass
            , string asset
            , string workFlowClass
            , string workFlowReport
            , string StartDate
            , string EndDate)
        {
            // A value of "0" is sent as an empty parameter rather than as the digit.
            if (asset == "0")
                asset = "";

            if (workFlowClass == "0")
                workFlowClass = "";

            if (assetClass == "0")
                assetClass = "";

            // Slashes, colons and spaces become hyphens, AM and PM are dropped, and a trailing
            // hyphen is trimmed. For example, "4:05 PM" becomes "4:05 ", then "4-05 ", then
            // "4-05-", and finally "4-05".
            StartDate = StartDate.Replace("/", "-").Replace("PM", string.Empty).Replace("AM", string.Empty).Replace(":", "-").Replace(" ", "-").TrimEnd('-');
            EndDate = EndDate.Replace("/", "-").Replace("PM", string.Empty).Replace("AM", string.Empty).Replace(":", "-").Replace(" ", "-").TrimEnd('-');
            string resp = "";
            // With no API key configured, no request is sent and the sheet is left untouched.
            if (!string.IsNullOrEmpty(global::WelraLix.ExcelAddIn.Properties.Settings.Default.ApiKey))
            {
                // Only accountID is URL-encoded; the other values go into the query as they are,
                // so they must not contain characters such as & or =.
                string request = "sr=0&k=" + global::WelraLix.ExcelAddIn.Properties.Settings.Default.ApiKey + "&c=" + HttpUtility.UrlEncode(accountID) + "&ac=" + assetClass + "&wf=" + workFlowClass + "&a=" + asset + "&wfr=" + workFlowReport + "&s=" + StartDate + "&e=" + EndDate;



                string url = Constants.GetReports + request;
                string rsp = string.Empty;
                try
                {
                    rsp = AddInManager.APIGetReportsInvoke(url);
                }
                catch (WebException ex)
                {

                    // Any WebException first calls the ShowLabelWaiting handler, if one is
                    // subscribed, before the status code is checked.
                    ShowLabelWaiting?.Invoke();
                    //check if this is a 504 and we have a unique environment prefix
                    string alturl = string.Empty;
                    // The alternate URL reuses the same query string, so it carries the same
                    // filters and key. The host depends only on whether EnvironmentPrefix is set.
                    if (!string.IsNullOrEmpty(global::WelraLix.ExcelAddIn.Properties.Settings.Default.EnvironmentPrefix))
                        alturl = $"https://{(global::WelraLix.ExcelAddIn.Properties.Settings.Default.EnvironmentPrefix)}.reports-service.example/getwfReports.ashx?{request}";
                    else //just target the default host if there is no prefix
                        alturl = $"https://reports-service.example/getwfreports.ashx?{request}";
                    // Only a 504 response triggers the single retry. The retry is not wrapped, so
                    // a failure there propagates with its own exception, while any other
                    // WebException is replaced by the generic message below.
                    if (ex.Response is System.Net.HttpWebResponse webException && webException.StatusCode == System.Net.HttpStatusCode.GatewayTimeout)
                    {

                        rsp = AddInManager.APIGetReportsInvoke(alturl);


                    }
                    else
                    {
                        throw new Exception("Error getting workflow report data.");
                    }
                }
                catch
                {
                    // Failures of the first call that are not WebExceptions are reported with the
                    // same message.
                    throw new Exception("Error getting workflow report data.");
                }

                // The used-range counts plus two give a clearing rectangle that reaches a little
                // past the used cells. Rows above 9 are never cleared.
                int lastRow = Globals.ThisAddIn.Application.Sheets[sheet.Index].UsedRange.Rows.Count + 2;
                int lastColumn = Globals.ThisAddIn.Application.Sheets[sheet.Index].UsedRange.Columns.Count + 2;
                var clearRange = sheet.Range[sheet.Cells[9, 1], sheet.Cells[lastRow, lastColumn]];
                clearRange.ClearContents();
                // The cell is saved with the workbook, so it shows the URL without the API key.
                sheet.Cells[10, 1].Value2 = url.Replace("&k=" + global::WelraLix.ExcelAddIn.Properties.Settings.Default.ApiKey + "&", "&");

                //simple code to detemine the number of elements in the response
                XDocument x = XDocument.Parse(rsp);

                // Collects every child element of every data element under UC. An empty result
                // means the reply carries plain data text instead of rows.
                XElement[] results = (from e in x.Element("UC").Elements("data").Elements() select e).ToList().ToArray();

                if (results.Count() == 0)
                {
                    // Deserialize is applied to the raw reply text, and its data value becomes the
                    // method's result; nothing is written below row 10 in this case.
                    var post = Deserialize<global::WelraLix.ExcelAddIn.Models.UC>(rsp);


                    Globals.ThisAddIn.Application.StatusBar = "Ready";
                    resp = post.data;
                }
                else
                {
                    // These hold 1-based column numbers, taken from attributes on the first row,
                    // that ConvertToSheet receives as intCols and longCols.
                    List<int> intCols = new List<int>();
                    List<int> longCols = new List<int>();

                    // Sized lazily from the first kept element, so it stays null and nothing is
                    // written when every data element has one child or none.
                    object[,] data = null;
                    int dataCounter = 0;

                    foreach (XElement e in x.Element("UC").Elements("data"))
                    {
                        if (e.Elements().Count() > 1) // workaround for datatable XML bug which is returning a dupe row
                        {

                            // FirstAttribute is kept so the column typing below can inspect the
                            // attributes of each cell element.
                            var atts = e.Elements().Select(s => new { Name = s.Name.LocalName, Value = s.Value, FirstAttribute = s.FirstAttribute }).ToList();

                            // Column typing is read only when dataCounter is 0. If the first data
                            // element is skipped, the counter has already moved to 1, so no column
                            // is typed.
                            if (dataCounter == 0)
                            {
                                for (int s = 0; s < atts.Count(); s++)
                                {
                                    // Only the first attribute is checked for "sl", so an "sl"
                                    // attribute in any other position does not mark the column.
                                    if (atts[s].FirstAttribute != null && atts[s].FirstAttribute.Name.LocalName == "sl")
                                    {
                                        if (!intCols.Contains(s + 1))
                                            intCols.Add(s + 1);
                                    }


                                    if (atts[s].FirstAttribute != null)
                                    {
                                        var attribute = atts[s].FirstAttribute;
                                        // Walks every attribute looking for "num". Setting
                                        // attribute to null ends the walk at the first match.
                                        while (attribute != null)
                                        {
                                            if (attribute.Name.LocalName == "num")
                                            {
                                                if (!longCols.Contains(s + 1))
                                                    longCols.Add(s + 1);
                                                attribute = null;

                                            }
                                            else
                                            {
                                                attribute = attribute.NextAttribute;
                                            }
                                        }
                                    }
                                }
                            }

                            if (data == null)
                            {
                                // The row count includes skipped data elements, and the column
                                // count comes from the first kept element. Every later kept
                                // element therefore needs no more children than that one, or the
                                // write below throws.
                                data = new object[(x.Element("UC").Elements("data").Count()), atts.Count()];
                            }


                            for (int i = 0; i < atts.Count(); i++)
                            {
                                data[dataCounter, i] = atts[i].Value;
                            }
                        }

                        // The counter also advances for skipped elements, so each row index
                        // matches its data element's position and skipped rows stay null. For
                        // example, if element 2 of 4 is skipped, rows 0, 2 and 3 are filled and
                        // row 1 stays empty.
                        dataCounter++;

                    }

                    if (data != null)
                    {
                        // The array is written starting at row 17, column 1. Rows 9 and 10 hold
                        // the count and the request URL.
                        ExcelManager.ConvertToSheet(sheet, 17, 1, ref data, intCols, longCols);

                    }

                    sheet.Cells[9, 1].Value2 = "Count";

                    // The reported count is one less than the number of data elements, with a
                    // floor of 0. For example, 5 elements give 4, and 1 or 0 elements give 0.
                    int row = dataCounter <= 1 ? 0 : dataCounter - 1;
                    sheet.Cells[9, 2].Value2 = row;
                    Globals.ThisAddIn.Application.StatusBar = string.Format("Completed {0} results.", row);
                    resp = "Success";


                }
            }
            else
            {
                // This text is returned as the result, not thrown.
                resp = "Invalid WelraLix APIKey";
            }

            return resp;
        }

        /// <summary>
        /// Uses a Triple DES key made from the MD5 hash of the CryptKey setting's ASCII bytes, in
        /// ECB mode, and returns Base64 text. Non-ASCII characters are turned into '?' before
        /// encrypting. Any failure returns "Wrong Input. " plus the message instead of throwing, so
        /// callers must check for that prefix.
        /// </summary>
        public static string Encrypt(string strToEncrypt)
        {
            try
            {
                TripleDESCryptoServiceProvider objDESCrypto = new TripleDESCryptoServiceProvider();
                MD5CryptoServiceProvider objHashMD5 = new MD5CryptoServiceProvider();
                byte[] byteHash, byteBuff;
                string strTempKey = global::WelraLix.ExcelAddIn.Properties.Settings.Default.CryptKey;
                byteHash = objHashMD5.ComputeHash(System.Text.ASCIIEncoding.ASCII.GetBytes(strTempKey));
                objHashMD5 = null;
                objDESCrypto.Key = byteHash;
                objDESCrypto.Mode = CipherMode.ECB;
                byteBuff = System.Text.ASCIIEncoding.ASCII.GetBytes(strToEncrypt);
                return Convert.ToBase64String(objDESCrypto.CreateEncryptor().TransformFinalBlock(byteBuff, 0, byteBuff.Length));
            }
            catch (Exception ex)
            {
                return "Wrong Input. " + ex.Message;
            }
        }

        /// <summary>
        /// To Decrypt the Encrypted String Data
        /// </summary>
        /// <param name="strEncrypted"></param>
        /// <returns></returns>
        public static string Decrypt(string strEncrypted)
        {
            try
            {
                TripleDESCryptoServiceProvider objDESCrypto = new TripleDESCryptoServiceProvider();
                MD5CryptoServiceProvider objHashMD5 = new MD5CryptoServiceProvider();
                byte[] byteHash, byteBuff;
                string strTempKey = global::WelraLix.ExcelAddIn.Properties.Settings.Default.CryptKey;
                byteHash = objHashMD5.ComputeHash(System.Text.ASCIIEncoding.ASCII.GetBytes(strTempKey));
                objHashMD5 = null;
                objDESCrypto.Key = byteHash;
                objDESCrypto.Mode = CipherMode.ECB;
                // Text that is not valid Base64 throws here and comes back as the "Wrong Input."
                // string. Decrypting only works with the same CryptKey setting that Encrypt used.
                byteBuff = Convert.FromBase64String(strEncrypted);
                string strDecrypted = System.Text.ASCIIEncoding.ASCII.GetString(objDESCrypto.CreateDecryptor().TransformFinalBlock(byteBuff, 0, byteBuff.Length));
                objDESCrypto = null;
                return strDecrypted;
            }
            catch (Exception ex)
            {
                return "Wrong Input. " + ex.Message;
            }
        }



        /// <summary>
        /// Converts the KeyValue pair.
        /// </summary>
        /// <typeparam name="TKey">The type of the key.</typeparam>
        /// <typeparam name="TValue">The type of the value.</typeparam>
        /// <param name="obj">The obj.</param>
        /// <returns></returns>
        public static KeyValuePair<TKey, TValue> ToKeyValuePair<TKey, TValue>(this object obj)
        {
            // Reads the Key and Value properties by reflection, so it works for any object that
            // has them, such as an anonymous type or a boxed KeyValuePair. A missing property or a
            // value of the wrong type throws.
            Type type = obj.GetType();

            return new KeyValuePair<TKey, TValue>(
                (TKey)type.GetProperty("Key").GetValue(obj, null)
                , (TValue)type.GetProperty("Value").GetValue(obj, null)
                );
        }

        /// <summary>
        /// Get the stock columns that an asset may have.
        /// Will include the ucif fields for Trend Analysis
        /// </summary>
        /// <param name="billingAccountID"></param>
        /// <returns></returns>
        public static List<string> getAssetClassMetaDataByBillingAccount(int billingAccountID)
        {
            List<string> columns = null;
            // Billing account 46 gets thirteen columns, including two lube chart flags that
            // settings can remove. Every other account gets eleven columns ending with
            // StakeholderEmail. Callers take positions from this order, so reordering the list
            // moves columns in the sheet.
            if (billingAccountID == 46)
            {
                columns = new List<string>
                { "InternalSystemID","AssetID","Is Active","Is Configuration Approved","Include Lube Chart","AccountName","AssetClass","UnitID","AssetDescription","ParentAssetKey", "ParentUnitID","AssetTag","IsTrendAnalysisEnabled" };

                if (!global::WelraLix.ExcelAddIn.Properties.Settings.Default.CAN_APPROVE_LUBECHART)
                {
                    columns.Remove("Is Configuration Approved");
                }
                if (!global::WelraLix.ExcelAddIn.Properties.Settings.Default.CAN_INCLUDE_ASSET_IN_LUBE_CHART)
                {
                    columns.Remove("Include Lube Chart");
                }
            }
            else
            {
                columns = new List<string> { "InternalSystemID", "AssetID", "Is Active", "AccountName", "AssetClass", "UnitID", "AssetDescription", "ParentAssetKey", "ParentUnitID", "AssetTag", "StakeholderEmail" };

            }

            return columns;
        }

        /// <summary>
        /// Gets the assetclass position in sheet.
        /// </summary>
        /// <param name="billingAccountId">The billing account id.</param>
        /// <returns></returns>

        public static string GetAssetClassPositionInSheet(int billingAccountId)
        {

            var colList = getAssetClassMetaDataByBillingAccount(billingAccountId);
            // For account 46 with both lube chart flags allowed, AssetClass is at index 6, which
            // gives 'G'. Each removed flag shifts it one letter left, down to 'E'. Other accounts
            // give index 4, which is 'E'.
            var assetIndex = colList.FindIndex(a => a == "AssetClass");
            return AddInManager.Number2String(assetIndex + 1, true);

        }



        public static int GetColumnPositionInSheet(int billingAccountId, string Name)
        {

            var colList = getAssetClassMetaDataByBillingAccount(billingAccountId);
            // Returns a 1-based position, or 0 when the name is not in the list.
            var assetIndex = colList.FindIndex(a => a == Name);
            return (assetIndex + 1);

        }
        private static string Number2String(int number, bool isCaps)
        {
            // 65 and 97 are the character codes of 'A' and 'a'. This gives a single letter for
            // positions 1 to 26 only; larger numbers yield characters past 'Z' or 'z'.
            char c = (char)((isCaps ? 65 : 97) + (number - 1));
            return c.ToString();
        }

        public static List<string> GetLockedCells()
        {

            // A BillingAccountId setting that is not numeric makes int.Parse throw. Account 46
            // also locks LastSampledDate and LastSampleStatus.
            if (int.Parse(global::WelraLix.ExcelAddIn.Properties.Settings.Default.BillingAccountId) == 46)
            {
                return new List<string>() { "InternalSystemID", "AssetID", "CreatedBy", "CreatedDate", "LastModifiedDate", "LastSampledDate", "LastSampleStatus", "ParentUnitID" };
            }
            else
            {
                return new List<string>() { "InternalSystemID", "AssetID", "CreatedBy", "CreatedDate", "LastModifiedDate", "ParentUnitID" };
            }


        }


        /// <summary>
        /// Utf8s the string writer.
        /// </summary>
        public class Utf8StringWriter : StringWriter
        {
            /// <summary>
            /// StringWriter reports UTF-16 by default. Overriding Encoding makes XML written
            /// through this writer declare utf-8.
            /// </summary>
            public override Encoding Encoding => Encoding.UTF8;
        }



        public class EmailMessage
        {
            public string To { get; set; }
            public string Subject { get; set; }
            public List<string> Body { get; set; }


        }


        #endregion
    }

}
