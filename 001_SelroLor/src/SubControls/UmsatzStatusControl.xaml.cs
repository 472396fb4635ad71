/*
 * Shows, for each of four document statuses, how many documents there are and their summed gross
 * price, plus a grand total, in the control's text blocks. Whenever the DataContext changes, the
 * handler passes it as a document sequence to CalculateAndDisplaySummen, which refills or blanks
 * the text blocks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using SelroLor.DAL;


namespace SelroLor.SubControls
{
    /// <summary>
    /// Interaktionslogik für UmsatzStatusControl.xaml
    /// </summary>
    public partial class UmsatzStatusControl : UserControl
    {
        public UmsatzStatusControl()
        {
            InitializeComponent();
        }

        
        /// <summary>
        //  1. Get the total for each status by filtering the input collection based on status
        //     4 = Bezahlt, 2 = Fällig, 1 = Offen, 6 = Storniert
        //  2. Output the value based on formatting needs
        /// </summary>
        public void CalculateAndDisplaySummen(IEnumerable<Dokument> pDokument)
        {
            // A null input, which includes a DataContext that is not a Dokument sequence, returns
            // early and leaves the previous values on screen.
            if (pDokument == null) { return; }

            // Each Where pass enumerates the input again, so a lazy sequence runs once per status
            // and twice more for the totals. Documents with any other status fall into no bucket.
            List<Dokument> DokumenteOffen = pDokument.Where(vX => vX.Status == 1).ToList();
            List<Dokument> DokumenteFaellig = pDokument.Where(vX => vX.Status == 2).ToList();
            List<Dokument> DokumenteBezahlt = pDokument.Where(vX => vX.Status == 4).ToList();
            List<Dokument> DokumenteStorniert = pDokument.Where(vX => vX.Status == 6).ToList();


            // An empty bucket blanks its count and sum instead of showing zero. Example: statuses
            // 1, 1 and 4 with gross prices 10, 5.5 and 20 give Offen 2 and 15.50, Bezahlt 1 and
            // 20.00, and blank Fällig and Storniert.
            if (DokumenteOffen.Count > 0)
            {
                tbStatusOffenAnzahl.Text    = string.Format("{0:d}"   , DokumenteOffen.Count);
                tbStatusOffenText.Text      = string.Format("{0:n2}"  , DokumenteOffen.Sum(pX => pX.GesamtPreisBrutto));
            }
                else
            {
                tbStatusOffenAnzahl.Text    = null;
                tbStatusOffenText.Text      = null;
            }

            if (DokumenteFaellig.Count > 0)
            {
                tbStatusFaelligAnzahl.Text  = string.Format("{0:d}"   , DokumenteFaellig.Count);
                tbStatusFaelligText.Text    = string.Format("{0:n2}"  , DokumenteFaellig.Sum(pX => pX.GesamtPreisBrutto));
            }
                else
            {
                tbStatusFaelligAnzahl.Text  = null;
                tbStatusFaelligText.Text    = null;
            }

            if (DokumenteBezahlt.Count > 0)
            {
                tbStatusBezahltAnzahl.Text  = string.Format("{0:d}"   , DokumenteBezahlt.Count);
                tbStatusBezahltText.Text    = string.Format("{0:n2}"  , DokumenteBezahlt.Sum(pX => pX.GesamtPreisBrutto));
            }
                else
            {
                tbStatusBezahltAnzahl.Text  = null;
                tbStatusBezahltText.Text    = null;
            }

            if (DokumenteStorniert.Count > 0)
            {
                tbStatusStorniertAnzahl.Text= string.Format("{0:d}"   , DokumenteStorniert.Count);
                tbStatusStorniertText.Text  = string.Format("{0:n2}"  , DokumenteStorniert.Sum(pX => pX.GesamtPreisBrutto));
            }
                else
            {
                tbStatusStorniertAnzahl.Text= null;
                tbStatusStorniertText.Text  = null;
            }

            // The totals include documents of every status, so they can exceed the four rows
            // combined. They are always written, and an empty sequence shows zero.
            tbStatusGesamtAnzahl.Text       = string.Format("{0:d}"   , pDokument.Count());
            tbStatusGesamtText.Text         = string.Format("{0:n2}"  , pDokument.Sum(pX => pX.GesamtPreisBrutto));
        }

        /// <summary>
        /// Recalculates from scratch on each change, so the display always follows the currently
        /// assigned collection.
        /// </summary>
        private void UmsatzStatusControl_OnDataContextChanged(object pSender, DependencyPropertyChangedEventArgs pE)
        {
            CalculateAndDisplaySummen(this.DataContext as IEnumerable<Dokument>);
        }


    }
}
