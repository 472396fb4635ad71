using System;
using System.Collections.Generic;
using SelroLor.AppDataSettings;
using SelroLor.Konfig;

namespace SelroLor.DAL
{
    /// <summary>
    /// Product row. Registerdatum is a required DateTime, and an unset value saves as
    /// DateTime.MinValue, which a SQL Server datetime column rejects.
    /// </summary>
    public class Produkt : ModelBase<int>
    {
        public Produkt()
        {
            this.Position = new HashSet<Position>();
            this.Lieferanten = new HashSet<Kunde>();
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
        /// Takes the place of the older column Verfügbar; a blocked product is not sold.
        /// </summary>
        public Nullable<bool> Gesperrt { get; set; }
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
    
        public Nullable<int> Status { get; set; }
        /// <summary>
        /// The marketplace article number that imported orders are matched by.
        /// </summary>
        public string ASIN { get; set; }
        public Nullable<System.DateTime> Datum1 { get; set; }
        public Nullable<System.DateTime> Datum2 { get; set; }
        public Nullable<System.DateTime> Datum3 { get; set; }
        public string Feld6 { get; set; }
        public string Feld7 { get; set; }
        public string Feld8 { get; set; }
    
        public virtual ICollection<Position> Position { get; set; }
        /// <summary>
        /// The suppliers (Kunden) linked through the table ProduktKunde.
        /// </summary>
        public virtual ICollection<Kunde> Lieferanten { get; set; }

        /// <summary>
        /// Nettopreis with the product's Ust (a fraction) added, rounded to the price places.
        /// </summary>
        public decimal? Bruttopreis => Helpers.RoundToPreisDecimal(Nettopreis * (1 + (Ust ?? 0)));

        /// <summary>
        /// The price in the kind the settings show: gross when PreiseSindBrutto, else net.
        /// </summary>
        public decimal? Preis => AppSettings.PreiseSindBrutto ? Bruttopreis : Nettopreis;
    }
}
