using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;

namespace SelroLor.Import.Providers
{
    /// <summary>
    /// Reads a delimited text file (CSV) in the ANSI code page, as Helpers.CsvExporter writes it (a
    /// UTF-8 byte-order mark still reads as UTF-8), into a table: the first line holds the column names,
    /// every further line a row. A field may be enclosed in double quotes, then it may hold the
    /// delimiter and line breaks, and "" stands for a quote. Line breaks that Helpers.CsvExporter
    /// wrote as ##r## and ##n## are line breaks again.
    /// </summary>
    public static class DelimitedTextReader
    {
        public static DataTable ReadFile(string pPath, string pDelimiter)
        {
            var vDelimiter = string.IsNullOrEmpty(pDelimiter) ? ";" : pDelimiter;
            var vTable = new DataTable();
            var vRecords = Split(File.ReadAllText(pPath, CodePagesEncodingProvider.Instance.GetEncoding(System.Globalization.CultureInfo.CurrentCulture.TextInfo.ANSICodePage)), vDelimiter);
            if (vRecords.Count == 0)
            {
                return vTable;
            }

            foreach (var vName in vRecords[0])
            {
                var vColumn = vName;
                // equal or empty header names get a number, as a table needs distinct names
                for (var vI = 2; vColumn.Length == 0 || vTable.Columns.Contains(vColumn); vI++)
                {
                    vColumn = vName + vI;
                }
                vTable.Columns.Add(vColumn);
            }

            for (var vLine = 1; vLine < vRecords.Count; vLine++)
            {
                var vFields = vRecords[vLine];
                if (vFields.Count == 1 && vFields[0].Length == 0)
                {
                    continue;
                }

                var vRow = vTable.NewRow();
                for (var vI = 0; vI < vFields.Count && vI < vTable.Columns.Count; vI++)
                {
                    vRow[vI] = vFields[vI];
                }
                vTable.Rows.Add(vRow);
            }

            return vTable;
        }

        /// <summary>The records of the text, each with its fields; a line break in quotes stays in its field.</summary>
        private static List<List<string>> Split(string pText, string pDelimiter)
        {
            var vRecords = new List<List<string>>();
            var vFields = new List<string>();
            var vField = new StringBuilder();
            var vQuoted = false;
            for (var vI = 0; vI < pText.Length; vI++)
            {
                var vC = pText[vI];
                if (vQuoted)
                {
                    if (vC == '"' && vI + 1 < pText.Length && pText[vI + 1] == '"') { vField.Append('"'); vI++; }
                    else if (vC == '"') vQuoted = false;
                    else vField.Append(vC);
                }
                else if (vC == '"' && vField.Length == 0)
                {
                    vQuoted = true;
                }
                else if (string.CompareOrdinal(pText, vI, pDelimiter, 0, pDelimiter.Length) == 0)
                {
                    vFields.Add(Decode(vField));
                    vI += pDelimiter.Length - 1;
                }
                else if (vC == '\r' || vC == '\n')
                {
                    if (vC == '\r' && vI + 1 < pText.Length && pText[vI + 1] == '\n') vI++;
                    vFields.Add(Decode(vField));
                    vRecords.Add(vFields);
                    vFields = new List<string>();
                }
                else
                {
                    vField.Append(vC);
                }
            }

            if (vField.Length > 0 || vFields.Count > 0)
            {
                vFields.Add(Decode(vField));
                vRecords.Add(vFields);
            }
            return vRecords;
        }

        private static string Decode(StringBuilder pField)
        {
            var vValue = pField.ToString().Trim().Replace("##r##", "\r").Replace("##n##", "\n");
            pField.Clear();
            return vValue;
        }
    }
}
