/*
 * Moves values between the document form's controls and Dokument/Kunde objects, and renders the
 * preview report for the current document. RefreshReport picks the path by tab: tab 2 renders into
 * detailsVorschau through RefreshReportControl, and tab 3 calls ShowVorschauReport. MapDok and
 * MapKunde read the controls into a document or customer. MapDokToControls and MapKundeToControl
 * fill the controls back from a document or the selected customer. The product list handlers apply
 * a product to the selected position, or add it as a new position. The methods share the _isInit,
 * _allowReportRefresh, _currentReport, _reportDataSource and _isDirty fields of the class.
 */
#region

using SelroLor.AppDataSettings;
using SelroLor.DAL;
using SelroLor.Konfig;
using SelroLor.Reports;
using SelroLor.SubControls;
using SelroLor.UserControls.Localization;
using SelroLor.Windows;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.ComponentModel;
using MessageBox = SelroLor.Windows.MessageBox;
#endregion
namespace SelroLor.UserControls
{
    public partial class DokumentUserControl
    {

        #region Reporting

        private void RefreshReport()
        {
            // Until the control has finished initialising, refresh requests are dropped rather
            // than rendering against half-bound controls.
            if (!_isInit)
                return;
            // Only tab indexes 2 and 3 show a report, so selecting any other tab skips the
            // calculation and rendering cost entirely.
            if (panelsDocumentGroup.SelectedTabIndex != 2 && panelsDocumentGroup.SelectedTabIndex != 3)
                return;
            Common.Dbg("RefreshReport Start");
            if (panelsDocumentGroup.SelectedTabIndex == 2) RefreshReportControl(detailsVorschau);
            if (panelsDocumentGroup.SelectedTabIndex == 3) ShowVorschauReport();

            Common.Dbg("RefreshReport End");
        }

