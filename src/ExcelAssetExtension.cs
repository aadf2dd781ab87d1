/*
 * Extension methods for an Excel add-in. ToDynamicObject turns a dictionary of column titles to
 * cell values into an ExcelAsset: known titles set typed properties, and any other column is kept
 * as an attribute only when the asset class metadata lists it. The per-sheet meta helpers read and
 * write a dictionary keyed by sheet name, optionally replacing the given name with the id from
 * ExcelManager.GetSheetID, and a get only finds a value stored under the same resolved name. The
 * remaining helpers batch sequences, join strings, copy dictionary keys, look up values with
 * fallbacks, and format DateTime values in a named culture, optionally converting from UTC to a
 * named time zone first.
 */
using Microsoft.Office.Interop.Excel;
using Microsoft.Office.Tools.Excel;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.Collections.Generic;
using System.Linq;
using WelraLix.ExcelAddIn.Models;

namespace WelraLix.ExcelAddIn
{
    public static class ExcelAssetExtension
    {
        /// <summary>
        /// Visits each key once: known column titles set ExcelAsset properties, and the rest go
        /// through the default branch. Blank checks use Convert.ToString, which turns null into an
        /// empty string, so null and empty cells both leave the property at whatever ExcelAsset
        /// starts with. assetClassFieldsMetaData supplies the per-class attribute lists used by the
        /// default branch.
        /// </summary>
        public static ExcelAsset ToDynamicObject(this IDictionary<string, object> source, List<AssetClassDetail> assetClassFieldsMetaData)
        {
            var Model = new ExcelAsset();
            // Attributes are gathered here and appended to Model.AssetAttributes only after the
            // loop ends.
            var attributes = new List<ExcelAssetAttribute>();
            

            foreach (var key in source.Keys)
            {
                switch (key)
                {
                    case "InternalSystemID":
                        // A blank ID becomes 0; otherwise Convert.ToInt32 parses it, and
                        // non-numeric text such as "A12" throws FormatException.
                        if (string.IsNullOrEmpty(Convert.ToString(source[key])))
                        {
                            Model.InternalSystemID = 0;
                        }
                        else
                        {
                            Model.InternalSystemID = Convert.ToInt32(source[key]);
                        }
                        break;
                    case "AccountName":
                        if (!string.IsNullOrEmpty(Convert.ToString(source[key])))
                        {
                            Model.AccountName = Convert.ToString(source[key]);
                        }
                        break;
                    case "AssetClass":
                        // There is no blank check here, so ToString is called on the value
                        // directly. The name is then matched case-insensitively against the
                        // classes returned by ExcelManager.GetAssetClassMetaForCurrentSheet, and
                        // with no match AssetClassID keeps its previous value.
                        Model.AssetClass = source[key].ToString();                        
                        var assetClasses = ExcelManager.GetAssetClassMetaForCurrentSheet("Sheet1", true);
                        var assetClass = assetClasses.FirstOrDefault(c => c.Name.ToLower() == Model.AssetClass.ToLower());
                        
                        if (assetClass != null)
                        {
                            Model.AssetClassID = assetClass.ClassId;
                        }
                        break;
                    case "AssetDescription":
                        if (!string.IsNullOrEmpty(Convert.ToString(source[key])))
                        {
                            Model.AssetDescription = Convert.ToString(source[key]);
                        }
                        break;
                    case "AssetID":
                        if (!string.IsNullOrEmpty(Convert.ToString(source[key])))
                        {
                            Model.AssetID = Convert.ToString(source[key]);
                        }
                        break;
                    case "AssetTag":
                        if (!string.IsNullOrEmpty(Convert.ToString(source[key])))
                        {
                            Model.AssetTag = Convert.ToString(source[key]);
                        }
                        break;
                    // A blank Is Active defaults to true, unlike the other yes/no columns, which
                    // default to false. "true", "y", "yes" in any case and "1", trimmed, count as
                    // true, as the validator accepts them.
                    case "Is Active":
                        if (!string.IsNullOrEmpty(Convert.ToString(source[key])))
                        {
                            var txtIsActive = source[key].ToString().Trim();
                            if (txtIsActive.ToLower() == "true" || txtIsActive.ToLower() == "y" || txtIsActive.ToLower() == "yes" || txtIsActive == "1")
                            {
                                Model.IsActive = true;
                            }
                            else { Model.IsActive = false; }
                        }
                        else { Model.IsActive = true; }
                        break;
                    case "ParentAssetKey":
                        if (!string.IsNullOrEmpty(Convert.ToString(source[key])))
                        {
                            // Parsed as a 64-bit integer, so keys beyond the int range are
                            // accepted; non-numeric text throws FormatException.
                            Model.ParentAssetKey = Convert.ToInt64(source[key]);
                        }
                        break;
                    case "CreatedBy":
                        if (!string.IsNullOrEmpty(Convert.ToString(source[key])))
                        {
                            Model.CreatedBy = Convert.ToString(source[key]);
                        }
                        break;
                    // Uses the same accepted values as Is Active, but a blank gives false. For
                    // example, " Yes " trims and lowers to "yes", giving true, while "no" or "2"
                    // give false.
                    case "Include Lube Chart":
                        if(!string.IsNullOrEmpty(Convert.ToString(source[key])))
                        {
                            var txtIsActive = source[key].ToString().Trim();
                            if (txtIsActive.ToLower() == "true" || txtIsActive.ToLower() == "y" || txtIsActive.ToLower() == "yes" || txtIsActive == "1")
                            {
                                Model.IncludeLubeChart = true;
                            }
                            else { Model.IncludeLubeChart = false; }
                        }
                        else { Model.IncludeLubeChart = false; }
                        break;
                    // Same rule as Include Lube Chart: the same true values are accepted, and
                    // anything else or a blank gives false.
                    case "Is Configuration Approved":
                        if (!string.IsNullOrEmpty(Convert.ToString(source[key])))
                        {
                            var txtIsActive = source[key].ToString().Trim();
                            if (txtIsActive.ToLower() == "true" || txtIsActive.ToLower() == "y" || txtIsActive.ToLower() == "yes" || txtIsActive == "1")
                            {
                                Model.IsConfigurationApproved = true;
                            }
                            else { Model.IsConfigurationApproved = false; }
                        }
                        else { Model.IsConfigurationApproved = false; }
                        break;
                    case "Lat":
                        if (!string.IsNullOrEmpty(Convert.ToString(source[key])))
                        {
                            Model.Lat = Convert.ToDouble(source[key]);
                        }
                        break;
                    case "Lon":
                        if (!string.IsNullOrEmpty(Convert.ToString(source[key])))
                        {
                            Model.Lon = Convert.ToDouble(source[key]);
                        }
                        break;
                    case "UnitID":
                        if (!string.IsNullOrEmpty(Convert.ToString(source[key])))
                        {
                            Model.UnitID = Convert.ToString(source[key]);
                        }
                        break;
                    case "ParentUnitID":
                        if (!string.IsNullOrEmpty(Convert.ToString(source[key])))
                        {
                            Model.ParentUnitID = Convert.ToString(source[key]);
                        }
                        break;
                    // InstallDate is matched here only so it never reaches the default branch; it
                    // is neither set on the model nor kept as an attribute.
                    case "InstallDate":
                        break;
                    case "StakeholderEmail":
                        if (!string.IsNullOrEmpty(Convert.ToString(source[key])))
                        {
                            Model.StakeholderEmail = Convert.ToString(source[key]);
                        }
                        break;
                    case "IsTrendAnalysisEnabled":
                        if (!string.IsNullOrEmpty(Convert.ToString(source[key])))
                        {
                            // Unlike the other yes/no columns, Convert.ToBoolean accepts only
                            // "True" or "False" text in any case, so a text "yes" or "1" throws
                            // FormatException.
                            Model.IsTrendAnalysisEnabled = Convert.ToBoolean(source[key]);
                        }
                        break;
                    default:

                        // Requires source to hold an AssetClass key whose value names an entry in
                        // assetClassFieldsMetaData, compared case-insensitively; otherwise the
                        // indexer or First throws. The lookup runs again for every column that
                        // falls to this branch.
                        var fields = assetClassFieldsMetaData.First(x => x.Name.ToLower() == source["AssetClass"].ToString().ToLower()).Attributes;
                        // Field titles must match the column title exactly, case included.
                        var attributeField = fields.FirstOrDefault(a => a.FieldTitle == key);                        
                        
                        // support for alternate name.                        
                        if (attributeField == null && key.EndsWith("Alternate Name"))
                        {
                            // A column titled "Voltage Alternate Name" matches the field titled
                            // "Voltage"; the attribute still keeps the full column title.
                            attributeField = fields.FirstOrDefault(a => a.FieldTitle + " Alternate Name" == key);
                        }

                        var attribute = new ExcelAssetAttribute();
                        // Columns that match no field of the asset class are dropped without any
                        // error.
                        if (attributeField != null)
                        {   
                            attribute.Title = key;
                            // A null cell still yields an attribute, but its Value is left unset.
                            if (source[key] != null)
                            {
                                attribute.Value = Convert.ToString(source[key]);
                            }
                            attributes.Add(attribute);
                        }
                        
                        break;
                }
            }

            Model.AssetAttributes.AddRange(attributes);

            return Model;
        }
        /// <summary>
        /// Create Batchs of given IEnumerable
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="source"></param>
        /// <param name="size">Size of Batchs</param>
        /// <returns></returns>
        public static IEnumerable<IEnumerable<T>> ForBatch<T>(this IEnumerable<T> source, int size)
        {
            // Each batch is a deferred Skip/Take over source, so it reads source when enumerated
            // rather than when yielded; 7 items with size 3 give batches of 3, 3 and 1. Count is
            // evaluated again at each loop check.
            for (int i = 0; i < source.Count(); i += size)
            {
                yield return source.Skip(i).Take(size);
            }
        }

