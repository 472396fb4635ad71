using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;

namespace SelroLor.Import.Providers
{
    /// <summary>
    /// Reads a delimited text file (CSV) into a table: the first line holds the column names,
    /// every further line a row. A field may be enclosed in double quotes, then it may hold the
    /// delimiter, and "" stands for a quote.
    /// </summary>
    public static class DelimitedTextReader
    {
        public static DataTable ReadFile(string pPath, string pDelimiter)
        {
            var vDelimiter = string.IsNullOrEmpty(pDelimiter) ? ";" : pDelimiter;
            var vTable = new DataTable();
            var vLines = File.ReadAllLines(pPath, Encoding.UTF8);
            if (vLines.Length == 0)
            {
                return vTable;
            }

            foreach (var vName in Split(vLines[0], vDelimiter))
            {
                var vColumn = vName;
                // equal or empty header names get a number, as a table needs distinct names
                for (var vI = 2; vColumn.Length == 0 || vTable.Columns.Contains(vColumn); vI++)
                {
                    vColumn = vName + vI;
                }
                vTable.Columns.Add(vColumn);
            }

            for (var vLine = 1; vLine < vLines.Length; vLine++)
            {
                if (string.IsNullOrWhiteSpace(vLines[vLine]))
                {
                    continue;
                }

                var vFields = Split(vLines[vLine], vDelimiter);
                var vRow = vTable.NewRow();
                for (var vI = 0; vI < vFields.Count && vI < vTable.Columns.Count; vI++)
                {
                    vRow[vI] = vFields[vI];
                }
                vTable.Rows.Add(vRow);
            }

            return vTable;
        }

        private static List<string> Split(string pLine, string pDelimiter)
        {
            var vFields = new List<string>();
            var vField = new StringBuilder();
            var vQuoted = false;
            for (var vI = 0; vI < pLine.Length; vI++)
            {
                var vC = pLine[vI];
                if (vQuoted)
                {
                    if (vC == '"' && vI + 1 < pLine.Length && pLine[vI + 1] == '"') { vField.Append('"'); vI++; }
                    else if (vC == '"') vQuoted = false;
                    else vField.Append(vC);
                }
                else if (vC == '"' && vField.Length == 0)
                {
                    vQuoted = true;
                }
                else if (string.CompareOrdinal(pLine, vI, pDelimiter, 0, pDelimiter.Length) == 0)
                {
                    vFields.Add(vField.ToString().Trim());
                    vField.Clear();
                    vI += pDelimiter.Length - 1;
                }
                else
                {
                    vField.Append(vC);
                }
            }

            vFields.Add(vField.ToString().Trim());
            return vFields;
        }
    }
}
