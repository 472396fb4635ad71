/*
 * Lets the user edit two percentage surcharges or discounts and two fixed amounts on a Dokument,
 * shown either as gross or as net values, and then saves them. Init loads amounts and labels from
 * the document, derives the net fixed amounts through the net-to-gross ratio, and sets each
 * plus/minus radio button from the stored sign. Each edit handler takes the sign from its radio
 * button, updates the shared work properties, and then calls Calc followed by MapToControls. Calc
 * pushes the four amounts into the document, lets the document recompute its totals, and builds a
 * subtotal chain for display. Saving writes amounts and labels back and persists the document
 * through DokumentDal.
 */
using System;
using System.Windows;
using System.Windows.Input;
using SelroLor.AppDataSettings;
using SelroLor.DAL;
using SelroLor.Forms.Localization;
using SelroLor.Konfig;

namespace SelroLor.Forms
{
    public partial class RabattWindow
    {
        /// <summary>
        /// The document being edited, set by Init; Init must run before any handler fires, since
        /// Calc and MapToControls dereference it.
        /// </summary>
        private Dokument _dokument;

        #region Work_Parameter

        internal decimal? USt { get; set; }
        /// <summary>
        /// Percentages are signed multipliers applied directly to a base (base * Prozent), with the
        /// sign set by the plus/minus radio buttons; null means the line is unused.
        /// </summary>
        internal decimal? Prozent { get; set; }
        internal decimal? Prozent2 { get; set; }
        internal decimal? Zwischensumme { get; set; }
        internal decimal? Zwischensumme2 { get; set; }
        internal decimal? Zwischensumme3 { get; set; }
        /// <summary>
        /// Fixed amounts are held in both forms: the Brutto value is what goes to the document, and
        /// Netto is Brutto * AnteilUst, used for the net display.
        /// </summary>
        internal decimal? FixbetragBrutto { get; set; }
        internal decimal? FixbetragNetto { get; set; }
        internal decimal? Fixbetrag2Brutto { get; set; }
        internal decimal? Fixbetrag2Netto { get; set; }
        internal decimal? Endsumme { get; set; }
        internal decimal? SummeNetto { get; set; }
        /// <summary>
        /// Labels for the four lines; on saving, each label is kept only when its amount is
        /// non-null.
        /// </summary>
        internal string FixbetragText { get; set; }
        internal string Fixbetrag2Text { get; set; }
        internal string ProzentText { get; set; }
        internal string Prozent2Text { get; set; }

        /// <summary>
        /// Ratio of the document's article net total to its article gross total, used to convert
        /// fixed amounts between gross and net.
        /// </summary>
        internal decimal? AnteilUst { get; set; }

        #endregion Work_Parameter

        #region Init

