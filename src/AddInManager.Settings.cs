/*
 * Keeps a settings object as JSON in cell A1 of a very hidden worksheet named 7UCHideSheet7 in the
 * active workbook, and creates that sheet when it is missing. SaveSettings writes the JSON, then
 * brings back the sheet that was active when it started. GetSettings returns the cell's raw value.
 * MaskString and the generic XML extension helpers do not use the sheet.
 */
using Microsoft.Office.Interop.Excel;
using WelraLix.ExcelAddIn.Models;
using Excel=Microsoft.Office.Interop.Excel;
using System.Xml.Serialization;
using System.IO;
using Newtonsoft.Json;

namespace WelraLix.ExcelAddIn
{
    public static partial class AddInManager
    {
        internal static void SaveSettings(SheetSettings sheetSettings)
        {
            var sheetExists = false;
            Excel.Worksheet oldActiveWorkSheet = Globals.ThisAddIn.Application.ActiveWorkbook.ActiveSheet;
            foreach (Excel.Worksheet wsheet in Globals.ThisAddIn.Application.ActiveWorkbook.Sheets)
            {
                if (wsheet.Name == "7UCHideSheet7")
                {
                    sheetExists = true;
                    // Overwrites any earlier settings, so A1 holds the whole serialized object as
                    // one string.
                    wsheet.Cells[1, 1].Value = JsonConvert.SerializeObject(sheetSettings);
                }
            }

            if (!sheetExists)
            {
                //Create a worksheet to put the settings to.
                Excel.Worksheet newSheet = Globals.ThisAddIn.Application.ActiveWorkbook.Sheets.Add();
                newSheet.Name = "7UCHideSheet7";
                newSheet.Visible = XlSheetVisibility.xlSheetVeryHidden;
                // The recursive call finds the sheet just created and writes A1, so the writing
                // code lives in one place.
                SaveSettings(sheetSettings);
            }

            // Adding a sheet can make it active, so the sheet that was active before is activated
            // again.
            oldActiveWorkSheet.Activate();
        }

        internal static string GetSettings()
        {
            var sheetExists = false;
            Excel.Worksheet oldActiveWorkSheet = Globals.ThisAddIn.Application.ActiveWorkbook.ActiveSheet;
            foreach (Excel.Worksheet wsheet in Globals.ThisAddIn.Application.ActiveWorkbook.Sheets)
            {
                if(wsheet.Name== "7UCHideSheet7")
                {
                    sheetExists = true;                    
                }
            }

            // The first pass only records whether the settings sheet exists; this pass returns its
            // A1 value once it is found.
            foreach (Excel.Worksheet wsheet in Globals.ThisAddIn.Application.ActiveWorkbook.Sheets)
            {
                if (wsheet.Name == "7UCHideSheet7")
                {
                    oldActiveWorkSheet.Activate();
                    return wsheet.Cells[1, 1].Value;
                }
                else
                {
                    // When the sheet is absent, it is created at the first sheet that does not
                    // match, and sheetExists then stops any further creation.
                    if (!sheetExists)
                    {
                        //Create a worksheet to put the settings to.
                        Excel.Worksheet newSheet = Globals.ThisAddIn.Application.ActiveWorkbook.Sheets.Add();
                        newSheet.Name = "7UCHideSheet7";
                        newSheet.Visible = XlSheetVisibility.xlSheetVeryHidden;
                        sheetExists = true;
                    }
                }
            }            

            // Reached when no matching sheet returned a value, so callers get an empty string
            // rather than null.
            return string.Empty;
        }

        internal static string MaskString(string input)
        {
            // Keeps the length and hides every character, so "abc" becomes "***"; a null input
            // throws.
            return new string('*', input.Length);
        }

        public static T Deserialize<T>(this string toDeserialize)
        {
            // Extension on string that parses XML into T; malformed XML makes Deserialize throw.
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));
            StringReader textReader = new StringReader(toDeserialize);
            return (T)xmlSerializer.Deserialize(textReader);
        }

        public static string Serialize<T>(this T toSerialize)
        {
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));
            // Writes T as XML through Utf8StringWriter and returns the text that was built up.
            StringWriter textWriter = new Utf8StringWriter();
            xmlSerializer.Serialize(textWriter, toSerialize);
            return textWriter.ToString();
        }
    }
}
