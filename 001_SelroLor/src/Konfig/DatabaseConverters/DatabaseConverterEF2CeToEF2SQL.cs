/*
 * Copies every row of the nine application tables from a compact database into a server database
 * with the same table names. DoConvert empties the target, then bulk-copies each table through
 * CopyCeToSqlTableData. That method maps columns by the names read from the source and reports
 * each row, each finished table and any error to the shared progress window. A static field hands
 * the current table name to the row-copied handler.
 */
using SelroLor.Konfig.DatabaseMergers;
using SelroLor.Resources.Localization;
using SelroLor.Windows;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlServerCe;
using System.Threading;

namespace SelroLor.Konfig.DatabaseConverters
{
    public static class DatabaseConverterEF2CeToEF2SQL
    {
        public static void DoConvert(string pCeConnectionString, string pSqlConnectionString, CancellationTokenSource pCts, ConverterLoadingWindow pLoadingWindow)
        {
            SqlCeConnection tCeConn = null;
            SqlConnection tSqlConn = null;

            // The window and the counter are shared statics. Resetting the counter here makes
            // progress start at 0 and reach 90 after nine tables.
            DatabaseConverterCommon.ConverterLoadingWindow = pLoadingWindow;
            DatabaseConverterCommon.LoadingValue = 0; // reset loading value

            try
            {
                tCeConn = new SqlCeConnection(pCeConnectionString);
                tCeConn.Open();

                tSqlConn = new SqlConnection(pSqlConnectionString);
                tSqlConn.Open();

                DatabaseConverterCommon.DeleteAllTableContentSQL(tSqlConn);

                CopyCeToSqlTableData(tCeConn, tSqlConn, "Einstellungen", pCts);
                CopyCeToSqlTableData(tCeConn, tSqlConn, "Buchungen", pCts);
                CopyCeToSqlTableData(tCeConn, tSqlConn, "DokTexte", pCts);
                CopyCeToSqlTableData(tCeConn, tSqlConn, "Dokumente", pCts);
                CopyCeToSqlTableData(tCeConn, tSqlConn, "Kunden", pCts);
                CopyCeToSqlTableData(tCeConn, tSqlConn, "Positionen", pCts);
                CopyCeToSqlTableData(tCeConn, tSqlConn, "Produkte", pCts);
                CopyCeToSqlTableData(tCeConn, tSqlConn, "ProduktKunde", pCts);
                CopyCeToSqlTableData(tCeConn, tSqlConn, "Wiederholungen", pCts);

                ReportProgress(Resources.Localization.Resources.ImportErfolgreich);
            }
            finally
            {
                // There is no catch here. An error from any table propagates to the caller after
                // both connections are closed, and the tables after it are not copied.
                if (tCeConn != null)
                    tCeConn.Close();

                if (tSqlConn != null)
                    tSqlConn.Close();
            }
        }

        /// <summary>
        /// Name of the table being copied. OnCeToSqlRowsCopied reads it, since its event arguments
        /// do not carry the name.
        /// </summary>
        private static string tableName;
        private static void CopyCeToSqlTableData(SqlCeConnection pCe, SqlConnection pSql, string pTableName, CancellationTokenSource pCts)
        {
            string tTable = Resources.Localization.Resources.Table + ": " + pTableName;
            tableName = pTableName;
            ReportProgress(Resources.Localization.Resources.Start + ": " + tTable);

            try
            {
                SqlCeCommand tQuery = pCe.CreateCommand();
                // Closing brackets in the name are doubled so it stays one bracketed identifier;
                // for example, a]b becomes [a]]b].
                tQuery.CommandText = "SELECT * FROM [" + pTableName.Replace("]", "]]") + "]";
                SqlCeDataReader tReader = tQuery.ExecuteReader();

                // Cancellation is checked once per table, after the reader opens and before any
                // row is written. The resulting OperationCanceledException goes through the catch
                // below and is wrapped like any other error.
                pCts.Token.ThrowIfCancellationRequested();

                using (SqlBulkCopy bulkCopy = new SqlBulkCopy(pSql))
                {
                    bulkCopy.BulkCopyTimeout = 10;
                    // NotifyAfter 1 raises SqlRowsCopied after every row. Rows go to the server in
                    // batches of 10 with a 10-second timeout.
                    bulkCopy.NotifyAfter = 1;
                    bulkCopy.BatchSize = 10;
                    bulkCopy.DestinationTableName = pTableName;

                    HandleColumnMappingsCe(pCe, pTableName, bulkCopy);

                    bulkCopy.SqlRowsCopied += new SqlRowsCopiedEventHandler(OnCeToSqlRowsCopied);

                    try
                    {
                        // A bulk write error goes to the catch below, which reports it, so the
                        // table does not count as finished.
                        bulkCopy.WriteToServer(tReader);
                    }
                    finally
                    {
                        tReader.Close();
                    }
                }
                // Adds 10 for each finished table and stores the total back; for example, the
                // third table reports 30.
                int value = DatabaseConverterCommon.LoadingValue = DatabaseConverterCommon.LoadingValue + 10;
                ReportProgress(Resources.Localization.Resources.Beendet + ": " + tTable + "\n", value);
            }
            catch (Exception e)
            {
                ReportProgress(e.ToString());
                // The table name goes into the new message, and the original exception is kept as
                // the inner one.
                throw new Exception("Tablename: " + pTableName, e);
            }

        }
        private static void HandleColumnMappingsCe(SqlCeConnection pCe, string pTableName, SqlBulkCopy pBulkCopy)
        {
            string tQueryString = "SELECT COLUMN_NAME FROM INFORMATION_SCHEMA.Columns WHERE (TABLE_NAME = @tableName)";
            SqlCeCommand tQuery = pCe.CreateCommand();
            tQuery.CommandText = tQueryString;
            tQuery.Parameters.AddWithValue("@tableName", pTableName);
            SqlCeDataReader tReader = tQuery.ExecuteReader();

            // Each source column maps to a target column of the same name. Once any mapping
            // exists, only mapped columns are copied, so target columns missing from the source
            // get no values from it.
            while (tReader.Read())
            {
                string columnName = tReader.GetString(0);
                SqlBulkCopyColumnMapping tColMapping = new SqlBulkCopyColumnMapping(columnName, columnName);
                pBulkCopy.ColumnMappings.Add(tColMapping);
            }

            tReader.Close();
            tQuery.Dispose();
        }

        public static void ReportProgress(string pFormat, decimal? pPercentage = null)
        {
            DatabaseConverterCommon.ReportProgressSelroLor(pFormat, pPercentage);
        }
        private static void OnCeToSqlRowsCopied(object pSender, SqlRowsCopiedEventArgs pE)
        {
            ReportProgress(string.Format(Helpers.ToStringWithNewLine(Resources.Localization.Resources.Table1RNCopied0RecordsSoFar), pE.RowsCopied, tableName));
        }
    }
}
