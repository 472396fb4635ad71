/*
 * Parses semicolon-separated DataNorm lines that start with 'D' into a DataNormDimensionsSatz.
 * Field 1 holds the processing flag, and fields 2 to 7 fill the text properties in order. A line
 * with an unknown flag yields null, while missing trailing fields just stay unset.
 */
using SelroLor.Datanorm.Enum;
using SelroLor.Datanorm.Satz;

namespace SelroLor.Datanorm.Parser
{
    class DataNormDimensionsSatzParser :IDataNormParser
    {
        public bool CanParseLine(char pStartingLetter)
        {
            return pStartingLetter == 'D';
        }

        public DataNormSatz ParseLine(string pLine)
        {
            DataNormDimensionsSatz satz = new DataNormDimensionsSatz();
            string[] splittedLine = pLine.Split(';');
            // Each field is read only if the split produced that index, so a short line such as
            // "D;N;4711" sets only Verarbeitung and ArtikelNummer.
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
                satz.Dimensionstextnummer = splittedLine[3];
            if (splittedLine.Length > 4)
                satz.Zeilennummer = splittedLine[4];
            if (splittedLine.Length > 5)
                satz.Unterkennzeichen = splittedLine[5];
            if (splittedLine.Length > 6)
                satz.Textzeile = splittedLine[6];
            if (splittedLine.Length > 7)
                satz.Einfügetextbausteinnummer = splittedLine[7];
            return satz;
        }
    }
}
