// Stand-in for the add-in's server (sign-in included). It answers, on 127.0.0.1 only, the API the
// add-in calls under /api/ (authentication, user details, translations, accounts, asset classes,
// assets and their Excel metadata, asset posts, sample data, workflows, e-mail) and the workflow
// reports query at /getwfreports.ashx, working on the data in one JSON file, held in memory.
// Usage: mono WelraLix.Api.StandIn.exe <port> [dataFile] [outboxDir]
//   dataFile defaults to data.json beside the program, outboxDir to "outbox" beside the program;
//   each sent e-mail becomes one .eml file there. Prints "listening on <url>" when ready and runs
//   until it is killed.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace WelraLix.Api.StandIn
{
    public class Store
    {
        public int MaxAssets = 25000, TokenMinutes = 60;
        public string CurrentExcelVersion;
        public List<Billing> BillingAccounts; public List<UserRec> Users; public List<AccountRec> Accounts; public List<Item> BusinessLines, Workflows;
        public List<ClassRec> Classes; public List<AssetRec> Assets; public List<SampleRec> Samples; public List<ReportRec> Reports;
        public Dictionary<string, Dictionary<string, string>> Translations;
    }
    public class Billing { public int Id; public string BrandTitle; public bool ShowUnitID; }
    public class UserRec
    {
        public string UserName, Password, Name, Email, ApiKey, Language, Timezone;
        public int BillingAccountId;
        public List<string> Roles = new List<string>();
    }
    public class Item { public int ID; public string Value; public int Billing; }
    public class AccountRec { public int AccountID, Billing; public string Key, Name, ParentKey; }
    public class ClassRec
    {
        public int ClassId, Billing, BusinessLine;
        public string Name;
        public bool ShowLatLon, IsAssetTagAutomated;
        public List<FieldRec> Attributes = new List<FieldRec>();
    }
    public class FieldRec
    {
        public int FieldID, OrderIndex;
        public string FieldTitle, FieldType, VisibilityCriteria, Min, Max, Step;
        public bool IsActive = true, Required, IsVisibilityConditional;
        public List<OptionRec> ListOptions = new List<OptionRec>();
    }
    public class OptionRec { public int ListItemID; public string Value; public bool IsActive = true, IsImpersonate; }
    public class AttrVal { public string Value; public int? SelectedListItemID; }
    public class AssetRec
    {
        public int Id, Account, Class;
        public long ParentAssetKey;
        public string AssetID, UnitID, Description, AssetTag, StakeholderEmail, CreatedBy = "Data Import";
        public bool IsActive = true, SamplePoint = true, IncludeLubeChart, IsConfigurationApproved, IsTrendAnalysisEnabled;
        public double? Lat, Lon;
        public DateTime Created = new DateTime(2023, 1, 15, 9, 0, 0), Modified;
        public Dictionary<int, JToken> Attributes = new Dictionary<int, JToken>();
        [JsonIgnore] public Dictionary<int, AttrVal> Values = new Dictionary<int, AttrVal>();
    }
    public class SampleRec { public int Id, Asset; public DateTime Date; public string Status, Lubricant, Comments; public Dictionary<string, string> Tests = new Dictionary<string, string>(); }
    public class ReportRec { public int Key, Workflow, Asset; public DateTime Date; public string Technician, Result, Notes; public double Reading; }

    class Reply
    {
        public int Code = 200; public string Body, Type = "application/json; charset=utf-8";
        public static Reply Json(object o) => new Reply { Body = JsonConvert.SerializeObject(o) };
        public static Reply Text(int code, string s) => new Reply { Code = code, Body = s, Type = "text/plain; charset=utf-8" };
    }

    public static class Program
    {
        static Store S;
        static string Outbox;
        static readonly Dictionary<string, Tuple<UserRec, DateTime>> Tokens = new Dictionary<string, Tuple<UserRec, DateTime>>();
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
        const StringComparison CI = StringComparison.OrdinalIgnoreCase;

        public static int Main(string[] args)
        {
            if (args.Length < 1 || !int.TryParse(args[0], out int port))
            {
                Console.Error.WriteLine("usage: WelraLix.Api.StandIn.exe <port> [dataFile] [outboxDir]");
                return 2;
            }
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            S = Parse(File.ReadAllText(args.Length > 1 ? args[1] : Path.Combine(dir, "data.json"))).ToObject<Store>();
            Outbox = args.Length > 2 ? args[2] : Path.Combine(dir, "outbox");
            Prepare();
            var listener = new HttpListener();
            string url = "http://127.0.0.1:" + port + "/";
            listener.Prefixes.Add(url);
            listener.Start();
            Console.WriteLine("listening on " + url);
            while (true)
            {
                var ctx = listener.GetContext();
                ThreadPool.QueueUserWorkItem(_ => Handle(ctx));
            }
        }

        // Fills what the data file may leave out: field order, list item ids of choice values.
        static void Prepare()
        {
            foreach (var c in S.Classes)
                for (int i = 0; i < c.Attributes.Count; i++)
                    if (c.Attributes[i].OrderIndex == 0) c.Attributes[i].OrderIndex = i + 1;
            foreach (var a in S.Assets)
            {
                if (a.Modified == default(DateTime)) a.Modified = a.Created;
                var cls = ClassOf(a);
                foreach (var kv in a.Attributes)
                {
                    var v = kv.Value.Type == JTokenType.Object ? kv.Value.ToObject<AttrVal>() : new AttrVal { Value = (string)kv.Value };
                    var f = cls.Attributes.First(x => x.FieldID == kv.Key);
                    if (v.SelectedListItemID == null && f.FieldType == "Multiple Choice")
                        v.SelectedListItemID = f.ListOptions.FirstOrDefault(o => o.Value.Equals(v.Value, CI))?.ListItemID;
                    a.Values[kv.Key] = v;
                }
            }
        }

        static void Handle(HttpListenerContext c)
        {
            Reply r;
            try
            {
                string body = new StreamReader(c.Request.InputStream, Encoding.UTF8).ReadToEnd();
                lock (S) r = Route(c.Request, body);
            }
            catch (Exception ex)
            {
                bool bad = ex is FormatException || ex is JsonException || ex is InvalidCastException;
                if (!bad) Console.Error.WriteLine(ex);
                r = Reply.Text(bad ? 400 : 500, ex.Message);
            }
            try
            {
                byte[] bytes = Encoding.UTF8.GetBytes(r.Body ?? "");
                c.Response.StatusCode = r.Code;
                c.Response.KeepAlive = false;
                c.Response.ContentType = r.Type;
                c.Response.ContentLength64 = bytes.Length;
                c.Response.OutputStream.Write(bytes, 0, bytes.Length);
                c.Response.Close();
            }
            catch (Exception ex) { Console.Error.WriteLine(ex.Message); }
        }

        static Reply Route(HttpListenerRequest req, string body)
        {
            string path = req.Url.AbsolutePath.ToLowerInvariant().TrimEnd('/');
            var q = req.QueryString;
            if (path == "/getwfreports.ashx") return Reports(q);
            if (!path.StartsWith("/api/")) return Reply.Text(404, "Not found.");
            string route = req.HttpMethod + " " + path.Substring(5);
            if (route == "POST authentication") return SignIn((JObject)Parse(body));

            string token = req.Headers["Authorization"] ?? "";
            if (!Tokens.TryGetValue(token, out var t) || t.Item2 < DateTime.UtcNow)
                return Reply.Text(403, "Invalid or expired token.");
            UserRec u = t.Item1;
            switch (route)
            {
                case "GET user/details":
                    if (!u.UserName.Equals(q["un"], CI)) return Reply.Text(403, "Not allowed.");
                    return Details(u);
                case "POST resource/translatelist": return Translate(u, (JArray)Parse(body));
                case "GET assetclass/getassetclassbybillingaccount": return Items(ClassesOf(u));
                case "GET assetclass/getassetclassbyterm": return Items(ClassesOf(u).Where(x => x.Name.IndexOf(q["searchterm"] ?? "", CI) >= 0));
                case "GET assetclass/getassetclassbyaccount":
                    return Items(ClassesOf(u).Where(x => S.Assets.Any(a => a.Class == x.ClassId && AccountOf(a).Key.Equals(q["accountkey"], CI))));
                case "GET businessline/businesslinesbyassignedclients":
                    return Reply.Json(S.BusinessLines.Where(b => ClassesOf(u).Any(x => x.BusinessLine == b.ID)).Select(b => new { b.ID, b.Value }));
                case "GET businessline/assetclassclients": return Items(ClassesOf(u).Where(x => x.BusinessLine.ToString() == q["bid"]));
                case "GET workflow/getworkflows": return Reply.Json(S.Workflows.Where(w => w.Billing == u.BillingAccountId).Select(w => new { w.ID, w.Value }));
                case "POST account/getaccountsbysearchterm": return SearchAccounts(u, q);
                case "GET account/getaccounts": return AccountsReply(AccountsOf(u).OrderBy(a => a.Name).ToList(), 0, 0);
                case "POST asset/getassets": return SearchAssets(u, (JObject)Parse(body));
                case "POST asset/getexceladdinmetadata": return Metadata(u, (JObject)Parse(body));
                case "POST asset/postasset":
                    var tok = Parse(body);
                    return Reply.Json(tok is JArray arr ? (object)arr.Select(x => PostAsset(u, (JObject)x)).ToList() : PostAsset(u, (JObject)tok));
                case "POST samplereport/getsampledata": return SampleData(u, (JObject)Parse(body));
                case "POST sendemail": return SendEmail(u, (JObject)Parse(body));
            }
            return Reply.Text(404, "Not found.");
        }

        // Dates stay text in parsed JSON, so values reach the checks as they were sent.
        static JToken Parse(string s) => JToken.ReadFrom(new JsonTextReader(new StringReader(s)) { DateParseHandling = DateParseHandling.None });
        static JToken Get(JObject o, string n) => o?.GetValue(n, CI);
        static string Str(JObject o, string n) { var t = Get(o, n); return t == null || t.Type == JTokenType.Null ? null : (string)t; }
        static long Long(JObject o, string n) => long.TryParse(Str(o, n), NumberStyles.Any, Inv, out long v) ? v : 0;
        static bool Flag(JObject o, string n, bool def = false) { var s = Str(o, n); return s == null ? def : s.Equals("true", CI) || s == "1"; }
        static List<string> Strs(JObject o, string n) => Get(o, n) is JArray a ? a.Select(x => (string)x).ToList() : new List<string>();
        static int QInt(NameValueCollection q, string n) => int.TryParse(q[n], out int v) ? v : 0;
        static string Iso(DateTime d) => d.ToString("yyyy-MM-ddTHH:mm:ss", Inv);

        static ClassRec ClassOf(AssetRec a) => S.Classes.First(c => c.ClassId == a.Class);
        static AccountRec AccountOf(AssetRec a) => S.Accounts.First(c => c.AccountID == a.Account);
        static IEnumerable<AccountRec> AccountsOf(UserRec u) => S.Accounts.Where(a => a.Billing == u.BillingAccountId);
        static IEnumerable<ClassRec> ClassesOf(UserRec u) => S.Classes.Where(c => c.Billing == u.BillingAccountId).OrderBy(c => c.Name);
        static IEnumerable<AssetRec> AssetsOf(UserRec u) => S.Assets.Where(a => AccountOf(a).Billing == u.BillingAccountId);
        static Reply Items(IEnumerable<ClassRec> cs) => Reply.Json(cs.Select(c => new { ID = c.ClassId, Value = c.Name }));

        // The given accounts plus, when asked, all their descendants.
        static HashSet<string> WithChildren(IEnumerable<string> keys, bool children)
        {
            var set = new HashSet<string>(keys, StringComparer.OrdinalIgnoreCase);
            for (bool grew = children; grew;)
            {
                grew = false;
                foreach (var a in S.Accounts.Where(a => a.ParentKey != null && set.Contains(a.ParentKey)))
                    grew |= set.Add(a.Key);
            }
            return set;
        }

        static List<T> Page<T>(List<T> all, int page, int count, out int pages)
        {
            if (count <= 0) { pages = all.Count == 0 ? 0 : 1; return all; }
            pages = (all.Count + count - 1) / count;
            return all.Skip((Math.Max(page, 1) - 1) * count).Take(count).ToList();
        }

        static Reply SignIn(JObject b)
        {
            string name = Str(b, "UserName"), pass = Str(b, "Password");
            var u = S.Users.FirstOrDefault(x => x.UserName.Equals(name, CI) && x.Password == pass);
            // A refused sign-in answers no token, which the add-in reads as a failed sign-in.
            if (u == null) return Reply.Text(200, "");
            string token = Guid.NewGuid().ToString("N");
            Tokens[token] = Tuple.Create(u, DateTime.UtcNow.AddMinutes(S.TokenMinutes));
            return Reply.Text(200, token);
        }

        static Reply Details(UserRec u) => Reply.Json(new
        {
            User = new { u.Name, u.UserName, u.Email, u.BillingAccountId },
            Preferences = new { PreferredLanguage = u.Language, u.Timezone },
            ExcelAddinRoles = u.Roles,
            BrantTitle = S.BillingAccounts.First(b => b.Id == u.BillingAccountId).BrandTitle,
            UserApiKeyDetail = new { UserApiKey = new { u.ApiKey } },
            S.CurrentExcelVersion
        });

        // Each key maps to its text in the user's language (full tag, then its first part); the
        // key itself stands for its text where there is none.
        static Reply Translate(UserRec u, JArray keys)
        {
            var lang = u.Language ?? "en";
            S.Translations.TryGetValue(lang, out var map);
            if (map == null) S.Translations.TryGetValue(lang.Split('-')[0], out map);
            var res = new Dictionary<string, string>();
            foreach (string k in keys.Select(x => (string)x).Where(x => x != null))
                res[k] = map != null && map.TryGetValue(k, out var v) ? v : k;
            return Reply.Json(res);
        }

        static Reply SearchAccounts(UserRec u, NameValueCollection q)
        {
            string term = (q["searchterm"] ?? "").Trim();
            var hits = AccountsOf(u).Where(a => term == "" || a.Name.IndexOf(term, CI) >= 0 || a.AccountID.ToString() == term || a.Key.Equals(term, CI));
            var keys = WithChildren(hits.Select(a => a.Key), (q["includechildren"] ?? "").Equals("true", CI));
            var all = AccountsOf(u).Where(a => keys.Contains(a.Key)).OrderBy(a => a.Name).ToList();
            return AccountsReply(all, QInt(q, "page"), QInt(q, "count"));
        }

        static Reply AccountsReply(List<AccountRec> all, int page, int count)
        {
            var list = Page(all, page, count, out int pages);
            return Reply.Json(new
            {
                Success = true, ErrorMessage = (string)null,
                body = new { Accounts = list.Select(a => new { a.AccountID, a.Key, a.Name, a.ParentKey }), Pages = pages, TotalCount = all.Count }
            });
        }

        static readonly string[][] Facets =
        {
            new[] { "assetid" }, new[] { "unitid" }, new[] { "description", "assetdescription" }, new[] { "assettag" },
            new[] { "account", "accountname" }, new[] { "class", "assetclass" }
        };

        static string[] Texts(AssetRec a) =>
            new[] { a.AssetID, a.UnitID, a.Description, a.AssetTag, AccountOf(a).Name, ClassOf(a).Name };

        // SearchFacets is "facet:term" or a bare term; a facet names a stock column or a field title.
        static bool Matches(AssetRec a, string facets)
        {
            string s = (facets ?? "").Trim(), facet = null, term = s;
            int i = s.IndexOf(':');
            if (i > 0) { facet = s.Substring(0, i).Replace(" ", "").ToLowerInvariant(); term = s.Substring(i + 1); }
            term = term.Replace("*", "").Trim();
            Func<string, bool> hit = v => v != null && v.IndexOf(term, CI) >= 0;
            if (facet == "all") facet = null;
            if (facet != null)
            {
                int k = Array.FindIndex(Facets, f => f.Contains(facet));
                if (k >= 0) return term == "" || hit(Texts(a)[k]);
                if (S.Classes.SelectMany(c => c.Attributes).Any(f => f.FieldTitle.Replace(" ", "").Equals(facet, CI)))
                {
                    var f = ClassOf(a).Attributes.FirstOrDefault(x => x.FieldTitle.Replace(" ", "").Equals(facet, CI));
                    return f != null && a.Values.TryGetValue(f.FieldID, out var v) && (term == "" || hit(v.Value));
                }
                term = s.Replace("*", "").Trim();
            }
            return term == "" || Texts(a).Any(hit) || a.Values.Values.Any(v => hit(v.Value));
        }

        static List<AssetRec> FindAssets(UserRec u, JObject b)
        {
            var ids = Strs(b, "accountIds").Where(x => !string.IsNullOrEmpty(x)).ToList();
            string client = Str(b, "clientID");
            if (Guid.TryParse(client, out var g) && g != Guid.Empty) ids.Add(client);
            var keys = ids.Count > 0 ? WithChildren(ids, Flag(b, "includeChildren")) : null;
            bool active = Flag(b, "isactive"), samplePoints = Flag(b, "samplePointAssetsOnly");
            string facets = Str(b, "SearchFacets");
            return AssetsOf(u).Where(a => (keys == null || keys.Contains(AccountOf(a).Key)) && (!active || a.IsActive)
                && (!samplePoints || a.SamplePoint) && Matches(a, facets)).OrderBy(a => a.Id).ToList();
        }

        static Reply SearchAssets(UserRec u, JObject b)
        {
            var all = FindAssets(u, b);
            int count = (int)Long(b, "ItemCount");
            bool excel = Flag(b, "isExcel");
            var list = Page(all, (int)Long(b, "page"), count, out int pages);
            object assets = excel && all.Count > S.MaxAssets ? null
                : excel ? list.Select(ExcelAsset).ToList()
                : (object)list.Select(a => new { AssetID = int.TryParse(a.AssetID, out int n) ? (object)n : a.AssetID, a.UnitID, a.Description, UCAssetId = a.Id }).ToList();
            return Reply.Json(new { Success = true, ErrorMessage = (string)null, body = new { TotalCount = all.Count, Pages = pages, PageSize = count, assets } });
        }

        static Dictionary<string, object> ExcelAsset(AssetRec a)
        {
            var parent = S.Assets.FirstOrDefault(p => p.Id == a.ParentAssetKey);
            var last = S.Samples.Where(s => s.Asset == a.Id).OrderBy(s => s.Date).LastOrDefault();
            var cls = ClassOf(a);
            var d = new Dictionary<string, object>
            {
                ["InternalSystemID"] = a.Id, ["AssetID"] = a.AssetID, ["AccountName"] = AccountOf(a).Name, ["AssetClass"] = cls.Name,
                ["AssetClassID"] = cls.ClassId, ["AssetDescription"] = a.Description, ["AssetTag"] = a.AssetTag, ["UnitID"] = a.UnitID,
                ["ParentAssetKey"] = parent == null ? null : (object)parent.Id, ["ParentUnitID"] = parent?.UnitID,
                ["StakeholderEmail"] = a.StakeholderEmail, ["IsActive"] = a.IsActive, ["IsConfigurationApproved"] = a.IsConfigurationApproved,
                ["IncludeLubeChart"] = a.IncludeLubeChart, ["IsTrendAnalysisEnabled"] = a.IsTrendAnalysisEnabled, ["Lat"] = a.Lat, ["Lon"] = a.Lon,
                ["CreatedBy"] = a.CreatedBy, ["CreatedDate"] = Iso(a.Created), ["LastModifiedDate"] = Iso(a.Modified),
                ["LastSampleStatus"] = last?.Status, ["LastSampledDate"] = last == null ? null : Iso(last.Date),
                ["AssetAttributes"] = a.Values.Select(kv => new
                {
                    AssetClassFieldID = kv.Key, Title = cls.Attributes.First(f => f.FieldID == kv.Key).FieldTitle, kv.Value.Value, kv.Value.SelectedListItemID
                }).ToList()
            };
            foreach (var k in d.Where(kv => kv.Value == null).Select(kv => kv.Key).ToList()) d.Remove(k);
            return d;
        }

        // The classes of the assets the search finds, with every field, and those assets' accounts.
        static Reply Metadata(UserRec u, JObject b)
        {
            var found = FindAssets(u, b);
            var classes = found.Select(a => a.Class).Distinct().Select(id => S.Classes.First(c => c.ClassId == id)).OrderBy(c => c.Name);
            return Reply.Json(new
            {
                controlstructures = classes.Select(c => new { c.Name, c.ClassId, c.ShowLatLon, c.IsAssetTagAutomated, c.Attributes }).ToList(),
                Clients = found.Select(a => a.Account).Distinct().Select(id => S.Accounts.First(x => x.AccountID == id))
                    .Select(x => new { x.AccountID, x.Key, x.Name }).ToList(),
                showUnitID = S.BillingAccounts.First(x => x.Id == u.BillingAccountId).ShowUnitID
            });
        }

        static readonly Regex EmailRx = new Regex(@"^[\w.+-]+@[\w-]+(\.[\w-]+)*\.[A-Za-z]{2,6}$");

        // Checks one posted value against its field; gives the value to store or null with an error.
        static AttrVal Convert(FieldRec f, string v, string alt, AttrVal old, List<string> errs)
        {
            string t = v.Trim(), bad = "'" + f.FieldTitle + "': '" + v + "' ";
            switch (f.FieldType)
            {
                case "Number":
                    if (!decimal.TryParse(t, NumberStyles.Float, Inv, out decimal n)) { errs.Add(bad + "is not a number."); return null; }
                    if (decimal.TryParse(f.Min, NumberStyles.Float, Inv, out decimal min) && n < min) errs.Add(bad + "is below the minimum " + f.Min + ".");
                    if (decimal.TryParse(f.Max, NumberStyles.Float, Inv, out decimal max) && n > max) errs.Add(bad + "is above the maximum " + f.Max + ".");
                    if (decimal.TryParse(f.Step, NumberStyles.Float, Inv, out decimal step) && step != 0 && n % step != 0) errs.Add(bad + "is not a multiple of " + f.Step + ".");
                    return new AttrVal { Value = n.ToString(Inv) };
                case "Multiple Choice":
                    var o = f.ListOptions.FirstOrDefault(x => x.IsActive && x.Value.Equals(t, CI));
                    if (o == null) { errs.Add(bad + "is not one of its options."); return null; }
                    string keep = old != null && old.SelectedListItemID == o.ListItemID ? old.Value : o.Value;
                    return new AttrVal { Value = o.IsImpersonate ? (string.IsNullOrEmpty(alt) ? keep : alt) : o.Value, SelectedListItemID = o.ListItemID };
                case "Multiple Select":
                    var opts = t.Split('|').Select(p => f.ListOptions.FirstOrDefault(x => x.IsActive && x.Value.Equals(p.Trim(), CI))).ToList();
                    if (opts.Contains(null)) { errs.Add(bad + "holds a value that is not one of its options."); return null; }
                    return new AttrVal { Value = string.Join("|", opts.Select(x => x.Value)) };
                case "True/False":
                    var tf = t.ToLowerInvariant();
                    if (new[] { "1", "true", "yes", "y" }.Contains(tf)) return new AttrVal { Value = "True" };
                    if (new[] { "0", "false", "no", "n" }.Contains(tf)) return new AttrVal { Value = "False" };
                    errs.Add(bad + "is not true or false."); return null;
                case "Email":
                    if (!EmailRx.IsMatch(t)) { errs.Add(bad + "is not an e-mail address."); return null; }
                    return new AttrVal { Value = t };
                case "Date":
                case "Datetime":
                case "Time":
                    DateTime d;
                    if (double.TryParse(t, NumberStyles.Float, Inv, out double oa)) d = DateTime.FromOADate(oa);
                    else if (!DateTime.TryParse(t, Inv, DateTimeStyles.None, out d)) { errs.Add(bad + "is not a " + f.FieldType.ToLower() + "."); return null; }
                    return new AttrVal { Value = d.ToString(f.FieldType == "Date" ? "yyyy-MM-dd" : f.FieldType == "Time" ? "HH:mm" : "yyyy-MM-ddTHH:mm:ss", Inv) };
            }
            return new AttrVal { Value = v };
        }

        // Creates (InternalSystemID 0) or updates one asset; attributes are matched by field title
        // within the asset's class ("<title> Alternate Name" carries an impersonated choice's value).
        // The AssetID is numbered here when the class automates it or none was typed.
        static object PostAsset(UserRec u, JObject b)
        {
            var errs = new List<string>();
            int id = (int)Long(b, "InternalSystemID");
            var a = id == 0 ? null : AssetsOf(u).FirstOrDefault(x => x.Id == id);
            string label = Str(b, "AssetID") ?? (id != 0 ? id.ToString() : Str(b, "AssetDescription") ?? "new asset");
            if (!u.Roles.Contains("Can Submit Asset From Excel")) return new { Success = false, ErroredAssetID = label, ErrorMessage = "You may not submit assets." };
            if (id != 0 && a == null) return new { Success = false, ErroredAssetID = label, ErrorMessage = "Asset " + id + " was not found." };

            string accName = Str(b, "AccountName"), clsName = Str(b, "AssetClass")?.Trim(), desc = Str(b, "AssetDescription");
            var acc = accName == null ? (a == null ? null : AccountOf(a)) : AccountsOf(u).FirstOrDefault(x => x.Name.Equals(accName.Trim(), CI));
            if (acc == null) errs.Add(accName == null ? "AccountName is required." : "Account '" + accName + "' was not found.");
            var cls = clsName == null ? (a == null ? null : ClassOf(a)) : ClassesOf(u).FirstOrDefault(x => x.Name.Equals(clsName, CI));
            if (cls == null) errs.Add(clsName == null ? "AssetClass is required." : "Asset class '" + clsName + "' was not found.");
            if (string.IsNullOrWhiteSpace(desc) && a == null) errs.Add("AssetDescription is required.");
            long parentKey = Long(b, "ParentAssetKey");
            if (parentKey != 0 && (parentKey == id || !AssetsOf(u).Any(x => x.Id == parentKey))) errs.Add("Parent asset " + parentKey + " was not found.");
            if (cls == null) return new { Success = false, ErroredAssetID = label, ErrorMessage = string.Join(" ", errs) };

            string assetId = cls.IsAssetTagAutomated ? null : Str(b, "AssetID")?.Trim();
            if (!string.IsNullOrEmpty(assetId) && !long.TryParse(assetId, out _)) errs.Add("AssetID '" + assetId + "' is not a number.");
            else if (!string.IsNullOrEmpty(assetId) && AssetsOf(u).Any(x => x.AssetID == assetId && x != a)) errs.Add("AssetID " + assetId + " is already used.");
            var values = a == null ? new Dictionary<int, AttrVal>() : a.Values.Where(kv => cls.Attributes.Any(f => f.FieldID == kv.Key)).ToDictionary(kv => kv.Key, kv => kv.Value);
            var posted = new List<Tuple<FieldRec, string>>();
            var alts = new Dictionary<int, string>();
            foreach (var at in (Get(b, "AssetAttributes") as JArray ?? new JArray()).OfType<JObject>())
            {
                string title = Str(at, "Title") ?? "", v = Str(at, "Value");
                var f = cls.Attributes.FirstOrDefault(x => x.FieldType != "Heading" && x.FieldTitle.Equals(title, CI));
                var baseField = f == null ? cls.Attributes.FirstOrDefault(x => (x.FieldTitle + " Alternate Name").Equals(title, CI)) : null;
                if (baseField != null) alts[baseField.FieldID] = v;
                else if (f == null) errs.Add("'" + title + "' is not a field of class '" + cls.Name + "'.");
                else posted.Add(Tuple.Create(f, v));
            }
            foreach (var p in posted)
            {
                if (string.IsNullOrWhiteSpace(p.Item2)) { values.Remove(p.Item1.FieldID); continue; }
                values.TryGetValue(p.Item1.FieldID, out var old);
                alts.TryGetValue(p.Item1.FieldID, out var alt);
                var val = Convert(p.Item1, p.Item2, alt, old, errs);
                if (val != null) values[p.Item1.FieldID] = val;
            }
            foreach (var f in cls.Attributes.Where(f => f.Required && !f.IsVisibilityConditional && f.IsActive && !values.ContainsKey(f.FieldID)))
                errs.Add("'" + f.FieldTitle + "' is required.");
            if (errs.Count > 0) return new { Success = false, ErroredAssetID = label, ErrorMessage = string.Join(" ", errs) };

            if (a == null)
            {
                a = new AssetRec { Id = S.Assets.Max(x => x.Id) + 1, CreatedBy = u.Name, Created = DateTime.UtcNow };
                if (string.IsNullOrEmpty(assetId)) assetId = (AssetsOf(u).Select(x => long.TryParse(x.AssetID, out long n) ? n : 0).Max() + 1).ToString();
                S.Assets.Add(a);
            }
            a.AssetID = string.IsNullOrEmpty(assetId) ? a.AssetID : assetId;
            a.Account = acc.AccountID;
            a.Class = cls.ClassId;
            a.Description = string.IsNullOrWhiteSpace(desc) ? a.Description : desc;
            a.UnitID = Str(b, "UnitID") ?? a.UnitID;
            a.AssetTag = Str(b, "AssetTag") ?? a.AssetTag;
            a.StakeholderEmail = Str(b, "StakeholderEmail") ?? a.StakeholderEmail;
            a.ParentAssetKey = parentKey;
            a.IsActive = Flag(b, "IsActive", true);
            if (u.Roles.Contains("Can Include Asset In Lube Chart")) a.IncludeLubeChart = Flag(b, "IncludeLubeChart");
            if (u.Roles.Contains("Can Approve Lube Charts")) a.IsConfigurationApproved = Flag(b, "IsConfigurationApproved");
            if (u.BillingAccountId == 46) a.IsTrendAnalysisEnabled = Flag(b, "IsTrendAnalysisEnabled");
            double lat = Str(b, "Lat") == null ? 0 : (double)Get(b, "Lat"), lon = Str(b, "Lon") == null ? 0 : (double)Get(b, "Lon");
            if (lat != 0 || lon != 0) { a.Lat = lat; a.Lon = lon; }
            a.Values = values;
            a.Modified = DateTime.UtcNow;
            return new { Success = true, InternalSystemID = a.Id, a.AssetID, ErroredAssetID = (string)null, ErrorMessage = (string)null };
        }

        static DateTime? Date(string s, string what)
        {
            if (string.IsNullOrWhiteSpace(s)) return null;
            if (DateTime.TryParse(s, Inv, DateTimeStyles.None, out var d)) return d;
            throw new FormatException("'" + s + "' is not a valid " + what + ".");
        }

        static Reply SampleData(UserRec u, JObject b)
        {
            var accNames = Strs(b, "Accounts");
            var accKeys = WithChildren(AccountsOf(u).Where(a => accNames.Any(n => n.Equals(a.Name, CI))).Select(a => a.Key), Flag(b, "IncludeChildren"));
            var assetIds = Strs(b, "Assets");
            var classes = Strs(b, "AssetClasses");
            var statuses = Strs(b, "SampleStatus");
            string lube = Str(b, "Lubricant");
            DateTime? start = Date(Str(b, "StartUtcDateReported"), "start date"), end = Date(Str(b, "EndUtcDateReported"), "end date");
            var rows = (from s in S.Samples
                        let a = S.Assets.First(x => x.Id == s.Asset)
                        where AccountOf(a).Billing == u.BillingAccountId
                           && (accNames.Count == 0 || accKeys.Contains(AccountOf(a).Key)) && (assetIds.Count == 0 || assetIds.Contains(a.AssetID))
                           && (classes.Count == 0 || classes.Any(c => c.Equals(ClassOf(a).Name, CI)))
                           && (statuses.Count == 0 || statuses.Any(x => x.Equals(s.Status, CI)))
                           && (string.IsNullOrEmpty(lube) || (s.Lubricant ?? "").IndexOf(lube, CI) >= 0)
                           && (start == null || s.Date >= start) && (end == null || s.Date <= end)
                        orderby s.Date
                        select new { s, a }).ToList();
            var columns = new List<string> { "Sample ID", "Account", "Asset ID", "Unit ID", "Asset", "Asset Class", "Date Reported", "Status", "Lubricant" };
            var tests = Flag(b, "IncludeWorkFlowData") ? rows.SelectMany(r => r.s.Tests.Keys).Distinct().ToList() : new List<string>();
            columns.AddRange(tests);
            bool comments = Flag(b, "IncludeComments");
            if (comments) columns.Add("Comments");
            var results = rows.Select(r => new[] { r.s.Id.ToString(), AccountOf(r.a).Name, r.a.AssetID, r.a.UnitID, r.a.Description, ClassOf(r.a).Name,
                    r.s.Date.ToString("yyyy-MM-dd HH:mm", Inv), r.s.Status, r.s.Lubricant }
                .Concat(tests.Select(t => r.s.Tests.TryGetValue(t, out var v) ? v : ""))
                .Concat(comments ? new[] { r.s.Comments ?? "" } : new string[0]).ToArray()).ToList();
            return Reply.Json(new { Columns = columns, Results = results });
        }

        static Reply SendEmail(UserRec u, JObject b)
        {
            string to = Str(b, "To");
            if (string.IsNullOrWhiteSpace(to)) return Reply.Json(new { Success = false, ErrorMessage = "No recipient." });
            Directory.CreateDirectory(Outbox);
            string file = Path.Combine(Outbox, DateTime.UtcNow.ToString("yyyyMMdd-HHmmss-fff", Inv) + "-" + Guid.NewGuid().ToString("N").Substring(0, 6) + ".eml");
            var text = new StringBuilder()
                .Append("From: ").Append(u.Email).Append("\r\nTo: ").Append(to).Append("\r\nSubject: ").Append(Str(b, "Subject"))
                .Append("\r\nDate: ").Append(DateTime.UtcNow.ToString("r", Inv)).Append("\r\n\r\n");
            foreach (var line in Strs(b, "Body")) text.Append(line).Append("\r\n");
            File.WriteAllText(file, text.ToString(), new UTF8Encoding(false));
            return Reply.Json(new { Success = true, ErrorMessage = (string)null });
        }

        // The workflow reports query: answers XML <UC><data>..</data></UC>, the first <data> the
        // header (sl marks text columns, num numeric ones), or one <data> holding a message.
        static Reply Reports(NameValueCollection q)
        {
            Func<string, Reply> msg = m => new Reply { Body = new XElement("UC", new XElement("data", m)).ToString(SaveOptions.DisableFormatting), Type = "text/xml; charset=utf-8" };
            string key = q["k"];
            var u = S.Users.FirstOrDefault(x => !string.IsNullOrEmpty(x.ApiKey) && x.ApiKey == key);
            if (u == null) return msg("Invalid API key.");
            Func<string, DateTime?> date = s => string.IsNullOrEmpty(s) ? (DateTime?)null
                : DateTime.ParseExact(s, new[] { "MM-dd-yyyy-HH-mm-ss", "M-d-yyyy-H-mm-ss", "MM-dd-yyyy-HH-mm", "MM-dd-yyyy" }, Inv, DateTimeStyles.None);
            DateTime? start, end;
            try { start = date(q["s"]); end = date(q["e"]); }
            catch (FormatException) { return msg("Invalid date."); }
            string c = q["c"], ac = q["ac"], wf = q["wf"], a = q["a"], wfr = q["wfr"];
            var rows = (from r in S.Reports
                        let asset = S.Assets.First(x => x.Id == r.Asset)
                        where AccountOf(asset).Billing == u.BillingAccountId
                           && (string.IsNullOrEmpty(c) || AccountOf(asset).Key.Equals(c, CI)) && (string.IsNullOrEmpty(ac) || asset.Class.ToString() == ac)
                           && (string.IsNullOrEmpty(wf) || r.Workflow.ToString() == wf) && (string.IsNullOrEmpty(a) || asset.Id.ToString() == a)
                           && (string.IsNullOrEmpty(wfr) || r.Key.ToString() == wfr) && (start == null || r.Date >= start) && (end == null || r.Date <= end)
                        select new { r, asset }).ToList();
            rows = q["sr"] == "1" ? rows.OrderByDescending(x => x.r.Date).ToList() : rows.OrderBy(x => x.r.Date).ToList();
            if (rows.Count == 0) return msg("No data found for the selected criteria.");
            var cols = new[] { "Report Key", "Workflow", "Account", "Asset ID", "Unit ID", "Asset", "Asset Class", "Report Date", "Technician", "Result", "Reading", "Notes" };
            var uc = new XElement("UC", new XElement("data", cols.Select(n => new XElement("col", new XAttribute(n == "Report Key" || n == "Reading" ? "num" : "sl", "1"), n))));
            foreach (var x in rows)
                uc.Add(new XElement("data", new object[] { x.r.Key, S.Workflows.First(w => w.ID == x.r.Workflow).Value, AccountOf(x.asset).Name, x.asset.AssetID,
                    x.asset.UnitID ?? "", x.asset.Description, ClassOf(x.asset).Name, x.r.Date.ToString("yyyy-MM-dd HH:mm", Inv), x.r.Technician, x.r.Result,
                    x.r.Reading.ToString(Inv), x.r.Notes ?? "" }.Select(v => new XElement("col", v))));
            return new Reply { Body = uc.ToString(SaveOptions.DisableFormatting), Type = "text/xml; charset=utf-8" };
        }
    }
}