        public RabattWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Must be called once after construction and before the window is shown; it fills the work
        /// properties and the controls from the given document.
        /// </summary>
        internal void Init(Dokument pDokument)
        {
            _dokument = pDokument;

            // Example: ArtikelNetto 100 and ArtikelBrutto 119 give a ratio of about 0.8403.
            AnteilUst = Helpers.Divide(pDokument.ArtikelNetto, pDokument.ArtikelBrutto, 1);

            USt = pDokument.ArtikelUst;

            Prozent = pDokument.ZuAbSchlagBetrag1;
            FixbetragText = pDokument.ZuAbSchlagText2;
            ProzentText = pDokument.ZuAbSchlagText1;
            Prozent2Text = pDokument.ZuAbSchlagText3;
            Fixbetrag2Text = pDokument.ZuAbSchlagText4;
            Prozent2 = pDokument.ZuAbSchlagBetrag3;
            FixbetragBrutto = pDokument.ZuAbSchlagBetrag2;
            // Example: a gross amount of -11.90 times 0.8403 gives about -10.00 net; a null gross
            // amount or a null ratio yields null through lifted multiplication.
            FixbetragNetto = FixbetragBrutto * AnteilUst;
            Fixbetrag2Brutto = pDokument.ZuAbSchlagBetrag4;
            Fixbetrag2Netto = Fixbetrag2Brutto * AnteilUst;

            // A positive stored value checks plus, while zero or a negative value checks minus;
            // null leaves both buttons as the markup defines them.
            if (Prozent != null)
            {
                if (Prozent > 0)
                    rbProzentPlus.IsChecked = true;
                else
                    rbProzentMinus.IsChecked = true;
            }

            if (Prozent2 != null)
            {
                if (Prozent2 > 0)
                    rbProzent2Plus.IsChecked = true;
                else
                    rbProzent2Minus.IsChecked = true;
            }

            if (FixbetragBrutto != null)
            {
                if (FixbetragBrutto > 0)
                    rbFixbetragPlus.IsChecked = true;
                else
                    rbFixbetragMinus.IsChecked = true;
            }

            if (Fixbetrag2Brutto != null)
            {
                if (Fixbetrag2Brutto > 0)
                    rbFixbetrag2Plus.IsChecked = true;
                else
                    rbFixbetrag2Minus.IsChecked = true;
            }

            // The combo offers labels gathered from AppData.DokumentList; a blank label falls back
            // to the localized default text.
            tbProzentText.ItemsSource = AppData.GetZuAbSchlagProzent(AppData.DokumentList);
            if (string.IsNullOrWhiteSpace(ProzentText))
                tbProzentText.Text = RabattWindowRes.Rabatt;
            else
                tbProzentText.Text = ProzentText;

            tbProzent2Text.ItemsSource = AppData.GetZuAbSchlagProzent2(AppData.DokumentList);
            if (string.IsNullOrWhiteSpace(Prozent2Text))
                tbProzent2Text.Text = RabattWindowRes.Rabatt;
            else
                tbProzent2Text.Text = Prozent2Text;

            tbFixbetragText.ItemsSource = AppData.GetZuAbSchlagBetrag(AppData.DokumentList);
            if (string.IsNullOrWhiteSpace(FixbetragText))
                tbFixbetragText.Text = RabattWindowRes.Abschlag;
            else
                tbFixbetragText.Text = FixbetragText;

            tbFixbetrag2Text.ItemsSource = AppData.GetZuAbSchlagBetrag2(AppData.DokumentList);
            if (string.IsNullOrWhiteSpace(Fixbetrag2Text))
                tbFixbetrag2Text.Text = RabattWindowRes.Abschlag;
            else
                tbFixbetrag2Text.Text = Fixbetrag2Text;

            // Calc has to run before MapToControls, because the display reads the subtotals that
            // Calc produces.
            Calc();
            MapToControls();

            tbProzent.Focus();
        }

        /// <summary>
        /// Shows the article sum and fixed amounts as either gross or net values, depending on
        /// rbPreiseBrutto; percentages and subtotals are shown the same way in both modes.
        /// </summary>
        private void MapToControls()
        {
            if (rbPreiseBrutto.IsChecked.GetValueOrDefault())
            {
                tbArtikelsumme.Text = string.Format("{0:c2}", _dokument.ArtikelBrutto);
                tbFixbetrag.EditValue = FixbetragBrutto;
                tbFixbetrag2.EditValue = Fixbetrag2Brutto;
            }
            else
            {
                tbArtikelsumme.Text = string.Format("{0:c2}", _dokument.ArtikelNetto);
                tbFixbetrag.EditValue = FixbetragNetto;
                tbFixbetrag2.EditValue = Fixbetrag2Netto;
            }

            tbProzent.EditValue = Prozent;
            tbProzent2.EditValue = Prozent2;

            tbZwischensumme.Text = string.Format("{0:c2}", Zwischensumme);
            tbZwischensumme2.Text = string.Format("{0:c2}", Zwischensumme2);
            tbZwischensumme3.Text = string.Format("{0:c2}", Zwischensumme3);
            tbSummeNetto.Text = string.Format("{0:c2}", SummeNetto);
            tbEndsumme.Text = string.Format("{0:c2}", Endsumme);
        }