        /// <summary>
        /// Returns true only when no document is current and the preview was cleared; it returns
        /// false both when it skips early and after a full render.
        /// </summary>
        private bool RefreshReportControl(DokumentVorschauToolBar pDokumentVorschau)
        {
            Common.Dbg("RefreshReportControl Start");
            // With no DataContext, or while _allowReportRefresh is off, nothing is calculated and
            // the preview keeps whatever it last showed.
            if (DataContext == null || !_allowReportRefresh) return false;

            var vCurrentDokument = GetCurrentItem();

            if (vCurrentDokument == null)
            {
                // Clearing the source keeps the preview from still showing the previously rendered
                // document.
                pDokumentVorschau.documentPreviewControl.DocumentSource = null;
                return true;
            }

            ReportDokument vGenerateReportDokument = null;

            // The calculations and report object are built on a thread-pool thread while the UI
            // thread prepares the preview control; vGenerateReportDokument is written by the
            // closure and read only after Task.WaitAll below.
            var vTask = Task.Run(() =>
            {
                // Calc, CalcZahlungen and CalcUStItemList run before GenerateReportDokument, so
                // the report object is produced after the totals, payments and VAT list have been
                // recalculated.
                vCurrentDokument.Calc(false);
                vCurrentDokument.CalcZahlungen();
                vCurrentDokument.CalcUStItemList(false);
                vGenerateReportDokument = vCurrentDokument.GenerateReportDokument();
            });

            // A preview with no source yet is initialised with _currentReport; one already showing
            // a report only has its e-mail setup refreshed for the document's type.
            if (pDokumentVorschau.documentPreviewControl.DocumentSource == null)
                pDokumentVorschau.InitReport(_currentReport);
            else
                pDokumentVorschau.RefreshEmail((DokumentTyp)vCurrentDokument.Typ);

            // The shared data source is emptied first so it ends up holding exactly the one report
            // object added below.
            _reportDataSource.Clear();

            Common.Dbg("RefreshReportControl Start 2");
            ReportHelper.SetReportData(vCurrentDokument, _currentReport);
            // Blocks the UI thread until the background calculation finishes; an exception thrown
            // inside the task surfaces here wrapped in an AggregateException, and the report is
            // then not created.
            Task.WaitAll(vTask);
            _currentReport.DataSource = _reportDataSource;
            // The report object is added only after the task has completed, so the closure's
            // assignment is visible here.
            _reportDataSource.Add(vGenerateReportDokument);
            Common.Dbg("RefreshReportControl Start 3");
            pDokumentVorschau.CreateReport(_currentReport);
            Common.Dbg("RefreshReportControl End");
            return false;
        }
        #endregion
        #region Daten Mapping
        /// <summary>
        /// The three flags choose whether the subject, the four text blocks and the number/date
        /// group are copied; every field after them is copied on every call, and the method returns
        /// true on every path.
        /// </summary>
        private bool MapDok(Dokument pDokument, bool pCopyBetreff, bool pCopyTexte, bool pAllRest)
        {
            if (pCopyBetreff)
                pDokument.Betreff = tbBetreff.Text;
            if (pCopyTexte)
            {
                // A null editor text is stored as an empty string, so these four document texts
                // are never set to null here.
                pDokument.Kopftext = rtfKopftext.Text ?? string.Empty;
                pDokument.Haupttext = rtfHaupttext.Text ?? string.Empty;
                pDokument.Extratext = rtfExtratext.Text ?? string.Empty;
                pDokument.Schlusstext = rtfSchlusstext.Text ?? string.Empty;
            }
            if (pAllRest)
            {
                // Editor values go through the ToInteger/ToDateTime/ToDecimal conversions rather
                // than being cast, so the document receives typed values.
                pDokument.Nummer = tbNummer.EditValue.ToInteger();
                pDokument.Name = tbName.Text;
                pDokument.Datum = tbDatum.EditValue.ToDateTime();
                pDokument.Nextmahnung = tbNextmahnung.EditValue.ToDateTime();
                pDokument.Leistungsdatum = tbLeistungsdatum.EditValue.ToDateTime();
                pDokument.LeistungsdatumBis = tbLeistungsdatumBis.EditValue.ToDateTime();
                pDokument.Zahldatum = tbZahldatum.EditValue.ToDateTime();
            }
            // From here on fields are copied whatever the flags say; some go through CleanUp, with
            // or without an argument, while others are taken as typed.
            pDokument.Sachbearbeiter = tbSachbearbeiter.Text.CleanUp(0);
            pDokument.Referenz = tbReferenz.Text;
            pDokument.Uid = tbUid.Text.CleanUp(0);
            pDokument.KeineUSt = tbKeineUSt.IsChecked ?? false;
            pDokument.Kundenreferenz = tbKundenreferenz.Text;
            pDokument.Anrede = tbAnrede.Text.CleanUp();
            pDokument.Titel = tbTitel.Text.CleanUp();
            pDokument.Vorname = tbVorname.Text.CleanUp();
            pDokument.Nachname = tbNachname.Text.CleanUp();
            pDokument.Firma = tbFirma.Text;
            pDokument.Abteilung = tbAbteilung.Text;
            pDokument.LiefIstAdr = tbLiefIstAdr.IsChecked ?? false;
            pDokument.AdrStrasse = tbAdrStrasse.Text;
            pDokument.AdrPlz = tbAdrPlz.Text.CleanUp(0);
            pDokument.AdrOrt = tbAdrOrt.Text;
            pDokument.AdrLand = tbAdrLand.Text.CleanUp(0);
            pDokument.AdrPostfach = tbAdrPostfach.Text;
            pDokument.LiefStrasse = tbLiefStrasse.Text;
            pDokument.LiefPlz = tbLiefPlz.Text.CleanUp(0);
            pDokument.LiefOrt = tbLiefOrt.Text;
            pDokument.LiefLand = tbLiefLand.Text.CleanUp(0);
            pDokument.LiefPostfach = tbLiefPostfach.Text;
            pDokument.Feld1 = tbFeld1.Text;
            pDokument.Feld2 = tbFeld2.Text;
            pDokument.Feld3 = tbFeld3.Text;
            pDokument.Feld4 = tbFeld4.Text;
            pDokument.Feld5 = tbFeld5.Text;
            pDokument.Feld6 = tbFeld6.Text;
            pDokument.Feld7 = tbFeld7.Text;
            pDokument.Feld8 = tbFeld8.Text;
            pDokument.Datum1 = tbDate1.EditValue.ToDateTime();
            pDokument.Datum2 = tbDate2.EditValue.ToDateTime();
            pDokument.Datum3 = tbDate3.EditValue.ToDateTime();
            pDokument.Zahl1 = tbZahl1.EditValue.ToDecimal();
            pDokument.Zahl2 = tbZahl2.EditValue.ToDecimal();
            pDokument.Zahl3 = tbZahl3.EditValue.ToDecimal();
            pDokument.Zahl4 = tbZahl4.EditValue.ToDecimal();
            pDokument.Zahl5 = tbZahl5.EditValue.ToDecimal();
            pDokument.KundeFeld1 = cbKundeFeld1.Text;
            pDokument.KundeFeld2 = cbKundeFeld2.Text;
            pDokument.KundeFeld3 = cbKundeFeld3.Text;
            pDokument.KundeFeld4 = cbKundeFeld4.Text;
            pDokument.KundeFeld5 = cbKundeFeld5.Text;
            pDokument.KundeFeld6 = cbKundeFeld6.Text;
            pDokument.KundeFeld7 = cbKundeFeld7.Text;
            pDokument.KundeFeld8 = cbKundeFeld8.Text;
            pDokument.KundeZahl1 = tbKundeZahl1.EditValue.ToDecimal();
            pDokument.KundeZahl2 = tbKundeZahl2.EditValue.ToDecimal();
            pDokument.KundeZahl3 = tbKundeZahl3.EditValue.ToDecimal();
            pDokument.KundeZahl4 = tbKundeZahl4.EditValue.ToDecimal();
            pDokument.KundeZahl5 = tbKundeZahl5.EditValue.ToDecimal();
            pDokument.Kommentar = tbKommentar.Text;

            return true;
        }
        /// <summary>
        /// Copies the customer part of the form back into pKunde.
        /// </summary>
        private void MapKunde(Kunde pKunde)
        {
            // Unlike MapDok, the text fields are copied without CleanUp, and the five numbers are
            // parsed from DisplayText rather than taken from EditValue.
            pKunde.Anrede = tbAnrede.Text;
            pKunde.Titel = tbTitel.Text;
            pKunde.Vorname = tbVorname.Text;
            pKunde.Nachname = tbNachname.Text;
            pKunde.Firma = tbFirma.Text;
            pKunde.Abteilung = tbAbteilung.Text;
            pKunde.LiefIstAdr = tbLiefIstAdr.IsChecked ?? false;
            pKunde.KeineUSt = tbKeineUSt.IsChecked ?? false;
            pKunde.Uid = tbUid.Text;
            pKunde.Kundenreferenz = tbKundenreferenz.Text;
            pKunde.AdrStrasse = tbAdrStrasse.Text;
            pKunde.AdrPlz = tbAdrPlz.Text;
            pKunde.AdrOrt = tbAdrOrt.Text;
            pKunde.AdrLand = tbAdrLand.Text;
            pKunde.AdrPostfach = tbAdrPostfach.Text;
            pKunde.LiefStrasse = tbLiefStrasse.Text;
            pKunde.LiefPlz = tbLiefPlz.Text;
            pKunde.LiefOrt = tbLiefOrt.Text;
            pKunde.LiefLand = tbLiefLand.Text;
            pKunde.LiefPostfach = tbLiefPostfach.Text;
            pKunde.Feld1 = cbKundeFeld1.Text;
            pKunde.Feld2 = cbKundeFeld2.Text;
            pKunde.Feld3 = cbKundeFeld3.Text;
            pKunde.Feld4 = cbKundeFeld4.Text;
            pKunde.Feld5 = cbKundeFeld5.Text;
            pKunde.Feld6 = cbKundeFeld6.Text;
            pKunde.Feld7 = cbKundeFeld7.Text;
            pKunde.Feld8 = cbKundeFeld8.Text;
            pKunde.Zahl1 = tbKundeZahl1.DisplayText.ToDecimal();
            pKunde.Zahl2 = tbKundeZahl2.DisplayText.ToDecimal();
            pKunde.Zahl3 = tbKundeZahl3.DisplayText.ToDecimal();
            pKunde.Zahl4 = tbKundeZahl4.DisplayText.ToDecimal();
            pKunde.Zahl5 = tbKundeZahl5.DisplayText.ToDecimal();

        }