        /// <summary>
        /// Converts any List into a seperated string .eg ("1,2,3,4")
        /// </summary>
        /// <param name="values"></param>
        /// <param name="separator"></param>
        /// <returns></returns>
        public static string Join(this IEnumerable<string> values, string separator = ",")
        {
            // {"1","2","3"} with the default separator gives "1,2,3"; an empty sequence gives an
            // empty string.
            return string.Join(separator, values);
        }

        /// <summary>
        /// Builds a new dictionary with the same keys, each mapped to default(TResult), for example
        /// 0 for int or null for a reference type; the source values are ignored.
        /// </summary>
        public static Dictionary<TKey, TResult> FromKeys<TKey, TValue, TResult>(this IDictionary<TKey, TValue> source)
        {
            var results = new Dictionary<TKey, TResult>();

            foreach (var kv in source)
            {
                results.Add(kv.Key, default(TResult));
            }

            return results;
        }

        /// <summary>
        /// Stores the specified meta value for the given sheet/tab name.
        /// </summary>
        /// <typeparam name="TValue"></typeparam>
        /// <param name="source"></param>
        /// <param name="value">The value to store</param>
        /// <param name="sheetName">Sheet/tab name value is associated with</param>
        /// <param name="useCurrentSheet">Whether to use the name of the current sheet</param>
        public static void SetMetaForCurrentSheet<TValue>(this IDictionary<string, TValue> source, TValue value, string sheetName = "Sheet1", bool useCurrentSheet = false)
        {
            if (useCurrentSheet)
            {
                // With useCurrentSheet, a non-empty id from ExcelManager.GetSheetID replaces
                // sheetName; a null or empty id keeps the name that was passed.
                var sheet = ExcelManager.GetSheetID();

                if (!string.IsNullOrEmpty(sheet))
                {
                    sheetName = sheet;
                }
            }

            if (!source.ContainsKey(sheetName))
            {
                // The placeholder is overwritten on the next line, so the default value serves for
                // any TValue, including one without a parameterless constructor such as string.
                source.Add(sheetName, default(TValue));
            }

            // The indexer set replaces any value already stored for this sheet.
            source[sheetName] = value;

        }

