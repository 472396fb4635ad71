using System.Collections.Generic;
using System.Linq;
using SelroLor.Datanorm.Parser;
using SelroLor.Datanorm.Satz;

namespace SelroLor.Datanorm
{
    /// <summary>
    /// Dispatches each line by its first character to exactly one registered record parser.
    /// </summary>
    public class DataNormRowParser
    { 
        readonly List<IDataNormParser> _parser = new List<IDataNormParser>();

        public DataNormRowParser()
        {
            // Daten aus https://www.datec.at/services/datanorm/datanorm-40-satzartenbeschreibung/ 

            // P = Preisgruppenkatalog
            // https://www.datec.at/services/datanorm/datanorm-40-satzartenbeschreibung/datanorm-40-preisgruppenkatalog-stammdatensatz-a/
            // A = Stammdaten
            // https://www.datec.at/services/datanorm/datanorm-40-satzartenbeschreibung/datanorm-40-empfehlung-stammdatensatz-a/
            _parser.Add(new DataNormHauptSatzParser());

            // W = Warengruppen an Hauptsatz
            // https://www.datec.at/services/datanorm/datanorm-40-satzartenbeschreibung/datanorm-40-warengruppen-stammdatensatz-w-empfehlung-stammdatensatz-a/
            _parser.Add(new DataNormHauptSatzParser2());
            
            // V = Vorlaufsatz
            // https://www.datec.at/services/datanorm/datanorm-40-satzartenbeschreibung/datanorm-40-vorlaufsatz-v/
            _parser.Add(new DataNormHeaderParser());

            // Warengruppen
            // In WRG Datei
            _parser.Add(new DataNormWarengruppeSatzParser());

            // D Dimensionssatz / Mengensatz
            _parser.Add(new DataNormDimensionsSatzParser());
        }

        /// <summary>
        /// Stammdatensatz parsen.
        /// </summary>
        /// <param name="pLine">Die zu parsende Zeile.</param>
        /// <param name="pIgnoreUnknownData">Wenn true, dann werden keine Fehler geworfen bei unbekannten Daten sonden NULL returned (für performance kritische importfälle gedacht)</param>
        /// <returns></returns>
        public DataNormSatz ParseLine(string pLine, bool pIgnoreUnknownData = true)
        {
            // Blank lines, including trailing empty lines, are skipped.
            if (string.IsNullOrWhiteSpace(pLine))
            {
                return null;
            }

            // es müsste immer nur einen gleichen Anfangsbuchstaben geben, deshalb reicht es aus SingleOrDefault aufzurufen.
            var lDataNormParser = _parser.SingleOrDefault(pX => pX.CanParseLine(pLine[0]));

            if (lDataNormParser != null)
            {
                return lDataNormParser.ParseLine(pLine);
            }

            if (pIgnoreUnknownData)
            {
                return null;
            }

            throw new DataNormParseException("Satzart unbekannt - Kein Parser vorhanden" + pLine);
        }


    }
}
