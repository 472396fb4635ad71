using System;
using SelroLor.Konfig;

namespace SelroLor.DAL
{
    /// <summary>
    /// Line item. DokumentID is a non-nullable Guid, so every line must belong to a document; a
    /// Guid.Empty left unset fails the foreign key on save.
    /// </summary>
    public class Position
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
        public string Aufmass { get; set; }
        public string Anhang { get; set; }
        public string RtfText { get; set; }
        public Nullable<System.DateTime> LastDateChanged { get; set; }
        public Nullable<bool> IstAlternativ { get; set; }
    
        public Nullable<System.DateTime> Datum1 { get; set; }
        public Nullable<System.DateTime> Datum2 { get; set; }
        public Nullable<System.DateTime> Datum3 { get; set; }
        public string Feld6 { get; set; }
        public string Feld7 { get; set; }
        public string Feld8 { get; set; }
        /// <summary>
        /// Purchase price per unit at the time of sale; Deckungsbeitrag is measured against it.
        /// </summary>
        public Nullable<decimal> Einkaufspreis { get; set; }
        /// <summary>
        /// A PositionStatus value; null is a normal line.
        /// </summary>
        public Nullable<int> Status { get; set; }
    
        public virtual Dokument Dokument { get; set; }
        public virtual Produkt Produkt { get; set; }

        #region computed by RenewPreise, not stored

        /// <summary>
        /// The net price a position had before a later change; kept only in memory.
        /// </summary>
        public decimal? NettoAlt { get; set; }
        /// <summary>The entered unit price: Brutto when IstPreisBrutto, else Netto.</summary>
        public decimal? Preis { get; set; }
        /// <summary>Unit price after the line discount, in the entered price's kind.</summary>
        public decimal? PreisRabattiert { get; set; }
        public decimal? NettoRabattiert { get; set; }
        public decimal? BruttoRabattiert { get; set; }
        /// <summary>Line total (Menge × discounted unit price), rounded to 2 places.</summary>
        public decimal? NettoGesamt { get; set; }
        public decimal? NettoGesamtUngerundet { get; set; }
        public decimal? BruttoGesamt { get; set; }
        public decimal? UstGesamt { get; set; }
        public decimal? UstGesamtUngerundet { get; set; }
        /// <summary>Line discount amounts (Menge × unit price × Rabattprozent).</summary>
        public decimal? RabattNetto { get; set; }
        public decimal? RabattBrutto { get; set; }
        /// <summary>The line's net discount total, as the print shows it.</summary>
        public decimal? RabattGesamt { get; set; }
        /// <summary>Line total as entered: BruttoGesamt for a gross price, else NettoGesamt.</summary>
        public decimal? GesamtPreis { get; set; }
        /// <summary>Net line total less the purchase price of the quantity; null without Einkaufspreis.</summary>
        public decimal? Deckungsbeitrag { get; set; }

        /// <summary>
        /// Derives the other price from the entered one (Brutto when IstPreisBrutto, else Netto) at
        /// Ustprozent, a fraction, and recomputes the discount and the line totals. Rabattprozent
        /// is a fraction, Rabatt the resulting discount per unit of the entered price; a missing
        /// Menge counts as 1. Netto 100 at 0.2, Menge 2 and Rabattprozent 0.1 give Brutto 120,
        /// NettoGesamt 180, BruttoGesamt 216 and UstGesamt 36.
        /// </summary>
        public Position RenewPreise()
        {
            var vFaktor = 1 + (Ustprozent ?? 0);
            if (IstPreisBrutto == true)
            {
                Netto = Brutto / vFaktor;
                Preis = Brutto;
            }
            else
            {
                Brutto = Netto * vFaktor;
                Preis = Netto;
            }
            Ustbetrag = Brutto - Netto;

            var vRabattProzent = Rabattprozent ?? 0;
            var vMenge = Menge ?? 1;
            Rabatt = Preis * vRabattProzent;
            PreisRabattiert = Preis - Rabatt;
            NettoRabattiert = Netto * (1 - vRabattProzent);
            BruttoRabattiert = Brutto * (1 - vRabattProzent);

            NettoGesamtUngerundet = vMenge * NettoRabattiert;
            NettoGesamt = NettoGesamtUngerundet.RoundTo2Decimal();
            BruttoGesamt = (vMenge * BruttoRabattiert).RoundTo2Decimal();
            UstGesamtUngerundet = vMenge * (BruttoRabattiert - NettoRabattiert);
            UstGesamt = UstGesamtUngerundet.RoundTo2Decimal();

            RabattNetto = (vMenge * Netto * vRabattProzent).RoundTo2Decimal();
            RabattBrutto = (vMenge * Brutto * vRabattProzent).RoundTo2Decimal();
            RabattGesamt = RabattNetto;
            GesamtPreis = IstPreisBrutto == true ? BruttoGesamt : NettoGesamt;
            Deckungsbeitrag = Einkaufspreis == null ? null : (NettoGesamtUngerundet - vMenge * Einkaufspreis).RoundTo2Decimal();

            return this;
        }

        #endregion
    }
}