        /// <summary>
        /// Gets the meta value for the given sheet/tab name.
        /// </summary>
        /// <typeparam name="TValue"></typeparam>
        /// <param name="source"></param>
        /// <param name="sheetName">The key to get the value from. This is usually the tab/sheet name.</param>
        /// <param name="useCurrentSheet">Whether to use the name of the current sheet; will overwrite <see paramref="sheetName"/>.</param>
        public static TValue GetMetaForCurrentSheet<TValue>(this IDictionary<string, TValue> source, string sheetName = "Sheet1", bool useCurrentSheet = false)
        {
            // The sheet name resolves the same way as in SetMetaForCurrentSheet, so a get must
            // pass the same sheetName and useCurrentSheet as the set to reach the same entry.
            if (useCurrentSheet)
            {
                var sheet = ExcelManager.GetSheetID();

                if (!string.IsNullOrEmpty(sheet))
                {
                    sheetName = sheet;
                }
            }

            if (source.ContainsKey(sheetName))
            {
                return source[sheetName];
            }

            // On a miss a new TValue is created but not stored, so each miss returns a separate
            // instance; TValue must be a value type or have a public parameterless constructor.
            return Activator.CreateInstance<TValue>();
        }

        /// <summary>
        /// Gets the value associated with the specified key or returns the <see paramref="defaultValue"/>.
        /// </summary>
        /// <typeparam name="TKey"></typeparam>
        /// <typeparam name="TValue"></typeparam>
        /// <param name="dictionary"></param>
        /// <param name="key"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        public static TValue GetValueOrDefault<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue defaultValue)
        {
            // The fallback is returned as given and is not added to the dictionary.
            return dictionary.TryGetValue(key, out TValue val) ? val : defaultValue;
        }

