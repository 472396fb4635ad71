/*
 * Holds an A or P master record as DataNormHauptSatzParser fills it and DataNormExporter writes
 * it. Preis is the file's value divided by 100, so 1234 in the file is 12.34 here. DetailSatz2
 * gives a place to attach a DataNormHauptSatz2 record, and Satzart reports Hauptsatz.
 */
using System.Diagnostics;
using SelroLor.Datanorm.Enum;

namespace SelroLor.Datanorm.Satz
{
    [DebuggerDisplay("{ArtikelNummer} {Hauptwarengruppe} {Preis}")]
    public class DataNormHauptSatz1 : DataNormSatz
    {
        public DataNormVerarbeitung Verarbeitung { get; set; }
        public string ArtikelNummer { get; set; }
        public string Kurztextzeile1 { get; set; }
        public string Kurztextzeile2 { get; set; }
        public PreisKennzeichen Preiskennzeichen { get; set; }
        public DataNormMengenEinheit Preiseinheit { get; set; }
        public string Mengeneinheit { get; set; }
        public decimal Preis { get; set; }
        public string Rabattgruppe { get; set; }
        public string Hauptwarengruppe { get; set; }

        public override DataNormSatzArt Satzart { get { return DataNormSatzArt.Hauptsatz; } }

        public DataNormHauptSatz2 DetailSatz2 { get; set; }
    }
}
