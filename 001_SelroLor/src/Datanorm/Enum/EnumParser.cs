/*
 * Turns characters and short strings from DataNorm records into the processing, price-unit and
 * price-marker enums. The processing flag is strict: ParseVerarbeitung throws for anything other
 * than 'N', 'A' or 'L'. The two string parsers never throw and fall back to defaults instead.
 */
namespace SelroLor.Datanorm.Enum
{
    public static class EnumParser
    {
        public static DataNormVerarbeitung ParseVerarbeitung(char pVerarbeitungskennzeichen)
        {
            switch (pVerarbeitungskennzeichen)
            {
                case 'N':
                    return DataNormVerarbeitung.Neuanlage;
                case 'A':
                    return  DataNormVerarbeitung.Änderung;
                case 'L':
                    return  DataNormVerarbeitung.Löschung;
                default:
                    throw new DataNormParseException("Verarbeitungskennzeichen nicht korrekt erkannt");
            }
        }

        /// <summary>
        /// Accepts exactly the three letters that ParseVerarbeitung handles, so a true result means
        /// that parse will not throw. The record parsers call this first so they can skip a bad
        /// line by returning null.
        /// </summary>
        public static bool CheckVerarbeitung(char pVerarbeitungskennzeichen)
        {
            switch (pVerarbeitungskennzeichen)
            {
                case 'N':
                    return true;
                case 'A':
                    return true;
                case 'L':
                    return true;
                default:
                    return false;
            }
        }

        public static DataNormMengenEinheit ParseEinheit(string pReisEinheit)
        {
            switch (pReisEinheit)
            {
                case "0":
                    return DataNormMengenEinheit.Per1;
                case "1":
                    return DataNormMengenEinheit.Per10;
                case "2":
                    return DataNormMengenEinheit.Per100;
                case "3":
                    return DataNormMengenEinheit.Per1000;
                // Any other text, including an empty field, is treated as a price for one unit.
                default:
                    return DataNormMengenEinheit.Per1;
            }
        }
        public static PreisKennzeichen ParsePreisKennzeichen(string pReisKennzeichnung)
        {
            switch (pReisKennzeichnung)
            {
                case "1":
                    return PreisKennzeichen.Brutto;
                case "2":
                    return PreisKennzeichen.Netto;
                default:
                    // An unknown or empty marker is decided by the application setting, so the
                    // same file can give Brutto or Netto prices depending on configuration.
                    if (AppDataSettings.AppSettings.PreiseSindBrutto)
                    {
                        return PreisKennzeichen.Brutto;
                    }
                    else
                    {
                        return PreisKennzeichen.Netto;
                    }

            }
        }
    }
}
