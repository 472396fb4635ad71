/*
 * Converts the processing-flag, price-unit and price-marker enums back into the single characters
 * that DataNorm records use, which is the reverse of EnumParser. Each method throws
 * DataNormParseException for any enum value that has no case.
 */
namespace SelroLor.Datanorm.Enum
{
    public static class EnumKonverter
    {
        public static char ParseVerarbeitung(DataNormVerarbeitung pVerarbeitungskennzeichen)
        {
            switch (pVerarbeitungskennzeichen)
            {
                case DataNormVerarbeitung.Neuanlage:
                    return 'N';
                case DataNormVerarbeitung.Änderung:
                    return 'A';
                case DataNormVerarbeitung.Löschung:
                    return 'L';
                default:
                    throw new DataNormParseException("Verarbeitungskennzeichen nicht korrekt erkannt");
            }
        }


        public static char ParseEinheit(DataNormMengenEinheit pReisEinheit)
        {
            switch (pReisEinheit)
            {
                // The digit is the power of ten of the unit: Per1 gives '0' and Per100 gives '2',
                // because 100 is 10 squared.
                case DataNormMengenEinheit.Per1:
                    return '0';
                case DataNormMengenEinheit.Per10:
                    return '1';
                case DataNormMengenEinheit.Per100:
                    return '2';
                case DataNormMengenEinheit.Per1000:
                    return '3';
                default:
                    throw new DataNormParseException("PreisEinheit nicht korrekt erkannt");
            }
        }

        public static char ParsePreisKennzeichen(PreisKennzeichen pReisKennzeichnung)
        {
            switch (pReisKennzeichnung)
            {
                // Brutto is '1' and Netto is '2', which matches what
                // EnumParser.ParsePreisKennzeichen reads back.
                case PreisKennzeichen.Brutto:
                    return '1';
                case PreisKennzeichen.Netto:
                    return '2';
                default:
                    throw new DataNormParseException("PreisKennzeichen nicht korrekt erkannt");
            }
        }
    }
}
