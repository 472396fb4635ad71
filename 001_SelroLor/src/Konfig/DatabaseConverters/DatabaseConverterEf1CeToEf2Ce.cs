using SelroLor.Windows;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlServerCe;
using System.Threading;

namespace SelroLor.Konfig.DatabaseConverters
{
    /// <summary>
    /// Copies an old-format compact database (the older generation, with Einstellungen2) into a
    /// current-format compact database, replacing all its rows. Columns are renamed and dropped as
    /// DatabaseMergerEF1CEToEF2SQL does for the server.
    /// </summary>
    public static class DatabaseConverterEf1CeToEf2Ce
    {
        public static void DoConvert(string pOldCeConnectionString, string pCeConnectionString, CancellationTokenSource pCts, ConverterLoadingWindow pLoadingWindow)
        {
            DatabaseConverterCommon.ConverterLoadingWindow = pLoadingWindow;
            DatabaseConverterCommon.LoadingValue = 0;

            using (var vTarget = new SqlCeConnection(pCeConnectionString))
            {
                vTarget.Open();
                DatabaseConverterCommon.DeleteAllTableContentCE(vTarget);
            }

            using (var vSource = new SqlCeConnection(pOldCeConnectionString))
            {
                vSource.Open();
                foreach (var vTable in DatabaseConverterEF2SQLToEF2Ce.Tables)
                {
                    pCts.Token.ThrowIfCancellationRequested();
                    var vSourceTable = vTable == "Einstellungen" ? "Einstellungen2" : vTable;
                    var vData = new DataTable();
                    var vCommand = vSource.CreateCommand();
                    vCommand.CommandText = "SELECT * FROM [" + vSourceTable + "]";
                    using (var vReader = vCommand.ExecuteReader())
                    {
                        vData.Load(vReader);
                    }
                    DatabaseMergers.DatabaseMergerEF1CEToEF2SQL.InvertBitColumn(vData, "Verfügbar");
                    DatabaseMergers.DatabaseMergerEF1CEToEF2SQL.InvertBitColumn(vData, "VerrechneMwst");

                    DatabaseConverterEF2SQLToEF2Ce.WriteToCe(pCeConnectionString, vData, vTable, MapColumn);
                }
            }

            DatabaseConverterCommon.ReportProgressSelroLor(Resources.Localization.Resources.ImportErfolgreich);
        }

        /// <summary>
        /// The names of the tables in the compact database.
        /// </summary>
        public static IEnumerable<string> TablesInDb(SqlCeConnection pConnection)
        {
            var vTables = new List<string>();
            var vCommand = pConnection.CreateCommand();
            vCommand.CommandText = "SELECT TABLE_NAME FROM INFORMATION_SCHEMA.TABLES";
            using (var vReader = vCommand.ExecuteReader())
            {
                while (vReader.Read())
                {
                    vTables.Add(vReader.GetString(0));
                }
            }

            return vTables;
        }

        /// <summary>
        /// Verfügbar goes to Gesperrt and VerrechneMwst to KeineUSt, their values inverted in
        /// DoConvert; SortOrder, ZuAbSchlagUSt1/2
        /// and Fee have no place in the current schema.
        /// </summary>
        private static string MapColumn(string pColumn)
        {
            switch (pColumn)
            {
                case "Verfügbar": return "Gesperrt";
                case "VerrechneMwst": return "KeineUSt";
                case "SortOrder":
                case "ZuAbSchlagUSt1":
                case "ZuAbSchlagUSt2":
                case "Fee":
                    return null;
                default: return pColumn;
            }
        }
    }
}
