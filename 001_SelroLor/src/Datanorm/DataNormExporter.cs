/*
 * Turns a header and a list of master records into DATANORM text and writes it to a file.
 * ExportDataNorm builds the whole text with ExportDataNormHauptsatzAsString and writes it with the
 * parser's encoding, so the parser can read the file back. The string method emits one V line
 * first, then one semicolon line per record in input order.
 */
using System.IO;
using System.Text;
using SelroLor.Datanorm.Enum;
using SelroLor.Datanorm.Satz;

namespace SelroLor.Datanorm
{
    public class DataNormExporter
    {
        public static void ExportDataNorm(string pFilePath, DataNormHeader pHeader, System.Collections.Generic.IEnumerable<DataNormHauptSatz1> pHauptSätze)
        {
            var lText = ExportDataNormHauptsatzAsString(pHeader, pHauptSätze);
            File.WriteAllText(pFilePath, lText, DataNormParser.encoding);
        }

        public static string ExportDataNormHauptsatzAsString(DataNormHeader pHeader, System.Collections.Generic.IEnumerable<DataNormHauptSatz1> pHauptSätze)
        {
            // Fixed-width header: V, the date as ddMMyy, three info texts padded to 40, 40 and 35
            // characters (null counts as empty), the literal 04, then Währung.
            var lHeader = $"V {pHeader.Datum.ToString("ddMMyy")}{(pHeader.InformationsText1 ?? string.Empty).PadRight(40)}{(pHeader.InformationsText2 ?? string.Empty).PadRight(40)}{(pHeader.InformationsText3 ?? string.Empty).PadRight(35)}04{pHeader.Währung}";
            var lStringBuilder = new StringBuilder();
            lStringBuilder.AppendLine(lHeader);

            foreach (DataNormHauptSatz1 lHauptSatz in pHauptSätze)
            {
                // The price goes out in hundredths and the int cast drops the rest, so 12.345
                // becomes 1234, matching the parser's division by 100. The field after the article
                // number is always written as 0, and the line ends with two empty fields.
                var lAppendedLine = $"A;{EnumKonverter.ParseVerarbeitung(lHauptSatz.Verarbeitung)};{lHauptSatz.ArtikelNummer};0;{lHauptSatz.Kurztextzeile1};{lHauptSatz.Kurztextzeile2};{EnumKonverter.ParsePreisKennzeichen(lHauptSatz.Preiskennzeichen)};{EnumKonverter.ParseEinheit(lHauptSatz.Preiseinheit)};{lHauptSatz.Mengeneinheit};{(int)(lHauptSatz.Preis * 100)};{lHauptSatz.Rabattgruppe};{lHauptSatz.Hauptwarengruppe};;";
                lStringBuilder.AppendLine(lAppendedLine);
            }

            // TrimEnd drops the line break that the last AppendLine leaves behind.
            return lStringBuilder.ToString().TrimEnd();
        }
    }
}
