/*
 * Wraps the HTTP calls an Excel add-in makes to a web API, and adds helpers for writing arrays to
 * worksheets, reading and writing sheet custom properties, looking up translated labels, moving
 * items between list boxes, and keeping values in the settings context. Endpoints are reached in
 * one of two ways. Older calls build on Constants.Environment and send the stored Token setting
 * through APIGetInvoke, GetInvoke or APIPostInvoke. Newer calls build on LbBaseUrl and get a fresh
 * token from LoadBalancerAuthToken, sent through PostInvoke or APIGetInvoke. LoadBalancerAuthToken
 * may write EnvironmentPrefix, which LbBaseUrl reads. Callers that read LbBaseUrl before getting
 * the token therefore see a newly stored prefix only from their next call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Office.Tools.Ribbon;
using Excel = Microsoft.Office.Interop.Excel;
using System.Threading.Tasks;
using System.Data;
using Newtonsoft.Json;
using System.Net;
using System.Threading;
using System.Diagnostics;
using System.Data.SqlClient;
using WelraLix.ExcelAddIn.Models;

namespace WelraLix.ExcelAddIn
{
    public static partial class AddInManager
    {
        public static event Action ShowLabelWaiting;

        public static string LbBaseUrl
        {
            get
            {
                if (string.IsNullOrEmpty(Properties.Settings.Default.EnvironmentPrefix))
                {
                    return Properties.Settings.Default.ApiBaseUrl;
                }
                else
                {
                    return Properties.Settings.Default.ApiBaseUrl.Replace("://", "://" + Properties.Settings.Default.EnvironmentPrefix + ".");
                }
            }
        }

        /// <summary>
        /// Blocking POST that retries only the response step. The body is encoded and written once,
        /// then GetResponse is tried up to three times in total, 100 ms apart: retriesCount goes
        /// 3→2→1→0, and the exception from the third failure is rethrown. When isAuthReq is false,
        /// the token is sent as the Authorization header. When it is true, no Authorization header
        /// is sent, and gzip/deflate responses are accepted and decompressed automatically.
        /// </summary>
        internal static string APIPostInvokeRetry(string content, string url, string token = "", bool isAuthReq = false)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            byte[] datas = System.Text.Encoding.UTF8.GetBytes(content);
            if (!isAuthReq)
            {
                request.Headers.Add("Authorization", token);
            }
            else
            {
                request.Headers.Add("Accept-Encoding", "gzip, deflate, br");
                request.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
            }
            request.Headers.Add("Accept-Language", "en-US,en;q=0.8");
            request.Accept = "*/*";
            request.Headers.Add("ContentType", "application/json");
            request.Method = "POST";
            // The length is the byte count of the UTF-8 encoding, not the character count of
            // content, so non-ASCII text is measured correctly.
            request.ContentLength = datas.Length;
            // The body has to be written and the stream closed before GetResponse is called, which
            // sends the request.
            using (Stream stream1 = request.GetRequestStream())
            {
                stream1.Write(datas, 0, datas.Length);
            }

            WebResponse response = null;
            int retriesCount = 3;
            while (true)
            {
                try
                {
                    response = request.GetResponse();
                    var responseFromServer = new StreamReader(response.GetResponseStream()).ReadToEnd();
                    response.Close();
                    return responseFromServer;
                }
                catch (Exception ex)
                {
                    if (--retriesCount == 0)
                        throw ex;
                    Thread.Sleep(100);
                }
            }
           
        }

        /// <summary>
        /// Awaitable form of the same POST, with the same header rules keyed on isAuthReq. The
        /// request body is still written synchronously, and only the response is awaited. There is
        /// no retry, so any failure reaches the awaiting caller unchanged.
        /// </summary>
        internal static async Task<string> APIPostInvokeAsync(string content, string url, string token = "", bool isAuthReq = false)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            byte[] datas = System.Text.Encoding.UTF8.GetBytes(content);
            if (!isAuthReq)
            {
                request.Headers.Add("Authorization", token);
            }
            else
            {
                request.Headers.Add("Accept-Encoding", "gzip, deflate, br");
                request.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
            }
            request.Headers.Add("Accept-Language", "en-US,en;q=0.8");
            request.Accept = "*/*";
            request.Headers.Add("ContentType", "application/json");
            request.Method = "POST";
            request.ContentLength = datas.Length;
            using (Stream stream1 = request.GetRequestStream())
            {
                stream1.Write(datas, 0, datas.Length);
            }

            var response = await request.GetResponseAsync();
            var responseFromServer = new StreamReader(response.GetResponseStream()).ReadToEnd();
            response.Close();
            return responseFromServer;
        }

        /// <summary>
        /// Single-attempt POST for the Constants.Environment endpoints. A WebException carrying an
        /// HTTP 403 response is rethrown as is, so callers can still see the Forbidden status.
        /// Every other WebException, including ones with no response such as a DNS or connection
        /// failure, is wrapped in a general communication Exception with the original as inner
        /// exception. Exceptions of other types pass through unwrapped.
        /// </summary>
        internal static string APIPostInvoke(string content, string url, string token = "", bool isAuthReq = false)
        {
            string responseFromServer = String.Empty;
            try
            {
                byte[] data = System.Text.Encoding.UTF8.GetBytes(content);
                HttpWebRequest myReq = (HttpWebRequest)WebRequest.Create(url);
                if (!isAuthReq)
                {
                    myReq.Headers.Add("Authorization", token);
                }
                else
                {
                    myReq.Headers.Add("Accept-Encoding", "gzip, deflate, br");
                    myReq.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
                }
                myReq.Headers.Add("Accept-Language", "en-US,en;q=0.8");
                myReq.Accept = "*/*";
                myReq.Headers.Add("ContentType", "application/json");
                myReq.Method = "POST";
                myReq.ContentLength = data.Length;

                using (Stream stream = myReq.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                }

                WebResponse wr = myReq.GetResponse();

                responseFromServer = new StreamReader(wr.GetResponseStream()).ReadToEnd();
                wr.Close();

            }
            catch (System.Net.WebException ex)
            {
                System.Net.HttpWebResponse errorResponse = (System.Net.HttpWebResponse)ex.Response;
                if (errorResponse != null)
                {
                    if (errorResponse.StatusCode == System.Net.HttpStatusCode.Forbidden)
                    {
                        throw ex;
                    }
                }
                throw new Exception("An exception occurred attempting to communicate with the server over the internet.", ex);
            }
            return responseFromServer;
        }


        /// <summary>
        /// Single-attempt POST used by the load balancer paths. Unlike the other POST helpers, it
        /// sets the real ContentType property and a 120000 ms (two minute) timeout. On HTTP 403 it
        /// shows a message box on the calling thread and then throws "Session Expired.". Any other
        /// WebException becomes the general communication Exception. On success it returns the raw
        /// response text.
        /// </summary>
        internal static string PostInvoke(string content, string url, string token = "", bool isAuthReq = false)
        {
            string responseFromServer = String.Empty;
            try
            {
                byte[] data = System.Text.Encoding.UTF8.GetBytes(content);
                HttpWebRequest myReq = (HttpWebRequest)WebRequest.Create(url);
                if (!isAuthReq)
                {
                    myReq.Headers.Add("Authorization", token);
                }
                else
                {
                    myReq.Headers.Add("Accept-Encoding", "gzip, deflate, br");
                    myReq.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
                }
                myReq.Headers.Add("Accept-Language", "en-US,en;q=0.8");
                myReq.Accept = "*/*";
                myReq.ContentType = "application/json";
                myReq.Method = "POST";
                myReq.ContentLength = data.Length;
                myReq.Timeout = 120000;

                using (Stream stream = myReq.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                }

                HttpWebResponse wr = (HttpWebResponse)myReq.GetResponse();

                responseFromServer = new StreamReader(wr.GetResponseStream()).ReadToEnd();
                wr.Close();

            }
            catch (System.Net.WebException ex)
            {
                System.Net.HttpWebResponse errorResponse = (System.Net.HttpWebResponse)ex.Response;
                if (errorResponse != null)
                {
                    if (errorResponse.StatusCode == System.Net.HttpStatusCode.Forbidden)
                    {
                        MessageBox.Show("Your session Expired. Please log out and log back again");
                        throw new Exception("Session Expired.", ex);

                    }
                }
                throw new Exception("An exception occurred attempting to communicate with the server over the internet.", ex);
            }
            return responseFromServer;
        }
        /// <summary>
        /// Signs in with the stored, encrypted credentials and returns the raw response text of the
        /// authentication endpoint. Callers pass that text straight on as the Authorization value.
        /// A user name such as "env|user" is split at the first '|': "env" is stored as
        /// EnvironmentPrefix and "user" is sent. A '|' at index 0, or no '|', leaves the name whole
        /// and the prefix unchanged.
        /// </summary>
        internal static string LoadBalancerAuthToken()
        {
            Stopwatch sw = Stopwatch.StartNew();

            var username = Decrypt(Properties.Settings.Default.UserName);
            var password = Decrypt(Properties.Settings.Default.Password);

            int environmentSeparatorIndex = username.IndexOf('|');
            if (environmentSeparatorIndex > 0)
            {
                Properties.Settings.Default.EnvironmentPrefix = username.Substring(0, environmentSeparatorIndex);
                username = username.Substring(environmentSeparatorIndex + 1);
            }
            // The URL is built after the prefix above is applied, so a prefix taken from the user
            // name already picks the host of this call.
            var url = LbBaseUrl + "authentication";

            // isAuthReq is true here, so no Authorization header is sent with the sign-in request
            // itself.
            var serverResult = PostInvoke(JsonConvert.SerializeObject(new Authenticate
            {
                UserName = username,
                Password = password
            }), url, "", true);

            Debug.WriteLine($"LoadBalancerAuthToken() took {sw.ElapsedMilliseconds} milliseconds");
            return serverResult;
        }

        /// <summary>
        /// Builds the label lookup from the translation JSON settings on each call. When both
        /// settings are present, entries from TraslationsJson win on duplicate keys: labels {A:x}
        /// plus asset classes {A:y, B:z} give {A:x, B:z}. The asset class translations are ignored
        /// when TraslationsJson is empty, and an empty dictionary is returned when that setting is
        /// empty.
        /// </summary>
        internal static Dictionary<string, string> Getlabels()
        {
            if (!string.IsNullOrEmpty(Properties.Settings.Default.TraslationsJson) && !string.IsNullOrEmpty(Properties.Settings.Default.AssetClassesTranslationJson))
            {
                var labels = JsonConvert.DeserializeObject<Dictionary<string, string>>(Properties.Settings.Default.TraslationsJson);
                var assetClasses = JsonConvert.DeserializeObject<Dictionary<string, string>>(Properties.Settings.Default.AssetClassesTranslationJson);
                return labels.Concat(assetClasses.Where(x => !labels.Keys.Contains(x.Key))).ToDictionary(d => d.Key, d => d.Value);
            }
            else if (!string.IsNullOrEmpty(Properties.Settings.Default.TraslationsJson))
            {
                return JsonConvert.DeserializeObject<Dictionary<string, string>>(Properties.Settings.Default.TraslationsJson);
            }
            else
            {
                return new Dictionary<string, string>();
            }
        }

        /// <summary>
        /// Returns the value stored under an exact, case-sensitive key match, or the word itself
        /// when there is no match. Because it calls Getlabels, the settings JSON is parsed again on
        /// every lookup, so repeated use inside a loop repeats that work.
        /// </summary>
        internal static string GetTranslated(string word)
        {
            var labels = Getlabels();

            if (labels != null && labels.Count > 0 && labels.Any(s => s.Key == word))
                return labels.First(s => s.Key == word).Value;
            else
                return word;
        }
        #region Generics

        /// <summary>
        /// Writes the whole array in one Value2 assignment instead of cell by cell. The target
        /// range is sized from the array's dimensions: starting at row 2, column 3, a 4×5 array
        /// fills rows 2–5 and columns 3–7.
        /// </summary>
        public static void PublishToSheet(Microsoft.Office.Interop.Excel.Worksheet theSheet, int startRow, int startColumn, ref string[,] OutputArray)
        {

            int endRow = OutputArray.GetLength(0);
            int endColumn = OutputArray.GetLength(1);

            theSheet.Range[theSheet.Cells[startRow, startColumn], theSheet.Cells[startRow + endRow - 1, startColumn + endColumn - 1]].Value2 = OutputArray;
        }

        
        /// <summary>
        /// GET with up to three attempts in total and no pause between them. A new request is built
        /// on each attempt, and any exception type triggers a retry. retryCount reaches 1, 2 and
        /// then 3, which ends the loop, and the exception from the last attempt is thrown.
        /// </summary>
        internal static string APIGetInvoke(string url, string token)
        {
            bool retry = false;
            int retryCount = 0;
            // The placeholder exception is always replaced before it is thrown, because the loop
            // can only end after a catch has stored a real exception.
            Exception exceptionToRetry = new Exception();
            do
            {
                try
                {
                    HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                    request.Headers.Add("Authorization", token);
                    request.Headers.Add("Accept-Language", "en-US,en;q=0.8");
                    request.Accept = "*/*";

                    request.Headers.Add("ContentType", "application/json");
                    request.Method = "GET";

                    var response = (HttpWebResponse)request.GetResponse();
                    var responseFromServer = new StreamReader(response.GetResponseStream()).ReadToEnd();
                    response.Close();
                    return responseFromServer;
                }
                catch (Exception ex)
                {
                    retry = true;
                    retryCount += 1;
                    exceptionToRetry = ex;
                }
            }
            while (retry && retryCount < 3);
            throw exceptionToRetry;
        }

        /// <summary>
        /// Same three-attempt GET as APIGetInvoke. The difference is that it sets the request's
        /// ContentType property rather than adding a header named "ContentType".
        /// </summary>
        internal static string GetInvoke(string url, string token)
        {
            bool retry = false;
            int retryCount = 0;
            Exception exceptionToRetry = new Exception();
            do
            {
                try
                {
                    HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);

                    request.Headers.Add("Authorization", token);
                    request.Headers.Add("Accept-Language", "en-US,en;q=0.8");
                    request.Accept = "*/*";
                    request.ContentType = "application/json";
                    request.Method = "GET";

                    var response = (HttpWebResponse)request.GetResponse();
                    var responseFromServer = new StreamReader(response.GetResponseStream()).ReadToEnd();
                    response.Close();
                    return responseFromServer;
                }
                catch (Exception ex)
                {
                    retry = true;
                    retryCount += 1;
                    exceptionToRetry = ex;
                }
            } while (retry && retryCount < 3);            
            throw exceptionToRetry;
        }

        /// <summary>
        /// Unauthenticated single-attempt GET. No Authorization header is sent and there is no
        /// retry, so a failure propagates straight to the caller.
        /// </summary>
        internal static string APIGetReportsInvoke(string url)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.Headers.Add("Accept-Language", "en-US,en;q=0.8");
            request.Accept = "*/*";
            request.Method = "GET";
            var response = (HttpWebResponse)request.GetResponse();
            var responseFromServer = new StreamReader(response.GetResponseStream()).ReadToEnd();
            response.Close();
            return responseFromServer;
        }

        /// <summary>
        /// Returns the value of the first custom property whose name matches exactly, or null when
        /// the sheet has none with that name.
        /// </summary>
        internal static string GetProperty(Microsoft.Office.Interop.Excel.Worksheet ws, string name)
        {
            foreach (Microsoft.Office.Interop.Excel.CustomProperty prop in ws.CustomProperties)
                if (prop.Name == name)
                    return prop.Value;
            return null;

        }
        /// <summary>
        /// Upserts a sheet custom property. The loop does not stop at the first match, so every
        /// property with that name gets the value. A new property is added only when none matched.
        /// </summary>
        internal static void SetProperty(Microsoft.Office.Interop.Excel.Worksheet ws, string name, string value)
        {
            bool found = false;
            Microsoft.Office.Interop.Excel.CustomProperties props = ws.CustomProperties;
            foreach (Microsoft.Office.Interop.Excel.CustomProperty p in props)
            {
                if (p.Name == name)
                {
                    found = true;
                    p.Value = value;
                }
            }
            if (!found) props.Add(name, value);

        }

        /// <summary>
        /// A token counts as valid for 15 minutes after AuthDateTime, measured against UtcNow, so
        /// AuthDateTime must be stored in UTC. After that, stored credentials trigger a new sign-in
        /// and true is returned when it gives a token. An empty AuthDateTime always gives false,
        /// even when credentials are saved.
        /// </summary>
        internal static bool HaveValidateToken()
        {
            if (!string.IsNullOrEmpty(Properties.Settings.Default.AuthDateTime))
            {
                // The stored string is parsed with the current culture, so it has to be in a
                // format that culture can read back.
                DateTime authDateTime = Convert.ToDateTime(Properties.Settings.Default.AuthDateTime);
                if ((DateTime.UtcNow - authDateTime).TotalMinutes < 15)
                {
                    return true;
                }
                else if (Properties.Settings.Default.UserName != string.Empty && Properties.Settings.Default.Password != string.Empty)
                {
                    return !string.IsNullOrEmpty(Authenticate(Decrypt(Properties.Settings.Default.UserName), Decrypt(Properties.Settings.Default.Password)));
                }
            }
            return false;
        }

        /// <summary>
        /// With IsSelection true, moves the items selected in fromListBox into toListBox. With
        /// IsSelection false, moves the items selected in toListBox back into fromListBox. An item
        /// already in the target is not inserted again but is still removed from the source.
        /// DisplayMember is always "CustomText". ValueMember is "Key" for accounts and "UCAssetId"
        /// otherwise.
        /// </summary>
        internal static void MoveOrRemoveItem(ListBox fromListBox, ListBox toListBox, bool IsSelection = true, bool IsAccounts = true)
        {
            if (IsSelection)
            {
                ListBox.SelectedObjectCollection selectedItems = fromListBox.SelectedItems;
                foreach (var element in selectedItems)
                {
                    bool isElementFound = false;
                    ListBox.ObjectCollection availableItems = toListBox.Items;
                    foreach (var inItem in availableItems)
                    {
                        // == on object compares references, so only the same instance counts as
                        // already present. An equal-looking copy would be inserted.
                        if (inItem == element)
                            isElementFound = true;
                    }
                    if (!isElementFound)
                    {
                        // Inserting at the current count appends, which keeps the moved items in
                        // their selection order.
                        toListBox.Items.Insert(toListBox.Items.Count, element);
                        if (IsAccounts)
                        {
                            toListBox.DisplayMember = "CustomText";
                            toListBox.ValueMember = "Key";
                        }
                        else
                        {
                            toListBox.DisplayMember = "CustomText";
                            toListBox.ValueMember = "UCAssetId";
                        }
                    }
                }

                // The count is captured first because each removal shrinks the selection. The
                // last selected index is removed each time, so the indices still selected keep
                // their place (Mono does not shift the selection down after a RemoveAt).
                int itemCount = fromListBox.SelectedItems.Count;
                for (int i = 0; i < itemCount; i++)
                {
                    fromListBox.Items.RemoveAt(fromListBox.SelectedIndices[fromListBox.SelectedIndices.Count - 1]);
                }
            }
            else
            {
                ListBox.SelectedObjectCollection selectedItems = toListBox.SelectedItems;
                foreach (var element in selectedItems)
                {
                    bool isElementFound = false;
                    ListBox.ObjectCollection availableItems = fromListBox.Items;
                    foreach (var inItem in availableItems)
                    {
                        if (inItem == element)
                            isElementFound = true;
                    }
                    if (!isElementFound)
                    {
                        fromListBox.Items.Insert(fromListBox.Items.Count, element);
                        if (IsAccounts)
                        {
                            fromListBox.DisplayMember = "CustomText";
                            fromListBox.ValueMember = "Key";
                        }
                        else
                        {
                            fromListBox.DisplayMember = "CustomText";
                            fromListBox.ValueMember = "UCAssetId";
                        }
                    }
                }

                // Same last-index-first removal as above, applied to the reverse direction.
                int itemCount = toListBox.SelectedItems.Count;
                for (int i = 0; i < itemCount; i++)
                {
                    toListBox.Items.RemoveAt(toListBox.SelectedIndices[toListBox.SelectedIndices.Count - 1]);
                }
            }
        }
        #endregion

        #region AssetClasses
        internal static string GetAssetClassByTerm(string searchTerm)
        {
            // The search term is URL-encoded, so spaces and '&' in it cannot break the query
            // string.
            var url = Constants.Environment + "assetclass/getassetclassbyterm?searchterm=" + System.Web.HttpUtility.UrlEncode(searchTerm);
            var token = Properties.Settings.Default.Token;
            return APIGetInvoke(url, token);
        }

        #endregion

        #region Assets
        /// <summary>
        /// POSTs the serialized asset to the Constants.Environment host with the stored token.
        /// string.Format has no arguments here, so it only returns the concatenated URL.
        /// </summary>
        internal static string APIPostAssets(Models.ExcelAsset asset)
        {
            var url = string.Format(Constants.Environment + "asset/postasset?e=t");
            return APIPostInvoke(JsonConvert.SerializeObject(asset),
                url, Properties.Settings.Default.Token);
        }

        /// <summary>
        /// Load balancer form of the asset post. It adds isnew=true, signs in again for a fresh
        /// token on every call, and sends through PostInvoke, so a 403 shows the session-expired
        /// message. The elapsed time written to Debug covers only the post, because the stopwatch
        /// starts after the sign-in.
        /// </summary>
        internal static string PostAsset(Models.ExcelAsset asset)
        {
            var url = LbBaseUrl + "asset/postasset?e=t&isnew=true";
            var token = LoadBalancerAuthToken();
            Stopwatch sw = Stopwatch.StartNew();

            var result = PostInvoke(JsonConvert.SerializeObject(asset),
                url, token);
            Debug.WriteLine($"PostAsset() took {sw.ElapsedMilliseconds} milliseconds");
            return result;
        }
        #endregion

        #region Accounts       

        /// <summary>
        /// GET on the Constants.Environment host with the stored token, retried up to three times
        /// by APIGetInvoke.
        /// </summary>
        internal static string GetAssetClassByBillingAccount()
        {
            var url = Constants.Environment + "assetclass/getassetclassbybillingaccount";
            var token = Properties.Settings.Default.Token;
            return APIGetInvoke(url, token);
        }

        /// <summary>
        /// Turns each log entry into one body line of the form "ErroredAssetID : ErrorMessage" and
        /// emails them through the API. The address is passed to Decrypt first, so callers supply
        /// the encrypted form. A null log throws from Select before any request is made.
        /// </summary>
        internal static string EmailPostAssetLog(List<CreateAssetResponse> log, string email, string subject)
        {
            var url = Constants.Environment + "sendemail";
            List<String> body = log.Select(c => (c.ErroredAssetID + " : " + c.ErrorMessage)).ToList();
            var json = JsonConvert.SerializeObject(new EmailMessage() { To = Decrypt(email), Subject = subject, Body = body });
            var token = Properties.Settings.Default.Token;
            return APIPostInvoke(json, url, token);
        }

        /// <summary>
        /// GET with the stored token through APIGetInvoke, so a failing call is tried three times
        /// before its exception surfaces.
        /// </summary>
        internal static string GetUserAccounts()
        {

            var url = Constants.Environment + "account/getaccounts";
            var token = Properties.Settings.Default.Token;
            return APIGetInvoke(url, token);
        }
        #endregion

        #region General
        /// <summary>
        /// Blocks the calling thread. Called from the Excel UI thread, it freezes the workbook for
        /// the whole interval, 2000 ms by default.
        /// </summary>
        internal static void Wait(int milliseconds = 2000)
        {
            Thread.Sleep(milliseconds);
        }
        #endregion

        #region Accounts

        /// <summary>
        /// Paging is added only when both page and count are non-zero, so page 0 or count 0
        /// requests the unpaged result. The search term is URL-encoded into the query. A true
        /// includeChildren is formatted as "True".
        /// </summary>
        internal static string GetAccountsByTerm(string accountSearchTerm, int page = 0, int count = 0, bool includeChildren = false)
        {
            var url = Constants.Environment + "account/getaccountsbysearchterm?searchterm=" + System.Web.HttpUtility.UrlEncode(accountSearchTerm);
            if (page != 0 && count != 0)
            {
                url += string.Format("&page={0}&count={1}", page, count);
            }
            if (includeChildren)
            {
                url += string.Format("&includechildren={0}", includeChildren);
            }
            var token = Properties.Settings.Default.Token;
            // Sent as a POST with an empty body; every parameter travels in the query string.
            return APIPostInvoke(string.Empty, url, token);
        }
        #endregion

        #region Asset Search
        /// <summary>
        /// Searches through the Constants.Environment host with the stored token.
        /// </summary>
        internal static string APIGetAssetsByTerm(string searchTerm, int count = 50, int page = 1, List<Guid> accountIds = null,
            bool isExcel = false, Constants.AssetSearchScopeTypes scope = Constants.AssetSearchScopeTypes.ALL_CLIENTS,
            bool isactive = true, bool samplePointAssetsOnly = true)
        {

            // Despite its name, this POSTs a JSON AssetSearch body to the Constants.Environment
            // host with the stored token. includeChildren is not set here, so it keeps the model's
            // default.
            var url = string.Format(Constants.Environment + "asset/getassets");
            var json = JsonConvert.SerializeObject(new Models.AssetSearch()
            {
                isactive = isactive,
                ItemCount = count,
                page = page,
                SearchFacets = searchTerm,
                accountIds = accountIds,
                isExcel = isExcel,
                scope = scope,
                samplePointAssetsOnly = samplePointAssetsOnly
            });
            var token = Properties.Settings.Default.Token;
            return APIPostInvoke(json, url, token);
        }

        /// <summary>
        /// Load balancer form of the asset search, which also passes includeChildren and gets a
        /// fresh token on each call.
        /// </summary>
        internal static string GetAssetsByTerm(string searchTerm, bool includeChildren, int count = 50, int page = 1, List<Guid> accountIds = null,
           bool isExcel = false, Constants.AssetSearchScopeTypes scope = Constants.AssetSearchScopeTypes.ALL_CLIENTS,
           bool isactive = true, bool samplePointAssetsOnly = true)
        {

            var url = LbBaseUrl + "asset/getassets";

            // samplePointAssetsOnly uses the non-short-circuit OR. It is true whenever the
            // BillingAccountId setting is not "46", and the caller's value decides only when it is
            // "46".
            var json = JsonConvert.SerializeObject(new Models.AssetSearch()
            {
                isactive = isactive,
                ItemCount = count,
                page = page,
                SearchFacets = searchTerm,
                accountIds = accountIds,
                isExcel = isExcel,
                scope = scope,
                includeChildren = includeChildren,
                samplePointAssetsOnly = (Properties.Settings.Default.BillingAccountId != "46") | samplePointAssetsOnly
            });

            var token = LoadBalancerAuthToken();
            return PostInvoke(json, url, token);
        }
        /// <summary>
        /// Metadata search on the Constants.Environment host. clientID is set only when a ClientID
        /// is given, so a null ClientID leaves the model's default in the JSON. Paging fields are
        /// not set in either branch.
        /// </summary>
        internal static string APIGetAssetClassMetaDataByAssetSearchTerm(string searchTerm, bool isActive, Guid? ClientID = null,
          Constants.AssetSearchScopeTypes scope = Constants.AssetSearchScopeTypes.ALL_CLIENTS)
        {

            var url = string.Format(Constants.Environment + "asset/getexceladdinmetadata");
            Models.AssetSearch _searchtype;
            if (ClientID != null)
            {
                _searchtype = new Models.AssetSearch
                {
                    isactive = isActive,
                    SearchFacets = searchTerm,
                    clientID = ClientID.Value,
                    scope = scope
                };
            }
            else
            {
                _searchtype = new Models.AssetSearch
                {
                    isactive = isActive,
                    SearchFacets = searchTerm,
                    scope = scope
                };
            }
            var json = JsonConvert.SerializeObject(_searchtype);

            var token = Properties.Settings.Default.Token;
            return APIPostInvoke(json, url, token);
        }

        /// <summary>
        /// Load balancer form of the metadata search. It filters by accountIds instead of a single
        /// client, passes includeChildren, and signs in again before posting through PostInvoke.
        /// </summary>
        internal static string GetAssetClassMetaDataByAssetSearchTerm(string searchTerm, bool isActive, bool includeChildren, List<Guid> accountIds = null,
          Constants.AssetSearchScopeTypes scope = Constants.AssetSearchScopeTypes.ALL_CLIENTS)
        {

            var url = LbBaseUrl + "asset/getexceladdinmetadata";

            var json = JsonConvert.SerializeObject(new Models.AssetSearch()
            {
                isactive = isActive,
                SearchFacets = searchTerm,
                accountIds = accountIds,
                scope = scope,
                includeChildren = includeChildren
            });
            var token = LoadBalancerAuthToken();
            return PostInvoke(json, url, token);
        }
        #endregion



        /// <summary>
        /// The account key is URL-encoded into the query, and isexceladdin=1 is always appended.
        /// </summary>
        internal static string GetAssetClassesByAccount(string AccountID)
        {
            var url = Constants.Environment + "assetclass/getassetclassbyaccount?accountkey=" + System.Web.HttpUtility.UrlEncode(AccountID) + "&isexceladdin=1";
            var token = Properties.Settings.Default.Token;
            return APIGetInvoke(url, token);
        }

        #region BusinessLines


        /// <summary>
        /// Load balancer address with a fresh sign-in token, but sent through the three-attempt
        /// APIGetInvoke rather than PostInvoke. A 403 therefore surfaces as the raw exception after
        /// retries, with no session message.
        /// </summary>
        internal static string APIGetBusinessLines()
        {
            var url = LbBaseUrl + "businessline/businesslinesbyassignedclients?isexceladdin=1";

            var token = LoadBalancerAuthToken();
            return APIGetInvoke(url, token);
        }
        /// <summary>
        /// Same endpoint on the Constants.Environment host with the stored token, sent through
        /// GetInvoke.
        /// </summary>
        internal static string GetBusinessLines()
        {
            var url = Constants.Environment + "businessline/businesslinesbyassignedclients?isexceladdin=1";
            var token = Properties.Settings.Default.Token;
            return GetInvoke(url, token);
        }

        internal static string GetAssetClassesByBusinessLine(int businesslineid)
        {
            // The integer id is formatted straight into the query, so it needs no URL encoding.
            return APIGetInvoke(string.Format("{0}businessline/assetclassclients?bid={1}",
               Constants.Environment, businesslineid), Properties.Settings.Default.Token);
        }

        internal static string GetUserDetails(string userName)
        {
            // The user name is URL-encoded here, like the search terms in the other query strings.
            var url = Constants.Environment + "user/details?un=" + System.Web.HttpUtility.UrlEncode(userName);
            var token = Properties.Settings.Default.Token;
            return APIGetInvoke(url, token);
        }
        #endregion
        #region Save To Context
        /// <summary>
        /// Stores the value under "Sheet_Sample_" plus the sheet name: sheet "Data" uses key
        /// "Sheet_Sample_Data". Writing again for the same sheet replaces the earlier value.
        /// </summary>
        internal static void SaveToContext(string sheetName, string value)
        {
            Properties.Settings.Default.Context["Sheet_Sample_" + sheetName] = value;
        }
        /// <summary>
        /// Takes the full key, so reading a value written by SaveToContext needs the
        /// "Sheet_Sample_" prefix added. A missing key, or one holding null, gives an empty string
        /// rather than null.
        /// </summary>
        internal static string GetFromContext(string key)
        {
            if (Properties.Settings.Default.Context[key] != null)
                return Properties.Settings.Default.Context[key].ToString();
            return string.Empty;
        }
        #endregion
    }
}