        /// <summary>
        /// Recomputes the document and the three subtotals from the current work properties; every
        /// edit handler calls it before MapToControls.
        /// </summary>
        internal void Calc()
        {
            // The amounts are written to the document on every call, so its own Calc(false) sees
            // the current values; only the gross fixed amounts are stored there.
            _dokument.ZuAbSchlagBetrag1 = Prozent;
            _dokument.ZuAbSchlagBetrag2 = FixbetragBrutto;
            _dokument.ZuAbSchlagBetrag3 = Prozent2;
            _dokument.ZuAbSchlagBetrag4 = Fixbetrag2Brutto;

            _dokument.Calc(false);

            // Example chain: base 200 and Prozent -0.1 give Zwischensumme 180, Fixbetrag -10 gives
            // 170, and Prozent2 0.02 gives 173.40. Null amounts count as 0, and the second fixed
            // amount does not enter this chain.
            if (rbPreiseBrutto.IsChecked.GetValueOrDefault())
            {
                var artikelsumme = _dokument.ArtikelBrutto;
                var prozent = _dokument.ArtikelBrutto * Prozent.GetValueOrDefault();
                Zwischensumme = artikelsumme + prozent;
                Zwischensumme2 = Zwischensumme.GetValueOrDefault() + FixbetragBrutto.GetValueOrDefault();
                Zwischensumme3 = Zwischensumme2 + Zwischensumme2.GetValueOrDefault() * Prozent2.GetValueOrDefault();
            }
            else
            {
                var artikelsumme = _dokument.ArtikelNetto;
                var prozent = _dokument.ArtikelNetto * Prozent.GetValueOrDefault();
                Zwischensumme = artikelsumme + prozent;
                Zwischensumme2 = Zwischensumme.GetValueOrDefault() + FixbetragNetto.GetValueOrDefault();
                Zwischensumme3 = Zwischensumme2.GetValueOrDefault() + Zwischensumme2.GetValueOrDefault() * Prozent2.GetValueOrDefault();
            }

            // The net and final totals come from the document's own calculation, not from the
            // subtotal chain above.
            SummeNetto = _dokument.GesamtPreisNetto;
            Endsumme = _dokument.GesamtPreisBrutto;
        }

        #endregion Init

        #region Button_Click

        /// <summary>
        /// Saves labels and amounts and closes the window with DialogResult true once UpdateAsync
        /// has completed; on failure the exception is logged and shown, and the window stays open.
        /// </summary>
        private async void BtnExitClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                // A label survives only when its amount exists, so a removed line does not leave
                // its text behind on the document.
                ProzentText = Prozent != null ? tbProzentText.Text : null;
                FixbetragText = FixbetragBrutto != null ? tbFixbetragText.Text : null;
                Prozent2Text = Prozent2 != null ? tbProzent2Text.Text : null;
                Fixbetrag2Text = Fixbetrag2Brutto != null ? tbFixbetrag2Text.Text : null;

                _dokument.ZuAbSchlagBetrag1 = Prozent;
                _dokument.ZuAbSchlagText1 = ProzentText;
                _dokument.ZuAbSchlagBetrag2 = FixbetragBrutto;
                _dokument.ZuAbSchlagText2 = FixbetragText;
                _dokument.ZuAbSchlagBetrag3 = Prozent2;
                _dokument.ZuAbSchlagText3 = Prozent2Text;
                _dokument.ZuAbSchlagBetrag4 = Fixbetrag2Brutto;
                _dokument.ZuAbSchlagText4 = Fixbetrag2Text;
                // Recalculating before the update makes the persisted totals match the final
                // amounts.
                _dokument.Calc(false);

                await DokumentDal.UpdateAsync(_dokument, null);

