/*
 * Dialog that records a cash booking of one of three kinds and previews the till balance that
 * would result before the booking is accepted. The constructor stores the kind and the current
 * balance, and it shows the account and VAT inputs only for Ausgabe. The two edit handlers
 * recompute the preview balance whenever the amount or VAT changes. The OK handler refuses a
 * negative preview, then copies the entered values into public fields that the caller reads after
 * a true DialogResult.
 */
using System;
using System.Windows;
using System.Windows.Input;

using SelroLor.AppDataSettings;
using SelroLor.Konfig;


namespace SelroLor.Forms
{
    /// <summary>
    /// Interaction logic for EntnahmeWindow.xaml
    /// </summary>
    public partial class EntnahmeWindow
    {
        /// <summary>
        /// Kind of booking chosen by the caller; it decides the sign used in the preview
        /// calculation and which inputs are visible.
        /// </summary>
        private readonly EntnahmeWindowStatus _istEntnahme;

        private readonly decimal? _kassenstand;

        /// <summary>
        /// Outputs filled by the OK handler. Betrag is assigned before the zero check, so a zero
        /// entry leaves Betrag at 0 with DialogResult false; the other fields are assigned only
        /// when the dialog succeeds.
        /// </summary>
        public decimal? Betrag;
        public decimal? USt;
        public string Kommentar;
        public string Zahlart;
        public string Konto;

        /// <summary>
        /// Preview balance after the booking. It starts at zero, not at the current balance, so the
        /// negative check on OK passes until an amount or VAT value has been edited.
        /// </summary>
        private decimal? _kassenstandNeu = decimal.Zero;

        //====================================================================  
        /// <summary>
        /// Create new instance of class EntnahmeWindow
        /// </summary>
        /// <param name="pIstEntnahme">Kind of booking: Entnahme, Einlage or Ausgabe</param>
        /// <param name="pKassenstand">aktueller Kassenstand</param>
        public EntnahmeWindow(EntnahmeWindowStatus pIstEntnahme, decimal? pKassenstand)
        {
            _istEntnahme = pIstEntnahme;
            _kassenstand = pKassenstand;

            InitializeComponent();

            // The title shows the enum member name itself, for example Entnahme.
            tbTitel.Text = Enum.GetName(typeof(EntnahmeWindowStatus), pIstEntnahme);

            // Only an Ausgabe books against an expense account and carries VAT, so those inputs
            // are hidden for the other kinds.
            if (pIstEntnahme == EntnahmeWindowStatus.Ausgabe)
            {
                lcKonto.Visibility = Visibility.Visible;
                liUst.Visibility = Visibility.Visible;
                cbKonto.ItemsSource = AppSettings.KontenplanAusgabenList;
            }
            else
            {
                lcKonto.Visibility = Visibility.Collapsed;
                liUst.Visibility = Visibility.Collapsed;
            }

            // Both labels start at the current balance with two decimals, so 100 shows as 100.00
            // with the culture's separators.
            tbKassenstandAlt.Text = $"{_kassenstand:n2}";
            tbKassenstandNeu.Text = $"{_kassenstand:n2}";

            cbZahlart.ItemsSource = AppSettings.RegKassenBezahlartenStrList;
            // Preselects the first payment type so that, when the list has entries, Zahlart is not
            // empty if the user saves without choosing one.
            cbZahlart.SelectedIndex = 0;

            tbAmount.Focus();
        }

        //====================================================================  
        /// <summary>
        /// Cancell Button clicked => close window
        /// </summary>
        private void BtnAbbruchClick(object pSender, RoutedEventArgs pE)
        {
            DialogResult = false;
        }

