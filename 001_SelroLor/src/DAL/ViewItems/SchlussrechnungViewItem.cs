using System;

namespace SelroLor.DAL.ViewItems
{
    /// <summary>
    /// One row of the final-invoice window: a partial invoice, or one of its positions with that
    /// position's VAT rate.
    /// </summary>
    public class SchlussrechnungViewItem
    {
        public int        Nummer     { get; set; }
        public DateTime?  Datum      { get; set; }
        public string     Name       { get; set; }
        public string     Betreff    { get; set; }
        public decimal?   Netto      { get; set; }
        public decimal?   Ust        { get; set; }
        public decimal?   Brutto     { get; set; }
        public decimal?   UStProzent { get; set; }
    }
}