                DialogResult = true;
            }
            catch (Exception exception)
            {
                Common.HandleException(exception, true);
                Common.ShowExceptionMessageBox(exception);
            }
        }

        /// <summary>
        /// Closes the window with DialogResult false without calling DokumentDal.
        /// </summary>
        private void btnAbbruchClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                DialogResult = false;
            }
            catch (Exception exception)
            {
                Common.HandleException(exception, true);
                Common.ShowExceptionMessageBox(exception);
            }
        }

        #endregion Button_Click

        #region EditValueChanged

        /// <summary>
        /// Takes the first percentage as typed, applies the sign from its radio button, and
        /// refreshes totals and display.
        /// </summary>
        private void tbProzent_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            try
            {
                // Changes arriving while the editor lacks keyboard focus, such as EditValue
                // assigned by MapToControls, are ignored so they are not treated as user input; a
                // sender that is not a UIElement passes through.
                if (sender is UIElement element && !element.IsKeyboardFocusWithin)
                    return;

                Prozent = e.NewValue.ToDecimal();

                // The typed magnitude takes its sign from the radio button: with minus checked 5
                // becomes -5, and with plus checked -5 becomes 5.
                if (rbProzentMinus.IsChecked.GetValueOrDefault())
                {
                    if (Prozent > 0)
                        Prozent = -Prozent;
                }
                else
                {
                    if (Prozent < 0)
                        Prozent = -Prozent;
                }

                Calc();
                MapToControls();
            }
            catch (Exception exception)
            {
                Common.HandleException(exception, true);
                Common.ShowExceptionMessageBox(exception);
            }
        }

        /// <summary>
        /// Reads the first fixed amount as gross or net according to the display mode, applies the
        /// radio button's sign, and derives the other form.
        /// </summary>
        private void tbFixbetrag_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            try
            {
                if (sender is UIElement element && !element.IsKeyboardFocusWithin)
                    return;

                if (rbPreiseBrutto.IsChecked.GetValueOrDefault())
                {
                    FixbetragBrutto = e.NewValue.ToDecimal();

                    if (rbFixbetragMinus.IsChecked.GetValueOrDefault())
                    {
                        if (FixbetragBrutto > 0)
                            FixbetragBrutto = -FixbetragBrutto;
                    }
                    else
                    {
                        if (FixbetragBrutto < 0)
                            FixbetragBrutto = -FixbetragBrutto;
                    }

                    // In gross mode the net value follows by multiplying with the ratio, e.g.
                    // -11.90 * 0.8403 gives about -10.00.
                    FixbetragNetto = FixbetragBrutto * AnteilUst;
                }
                else
                {
                    FixbetragNetto = e.NewValue.ToDecimal();

                    if (rbFixbetragMinus.IsChecked.GetValueOrDefault())
                    {
                        if (FixbetragNetto > 0)
                            FixbetragNetto = -FixbetragNetto;
                    }
                    else
                    {
                        if (FixbetragNetto < 0)
                            FixbetragNetto = -FixbetragNetto;
                    }
                    // In net mode the gross value is recovered by dividing by the ratio, e.g. -10
                    // / 0.8403 gives about -11.90; a ratio of zero makes decimal division throw,
                    // which the catch reports, and a null ratio yields null.
                    FixbetragBrutto = FixbetragNetto / AnteilUst;
                }

                Calc();
                MapToControls();
            }
            catch (Exception exception)
            {
                Common.HandleException(exception, true);
                Common.ShowExceptionMessageBox(exception);
            }
        }

        #endregion EditValueChanged

        #region SelectedIndexChanged

        /// <summary>
        /// Clearing the label discards the first percentage; a non-blank label leaves the amount as
        /// it is and only recalculates.
        /// </summary>
        private void tbProzentText_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            try
            {
                if (sender is UIElement element && !element.IsKeyboardFocusWithin)
                    return;

                if (string.IsNullOrWhiteSpace(tbProzentText.Text))
                    Prozent = null;

                Calc();
                MapToControls();
            }
            catch (Exception exception)
            {
                Common.HandleException(exception, true);
                Common.ShowExceptionMessageBox(exception);
            }
        }

        private void tbFixbetragText_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            try
            {
                if (sender is UIElement element && !element.IsKeyboardFocusWithin)
                    return;

                // Clearing the label removes both the gross and the net amount.
                if (string.IsNullOrWhiteSpace(tbFixbetragText.Text))
                    FixbetragBrutto = FixbetragNetto = null;

                Calc();
                MapToControls();
            }
            catch (Exception exception)
            {
                Common.HandleException(exception, true);
                Common.ShowExceptionMessageBox(exception);
            }
        }

        #endregion SelectedIndexChanged

        #region Click

        /// <summary>
        /// Switches the display between gross and net; no stored amount changes, and MapToControls
        /// simply reloads the editors from the other set.
        /// </summary>
        private void rbPreiseClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                // The wait cursor is reset in the finally block, even when Calc or MapToControls
                // throws.
                Mouse.OverrideCursor = Cursors.Wait;
                
                Calc();
                MapToControls();
            }
            catch (Exception exception)
            {
                Common.HandleException(exception, true);
                Common.ShowExceptionMessageBox(exception);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Reapplies the first-line signs to both the first percentage and the first fixed amount,
        /// whichever radio button was clicked, using their absolute values.
        /// </summary>
        private void rbProzente_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (sender is UIElement element && !element.IsKeyboardFocusWithin)
                    return;

                if (rbProzentMinus.IsChecked.GetValueOrDefault())
                {
                    if (Prozent != null)
                        Prozent = -Math.Abs(Prozent.Value);
                }
                else
                {
                    if (Prozent != null)
                        Prozent = Math.Abs(Prozent.Value);
                }

                if (rbFixbetragMinus.IsChecked.GetValueOrDefault())
                {
                    if (FixbetragBrutto != null)
                    {
                        FixbetragBrutto = -Math.Abs(FixbetragBrutto.Value);
                        // The net amount is rederived from the re-signed gross amount, so both
                        // forms keep the same sign.
                        FixbetragNetto = FixbetragBrutto * AnteilUst;
                    }
                }
                else
                {
                    if (FixbetragBrutto != null)
                    {
                        FixbetragBrutto = Math.Abs(FixbetragBrutto.Value);
                        FixbetragNetto = FixbetragBrutto * AnteilUst;
                    }
                }

                Calc();
                MapToControls();
            }
            catch (Exception exception)
            {
                Common.HandleException(exception, true);
                Common.ShowExceptionMessageBox(exception);
            }
        }

        /// <summary>
        /// Does the same for the second line: it re-signs the second percentage and the second
        /// fixed amount from their radio buttons.
        /// </summary>
        private void rbProzente2_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (sender is UIElement element && !element.IsKeyboardFocusWithin)
                    return;

                if (rbProzent2Minus.IsChecked.GetValueOrDefault())
                {
                    if (Prozent2 != null)
                        Prozent2 = -Math.Abs(Prozent2.Value);
                }
                else
                {
                    if (Prozent2 != null)
                        Prozent2 = Math.Abs(Prozent2.Value);
                }

                if (rbFixbetrag2Minus.IsChecked.GetValueOrDefault())
                {
                    if (Fixbetrag2Brutto != null)
                    {
                        Fixbetrag2Brutto = -Math.Abs(Fixbetrag2Brutto.Value);

                        Fixbetrag2Netto = Fixbetrag2Brutto * AnteilUst;
                    }
                }
                else
                {
                    if (Fixbetrag2Brutto != null)
                    {
                        Fixbetrag2Brutto = Math.Abs(Fixbetrag2Brutto.Value);

                        // Keeps the second net amount in step with its re-signed gross amount.
                        Fixbetrag2Netto = Fixbetrag2Brutto * AnteilUst;
                    }
                }

                Calc();
                MapToControls();
            }
            catch (Exception exception)
            {
                Common.HandleException(exception, true);
                Common.ShowExceptionMessageBox(exception);
            }
        }

        #endregion Click

        #region 2. Rabatt

        /// <summary>
        /// Mirrors the first fixed-amount handler for the second amount; this amount affects only
        /// the document's totals, not the displayed subtotals.
        /// </summary>
        private void tbFixbetrag2_EditValueChanged(object pSender, DevExpress.Xpf.Editors.EditValueChangedEventArgs pE)
        {
            try
            {
                if (pSender is UIElement element && !element.IsKeyboardFocusWithin)
                    return;

                if (rbPreiseBrutto.IsChecked.GetValueOrDefault())
                {
                    Fixbetrag2Brutto = pE.NewValue.ToDecimal();

                    if (rbFixbetrag2Minus.IsChecked.GetValueOrDefault())
                    {
                        if (Fixbetrag2Brutto > 0)
                            Fixbetrag2Brutto = -Fixbetrag2Brutto;
                    }
                    else
                    {
                        if (Fixbetrag2Brutto < 0)
                            Fixbetrag2Brutto = -Fixbetrag2Brutto;
                    }

                    Fixbetrag2Netto = Fixbetrag2Brutto * AnteilUst;
                }
                else
                {
                    Fixbetrag2Netto = pE.NewValue.ToDecimal();

                    if (rbFixbetrag2Minus.IsChecked.GetValueOrDefault())
                    {
                        if (Fixbetrag2Netto > 0)
                            Fixbetrag2Netto = -Fixbetrag2Netto;
                    }
                    else
                    {
                        if (Fixbetrag2Netto < 0)
                            Fixbetrag2Netto = -Fixbetrag2Netto;
                    }
                    // Gross is recovered from net by dividing by the ratio; a ratio of zero
                    // throws, and the catch reports it.
                    Fixbetrag2Brutto = Fixbetrag2Netto / AnteilUst;
                }

                Calc();
                MapToControls();
            }
            catch (Exception exception)
            {
                Common.HandleException(exception, true);
                Common.ShowExceptionMessageBox(exception);
            }
        }

        /// <summary>
        /// Clearing the second fixed amount's label removes both its gross and its net value before
        /// recalculating.
        /// </summary>
        private void tbFixbetrag2Text_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            try
            {
                if (sender is UIElement element && !element.IsKeyboardFocusWithin)
                    return;

                if (string.IsNullOrWhiteSpace(tbFixbetrag2Text.Text))
                    Fixbetrag2Brutto = Fixbetrag2Netto = null;

                Calc();
                MapToControls();
            }
            catch (Exception exception)
            {
                Common.HandleException(exception, true);
                Common.ShowExceptionMessageBox(exception);
            }
        }

        /// <summary>
        /// Clearing the label discards the second percentage; otherwise the handler only
        /// recalculates.
        /// </summary>
        private void tbProzent2Text_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            try
            {
                if (sender is UIElement element && !element.IsKeyboardFocusWithin)
                    return;

                if (string.IsNullOrWhiteSpace(tbProzent2Text.Text))
                    Prozent2 = null;

                Calc();
                MapToControls();
            }
            catch (Exception exception)
            {
                Common.HandleException(exception, true);
                Common.ShowExceptionMessageBox(exception);
            }
        }

        /// <summary>
        /// Takes the second percentage as typed and applies the sign of its radio button; it is
        /// applied to Zwischensumme2 to give Zwischensumme3.
        /// </summary>
        private void tbProzent2_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            try
            {
                if (sender is UIElement element && !element.IsKeyboardFocusWithin)
                    return;

                Prozent2 = e.NewValue.ToDecimal();

                // With minus checked a positive entry is negated, and with plus checked a negative
                // entry is made positive.
                if (rbProzent2Minus.IsChecked.GetValueOrDefault())
                {
                    if (Prozent2 > 0)
                        Prozent2 = -Prozent2;
                }
                else
                {
                    if (Prozent2 < 0)
                        Prozent2 = -Prozent2;
                }

                Calc();
                MapToControls();
            }
            catch (Exception exception)
            {
                Common.HandleException(exception, true);
                Common.ShowExceptionMessageBox(exception);
            }
        }

        #endregion 2. Rabatt
    }
}