        /// <summary>
        /// Gets the value associated with the specified key or returns the value returned by the <see paramref="defaultValueProvider"/>.        
        /// </summary>
        /// <typeparam name="TKey"></typeparam>
        /// <typeparam name="TValue"></typeparam>
        /// <param name="dictionary"></param>
        /// <param name="key"></param>
        /// <param name="defaultValueProvider"></param>        
        public static TValue GetValueOrDefault<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, Func<TValue> defaultValueProvider)
        {
            // The provider runs only on a miss, so a costly default is built only when needed; its
            // result is not stored either.
            return dictionary.TryGetValue(key, out TValue val) ? val : defaultValueProvider();
        }

        /// <summary>
        /// With a timezone, datetime is treated as UTC and converted to the zone found by its
        /// system id; FindSystemTimeZoneById throws for an unknown id, and ConvertTimeFromUtc
        /// throws for a value whose Kind is Local. The culture is built with useUserOverride false,
        /// so its default patterns apply instead of the user's own settings; for example, the en-US
        /// short date is "M/d/yyyy" and de-DE is "dd.MM.yyyy".
        /// </summary>
        public static string ToCultureDate(this DateTime datetime, string culture, string timezone = null)
        {
            if (timezone != null)
            {
                return TimeZoneInfo.ConvertTimeFromUtc(datetime, TimeZoneInfo.FindSystemTimeZoneById(timezone)).ToString(new System.Globalization.CultureInfo(culture, false).DateTimeFormat.ShortDatePattern);
            }

            // Without a time zone the value is formatted unconverted, and .Date drops the time
            // part.
            return datetime.Date.ToString(new System.Globalization.CultureInfo(culture, false).DateTimeFormat.ShortDatePattern);
        }
        /// <summary>
        /// Null gives an empty string; otherwise the result matches the non-nullable overload.
        /// </summary>
        public static string ToCultureDate(this DateTime? datetime, string culture, string timezone = null)
        {
            if (!datetime.HasValue)
            {
                return string.Empty;
            }

            if (timezone != null)
            {
                return TimeZoneInfo.ConvertTimeFromUtc(datetime.Value, TimeZoneInfo.FindSystemTimeZoneById(timezone)).ToString(new System.Globalization.CultureInfo(culture, false).DateTimeFormat.ShortDatePattern);

            }
            else
            {
                return datetime.Value.Date.ToString(new System.Globalization.CultureInfo(culture, false).DateTimeFormat.ShortDatePattern);
            }

        }
        /// <summary>
        /// Passing DateTimeFormatInfo with no format string uses the general "G" pattern, which is
        /// short date plus long time.
        /// </summary>
        public static string ToCultureDateTime(this DateTime? datetime, string culture, string timezone = null)
        {
            if (!datetime.HasValue)
            {
                return string.Empty;
            }

            if (timezone != null)
            {
                return TimeZoneInfo.ConvertTimeFromUtc(datetime.Value, TimeZoneInfo.FindSystemTimeZoneById(timezone)).ToString(new System.Globalization.CultureInfo(culture, false).DateTimeFormat);
            }
            else
            {
                return datetime.Value.ToString(new System.Globalization.CultureInfo(culture, false).DateTimeFormat);
            }
        }

