/*
 * Maps one booking row with amounts, the Konto and GKonto accounts, dates, numbered Zahl and Feld
 * slots, and an optional link to a Dokumente row. Every field except ID is nullable or a string.
 * Dokumente's Buchungens collection is the other side of the link.
 */
using System;

namespace FakturaPlusDb
{
    public class Buchungen
    {
        public System.Guid ID { get; set; }
        public Nullable<int> Typ { get; set; }
        public Nullable<int> Nummer { get; set; }
        public Nullable<decimal> Ust { get; set; }
        public Nullable<decimal> Netto { get; set; }
        public string Text { get; set; }
        public string Konto { get; set; }
        public string GKonto { get; set; }
        public Nullable<System.DateTime> Datum { get; set; }
        /// <summary>
        /// Nullable, so a booking can be stored with no document key.
        /// </summary>
        public Nullable<System.Guid> Dokument_ID { get; set; }
        public Nullable<decimal> Zahl1 { get; set; }
        public Nullable<decimal> Zahl2 { get; set; }
        public Nullable<decimal> Zahl3 { get; set; }
        public Nullable<decimal> Zahl4 { get; set; }
        public Nullable<decimal> Zahl5 { get; set; }
        public string Feld1 { get; set; }
        public string Feld2 { get; set; }
        public string Feld3 { get; set; }
        public string Feld4 { get; set; }
        public string Feld5 { get; set; }
        public string Beleg { get; set; }
        public string Kommentar { get; set; }
        public Nullable<System.DateTime> BelegDatum { get; set; }
        public Nullable<System.DateTime> LastDateChanged { get; set; }
    
        /// <summary>
        /// This is virtual, so Entity Framework can supply a lazy-loading proxy that fetches the
        /// linked document on first access.
        /// </summary>
        public virtual Dokumente Dokumente { get; set; }
    }
}
