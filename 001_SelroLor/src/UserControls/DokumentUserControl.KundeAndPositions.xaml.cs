/*
 * Drives the customer and line-item parts of the document editor. Customer buttons open a modal
 * KundeEditWindow, re-read changed customers, rebind and reselect the list. OverwriteKunde then
 * copies the chosen customer into the header boxes and, when editable, into the stored document.
 * Save, delete and new-document handlers persist through DokumentDal and rebind through
 * DataBinAsync. Position handlers move values between the editor controls and Position objects and
 * show a contribution margin. Most handlers set a wait cursor and clear it in a finally block;
 * _isDirty, _allowReportRefresh and _tmpPositionProduktId are the shared state.
 */
namespace SelroLor.UserControls
{
    #region Using

    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    using DevExpress.Mvvm;

    using SelroLor.AppDataSettings;
    using SelroLor.DAL;
    using SelroLor.Forms;
    using SelroLor.Konfig;
    using SelroLor.UserControls.Localization;
    using SelroLor.Windows;
    using MessageBox = SelroLor.Windows.MessageBox;

    #endregion

    /// <summary>
    /// Interaction logic for DokumentUserControl.xaml
    /// </summary>
    public partial class DokumentUserControl : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// If the recycle bin view is still open when the control unloads, it is closed through the
        /// same handler as its close button, with null sender and args.
        /// </summary>
        private void DokumentUserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            if (IsRecycleBinActive)
            {
                BtnCloseRecycleBinClick(null, null);
            }
        }

        #region Event NotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged with the given property name; does nothing when no handler is
        /// attached.
        /// </summary>
        private void NotifyPropertyChanged(string pInfo)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(pInfo));
            }
        }

        #endregion

        #region ShowControl-Event

        /// <summary>
        /// Exposes the routed event LoadControl as a CLR event, so handlers added here receive the
        /// ShowEventsArgs that BtnKundeOpenClick raises with RaiseEvent.
        /// </summary>
        public event ShowEventHandler ShowControl
        {
            add
            {
                AddHandler(LoadControl, value);
            }
            remove
            {
                RemoveHandler(LoadControl, value);
            }
        }

        #endregion

        /// <summary>
        /// Creates a default customer, fills it through MapKunde and edits it in a modal window
        /// owned by this control's window.
        /// </summary>
        private async void BtnKundeNewClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                var vKunde = KundeDal.CreateDefault();

                MapKunde(vKunde);

                var vForm = new KundeEditWindow { Owner = Window.GetWindow(this) };
                vForm.SetDataContext(vKunde);
                vForm.ShowDialog();

                if (vForm.IsSaved)
                {
                    Mouse.OverrideCursor = Cursors.Wait;

                    // DataContext is read back after the dialog; if it is not a Kunde, the ID
                    // passed on is null and OverwriteKunde only clears the header.
                    var vInsideKunde = vForm.DataContext as Kunde;
                    // Changed customers are re-read before DataBindKunde so the list already holds
                    // the new customer when SetSelectedKunde looks it up by ID.
                    await AppData.ReadChangedKundeAsync();
                    DataBindKunde();
                    SetSelectedKunde(vInsideKunde?.ID);
                    await OverwriteKunde(vInsideKunde);
                }
                else
                {
                    // On cancel the shared customer-number counter is stepped back by one, giving
                    // back the number of the unsaved customer.
                    AppSettings.Kundennummer--;
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and shown to the user; the finally block clears the wait
                // cursor whether the dialog was saved, cancelled or failed.
                Common.HandleException(ex);
                Common.ShowExceptionMessageBox(ex);
            }
            finally
            {
                SetMouseNull();
            }
        }

        private async void BtnKundeEditClick(object pSender, RoutedEventArgs pE)
        {
            await KundeEdit();
        }

        /// <summary>
        /// Does nothing unless the customer list has a Kunde selected; after a save it refreshes,
        /// reselects and writes the customer into the document in the same order as for a new
        /// customer.
        /// </summary>
        private async Task KundeEdit()
        {
            if (KundeListBox.SelectedItem is Kunde vKunde)
            {
                var vForm = new KundeEditWindow { Owner = Window.GetWindow(this) };
                vForm.SetDataContext(vKunde);
                vForm.ShowDialog();

                if (vForm.IsSaved)
                {
                    // There is no catch here, so an exception reaches the caller after the cursor
                    // is reset.
                    try
                    {
                        Mouse.OverrideCursor = Cursors.Wait;

                        await AppData.ReadChangedKundeAsync();
                        DataBindKunde();
                        SetSelectedKunde(vKunde.ID);
                        await OverwriteKunde(vKunde);
                    }
                    finally
                    {
                        SetMouseNull();
                    }
                }
                else
                {
                    // Wenn abgebrochen wurde, die Kundennummer wieder installieren
                    if (vKunde.ID == Guid.Empty)
                    {
                        // Only a customer whose ID is still Guid.Empty gives its number back;
                        // cancelling the edit of a stored customer leaves the counter alone.
                        AppSettings.Kundennummer--;
                    }
                }
            }
        }

        /// <summary>
        /// Offers to save a changed document first, then asks the host through the LoadControl
        /// routed event to show the customer control.
        /// </summary>
        private async void BtnKundeOpenClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                // Wenn ein Dokument geändert wurde, das Speichern des Dokument anbieten
                await AskSaveIfDirty(false, true);

                var vSelectedKunde = KundeListBox.SelectedItem as Kunde;

                var vArgs = new ShowEventsArgs
                {
                    ControlType = ControlType.KundeControl,
                    // Um im KundenControl zu erkennen wer angezeigt werden soll
                    CallingControl = Helpers.GetUserControlName(_currentDokumentTyp),
                    Action = ControlAction.ActionOpen,
                    RoutedEvent = LoadControl
                };

                // OpenId is set only when a customer is selected; otherwise the event carries no
                // customer to open.
                if (vSelectedKunde != null)
                {
                    vArgs.OpenId = vSelectedKunde.ID;
                }

                RaiseEvent(vArgs);
            }
            catch (Exception ex)
            {
                Common.HandleException(ex);
            }
            finally
            {
                SetMouseNull();
            }
        }

        /// <summary>
        /// Copies the current customer into the document, but only when CheckOverwriteKunde returns
        /// true for it.
        /// </summary>
        private async void BtnKundeUebernahmeClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                var vCurrentKunde = GetCurrentKunde();

                if (CheckOverwriteKunde(vCurrentKunde))
                {
                    Mouse.OverrideCursor = Cursors.Wait;
                    await OverwriteKunde(vCurrentKunde);
                }
            }
            catch (Exception ex)
            {
                Common.HandleException(ex);
            }
            finally
            {
                SetMouseNull();
            }
        }

        /// <summary>
        /// Always refreshes the header; the document itself is changed and stored only when a
        /// customer and a current document exist and the control is not ReadOnly.
        /// </summary>
        private async Task OverwriteKunde(Kunde vCurrentKunde)
        {
            MapKundeToHeader(vCurrentKunde);

            var vDokument = GetCurrentItem();

            if (vCurrentKunde != null
                && vDokument != null
                && !ReadOnly)
            {
                // Edits in the form are kept; the customer's address, terms and products follow.
                MapDok(vDokument, true, true, true);
                // The form is mapped into the document before the customer values are inserted,
                // then shown again and mapped back once more before UpdateAsync, so the stored
                // document holds both the form edits and the customer data.
                DokumentDal.InsertKundeValuesToDokument(vCurrentKunde, vDokument);
                MapDokToControls(vDokument);
                MapKundeToControl();
                MapDok(vDokument, false, true, true);
                await DokumentDal.UpdateAsync(vDokument);
            }
        }

        /// <summary>
        /// The header boxes show the customer; OverwriteKunde and MapDokToControls fill them.
        /// </summary>
        private void MapKundeToHeader(Kunde vCurrentKunde)
        {
            // A null customer empties every header box. Bearbeiter and Ansprechpartner both come
            // from the customer's Ansprechpartner.
            HeaderTextEditBearbeiter.Text = vCurrentKunde?.Ansprechpartner;
            HeaderTextEditKunde.Text = vCurrentKunde?.AnredeNameTitel;

            HeaderTextEditKundennr.Text = vCurrentKunde?.Kundennummer?.ToString();
            HeaderTextEditStrasse.Text = vCurrentKunde?.AdrStrasse;
            // Null parts format as empty text and Trim removes the leftover space: Plz "10115"
            // with Ort null gives "10115", both null give "".
            HeaderTextEditPlzOrt.Text = vCurrentKunde == null ? null : $"{vCurrentKunde.AdrPlz} {vCurrentKunde.AdrOrt}".Trim();

            HeaderTextEditZusatz.Text = vCurrentKunde?.Abteilung;
            HeaderTextEditTelefon.Text = vCurrentKunde?.Telefon;
            HeaderTextEditEmail.Text = vCurrentKunde?.Email;

            var vAnsprechpartner = vCurrentKunde?.Ansprechpartner;
            // Blank or whitespace contacts give "", otherwise the name is prefixed, e.g. "X"
            // becomes "z.Hd X".
            HeaderTextEditAnsprechpartner.Text = string.IsNullOrWhiteSpace(vAnsprechpartner)
                                                     ? ""
                                                     : $"z.Hd {vAnsprechpartner}";

            HeaderTextEditKundenwahl.Text = vCurrentKunde?.Typ;
        }

        /// <summary>
        /// Links the selected customer to the current document only when the document has no
        /// KundeID yet; an existing link is never replaced here.
        /// </summary>
        private async void BtnKundeZuordnungAddClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                var vDokument = GetCurrentItem();

                if (vDokument == null)
                {
                    return;
                }

                if (vDokument.KundeID == null && KundeListBox.SelectedItem is Kunde vKunde)
                {
                    vDokument.KundeID = vKunde.ID;

                    await Save();
                }
            }
            catch (Exception ex)
            {
                Common.HandleException(ex);
                Common.ShowExceptionMessageBox(ex);
            }
        }

        private async void BtnSaveClick(object pSender, RoutedEventArgs pE)
        {
            await Save();
        }

        /// <summary>
        /// Does nothing without a current document; errors are logged but not shown to the user.
        /// </summary>
        private async Task Save()
        {
            try
            {
                var vDok = GetCurrentItem();

                if (vDok == null)
                {
                    return;
                }

                // The selected position is kept because DataBinAsync rebinds the list; SetPosition
                // later finds it again by ID in the new items.
                Mouse.OverrideCursor = Cursors.Wait;

                // Ausgewählte Position merken und später wieder setzen
                var vSelectedPosition = (Position)positionenLb.SelectedItem;

                // Editor-Modus (Dokument-Steps) Position speichern
                if (dgSteps.SelectedTabIndex == 1)
                {
                    // Position immer zuerst speichern
                    await SavePosition();
                }

                // Dokument speichert jetzt die Summen der Mwst und Preise selber
                // Deshalb muss es an letzter Stelle gespeichert werden
                // Und mit Update die Datenbank neu gelesen werden
                await SaveDokument(vDok);

                // The dirty flag is cleared after the save succeeded and before rebinding, so an
                // exception in the save leaves it set.
                _isDirty = false;

                // The rebind is given the saved document's ID.
                await DataBinAsync(true, vDok.ID);

                // Editor anzeigen, ...
                if (dgSteps.SelectedTabIndex == 1)
                {
                    // ... ausgewaehlte Position wieder auswählen
                    DataBindProdukt(ProduktListBox.SelectedItem as Produkt);
                    // Restored only in editor mode (tab 1), after the product list has been
                    // rebound for the selected product.
                    SetPosition(vSelectedPosition);
                }
            }
            catch (Exception ex)
            {
                Common.HandleException(ex);
            }
            finally
            {
                SetMouseNull();
            }
        }

        /// <summary>
        /// Deletes every selected document after a Yes/No question; an empty selection or any
        /// answer other than Yes leaves everything unchanged.
        /// </summary>
        private async void BtnDeleteClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                var vElems = GetSelectedItems().ToArray();

                if (vElems.Length == 0)
                {
                    return;
                }

                var vSb = CreateDeleteQuestionString(vElems);

                var vMsg = new MessageBox(Window.GetWindow(this),
                                          vSb,
                                          DokumentUserControlResource.DeleteDokuments,
                                          "",
                                          MessageBoxButton.YesNo,
                                          MessageBoxImage.Question,
                                          MessageBoxResult.Yes);

                if (vMsg.ShowQuestionWithCheckBox(
                        DokumentUserControlResource.LagerVerändern,
                        _currentDokumentTyp) != MessageBoxResult.Yes)
                {
                    return;
                }

                // The stock checkbox is stored in UserSettings.ChangeStock and saved before
                // DeleteAsync runs; a null checkbox state keeps the previous setting.
                if (vMsg.CbxIsChecked != null)
                {
                    UserSettings.ChangeStock = (bool)vMsg.CbxIsChecked;
                    UserSettings.Save();
                }

                Common.Dbg("BtnDeleteClick Start");

                Mouse.OverrideCursor = Cursors.Wait;

                // Report refresh is switched off while deleting and rebinding, then switched on
                // again before a single explicit RefreshReport.
                _allowReportRefresh = false;

                await DokumentDal.DeleteAsync(vElems);

                // DataBinding passiert hier oft
                await DataBinAsync(false);
                DataBindProdukt(ProduktListBox.SelectedItem as Produkt);

                _allowReportRefresh = true;

                RefreshReport();

                mainDataGrid.UnselectAll();

                Common.Dbg("BtnDeleteClick End");
            }
            catch (Exception ex)
            {
                Common.HandleException(ex);
            }
            finally
            {
                SetMouseNull();
            }
        }

        /// <summary>
        /// Clears the position editor and search filters, creates a document of the current type
        /// and rebinds with that document's ID, refreshing the Dokument and Einstellung caches.
        /// </summary>
        private async void BtnNewClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;

                ClearPositionControls();
                ResetSearchFilters();

                var vItem = await DokumentDal.CreateAsync(_currentDokumentTyp);

                await DataBinAsync(true, vItem.ID, false, AppData.CacheToRefresh.Dokument, AppData.CacheToRefresh.Einstellung);

                SetPanel(2, 0);
                // The tab may not change (or raise no change before the control is shown), so the
                // preview is refreshed here.
                RefreshReport();
            }
            catch (Exception ex)
            {
                Common.HandleException(ex);
            }
            finally
            {
                // Same as SetMouseNull.
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Copies every position editor control into the given position and always returns true.
        /// </summary>
        private bool MapPostionFromControls(Position pOsition)
        {
            // The multiplier 1 turns the VAT rate into a gross factor: with Ustprozent 0.19 the
            // factor is 1.19.
            const int vMwstMultiplikator = 1;

            pOsition.ProduktID = _tmpPositionProduktId;

            // Feldelemente auslesen
            pOsition.Feld1 = cbFeldPos1.DisplayText;
            pOsition.Feld2 = cbFeldPos2.DisplayText;
            pOsition.Feld3 = cbFeldPos3.DisplayText;
            pOsition.Feld4 = cbFeldPos4.DisplayText;
            pOsition.Feld5 = cbFeldPos5.DisplayText;
            pOsition.Feld6 = cbFeldPos6.DisplayText;
            pOsition.Feld7 = cbFeldPos7.DisplayText;
            pOsition.Feld8 = cbFeldPos8.DisplayText;

            pOsition.Zahl1 = tbZahlPos1.EditValue.ToDecimal();
            pOsition.Zahl2 = tbZahlPos2.EditValue.ToDecimal();
            pOsition.Zahl3 = tbZahlPos3.EditValue.ToDecimal();
            pOsition.Zahl4 = tbZahlPos4.EditValue.ToDecimal();
            pOsition.Zahl5 = tbZahlPos5.EditValue.ToDecimal();

            pOsition.Datum1 = tbPosDatum1.EditValue.ToDateTime();
            pOsition.Datum2 = tbPosDatum2.EditValue.ToDateTime();
            pOsition.Datum3 = tbPosDatum3.EditValue.ToDateTime();

            pOsition.Kategorie = tbHauptgruppe.Text;

            pOsition.Name = tbPositionName.Text;

            pOsition.Menge = tbMenge.EditValue.ToDecimal();

            pOsition.Einheit = tbEinheit.Text;

            pOsition.Beschreibung = rtfProdukt.Text;

            pOsition.Rabattprozent = tbRabatt.EditValue.ToDecimal();

            if (pOsition.Rabattprozent != null)
            {
                // The discount is stored as a magnitude, so an entered -5 becomes 5.
                pOsition.Rabattprozent = Math.Abs((decimal)pOsition.Rabattprozent);
            }

            var vUstProzent = cbUst.SelectedItem as Ust;
            pOsition.Ustprozent = vUstProzent?.Prozent;

            // With no VAT entry selected the application's standard rate is used.
            if (pOsition.Ustprozent is null)
            {
                pOsition.Ustprozent = AppSettings.StandardUst;
            }

            // Preis speichern
            if (AppSettings.PreiseSindBrutto)
            {
                // In gross mode the entered price is Brutto and Netto is derived through
                // Helpers.Divide by 1 + Ustprozent.
                pOsition.Brutto = tbPreis.EditValue.ToDecimal();
                pOsition.Netto = Helpers.Divide(pOsition.Brutto, vMwstMultiplikator + pOsition.Ustprozent, vMwstMultiplikator);
                pOsition.IstPreisBrutto = true;
            }
            else
            {
                pOsition.Netto = tbPreis.EditValue.ToDecimal();
                // In net mode Brutto is Netto times the gross factor: 100 at 0.19 gives 119; a
                // null price or rate gives null through lifted arithmetic.
                pOsition.Brutto = pOsition.Netto * (vMwstMultiplikator + pOsition.Ustprozent);
                pOsition.IstPreisBrutto = false;
            }

            pOsition.Aufmass = tbAufmasz.DisplayText;
            pOsition.IstAlternativ = ckAlternativ.IsChecked ?? false;

            return true;
        }

        /// <summary>
        /// Fills the editor from a position; a null position leaves the controls unchanged.
        /// </summary>
        private void MapPositionToControls(Position pPosition,
                                           bool pSelectProdukt = true,
                                           bool pSetStaffelpreis = false)
        {
            if (pPosition == null)
            {
                return;
            }

            Common.Dbg("MapPositionToControls Start");

            // Kalkulation ausblenden, wird später | oder nicht? angezeigt
            lgKalkulation.Visibility = Visibility.Collapsed;

            // The calculation group is hidden first; CalculateDeckungsbeitrag shows it again only
            // when the product has a purchase price.
            tbGesamtpreis.Text = Common.GetGesamtPreisText(_currentDokumentTyp, pPosition.GesamtPreis);

            _tmpPositionProduktId = pPosition.ProduktID;

            // Feldelemente anzeigen
            cbFeldPos1.EditValue = pPosition.Feld1;
            cbFeldPos2.EditValue = pPosition.Feld2;
            cbFeldPos3.EditValue = pPosition.Feld3;
            cbFeldPos4.EditValue = pPosition.Feld4;
            cbFeldPos5.EditValue = pPosition.Feld5;
            cbFeldPos6.EditValue = pPosition.Feld6;
            cbFeldPos7.EditValue = pPosition.Feld7;
            cbFeldPos8.EditValue = pPosition.Feld8;

            tbZahlPos1.EditValue = pPosition.Zahl1;
            tbZahlPos2.EditValue = pPosition.Zahl2;
            tbZahlPos3.EditValue = pPosition.Zahl3;
            tbZahlPos4.EditValue = pPosition.Zahl4;
            tbZahlPos5.EditValue = pPosition.Zahl5;

            tbPosDatum1.EditValue = pPosition.Datum1;
            tbPosDatum2.EditValue = pPosition.Datum2;
            tbPosDatum3.EditValue = pPosition.Datum3;

            tbHauptgruppe.Text = pPosition.Kategorie;

            tbPositionName.Text = pPosition.Name;

            tbEinheit.Text = pPosition.Einheit;

            // The quantity, discount and Aufmass handlers are detached while their values are set
            // from the position, so loading neither marks the document dirty nor runs the change
            // handlers, then reattached.
            tbMenge.EditValueChanging -= MarkAsDirtyEditValueChanging;
            tbMenge.EditValueChanged -= TbMengeEditValueChanged;

            tbMenge.EditValue = pPosition.Menge;

            tbMenge.EditValueChanged += TbMengeEditValueChanged;
            tbMenge.EditValueChanging += MarkAsDirtyEditValueChanging;

            // The price box shows Brutto or Netto according to the same gross setting that
            // MapPostionFromControls reads back.
            tbPreis.EditValue = AppSettings.PreiseSindBrutto ? pPosition.Brutto : pPosition.Netto;

            tbRabatt.EditValueChanged -= TbRabattEditValueChanged;
            tbRabatt.EditValueChanging -= MarkAsDirtyEditValueChanging;

            tbRabatt.EditValue = pPosition.Rabattprozent;
            
            tbRabatt.EditValueChanged += TbRabattEditValueChanged;
            tbRabatt.EditValueChanging += MarkAsDirtyEditValueChanging;

            rtfProdukt.Text = pPosition.Beschreibung;

            if (cbUst.ItemsSource != null)
            {
                // FindIndex returns -1 when no rate matches, which leaves no VAT entry selected.
                cbUst.SelectedIndex = ((IEnumerable)cbUst.ItemsSource).Cast<Ust>().ToList().FindIndex(pX => pX.Prozent == pPosition.Ustprozent);
            }

            tbAufmasz.EditValueChanging -= MarkAsDirtyEditValueChanging;
            tbAufmasz.EditValueChanged -= TbAufmass_OnEditValueChanged;

            tbAufmasz.Text = pPosition.Aufmass;

            tbAufmasz.EditValueChanged += TbAufmass_OnEditValueChanged;
            tbAufmasz.EditValueChanging += MarkAsDirtyEditValueChanging;

            ckAlternativ.IsChecked = pPosition.IstAlternativ ?? false;

            // Deckungsbeitrag anzeigen und Produkt auswählen lassen
            if (ProduktListBox.DataContext is IEnumerable<Produkt>)
            {
                Produkt vSelectedProdukt = null;

                if (pSelectProdukt)
                {
                    // The position list's SelectionChanged handler is detached while SetProdukt
                    // runs.
                    positionenLb.SelectionChanged -= PositionenLbSelectionChanged;

                    vSelectedProdukt = SetProdukt(pPosition.ProduktID);

                    positionenLb.SelectionChanged += PositionenLbSelectionChanged;
                }

                if (vSelectedProdukt != null)
                {
                    // With pSetStaffelpreis and a product that has tier prices, the unit price is
                    // replaced by the tier price for the quantity when one is found.
                    if (!string.IsNullOrWhiteSpace(vSelectedProdukt.Staffelpreise) && pSetStaffelpreis)
                    {
                        var vPreis = StaffelpreiseWindow.GetStaffelpreis(vSelectedProdukt.Staffelpreise,
                                                                         pPosition.Menge);

                        // Einzelpreis nach den Preisstaffeln neu festlegen
                        if (vPreis != null)
                        {
                            tbPreis.EditValue = vPreis;
                        }
                    }

                    CalculateDeckungsbeitrag(pPosition, vSelectedProdukt);
                }
            }

            Common.Dbg("MapPositionToControls End");
        }

        /// <summary>
        /// Selects the list's own instance of the position with the same ID without raising
        /// SelectionChanged, then maps it to the controls directly.
        /// </summary>
        private void SetPosition(Position pPosition)
        {
            // Immer die Position in der Liste finden die übergeben wird
            // Für Speichern mit Rabattsätzen muss die orginal Position (im Dokument)
            // in der Liste geändert und nicht die in den Controlls sein!
            var vPos = positionenLb.ItemsSource.Cast<Position>().FirstOrDefault(pX => pX.ID == pPosition.ID);

            if (vPos != null)
            {
                positionenLb.SelectionChanged -= PositionenLbSelectionChanged;

                positionenLb.SelectedItem = vPos;

                positionenLb.SelectionChanged += PositionenLbSelectionChanged;

                MapPositionToControls(vPos);
            }

            // Scrolls to the selected item even when no position with that ID was found.
            if (positionenLb.SelectedItem != null)
            {
                positionenLb.ScrollIntoView(positionenLb.SelectedItem);
            }
        }

        /// <summary>
        /// Shows the contribution margin of a position against the product's purchase price.
        /// </summary>
        private void CalculateDeckungsbeitrag(Position pOsition, Produkt pRodukt)
        {
            const int vMwstMultiplikator = 1;

            if (pRodukt.Einkaufspreis != null)
            {
                lgKalkulation.Visibility = Visibility.Visible;
            }

            // db is (Netto - Rabatt) - Einkaufspreis with a missing Netto or Rabatt counted as 0;
            // a product without purchase price makes db null and nothing is shown.
            var db = ((pOsition.Netto ?? 0) - (pOsition.Rabatt ?? 0)) - (decimal?)pRodukt.Einkaufspreis;
            decimal? dbProzent = null;

            // The percentage is computed only when Netto is nonzero and the net after discount is
            // nonzero; otherwise only the total is shown.
            if (pOsition.Netto != null && pOsition.Netto != 0)
            {
                var nettoVkRabatt = pOsition.Netto - (pOsition.Rabatt ?? 0);

                if (nettoVkRabatt * 100 != 0)
                {
                    dbProzent = Helpers.Divide(db, nettoVkRabatt, vMwstMultiplikator);
                }
            }

            // Worked case: Netto 100, Rabatt 10, EK 60, Menge 3 gives db 30, a base of 90 and
            // gesDb 90; a null Menge counts as 1.
            var gesDb = db * (pOsition.Menge ?? 1);

            if (db != null)
            {
                PositionEinkaufspreis = pRodukt.Einkaufspreis;
                tbEinkaufspreis.Text = string.Format("{0:" + AppSettings.PreisMask + "}", pRodukt.Einkaufspreis);

                if (dbProzent != null)
                {
                    // Format index 1 is the percentage, so the text reads percent/total.
                    tbDeckungsbeitrag.Text = string.Format("{1:p2}/{0:n2}", gesDb, dbProzent);
                }
                else
                {
                    tbDeckungsbeitrag.Text = string.Format("{0:n2}", gesDb);
                }

                // The discount term appears in the info line only when Rabatt is set and nonzero.
                var vInfoString = (pOsition.Rabatt == null || pOsition.Rabatt == 0)
                    ? $"VK {pOsition.Netto:n2} - EK {pRodukt.Einkaufspreis:n2} = {db:c2}" +
                      $" * Menge {pOsition.Menge:n2} = {gesDb:c2}"
                    : $"VK {pOsition.Netto:n2} - Rabatt {pOsition.Rabatt:n2} - EK {pRodukt.Einkaufspreis:n2}" +
                      $" = {db:c2}" +
                      $" * Menge {pOsition.Menge:n2} = {gesDb:c2}";

                tbDeckungsbeitragInfo.Text = vInfoString;
            }
        }

        /// <summary>
        /// Does nothing without a selected product; otherwise maps the product through MapProdukt
        /// and then adds a position without passing the product on.
        /// </summary>
        private async void BtnProduktUebernahmeClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                if (!(ProduktListBox.SelectedItem is Produkt vProdukt))
                {
                    return;
                }

                Mouse.OverrideCursor = Cursors.Wait;

                MapProdukt(vProdukt);

                await PositionDazu();
            }
            catch (Exception ex)
            {
                Common.HandleException(ex);
            }
            finally
            {
                SetMouseNull();
            }
        }

        /// <summary>
        /// Clears the wait cursor; the handlers call it in their finally blocks.
        /// </summary>
        private static void SetMouseNull()
        {
            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Saves the document, then creates and stores a position numbered one past the current
        /// count, e.g. 5 when four exist.
        /// </summary>
        private async void BtnPositionNewClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;

                // Kunde muss geholt werden
                var vDok = GetCurrentItem();

                if (vDok == null)
                {
                    // Returning here still runs the finally block, so the wait cursor is cleared.
                    return;
                }

                await Save();

                // Position erstellen
                var itemPos = await PositionDal.CreateAsync(vDok, vDok.PositionList.Count + 1);

                // in die Datenbank speichern
                itemPos = await SavePositionAsync(itemPos);

                // ItemsSource is reassigned so the list shows vDok.PositionList including the new
                // position.
                positionenLb.ItemsSource = vDok.PositionList;

                // Neue Position selektieren
                positionenLb.SelectedItem = itemPos;

                // Alle Positionen-Controls löschen
                ClearPositionControls();

                // In den Editor-Modus des Datagrids schalten
                SetPanel(2);
            }
            catch (Exception ex)
            {
                Common.HandleException(ex);
            }
            finally
            {
                SetMouseNull();
            }
        }

        private async void BtnPositionDazuClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                await PositionDazu();
            }
            catch (Exception ex)
            {
                Common.HandleException(ex);
            }
            finally
            {
                SetMouseNull();
            }
        }

        /// <summary>
        /// Saves the selected position, then creates, stores and selects a new one numbered one
        /// past the current count.
        /// </summary>
        private async Task PositionDazu(Produkt pProdukt = null)
        {
            Mouse.OverrideCursor = Cursors.Wait;

            // Aktuelle Dokumentposition Sichern
            // Danach Position neu anlegen
            // Aber zuerst die Positions Rabattsätze festlegen so wie jetz angezeigt
            // Also vor dem Speichern, damit die Rabattsätze mitgespeichert werden
            // Sonst würden sie verloren gehen wenn ein neuer Rabattsatz angelegt wurde
            if (positionenLb.SelectedItem is Position vPosition)
            {
                DecodeMasken(vPosition);
                await SavePositionAsync(vPosition);
            }

            // Kunde muss geholt werden
            var vDok = GetCurrentItem();

            // Returns without a document while the wait cursor is still set; the calling handler's
            // finally block clears it.
            if (vDok == null)
            {
                return;
            }

            Position vPos;

            if (pProdukt != null)
            {
                vPos = await PositionDal.CreateAsync(vDok, vDok.PositionList.Count + 1);
                MapProduktToPosition(pProdukt, vPos);
                // With a product the new position is filled and selected before saving, and
                // selected again after the list is rebound.
                positionenLb.SelectedItem = vPos;
            }
            else
            {
                // Position erstellen
                vPos = await PositionDal.CreateAsync(vDok, vDok.PositionList.Count + 1);
            }

            // in die Datenbank speichern
            vPos = await SavePositionAsync(vPos);

            positionenLb.ItemsSource = vDok.PositionList;

            // Neue Position selektieren
            if (POSITION_MIT_NEGATIVPREIS && pProdukt != null)
            {
                // Here the list's own instance is found by ID and its NettoAlt set to the
                // product's purchase price; when a list of extra purchase prices exists the price
                // is added there instead of selecting the position.
                var vMappedPosition = positionenLb.Items.Cast<Position>().FirstOrDefault(pX => pX.ID == vPos.ID);

                if (vMappedPosition != null)
                {
                    vMappedPosition.NettoAlt = (decimal)PositionEinkaufspreis;
                }

                if (_tmpZusatzEinkaufspreise != null)
                {
                    _tmpZusatzEinkaufspreise.Add((decimal)PositionEinkaufspreis);
                }
                else
                {
                    positionenLb.SelectedItem = vMappedPosition;
                }
            }
            else
            {
                positionenLb.SelectedItem = vPos;
            }

            // The changes below are made after SavePositionAsync and are not saved again within
            // this method.
            if (pProdukt != null)
            {
                // Nach dem Setzen vom SelectedItem erst die Produktdaten in der StaticPosMask mappen! Sonst werden die Werte im SelectionChanged-Event rückgesetzt!
                if (_unstaticPos)
                {
                    StaticPosMask.MapProdukt2Position(pProdukt);
                }

                // ALLE aktuellen Positionsdaten übergeben, auch wenn sie in den einzelnen Controls nicht geändert wurden!
                MapProduktToPosition(pProdukt, vPos);

                // Und die aktuellen Preisdaten speichern, aber nur wenn sie nicht 0 oder leer sind, sonst wurde der Wert in diesem Feld noch nicht mit Daten gefüllt und darf nicht überschrieben werden
                if (ProduktMask.Ek != 0 && ProduktMask.Ek != null)
                {
                    vPos.Einkaufspreis = ProduktMask.Ek;
                }

                if (ProduktMask.Preis != 0 && ProduktMask.Preis != null)
                {
                    vPos.Netto = (decimal)ProduktMask.Preis;
                }
            }
            else
            {
                // Alle Positionen-Controls löschen
                ClearPositionControls();
            }
        }
    }
}
