/*
 * Builds the report data sources and a sort order for bookings. ReportEaDataSource copies each
 * incoming booking and flips the sign of the net and tax amounts for five expense-side types.
 * ReportSollHabenDataSource is a list of debit/credit view items with its own report title. Both
 * data sources name report fields by the last segment of the accessor path. BuchungSorter orders
 * bookings by date, account, counter-account and gross amount, each in descending order.
 */
using System; 
using System.Collections.Generic;
using System.Collections;
using System.Data.Entity;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Data;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Charts;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using SelroLor.DAL;
using SelroLor.Konfig;
using SelroLor.SubControls;
using DevExpress.Xpf.Docking;

namespace SelroLor.UserControls
{
    public partial class AusgabenUserControl 
    {
        #region << ReportErstellung  >>
        public class ReportEaDataSource : SolmeRelList<Buchung>, IDisplayNameProvider
        {
            public ReportEaDataSource(IEnumerable<Buchung> pSource)
            {
                // Factor of -1 used below to negate the amounts of the matched types.
                var maltiString = -1;
                foreach (var b in pSource)
                {
                    // erstellen das "Override" Buchung  Object
                    var tBuch = b.CopyValuesInNewBuchung();
                    // Multiplizieren wir das Wert ausgabe Tp
                    if (tBuch.Typ != null)
                    {
                        // Only these five types are negated; bookings with a null Typ or any other
                        // type are added as plain copies.
                        if (tBuch.Typ.Value == (long)BuchungTyp.AusgabeRegStorno
                            || tBuch.Typ.Value == (long)BuchungTyp.AbschreibungStorno
                            || tBuch.Typ.Value == (long)BuchungTyp.TransferUmbuchungStorno
                            || tBuch.Typ.Value == (long)BuchungTyp.Ausgabe
                            || tBuch.Typ.Value == (long)BuchungTyp.InVorbereitung)
                        {
                            // Example: Netto 100 and UstBetrag 19 become -100 and -19 in the copy.
                            tBuch.Netto = tBuch.Netto * maltiString;
                            tBuch.UstBetrag = tBuch.UstBetrag * maltiString;
                            // Every negated booking gets this fixed UstCode, whatever tax code it
                            // had before.
                            tBuch.UstCode = "Ausgabe";
                        }
                    }
                    Add(tBuch);
                }
            }
            /// <summary>
            /// Takes the last segment as the name, so {"Konto","Name"} gives "Name"; an empty array
            /// gives null.
            /// </summary>
            public string GetFieldDisplayName(string[] pFieldAccessors)
            {
                return pFieldAccessors.Length > 0 ? pFieldAccessors[pFieldAccessors.Length - 1] : null;
            }

            public string GetDataSourceDisplayName()
            {
                return "Einnahmen-Ausgaben";
            }
        }

        /// <summary>
        /// Uses the same display-name rule as ReportEaDataSource, but returns its own data source
        /// title.
        /// </summary>
        private class ReportSollHabenDataSource : SolmeRelList<SollHabenViewItem>, IDisplayNameProvider
        {
            public string GetFieldDisplayName(string[] pFieldAccessors)
            {
                return pFieldAccessors.Length>0 ? pFieldAccessors[pFieldAccessors.Length-1] : null;
            }

            public string GetDataSourceDisplayName()
            {
                return "Soll-Haben";
            }

        }
        #endregion << ReportErstellung ende >>

        #region << Hilfsmethoden>>

        #region << reloadAuswertungData >>
    
        /// <summary>
        /// Non-generic comparer that gives a descending order over four keys, with nulls placed
        /// first.
        /// </summary>
        public class BuchungSorter : IComparer
        {
            public int Compare(Object pX, Object pY)
            {
                var a = pX as Buchung;
                var b = pY as Buchung;

                // Arguments that are null or not a Buchung count as null and sort before any
                // booking; two such arguments compare as equal.
                if (a == null && b == null)
                {
                    return 0;
                }
                if (a == null)
                {
                    return -1;
                }
                if (b == null)
                {
                    return 1;
                }
                // Vergleichen nach Datum
                var returnValue = DateTime.Compare(a.Datum ?? DateTime.Now.Date, b.Datum ?? DateTime.Now.Date);
                // A missing Datum counts as today's date. The result is inverted, so 2 May against
                // 1 May returns -1 and the later date comes first.
                if (returnValue > 0)
                {
                    return -1;
                }
                if (returnValue < 0)
                {
                    return 1;
                }
                // Vergleichen nach konto
                returnValue = String.CompareOrdinal(a.Konto, b.Konto);
                // Ties on date fall through to Konto, compared by ordinal character codes and
                // again reversed, so "B" comes before "A".
                if (returnValue > 0)
                {
                    return -1;
                }
                if (returnValue < 0)
                {
                    return 1;
                }
                // Vergleichen nach Gegenkonto
                returnValue = String.CompareOrdinal(a.GKonto, b.GKonto);
                if (returnValue > 0)
                {
                    return -1;
                }
                if (returnValue < 0)
                {
                    return 1;
                }
                // Vergleichen nach betrag
                returnValue = decimal.Compare(a.Brutto ?? 0, b.Brutto ?? 0);
                if (returnValue > 0)
                {
                    return -1;
                }
                // The last tie-breaker is the gross amount, larger first, with null counted as 0;
                // bookings equal on all four keys return 0.
                return returnValue < 0 ? 1 : 0;
            }
        }
        #endregion << reloadAuswertungData >>
        #endregion << Hilfsmethoden ende >>
    }
}
