/*
 * Moves data from an older compact database into a server database. The target is emptied, then
 * nine tables are bulk-copied in a fixed order, with the old Einstellungen2 table going into
 * Einstellungen. Each table is loaded into a DataTable so that two bit columns can be inverted,
 * and the column mapping renames those two and leaves out several old columns. Errors inside the
 * copy stage are reported to the shared progress window instead of thrown, so DoMerge only sees
 * failures from opening or emptying the server database.
 */
using SelroLor.Konfig.DatabaseConverters;
using SelroLor.Resources.Localization;
using SelroLor.Windows;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlServerCe;
using System.Threading;

namespace SelroLor.Konfig.DatabaseMergers
{
    /// <summary>
    /// Copies an old-format compact database into an existing server database, which is emptied
    /// first (the callers ask before overwriting it).
    /// </summary>
    public static class DatabaseMergerEF1CEToEF2SQL
    {
        public static void DoMerge(string pConnStringOldEfCeDb, string pSqlConnectionString, CancellationTokenSource pCts, ConverterLoadingWindow pLoadingWindow)
        {
            SqlConnection tSqlConnection = null;

            try
            {
                tSqlConnection = new SqlConnection(pSqlConnectionString);
                tSqlConnection.Open();
                DatabaseConverterCommon.DeleteAllTableContentSQL(tSqlConnection);

                PerformCopyCeToSelroLor(pConnStringOldEfCeDb, tSqlConnection, pCts);
            }
            catch (Exception tE)
            {
                // Wraps the error with both connection strings in the message and keeps the
                // original as the inner exception.
                throw new Exception("Exception: source: " + pConnStringOldEfCeDb + " target: " + pSqlConnectionString, tE);
            }
            finally
            {
                if(tSqlConnection != null)
                tSqlConnection.Close();
            }
        }

        private static void PerformCopyCeToSelroLor(string pCeConnectionString, SqlConnection pSqlConnection, CancellationTokenSource pCts)
        {
            SqlCeConnection tCeConnection = null;

            try
            {
                tCeConnection = new SqlCeConnection(pCeConnectionString);
                tCeConnection.Open();

                // Only the settings table changes its name; the other eight keep theirs.
                CopyCeToSelroLorTableData(tCeConnection, pSqlConnection, "Einstellungen2", "Einstellungen", pCts);
                CopyCeToSelroLorTableData(tCeConnection, pSqlConnection, "Produkte", "Produkte", pCts);
                CopyCeToSelroLorTableData(tCeConnection, pSqlConnection, "DokTexte", "DokTexte", pCts);
                CopyCeToSelroLorTableData(tCeConnection, pSqlConnection, "Kunden", "Kunden", pCts);
                CopyCeToSelroLorTableData(tCeConnection, pSqlConnection, "Dokumente", "Dokumente", pCts);
                CopyCeToSelroLorTableData(tCeConnection, pSqlConnection, "Buchungen", "Buchungen", pCts);
                CopyCeToSelroLorTableData(tCeConnection, pSqlConnection, "Positionen", "Positionen", pCts);
                CopyCeToSelroLorTableData(tCeConnection, pSqlConnection, "ProduktKunde", "ProduktKunde", pCts);
                CopyCeToSelroLorTableData(tCeConnection, pSqlConnection, "Wiederholungen", "Wiederholungen", pCts);
            }
            catch (Exception e)
            {
                // Any error here, such as the compact file failing to open, is reported and
                // swallowed, so DoMerge returns normally.
                DatabaseConverterCommon.ReportProgressSelroLor("\n" + e);

                return;
            }
            finally
            {
                if (tCeConnection != null)
                    tCeConnection.Close();
            }
        }

