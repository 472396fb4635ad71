/*
 * Shared helpers for the database converters. A conversion sets the static progress window and
 * loading counter before it starts, and progress calls do nothing while no window is set. Two
 * routines empty the application tables on a server or a compact connection, both using one list
 * of DELETE statements. A check tells the current compact format from the older one.
 */
using SelroLor.Windows;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data.SqlServerCe;
using System.Linq;

namespace SelroLor.Konfig.DatabaseConverters
{
    public static class DatabaseConverterCommon
    {
        /// <summary>
        /// Set by a conversion before its first progress call; ReportProgressSelroLor reads it.
        /// </summary>
        public static ConverterLoadingWindow ConverterLoadingWindow;
        /// <summary>
        /// Running progress value. The CE-to-SQL converter resets it to 0 and adds 10 for each
        /// finished table.
        /// </summary>
        public static int LoadingValue;

        /// <summary>
        /// Updates the LoadingView with the current progress of CyriVel
        /// </summary>
        /// <param name="pFormat">Current status of the program</param>
        /// <param name="pPercentage">Sets progresbar to value</param>
        public static void ReportProgressSelroLor(string pFormat, decimal? pPercentage = null)
        {
            ConverterLoadingWindow?.UpdateParameters(pFormat, pPercentage);
        }  

        public static void DeleteAllTableContentSQL(SqlConnection pSqlConnection)
        {
            // Statements run one by one on the caller's open connection with no transaction. A
            // failure stops partway and leaves the earlier tables already emptied.
            List<string> deleteScript = CreateDeleteScript();

            foreach (var tExec in deleteScript)
            {
                SqlCommand tCommand = new SqlCommand(tExec, pSqlConnection);
                tCommand.ExecuteNonQuery();
            }
        }

        public static void DeleteAllTableContentCE(SqlCeConnection pSqlConnection)
        {
            List<string> deleteScript = CreateDeleteScript();

            foreach (var tExec in deleteScript)
            {
                SqlCeCommand tCommand = new SqlCeCommand(tExec, pSqlConnection);
                tCommand.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Builds nine DELETE statements in a fixed order, DokTexte first and Einstellungen last.
        /// Both delete routines run them in this order.
        /// </summary>
        private static List<string> CreateDeleteScript()
        {
            string tDeleteFromTable = "DELETE FROM ";

            string tDocTexte = tDeleteFromTable + "DokTexte";
            string tProduktKunde = tDeleteFromTable + "ProduktKunde";
            string tPositionen = tDeleteFromTable + "Positionen";
            string tProdukte = tDeleteFromTable + "Produkte";
            string tBuchungen = tDeleteFromTable + "Buchungen";
            string tWiederholungen = tDeleteFromTable + "Wiederholungen";
            string tDokumente = tDeleteFromTable + "Dokumente";
            string tKunden = tDeleteFromTable + "Kunden";
            string tEinstellungen = tDeleteFromTable + "Einstellungen";

            return new List<string>()
            {
                tDocTexte, tProduktKunde, tPositionen, tProdukte, tBuchungen, tWiederholungen, tDokumente, tKunden, tEinstellungen
            };
        }

        /// <summary>
        /// prüft, ob die DB keine Tabelle Einstellungen2 (altes Format) enthält
        /// </summary>
        /// <param name="pDbPath"></param>
        /// <returns></returns>
        public static bool DatabaseIsSelroLor(string pDbPath)
        {
            string tCeConnectionString = DbHelpers.GetCeConnectionStringFromPath(pDbPath);
            List<string> tTablesInDb = new List<string>();

            using (SqlCeConnection tConCe = new SqlCeConnection(tCeConnectionString))
            {
                tConCe.Open();
                tTablesInDb = DatabaseConverterEf1CeToEf2Ce.TablesInDb(tConCe).ToList();
            }

            // The older format is recognised only by an Einstellungen2 table. Any database without
            // it, even one lacking other tables, counts as the current format.
            if (tTablesInDb.Contains("Einstellungen2"))
                return false;
            else
                return true;
        }
    }
}
