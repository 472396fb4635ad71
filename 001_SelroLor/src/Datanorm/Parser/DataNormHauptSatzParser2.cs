/*
 * Parses semicolon-separated DataNorm lines that start with 'B' into a DataNormHauptSatz2 by
 * mapping field positions to properties. An invalid processing flag in field 1 makes the whole
 * line return null. Other fields are copied when they are present.
 */
using SelroLor.Datanorm.Enum;
using SelroLor.Datanorm.Satz;

namespace SelroLor.Datanorm.Parser
{
    class DataNormHauptSatzParser2 :IDataNormParser
    {
        public bool CanParseLine(char pStartingLetter)
        {
            return pStartingLetter == 'B';
        }

        public DataNormSatz ParseLine(string pLine)
        {
            DataNormHauptSatz2 satz = new DataNormHauptSatz2();
            string[] splittedLine = pLine.Split(';');
            if (splittedLine.Length > 1)
            {
                var classification = splittedLine[1];
                if (!EnumParser.CheckVerarbeitung(classification[0]))
                {
                    return null;
                }
                satz.Verarbeitung = EnumParser.ParseVerarbeitung(classification[0]);
            }
            if (splittedLine.Length > 2)
                satz.ArtikelNummer = splittedLine[2];
            if (splittedLine.Length > 3)
                satz.Matchcode = splittedLine[3];
            if (splittedLine.Length > 4)
                satz.AlternativArtikelnummer = splittedLine[4];
            if (splittedLine.Length > 5)
                satz.Katalogseit = splittedLine[5];
            // The index jumps from 5 to 9, so values in fields 6, 7 and 8 are ignored even when
            // the line has them.
            if (splittedLine.Length > 9)
                satz.EAN = splittedLine[9];
            if (splittedLine.Length > 10)
                satz.AnbindungsNummer = splittedLine[10];
            if (splittedLine.Length > 11)
                satz.Warengruppe = splittedLine[11];
            var cost = 0;
            // Kostenart is set only when field 12 parses as an integer; an empty or non-numeric
            // field leaves the property as the new record had it. The length check comes first, so
            // a short line never reaches the indexer.
            if (splittedLine.Length > 12 && int.TryParse(splittedLine[12],out cost))
            {
                satz.Kostenart = cost;
            }

            if (splittedLine.Length > 13)
                satz.VerpackungsMenge = splittedLine[13];

            if (splittedLine.Length > 14)
                satz.ReverenznummerErstellerKürzel = splittedLine[14];

            if (splittedLine.Length > 15)
                satz.Reverenznummer = splittedLine[15];

            return satz;
        }
    }
}