        #endregion
        #region Daten Mapping Controls
        private void MapDokToControls(Dokument pDok)
        {
            Common.Dbg("MapDokToControls Start ");
            // A null document leaves every control untouched, including the dirty flag.
            if (pDok == null)
                return;
            #region Dokumenttexte

            // The four text template pickers are reset so that no template appears selected for
            // the newly loaded document.
            cbKopftext.SelectedItem = null;
            cbHaupttext.SelectedItem = null;
            cbExtratext.SelectedItem = null;
            cbSchlusstext.SelectedItem = null;

            #endregion
            #region Dokumentfelder
            // The reverse of MapDok: every control MapDok reads shows the document's value.
            tbNummer.EditValue = pDok.Nummer;
            tbName.EditValue = pDok.Name;
            tbBetreff.EditValue = pDok.Betreff;
            tbDatum.EditValue = pDok.Datum;
            tbNextmahnung.EditValue = pDok.Nextmahnung;
            tbLeistungsdatum.EditValue = pDok.Leistungsdatum;
            tbLeistungsdatumBis.EditValue = pDok.LeistungsdatumBis;
            tbZahldatum.EditValue = pDok.Zahldatum;
            // The four text blocks are loaded with SetRtfText, while every other field is assigned
            // through EditValue or IsChecked.
            rtfKopftext.SetRtfText(pDok.Kopftext);
            rtfHaupttext.SetRtfText(pDok.Haupttext);
            rtfExtratext.SetRtfText(pDok.Extratext);
            rtfSchlusstext.SetRtfText(pDok.Schlusstext);
            tbSachbearbeiter.EditValue = pDok.Sachbearbeiter;
            tbReferenz.EditValue = pDok.Referenz;
            tbUid.EditValue = pDok.Uid;
            // A null KeineUSt or LiefIstAdr on the document shows as an unchecked box, and MapDok
            // later writes false back for it.
            tbKeineUSt.IsChecked = pDok.KeineUSt ?? false;
            tbKundenreferenz.EditValue = pDok.Kundenreferenz;
            tbAnrede.EditValue = pDok.Anrede;
            tbTitel.EditValue = pDok.Titel;
            tbVorname.EditValue = pDok.Vorname;
            tbNachname.EditValue = pDok.Nachname;
            tbFirma.EditValue = pDok.Firma;
            tbAbteilung.EditValue = pDok.Abteilung;
            tbLiefIstAdr.IsChecked = pDok.LiefIstAdr ?? false;
            tbAdrStrasse.EditValue = pDok.AdrStrasse;
            tbAdrPlz.EditValue = pDok.AdrPlz;
            tbAdrOrt.EditValue = pDok.AdrOrt;
            tbAdrLand.EditValue = pDok.AdrLand;
            tbAdrPostfach.EditValue = pDok.AdrPostfach;
            tbLiefStrasse.EditValue = pDok.LiefStrasse;
            tbLiefPlz.EditValue = pDok.LiefPlz;
            tbLiefOrt.EditValue = pDok.LiefOrt;
            tbLiefLand.EditValue = pDok.LiefLand;
            tbLiefPostfach.EditValue = pDok.LiefPostfach;
            tbFeld1.EditValue = pDok.Feld1;
            tbFeld2.EditValue = pDok.Feld2;
            tbFeld3.EditValue = pDok.Feld3;
            tbFeld4.EditValue = pDok.Feld4;
            tbFeld5.EditValue = pDok.Feld5;
            tbFeld6.EditValue = pDok.Feld6;
            tbFeld7.EditValue = pDok.Feld7;
            tbFeld8.EditValue = pDok.Feld8;
            tbDate1.EditValue = pDok.Datum1;
            tbDate2.EditValue = pDok.Datum2;
            tbDate3.EditValue = pDok.Datum3;
            tbZahl1.EditValue = pDok.Zahl1;
            tbZahl2.EditValue = pDok.Zahl2;
            tbZahl3.EditValue = pDok.Zahl3;
            tbZahl4.EditValue = pDok.Zahl4;
            tbZahl5.EditValue = pDok.Zahl5;
            cbKundeFeld1.EditValue = pDok.KundeFeld1;
            cbKundeFeld2.EditValue = pDok.KundeFeld2;
            cbKundeFeld3.EditValue = pDok.KundeFeld3;
            cbKundeFeld4.EditValue = pDok.KundeFeld4;
            cbKundeFeld5.EditValue = pDok.KundeFeld5;
            cbKundeFeld6.EditValue = pDok.KundeFeld6;
            cbKundeFeld7.EditValue = pDok.KundeFeld7;
            cbKundeFeld8.EditValue = pDok.KundeFeld8;
            tbKundeZahl1.EditValue = pDok.KundeZahl1;
            tbKundeZahl2.EditValue = pDok.KundeZahl2;
            tbKundeZahl3.EditValue = pDok.KundeZahl3;
            tbKundeZahl4.EditValue = pDok.KundeZahl4;
            tbKundeZahl5.EditValue = pDok.KundeZahl5;
            tbKommentar.EditValue = pDok.Kommentar;
            tbHistorie.EditValue = pDok.Historie;
            tbKundeName.Text = pDok.KundenBezeichnung;
            // The attachment control is given the document's Anhang directly.
            AttachmentCtrl.Attachments = pDok.Anhang;
            #endregion
            #region Positionen
            // The position editors are emptied before the new position list is bound.
            ClearPositionControls();
            // The list is swapped without storing the cleared editors into the position that is
            // left; a position still selected in the new list is shown again, so no save writes
            // empty editors into it.
            positionenLb.SelectionChanged -= PositionenLbSelectionChanged;
            positionenLb.ItemsSource = pDok.PositionList;
            positionenLb.SelectionChanged += PositionenLbSelectionChanged;
            // When the newly bound list still has a selected position, that position's values are
            // loaded into the editors just emptied.
            if (positionenLb.SelectedItem is Position vSelectedPosition)
                MapPositionToControls(vSelectedPosition);
            #endregion

            // The customer is looked up by KundeID twice, once for the list selection and once for
            // the header; when no customer matches, the list is not scrolled.
            KundeListBox.SelectedItem = AppDataSettings.AppData.KundeList.Get(pDok.KundeID);
            MapKundeToHeader(AppDataSettings.AppData.KundeList.Get(pDok.KundeID));
            if (KundeListBox.SelectedItem != null)
                KundeListBox.ScrollIntoView(KundeListBox.SelectedItem);

            // The dirty flag is cleared last, so the form counts as unchanged right after a
            // document has been loaded.
            _isDirty = false;

            Common.Dbg("MapDokToControls End");
        }
        private void ProduktListBox_OnSelectionChanged(object pSender, SelectionChangedEventArgs pE)
        {
            // In the designer the handler does nothing, since no product data is available there.
            if (DesignerProperties.GetIsInDesignMode(this))
                return;
            try
            {
                // The wait cursor set here is reset in the finally block on every exit, including
                // the early returns.
                Mouse.OverrideCursor = Cursors.Wait;

                if (!(ProduktListBox.SelectedItem is Produkt vProdukt))
                    return;
                // A selection change while the list lacks keyboard focus, such as one set from
                // code, does not overwrite the current position.
                if (!ProduktListBox.IsKeyboardFocusWithin)
                    return;
                // QueuePositionUnDo runs before MapProdukt changes the position's values.
                QueuePositionUnDo();
                MapProdukt(vProdukt);
                RenewPositionDisplayText();
                // The form is marked dirty only when a position was actually selected to receive
                // the product.
                if (positionenLb.SelectedItem != null) _isDirty = true;

            }
            catch (Exception vException)
            {
                Common.HandleException(vException);
                Common.ShowExceptionMessageBox(vException);
            }
            finally
            {
                SetMouseNull();
            }
        }
        /// <summary>
        /// As an async void handler it must catch everything itself; any exception, including one
        /// from the awaited PositionDazu, is handled and shown here.
        /// </summary>
        private async void ProduktListBox_OnMouseDoubleClick(object pSender, MouseButtonEventArgs pE)
        {
            try
            {
                if (pSender is UIElement vElement && vElement.IsFocused)
                    Mouse.OverrideCursor = Cursors.Wait;
                // The product is added only when the clicked element's DataContext differs from
                // the list's own; a double-click on the list's empty area or frame, where both
                // share the list's DataContext, does nothing.
                if (pE.OriginalSource is FrameworkElement
                        vOriginalSource &&
                    pE.Source is FrameworkElement vSource &&
                    vOriginalSource.DataContext != vSource.DataContext)
                {
                    if (!(ProduktListBox.SelectedItem is Produkt vProdukt))
                        return;
                    MapProdukt(vProdukt);
                    // The product is mapped into the editors first and then added as a new
                    // position.
                    await PositionDazu(vProdukt);
                    // After the position has been added, the form is treated as unchanged.
                    _isDirty = false;
                }

            }
            catch (Exception vException)
            {
                Common.HandleException(vException);
                Common.ShowExceptionMessageBox(vException);
            }
            finally
            {
                if (pSender is UIElement vElement && vElement.IsFocused)
                    SetMouseNull();
            }
        }

