/*
 * Holds a second master record: an article number plus Matchcode, AlternativArtikelnummer, EAN,
 * Warengruppe and further reference fields. Every field is a raw string except the int Kostenart
 * and the Verarbeitung enum. Satzart reports Hauptsatz2, and a DataNormHauptSatz1 can carry one in
 * its DetailSatz2.
 */
using System.Diagnostics;
using SelroLor.Datanorm.Enum;

namespace SelroLor.Datanorm.Satz
{
    [DebuggerDisplay("{ArtikelNummer} {Warengruppe} {AlternativArtikelnummer}")]
    public class DataNormHauptSatz2 : DataNormSatz
    {
        public DataNormVerarbeitung Verarbeitung { get; set; }
        public string ArtikelNummer { get; set; }
        public string Matchcode { get; set; }
        public string AlternativArtikelnummer { get; set; }
        public string Katalogseit { get; set; }
        public string EAN { get; set; }
        public string Warengruppe { get; set; }
        public string AnbindungsNummer { get; set; }
        public int Kostenart { get; set; }
        public string VerpackungsMenge { get; set; }
        public string Reverenznummer { get; set; }
        public string ReverenznummerErstellerKürzel { get; set; }

        public override DataNormSatzArt Satzart { get { return DataNormSatzArt.Hauptsatz2; } }
    }
}
