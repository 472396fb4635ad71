using System;
using System.Collections.Generic;

namespace FakturaPlusDb
{
    /// <summary>
    /// Product row. Registerdatum is a required DateTime, and an unset value saves as
    /// DateTime.MinValue, which a SQL Server datetime column rejects.
    /// </summary>
    public class Produkte
    {
        public Produkte()
        {
            this.Positionens = new HashSet<Positionen>();
            this.Kundens = new HashSet<Kunden>();
        }
    
        public System.Guid ID { get; set; }
        public Nullable<int> Nummer { get; set; }
        public string Name { get; set; }
        public string Kategorie { get; set; }
        public string Einheit { get; set; }
        /// <summary>
        /// Nullable price; Minimalpreis, Maximalpreis and Maximalerrabatt are also nullable and
        /// nothing here enforces that the price lies between them.
        /// </summary>
        public Nullable<decimal> Nettopreis { get; set; }
        public Nullable<decimal> Ust { get; set; }
        public string Barcode { get; set; }
        public Nullable<decimal> Minimalpreis { get; set; }
        public Nullable<decimal> Maximalpreis { get; set; }
        public Nullable<decimal> Einkaufspreis { get; set; }
        public Nullable<decimal> Maximalerrabatt { get; set; }
        /// <summary>
        /// This property name contains a non-ASCII character; it must match the model mapping
        /// exactly.
        /// </summary>
        public Nullable<bool> Verfügbar { get; set; }
        public Nullable<bool> Lager { get; set; }
        /// <summary>
        /// Bestand is decimal, so fractional stock quantities are possible; Lager says whether
        /// stock is kept for the product at all.
        /// </summary>
        public Nullable<decimal> Bestand { get; set; }
        public Nullable<decimal> Minimalbestand { get; set; }
        public Nullable<decimal> Maximalbestand { get; set; }
        public string Feld1 { get; set; }
        public string Feld2 { get; set; }
        public string Feld3 { get; set; }
        public string Feld4 { get; set; }
        public string Feld5 { get; set; }
        public string Beschreibung { get; set; }
        public string Kommentar { get; set; }
        /// <summary>
        /// Image bytes stored inline, loaded with every full entity query.
        /// </summary>
        public byte[] Bild { get; set; }
        public System.DateTime Registerdatum { get; set; }
        public Nullable<decimal> Zahl1 { get; set; }
        public Nullable<decimal> Zahl2 { get; set; }
        public Nullable<decimal> Zahl3 { get; set; }
        public Nullable<decimal> Zahl4 { get; set; }
        public Nullable<decimal> Zahl5 { get; set; }
        public Nullable<decimal> Fee { get; set; }
        public string Artikelnummer { get; set; }
        public string StueckListe { get; set; }
        public string Anhang { get; set; }
        public string RtfText { get; set; }
        public Nullable<System.DateTime> LastDateChanged { get; set; }
        /// <summary>
        /// Staffelpreise and StueckListe are free strings; any structure inside them is up to the
        /// code that reads them.
        /// </summary>
        public string Staffelpreise { get; set; }
    
        public virtual ICollection<Positionen> Positionens { get; set; }
        public virtual ICollection<Kunden> Kundens { get; set; }
    }
}