        public static string ToCultureDateTime(this DateTime datetime, string culture, string timezone = null)
        {
            if (timezone != null)
            {
                // Rebuilding from the same ticks with Unspecified kind lets a Local or Utc value
                // pass ConvertTimeFromUtc, its clock time read as UTC. The nullable overload
                // passes its value unchanged instead.
                var converted = TimeZoneInfo.ConvertTimeFromUtc(new DateTime(datetime.Ticks,DateTimeKind.Unspecified), TimeZoneInfo.FindSystemTimeZoneById(timezone));
                return converted.ToString(new System.Globalization.CultureInfo(culture, false).DateTimeFormat);
            }
            return datetime.ToString(new System.Globalization.CultureInfo(culture, false).DateTimeFormat);
        }


        /// <summary>
        /// ShortTimePattern, for example "h:mm tt" in en-US, leaves out seconds; null gives an
        /// empty string.
        /// </summary>
        public static string ToCultureTime(this DateTime? datetime, string culture, string timezone = null)
        {
            if (!datetime.HasValue)
            {
                return string.Empty;
            }

            if (timezone != null)
            {
                return TimeZoneInfo.ConvertTimeFromUtc(datetime.Value, TimeZoneInfo.FindSystemTimeZoneById(timezone)).ToString(new System.Globalization.CultureInfo(culture, false).DateTimeFormat.ShortTimePattern);
            }
            else
            {
                return datetime.Value.ToString(new System.Globalization.CultureInfo(culture, false).DateTimeFormat.ShortTimePattern);
            }
        }
        /// <summary>
        /// Same conversion and pattern as the nullable overload, without the null check.
        /// </summary>
        public static string ToCultureTime(this DateTime datetime, string culture, string timezone = null)
        {
            if (timezone != null)
            {
                return TimeZoneInfo.ConvertTimeFromUtc(datetime, TimeZoneInfo.FindSystemTimeZoneById(timezone)).ToString(new System.Globalization.CultureInfo(culture, false).DateTimeFormat.ShortTimePattern);
            }
            else
            {
                return datetime.ToString(new System.Globalization.CultureInfo(culture, false).DateTimeFormat.ShortTimePattern);
            }
        }
    }



}
