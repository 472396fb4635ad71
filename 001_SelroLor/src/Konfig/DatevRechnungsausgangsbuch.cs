/*
 * Writes invoice documents to a semicolon-separated text file for DATEV. WriteToFile overwrites
 * the target file, writes one fixed header line, then writes one line per document. For each
 * document it looks up the customer in AppData.KundeList by the document's KundeID, which supplies
 * the customer number. Each data line holds values for the first seventeen header columns, from
 * Währung up to Kunden-Nr. The currency column is always the literal EUR.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using SelroLor.AppDataSettings;
using SelroLor.DAL;
using SelroLor.Resources.Localization;

namespace SelroLor.Konfig
{
    internal static class DatevRechnungsausgangsbuch
    {
        /// <summary>
        /// There are 27 quoted column names joined by semicolons, with no trailing separator. The
        /// data lines fill these columns in the same order as the placeholders in the format string
        /// below.
        /// </summary>
        private const string HeaderLineK = "\"Währung\";" +
                                            "\"VorzBetrag\";" +
                                            "\"RechNr\";" +
                                            "\"Belegdatum\";" +
                                            "\"InterneRechNr\";" +
                                            "\"KundeName\";" +
                                            "\"KundeOrt\";" +
                                            "\"KundeKonto\";" +
                                            "\"BU\";" +
                                            "\"Konto\";" +
                                            "\"Kontobezeichnung\";" +
                                            "\"Ware/Leistung\";" +
                                            "\"Fällig_am\";" +
                                            "\"gezahlt_am\";" +
                                            "\"UStSatz\";" +
                                            "\"USt-IdNr.Kunde\";" +
                                            "\"Kunden-Nr.\";" +
                                            "\"KOST1\";" +
                                            "\"KOST2\";" +
                                            "\"KOSTmenge\";" +
                                            "\"Kurs\";" +
                                            "\"Skonto\";" +
                                            "\"Nachricht\";" +
                                            "\"Skto_Fällig_am\";" +
                                            "\"BankKonto\";" +
                                            "\"BankBlz\";" +
                                            "\"Bankname\"";


        #region Write To File

        /// <summary>
        /// Writes the datev csv file
        /// </summary>
        internal static void WriteToFile(string pFilename, List<Dokument> pDokumente)
        {
            // The machine's ANSI code page, so umlauts in names end up in that code page, not UTF-8.
            var vAnsi = CodePagesEncodingProvider.Instance.GetEncoding(System.Globalization.CultureInfo.CurrentCulture.TextInfo.ANSICodePage);
            // With append set to false, an existing file is replaced rather than extended, so each
            // export starts with a fresh header.
            using (StreamWriter vWriter = new StreamWriter(pFilename, false, vAnsi))
            {
                // The header is written unquoted by string.Format because it is already a complete
                // line, quotes included.
                vWriter.WriteLine(HeaderLineK);

                foreach (var vDokument in pDokumente)
                {
                    // If no customer matches, vKunde is null and vKunde?.Nummer writes an empty
                    // Kunden-Nr. column instead of failing.
                    var vKunde = AppData.KundeList.Get(vDokument?.KundeID);

                    // f2 and d follow the current culture, so a German system writes 119,50 and
                    // dd.MM.yyyy. Null arguments write empty columns for KundeKonto through
                    // Kontobezeichnung and UStSatz.
                    string vOutputLine = string.Format("{0};{1:f2};{2};{3:d};{4};{5};{6};{7};{8};{9};{10};{11};{12:d};{13:d};{14};{15};{16}",
                        "EUR",
                        vDokument.GesamtPreisBrutto,
                        vDokument.Nummer,
                        vDokument.Datum,
                        vDokument.Name,
                        vDokument.KundenBezeichnung,
                        vDokument.AdresseGesamt,
                        null,
                        null,
                        null,
                        null,
                        vDokument.Betreff,
                        vDokument.Nextmahnung,
                        vDokument.Zahldatum,
                        null,
                        vDokument.Uid,
                        vKunde?.Nummer);

                    // WriteLine ends each record with the platform line terminator, which is CRLF
                    // on Windows.
                    vWriter.WriteLine(vOutputLine);
                }
            }
        }

        #endregion
    }
}