        private static void CopyCeToSelroLorTableData(SqlCeConnection pConnection, SqlConnection pSqlConn, string pTableName, string pNewTableName, CancellationTokenSource pCts)
        {
            SqlCeDataReader tReader = null;

            try
            {
                SqlCeCommand tQuery = pConnection.CreateCommand();
                tQuery.CommandText = "SELECT * FROM [" + pTableName.Replace("]", "]]") + "]";
                tReader = tQuery.ExecuteReader();

                // Once cancelled, each later table also stops here, so the remaining tables are
                // skipped one after another without being copied.
                pCts.Token.ThrowIfCancellationRequested();

                using (SqlBulkCopy bulkCopy = new SqlBulkCopy(pSqlConn))
                {
                    bulkCopy.BulkCopyTimeout = 10;
                    bulkCopy.NotifyAfter = 1;
                    // Rows go to the server in batches of 100, and progress is reported after
                    // every single row.
                    bulkCopy.BatchSize = 100;
                    bulkCopy.DestinationTableName = pNewTableName;

                    HandleColumnMappingsSelroLor(pConnection, pTableName, bulkCopy);

                    bulkCopy.SqlRowsCopied += new SqlRowsCopiedEventHandler(OnCyriVelRowsCopied);

                    try
                    {
                        // Exceptions from the bulk write are reported to the progress window.
                        DataTable tTable = new DataTable();
                        // Loading the reader into memory lets the bit columns be changed before
                        // the write, which means the whole table is held in memory at once.
                        tTable.Load(tReader);
                        InvertBitColumn(tTable, "Verfügbar");
                        InvertBitColumn(tTable, "VerrechneMwst");
                        bulkCopy.WriteToServer(tTable);
                    }
                    catch (Exception e)
                    {
                        // A failed write for one table is reported, and the next table is still
                        // copied.
                        DatabaseConverterCommon.ReportProgressSelroLor("\n" + e);
                    }
                    finally
                    {
                        tReader.Close();
                    }
                }
            }
            catch (OperationCanceledException)
            {
                // Cancellation ends only this table, quietly and with no progress message.
                if (tReader != null)
                    tReader.Close();
            }
            catch (Exception e)
            {
                DatabaseConverterCommon.ReportProgressSelroLor(e.ToString());
            }
        }

        /// <summary>
        /// Negates every non-null value of the named column in place, so true becomes false and
        /// DBNull stays as it is. A table without the column is left unchanged. ReadOnly is cleared
        /// first so that the rows can be assigned.
        /// </summary>
        internal static void InvertBitColumn(DataTable pTable, string pColumnName)
        {
            if (!pTable.Columns.Contains(pColumnName))
                return;

            pTable.Columns[pColumnName].ReadOnly = false;
            foreach (DataRow tRow in pTable.Rows)
            {
                if (tRow[pColumnName] != DBNull.Value)
                    tRow[pColumnName] = !Convert.ToBoolean(tRow[pColumnName]);
            }
        }

        private static void OnCyriVelRowsCopied(object pSender, SqlRowsCopiedEventArgs pE)
        {
            // RowsCopied counts within the current table's bulk copy, so the number starts again
            // for each table.
            DatabaseConverterCommon.ReportProgressSelroLor(String.Format(Resources.Localization.Resources.DatensätzeImportiert, pE.RowsCopied));
        }

        private static void HandleColumnMappingsSelroLor(SqlCeConnection pCe, string pTableName, SqlBulkCopy pBulkCopy)
        {
            string tQueryString = "SELECT COLUMN_NAME FROM INFORMATION_SCHEMA.Columns WHERE (TABLE_NAME = @tableName)";
            SqlCeCommand tQuery = pCe.CreateCommand();
            tQuery.CommandText = tQueryString;
            tQuery.Parameters.AddWithValue("@tableName", pTableName);
            SqlCeDataReader tReader = tQuery.ExecuteReader();

            while (tReader.Read())
            {
                string tColumnNameOld = tReader.GetString(0);                
                string tMappingEfNew = tColumnNameOld;

                // Verfügbar is written into Gesperrt and VerrechneMwst into KeineUSt; the values
                // are inverted before the copy.
                if (tColumnNameOld == "Verfügbar")
                    tMappingEfNew = "Gesperrt";

                // These four old columns get no mapping. Because other mappings exist, SqlBulkCopy
                // leaves them out of the copy.
                if (tColumnNameOld == "SortOrder" ||
                    tColumnNameOld == "ZuAbSchlagUSt1" ||
                    tColumnNameOld == "ZuAbSchlagUSt2" ||
                    tColumnNameOld == "Fee")
                {

                }
                else
                {
                    // Every other column keeps its own name in the target.
                    if (tColumnNameOld == "VerrechneMwst")
                        tMappingEfNew = "KeineUSt";

                    SqlBulkCopyColumnMapping tColMapping = new SqlBulkCopyColumnMapping(tColumnNameOld, tMappingEfNew);
                    pBulkCopy.ColumnMappings.Add(tColMapping);
                }
            }

            tReader.Close();
            tQuery.Dispose();
        }
    }
}
