using System;
using System.Diagnostics;
using SelroLor.DAL;

namespace SelroLor.Konfig
{
    /// <summary>
    /// One booking line of the debit/credit view.
    /// </summary>
    [DebuggerDisplay("{Konto} {GegenKonto} {Soll} {Haben}")]
    class SollHabenViewItem
    {
        public string Typ { get; set; }
        public DateTime? Datum { get; set; }
        public string Konto { get; set; }
        public string GegenKonto { get; set; }
        public string Text { get; set; }
        public decimal? Soll { get; set; }
        public decimal? Haben { get; set; }
        /// <summary>
        /// Missing values count as zero, e.g. Soll 100 and Haben null give 100; Soll null and Haben
        /// 40 give -40.
        /// </summary>
        public decimal Bewegung => (Soll ?? 0) - (Haben ?? 0);
        public decimal? Saldo { get; set; }
        public string KontoNummer { get; set; }
        public string Beleg { get; set; }
        public DateTime? BelegDatum { get; set; }
        public string Uid { get; set; }
        public Buchung Buchung { get; set; }
    }
}
