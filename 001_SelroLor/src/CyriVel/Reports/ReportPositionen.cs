/*
 * Holds one report row as a flat set of settable properties with no logic of its own: callers fill
 * it and read it back. Most numbers and dates are nullable, so a row can leave a value unset
 * instead of zero.
 */
using System.Drawing;

namespace CyriVel.Reports
{
    /// <summary>
    /// The debugger summary for a row shows only Index, Name and Preis.
    /// </summary>
    [System.Serializable]
    [System.Diagnostics.DebuggerDisplay("{Index} {Name} {Preis} ")]
    public class ReportPositionen
    {
        public int? Index { get; set; }
        public string PositonIndex { get; set; }
        public string Name { get; set; }
        public string Beschreibung { get; set; }
        public string BeschreibungRft { get; set; }
        public decimal? Menge { get; set; }
        public string Einheit { get; set; }
		public string Kategorie { get; set; }
        /// <summary>
        /// Unlike the nullable Index, KategorieIndex is a plain int, so a row that never sets it
        /// reads 0.
        /// </summary>
        public int KategorieIndex { get; set; }
        public string SubKategorie { get; set; }

        /// <summary>
        /// Nothing here derives one amount from another, so GesamtBruttoBetrag is not checked
        /// against GesamtNettoBetrag and GesamtMwStBetrag. Whoever fills the row keeps them
        /// consistent.
        /// </summary>
        public decimal? Preis { get; set; }
        public decimal? Einzelpreis { get; set; }
        public decimal? NettoPreis { get; set; }
        public decimal? BruttoPreis { get; set; }
        public decimal? RabattProzent { get; set; }
        public decimal? RabattBetrag { get; set; }
        public decimal? MwStBetrag { get; set; }
        public decimal? MwStProzent { get; set; }
        public decimal? BruttoBetrag { get; set; }
        public decimal? GesamtNettoBetrag { get; set; }
        public decimal? GesamtRabattBetrag { get; set; }
        public decimal? GesamtRabattBetragNetto { get; set; }
        public decimal? GesamtRabattBetragBrutto { get; set; }
        public decimal? GesamtMwStBetrag { get; set; }
        public decimal? GesamtBruttoBetrag { get; set; }
        public decimal? GesamtBetrag { get; set; }
        public decimal? GesamtBetragAlternativ { get; set; }

        public string Feld1 { get; set; }
        public string Feld2 { get; set; }
        public string Feld3 { get; set; }
        public string Feld4 { get; set; }
        public string Feld5 { get; set; }
        public string Feld6 { get; set; }
        public string Feld7 { get; set; }
        public string Feld8 { get; set; }

        public decimal? Zahl1 { get; set; }
        public decimal? Zahl2 { get; set; }
        public decimal? Zahl3 { get; set; }
        public decimal? Zahl4 { get; set; }
        public decimal? Zahl5 { get; set; }

        public System.DateTime? Datum1 { get; set; }
        public System.DateTime? Datum2 { get; set; }
        public System.DateTime? Datum3 { get; set; }
		/// <summary>
		/// The class neither copies nor disposes this Bitmap, so the caller who creates the image
		/// owns its lifetime.
		/// </summary>
		public Bitmap Bild { get; set; }

		public decimal? Einkaufspreis { get; set; }
		public string Artikelnummer { get; set; }
		public int? Nummer { get; set; }

		public string Barcode { get; set; }
		public System.Guid? ProduktId { get; set; }
		public string Aufmasz { get; set; }
		/// <summary>
		/// Being nullable, IstAlternativ has a third state, null, distinct from false.
		/// </summary>
		public bool? IstAlternativ { get; set; }

        public decimal? PreisFirma { get; set; }
        public decimal? PreisPrivate { get; set; }
    }
}
