/*
 * Edits one contract and its list of positions in a modal dialog. A caller starts it with
 * GenerateNew or Edit; both fill the lookup lists first and then copy the contract into the
 * controls. Header fields live only in the controls until MapControlToVertrag writes them back
 * into the shared _vertrag. Position edits change _vertrag.VertragsPosition directly, which is
 * also the grid's ItemsSource. The exit button checks for missing data, saves through
 * VertragsDal.Update, saves the app settings and closes the dialog with DialogResult true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Printing;
using SelroLor.AppDataSettings;
using SelroLor.DAL;
using SelroLor.DAL.ViewItems;
using SelroLor.Forms.Localization;
using SelroLor.Konfig;
using SelroLor.Windows;
using VertragsDal = SelroLor.DAL.VertragsDal;
using MessageBox = SelroLor.Windows.MessageBox;

namespace SelroLor.Forms
{

    /// <summary>
    /// Interaction logic for VertragWindow.xaml
    /// </summary>
    public partial class VertragWindow
    {
        /// <summary>
        /// The contract under edit, shared by every handler. MapControlToVertrag fills this same
        /// instance and returns it, and its VertragsPosition list is the grid's ItemsSource, so
        /// changes to that list show up in the grid after RefreshData.
        /// </summary>
        private VertragViewItem _vertrag;

        public VertragWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// With exactly one row selected, the question names that position. Any other count,
        /// including zero, shows the general question; with zero rows the loop then removes
        /// nothing.
        /// </summary>
        private void BtnDeleteClick(object sender, RoutedEventArgs e)
        {
            try
            {
                var items = GetSelectedItems();

                if (items.Count == 1)
                {
                    var vertragsPosition = items.FirstOrDefault();

                    if (vertragsPosition != null)
                    {
                        if (MessageBox.ShowQuestion(string.Format(VertragWindowRes.SindSieSicher0ZuLöschen, vertragsPosition.Name), VertragWindowRes.PositionLöschen) == MessageBoxResult.Yes)
                        {
                            _vertrag.VertragsPosition.Remove(vertragsPosition);
                        }
                    }
                }
                else
                {
                    if (MessageBox.ShowQuestion(VertragWindowRes.SindSieSicherDieGewähltenPositionZuLöschen, VertragWindowRes.PositionLöschen) == MessageBoxResult.Yes)
                    {
                        foreach (var selectedValue in items)
                        {
                            // Each row is matched by ID in the contract's list rather than removed
                            // by reference.
                            var vertragsPosition = _vertrag.VertragsPosition.FirstOrDefault(x => x.ID == selectedValue.ID);

                            if (vertragsPosition != null)
                            {
                                _vertrag.VertragsPosition.Remove(vertragsPosition);
                            }
                        }
                    }
                }

                // Copies pending header edits into _vertrag first so they survive, then rebinds
                // the grid to the shortened list.
                _vertrag = MapControlToVertrag();
                MapVertragToControl(_vertrag);
            }
            catch (Exception ex)
            {
                Common.HandleException(ex);
                Common.ShowExceptionMessageBox(ex);
            }
        }

        /// <summary>
        /// Builds a new position from the entry fields and appends it. Errors here go only to
        /// Common.HandleException, without the message box the other handlers show.
        /// </summary>
        private void BtnAddClick(object sender, RoutedEventArgs e)
        {
            try
            {
                Guid? produktId = null;

                if (cbProdukt.SelectedItem is Produkt produkt)
                {
                    produktId = produkt.ID;
                }

                // Header values are written back before the position is appended, so they survive
                // the rebind done by MapVertragToControl.
                _vertrag = MapControlToVertrag();

                // SortId is one past the current count: with 3 positions the new one gets 4. If
                // cbUst does not hold a decimal, the default VAT rate is used. ProduktID stays
                // null when no product is selected.
                var vertragsPosition = new VertragsPositionViewItem()
                                       {
                                           ID = Guid.NewGuid(),
                                           ProduktID = produktId,
                                           Name = tbPosition.DisplayText,
                                           Menge = tbMenge.DisplayText.ToDecimal(),
                                           Preis = tbPreis.DisplayText.ToDecimal(),
                                           Ustprozent = cbUst.EditValue as decimal? ?? AppSettings.StandardUst,
                                           SortId = _vertrag.VertragsPosition.Count + 1,
                                           Beschreibung = tbBeschreibung.DisplayText
                                       };

                _vertrag.VertragsPosition.Add(vertragsPosition);

                MapVertragToControl(_vertrag);
                // Selecting the new row puts it in the entry fields' context for a later
                // BtnSavePosClick.
                mainDataGridVertrag.SelectedItem = vertragsPosition;
            }
            catch (Exception ex)
            {
                Common.HandleException(ex);
            }
        }

        private void BtnGenerateNameClick(object sender, RoutedEventArgs e)
        {
            // Keeps the previous cursor and restores it in finally, while the move and save
            // handlers reset it to null.
            var defCursor = Mouse.OverrideCursor;

            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                FormatVertragName();
            }
            catch (Exception ex)
            {
                Common.HandleException(ex);
                Common.ShowExceptionMessageBox(ex);
            }
            finally
            {
                Mouse.OverrideCursor = defCursor;
            }
        }

        /// <summary>
        /// Moves the selected row one place down within the bound list. The grid is only refreshed
        /// explicitly, with no change notice from the list. It acts only when ItemsSource is a List
        /// of positions.
        /// </summary>
        private void BtnPositionHinunterClick(object sender, RoutedEventArgs e)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                if (mainDataGridVertrag.SelectedItem is VertragsPositionViewItem source)
                {
                    if (mainDataGridVertrag.ItemsSource is List<VertragsPositionViewItem> vertragsPositions)
                    {
                        var index = vertragsPositions.IndexOf(source);
                        vertragsPositions.Remove(source);
                        // After removal the list is one shorter, so the last row stays last. With
                        // 4 rows and the source at index 3: count 3, insert at min(3, 4) = 3. From
                        // index 1 it goes to 2, swapping with the next row.
                        vertragsPositions.Insert(Math.Min(vertragsPositions.Count, index + 1), source);
                        mainDataGridVertrag.RefreshData();
                        mainDataGridVertrag.SelectedItem = source;
                    }
                }
            }
            catch (Exception ex)
            {
                Common.HandleException(ex);
                Common.ShowExceptionMessageBox(ex);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        private void BtnPositionHinaufClick(object sender, RoutedEventArgs e)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                if (mainDataGridVertrag.SelectedItem is VertragsPositionViewItem source)
                {
                    // Here the check accepts any IList, unlike the move-down handler, which needs
                    // a List.
                    if (mainDataGridVertrag.ItemsSource is IList<VertragsPositionViewItem> vertragsPositions)
                    {
                        var index = vertragsPositions.IndexOf(source);
                        vertragsPositions.Remove(source);
                        // Clamped at 0, so the first row stays first. From index 2 the row goes to
                        // index 1.
                        vertragsPositions.Insert(Math.Max(index - 1, 0), source);
                        mainDataGridVertrag.RefreshData();
                        mainDataGridVertrag.SelectedItem = source;
                    }
                }
            }
            catch (Exception ex)
            {
                Common.HandleException(ex);
                Common.ShowExceptionMessageBox(ex);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Overwrites the selected row in place with the entry fields; ProduktID, SortId and ID
        /// stay unchanged. Without a selection only the grid refresh runs.
        /// </summary>
        private void BtnSavePosClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                if (mainDataGridVertrag.SelectedItem is VertragsPositionViewItem selectedItem)
                {
                    selectedItem.Name = tbPosition.DisplayText;
                    selectedItem.Menge = tbMenge.DisplayText.ToDecimal();
                    selectedItem.Preis = tbPreis.DisplayText.ToDecimal();
                    selectedItem.Beschreibung = tbBeschreibung.DisplayText;
                    // Unlike BtnAddClick, there is no fallback here: a non-decimal edit value
                    // gives null. A null cleared by the user is already replaced by
                    // cbUst_EditValueChanged.
                    selectedItem.Ustprozent = cbUst.EditValue as decimal?;
                }

                mainDataGridVertrag.RefreshData();
            }
            catch (Exception ex)
            {
                Common.HandleException(ex);
                Common.ShowExceptionMessageBox(ex);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Collects warnings for a missing customer and an empty position list into one question.
        /// Answering no leaves the dialog open and nothing saved. With no warnings, it saves
        /// without asking.
        /// </summary>
        private void BtnExitClick(object sender, RoutedEventArgs e)
        {
            try
            {
                var vertrag = MapControlToVertrag();

                if (vertrag == null)
                {
                    return;
                }

                string errorMessage = string.Empty;
                var saveChanges = false;

                if (vertrag.KundeId == null)
                {
                    errorMessage += VertragWindowRes.SieHabenDemVertragKeinenKundeZugeordnet + Environment.NewLine + Environment.NewLine;
                }

                // A null position list raises no warning; only an existing but empty list does.
                if (vertrag.VertragsPosition != null && !vertrag.VertragsPosition.Any())
                {
                    errorMessage += VertragWindowRes.SieHabenDemVertragKeinProduktZugeordnet + Environment.NewLine + Environment.NewLine;
                }

                if (errorMessage != string.Empty)
                {
                    errorMessage += VertragWindowRes.WollenSieDenVertragTrotzdemSpeichern;

                    if (MessageBox.ShowQuestion(errorMessage, VertragWindowRes.VertragUnvollständig) == MessageBoxResult.Yes)
                    {
                        saveChanges = true;
                    }
                }
                else
                {
                    saveChanges = true;
                }

                if (saveChanges)
                {
                    // Order matters: the contract is stored first, then the settings are saved,
                    // and only then does setting DialogResult close the modal dialog.
                    VertragsDal.Update(vertrag);
                    SaveEinstellung();
                    DialogResult = true;
                }
            }
            catch (Exception ex)
            {
                Common.HandleException(ex);
                Common.ShowExceptionMessageBox(ex);
            }
        }

        /// <summary>
        /// InitDataSources must run before mapping, because MapVertragToControl picks status and
        /// customer from the combo boxes' ItemsSource. The returned object is the same instance the
        /// window keeps editing.
        /// </summary>
        public async Task<VertragViewItem> GenerateNew()
        {
            InitDataSources();
            _vertrag = await VertragsDal.Create();
            MapVertragToControl(_vertrag);
            return _vertrag;
        }

        /// <summary>
        /// The caller's object itself becomes _vertrag, so later calls to MapControlToVertrag and
        /// the position edits write straight into it.
        /// </summary>
        public void Edit(VertragViewItem pVertrag)
        {
            InitDataSources();
            _vertrag = pVertrag;
            MapVertragToControl(_vertrag);
        }

        /// <summary>
        /// Opens the customer dialog for the selected customer. After a save it refreshes the
        /// customer cache and rebuilds the list with the same ordering as InitDataSources. The
        /// customer is then selected again by ID, because the rebuilt list may hold other
        /// instances.
        /// </summary>
        private async void BtnOpenKunde_OnClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                if (cbKunde.SelectedItem is Kunde kundeViewItem)
                {
                    var newKundeForm = new KundeEditWindow
                                       {
                                           Owner = GetWindow(this)
                                       };
                    newKundeForm.SetDataContext(kundeViewItem);
                    newKundeForm.ShowDialog();

                    if (newKundeForm.IsSaved)
                    {
                        await AppData.RefreshAsync(AppData.CacheToRefresh.Kunde);
                    }

                    cbKunde.ItemsSource = AppData.KundeListFilterd.OrderBy(x => x.BezeichnungNummer).ThenByDescending(y => y.Nummer).ToList();
                    cbKunde.SelectedItem = cbKunde.ItemsSource.Cast<Kunde>().FirstOrDefault(x => x.ID == kundeViewItem.ID);
                }
            }
            catch (Exception ex)
            {
                Common.HandleException(ex);
                Common.ShowExceptionMessageBox(ex);
            }
        }

        /// <summary>
        /// Fills every lookup list that mapping and entry depend on. Products with Gesperrt true
        /// are left out, while null or false stays in. The status list holds enum names as strings,
        /// which both mapping directions match by text.
        /// </summary>
        public void InitDataSources()
        {
            cbIntervalTyp.ItemsSource = Common.GetWiederholungIntervalTypen();
            cbInterval.ItemsSource = Common.GetIntervalFrom1To31();
            cbKunde.ItemsSource = AppData.KundeListFilterd.OrderBy(x => x.BezeichnungNummer).ThenByDescending(y => y.Nummer).ToList();
            cbProdukt.ItemsSource = AppData.ProduktListFilterd.OrderBy(x => x.Name).ThenByDescending(y => y.Nummer).Where(x => x.Gesperrt != true);
            tbStatus.ItemsSource = Enum.GetNames(typeof(VertragStatus));
            cbUst.ItemsSource = AppSettings.UstListe;
        }

        /// <summary>
        /// Acts only while cbProdukt has keyboard focus, so selection changes made in code do not
        /// overwrite the entry fields. SetCurrentValue sets the value without replacing any binding
        /// on the editors.
        /// </summary>
        private void CbProduktSelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            if (cbProdukt.IsKeyboardFocusWithin)
            {
                if (cbProdukt.SelectedItem is Produkt produkt)
                {
                    // Takes the gross or the net product price according to
                    // AppSettings.PreiseSindBrutto.
                    tbPreis.SetCurrentValue(BaseEdit.EditValueProperty, AppSettings.PreiseSindBrutto
                    ? produkt.Bruttopreis
                    : produkt.Nettopreis);

                    tbBeschreibung.SetCurrentValue(BaseEdit.EditValueProperty, produkt.Beschreibung);
                    tbPosition.SetCurrentValue(BaseEdit.EditValueProperty, produkt.Name);
                    cbUst.SetCurrentValue(BaseEdit.EditValueProperty, produkt.Ust);
                }
            }
        }

        private List<VertragsPositionViewItem> GetSelectedItems()
        {
            // Cast throws if any selected item is not a VertragsPositionViewItem; no selection
            // gives an empty list.
            return mainDataGridVertrag.SelectedItems.Cast<VertragsPositionViewItem>().ToList();
        }

        private void SaveEinstellung()
        {
            AppSettings.Save();
        }

        /// <summary>
        /// A null contract leaves all controls untouched.
        /// </summary>
        private void MapVertragToControl(VertragViewItem pVertrag)
        {
            if (pVertrag == null)
            {
                return;
            }

            tbNummer.Text = pVertrag.Nummer.ToNullString();

            if (tbStatus.ItemsSource is IEnumerable<string> vertragListItems)
            {
                // First throws if the status name is not in the list, so the status list must
                // already be filled.
                tbStatus.SelectedItem = vertragListItems.First(pX => pX == Enum.GetName(typeof(VertragStatus), pVertrag.Status));
            }

            tbName.Text = pVertrag.Name;
            tbDatum.EditValue = pVertrag.Datum;

            if (cbKunde.ItemsSource is IEnumerable<Kunde> kunden)
            {
                cbKunde.SelectedItem = kunden.FirstOrDefault(pX => pX.ID == pVertrag.KundeId);
            }

            tbVon.EditValue = pVertrag.VonDatum;
            tbBis.EditValue = pVertrag.BisDatum;
            ckAutoWiederholung.IsChecked = pVertrag.AutoWiederholung;
            tbVerrechnetBis.EditValue = pVertrag.VerrechnetBis;

            // Resetting both interval combo boxes to their first entry means non-custom billing
            // types always show those defaults. MapControlToVertrag later writes them back
            // regardless of type.
            cbInterval.SelectedIndex = 0;
            cbIntervalTyp.SelectedIndex = 0;

            // Each billing type maps to one radio button plus the end-due checkbox: the "...ende"
            // variants check ckEndfaellig and the "...beginn" ones clear it. Unknown values fall
            // back to month without end-due.
            switch (pVertrag.VerrechnungsTyp)
            {
                case VertragAbbrechnungStatus.Jahresende:
                    rbJahr.IsChecked = true;
                    ckEndfaellig.IsChecked = true;
                    break;
                case VertragAbbrechnungStatus.Jahresbeginn:
                    rbJahr.IsChecked = true;
                    ckEndfaellig.IsChecked = false;
                    break;
                case VertragAbbrechnungStatus.Monatsende:
                    rbMonat.IsChecked = true;
                    ckEndfaellig.IsChecked = true;
                    break;
                case VertragAbbrechnungStatus.Monatsbeginn:
                    rbMonat.IsChecked = true;
                    ckEndfaellig.IsChecked = false;
                    break;
                case VertragAbbrechnungStatus.Vertragsende:
                    rbVertrag.IsChecked = true;
                    ckEndfaellig.IsChecked = true;
                    break;
                case VertragAbbrechnungStatus.Vertragbeginn:
                    rbVertrag.IsChecked = true;
                    ckEndfaellig.IsChecked = false;
                    break;
                case VertragAbbrechnungStatus.IndividuellEnde:
                    rbIndividuell.IsChecked = true;
                    // Selection by text: interval 3 selects the item "3", so it only matches if
                    // the list holds equal strings.
                    cbInterval.SelectedItem = pVertrag.Interval.ToString();
                    cbIntervalTyp.SelectedItem = pVertrag.IntervalTyp;
                    ckEndfaellig.IsChecked = true;
                    break;
                case VertragAbbrechnungStatus.Individuell:
                    rbIndividuell.IsChecked = true;
                    cbInterval.SelectedItem = pVertrag.Interval.ToString();
                    cbIntervalTyp.SelectedItem = pVertrag.IntervalTyp;
                    ckEndfaellig.IsChecked = false;
                    break;
                default:
                    rbMonat.IsChecked = true;
                    ckEndfaellig.IsChecked = false;
                    break;
            }

            // Binds _vertrag's list, not pVertrag's; every caller shown passes _vertrag, so they
            // are the same.
            mainDataGridVertrag.ItemsSource = _vertrag.VertragsPosition;
            mainDataGridVertrag.RefreshData();
        }

        /// <summary>
        /// Throws when no contract was loaded, so GenerateNew or Edit must run first.
        /// </summary>
        private VertragViewItem MapControlToVertrag()
        {
            if (_vertrag == null)
            {
                throw new Exception($"_vertrag is null");
            }

            _vertrag.Nummer = tbNummer.DisplayText.ToInteger();
            _vertrag.Name = tbName.DisplayText;
            _vertrag.Datum = tbDatum.DisplayText.ToDateTime();
            // A status text that is not a defined enum name falls back to Beendet.
            _vertrag.Status = Enum.IsDefined(typeof(VertragStatus), tbStatus.SelectedItem.ToNullString())
                ? (VertragStatus)Enum.Parse(typeof(VertragStatus), tbStatus.SelectedItem.ToNullString())
                : VertragStatus.Beendet;

            // Without a selected customer, the previous KundeId and name are kept rather than
            // cleared.
            if (cbKunde.SelectedItem is Kunde kunde)
            {
                _vertrag.KundeId = kunde.ID;
                _vertrag.Kunde = kunde.KundenBezeichnung;
            }

            _vertrag.VonDatum = tbVon.DisplayText.ToDateTime();
            _vertrag.BisDatum = tbBis.DisplayText.ToDateTime();
            _vertrag.AutoWiederholung = ckAutoWiederholung.IsChecked;
            _vertrag.VerrechnetBis = tbVerrechnetBis.DisplayText.ToDateTime();

            // The four radio checks run in turn, so a later checked one wins. If none is checked,
            // VerrechnungsTyp keeps its previous value.
            if (rbMonat.IsChecked.GetValueOrDefault(false))
            {
                _vertrag.VerrechnungsTyp = ckEndfaellig.IsChecked.GetValueOrDefault(false)
                                           ? VertragAbbrechnungStatus.Monatsende : VertragAbbrechnungStatus.Monatsbeginn;
            }

            if (rbJahr.IsChecked.GetValueOrDefault(false))
            {
                _vertrag.VerrechnungsTyp = ckEndfaellig.IsChecked.GetValueOrDefault(false)
                                           ? VertragAbbrechnungStatus.Jahresende : VertragAbbrechnungStatus.Jahresbeginn;
            }

            if (rbVertrag.IsChecked.GetValueOrDefault(false))
            {
                _vertrag.VerrechnungsTyp = ckEndfaellig.IsChecked.GetValueOrDefault(false)
                                           ? VertragAbbrechnungStatus.Vertragsende : VertragAbbrechnungStatus.Vertragbeginn;
            }

            // Starts as Individuell and switches to IndividuellEnde only when end-due is checked.
            if (rbIndividuell.IsChecked.GetValueOrDefault(false))
            {
                _vertrag.VerrechnungsTyp = VertragAbbrechnungStatus.Individuell;

                if (ckEndfaellig.IsChecked.GetValueOrDefault(false))
                {
                    _vertrag.VerrechnungsTyp = VertragAbbrechnungStatus.IndividuellEnde;
                }
            }

            // Interval values are written for every billing type, not only the custom ones.
            _vertrag.IntervalTyp = cbIntervalTyp.DisplayText.ToNullString();
            _vertrag.Interval = Common.GetInteger(cbInterval.DisplayText.ToNullString());

            return _vertrag;
        }

        /// <summary>
        /// Fills AppSettings.VertragsNameVorlage with the number as {0}, the customer's Bezeichnung
        /// as {1} and the billing type text as {2}, with placeholders 3 to 5 null. The call to
        /// MapControlToVertrag also writes all current control values into _vertrag as a side
        /// effect.
        /// </summary>
        private void FormatVertragName()
        {
            string kundeName = string.Empty;

            if (cbKunde.SelectedItem is Kunde kunde)
            {
                kundeName = kunde.Bezeichnung;
            }

            var vertragViewItem = MapControlToVertrag();
            tbName.Text = string.Format(AppSettings.VertragsNameVorlage
                                      , vertragViewItem.Nummer
                                      , kundeName
                                      , vertragViewItem.VerrechnungsTypText
                                      , null
                                      , null
                                      , null).CleanUp(0);
        }

        private void cbUst_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            // Wird der Wert manuell gelöscht wird automatisch der Standardwert gesetzt.
            if (e.NewValue is null)
            {
                cbUst.SetCurrentValue(BaseEdit.EditValueProperty, AppSettings.StandardUst);
            }
        }
    }
}
