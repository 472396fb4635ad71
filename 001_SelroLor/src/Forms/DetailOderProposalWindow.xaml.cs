/*
 * Defines a flat row type for XAML views that list documents and their positions together, so one
 * grid row can carry document fields such as date, customer and subject beside position fields
 * such as quantity, amount and VAT percentage.
 */
using System;
using System.Windows;



namespace SelroLor.Forms
{
    using DAL;

    using Resources.Localization;
   
    //====================================================================  
    // Internal class to show the different combination of Dokuements & Postions in XAML
    //====================================================================  
    internal class DokumentOrPostionViewItem
    {
        public int Nummer { get; set; }
        public DateTime? Datum { get; set; }
        public string Name { get; set; }
        public string Betreff { get; set; }
        public decimal? Menge { get; set; }
        public decimal? Betrag { get; set; }
        public decimal? UStProzent { get; set; }
        public Guid? PosId { get; set; }
        public string Kunde { get; set; }
        public Guid DokumentId { get; set; }
    }
}
