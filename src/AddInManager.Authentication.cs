/*
 * Signs a user in against the configured web API and copies the returned profile, role flags,
 * translations and update status into the add-in's persisted settings. Authenticate posts the
 * credentials first and goes on only if a non-empty token comes back. It then fetches the user
 * details with that token, fills the settings and saves them once at the end. Two small helpers
 * turn a list of string dictionaries into a DataTable and look up a sheet by name in the active
 * workbook.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Newtonsoft.Json;
using WelraLix.ExcelAddIn.Models;
using System.Net;
using System.Web;
using System.IO;
using WelraLix.CentralizedLogger;

namespace WelraLix.ExcelAddIn
{
    public static partial class AddInManager
    {
        internal static string Authenticate(string Username, string Password)
        {
            // Text before the first '|' becomes the environment prefix and the rest becomes the
            // username, so "eu|jdoe" gives prefix "eu" and username "jdoe". A leading '|' (index
            // 0) or no '|' (index -1) leaves the username unchanged.
            int environmentSeparatorIndex = Username.IndexOf('|');
            if (environmentSeparatorIndex > 0)
            {
                Properties.Settings.Default.EnvironmentPrefix = Username.Substring(0, environmentSeparatorIndex);
                Username = Username.Substring(environmentSeparatorIndex + 1);
            }

            var authenticationUrl = String.Format(Constants.Environment + "authentication");
            var authenticationJSON = JsonConvert.SerializeObject(new
            {
                Username = Username,
                Password = Password
            });

            // The token is also the method's result, so null or empty signals failure. In that
            // case no further request is made and nothing is saved.
            var accessToken = APIPostInvoke(authenticationJSON, authenticationUrl, "", true);

            if (!string.IsNullOrEmpty(accessToken))
            {
                // The username is URL-encoded so characters such as '&' or '+' stay inside the
                // "un" query value.
                string Url = Constants.Environment + "user/details?un=" + HttpUtility.UrlEncode(Username);
                var userResponseObject = APIGetInvoke(Url, accessToken);
                if (!string.IsNullOrEmpty(userResponseObject))
                {
                    // The same JSON is read twice: dynamically for fields the typed model does not
                    // carry, and into UserDetails as the shared current user.
                    dynamic jresult = JsonConvert.DeserializeObject(userResponseObject);
                    User.thisUser = JsonConvert.DeserializeObject<UserDetails>(userResponseObject);
                    // An empty role array becomes null, which skips the role block below.
                    string[] preferenceResult = jresult.ExcelAddinRoles.Count > 0 ? jresult.ExcelAddinRoles.ToObject<string[]>() : null;


                    Properties.Settings.Default.PreferredLanguage = User.thisUser.Preferences.PreferredLanguage;
                    Properties.Settings.Default.TimeZone = User.thisUser.Preferences.Timezone;

                    Properties.Settings.Default.Token = accessToken;

                    // Role flags are written only when at least one role came back, so otherwise
                    // the previously saved flag values stay as they were. Each flag is true only
                    // for an exact, case-sensitive match on its role name.
                    if (preferenceResult != null && preferenceResult.Any() && preferenceResult.Count() > 0)
                    {
                        Properties.Settings.Default.HaveExcelAddinRight = preferenceResult.Any(s => s == "Access Excel AddIn");
                        Properties.Settings.Default.HaveSampleRight = preferenceResult.Any(s => s == "Access Excel Sample Data Group");
                        Properties.Settings.Default.HavewfReportsRight = preferenceResult.Any(r => r == "Access Excel WorkFlow Reports Group");
                        Properties.Settings.Default.HaveAssetsRight = preferenceResult.Any(r => r == "Access Excel Assets Group");
                        Properties.Settings.Default.HaveAssetsSubmitRight = preferenceResult.Any(r => r == "Can Submit Asset From Excel");
                        Properties.Settings.Default.CAN_APPROVE_LUBECHART = preferenceResult.Any(r => r == "Can Approve Lube Charts");
                        Properties.Settings.Default.CAN_INCLUDE_ASSET_IN_LUBE_CHART = preferenceResult.Any(r => r == "Can Include Asset In Lube Chart");
                        Properties.Settings.Default.CAN_VIEW_HIDDEN_FIELDS = preferenceResult.Any(r => r == "Can View Hidden Fields");
                    }

                    string translatelistUrl = Constants.Environment + "resource/translatelist";
                    // The distinct translation keys are posted, and the raw response string is
                    // stored as-is.
                    Properties.Settings.Default.TraslationsJson = APIPostInvoke(JsonConvert.SerializeObject(Constants.Translations.Distinct().ToList()), translatelistUrl, accessToken, false);

                    Properties.Settings.Default.AuthDateTime = DateTime.UtcNow.ToString();
                    Properties.Settings.Default.Fullname = (string)jresult.User.Name;
                    Properties.Settings.Default.BillingAccount = (string)jresult.BrantTitle;
                    Properties.Settings.Default.BillingAccountId = (string)jresult.User.BillingAccountId;
                    // Credentials are stored through Encrypt rather than as entered.
                    Properties.Settings.Default.UserName = Encrypt(Username);
                    Properties.Settings.Default.Password = Encrypt(Password);
                    Properties.Settings.Default.ApiKey = (string)jresult.UserApiKeyDetail.UserApiKey.ApiKey;

                    // The update check runs only when the billing account id is exactly "46".
                    if (Properties.Settings.Default.BillingAccountId == "46")
                    {
                        var currentVersion = (string)jresult.CurrentExcelVersion;
                        // string.Equals compares ordinally, and a null stored version equals a
                        // null server version. Any difference shows the updates label and marks
                        // the add-in out of date.
                        if (!string.Equals(Properties.Settings.Default.CurrentExcelVersion, currentVersion))
                        {
                            WelraLix.Instance.lbUpdates.Visible = true;
                            Properties.Settings.Default.IsExcelUptoDate = false;
                        }
                        else
                        {
                            WelraLix.Instance.lbUpdates.Visible = false;
                            Properties.Settings.Default.IsExcelUptoDate = true;
                        }
                    }
                    else
                    {
                        WelraLix.Instance.lbUpdates.Visible = false;
                        Properties.Settings.Default.IsExcelUptoDate = true;
                    }

                    Properties.Settings.Default.IsStartUp = false;

                    // A single Save persists all values above together, and it is reached only
                    // when both the token and the details response are non-empty.
                    Properties.Settings.Default.Save();

                }
            }
            return accessToken;
        }

        /// <summary>
        /// Columns come from the first dictionary's keys, and every row is filled by position from
        /// each dictionary's values. For example, [{a:1,b:2},{a:3,b:4}] gives columns a, b and rows
        /// (1,2), (3,4). An empty list returns a table with no columns.
        /// </summary>
        internal static DataTable ToDataTable(List<Dictionary<string, string>> list)
        {

            DataTable result = new DataTable();
            if (list.Count == 0)
                return result;

            result.Columns.AddRange(list.First().Select(r => new DataColumn(r.Key)).ToArray());
            list.ForEach(r => result.Rows.Add(r.Select(c => c.Value).Cast<object>().ToArray()));
            return result;
        }
        /// <summary>
        /// Names are matched with an exact, case-sensitive comparison across the active workbook's
        /// sheets, and the search stops at the first match.
        /// </summary>
        internal static bool CheckSheetExists(string name)
        {

            foreach (Microsoft.Office.Interop.Excel.Worksheet worksheet in Globals.ThisAddIn.Application.ActiveWorkbook.Sheets)
            {
                if (worksheet.Name.Equals(name))
                {
                    return true;
                }
            }

            return false;
        }
    }

}
