/*
 * Holds one contract position row for display, with its contract and customer links, quantity,
 * price, VAT rate and service period. Umsatz is computed on each read from Menge and Preis.
 */
using System;
using System.Collections.Generic;

namespace SelroLor.DAL.ViewItems
{
    [System.Diagnostics.DebuggerDisplay("{Name} {ID}")]
    public class VertragsPositionViewItem
    {
        public Guid     ID              { get; set; }
        public int      SortId          { get; set; }
        public Guid?    VertragID       { get; set; }
        public string   Vertrag         { get; set; }
        public string   Kunde           { get; set; }
        public Guid?    KundeID         { get; set; }
        public string   Name            { get; set; }
        public decimal? Menge           { get; set; }
        public decimal? Preis           { get; set; }
        public string   Beschreibung    { get; set; }
        public Guid?    ProduktID       { get; set; }
        public decimal? Ustprozent      { get; set; }
        public string   Leistungszeitraum { get; set; }
        public DateTime? LeistungszeitraumDate { get; set; }
        /// <summary>
        /// A null Menge counts as 1: Menge 2 with Preis 10 gives 20, and Menge null with Preis 10
        /// gives 10. A null Preis yields null.
        /// </summary>
        public decimal? Umsatz { get { return Menge.GetValueOrDefault(1) * Preis; } }
    }
}