        //====================================================================  
        /// <summary>
        /// Save Changes and close window
        /// </summary>
        private void BtnExitClick(object pSender, RoutedEventArgs pE)
        {
            // The previous override cursor is kept and restored in finally, whereas the edit
            // handlers reset the cursor to null.
            Cursor currentCursor = Mouse.OverrideCursor;

            try
            {
                Mouse.OverrideCursor = Cursors.Wait; //Cursor as Hour-Gals

                // Uses the preview computed by the edit handlers instead of recalculating it. On a
                // negative preview the window stays open and the amount editor is set to the
                // current balance value.
                if (_kassenstandNeu < 0)
                {
                    MessageBox.Show(Localization.EntnahmeWindowRes.DerKassenstandDarfNichtNegativWerden,
                        Localization.EntnahmeWindowRes.NegativerKassenstand,
                        MessageBoxButton.OK);

                    tbAmount.EditValue = _kassenstand;
                    return;
                }

                // The sign is dropped, so entering -50 books 50 and only the kind of booking
                // decides the direction. A null result from ToDecimal counts as zero.
                Betrag = Math.Abs((tbAmount.DisplayText.ToDecimal() ?? decimal.Zero)); // absolut value
                if (Betrag == 0)
                {
                    // A zero amount closes the dialog as if it were cancelled, so no empty booking
                    // is returned.
                    DialogResult = false;
                    return;
                }

                Kommentar = tbKommentar.Text;
                Zahlart = cbZahlart.Text;
                Konto = cbKonto.Text;
                // USt keeps the nullable result of ToDecimal and is not defaulted to zero.
                USt = tbUSt.DisplayText.ToDecimal();

                DialogResult = true;
            }
            catch (Exception ex)
            {
                // The error is passed to HandleException and shown in a message box. DialogResult
                // is not set, so the window stays open.
                Common.HandleException(ex, true);
                Common.ShowExceptionMessageBox(ex);
            }
            finally
            {
                Mouse.OverrideCursor = currentCursor; //reset cusor
            }
        }

        //====================================================================  
        /// <summary>
        /// Amount-Text has changed, change expected result of cache
        /// </summary>
        private void tbAmount_EditValueChanged(object pSender, DevExpress.Xpf.Editors.EditValueChangedEventArgs pE)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;

                // The absolute value matches the OK handler, so a negative entry previews the same
                // as a positive one. A null or non-decimal new value counts as zero.
                var newValue = Math.Abs((pE.NewValue as decimal?) ?? decimal.Zero);

                // Example: with a balance of 100 and an amount of 30, Entnahme gives 70 and
                // Einlage gives 130; Ausgabe with VAT 5 gives 65, because an expense takes the
                // amount plus the VAT out of the till.
                switch (_istEntnahme)
                {
                    case EntnahmeWindowStatus.Entnahme:
                        _kassenstandNeu = _kassenstand.GetValueOrDefault(decimal.Zero) - newValue;
                        break;
                    case EntnahmeWindowStatus.Einlage:
                        _kassenstandNeu = _kassenstand.GetValueOrDefault(decimal.Zero) + newValue;
                        break;
                    case EntnahmeWindowStatus.Ausgabe:
                        // The VAT is read from the editor's display text, because this event only
                        // carries the new amount.
                        var ustValue = tbUSt.DisplayText.ToDecimal() ?? decimal.Zero;
                        _kassenstandNeu = _kassenstand.GetValueOrDefault(decimal.Zero) - newValue - ustValue;
                        break;
                }

                tbKassenstandNeu.Text = $"{_kassenstandNeu:n2}";
            }
            catch (Exception ex)
            {
                Common.HandleException(ex, true);
                Common.ShowExceptionMessageBox(ex);
            }
            finally
            {
                // Resets to the default cursor rather than to a saved one.
                Mouse.OverrideCursor = null;
            }
        }

        //====================================================================  
        /// <summary>
        /// UST-Text has changed, change expected result of cache
        /// </summary>
        private void tbUst_EditValueChanged(object pSender, DevExpress.Xpf.Editors.EditValueChangedEventArgs pE)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;

                // Here newValue is the VAT entry. For Ausgabe the amount is read from the other
                // editor, so both handlers arrive at the same total: balance minus amount minus
                // VAT.
                var newValue = Math.Abs((pE.NewValue as decimal?) ?? decimal.Zero);

                switch (_istEntnahme)
                {
                    case EntnahmeWindowStatus.Entnahme:
                        _kassenstandNeu = _kassenstand.GetValueOrDefault(decimal.Zero) - newValue;
                        break;
                    case EntnahmeWindowStatus.Einlage:
                        _kassenstandNeu = _kassenstand.GetValueOrDefault(decimal.Zero) + newValue;
                        break;
                    case EntnahmeWindowStatus.Ausgabe:
                        var ustValue = tbAmount.DisplayText.ToDecimal() ?? decimal.Zero;
                        _kassenstandNeu = _kassenstand.GetValueOrDefault(decimal.Zero) - newValue - ustValue;
                        break;
                }

                tbKassenstandNeu.Text = $"{_kassenstandNeu:n2}";
            }
            catch (Exception ex)
            {
                Common.HandleException(ex, true);
                Common.ShowExceptionMessageBox(ex);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        //====================================================================  
    }
}
