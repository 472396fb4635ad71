using SelroLor.Datanorm.Enum;
using SelroLor.Datanorm.Satz;
using System;

namespace SelroLor.Datanorm.Parser
{
    // https://www.arge-datenaustausch.de/index.php/publikationen/datanorm -> PDF Datanorm Version_4

    //1. Satzart „A“ 1.1. Verarbeitungskennzeichen
    //2. Artikelnummer (mögliches dekodieren durch den Schlüssel 41.2.)
    //3. Gültig seit Datum (TTMMJJ)
    //4. Bruttopreiskennzeichen (Bruttopreis hinterlegt -> 1.2.6.)
    //5. Kurztextzeile 1
    //6. Kurztextzeile 2
    //7. Preieskennzeichen
    //8. Preiseinheit (Leistungsverzeichnis zu Mengeneinheiten siehe 7.1.)
    //9. Mengeneinheit
    //10.Listenpreis
    //11.Rabattgruppe (Leistungsverzeichnis zu Rabattgruppen -> 8.1.)
    //12.Hauptwarengruppe
    //13.Artikelhinweiszeichen (S, K, M, W -> Mögliche Kommentarzeilen im Artikelstammsatz Siehe Pkt. 10.)
    //14.Ausweisung der Preisänderung (Flag für eine Preisänderung)
    internal class DataNormHauptSatzParser : IDataNormParser
    {
        /// <summary>
        /// P and A records share the A field layout, so one parser handles both.
        /// </summary>
        public bool CanParseLine(char pStartingLetter)
        {
            // P ist der Preisgruppen- katalog -> https://www.datec.at/services/datanorm/datanorm-40-satzartenbeschreibung/datanorm-40-preisgruppenkatalog-stammdatensatz-a/
            // A ist die normale Datei -> https://www.datec.at/services/datanorm/datanorm-40-satzartenbeschreibung/datanorm-40-empfehlung-stammdatensatz-a/
            return pStartingLetter == 'A' || pStartingLetter == 'P';
        }

        /// <summary>
        /// Fields are positional after splitting on ';'. Index 3, the date, is skipped. Any
        /// exception, for example an empty field 1, makes the line return null.
        /// </summary>
        public DataNormSatz ParseLine(string pLine)
        {
            try
            {
                var lHauptSatz = new DataNormHauptSatz1();

                var lPositionen = pLine.Split(';');

                if (lPositionen.Length > 1)
                {
                    // pruefen ob es ein valider Wert für einen Verabeitungskennzeichen ist -> verhindert fehler bei sonderzeichen im ersten feld
                    var lVerarbeitungsKennzeichen = lPositionen[1];
                    // Index 0 on an empty field throws and the line is caught as unreadable.
                    if (!EnumParser.CheckVerarbeitung(lVerarbeitungsKennzeichen[0]))
                    {
                        return null;
                    }

                    lHauptSatz.Verarbeitung = EnumParser.ParseVerarbeitung((lVerarbeitungsKennzeichen[0]));
                }

                if (lPositionen.Length > 2)
                {
                    lHauptSatz.ArtikelNummer = lPositionen[2];
                }

                if (lPositionen.Length > 4)
                {
                    lHauptSatz.Kurztextzeile1 = lPositionen[4];
                }

                if (lPositionen.Length > 5)
                {
                    lHauptSatz.Kurztextzeile2 = lPositionen[5];
                }

                if (lPositionen.Length > 6)
                {
                    lHauptSatz.Preiskennzeichen = EnumParser.ParsePreisKennzeichen(lPositionen[6]);
                }

                if (lPositionen.Length > 7)
                {
                    lHauptSatz.Preiseinheit = EnumParser.ParseEinheit(lPositionen[7]);
                }

                if (lPositionen.Length > 8)
                {
                    lHauptSatz.Mengeneinheit = lPositionen[8];
                }

                // The price is stored in cents and uses the current culture's TryParse; "1234"
                // gives 12.34. If parsing fails, the price stays 0.
                if (lPositionen.Length > 9 && decimal.TryParse(lPositionen[9], out decimal lPreis))
                {
                    lHauptSatz.Preis = lPreis / 100;
                }

                if (lPositionen.Length > 10)
                {
                    lHauptSatz.Rabattgruppe = lPositionen[10];
                }

                if (lPositionen.Length > 11)
                {
                    lHauptSatz.Hauptwarengruppe = lPositionen[11];
                }

                return lHauptSatz;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
