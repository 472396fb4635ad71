/*
 * Records, edits and deletes payment bookings (Buchung) for one Dokument. The Skonto and Gebühr
 * variants also post the remaining amount as a second booking. On exit the window sets the
 * document's payment date, optionally its status, and writes a history entry. DataBind sets
 * _dokument, _zahlungen and _view, and the handlers rely on all three. After each change a handler
 * persists the bookings and refreshes the AppData caches. It then calls InternDataBind to rebuild
 * the combo lists and grid, and CalcRestsumme to update tbRestBetrag, which the Skonto and Gebühr
 * paths read back as their amount.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using DevExpress.Xpf.Editors;
using SelroLor.AppDataSettings;
using SelroLor.DAL;
using SelroLor.DAL.ViewItems;
using SelroLor.Konfig;
using SelroLor.Windows;
using MessageBox = SelroLor.Windows.MessageBox;

namespace SelroLor.Forms
{
    public partial class ZahlungWindow
    {
        /// <summary>
        /// Set only by DataBind and may be null. The booking methods read its Name without a null
        /// check, so it must be set before any booking is posted.
        /// </summary>
        private DAL.Dokument _dokument;
        /// <summary>
        /// Grid rows built by GetZahlungViewItems. Its Count decides the Nummer of new bookings,
        /// and its order decides the renumbering when a booking is deleted.
        /// </summary>
        private SolmeRelList<ZahlungViewItem> _zahlungen;
        /// <summary>
        /// ListCollectionView over _zahlungen and also the DataContext. Its CurrentItem is the row
        /// that BtnSaveClick and BtnDeleteClick act on, and MoveCurrentTo(null) clears that
        /// selection.
        /// </summary>
        private ICollectionView _view;

        public ZahlungWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Set to true by BtnExitDruckClick and to false by BtnExitClick just before DialogResult
        /// closes the window, so the caller can read which button closed it.
        /// </summary>
        public bool UseDruck { get; set; }

        private void Window_Loaded(object pSender, RoutedEventArgs pE)
        {
            // Defaults the payment date to today with the time part removed.
            deZahlungDatum.EditValue = DateTime.Now.Date;

            InternDataBind();
            // Runs after InternDataBind, because that prefills the amount with OffeneSumme; with
            // an open sum of 80 the field shows 80 and the rest becomes 0.00.
            CalcRestsumme(tbZahlungBetrag.DisplayText.ToDecimal());

            if (_dokument != null)
            {
                // The last-used Konto and Betreff are restored into the editors only when the
                // document's OffenerBetrag has no value.
                if (!_dokument.OffenerBetrag.HasValue)
                {
                    cbZahlungKonto.Text = AppSettings.ZahlungDefaultKonto;
                    cbZahlungBetreff.Text = AppSettings.ZahlungDefaultBetreff;
                }
            }
        }

        /// <summary>
        /// Posts one payment. Returns early when the user declines a non-positive amount. The cache
        /// refresh comes before InternDataBind so the rebuilt lists and grid include the new
        /// booking.
        /// </summary>
        private async void BtnBuchenClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                if (!MakeBuchung())
                {
                    return;
                }

                await AppData.RefreshAsync(AppData.CacheToRefresh.Buchung, AppData.CacheToRefresh.Dokument);

                InternDataBind();
                CalcRestsumme(tbZahlungBetrag.DisplayText.ToDecimal());
            }
            catch (Exception ex)
            {
                Common.HandleException(ex);
            }
        }

        /// <summary>
        /// Posts the payment first, then MakeSkonto books whatever tbRestBetrag still shows, since
        /// the rest is not recalculated between the two calls. Example: open 100, entered 97, rest
        /// 3.00, giving a payment of 97 and a Skonto of 3.
        /// </summary>
        private async void BtnSkontoClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                if (!MakeBuchung())
                {
                    return;
                }

                MakeSkonto();
                await AppData.RefreshAsync(AppData.CacheToRefresh.Buchung, AppData.CacheToRefresh.Dokument);

                InternDataBind();
                CalcRestsumme(tbZahlungBetrag.DisplayText.ToDecimal());
            }
            catch (Exception ex)
            {
                Common.HandleException(ex);
            }
        }

        /// <summary>
        /// Example: open 100, entered 97, rest 3.00. MakeBuchungGebühren books a payment of 100 (97
        /// + 3), and MakeGebühr then books a fee of -3, so the net effect on the document is 97.
        /// </summary>
        private async void BtnGebührenClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                if (!MakeBuchungGebühren())
                {
                    return;
                }

                MakeGebühr();
                await AppData.RefreshAsync(AppData.CacheToRefresh.Buchung, AppData.CacheToRefresh.Dokument);

                InternDataBind();
                CalcRestsumme(tbZahlungBetrag.DisplayText.ToDecimal());
            }
            catch (Exception ex)
            {
                Common.HandleException(ex);
            }
        }

        private async void BtnDeleteClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                // Acts only on the selected grid row; with no selection nothing happens and the
                // cursor is left as it was.
                ZahlungViewItem vItem = _view.CurrentItem as ZahlungViewItem;
                if (vItem == null)
                {
                    return;
                }

                Mouse.OverrideCursor = Cursors.Wait;

                // in db löschen
                int vIndex = 1;
                // Walks every row in grid order. The row matching the selected BuchungId has its
                // booking deleted from the database and from AppData.BuchungList. Every other
                // row's booking is renumbered consecutively from 1, so numbers stay gapless:
                // deleting row 2 of 3 gives row 1 Nummer 1 and row 3 Nummer 2.
                foreach (ZahlungViewItem vIewItem in _zahlungen)
                {
                    if (vIewItem.BuchungId == vItem.BuchungId)
                    {
                        Buchung vToDeleteItem = AppData.BuchungList.FirstOrDefault(pX => pX.ID == vItem.BuchungId);
                        if (vToDeleteItem != null)
                        {
                            await BuchungDal.DeleteAsync(new[] { vToDeleteItem });
                            AppData.BuchungList.Remove(vToDeleteItem);
                        }
                    }
                    else
                    {
                        Buchung vToUpdateItem = AppData.BuchungList.FirstOrDefault(pX => pX.ID == vIewItem.BuchungId);
                        if (vToUpdateItem != null)
                        {
                            vToUpdateItem.Nummer = vIndex++;
                        }

                        await BuchungDal.UpdateAsync(vToUpdateItem);
                    }
                }

                //Dokument updaten
                if (_dokument != null)
                {
                    // Adds a history entry, recomputes the document's payment totals from its
                    // remaining bookings and saves the document.
                    DokumentDal.WriteHistorie(_dokument, Localization.ZahlungenWindowRes.LöschenZahlung);
                    _dokument.CalcZahlungen();
                    await DokumentDal.UpdateAsync(_dokument);
                }

                //Liste aktualisieren
                InternDataBind();
                // Here the grid is rebuilt before the cache refresh. SetDefaultValues then clears
                // the selection and resets the date to today.
                CalcRestsumme(tbZahlungBetrag.DisplayText.ToDecimal());
                SetDefaultValues();

                await AppData.RefreshAsync(AppData.CacheToRefresh.Buchung, AppData.CacheToRefresh.Dokument);
            }
            catch (Exception ex)
            {
                Common.HandleException(ex);
            }
            finally
            {
                // Runs on every exit, including the errors handled above, so the wait cursor never
                // stays.
                Mouse.OverrideCursor = null;
            }
        }

        private async void BtnSaveClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                ZahlungViewItem vItem = _view.CurrentItem as ZahlungViewItem;
                if (vItem == null)
                {
                    return;
                }

                Mouse.OverrideCursor = Cursors.Wait;

                //plausi
                decimal? vBetrag = tbZahlungBetrag.DisplayText.ToDecimal();
                // Same check as MakeBuchung: an empty, unparseable or non-positive amount asks the
                // user. Only No aborts; any other answer saves the value as entered.
                if (!vBetrag.HasValue || vBetrag <= 0)
                {
                    if (MessageBox.ShowQuestion(Localization.ZahlungenWindowRes.EsSolltenNurBeträge0GebuchtWerdenNTrotzdemBuchen.ToStringWithNewLine(),
                                                Localization.ZahlungenWindowRes.UngültigerBetrag) == MessageBoxResult.No)
                    {
                        return;
                    }
                }

                // Only the booking of the selected row is changed (date, Konto, Betreff, amount);
                // its Nummer stays as it was.
                foreach (ZahlungViewItem item in _zahlungen)
                {
                    if (item.BuchungId == vItem.BuchungId)
                    {
                        Buchung vToUpdateItem = AppData.BuchungList.FirstOrDefault(pX => pX.ID == vItem.BuchungId);
                        if (vToUpdateItem != null)
                        {
                            vToUpdateItem.Datum = deZahlungDatum.DateTime;
                            vToUpdateItem.Konto = cbZahlungKonto.Text;
                            vToUpdateItem.Text = cbZahlungBetreff.Text;
                            vToUpdateItem.Netto = vBetrag;

                            await BuchungDal.UpdateAsync(vToUpdateItem);
                        }
                    }
                }

                //Dokument updaten
                if (_dokument != null)
                {
                    DokumentDal.WriteHistorie(_dokument, Localization.ZahlungenWindowRes.ÄnderungZahlung);
                    _dokument.CalcZahlungen();
                    await DokumentDal.UpdateAsync(_dokument);
                }

                //Liste aktualisieren
                InternDataBind();
                CalcRestsumme(tbZahlungBetrag.DisplayText.ToDecimal());
            }
            catch (Exception ex)
            {
                Common.HandleException(ex);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        private void BtnExitDruckClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                // Runs before DialogResult is set, so if saving throws, the window stays open and
                // the error is shown.
                SaveEinstellungen();

                UseDruck = true;
                DialogResult = true;
            }
            catch (Exception ex)
            {
                Common.HandleException(ex);
                Common.ShowExceptionMessageBox(ex);
            }
        }

        private void BtnExitClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                SaveEinstellungen();

                UseDruck = false;
                DialogResult = true;
            }
            catch (Exception ex)
            {
                Common.HandleException(ex);
                Common.ShowExceptionMessageBox(ex);
            }
        }

        /// <summary>
        /// Recalculates the rest only while the amount editor has keyboard focus, that is, while
        /// the user is typing. Programmatic changes made through SetZahlungsbetrag or rebinding do
        /// not trigger it.
        /// </summary>
        private void TbZahlungBetragEditValueChanged(object pSender, EditValueChangedEventArgs pE)
        {
            try
            {
                //ist eventgesteuert, triggert damit die Rechnung, ist von uns beabsichtigt!
                if (tbZahlungBetrag.IsKeyboardFocusWithin)
                {
                    CalcRestsumme(pE.NewValue.ToDecimal());
                }
            }
            catch (Exception ex)
            {
                Common.HandleException(ex);
            }
        }

        /// <summary>
        /// Recomputes payments, sets Zahldatum to the latest date among the document's payments,
        /// optionally sets the status, writes history and saves the document synchronously. It then
        /// stores the current Konto and Betreff as defaults for the next opening.
        /// </summary>
        private void SaveEinstellungen()
        {
            _dokument.CalcZahlungen();
            _dokument.Zahldatum = _dokument.GetZahlungen().Max(pX => pX.Datum);

            //Status 
            if (cbOldStatus.IsChecked.GetValueOrDefault(false))
            {
                if (_dokument.OffenerBetrag.GetValueOrDefault(0) > 0)
                {
                    _dokument.SetStatus(DokumentStatus.Offen);
                }
                else
                {
                    _dokument.SetStatus(DokumentStatus.Bezahlt);
                }
            }

            // History text is the localized Zahlung label, the status enum name and a line break.
            string vText = Localization.ZahlungenWindowRes.Zahlung + " " + Enum.GetName(typeof (DokumentStatus), _dokument.Status) + Environment.NewLine;
            DokumentDal.MakeWriteHistorie(_dokument, vText);

            // Zuletzt benutzte Daten merken 
            DokumentDal.Update(_dokument);

            // These defaults are what Window_Loaded and InternDataBind later put back into the
            // editors.
            AppSettings.ZahlungDefaultKonto = cbZahlungKonto.Text;
            AppSettings.ZahlungDefaultBetreff = cbZahlungBetreff.Text;
            AppSettings.Save();
        }

        /// <summary>
        /// Returns false only when the user declines a non-positive amount; otherwise it saves one
        /// payment booking and returns true. Nummer is Count + 1, so the booking follows the
        /// existing rows. GKonto and Beleg both carry the document name.
        /// </summary>
        private bool MakeBuchung()
        {
            decimal? vBetrag = tbZahlungBetrag.DisplayText.ToDecimal();
            if (!vBetrag.HasValue || vBetrag <= 0)
            {
                if (MessageBox.ShowQuestion(Localization.ZahlungenWindowRes.EsSolltenNurBeträge0GebuchtWerdenNTrotzdemBuchen.ToStringWithNewLine(),
                                            Localization.ZahlungenWindowRes.UngültigerBetrag) == MessageBoxResult.No)
                {
                    return false;
                }
            }

            Buchung vBuchung = BuchungDal.CreateDefault(BuchungTyp.Zahlung);
            vBuchung.Nummer = _zahlungen.Count + 1;
            vBuchung.Datum = deZahlungDatum.DateTime;
            vBuchung.Konto = cbZahlungKonto.Text;
            vBuchung.GKonto = _dokument.Name;
            vBuchung.Text = cbZahlungBetreff.Text;
            vBuchung.Beleg = _dokument.Name;
            vBuchung.Netto = vBetrag;
            vBuchung.Ust = 0.0M;
            // When the document's Typ is 5, Konto and GKonto are swapped: Konto takes
            // AppSettings.KontenplanGutschrift and GKonto takes the chosen account. The booking's
            // Typ is set to 12, which GetZahlungViewItems checks to show GKonto instead.
            if (_dokument.Typ == 5)
            {
                string vHelp = vBuchung.Konto;
                vBuchung.Konto = AppSettings.KontenplanGutschrift;
                vBuchung.GKonto = vHelp;

                vBuchung.Typ = 12;
            }
            vBuchung.Dokument_ID = _dokument?.ID;
            BuchungDal.Update(vBuchung);

            // Writes the history line "Zahlung <Konto> <amount>" for the new booking.
            MakeHistorie(_dokument, vBuchung, Localization.ZahlungenWindowRes.Zahlung, true);

            return true;
        }

        /// <summary>
        /// Books the rest only when it is positive, as a negative amount on the configured fee
        /// account. Nummer is Count + 2 because _zahlungen has not been reloaded since
        /// MakeBuchungGebühren took Count + 1.
        /// </summary>
        private void MakeGebühr()
        {
            decimal? vGebühr = tbRestBetrag.Text.ToDecimal();
            if (vGebühr.HasValue && vGebühr > 0)
            {
                Buchung vBuchung = BuchungDal.CreateDefault(BuchungTyp.Gebühr);
                vBuchung.Nummer = _zahlungen.Count + 2;
                vBuchung.Datum = deZahlungDatum.EditValue as DateTime?;
                vBuchung.Konto = AppSettings.KontenplanGebühr;
                vBuchung.GKonto = _dokument.Name;
                vBuchung.Text = "Gebühr";
                vBuchung.Netto = -vGebühr;
                vBuchung.Ust = 0.0M;
                vBuchung.Dokument_ID = _dokument?.ID;
                BuchungDal.Update(vBuchung);

                MakeHistorie(_dokument, vBuchung, Localization.ZahlungenWindowRes.ZahlungGebühr, true);
            }
        }

        /// <summary>
        /// Like MakeBuchung, but adds the rest to the amount, without the Typ 5 account swap and
        /// without setting Beleg. Returns false only when the user declines a non-positive amount.
        /// </summary>
        private bool MakeBuchungGebühren()
        {
            decimal? vBetrag = tbZahlungBetrag.DisplayText.ToDecimal();
            decimal? vGebühr = tbRestBetrag.Text.ToDecimal();

            if (!vBetrag.HasValue || vBetrag <= 0)
            {
                if (MessageBox.ShowQuestion(Localization.ZahlungenWindowRes.EsSolltenNurBeträge0GebuchtWerdenNTrotzdemBuchen.ToStringWithNewLine(),
                                            Localization.ZahlungenWindowRes.UngültigerBetrag) == MessageBoxResult.No)
                {
                    return false;
                }
            }

            Buchung vBuchung = BuchungDal.CreateDefault(BuchungTyp.Zahlung);
            vBuchung.Nummer = _zahlungen.Count + 1;
            vBuchung.Datum = deZahlungDatum.EditValue as DateTime?;
            vBuchung.Konto = cbZahlungKonto.Text;
            vBuchung.GKonto = _dokument.Name;
            vBuchung.Text = cbZahlungBetreff.Text;
            // A missing rest counts as 0. When overpaying, for example 105 on an open 100, the
            // rest is -5.00 and Netto is 105 + (-5) = 100; MakeGebühr then posts nothing because
            // the rest is not positive.
            vBuchung.Netto = vBetrag + (vGebühr ?? 0.0M);
            vBuchung.Ust = 0.0M;
            vBuchung.Dokument_ID = _dokument?.ID;
            BuchungDal.Update(vBuchung);

            MakeHistorie(_dokument, vBuchung, Localization.ZahlungenWindowRes.ZahlungMitGebühr, true);

            return true;
        }

        /// <summary>
        /// Books a positive rest as a Skonto entry. Typ is overwritten with 1 after CreateDefault,
        /// and Nummer is Count + 2 because the grid still excludes the payment booked just before.
        /// </summary>
        private void MakeSkonto()
        {
            decimal? vSkonto = tbRestBetrag.Text.ToDecimal();
            if (vSkonto.HasValue && vSkonto > 0)
            {
                Buchung vBuchung = BuchungDal.CreateDefault(BuchungTyp.Skonto);
                vBuchung.Typ = 1;
                vBuchung.Nummer = _zahlungen.Count + 2;
                vBuchung.Datum = deZahlungDatum.EditValue as DateTime?;
                vBuchung.Konto = "Skonto";
                vBuchung.GKonto = _dokument.Name;
                vBuchung.Text = Localization.ZahlungenWindowRes.Skonto;
                vBuchung.Netto = vSkonto;
                vBuchung.Ust = 0.0M;
                vBuchung.Dokument_ID = _dokument?.ID;
                BuchungDal.Update(vBuchung);

                MakeHistorie(_dokument, vBuchung, Localization.ZahlungenWindowRes.Skonto, true);
            }
        }

        /// <summary>
        /// Builds "&lt;pText&gt; &lt;Konto&gt; &lt;Netto&gt;" with Netto formatted to two decimals
        /// and appends it to the document history. With no document, nothing is written.
        /// </summary>
        private static void MakeHistorie(Dokument pDaldokument, Buchung pBuchung, string pText, bool pIsAttchedToDb)
        {
            if (pDaldokument == null)
            {
                return;
            }

            string vBuchungsText = string.Format(pText + " {0} {1:n2}", pBuchung.Konto, pBuchung.Netto);
            DokumentDal.WriteHistorie(pDaldokument, vBuchungsText);
        }

        /// <summary>
        /// Creates the empty list and its view first, sets the view as DataContext, then loads the
        /// rows. The grid is therefore bound to the same list instance that Load later fills.
        /// </summary>
        public void DataBind(Dokument pDokument)
        {
            _dokument = pDokument;

            // wichtig erst die Listen laden
            _zahlungen = new SolmeRelList<ZahlungViewItem>(new List<ZahlungViewItem>());
            DataContext = _view = new ListCollectionView(_zahlungen);

            //Zahlungen Laden
            _zahlungen.Load(GetZahlungViewItems(_dokument.GetBuchungen().ToArray(), false));

            // Leaves no row selected, so Save and Delete do nothing until the user picks a row.
            _view.MoveCurrentTo(null); // auf null stellen, damit alle 
        }

        private void InternDataBind()
        {
            try
            {
                //KontenplanEinnahmenList mit Bsp. befüllen
                Buchung[] vBuchungen = AppData.BuchungList.Where(pX => pX.Typ == 0).ToArray();

                // Konto suggestions are the Konto values of all cached bookings with Typ 0 plus
                // the configured payment accounts. Union drops duplicates and the result is
                // sorted.
                List<string> vKontenplanZahlungsmittelList = vBuchungen.Select(vX => vX.Konto)
                                                                       .Union(AppSettings.KontenplanZahlungsmittelList)
                                                                       .OrderBy(pX => pX)
                                                                       .ToList();
                vKontenplanZahlungsmittelList.RemoveNullAndInsertStringEmpty();
                cbZahlungKonto.ItemsSource = vKontenplanZahlungsmittelList;

                // Betreff suggestions are the texts of the same bookings plus the entries of
                // EinnahmeBetreff split at ';'.
                List<string> vKontenplanZahlungsartList = vBuchungen.Select(vX => vX.Text)
                                                                    .Union(AppSettings.EinnahmeBetreff.Split(new[] {';'}))
                                                                    .OrderBy(pX => pX)
                                                                    .ToList();
                vKontenplanZahlungsartList.RemoveNullAndInsertStringEmpty();
                cbZahlungBetreff.ItemsSource = vKontenplanZahlungsartList;

                // The date is read here and written back after the reload, so the user's chosen
                // date is kept across rebinding.
                DateTime vBackDate = deZahlungDatum.DateTime;

                //Editoren besetzen
                if (!string.IsNullOrWhiteSpace(cbZahlungKonto.Text)) //alte Verbindung erhalten
                {
                    // A non-blank current Konto is stored as the default before SelectedIndex
                    // overwrites the editor text; it is written back further down, so a typed
                    // value survives rebuilding the list. Betreff below is handled the same way.
                    AppSettings.ZahlungDefaultKonto = cbZahlungKonto.Text;
                }
                cbZahlungKonto.SelectedIndex = 1;

                if (!string.IsNullOrWhiteSpace(cbZahlungBetreff.Text)) //alte Verbindung erhalten
                {
                    AppSettings.ZahlungDefaultBetreff = cbZahlungBetreff.Text;
                }
                cbZahlungBetreff.SelectedIndex = 1;

                if (_dokument != null)
                {
                    // Recalculates the document and its payment totals so that OffeneSumme is
                    // current for the labels and the prefilled amount.
                    _dokument.Calc(false);
                    _dokument.CalcZahlungen();

                    //Zahlungen Laden
                    List<ZahlungViewItem> vZahlungen = GetZahlungViewItems(_dokument.GetBuchungen().ToArray(), false);
                    _zahlungen.Load(vZahlungen);
                    _view.MoveCurrentTo(null); // auf null stellen, damit alle

                    deZahlungDatum.EditValue = vBackDate;
                    cbZahlungKonto.Text = AppSettings.ZahlungDefaultKonto;
                    cbZahlungBetreff.Text = AppSettings.ZahlungDefaultBetreff;

                    tbDokumentName.Text = _dokument.Name;
                    tbDokumentBetreff.Text = _dokument.Betreff;
                    tbDokumentSumme.Text = $"{_dokument.GesamtPreisBrutto:n2}";
                    tbDokumentOffen.Text = $"{_dokument.OffeneSumme:n2}";
                    // Prefills the amount with the open sum without firing the change handler.
                    SetZahlungsbetrag(_dokument.OffeneSumme);

                    tbZahlungBetrag.Focus();
                }
            }
            catch (Exception ex)
            {
                Common.HandleException(ex);
            }
        }

        /// <summary>
        /// Row numbers come from the array position (1..n), not from Buchung.Nummer. When
        /// pRemoveKontoNummer is true, the account text is passed through
        /// Helpers.GetKontoWithoutNummer.
        /// </summary>
        public static List<ZahlungViewItem> GetZahlungViewItems(Buchung[] pBuchungen, bool pRemoveKontoNummer)
        {
            var vResult = new List<ZahlungViewItem>(pBuchungen.Length);

            for (int i = 0; i < pBuchungen.Length; i++)
            {
                Buchung vItem = pBuchungen[i];

                string vKonto = vItem.Konto.ToNullString();
                if (pRemoveKontoNummer)
                {
                    vKonto = Helpers.GetKontoWithoutNummer(vKonto);
                }

                var vListItem = new ZahlungViewItem
                {
                    Nummer = i + 1,
                    Datum = vItem.Datum,
                    Betrag = vItem.Netto,
                    Konto = vKonto,
                    Text = vItem.Text,
                    BuchungId = vItem.ID
                };

                //Gutschrift
                if (vItem.Typ == 12)
                {
                    // Matches the swap in MakeBuchung, so these rows show the account the user
                    // chose, not KontenplanGutschrift.
                    vListItem.Konto = vItem.GKonto;
                    vListItem.Text = vItem.Text;
                }

                vResult.Add(vListItem);
            }

            return vResult;
        }

        private void SetZahlungsbetrag(decimal? pValue)
        {
            // The handler is detached while the value is set and reattached afterwards, so the
            // programmatic change does not run it.
            tbZahlungBetrag.EditValueChanged -= TbZahlungBetragEditValueChanged;
            tbZahlungBetrag.EditValue = pValue;
            tbZahlungBetrag.EditValueChanged += TbZahlungBetragEditValueChanged;
        }

        private void CalcRestsumme(decimal? pBetrag)
        {
            try
            {
                if (_dokument != null)
                {
                    // The open sum is used, falling back to the gross total and then to 0, minus
                    // the entered amount (missing counts as 0). Example: OffeneSumme null, gross
                    // 250, amount 100, rest shown 150.00.
                    decimal vValue = (_dokument.OffeneSumme ?? _dokument.GesamtPreisBrutto ?? 0) - (pBetrag ?? 0);
                    tbRestBetrag.Text = $"{vValue:n2}";
                }
            }
            catch (Exception ex)
            {
                Common.HandleException(ex);
            }
        }

        private void SetDefaultValues()
        {
            // Clears the row selection and resets the payment date to today.
            _view.MoveCurrentTo(null);

            deZahlungDatum.EditValue = DateTime.Now.Date;
        }
    }
}
