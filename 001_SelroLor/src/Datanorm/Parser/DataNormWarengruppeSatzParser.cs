/*
 * Parses DataNorm lines that start with 'S' into a DataNormWarengruppeSatz and always marks them
 * as new entries. It reads fields 2, 4 and 5 directly, so the line must split into at least six
 * fields.
 */
using SelroLor.Datanorm.Enum;
using SelroLor.Datanorm.Satz;

namespace SelroLor.Datanorm.Parser
{
    public class DataNormWarengruppeSatzParser : IDataNormParser
    {
        public bool CanParseLine(char pStartingLetter)
        {
            return pStartingLetter == 'S';
        }

        public DataNormSatz ParseLine(string pLine)
        {
            DataNormWarengruppeSatz satz = new DataNormWarengruppeSatz();
            string[] splittedLine = pLine.Split(';');
            satz.Verarbeitung = DataNormVerarbeitung.Neuanlage;
            satz.Hauptwarengruppe = splittedLine[2];
            satz.Warengruppe = splittedLine[4];
            satz.Bezeichnung = splittedLine[5];
            return satz;
        }
    }
}
