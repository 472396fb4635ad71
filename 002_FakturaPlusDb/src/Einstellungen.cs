/*
 * Holds the program-wide settings as a single wide record of typed columns. These cover three Mwst
 * rates and StandardMwst, names for the numbered Feld and Zahl slots of customers, products and
 * documents, and header, footer and logo data. There are also texts, counters and template paths
 * for each document kind, copy and mail options, stock defaults, and font and culture preferences.
 * Every setting except ID is nullable or a reference type, so an unset value reads as null and
 * callers must supply their own fallback. Einstellungen2, by contrast, keeps one Name/Value pair
 * per record.
 */
using System;

namespace FakturaPlusDb
{
    public class Einstellungen
    {
        public System.Guid ID { get; set; }
        /// <summary>
        /// There are three separate rate columns rather than a list. StandardMwst further down is a
        /// nullable int, not a decimal rate.
        /// </summary>
        public Nullable<decimal> Mwst1 { get; set; }
        public Nullable<decimal> Mwst2 { get; set; }
        public Nullable<decimal> Mwst3 { get; set; }
        public string KundenFeld1 { get; set; }
        public string KundenFeld2 { get; set; }
        public string KundenFeld3 { get; set; }
        public string KundenFeld4 { get; set; }
        public string KundenFeld5 { get; set; }
        public string ProdukteFeld1 { get; set; }
        public string ProdukteFeld2 { get; set; }
        public string ProdukteFeld3 { get; set; }
        public string ProdukteFeld4 { get; set; }
        public string ProdukteFeld5 { get; set; }
        public string Kopfzeile { get; set; }
        public string Fusszeile { get; set; }
        /// <summary>
        /// The raw image bytes live in the settings record itself, so loading the record also loads
        /// the image.
        /// </summary>
        public byte[] Logo { get; set; }
        public string Absender { get; set; }
        public string Waehrung { get; set; }
        /// <summary>
        /// Nachkommastellen and MengeNachkommastellen are separate nullable counts, so the two
        /// decimal-place settings can differ.
        /// </summary>
        public Nullable<int> Nachkommastellen { get; set; }
        public Nullable<bool> VerrechneMwst { get; set; }
        public Nullable<bool> PreiseSindBrutto { get; set; }
        public string Angebottext { get; set; }
        public string Rechnungtext { get; set; }
        public string Auftragtext { get; set; }
        public string Lieferscheintext { get; set; }
        public string Gutschrifttext { get; set; }
        /// <summary>
        /// There are five counters, one per document kind, held as nullable ints. This class only
        /// stores them; any increment happens in the code that writes this record.
        /// </summary>
        public Nullable<int> Angebotnummer { get; set; }
        public Nullable<int> Rechnungnummer { get; set; }
        public Nullable<int> Auftragnummer { get; set; }
        public Nullable<int> Lieferscheinnummer { get; set; }
        public Nullable<int> Gutschriftnummer { get; set; }
        public Nullable<int> StandardMwst { get; set; }
        public string Kundentext { get; set; }
        public Nullable<int> Kundennummer { get; set; }
        public string Produkttext { get; set; }
        public Nullable<int> Produktnummer { get; set; }
        /// <summary>
        /// The template paths are plain strings. This class does not check that a file exists at
        /// any of them.
        /// </summary>
        public string AngebotVorlagePfad { get; set; }
        public string RechnungVorlagePfad { get; set; }
        public string AuftragVorlagePfad { get; set; }
        public string LieferscheinVorlagePfad { get; set; }
        public string GutschriftVorlagePfad { get; set; }
        public string KundenVorlagePfad { get; set; }
        public string ProduktVorlagePfad { get; set; }
        public string DokumenteFeld1 { get; set; }
        public string DokumenteFeld2 { get; set; }
        public string DokumenteFeld3 { get; set; }
        public string DokumenteFeld4 { get; set; }
        public string DokumenteFeld5 { get; set; }
        public string DokumentZahl1 { get; set; }
        public string DokumentZahl2 { get; set; }
        public string DokumentZahl3 { get; set; }
        public string DokumentZahl4 { get; set; }
        public string DokumentZahl5 { get; set; }
        /// <summary>
        /// Here the KundeZahl and ProduktZahl columns are strings, while Kunden and Dokumente hold
        /// their Zahl values as decimals. The same names therefore carry different types across
        /// these classes.
        /// </summary>
        public string KundeZahl1 { get; set; }
        public string KundeZahl2 { get; set; }
        public string KundeZahl3 { get; set; }
        public string KundeZahl4 { get; set; }
        public string KundeZahl5 { get; set; }
        public string ProduktZahl1 { get; set; }
        public string ProduktZahl2 { get; set; }
        public string ProduktZahl3 { get; set; }
        public string ProduktZahl4 { get; set; }
        public string ProduktZahl5 { get; set; }
        /// <summary>
        /// This is nullable, so a record that never set it reads null rather than false. A test
        /// with == true treats null and false alike.
        /// </summary>
        public Nullable<bool> StartedFirstTime { get; set; }
        public Nullable<bool> CopyBetreff { get; set; }
        public Nullable<bool> CopyTexte { get; set; }
        public Nullable<bool> NotShowCopyWindow { get; set; }
        public Nullable<bool> CopyZusammenfassen { get; set; }
        public string FontName { get; set; }
        public Nullable<int> FontSize { get; set; }
        public string AnredeMann { get; set; }
        public string AnredeFrau { get; set; }
        public string AnredeDefault { get; set; }
        public Nullable<bool> MailPersoenlicheAnrede { get; set; }
        /// <summary>
        /// These defaults match the Lager, Bestand, Minimalbestand and Maximalbestand properties
        /// that Produkt carries.
        /// </summary>
        public Nullable<bool> UsesLagerDefault { get; set; }
        public Nullable<decimal> BestandDefault { get; set; }
        public Nullable<decimal> MaximalbestandDefault { get; set; }
        public Nullable<decimal> MinimalbestandDefault { get; set; }
        public Nullable<bool> LagerAngebot { get; set; }
        public Nullable<bool> LagerRechnung { get; set; }
        public Nullable<bool> LagerAuftrag { get; set; }
        public Nullable<bool> LagerGutschrift { get; set; }
        public Nullable<bool> LagerLieferschein { get; set; }
        public Nullable<int> MengeNachkommastellen { get; set; }
        public Nullable<bool> ShowStatistikBruttoPreise { get; set; }
        /// <summary>
        /// Kultur is a free string, and nothing in this class checks its value.
        /// </summary>
        public string Kultur { get; set; }
        public string LandRichtigAdr { get; set; }
    }
}