        /// <summary>
        /// Returns whether pKunde may be applied: true for a null customer, when no document is
        /// current, when the document has no KundeID, or when the IDs match; only a different
        /// existing customer asks the user, and Yes means true.
        /// </summary>
        private bool CheckOverwriteKunde(Kunde pKunde)
        {
            if (pKunde == null)
                return true;
            var vCurrent = GetCurrentItem();
            if (vCurrent != null)
            {

                if (vCurrent.KundeID != null)
                {
                    if (vCurrent.KundeID != pKunde.ID)
                    {
                        return MessageBox.ShowQuestion(DokumentUserControlResource.OverwriteExistingCustomer,
                                   DokumentUserControlResource.OverwriteCustomer) ==
                               MessageBoxResult.Yes;
                    }
                }
            }
            return true;
        }

        private void MapKundeToControl()
        {
            // Without a Kunde selected in the list, no control is changed.
            if (!(KundeListBox.SelectedItem is Kunde vKunde))
                return;

            // With the delivery-address flag checked, the delivery tab (index 1) shown and all
            // five delivery fields blank, only the customer's main address is copied into the
            // delivery fields and the method ends; filling any one field, e.g. only the postal
            // code, falls through to the full overwrite below.
            if (tbLiefIstAdr.IsChecked.GetValueOrDefault(false)
                && KundeTabControl.SelectedTabIndex == 1
                && string.IsNullOrWhiteSpace(tbLiefStrasse.EditValue.ToNullString())
                && string.IsNullOrWhiteSpace(tbLiefPlz.EditValue.ToNullString())
                && string.IsNullOrWhiteSpace(tbLiefOrt.EditValue.ToNullString())
                && string.IsNullOrWhiteSpace(tbLiefLand.EditValue.ToNullString())
                && string.IsNullOrWhiteSpace(tbLiefPostfach.EditValue.ToNullString()))
            {
                tbLiefStrasse.EditValue = vKunde.AdrStrasse;
                tbLiefPlz.EditValue = vKunde.AdrPlz;
                tbLiefOrt.EditValue = vKunde.AdrOrt;
                tbLiefLand.EditValue = vKunde.AdrLand;
                tbLiefPostfach.EditValue = vKunde.AdrPostfach;
                return;
            }
            // Otherwise every customer field on the form is overwritten, replacing anything typed
            // for the previous customer.
            tbAnrede.EditValue = vKunde.Anrede;
            tbTitel.EditValue = vKunde.Titel;
            tbVorname.EditValue = vKunde.Vorname;
            tbNachname.EditValue = vKunde.Nachname;
            tbFirma.EditValue = vKunde.Firma;
            tbAbteilung.EditValue = vKunde.Abteilung;
            tbUid.EditValue = vKunde.Uid;
            tbKeineUSt.IsChecked = vKunde.KeineUSt ?? false;
            tbAdrStrasse.EditValue = vKunde.AdrStrasse;
            tbAdrPlz.EditValue = vKunde.AdrPlz;
            tbAdrOrt.EditValue = vKunde.AdrOrt;
            tbAdrLand.EditValue = vKunde.AdrLand;
            tbAdrPostfach.EditValue = vKunde.AdrPostfach;
            tbLiefStrasse.EditValue = vKunde.LiefStrasse;
            tbLiefPlz.EditValue = vKunde.LiefPlz;
            tbLiefOrt.EditValue = vKunde.LiefOrt;
            tbLiefLand.EditValue = vKunde.LiefLand;
            tbLiefPostfach.EditValue = vKunde.LiefPostfach;
            tbLiefIstAdr.IsChecked = vKunde.LiefIstAdr ?? false;
            // When the customer has no separate delivery address, the view switches back to the
            // main address tab, index 0.
            if (!tbLiefIstAdr.IsChecked.GetValueOrDefault(false))
            {
                if (KundeTabControl.SelectedTabIndex != 0)
                    KundeTabControl.SelectedTabIndex = 0;
            }

            tbKundenreferenz.EditValue = vKunde.Kundenreferenz;
            cbKundeFeld1.Text = vKunde.Feld1;
            cbKundeFeld2.Text = vKunde.Feld2;
            cbKundeFeld3.Text = vKunde.Feld3;
            cbKundeFeld4.Text = vKunde.Feld4;
            cbKundeFeld5.Text = vKunde.Feld5;
            cbKundeFeld6.Text = vKunde.Feld6;
            cbKundeFeld7.Text = vKunde.Feld7;
            cbKundeFeld8.Text = vKunde.Feld8;
            tbKundeZahl1.EditValue = vKunde.Zahl1;
            tbKundeZahl2.EditValue = vKunde.Zahl2;
            tbKundeZahl3.EditValue = vKunde.Zahl3;
            tbKundeZahl4.EditValue = vKunde.Zahl4;
            tbKundeZahl5.EditValue = vKunde.Zahl5;
            cbKundeFeld6.Text = vKunde.Feld6;
            cbKundeFeld7.Text = vKunde.Feld7;
            cbKundeFeld8.Text = vKunde.Feld8;
            // The due date comes from the customer's Zahlungsziel: if GetTageFromRegEx yields 14
            // and the document date is 1 March, Nextmahnung becomes 15 March; a null result clears
            // the field.
            var vFaelligDatum = Common.GetTageFromRegEx(vKunde.Zahlungsziel);
            if (vFaelligDatum != null)
            {
                tbNextmahnung.EditValue = tbDatum.DateTime.AddDays((int)vFaelligDatum);
            }
            else
            {
                tbNextmahnung.EditValue = null;
            }

            if (AppDataSettings.AppSettings.UseAutoZahlungsziel)
            {
                // The first text whose name starts with the customer's Zahlungsziel
                // (case-insensitive) for the current document type and of type Extratext replaces
                // the Extratext; a null Zahlungsziel matches nothing and leaves the text
                // unchanged.
                var vAutoZahlungsziel =
                    AppDataSettings.AppData.DokTextList.Find(pX => vKunde.Zahlungsziel != null
                        && pX.Name.ToLower().StartsWith(vKunde.Zahlungsziel.ToLower())
                        && pX.DokumentTyp == (int)_currentDokumentTyp
                        && pX.TextTyp == (int)DokumentTextTyp.Extratext);
                if (vAutoZahlungsziel != null)
                    rtfExtratext.RtfText = vAutoZahlungsziel.Text;
            }

            // The product list is rebound for this customer's ID, with null passed as the first
            // argument.
            DataBindProdukt(null, vKunde.ID);
        }
        #endregion
        /// <summary>
        /// The preview report's file name is the text of the report name combo box with the .repx
        /// extension appended.
        /// </summary>
        public string CurrentVorschauReportName => $"{cbReportName.Text}.repx";

        private decimal? PositionEinkaufspreis { get; set; }
    }
}
