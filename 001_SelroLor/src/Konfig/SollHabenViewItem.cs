/*
 * Holds one row of a debit/credit (Soll/Haben) ledger view. FromBuchungen turns each booking into
 * two mirrored rows, one per account. Bewegung is computed from the row's Soll and Haben values.
 * Saldo is not set here, so it stays null until something else fills it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using SelroLor.DAL;

namespace SelroLor.Konfig
{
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
        /// A missing side counts as zero. A Soll row of 100 gives +100 and the matching Haben row
        /// gives -100, so the two rows of one booking sum to zero.
        /// </summary>
        public decimal Bewegung => (Soll ?? 0) - (Haben ?? 0);
        public decimal? Saldo { get; set; }
        public string KontoNummer { get; set; }
        public string Beleg { get; set; }
        public DateTime? BelegDatum { get; set; }
        public string Uid { get; set; }
        public Buchung Buchung { get; set; }

        /// <summary>
        /// Each booking as two lines: its amount in Soll on its account and in Haben on its counter
        /// account; gross amounts when the balance is shown with VAT, else net.
        /// </summary>
        internal static IEnumerable<SollHabenViewItem> FromBuchungen(IEnumerable<Buchung> pBuchungen, bool pSaldoWithUst)
        {
            // This is a lazy iterator: rows are built only while the caller enumerates, and each
            // new enumeration builds new objects.
            foreach (var vBuchung in pBuchungen)
            {
                // The same amount goes into both rows, so the debit and credit totals of the view
                // always match.
                var vBetrag = pSaldoWithUst ? vBuchung.Brutto : vBuchung.Netto;
                yield return MakeItem(vBuchung, vBuchung.Konto, vBuchung.GKonto, vBetrag, null);
                // Konto and GKonto swap roles here, so each account shows the other as its counter
                // account.
                yield return MakeItem(vBuchung, vBuchung.GKonto, vBuchung.Konto, null, vBetrag);
            }
        }

        /// <summary>
        /// Both rows copy the booking's text, dates, document number and Uid, and keep a reference
        /// to the same Buchung object. KontoNummer is derived from the account given for this row.
        /// </summary>
        private static SollHabenViewItem MakeItem(Buchung pBuchung, string pKonto, string pGegenKonto, decimal? pSoll, decimal? pHaben)
            => new SollHabenViewItem
            {
                Typ = pBuchung.TypTextEA,
                Datum = pBuchung.Datum,
                Konto = pKonto,
                GegenKonto = pGegenKonto,
                KontoNummer = Helpers.GetKontoNummer(pKonto),
                Text = pBuchung.Text,
                Soll = pSoll,
                Haben = pHaben,
                Beleg = pBuchung.Beleg,
                BelegDatum = pBuchung.BelegDatum,
                Uid = pBuchung.Uid,
                Buchung = pBuchung
            };
    }
}
