/*
 * Data-layer helpers that build a name from a text template and a number, and bulk-copy a
 * DataTable into SQL Server.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using ErikEJ.SqlCe;
using SelroLor.Konfig;

namespace SelroLor.DAL
{
    public static class DalHelpers
    {
        public static string MakeName(string pText, int? pNummer, DateTime pDateTime)
        {
            try
            {
                if (pText == null) return string.Empty;
                // The template is checked for {2 first, then for {0 together with {1, then for {0
                // alone. With {2 the arguments are number, date and date; with {0 and {1 they are
                // number and month. Example: "R{0}/{1}" with number 7 in month 3 gives "R7/3".
                if ((pText.Contains("{2")))
                {
                    return string.Format(pText, pNummer ?? 0, pDateTime, pDateTime);
                }
                if ((pText.Contains("{0") && pText.Contains("{1")))
                {
                    return string.Format(pText, pNummer??0, pDateTime.Month);
                }
                if ((pText.Contains("{0")))
                {
                    return string.Format(pText, pNummer??0);
                }
            }
            catch
            {
                // A template that string.Format rejects is returned unformatted.
                return pText;
            }

            // Without a recognized placeholder the number is appended: "Beleg" with 12 gives
            // "Beleg12", and with a null number just "Beleg".
            return pText + pNummer;
        }

        /// <summary>
        /// The bulk copy of a table's rows on SQL Server, as SqlCeBulkCopy does it on a Compact
        /// database: each column into the one of its name, the handler told every pNotifyAfter rows.
        /// </summary>
        internal static void WriteToSqlServer(DataTable pTable, string pTableName, int pNotifyAfter, EventHandler<SqlCeRowsCopiedEventArgs> pHandler)
        {
            using (var vBulk = new SqlBulkCopy(DbHelpers.GetEntityConnectionStringConnectionString()))
            {
                vBulk.DestinationTableName = pTableName;
                vBulk.NotifyAfter = pNotifyAfter;
                foreach (DataColumn vColumn in pTable.Columns)
                {
                    // Columns are mapped by name, so their order may differ from the destination
                    // table.
                    vBulk.ColumnMappings.Add(vColumn.ColumnName, vColumn.ColumnName);
                }
                vBulk.SqlRowsCopied += (pSender, pE) => pHandler?.Invoke(pSender, new SqlCeRowsCopiedEventArgs(pE.RowsCopied));
                vBulk.WriteToServer(pTable);
            }
        }
    }
}
