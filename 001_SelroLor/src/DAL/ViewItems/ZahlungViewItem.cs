/*
 * Holds one payment row for display: number, date, account, text, amount and a BuchungId Guid.
 */
using System;

namespace SelroLor.DAL.ViewItems
{
    public class ZahlungViewItem
    {
        public int        Nummer   { get; set; }
        public DateTime?  Datum    { get; set; }
        public string     Konto    { get; set; }
        public string     Text     { get; set; }
        public decimal?   Betrag   { get; set; }
        public Guid       BuchungId  { get; set; }
    }
}
