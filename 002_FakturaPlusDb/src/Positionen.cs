using System;

namespace FakturaPlusDb
{
    /// <summary>
    /// Line item. DokumentID is a non-nullable Guid, so every line must belong to a document; a
    /// Guid.Empty left unset fails the foreign key on save.
    /// </summary>
    public class Positionen
    {
        public System.Guid ID { get; set; }
        public string Name { get; set; }
        public Nullable<decimal> Menge { get; set; }
        public Nullable<decimal> Netto { get; set; }
        public Nullable<decimal> Ustprozent { get; set; }
        public Nullable<decimal> Ustbetrag { get; set; }
        public Nullable<decimal> Brutto { get; set; }
        public string Beschreibung { get; set; }
        public Nullable<decimal> Rabatt { get; set; }
        public Nullable<decimal> Rabattprozent { get; set; }
        /// <summary>
        /// Index is a required int and PositionIndex a separate string; ordering by one does not
        /// imply ordering by the other, for example "10" sorts before "2" as text.
        /// </summary>
        public int Index { get; set; }
        public string Kategorie { get; set; }
        public string Subkategorie { get; set; }
        public System.Guid DokumentID { get; set; }
        /// <summary>
        /// ProduktID is nullable, so free-text lines without a product are allowed; Produkte is
        /// then null.
        /// </summary>
        public Nullable<System.Guid> ProduktID { get; set; }
        public string Einheit { get; set; }
        public string PositionIndex { get; set; }
        public Nullable<bool> IstExtraPosition { get; set; }
        /// <summary>
        /// Per-line flag saying whether the entered price is gross; totals must read it per line
        /// rather than assume the settings default.
        /// </summary>
        public Nullable<bool> IstPreisBrutto { get; set; }
        public string Feld1 { get; set; }
        public string Feld2 { get; set; }
        public string Feld3 { get; set; }
        public string Feld4 { get; set; }
        public string Feld5 { get; set; }
        public Nullable<decimal> Zahl1 { get; set; }
        public Nullable<decimal> Zahl2 { get; set; }
        public Nullable<decimal> Zahl3 { get; set; }
        public Nullable<decimal> Zahl4 { get; set; }
        public Nullable<decimal> Zahl5 { get; set; }
        public Nullable<decimal> Fee { get; set; }
        public string Aufmass { get; set; }
        public string Anhang { get; set; }
        public string RtfText { get; set; }
        public Nullable<System.DateTime> LastDateChanged { get; set; }
        public Nullable<bool> IstAlternativ { get; set; }
    
        public virtual Dokumente Dokumente { get; set; }
        public virtual Produkte Produkte { get; set; }
    }
}
