using SelroLor.Windows;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlServerCe;
using System.Threading;
using ErikEJ.SqlCe;

namespace SelroLor.Konfig.DatabaseConverters
{
    /// <summary>
    /// Copies the server database into a current-format compact database, replacing all its rows:
    /// the reverse of DatabaseConverterEF2CeToEF2SQL.
    /// </summary>
    public static class DatabaseConverterEF2SQLToEF2Ce
    {
        /// <summary>
        /// The nine tables of the model, parents before the tables that refer to them.
        /// </summary>
        internal static readonly string[] Tables = { "Einstellungen", "DokTexte", "Kunden", "Produkte", "ProduktKunde", "Dokumente", "Positionen", "Buchungen", "Wiederholungen" };

        public static void PerformCopySqlToCe(string pCeConnectionString, string pSqlConnectionString, CancellationTokenSource pCts, ConverterLoadingWindow pLoadingWindow = null)
        {
            DatabaseConverterCommon.ConverterLoadingWindow = pLoadingWindow;
            DatabaseConverterCommon.LoadingValue = 0;

            using (var vSqlConn = new SqlConnection(pSqlConnectionString))
            using (var vCeConn = new SqlCeConnection(pCeConnectionString))
            {
                vSqlConn.Open();
                vCeConn.Open();
                DatabaseConverterCommon.DeleteAllTableContentCE(vCeConn);
                vCeConn.Close();

                foreach (var vTable in Tables)
                {
                    pCts.Token.ThrowIfCancellationRequested();
                    var vData = new DataTable();
                    using (var vCommand = new SqlCommand("SELECT * FROM [" + vTable + "]", vSqlConn))
                    using (var vReader = vCommand.ExecuteReader())
                    {
                        vData.Load(vReader);
                    }

                    WriteToCe(pCeConnectionString, vData, vTable, pColumn => pColumn);
                }
            }

            DatabaseConverterCommon.ReportProgressSelroLor(Resources.Localization.Resources.ImportErfolgreich);
        }

        /// <summary>
        /// Writes the rows into the compact table; pMapColumn gives each source column's target
        /// name, or null for a column that is not copied. Progress goes up by 10 per table.
        /// </summary>
        internal static void WriteToCe(string pCeConnectionString, DataTable pData, string pTableName, Func<string, string> pMapColumn)
        {
            var vTable = Resources.Localization.Resources.Table + ": " + pTableName;
            DatabaseConverterCommon.ReportProgressSelroLor(Resources.Localization.Resources.Start + ": " + vTable);

            var vBulkCopy = new SqlCeBulkCopy(pCeConnectionString) { DestinationTableName = pTableName, NotifyAfter = 1 };
            foreach (DataColumn vColumn in pData.Columns)
            {
                var vTarget = pMapColumn(vColumn.ColumnName);
                if (vTarget != null)
                {
                    vBulkCopy.ColumnMappings.Add(new SqlCeBulkCopyColumnMapping(vColumn.ColumnName, vTarget));
                }
            }

            vBulkCopy.RowsCopied += (pSender, pE) => DatabaseConverterCommon.ReportProgressSelroLor(string.Format(Resources.Localization.Resources.DatensätzeImportiert, pE.RowsCopied));
            vBulkCopy.WriteToServer(pData);

            DatabaseConverterCommon.LoadingValue += 10;
            DatabaseConverterCommon.ReportProgressSelroLor(Resources.Localization.Resources.Beendet + ": " + vTable + "\n", DatabaseConverterCommon.LoadingValue);
        }
    }
}
