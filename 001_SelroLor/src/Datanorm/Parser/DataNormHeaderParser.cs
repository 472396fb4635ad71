/*
 * Reads the fixed-width DataNorm header line that starts with 'V'. It works by character position,
 * not by separators, and fills the date, three information texts, version and currency into a
 * DataNormHeader.
 */
using System;
using System.Globalization;
using SelroLor.Datanorm.Satz;

namespace SelroLor.Datanorm.Parser
{
    public class DataNormHeaderParser : IDataNormParser
    {
        public DataNormSatz ParseLine(string pLine)
        {
            if (string.IsNullOrEmpty(pLine))
            {
                throw new ArgumentException("Empty Header Line");
            }
            DataNormHeader satz = new DataNormHeader();
            // Fields are read in order. Any failure, such as a line shorter than 128 characters or
            // a bad date, is logged, and the record comes back with only the fields read before
            // the failure.
            try
            {
                string date = pLine.Substring(2,6);
                satz.Datum = DateTime.ParseExact(date, "ddMMyy", CultureInfo.InvariantCulture);
                satz.InformationsText1 = pLine.Substring(8,40);
                satz.InformationsText2 = pLine.Substring(48,40);
                satz.InformationsText3 = pLine.Substring(88,35);
                satz.Version = int.Parse(pLine.Substring(123,2));
                satz.Währung = pLine.Substring(125,3);
            }
            catch (Exception ex)
            {
                Konfig.Common.LogException(ex);
            }
            return satz;
        }

        public bool CanParseLine(char pStartingLetter)
        {
            return pStartingLetter == 'V';
        }
    }
}
