/*
 * A payment dialog that takes an amount against an open total, shows what would remain, and
 * records the chosen payment type. Init must run before the dialog is shown: it fills the
 * payment-type box and sets OffenerBetrag, Betrag and Endsumme. Each user edit of tbBetrag goes
 * through Calc and then MapToControls. On confirm, the dialog stores the selection in
 * Zahlungsmittel and in AppSettings.
 */
using System;
using System.ComponentModel;
using System.Windows;
using SelroLor.AppDataSettings;
using SelroLor.Konfig;

namespace SelroLor.Forms
{
    public partial class RegKasseZahlungWindow
    {
        public RegKasseZahlungWindow()
        {
            InitializeComponent();
        }

        internal decimal? OffenerBetrag { get; set; }
        internal decimal? Betrag { get; set; }
        internal decimal? Endsumme { get; set; }
        internal string Zahlungsmittel { get; set; }

        internal void Init(decimal pOffenerBetrag)
        {
            cbZahlart.ItemsSource = SelroLor.Konfig.Helpers.FillWithValuesFromText(AppSettings.RegKassenBezahlarten);
            // Preselect the payment type saved on the last confirm; an index of -1 means that text
            // is not in the list, so the first entry is used instead.
            cbZahlart.SelectedText = AppSettings.RegKassenLastSelectedBezahlart;
            if (cbZahlart.SelectedIndex == -1)
            {
                cbZahlart.SelectedIndex = 0;
            }

            OffenerBetrag = pOffenerBetrag;
            tbBetrag.EditValue = OffenerBetrag;
            Betrag = OffenerBetrag;
            // Betrag equals OffenerBetrag here, so Endsumme starts at 0.
            Endsumme = OffenerBetrag - (Betrag ?? 0);
            MapToControls();
            tbBetrag.Focus();
        }

        private void MapToControls()
        {
            tbEndsumme.Text = $"{Endsumme:n2}";
            tbOffenerBetrag.Text = $"{OffenerBetrag:n2}";
        }

        /// <summary>
        /// Example with OffenerBetrag 50: an input of 30 gives Endsumme 20 and Betrag 30, while an
        /// input of 70 gives Endsumme -20 and is clamped. A null input gives Endsumme 50 and Betrag
        /// 0.
        /// </summary>
        private void Calc(decimal? pBetrag)
        {
            Endsumme = OffenerBetrag - (pBetrag ?? 0);
            Betrag = pBetrag ?? 0;
            if (Endsumme < 0 || pBetrag > OffenerBetrag)
            {
                Endsumme = 0;
                Betrag = OffenerBetrag;
                // Writes the clamped value back to the editor. If that raises EditValueChanged
                // again, Calc receives OffenerBetrag, which is not above itself, so no further
                // clamping happens.
                tbBetrag.EditValue = OffenerBetrag;
            }
        }

        private void BtnExitClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                Zahlungsmittel = cbZahlart.Text;
                // Persisted so the next Init preselects this payment type.
                AppSettings.RegKassenLastSelectedBezahlart = Zahlungsmittel;
                DialogResult = true;
            }
            catch (Exception ex)
            {
                Common.HandleException(ex);
                Common.ShowExceptionMessageBox(ex);
            }
        }

        private void btnAbbruchClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                DialogResult = false;
            }
            catch (Exception ex)
            {
                Common.HandleException(ex);
                Common.ShowExceptionMessageBox(ex);
            }
        }

        private void tbBetrag_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            try
            {
                if (DesignerProperties.GetIsInDesignMode(this)) return;

                // Changes made while the editor lacks keyboard focus are ignored, such as the
                // assignment in Init, which runs before tbBetrag.Focus().
                if (sender is UIElement uie && !uie.IsKeyboardFocusWithin) return;

                Calc(e.NewValue.ToDecimal());
                MapToControls();
            }
            catch (Exception ex)
            {
                Common.HandleException(ex);
                Common.ShowExceptionMessageBox(ex);
            }
        }
    }
}
