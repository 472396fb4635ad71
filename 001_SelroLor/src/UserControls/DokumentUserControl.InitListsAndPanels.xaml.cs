/*
 * Runs the document screen for one document kind at a time: listing, choosing, editing, storing
 * and printing documents, positions, texts and attachments. Init must run first, since before it
 * the list is not built and most handlers return. Init builds the list and view once, then sets
 * the kind, filters and action on every call; DataBinAsync reloads the AppData caches and relists
 * through the filters. User edits set _isDirty, and AskSaveIfDirty or ViewCurrentChanging read it
 * before the screen, tab or document changes. While DataBinAsync refills the list,
 * _stopCapturingSelection silences the selection handlers. Position edits queue undo steps in
 * _positionCommandManager, and the routed LoadControl event asks the host to switch screens.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Printing;
using DevExpress.XtraReports.UI;
using SelroLor.AppDataSettings;
using SelroLor.DAL;
using SelroLor.Forms;
using SelroLor.Import.Providers;
using SelroLor.Konfig;
using SelroLor.Reports;
using SelroLor.Reports.DataSources;
using SelroLor.SubControls;
using SelroLor.UserControls.Localization;
using SelroLor.Zugferd;
using MessageBox = SelroLor.Windows.MessageBox;

namespace SelroLor.UserControls
{
    /// <summary>
    /// The document screen's start, data binding, layout and the handlers its view wires. The
    /// view (DokumentUserControl.xaml) declares the controls and attaches the handlers.
    /// </summary>
    public partial class DokumentUserControl
    {
        /// <summary>
        /// Bubbles up to the hosting window, which switches to the control the ShowEventsArgs
        /// name.
        /// </summary>
        public static RoutedEvent LoadControl =
            EventManager.RegisterRoutedEvent("LoadControl", RoutingStrategy.Bubble, typeof(ShowEventHandler), typeof(DokumentUserControl));

        /// <summary>
        /// Set by the user's own edits and by undo, surcharge, product and text changes.
        /// AskSaveIfDirty and ViewCurrentChanging read it before the screen or document changes,
        /// and Init ends with it false.
        /// </summary>
        private bool _isDirty;
        /// <summary>
        /// The position whose first edit queued the last undo step.
        /// </summary>
        private Position _unDoPosition;
        /// <summary>
        /// True while the grid lists the recycle bin. It turns the home tab into a way back to the
        /// list (see PanelsDocumentGroupSelectedItemChanged).
        /// </summary>
        private bool _showRecycleBin;
        /// <summary>
        /// Customers start sorted descending and products (the next field) ascending. The sort
        /// buttons set these and rebind.
        /// </summary>
        private bool _sortKundenAbsteigend = true;
        private bool _sortProdukteAbsteigend;

        /// <summary>
        /// Set by Init from the monthly figures: only this customer's (ActionKundeId) or this
        /// status's documents are listed, until the list is reset.
        /// </summary>
        private Guid? _kundeFilter;
        /// <summary>
        /// ResetSearchFilters clears this and _kundeFilter, also when DataBinAsync must show a
        /// document they hide.
        /// </summary>
        private int? _statusFilter;

        /// <summary>
        /// Handed to the document search in DataBinAsync. The recycle-bin buttons set it and then
        /// rebind.
        /// </summary>
        public bool IsRecycleBinActive => _showRecycleBin;

        /// <summary>
        /// A document locked for GoB is not written to from the customer step.
        /// </summary>
        private bool ReadOnly => GetCurrentItem()?.IstGesperrt == true;

        private const bool POSITION_MIT_NEGATIVPREIS = false;
        private List<decimal> _tmpZusatzEinkaufspreise;
        private bool _unstaticPos;

        /// <summary>
        /// Purchase and net price of the product last shown in the position editor (MapProdukt).
        /// </summary>
        private (decimal? Ek, decimal? Preis) ProduktMask;

        /// <summary>
        /// The position editor; MapProdukt2Position fills it from a product.
        /// </summary>
        private DokumentUserControl StaticPosMask => this;

        #region Init

        /// <summary>
        /// Called by the host each time the screen is shown. The first call builds the list and
        /// view and restores the layout; later calls first offer to save the previous document,
        /// without Cancel. The kind, template, texts, free fields and lists then follow
        /// pE.ControlType, the filters follow pE, and pE.Action chooses what opens.
        /// </summary>
        public async Task Init(ShowEventsArgs pE)
        {
            if (!_isInit)
            {
                // The view wraps the list and becomes the DataContext, so the grid and editor bind
                // to its current item. Its two hooks do the ask-to-save and the mapping into the
                // controls.
                _solmeRelList = new SolmeRelList<Dokument>();
                DataContext = _view = new ListCollectionView(_solmeRelList);
                _view.CurrentChanging += ViewCurrentChanging;
                _view.CurrentChanged += ViewCurrentChanged;
                cbUst.DisplayMember = nameof(Ust.Name);
                // The date filter picked last, stored by DatumFilterSelectedIndexChanged, fills
                // the from and to boxes.
                cbDatumFilter.SelectedIndex = UserSettings.DatumFilterIndex;
                Helpers.ComputeDateValues(cbDatumFilter, tbDatumVon, tbDatumBis, TbDatumSearchEditValueChanged);
                RestoreLayout();
            }
            else
            {
                // The answer is not checked: the screen goes on to the new kind whatever is
                // chosen.
                await AskSaveIfDirty(false, false);
            }

            _controlType = pE.ControlType;
            // Any control type that GetDokumentTyp does not list becomes a plain invoice.
            _currentDokumentTyp = GetDokumentTyp(pE.ControlType);
            controlName.Text = tbDokumentTypName.Text = Helpers.GetDokumentName(_currentDokumentTyp);
            cbUst.ItemsSource = AppSettings.UstListe;
            // Undo steps belonged to the previous document's positions and are dropped.
            _positionCommandManager.Clear();

            // Each kind has its own template; the preview builds it again on the next refresh.
            _currentReport = ReportHelper.ReadReport(_currentDokumentTyp);
            detailsVorschau.documentPreviewControl.DocumentSource = null;
            detailsVorschau.RefreshEmail(_currentDokumentTyp);
            reportVorschau.RefreshEmail(_currentDokumentTyp);
            InitReportCb();
            DataBindTexte();
            CheckFreieFelder();
            // The GoB lock follows its setting, also over a restored grid layout.
            btnGobLock.Visibility = AppSettings.ShowGobLock ? Visibility.Visible : Visibility.Collapsed;
            colGobGeperrt.Visible = AppSettings.ShowGobLock;
            // Customers and products are listed before any document is current, with no product
            // selected.
            DataBindKunde();
            DataBindProdukt(null);
            // Set before the action runs, so the handlers guarded by _isInit, such as tab changes,
            // work while it runs.
            _isInit = true;

            // The monthly figures open the screen on one period, status and customer; the menu on
            // the user's date filter.
            _kundeFilter = pE.Action == ControlAction.ActionKundeId ? pE.OpenId : null;
            // A status of 0 or below means no status filter. With 1, MatchesFilters lists
            // documents with status 1 and 11.
            _statusFilter = pE.DokumentStatus > 0 ? pE.DokumentStatus : null;
            // Both dates come from pE only when a start date is given; the end date is taken as it
            // stands.
            if (pE.SelectedStartDate != null)
            {
                tbDatumVon.EditValue = pE.SelectedStartDate;
                tbDatumBis.EditValue = pE.SelectedEndDate;
            }
            else
            {
                Helpers.ComputeDateValues(cbDatumFilter, tbDatumVon, tbDatumBis, TbDatumSearchEditValueChanged);
            }

            // ActionOpen and ActionLetzte go to the editor tab. ActionNeuWithSelectedKunde and the
            // return from a product go to the positions step. ActionNeu does what BtnNewClick
            // does, and any other action shows the list.
            switch (pE.Action)
            {
                case ControlAction.ActionOpen:
                    await DataBinAsync(false, pE.OpenId);
                    SetPanel(2);
                    break;
                case ControlAction.ActionNeu:
                    BtnNewClick(this, null);
                    break;
                case ControlAction.ActionNeuWithSelectedKunde:
                    await CreateWithKundeAsync(AppData.KundeList.Get(pE.OpenId));
                    break;
                case ControlAction.ActionLetzte:
                    // The list is sorted newest first, so the last document written is the first.
                    await DataBinAsync(false);
                    SetPanel(2);
                    break;
                case ControlAction.ActionBackWithSelectedProdukt:
                    // pE.CallingId is the document this screen handed to the product screen, and
                    // pE.OpenId is the product; it is selected once the step lists the products.
                    await DataBinAsync(false, pE.CallingId);
                    SetPanel(2, 1);
                    SetProdukt(pE.OpenId);
                    break;
                default:
                    await DataBinAsync(false);
                    SetPanel(1);
                    break;
            }

            // The tab may not change (or raise no change before the control is shown), so the
            // preview is refreshed once the panel is set.
            RefreshReport();
            // The opened screen starts unchanged, whatever the steps above set.
            _isDirty = false;
        }

        /// <summary>
        /// Maps the screen to the kind it edits. The plain invoice screen and every type not listed
        /// get Rechnung.
        /// </summary>
        private static DokumentTyp GetDokumentTyp(ControlType pControlType)
        {
            switch (pControlType)
            {
                case ControlType.AngeboteControl: return DokumentTyp.Angebot;
                case ControlType.AufträgeControl: return DokumentTyp.Auftragsbestätigung;
                case ControlType.LieferscheineControl: return DokumentTyp.Lieferschein;
                case ControlType.Rechnungen2Control: return DokumentTyp.Rechnung2;
                case ControlType.Rechnungen3Control: return DokumentTyp.Rechnung3;
                case ControlType.Rechnungen4Control: return DokumentTyp.Rechnung4;
                case ControlType.GutschriftenControl: return DokumentTyp.Gutschrift;
                case ControlType.BestellungControl: return DokumentTyp.Bestellung;
                case ControlType.MahnungenControl: return DokumentTyp.Zahlungserinnerung;
                case ControlType.BriefControl: return DokumentTyp.Brief;
                case ControlType.WareneingangControl: return DokumentTyp.Wareneingang;
                case ControlType.OffenerAuftragControl: return DokumentTyp.OffenerAuftrag;
                default: return DokumentTyp.Rechnung;
            }
        }

        /// <summary>
        /// The reminder screen lists all three reminder levels; every other screen its own kind.
        /// </summary>
        private bool BelongsToControl(Dokument pDokument) =>
            _controlType == ControlType.MahnungenControl
                ? Helpers.GetUserControlName(pDokument.Typ) == ControlType.MahnungenControl
                : pDokument.Typ == (int)_currentDokumentTyp;

        /// <summary>
        /// A status filter takes the locked variant of the status too (Offen 1 and 11).
        /// </summary>
        private bool MatchesFilters(Dokument pDokument) =>
            BelongsToControl(pDokument)
            && (_kundeFilter == null || pDokument.KundeID == _kundeFilter)
            && (_statusFilter == null || pDokument.Status == _statusFilter || pDokument.Status == _statusFilter + 10);

        /// <summary>
        /// Creates a document of this screen's kind and stores the customer's values in it when a
        /// customer is given; a null customer leaves it without one. The document is then made
        /// current with the document and settings caches reloaded, and its positions step opens.
        /// </summary>
        private async Task CreateWithKundeAsync(Kunde pKunde)
        {
            var vItem = await DokumentDal.CreateAsync(_currentDokumentTyp);
            if (pKunde != null)
            {
                DokumentDal.InsertKundeValuesToDokument(pKunde, vItem);
                await DokumentDal.UpdateAsync(vItem);
            }

            // Passing the id makes DataBinAsync show the new document even where the filters would
            // hide it.
            await DataBinAsync(true, vItem.ID, false, AppData.CacheToRefresh.Dokument, AppData.CacheToRefresh.Einstellung);
            SetPanel(2, 1);
        }

        /// <summary>
        /// Box i shows text type i + 1, so cbExtratext (i = 2) gets type 3. Each box takes the
        /// texts of this kind and those for all kinds, sorted by name.
        /// </summary>
        private void DataBindTexte()
        {
            ComboBox[] vBoxes = { cbKopftext, cbHaupttext, cbExtratext, cbSchlusstext };
            for (var vI = 0; vI < vBoxes.Length; vI++)
            {
                var vTextTyp = vI + 1;
                vBoxes[vI].ItemsSource = AppData.DokTextList.Where(pX => pX.TextTyp == vTextTyp
                    && (pX.DokumentTyp == (int)_currentDokumentTyp || pX.DokumentTyp == (int)DokumentTyp.Alle)).OrderBy(pX => pX.Name).ToList();
            }
        }

        /// <summary>
        /// Free fields show under the names the settings give them; a field without a name stays
        /// hidden.
        /// </summary>
        private void CheckFreieFelder()
        {
            var vPairs = new List<(DevExpress.Xpf.Docking.LayoutControlItem, string)>
            {
                (lcFeld1, AppSettings.DokumentFeld1), (lcFeld2, AppSettings.DokumentFeld2), (lcFeld3, AppSettings.DokumentFeld3),
                (lcFeld4, AppSettings.DokumentFeld4), (lcFeld5, AppSettings.DokumentFeld5), (lcFeld6, AppSettings.DokumentFeld6),
                (lcFeld7, AppSettings.DokumentFeld7), (lcFeld8, AppSettings.DokumentFeld8), (lcZahl1, AppSettings.DokumentZahl1),
                (lcZahl2, AppSettings.DokumentZahl2), (lcZahl3, AppSettings.DokumentZahl3), (lcZahl4, AppSettings.DokumentZahl4),
                (lcZahl5, AppSettings.DokumentZahl5), (lcDate1, AppSettings.DokumentDatum1), (lcDate2, AppSettings.DokumentDatum2),
                (lcDate3, AppSettings.DokumentDatum3), (lcKundeFeld1, AppSettings.KundeFeld1), (lcKundeFeld2, AppSettings.KundeFeld2),
                (lcKundeFeld3, AppSettings.KundeFeld3), (lcKundeFeld4, AppSettings.KundeFeld4), (lcKundeFeld5, AppSettings.KundeFeld5),
                (lcKundeFeld6, AppSettings.KundeFeld6), (lcKundeFeld7, AppSettings.KundeFeld7), (lcKundeFeld8, AppSettings.KundeFeld8),
                (lcKundeZahl1, AppSettings.KundeZahl1), (lcKundeZahl2, AppSettings.KundeZahl2), (lcKundeZahl3, AppSettings.KundeZahl3),
                (lcKundeZahl4, AppSettings.KundeZahl4), (lcKundeZahl5, AppSettings.KundeZahl5), (lcPosFeld1, AppSettings.ProduktFeld1),
                (lcPosFeld2, AppSettings.ProduktFeld2), (lcPosFeld3, AppSettings.ProduktFeld3), (lcPosFeld4, AppSettings.ProduktFeld4),
                (lcPosFeld5, AppSettings.ProduktFeld5), (lcPosFeld6, AppSettings.ProduktFeld6), (lcPosFeld7, AppSettings.ProduktFeld7),
                (lcPosFeld8, AppSettings.ProduktFeld8), (lcPosZahl1, AppSettings.ProduktZahl1), (lcPosZahl2, AppSettings.ProduktZahl2),
                (lcPosZahl3, AppSettings.ProduktZahl3), (lcPosZahl4, AppSettings.ProduktZahl4), (lcPosZahl5, AppSettings.ProduktZahl5),
                (lcDatum1, AppSettings.ProduktDatum1), (lcDatum2, AppSettings.ProduktDatum2), (lcDatum3, AppSettings.ProduktDatum3)
            };
            foreach (var (vItem, vName) in vPairs)
            {
                Helpers.CheckVisibility(vItem, vName);
            }
        }

        #endregion

        #region Data binding

        /// <summary>
        /// Reloads the given caches (documents, positions and payments when none are given) and
        /// lists this screen's documents through the search and date filter. The current document
        /// becomes resetRowHandle, else with keepAnchor the one shown before, else the first.
        /// </summary>
        public async Task DataBinAsync(bool keepAnchor = false, Guid? resetRowHandle = null, bool pRefreshReport = true,
            params AppData.CacheToRefresh[] pCaches)
        {
            // Before Init there is no view, and nothing is loaded.
            if (_view == null)
            {
                return;
            }

            // Worked: a given resetRowHandle X wins. Without one, keepAnchor with document Y
            // current gives Y; otherwise null, so the first row becomes current.
            var vAnchorId = resetRowHandle ?? (keepAnchor ? GetCurrentItem()?.ID : null);
            // Without caches named, positions, bookings and documents are reloaded.
            await AppData.RefreshAsync(pCaches.Length > 0
                ? pCaches
                : new[] { AppData.CacheToRefresh.Position, AppData.CacheToRefresh.Buchung, AppData.CacheToRefresh.Dokument });

            // While this is true, ViewCurrentChanged and the grid's selection handler do nothing.
            // Refilling the list then neither maps each passing document nor wipes the stored
            // selection keys.
            _stopCapturingSelection = true;
            // This screen's documents, after its customer and status filters, go through the
            // search text, the date range, the position texts and the recycle-bin flag.
            void LoadList() => _solmeRelList.Load(Helpers.SearchInDokument(tbSearch.Text, AppData.DokumentList.Where(MatchesFilters).ToList(),
                tbDatumVon.EditValue.ToDateTime(), tbDatumBis.EditValue.ToDateTime(), AppData.PositionList.GetAll().ToList(), IsRecycleBinActive));
            LoadList();
            // The asked document is shown even where the search or the date range leaves it out.
            if (resetRowHandle != null && _solmeRelList.All(pX => pX.ID != resetRowHandle))
            {
                ResetSearchFilters();
                LoadList();
            }
            // An anchor that is no longer listed falls back to the first row.
            _view.MoveCurrentTo(_solmeRelList.FirstOrDefault(pX => pX.ID == vAnchorId) ?? _solmeRelList.FirstOrDefault());
            _stopCapturingSelection = false;
            // Mapped once here, because ViewCurrentChanged stayed silent during the move.
            MapDokToControls(GetCurrentItem());

            // The totals sum what the list shows after all filters.
            umsatzStatusUc.CalculateAndDisplaySummen(_solmeRelList);
            // Callers that refresh the preview themselves pass false.
            if (pRefreshReport)
            {
                RefreshReport();
            }
        }

        /// <summary>
        /// Relists the customers through the search and sort order, then selects the current
        /// document's customer, or none.
        /// </summary>
        private void DataBindKunde()
        {
            _kundenList.Load(Helpers.SearchInKunde(tbKundeSearch.Text, AppData.KundeList, _sortKundenAbsteigend));
            SetSelectedKunde(GetCurrentItem()?.KundeID);
        }

        /// <summary>
        /// Lists the products through the search; for a supplier only the products it supplies.
        /// pRodukt stays selected.
        /// </summary>
        private void DataBindProdukt(Produkt pRodukt, Guid? pKundeId = null)
        {
            // A null id finds no customer, so all products are listed.
            var vKunde = AppData.KundeList.Get(pKundeId);
            IEnumerable<Produkt> vSource = vKunde != null && vKunde.IstLieferant ? KundeDal.LoadKundeProdukt(vKunde) : AppData.ProduktList;
            _produkteListe.Load(Helpers.SearchInProdukte(tbProduktSearch.Text, vSource, _sortProdukteAbsteigend, false));
            SetProdukt(pRodukt?.ID);
        }

        /// <summary>
        /// An id that is not listed, or null, clears the selection.
        /// </summary>
        private void SetSelectedKunde(Guid? pId)
        {
            KundeListBox.SelectedItem = _kundenList.FirstOrDefault(pX => pX.ID == pId);
            if (KundeListBox.SelectedItem != null)
            {
                KundeListBox.ScrollIntoView(KundeListBox.SelectedItem);
            }
        }

        /// <summary>
        /// Selects the listed product with this id, scrolls to it and returns it. It returns null
        /// when the search hides the product or the id is null.
        /// </summary>
        private Produkt SetProdukt(Guid? pId)
        {
            var vProdukt = _produkteListe.FirstOrDefault(pX => pX.ID == pId);
            ProduktListBox.SelectedItem = vProdukt;
            if (vProdukt != null)
            {
                ProduktListBox.ScrollIntoView(vProdukt);
            }

            return vProdukt;
        }

        /// <summary>
        /// Null before Init or when the list is empty.
        /// </summary>
        private Dokument GetCurrentItem() => _view?.CurrentItem as Dokument;

        private Kunde GetCurrentKunde() => KundeListBox.SelectedItem as Kunde;

        /// <summary>
        /// The grid's selection, or the current document when no row is selected.
        /// </summary>
        private List<Dokument> GetSelectedItems()
        {
            var vSelected = mainDataGrid.SelectedItems.OfType<Dokument>().ToList();
            if (vSelected.Count == 0 && GetCurrentItem() != null)
            {
                vSelected.Add(GetCurrentItem());
            }

            return vSelected;
        }

        /// <summary>
        /// Runs before the view leaves a document. With unsaved edits it asks, without Cancel,
        /// whether to keep them.
        /// </summary>
        private void ViewCurrentChanging(object pSender, System.ComponentModel.CurrentChangingEventArgs pE)
        {
            var vDok = GetCurrentItem();
            if (vDok == null || !_isDirty)
            {
                return;
            }

            // Cleared before asking and whatever the answer, so the next document starts clean. A
            // No leaves the edits unsaved.
            _isDirty = false;
            if (Helpers.GetQuestionSaveResult(false) == MessageBoxResult.Yes)
            {
                // The controls still show the document that is left: its values are taken now,
                // before the view moves on, and stored afterwards.
                MapDok(vDok, true, true, true);
                var vPos = positionenLb.SelectedItem as Position;
                if (vPos != null)
                {
                    MapPostionFromControls(vPos);
                }

                // Not awaited: the view moves on while the position and the document are stored.
                StoreAsync(vDok, vPos);
            }
        }

        /// <summary>
        /// Stores the position first, then recalculates and stores the document, so its totals
        /// include the position. Failures go to Common.HandleException and no message is shown.
        /// </summary>
        private async void StoreAsync(Dokument pDok, Position pPos)
        {
            try
            {
                if (pPos != null)
                {
                    await SavePositionAsync(pPos, pDok.DokumentTyp);
                }

                pDok.CalcAll();
                await DokumentDal.UpdateAsync(pDok);
            }
            catch (Exception vEx)
            {
                Common.HandleException(vEx);
            }
        }

        /// <summary>
        /// Skipped during DataBinAsync, which maps the new current document itself.
        /// </summary>
        private void ViewCurrentChanged(object pSender, EventArgs pE)
        {
            if (_stopCapturingSelection)
            {
                return;
            }

            MapDokToControls(GetCurrentItem());
            RefreshReport();
        }

        #endregion

        #region Save

        /// <summary>
        /// Saves a position through PositionDal (stock follows the document kind) and keeps this
        /// instance in the position cache, so the list shows and selects it.
        /// </summary>
        private async Task<Position> SavePositionAsync(Position pPosition, DokumentTyp? pDokumentTyp = null)
        {
            // Prices are recomputed from the position's own values before it is stored.
            pPosition.RenewPreise();
            // The kind is the argument, else the current document's kind, else this screen's.
            await PositionDal.UpdateAsync(pPosition, pDokumentTyp ?? GetCurrentItem()?.DokumentTyp ?? _currentDokumentTyp);
            AppData.PositionList.ReNewItems(new[] { pPosition });
            return pPosition;
        }

        /// <summary>
        /// Writes the editor's values into the selected position and saves it; without a selection
        /// nothing happens.
        /// </summary>
        private async Task SavePosition()
        {
            if (positionenLb.SelectedItem is Position vPosition)
            {
                MapPostionFromControls(vPosition);
                await SavePositionAsync(vPosition);
            }
        }

        /// <summary>
        /// Takes the document's fields from the controls, recalculates the totals and stores the
        /// document. Its positions are not saved here.
        /// </summary>
        private async Task SaveDokument(Dokument pDok)
        {
            MapDok(pDok, true, true, true);
            pDok.CalcAll();
            await DokumentDal.UpdateAsync(pDok);
        }

        /// <summary>
        /// Offers to save a changed document (with Cancel when pShowCancel). False only when the
        /// user cancels; No drops the changes and shows the stored values again.
        /// </summary>
        private async Task<bool> AskSaveIfDirty(bool pShowCancel, bool pSaveLayout)
        {
            // Callers that leave the screen pass true, so the layout is kept even when there is
            // nothing to ask.
            if (pSaveLayout)
            {
                SaveLayout();
            }

            // With nothing to ask, the flag is cleared so that a leftover mark does not ask later.
            if (!_isDirty || GetCurrentItem() == null)
            {
                _isDirty = false;
                return true;
            }

            switch (Helpers.GetQuestionSaveResult(pShowCancel))
            {
                case MessageBoxResult.Yes:
                    await Save();
                    return true;
                case MessageBoxResult.No:
                    _isDirty = false;
                    MapDokToControls(GetCurrentItem());
                    return true;
                // Cancel or any other answer keeps the edits and the flag, and the caller stops.
                default:
                    return false;
            }
        }

        /// <summary>
        /// Worked: 12 documents list names 1 to 9, then "...", then name 12 with a line break, then
        /// the Total text with 12. Ten or fewer list every name.
        /// </summary>
        private string CreateDeleteQuestionString(Dokument[] pSelectedItems)
        {
            var vText = SelroLor.Resources.Localization.Resources.AreYouSure + Environment.NewLine + Environment.NewLine;
            // Past 10 names only the first 9, an ellipsis, the last name and the total are listed.
            var vNames = pSelectedItems.Length > 10
                ? pSelectedItems.Take(9).Select(pX => pX.Name).Concat(new[] { "...", pSelectedItems.Last().Name + "\n", SelroLor.Resources.Localization.Resources.Total + ": " + pSelectedItems.Length })
                : pSelectedItems.Select(pX => pX.Name);
            return vText + string.Join("\n", vNames) + Environment.NewLine + Environment.NewLine + SelroLor.Resources.Localization.Resources.ToDelete;
        }

        #endregion

        #region Panels and layout

        /// <summary>
        /// Tabs: 0 home, 1 list, 2 editor, 3 reports; steps: 0 customer, 1 positions, 2 texts, 3
        /// comment.
        /// </summary>
        private void SetPanel(int pPanel, int? pStep = null)
        {
            panelsDocumentGroup.SelectedTabIndex = pPanel;
            if (pStep != null)
            {
                dgSteps.SelectedTabIndex = pStep.Value;
            }
        }

        /// <summary>
        /// Writes the dock layout, the grid and the four step layouts, each to its own settings
        /// file. This happens only when the user keeps layouts and Init has run. Failures are
        /// reported, not thrown.
        /// </summary>
        internal void SaveLayout()
        {
            try
            {
                if (UserSettings.SaveLayout && _isInit)
                {
                    DokumentDockLayoutManager.SaveLayoutToXml(DokumentPageSettingsK.GetSettingsPath());
                    mainDataGrid.SaveLayoutToXml(DokumentGridSettingsK.GetSettingsPath());
                    dlKundeManager.SaveLayoutToXml(KundeStep1SettingsK.GetSettingsPath());
                    dlProduktManager.SaveLayoutToXml(ProduktStep2SettingsK.GetSettingsPath());
                    dlTexteManager.SaveLayoutToXml(TexteStep3SettingsK.GetSettingsPath());
                    dlKommentar.SaveLayoutToXml(KommentarStep4SettingsK.GetSettingsPath());
                }
            }
            catch (Exception vEx)
            {
                Common.HandleException(vEx);
            }
        }

        /// <summary>
        /// Called once, from the first Init.
        /// </summary>
        private void RestoreLayout()
        {
            try
            {
                if (!UserSettings.RestoreLayout)
                {
                    return;
                }

                // Each file is checked on its own, so a missing one skips only its part.
                foreach (var (vFile, vRestore) in new (string, Action<string>)[]
                         {
                             (DokumentPageSettingsK, DokumentDockLayoutManager.RestoreLayoutFromXml),
                             (DokumentGridSettingsK, mainDataGrid.RestoreLayoutFromXml),
                             (KundeStep1SettingsK, dlKundeManager.RestoreLayoutFromXml),
                             (ProduktStep2SettingsK, dlProduktManager.RestoreLayoutFromXml),
                             (TexteStep3SettingsK, dlTexteManager.RestoreLayoutFromXml),
                             (KommentarStep4SettingsK, dlKommentar.RestoreLayoutFromXml)
                         })
                {
                    if (File.Exists(vFile.GetSettingsPath()))
                    {
                        vRestore(vFile.GetSettingsPath());
                    }
                }
            }
            catch (Exception vEx)
            {
                Common.HandleException(vEx);
            }
        }

        /// <summary>
        /// Tab 0 is the home tab: from the recycle bin it leads back to the list; otherwise the
        /// layout is saved and the host is asked for the start screen. Tab 3 fills the report list
        /// and preview, and any other tab refreshes the document preview. Pending edits are offered
        /// for saving first, without Cancel.
        /// </summary>
        private async void PanelsDocumentGroupSelectedItemChanged(object pSender, DevExpress.Xpf.Docking.Base.SelectedItemChangedEventArgs pE)
        {
            if (!_isInit)
            {
                return;
            }

            try
            {
                await AskSaveIfDirty(false, false);
                switch (panelsDocumentGroup.SelectedTabIndex)
                {
                    case 0:
                        if (IsRecycleBinActive)
                        {
                            // Called directly; the handler does not read its sender or arguments.
                            BtnCloseRecycleBinClick(null, null);
                            // The home tab had been selected, so the list tab is shown again
                            // instead.
                            SetPanel(1);
                        }
                        else
                        {
                            SaveLayout();
                            RaiseEvent(new ShowEventsArgs { ControlType = ControlType.StartControl, RoutedEvent = LoadControl });
                        }

                        break;
                    case 3:
                        FillReportListBox();
                        ShowVorschauReport();
                        break;
                    default:
                        RefreshReport();
                        break;
                }
            }
            catch (Exception vEx)
            {
                Common.HandleException(vEx);
            }
        }

        /// <summary>
        /// Before Init, tab changes do nothing.
        /// </summary>
        private void DgStepsSelectedItemChanged(object pSender, DevExpress.Xpf.Docking.Base.SelectedItemChangedEventArgs pE)
        {
            if (!_isInit)
            {
                return;
            }

            // The position step shows the products as the search leaves them.
            if (dgSteps.SelectedTabIndex == 1)
            {
                DataBindProdukt(ProduktListBox.SelectedItem as Produkt);
            }
        }

        #endregion

        #region List, search and filters

        /// <summary>
        /// Shared by the document search box and the report tab's search box. Only typing counts: a
        /// value set from code, as in ResetSearchFilters, has no keyboard focus and is ignored.
        /// </summary>
        private async void TbSearchEditValueChanged(object pSender, EditValueChangedEventArgs pE)
        {
            if (!_isInit || !(pSender is UIElement vElement) || !vElement.IsKeyboardFocusWithin)
            {
                return;
            }

            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                // The document search reloads only the document cache and keeps the current row.
                if (ReferenceEquals(pSender, tbSearch))
                {
                    await DataBinAsync(true, null, true, AppData.CacheToRefresh.Dokument);
                }
                else
                {
                    FillReportListBox();
                    ShowVorschauReport();
                }
            }
            catch (Exception vEx)
            {
                Common.HandleException(vEx);
            }
            finally
            {
                SetMouseNull();
            }
        }

        /// <summary>
        /// The choice is stored so that the next Init starts with it. The dates are then recomputed
        /// and the list reloaded on the same row.
        /// </summary>
        private async void DatumFilterSelectedIndexChanged(object pSender, RoutedEventArgs pE)
        {
            if (!_isInit || !cbDatumFilter.IsKeyboardFocusWithin)
            {
                return;
            }

            UserSettings.DatumFilterIndex = cbDatumFilter.SelectedIndex;
            Helpers.ComputeDateValues(cbDatumFilter, tbDatumVon, tbDatumBis, TbDatumSearchEditValueChanged);
            await DataBinAsync(true, null, true, AppData.CacheToRefresh.Dokument);
        }

        /// <summary>
        /// After Init, every date change, typed or not, reloads the documents on the current row.
        /// </summary>
        private async void TbDatumSearchEditValueChanged(object pSender, EditValueChangedEventArgs pE)
        {
            if (_isInit)
            {
                await DataBinAsync(true, null, true, AppData.CacheToRefresh.Dokument);
            }
        }

        /// <summary>
        /// BtnAlle clears every filter and relists; the other buttons sharing this handler refresh
        /// the report tab.
        /// </summary>
        private async void BtnSerachClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                if (ReferenceEquals(pSender, BtnAlle))
                {
                    ResetSearchFilters();
                    await DataBinAsync(true);
                }
                else
                {
                    FillReportListBox();
                    ShowVorschauReport();
                }
            }
            catch (Exception vEx)
            {
                Common.HandleException(vEx);
                Common.ShowExceptionMessageBox(vEx);
            }
        }

        /// <summary>
        /// Clears the customer and status filters from Init, the search text, the date range (back
        /// to index 0), and the grid's own filter and sorting.
        /// </summary>
        private void ResetSearchFilters()
        {
            _kundeFilter = null;
            _statusFilter = null;
            tbSearch.EditValue = null;
            cbDatumFilter.SelectedIndex = 0;
            Helpers.ComputeDateValues(cbDatumFilter, tbDatumVon, tbDatumBis, TbDatumSearchEditValueChanged);
            mainDataGrid.FilterString = string.Empty;
            mainDataGrid.ClearSorting();
        }

        /// <summary>
        /// A double click opens the editor only when a row is current.
        /// </summary>
        private void MainDataGridMouseDoubleClick(object pSender, MouseButtonEventArgs pE)
        {
            if (GetCurrentItem() != null)
            {
                SetPanel(2);
            }
        }

        /// <summary>
        /// Ignored while DataBinAsync refills the list, so a reload does not overwrite the stored
        /// keys.
        /// </summary>
        private void MainDataGrid_OnSelectionChanged(object pSender, RoutedEventArgs pE)
        {
            if (_stopCapturingSelection)
            {
                return;
            }

            // The kept keys are the document IDs of the rows the user selected, rebuilt from
            // scratch on each change.
            _selectedKeyFieldValues.Clear();
            _selectedKeyFieldValues.AddRange(mainDataGrid.SelectedItems.OfType<Dokument>().Select(pX => (object)pX.ID));
        }

        /// <summary>
        /// Due documents show red, cancelled ones grey, paid ones green.
        /// </summary>
        private void mainDataGridTableView_CustomRowAppearance(object pSender, CustomRowAppearanceEventArgs pE)
        {
            // Rows that are not documents, or have any other status, keep the default colour. The
            // locked variants take the same colours as the unlocked ones.
            switch ((pE.Row as Dokument)?.Status)
            {
                case (int)DokumentStatus.Fällig:
                case (int)DokumentStatus.GesperrtFällig:
                    pE.Foreground = Brushes.Red;
                    break;
                case (int)DokumentStatus.Storniert:
                case (int)DokumentStatus.GesperrtStorniert:
                    pE.Foreground = Brushes.Gray;
                    break;
                case (int)DokumentStatus.Bezahlt:
                case (int)DokumentStatus.GesperrtBezahlt:
                    pE.Foreground = Brushes.Green;
                    break;
            }
        }

        #endregion

        #region Recycle bin

        /// <summary>
        /// Switches the buttons and the home caption to the recycle bin and lists it from the first
        /// row. BtnCloseRecycleBinClick does the reverse.
        /// </summary>
        private async void BtnRecycleBinClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                dpHome.Caption = SelroLor.Resources.Localization.Resources.GoBack;
                BtnDefaultPanel.Visibility = Visibility.Collapsed;
                BtnRecyclePanel.Visibility = Visibility.Visible;
                _showRecycleBin = true;
                await DataBinAsync(false);
            }
            catch (Exception vEx)
            {
                Common.HandleException(vEx);
                Common.ShowExceptionMessageBox(vEx);
            }
        }

        private async void BtnCloseRecycleBinClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                dpHome.Caption = SelroLor.Resources.Localization.Resources.Hauptmenü;
                BtnDefaultPanel.Visibility = Visibility.Visible;
                BtnRecyclePanel.Visibility = Visibility.Collapsed;
                _showRecycleBin = false;
                await DataBinAsync(false);
            }
            catch (Exception vEx)
            {
                Common.HandleException(vEx);
            }
        }

        /// <summary>
        /// After a Yes, the selection, or the current document, is restored and the list reloaded.
        /// </summary>
        private async void BtnRestoreClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                var vSelected = GetSelectedItems();
                if (vSelected.Count == 0 || MessageBox.ShowQuestion(DokumentUserControlResource.WirklichWiederherstellen,
                        DokumentUserControlResource.DokumentEWiederherstellen) != MessageBoxResult.Yes)
                {
                    return;
                }

                Mouse.OverrideCursor = Cursors.Wait;
                await DokumentDal.RestoreAsync(vSelected);
                await DataBinAsync(false);
            }
            catch (Exception vEx)
            {
                Common.HandleException(vEx);
                Common.ShowExceptionMessageBox(vEx);
            }
            finally
            {
                SetMouseNull();
            }
        }

        /// <summary>
        /// Removes the selection for good after a question that lists the names.
        /// </summary>
        private async void BtnDeletePhysicallyClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                var vSelected = GetSelectedItems().ToArray();
                // With nothing selected and no current document, no question is shown.
                if (vSelected.Length == 0 || MessageBox.ShowQuestion(CreateDeleteQuestionString(vSelected),
                        DokumentUserControlResource.DeleteDokuments) != MessageBoxResult.Yes)
                {
                    return;
                }

                Mouse.OverrideCursor = Cursors.Wait;
                await DokumentDal.DeletePhysicalAsync(vSelected);
                await DataBinAsync(false);
            }
            catch (Exception vEx)
            {
                Common.HandleException(vEx);
                Common.ShowExceptionMessageBox(vEx);
            }
            finally
            {
                SetMouseNull();
            }
        }

        #endregion

        #region Status, copy and the document windows

        /// <summary>
        /// Bezahlt, Offen and, after a question, Storniert all go through SetStatusAsync.
        /// </summary>
        private async void BtnAlsBezahltClick(object pSender, RoutedEventArgs pE) => await SetStatusAsync(DokumentStatus.Bezahlt);

        private async void BtnAlsUnbezahltClick(object pSender, RoutedEventArgs pE) => await SetStatusAsync(DokumentStatus.Offen);

        private async void BtnAlsStorniertClick(object pSender, RoutedEventArgs pE)
        {
            if (MessageBox.ShowQuestion(DokumentUserControlResource.WantToStornieren, DokumentUserControlResource.Storno) == MessageBoxResult.Yes)
            {
                await SetStatusAsync(DokumentStatus.Storniert);
            }
        }

        /// <summary>
        /// Works on the selection or the current document. Pending edits are offered for saving
        /// first, without Cancel. The statuses are then written and the list reloaded on the same
        /// row.
        /// </summary>
        private async Task SetStatusAsync(DokumentStatus pStatus)
        {
            try
            {
                var vSelected = GetSelectedItems().ToArray();
                if (vSelected.Length == 0)
                {
                    return;
                }

                Mouse.OverrideCursor = Cursors.Wait;
                await AskSaveIfDirty(false, false);
                // Runs on a pool thread while the window awaits it.
                await Task.Run(() => DokumentDal.SetDokumentStatus(pStatus, vSelected));
                await DataBinAsync(true);
            }
            catch (Exception vEx)
            {
                Common.HandleException(vEx);
                Common.ShowExceptionMessageBox(vEx);
            }
            finally
            {
                SetMouseNull();
            }
        }

        /// <summary>
        /// Writes a cancellation document of the same kind for each selected document: the same
        /// customer, texts and positions with negative quantities (which books the stock back),
        /// and marks the original cancelled.
        /// </summary>
        private async void BtnStornoAsNewClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                var vSelected = GetSelectedItems().ToArray();
                if (vSelected.Length == 0 || MessageBox.ShowQuestion(DokumentUserControlResource.WantToStornieren,
                        DokumentUserControlResource.CreateStornoDokuments) != MessageBoxResult.Yes)
                {
                    return;
                }

                Mouse.OverrideCursor = Cursors.Wait;
                Guid? vLastId = null;
                // One cancellation document per selected document, in selection order.
                foreach (var vSource in vSelected)
                {
                    var vStorno = await DokumentDal.CreateAsync(vSource.DokumentTyp);
                    await Task.Run(() => DokumentDal.CopyDokPlain(vSource, vStorno, vSource.DokumentTyp, true, true, false, false, true,
                        pNeedStockHandling: UserSettings.ChangeStock, pDokumentIsStorno: true));
                    // The subject reads the Storno word followed by the source's name.
                    vStorno.Betreff = $"{DokumentUserControlResource.Storno} {vSource.Name}";
                    vStorno.Calc();
                    await DokumentDal.UpdateAsync(vStorno);
                    vSource.SetStatus(DokumentStatus.Storniert);
                    await DokumentDal.UpdateAsync(vSource);
                    // The last cancellation written becomes current after the reload.
                    vLastId = vStorno.ID;
                }

                await DataBinAsync(false, vLastId, true, AppData.CacheToRefresh.Position, AppData.CacheToRefresh.Dokument, AppData.CacheToRefresh.Einstellung);
            }
            catch (Exception vEx)
            {
                Common.HandleException(vEx);
                Common.ShowExceptionMessageBox(vEx);
            }
            finally
            {
                SetMouseNull();
            }
        }

        /// <summary>
        /// Copies the current document into a new one of the given kind (customer, fields,
        /// discounts and positions; payments only into an invoice) and opens it.
        /// </summary>
        private async void OnKopierenCommandExecute(DokumentTyp pDokumentTyp)
        {
            try
            {
                var vSource = GetCurrentItem();
                // Offered with Cancel: cancelling keeps the user on the unsaved document and
                // copies nothing.
                if (vSource == null || !await AskSaveIfDirty(true, false))
                {
                    return;
                }

                Mouse.OverrideCursor = Cursors.Wait;
                var vTarget = await DokumentDal.CreateAsync(pDokumentTyp);
                // Payments are copied only into the four invoice kinds; other targets get none.
                var vCopyZahlungen = pDokumentTyp == DokumentTyp.Rechnung || pDokumentTyp == DokumentTyp.Rechnung2
                                     || pDokumentTyp == DokumentTyp.Rechnung3 || pDokumentTyp == DokumentTyp.Rechnung4;
                await Task.Run(() => DokumentDal.CopyDokPlain(vSource, vTarget, pDokumentTyp, true, false, false, vCopyZahlungen, true));
                vTarget.Calc();
                await DokumentDal.UpdateAsync(vTarget);
                await AppData.RefreshAsync(AppData.CacheToRefresh.Position, AppData.CacheToRefresh.Buchung, AppData.CacheToRefresh.Dokument,
                    AppData.CacheToRefresh.Einstellung);
                // The host switches to the screen for the target kind, whose Init with ActionOpen
                // lists the new document and opens the editor tab.
                RaiseEvent(new ShowEventsArgs
                {
                    ControlType = Helpers.GetUserControlName(pDokumentTyp),
                    Action = ControlAction.ActionOpen,
                    OpenId = vTarget.ID,
                    RoutedEvent = LoadControl
                });
            }
            catch (Exception vEx)
            {
                Common.HandleException(vEx);
                Common.ShowExceptionMessageBox(vEx);
            }
            finally
            {
                SetMouseNull();
            }
        }

        private async void BtnZahlungClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                var vDok = GetCurrentItem();
                if (vDok == null || !await AskSaveIfDirty(true, false))
                {
                    return;
                }

                var vWindow = new ZahlungWindow { Owner = Window.GetWindow(this) };
                vWindow.DataBind(vDok);
                vWindow.ShowDialog();
                // The document is reloaded as current whatever the dialog returned.
                await DataBinAsync(true, vDok.ID);
                // A print chosen in the dialog prints the refreshed document.
                if (vWindow.UseDruck)
                {
                    MiDruckenClick(pSender, pE);
                }
            }
            catch (Exception vEx)
            {
                Common.HandleException(vEx);
                Common.ShowExceptionMessageBox(vEx);
            }
        }

        private async void BtnMahnungClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                var vDok = GetCurrentItem();
                if (vDok == null || !await AskSaveIfDirty(true, false))
                {
                    return;
                }

                var vWindow = new MahnungWindow { Owner = Window.GetWindow(this) };
                vWindow.DataBind(vDok);
                if (vWindow.ShowDialog() != true)
                {
                    return;
                }

                await AppData.RefreshAsync(AppData.CacheToRefresh.Position, AppData.CacheToRefresh.Dokument, AppData.CacheToRefresh.Einstellung);
                // The reminder window can send the user to the reminder screen with the new
                // reminder open; otherwise this document is shown again.
                if (vWindow.GotoMahnungen)
                {
                    RaiseEvent(new ShowEventsArgs
                    {
                        ControlType = ControlType.MahnungenControl,
                        Action = ControlAction.ActionOpen,
                        OpenId = vWindow.MahnungId,
                        RoutedEvent = LoadControl
                    });
                }
                else
                {
                    await DataBinAsync(true, vDok.ID);
                }
            }
            catch (Exception vEx)
            {
                Common.HandleException(vEx);
                Common.ShowExceptionMessageBox(vEx);
            }
        }

        private async void BtnSchlussRechnungClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                var vSelected = GetSelectedItems();
                if (vSelected.Count == 0 || !await AskSaveIfDirty(true, false))
                {
                    return;
                }

                var vWindow = new SchlussrechnungWindow { Owner = Window.GetWindow(this) };
                // The selection, or the current document, is handed to the window.
                vWindow.InsertDokumentsForSchlussrechnung(vSelected);
                // The list is reloaded only when the window is confirmed.
                if (vWindow.ShowDialog() == true)
                {
                    await DataBinAsync(true, null, true, AppData.CacheToRefresh.Position, AppData.CacheToRefresh.Dokument, AppData.CacheToRefresh.Einstellung);
                }
            }
            catch (Exception vEx)
            {
                Common.HandleException(vEx);
                Common.ShowExceptionMessageBox(vEx);
            }
        }

        private async void BtnRabatteClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                var vDok = GetCurrentItem();
                if (vDok == null)
                {
                    return;
                }

                // Stored first, without asking, so the discount window starts from the values on
                // screen.
                await Save();
                var vWindow = new RabattWindow { Owner = Window.GetWindow(this) };
                vWindow.Init(vDok);
                if (vWindow.ShowDialog() == true)
                {
                    await DataBinAsync(true, vDok.ID);
                }
            }
            catch (Exception vEx)
            {
                Common.HandleException(vEx);
                Common.ShowExceptionMessageBox(vEx);
            }
        }

        /// <summary>
        /// Writes the current document once for each customer chosen: a new document of the same
        /// kind with its texts, subject and positions, addressed to that customer.
        /// </summary>
        private async void BtnSerienBriefClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                var vSource = GetCurrentItem();
                if (vSource == null || !await AskSaveIfDirty(true, false))
                {
                    return;
                }

                var vWindow = new KundeSelectWindow { Owner = Window.GetWindow(this) };
                if (vWindow.ShowDialog() != true || vWindow.SelectedKunden.Count == 0)
                {
                    return;
                }

                Mouse.OverrideCursor = Cursors.Wait;
                // One new document per chosen customer. The copy comes first, then the customer's
                // values are written over it, then the totals are recalculated.
                foreach (var vKunde in vWindow.SelectedKunden)
                {
                    var vTarget = await DokumentDal.CreateAsync(vSource.DokumentTyp);
                    await Task.Run(() => DokumentDal.CopyDokPlain(vSource, vTarget, vSource.DokumentTyp, false, true, true, false, true));
                    DokumentDal.InsertKundeValuesToDokument(vKunde, vTarget);
                    vTarget.Calc();
                    await DokumentDal.UpdateAsync(vTarget);
                }

                // None of the copies is made current; the previous row stays.
                await DataBinAsync(true, null, true, AppData.CacheToRefresh.Position, AppData.CacheToRefresh.Dokument, AppData.CacheToRefresh.Einstellung);
            }
            catch (Exception vEx)
            {
                Common.HandleException(vEx);
                Common.ShowExceptionMessageBox(vEx);
            }
            finally
            {
                SetMouseNull();
            }
        }

        private async void BtnGobLockClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                var vSelected = GetSelectedItems();
                if (vSelected.Count == 0 || MessageBox.ShowQuestion(DokumentUserControlResource.AreYouSure, "GoB") != MessageBoxResult.Yes)
                {
                    return;
                }

                // Each document is marked locked in memory, then all are stored in one call.
                // ReadOnly reads the same mark.
                vSelected.ForEach(pX => pX.SetGesperrt());
                await DokumentDal.UpdateAsync(vSelected);
                await DataBinAsync(true);
            }
            catch (Exception vEx)
            {
                Common.HandleException(vEx);
                Common.ShowExceptionMessageBox(vEx);
            }
        }

        /// <summary>
        /// Books the open amount (or the part entered) as a cash payment through the register's
        /// payment kinds and marks the document paid when nothing is left open.
        /// </summary>
        private async void BtnRegistrierkasseClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                var vDok = GetCurrentItem();
                if (vDok == null || !await AskSaveIfDirty(true, false))
                {
                    return;
                }

                var vWindow = new RegKasseZahlungWindow { Owner = Window.GetWindow(this) };
                // A document without an open amount offers 0.
                vWindow.Init(vDok.OffenerBetrag ?? 0);
                if (vWindow.ShowDialog() != true)
                {
                    return;
                }

                var vBuchung = BuchungDal.CreateDefault(BuchungTyp.Zahlung);
                // Numbered after the document's payments: with two payments booked, this one gets
                // 3.
                vBuchung.Nummer = vDok.GetZahlungen().Count + 1;
                vBuchung.Konto = vWindow.Zahlungsmittel;
                vBuchung.GKonto = vDok.Name;
                vBuchung.Beleg = vDok.Name;
                vBuchung.Text = DokumentUserControlResource.BareingangRegistrierkasse;
                vBuchung.Netto = vWindow.Betrag;
                // The booking carries no VAT; Netto holds the amount paid.
                vBuchung.Ust = 0m;
                vBuchung.Dokument_ID = vDok.ID;
                await BuchungDal.UpdateAsync(vBuchung);
                // The booking number taken by CreateDefault is kept.
                AppSettings.Save();

                // Bookings are reloaded before CalcZahlungen, so the new payment counts toward the
                // open amount.
                await AppData.RefreshAsync(AppData.CacheToRefresh.Buchung);
                vDok.CalcZahlungen();
                DokumentDal.MakeWriteHistorie(vDok, DokumentUserControlResource.BareingangRegistrierkasse);
                await DokumentDal.UpdateAsync(vDok);
                await DataBinAsync(true, vDok.ID);
            }
            catch (Exception vEx)
            {
                Common.HandleException(vEx);
                Common.ShowExceptionMessageBox(vEx);
            }
        }

        private async void HlFreieFelderClick(object pSender, RoutedEventArgs pE)
        {
            // Leaving for the settings saves the layout, and Cancel keeps the user here.
            if (await AskSaveIfDirty(true, true))
            {
                RaiseEvent(new ShowEventsArgs
                {
                    ControlType = ControlType.SettingsControl,
                    Action = ControlAction.SettingsFreieFelder,
                    RoutedEvent = LoadControl
                });
            }
        }

        #endregion

        #region Output: preview, print, PDF, mail, ZUGFeRD, DATEV, CSV

        /// <summary>
        /// The document's template filled with its print data, as the preview shows it.
        /// </summary>
        private static XtraReport CreateReport(Dokument pDokument)
        {
            // Each call reads the template anew, so documents handled in a loop do not share a
            // report.
            var vReport = ReportHelper.ReadReport(pDokument.DokumentTyp);
            // Totals are recalculated before the print data is made from them.
            pDokument.CalcAll();
            vReport.DataSource = new ReportDokumentDataSource { pDokument.GenerateReportDokument() };
            ReportHelper.SetReportData(pDokument, vReport);
            return vReport;
        }

        private void InitReportCb()
        {
            try
            {
                // Lists the templates whose file names start with the document report prefix; the
                // first is selected when none is.
                cbReportName.ItemsSource = ReportHelper.GetDokumentReports(ReportDokumentPreFixK + "*.repx");
                if (cbReportName.SelectedIndex < 0)
                {
                    cbReportName.SelectedIndex = 0;
                }
            }
            catch (IOException vEx)
            {
                Common.HandleException(vEx);
            }
        }

        /// <summary>
        /// The reports tab lists the selected documents, or this screen's (all kinds with "all")
        /// through its own search and dates.
        /// </summary>
        private void FillReportListBox()
        {
            // Only-selected wins over show-all. Without either, this screen's kinds are listed
            // through BelongsToControl, without the customer and status filters.
            IEnumerable<Dokument> vSource = ceOnlySelected.IsChecked == true
                ? GetSelectedItems()
                : ceAlleAnzeigen.IsChecked == true ? AppData.DokumentList : AppData.DokumentList.Where(BelongsToControl);
            reportDokumentListBox.ItemsSource = Helpers.SearchInDokument(tbSearch2.Text, vSource.ToList(), deDatumVon.EditValue.ToDateTime(),
                deDatumBis.EditValue.ToDateTime()).ToList();
        }

        private void ShowVorschauReport()
        {
            var vDokumente = reportDokumentListBox.ItemsSource?.Cast<Dokument>().ToList();
            // Without a template name or a document list, the preview is cleared.
            if (string.IsNullOrWhiteSpace(cbReportName.Text) || vDokumente == null)
            {
                reportVorschau.documentPreviewControl.DocumentSource = null;
                return;
            }

            var vReport = ReportHelper.ReadReport(CurrentVorschauReportName.GetVorlagenPath(), CurrentVorschauReportName);
            // A template that cannot be read leaves the preview as it was.
            if (vReport == null)
            {
                return;
            }

            var vData = new ReportDokumentDataSource();
            // Every listed document is recalculated and added, so the report runs over the whole
            // list.
            foreach (var vDokument in vDokumente)
            {
                vDokument.CalcAll();
                vData.Add(vDokument.GenerateReportDokument());
            }

            vReport.DataSource = vData;
            // The date parameters come from the report tab's own range.
            ReportHelper.SetParameters(vReport, deDatumVon.EditValue.ToDateTime(), deDatumBis.EditValue.ToDateTime());
            reportVorschau.CreateReport(vReport);
        }

        private void cbReportName_SelectedIndexChanged(object pSender, RoutedEventArgs pE)
        {
            // Only redrawn while the reports tab is shown.
            if (_isInit && panelsDocumentGroup.SelectedTabIndex == 3)
            {
                ShowVorschauReport();
            }
        }

        private void ceOnlySelected_Checked(object pSender, RoutedEventArgs pE)
        {
            try
            {
                // Before Init the boxes change while loading, and nothing is filled.
                if (_isInit)
                {
                    FillReportListBox();
                    ShowVorschauReport();
                }
            }
            catch (Exception vEx)
            {
                Common.HandleException(vEx);
                Common.ShowExceptionMessageBox(vEx);
            }
        }

        private void MiExportPdfClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                if (GetCurrentItem() != null && !RefreshReportControl(detailsVorschau))
                {
                    detailsVorschau.PrintPdf();
                }
            }
            catch (Exception vEx)
            {
                Common.HandleException(vEx);
                Common.ShowExceptionMessageBox(vEx);
            }
        }

        private void MiDruckenClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                var vDok = GetCurrentItem();
                if (vDok != null && !RefreshReportControl(detailsVorschau))
                {
                    // Prints the screen's template held in _currentReport and notes the print in
                    // the document's history.
                    DevExpress.Xpf.Printing.PrintHelper.Print(_currentReport);
                    DokumentDal.WriteHistorie(vDok, Constants.DruckK);
                }
            }
            catch (Exception vEx)
            {
                Common.HandleException(vEx);
                Common.ShowExceptionMessageBox(vEx);
            }
        }

        private void MiDruckenGridClick(object pSender, RoutedEventArgs pE)
        {
            // Prints the grid as it is shown, in landscape, through a print preview owned by this
            // window.
            _printableControlLink = new PrintableControlLink(mainDataGrid) { Landscape = true };
            _printableControlLink.ShowPrintPreviewDialog(Window.GetWindow(this));
        }

        /// <summary>
        /// The preview's print marks the document printed (its PDF and mail write their own marks).
        /// </summary>
        private void NotifyPrintClick(object pSender, RoutedEventArgs pE)
        {
            var vDok = GetCurrentItem();
            if (vDok != null)
            {
                DokumentDal.WriteHistorie(vDok, Constants.DruckK);
            }
        }

        private async void SendMailClick(object pSender, SendMailRoutedEventArgs pE)
        {
            // Only the details preview mails one document. From the report preview no document
            // goes along, so the subject is the report name and no address is filled.
            var vDok = ReferenceEquals(pSender, detailsVorschau) ? GetCurrentItem() : null;
            await SendMailAsync(((DokumentVorschauToolBar)pSender).GetReport(), vDok, pE.Text, false);
        }

        private async void BtnSendMailAlleClick(object pSender, RoutedEventArgs pE)
        {
            // One mail per selected document, each awaited before the next, built from the
            // document's own template with a blank text. History is written for each.
            foreach (var vDok in GetSelectedItems())
            {
                await SendMailAsync(CreateReport(vDok), vDok, " ", true);
            }
        }

        /// <summary>
        /// Writes the report as PDF to the work folder and hands it to the mail program, addressed
        /// to the document's customer; pWriteHistorie notes the mail in the document's history (the
        /// preview tool bar notes its own).
        /// </summary>
        private async Task SendMailAsync(XtraReport pReport, Dokument pDokument, string pText, bool pWriteHistorie)
        {
            try
            {
                if (pReport == null)
                {
                    return;
                }

                Mouse.OverrideCursor = Cursors.Wait;
                // The PDF is named after the report and written to the work folder.
                var vFileName = (pReport.Name + ".pdf").GetWorkPath();
                pReport.ExportToPdf(vFileName);
                var vMessage = new MapiMailMessage(pDokument?.Betreff ?? pReport.Name);
                var vAdresse = pDokument?.KundeMem?.Email;
                // With the personal greeting on, the customer's greeting and a blank line come
                // before the text.
                if (AppSettings.MailPersoenlicheAnrede && pDokument != null)
                {
                    vMessage.Body = pDokument.GenerateReportDokument().Kunde.PersönlicheAnrede + "\n\n";
                }

                vMessage.Body += pText;
                // A customer without an address gets a single space as the recipient.
                vMessage.Recipients.Add(string.IsNullOrEmpty(vAdresse) ? " " : vAdresse);
                vMessage.Files.Add(vFileName);
                await vMessage.ShowDialog();
                // The history entry is written only after the mail dialog has been awaited.
                if (pDokument != null && pWriteHistorie)
                {
                    DokumentDal.WriteHistorie(pDokument, Constants.EmailK);
                }
            }
            catch (Exception vEx)
            {
                Common.HandleException(vEx);
            }
            finally
            {
                SetMouseNull();
            }
        }

        private void EditVorlageClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                // After the designer, the template is read again and handed to the details
                // preview, so the edits show.
                ReportHelper.LoadReportDesigner(_currentDokumentTyp);
                _currentReport = ReportHelper.ReadReport(_currentDokumentTyp);
                detailsVorschau.InitReport(_currentReport);
                RefreshReport();
            }
            catch (Exception vEx)
            {
                Common.HandleException(vEx);
            }
        }

        /// <summary>
        /// One document: a ZUGFeRD PDF or XML under a chosen name; several: one PDF each in a
        /// chosen folder.
        /// </summary>
        private void MiZugferdClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                var vSelected = GetSelectedItems();
                if (vSelected.Count == 1)
                {
                    var vDok = vSelected[0];
                    // The proposed file name is made from the document's name.
                    _zugferdFileDialog.FileName = vDok.Name.MakePathName();
                    if (_zugferdFileDialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                    {
                        return;
                    }

                    // The dialog's second filter writes XML only; any other filter writes a PDF
                    // with the report.
                    if (_zugferdFileDialog.FilterIndex == 2)
                    {
                        ZugferdHelper.WriteZugferdXml(vDok, _zugferdFileDialog.FileName);
                    }
                    else
                    {
                        ZugferdHelper.WriteZugferdPdf(vDok, _zugferdFileDialog.FileName, CreateReport(vDok), true);
                    }
                }
                else if (vSelected.Count > 1 && _zugferdFolderBrowserDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // Several documents go into the chosen folder, each file named from its
                    // document's name. With none selected, nothing happens.
                    foreach (var vDok in vSelected)
                    {
                        ZugferdHelper.WriteZugferdPdf(vDok, Path.Combine(_zugferdFolderBrowserDialog.SelectedPath, vDok.Name.MakePathName() + ".pdf"),
                            CreateReport(vDok));
                    }

                    MessageBox.ShowInformation(SelroLor.Resources.Localization.Resources.ExportSuccessful);
                }
            }
            catch (Exception vEx)
            {
                Common.HandleException(vEx);
                Common.ShowExceptionMessageBox(vEx);
            }
        }

        private void MiExportDatevClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                var vDialog = new Microsoft.Win32.SaveFileDialog
                {
                    Title = SelroLor.Resources.Localization.Resources.PleaseSelectTheExportPath,
                    Filter = "CSV|*.csv|" + SelroLor.Resources.Localization.Resources.AlleDateien + "|*.*",
                    FileName = DokumentUserControlResource.Rechnungsausgangsbuch + ".csv"
                };
                if (vDialog.ShowDialog() == true)
                {
                    // Writes exactly the documents the list shows, after the search, dates and
                    // filters.
                    DatevRechnungsausgangsbuch.WriteToFile(vDialog.FileName, _solmeRelList.ToList());
                    MessageBox.ShowInformation(SelroLor.Resources.Localization.Resources.ExportSuccessful);
                }
            }
            catch (Exception vEx)
            {
                Common.HandleException(vEx);
                Common.ShowExceptionMessageBox(vEx);
            }
        }

        /// <summary>
        /// The marketplace's orders become invoices; the window leaves refreshing the caches to
        /// its caller.
        /// </summary>
        private async void BtnAmazonImportClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                // The window's result is not checked: every cache is reloaded once it closes.
                new AmazonImportWindow { Owner = Window.GetWindow(this) }.ShowDialog();
                await DataBinAsync(false, null, true, AppData.CacheToRefresh.All);
            }
            catch (Exception vEx)
            {
                Common.HandleException(vEx);
                Common.ShowExceptionMessageBox(vEx);
            }
        }

        /// <summary>
        /// Each line of the chosen file (semicolon separated) becomes a paid invoice with one
        /// position.
        /// </summary>
        private async void MiImportRechnungCsv_OnClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                var vDialog = new Microsoft.Win32.OpenFileDialog
                {
                    Title = DokumentUserControlResource.BitteWählenSieEineDatei,
                    Filter = "CSV|*.csv|" + SelroLor.Resources.Localization.Resources.AlleDateien + "|*.*"
                };
                if (vDialog.ShowDialog() != true)
                {
                    return;
                }

                Mouse.OverrideCursor = Cursors.Wait;
                // Rows are split at semicolons into a table. The import runs on a pool thread,
                // then every cache is reloaded.
                var vData = DelimitedTextReader.ReadFile(vDialog.FileName, ";");
                await Task.Run(() => DokumentDal.ImportDataFormDataTable(vData));
                await DataBinAsync(false, null, true, AppData.CacheToRefresh.All);
                MessageBox.ShowInformation(SelroLor.Resources.Localization.Resources.RechnungenImportiert);
            }
            catch (Exception vEx)
            {
                Common.HandleException(vEx);
                Common.ShowExceptionMessageBox(vEx);
            }
            finally
            {
                SetMouseNull();
            }
        }

        #endregion

        #region Customer

        private async void BtnKundeZuordnungRemoveClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                var vDokument = GetCurrentItem();
                // Nothing to remove when no customer is linked.
                if (vDokument?.KundeID == null)
                {
                    return;
                }

                // The link is cleared on the document and stored through Save.
                vDokument.KundeID = null;
                await Save();
            }
            catch (Exception vEx)
            {
                Common.HandleException(vEx);
                Common.ShowExceptionMessageBox(vEx);
            }
        }

        /// <summary>
        /// Each change relists the customers once Init has run.
        /// </summary>
        private void TbKundeSearchEditValueChanged(object pSender, EditValueChangedEventArgs pE)
        {
            if (_isInit)
            {
                DataBindKunde();
            }
        }

        /// <summary>
        /// Ascending order; the next handler sets descending.
        /// </summary>
        private void BtnSortKundenHinaufClick(object pSender, RoutedEventArgs pE)
        {
            _sortKundenAbsteigend = false;
            DataBindKunde();
        }

        private void BtnSortKundenHinunterClick(object pSender, RoutedEventArgs pE)
        {
            _sortKundenAbsteigend = true;
            DataBindKunde();
        }

        /// <summary>
        /// Without VAT every position of the document is set to 0 % and the document recalculated.
        /// </summary>
        private async void CheckKeineUStChecked(object pSender, RoutedEventArgs pE)
        {
            try
            {
                var vDok = GetCurrentItem();
                // Only a check the user makes counts; unchecking, or a value set from code, does
                // nothing.
                if (vDok == null || !tbKeineUSt.IsKeyboardFocusWithin || tbKeineUSt.IsChecked != true)
                {
                    return;
                }

                await DokumentDal.RemoveUStFromPosition(vDok);
                // The editors still show the old rates: the list is swapped and the selection
                // cleared without storing them into the position that is left.
                positionenLb.SelectionChanged -= PositionenLbSelectionChanged;
                positionenLb.ItemsSource = vDok.PositionList;
                positionenLb.SelectedItem = null;
                positionenLb.SelectionChanged += PositionenLbSelectionChanged;
                ClearPositionControls();
                RefreshReport();
            }
            catch (Exception vEx)
            {
                Common.HandleException(vEx);
                Common.ShowExceptionMessageBox(vEx);
            }
        }

        #endregion

        #region Position editor

        private void MarkAsDirtyEditValueChanged(object pSender, EditValueChangedEventArgs pE)
        {
            // Only the user's own edits count; values set from code leave the document clean.
            if (pSender is UIElement vElement && vElement.IsKeyboardFocusWithin)
            {
                _isDirty = true;
            }
        }

        /// <summary>
        /// The first edit of a position keeps its values for undo before the editor changes; each
        /// edited position gets its own step, also while the document stays changed.
        /// </summary>
        private void MarkAsDirtyEditValueChanging(object pSender, EditValueChangingEventArgs pE)
        {
            // Worked: the first edit on position A queues A and marks the document dirty. Further
            // edits on A queue nothing. Selecting B and editing queues B, because _unDoPosition is
            // still A.
            if (pSender is UIElement vElement && vElement.IsKeyboardFocusWithin
                && (!_isDirty || !ReferenceEquals(_unDoPosition, positionenLb.SelectedItem)))
            {
                // The position still holds the values shown before this edit.
                if (positionenLb.SelectedItem is Position vPosition)
                {
                    _positionCommandManager.Queue(vPosition);
                }

                _unDoPosition = positionenLb.SelectedItem as Position;
                _isDirty = true;
            }
        }

        /// <summary>
        /// The editor's values go into the position first, so the queued step holds what was shown
        /// before the change that follows.
        /// </summary>
        private void QueuePositionUnDo()
        {
            if (positionenLb.SelectedItem is Position vPosition)
            {
                MapPostionFromControls(vPosition);
                _positionCommandManager.Queue(vPosition);
            }
        }

        private void BtnPositionUnDo(object pSender, RoutedEventArgs pE) => ApplyUnDoReDo(true);

        private void BtnPositionReDo(object pSender, RoutedEventArgs pE) => ApplyUnDoReDo(false);

        /// <summary>
        /// The selected position first takes the editor's values. The manager restores one step in
        /// the document's positions and returns that position, or null when there is no step. The
        /// position is then recalculated, shown, marked changed and previewed.
        /// </summary>
        private void ApplyUnDoReDo(bool pUndo)
        {
            if (positionenLb.SelectedItem is Position vSelected)
            {
                MapPostionFromControls(vSelected);
            }

            var vPositions = GetCurrentItem()?.PositionList;
            var vPosition = pUndo ? _positionCommandManager.Undo(vPositions) : _positionCommandManager.Redo(vPositions);
            if (vPosition == null)
            {
                return;
            }

            vPosition.RenewPreise();
            positionenLb.Items.Refresh();
            SetPosition(vPosition);
            _isDirty = true;
            RefreshReport();
        }

        /// <summary>
        /// Takes the editor's values into the selected position and shows its new total in the
        /// list and the preview.
        /// </summary>
        private void RenewPositionDisplayText()
        {
            if (!(positionenLb.SelectedItem is Position vPosition))
            {
                return;
            }

            MapPostionFromControls(vPosition);
            vPosition.RenewPreise();
            tbGesamtpreis.Text = Common.GetGesamtPreisText(_currentDokumentTyp, vPosition.GesamtPreis);
            positionenLb.Items.Refresh();
            RefreshReport();
        }

        /// <summary>
        /// Empties the editor when nothing is selected. The product link and purchase price are
        /// cleared, the calculation is hidden, VAT goes back to the default index and the
        /// alternative mark is turned off.
        /// </summary>
        private void ClearPositionControls()
        {
            _tmpPositionProduktId = null;
            PositionEinkaufspreis = null;
            lgKalkulation.Visibility = Visibility.Collapsed;
            foreach (var vEdit in new BaseEdit[]
                     {
                         tbPositionName, tbAufmasz, tbMenge, tbPreis, tbRabatt, tbEinheit, tbHauptgruppe, tbAufschlag, rtfProdukt,
                         cbFeldPos1, cbFeldPos2, cbFeldPos3, cbFeldPos4, cbFeldPos5, cbFeldPos6, cbFeldPos7, cbFeldPos8,
                         tbZahlPos1, tbZahlPos2, tbZahlPos3, tbZahlPos4, tbZahlPos5, tbPosDatum1, tbPosDatum2, tbPosDatum3
                     })
            {
                vEdit.EditValue = null;
            }

            cbUst.SelectedIndex = AppSettings.StandardUstIndex;
            ckAlternativ.IsChecked = false;
            tbGesamtpreis.Text = tbEinkaufspreis.Text = tbDeckungsbeitrag.Text = tbDeckungsbeitragInfo.Text = string.Empty;
        }

        /// <summary>
        /// Shows a product in the position editor: name, unit, group, text, VAT, price and free
        /// fields; the quantity stays (1 when empty).
        /// </summary>
        private void MapProdukt(Produkt pProdukt)
        {
            // The product id is kept so that a later quantity change finds its tier prices.
            _tmpPositionProduktId = pProdukt.ID;
            ProduktMask = (pProdukt.Einkaufspreis, pProdukt.Nettopreis);
            PositionEinkaufspreis = pProdukt.Einkaufspreis;
            tbPositionName.EditValue = pProdukt.Name;
            tbEinheit.EditValue = pProdukt.Einheit;
            tbHauptgruppe.EditValue = pProdukt.Kategorie;
            rtfProdukt.EditValue = pProdukt.Beschreibung;
            if (tbMenge.EditValue == null)
            {
                tbMenge.EditValue = 1m;
            }

            // Finds the index of the product's rate, else the standard rate, in the VAT list; no
            // match gives -1.
            cbUst.SelectedIndex = AppSettings.UstListe.FindIndex(pX => pX.Prozent == (pProdukt.Ust ?? AppSettings.StandardUst));
            tbPreis.EditValue = pProdukt.Preis;
            cbFeldPos1.EditValue = pProdukt.Feld1;
            cbFeldPos2.EditValue = pProdukt.Feld2;
            cbFeldPos3.EditValue = pProdukt.Feld3;
            cbFeldPos4.EditValue = pProdukt.Feld4;
            cbFeldPos5.EditValue = pProdukt.Feld5;
            cbFeldPos6.EditValue = pProdukt.Feld6;
            cbFeldPos7.EditValue = pProdukt.Feld7;
            cbFeldPos8.EditValue = pProdukt.Feld8;
            tbZahlPos1.EditValue = pProdukt.Zahl1;
            tbZahlPos2.EditValue = pProdukt.Zahl2;
            tbZahlPos3.EditValue = pProdukt.Zahl3;
            tbZahlPos4.EditValue = pProdukt.Zahl4;
            tbZahlPos5.EditValue = pProdukt.Zahl5;
            tbPosDatum1.EditValue = pProdukt.Datum1;
            tbPosDatum2.EditValue = pProdukt.Datum2;
            tbPosDatum3.EditValue = pProdukt.Datum3;
            // CalculateDeckungsbeitrag runs only while a position is selected.
            if (positionenLb.SelectedItem is Position vPosition)
            {
                CalculateDeckungsbeitrag(vPosition, pProdukt);
            }
        }

        private void MapProdukt2Position(Produkt pProdukt) => MapProdukt(pProdukt);

        /// <summary>
        /// Gives a position the product's values; the editor shows them (with the tier price for
        /// its quantity) when it is the selected one.
        /// </summary>
        private void MapProduktToPosition(Produkt pProdukt, Position pPosition)
        {
            pPosition.ProduktID = pProdukt.ID;
            pPosition.Name = pProdukt.Name;
            pPosition.Einheit = pProdukt.Einheit;
            pPosition.Kategorie = pProdukt.Kategorie;
            pPosition.Beschreibung = pProdukt.Beschreibung;
            pPosition.RtfText = pProdukt.RtfText;
            pPosition.Ustprozent = pProdukt.Ust ?? AppSettings.StandardUst;
            pPosition.Einkaufspreis = pProdukt.Einkaufspreis;
            // The quantity is kept; a position without one gets 1.
            pPosition.Menge = pPosition.Menge ?? 1;
            // Whether prices are gross follows the current setting, not the product.
            pPosition.IstPreisBrutto = AppSettings.PreiseSindBrutto;
            pPosition.Netto = pProdukt.Nettopreis;
            pPosition.Brutto = pProdukt.Bruttopreis;
            pPosition.Feld1 = pProdukt.Feld1;
            pPosition.Feld2 = pProdukt.Feld2;
            pPosition.Feld3 = pProdukt.Feld3;
            pPosition.Feld4 = pProdukt.Feld4;
            pPosition.Feld5 = pProdukt.Feld5;
            pPosition.Feld6 = pProdukt.Feld6;
            pPosition.Feld7 = pProdukt.Feld7;
            pPosition.Feld8 = pProdukt.Feld8;
            pPosition.Zahl1 = pProdukt.Zahl1;
            pPosition.Zahl2 = pProdukt.Zahl2;
            pPosition.Zahl3 = pProdukt.Zahl3;
            pPosition.Zahl4 = pProdukt.Zahl4;
            pPosition.Zahl5 = pProdukt.Zahl5;
            pPosition.Datum1 = pProdukt.Datum1;
            pPosition.Datum2 = pProdukt.Datum2;
            pPosition.Datum3 = pProdukt.Datum3;
            pPosition.RenewPreise();
            if (ReferenceEquals(positionenLb.SelectedItem, pPosition))
            {
                MapPositionToControls(pPosition, false, true);
            }
        }

        private void DecodeMasken(Position pPosition) => MapPostionFromControls(pPosition);

        /// <summary>
        /// The position that is left keeps what the editor shows (and is stored when it was
        /// changed) before the next one is shown.
        /// </summary>
        private async void PositionenLbSelectionChanged(object pSender, SelectionChangedEventArgs pE)
        {
            try
            {
                var vOld = pE.RemovedItems.OfType<Position>().FirstOrDefault();
                // A position marked deleted is not written back.
                var vOldDirty = _isDirty && vOld != null && vOld.Status != (int)PositionStatus.Deleted;
                if (vOldDirty)
                {
                    // Taken before the editor is refilled, because refilling overwrites what was
                    // shown.
                    MapPostionFromControls(vOld);
                }

                if (positionenLb.SelectedItem is Position vPosition)
                {
                    MapPositionToControls(vPosition);
                }
                else
                {
                    ClearPositionControls();
                }

                if (vOldDirty)
                {
                    // Stored after the new position is shown; the list and preview then show the
                    // stored values.
                    await SavePositionAsync(vOld);
                    positionenLb.Items.Refresh();
                    RefreshReport();
                }
            }
            catch (Exception vEx)
            {
                Common.HandleException(vEx);
            }
        }

        private void TbMengeEditValueChanged(object pSender, EditValueChangedEventArgs pE)
        {
            // A quantity set from code keeps the price.
            if (!tbMenge.IsKeyboardFocusWithin)
            {
                return;
            }

            // A product with tier prices takes the price of the new quantity.
            var vProdukt = _produkteListe.FirstOrDefault(pX => pX.ID == _tmpPositionProduktId);
            if (!string.IsNullOrWhiteSpace(vProdukt?.Staffelpreise))
            {
                // Without a matching tier the result is null, and the price stays.
                var vPreis = StaffelpreiseWindow.GetStaffelpreis(vProdukt.Staffelpreise, tbMenge.EditValue.ToDecimal());
                if (vPreis != null)
                {
                    tbPreis.EditValue = vPreis;
                }
            }

            RenewPositionDisplayText();
        }

        private void TbPreisEditValueChanged(object pSender, EditValueChangedEventArgs pE) => RenewIfEdited(pSender);

        private void TbUstEditValueChanged(object pSender, EditValueChangedEventArgs pE) => RenewIfEdited(pSender);

        private void TbRabattEditValueChanged(object pSender, EditValueChangedEventArgs pE) => RenewIfEdited(pSender);

        private void TbAufmass_OnEditValueChanged(object pSender, EditValueChangedEventArgs pE) => RenewIfEdited(pSender);

        /// <summary>
        /// Price, VAT, discount and measure changes recompute the total only when typed; values set
        /// from code do not.
        /// </summary>
        private void RenewIfEdited(object pSender)
        {
            if (pSender is UIElement vElement && vElement.IsKeyboardFocusWithin)
            {
                RenewPositionDisplayText();
            }
        }

        /// <summary>
        /// A surcharge on the purchase price gives the sales price (net, or gross at the
        /// position's rate when prices are gross).
        /// </summary>
        private void TbAufschlagEditValueChanged(object pSender, EditValueChangedEventArgs pE)
        {
            // Needs typing and a purchase price; without one nothing is derived.
            if (!tbAufschlag.IsKeyboardFocusWithin || PositionEinkaufspreis == null)
            {
                return;
            }

            // The undo step is queued before the price changes.
            QueuePositionUnDo();
            // Worked: a purchase price of 10 with a surcharge of 0.25 gives a net price of 12.5.
            // With gross prices at rate 0.19 the price becomes 14.875. An empty surcharge gives
            // the purchase price.
            var vNetto = PositionEinkaufspreis * (1 + (tbAufschlag.EditValue.ToDecimal() ?? 0));
            tbPreis.EditValue = AppSettings.PreiseSindBrutto ? vNetto * (1 + ((cbUst.SelectedItem as Ust)?.Prozent ?? AppSettings.StandardUst)) : vNetto;
            _isDirty = true;
            RenewPositionDisplayText();
        }

        private void ckAlternativ_Click(object pSender, RoutedEventArgs pE)
        {
            // The box has toggled already: the stored position holds the value before the click.
            _positionCommandManager.Queue(positionenLb.SelectedItem as Position);
            _isDirty = true;
            RenewPositionDisplayText();
        }

        private async void BtnPositionHinaufClick(object pSender, RoutedEventArgs pE) => await MovePositionAsync(-1);

        private async void BtnPositionHinunterClick(object pSender, RoutedEventArgs pE) => await MovePositionAsync(1);

        /// <summary>
        /// Swaps the selected position with its neighbour in the document's order.
        /// </summary>
        private async Task MovePositionAsync(int pStep)
        {
            try
            {
                var vDok = GetCurrentItem();
                if (vDok == null || !(positionenLb.SelectedItem is Position vPosition))
                {
                    return;
                }

                // Unsaved editor values are stored first, so the swap does not lose them.
                if (_isDirty)
                {
                    await SavePosition();
                }

                var vList = vDok.PositionList;
                var vIndex = vList.FindIndex(pX => pX.ID == vPosition.ID);
                var vOther = vIndex + pStep;
                // Worked: with five positions, moving the first one up (index 0 to -1) or the last
                // one down (4 to 5) does nothing.
                if (vIndex < 0 || vOther < 0 || vOther >= vList.Count)
                {
                    return;
                }

                (vList[vIndex].Index, vList[vOther].Index) = (vList[vOther].Index, vList[vIndex].Index);
                // Only the two Index values are exchanged, and just those two positions are
                // stored; Index 3 and 4 trade places.
                await PositionDal.UpdateBulkAsync(new[] { vList[vIndex], vList[vOther] });
                vDok.CalcAll();
                positionenLb.ItemsSource = vDok.PositionList;
                // The moved position stays selected after the list is bound again.
                SetPosition(vPosition);
                RefreshReport();
            }
            catch (Exception vEx)
            {
                Common.HandleException(vEx);
                Common.ShowExceptionMessageBox(vEx);
            }
        }

        /// <summary>
        /// The position's formatted text, edited in its own window.
        /// </summary>
        private async void BtnOpenDetailsClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                if (positionenLb.SelectedItem is Position vPosition
                    && new RTFDetailWindow(vPosition) { Owner = Window.GetWindow(this) }.ShowDialog() == true)
                {
                    // Stored only when the window is confirmed.
                    await SavePositionAsync(vPosition);
                    RefreshReport();
                }
            }
            catch (Exception vEx)
            {
                Common.HandleException(vEx);
                Common.ShowExceptionMessageBox(vEx);
            }
        }

        /// <summary>
        /// Saves through BtnSaveClick, and only while a position is selected.
        /// </summary>
        private void BtnPositionSaveClick(object sender, RoutedEventArgs e)
        {
            if (positionenLb.SelectedItem != null && positionenLb.SelectedItem is Position)
                BtnSaveClick(sender, e);
        }

        private void BtnRechtschreibungBeschreibungClick(object sender, RoutedEventArgs e)
        {
            // Moves focus into the description editor.
            if (!rtfProdukt.IsFocused) rtfProdukt.Focus();
        }

        private void BtnPositionDeleteClick(object sender, RoutedEventArgs e)
        {
            PositionDelete();
        }

        /// <summary>
        /// Marks the selected position deleted (its stock goes back) and renumbers the rest.
        /// </summary>
        private async void PositionDelete()
        {
            try
            {
                var vDok = GetCurrentItem();
                if (vDok == null || !(positionenLb.SelectedItem is Position vPosition))
                {
                    return;
                }

                // The deletion runs on a pool thread, with the document passed along.
                await Task.Run(() => PositionDal.Delete(new List<Position> { vPosition }, vDok));
                // The editor's values belonged to the deleted position and are dropped.
                _isDirty = false;
                // Totals are recomputed without the position and the document is stored; the list
                // is then bound again.
                vDok.CalcAll();
                await DokumentDal.UpdateAsync(vDok);
                positionenLb.ItemsSource = vDok.PositionList;
                RefreshReport();
            }
            catch (Exception vEx)
            {
                Common.HandleException(vEx);
                Common.ShowExceptionMessageBox(vEx);
            }
        }

        #endregion

        #region Products

        private void TbProduktSearchEditValueChanged(object pSender, EditValueChangedEventArgs pE)
        {
            if (_isInit)
            {
                // Relists through the search and keeps the selected product.
                DataBindProdukt(ProduktListBox.SelectedItem as Produkt);
            }
        }

        private void BtnClearSearch_OnClick(object pSender, RoutedEventArgs pE)
        {
            // Clears the search and relists all products, keeping the selection.
            tbProduktSearch.EditValue = null;
            DataBindProdukt(ProduktListBox.SelectedItem as Produkt);
        }

        private void BtnSortHinaufClick(object sender, RoutedEventArgs e)
        {
            // Ascending order; the next handler sets descending.
            _sortProdukteAbsteigend = false;
            DataBindProdukt(ProduktListBox.SelectedItem as Produkt);
        }

        private void BtnSortHinunterClick(object sender, RoutedEventArgs e)
        {
            _sortProdukteAbsteigend = true;
            DataBindProdukt(ProduktListBox.SelectedItem as Produkt);
        }

        private void BtnProduktZuordnungAddClick(object pSender, RoutedEventArgs pE)
        {
            // Needs both a product and a selected position. The position's values are queued for
            // undo before the product fills the editor, and RenewPositionDisplayText then writes
            // them into the position.
            if (ProduktListBox.SelectedItem is Produkt vProdukt && positionenLb.SelectedItem != null)
            {
                QueuePositionUnDo();
                MapProdukt(vProdukt);
                RenewPositionDisplayText();
                _isDirty = true;
            }
        }

        private async void BtnProduktZuordnungRemoveClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                var vDok = GetCurrentItem();
                if (vDok == null || !(positionenLb.SelectedItem is Position vPosition))
                {
                    return;
                }

                QueuePositionUnDo();
                // Undo is queued first. The link is then removed and the editor refilled from the
                // position.
                await PositionDal.RemoveProduktFromPosition(vPosition, vDok);
                SetPosition(vPosition);
                RefreshReport();
            }
            catch (Exception vEx)
            {
                Common.HandleException(vEx);
                Common.ShowExceptionMessageBox(vEx);
            }
        }

        private async void BtnProduktEditClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                if (!(ProduktListBox.SelectedItem is Produkt vProdukt))
                {
                    return;
                }

                var vForm = new ProduktEditWindow { Owner = Window.GetWindow(this) };
                vForm.SetDataContext(vProdukt);
                vForm.ShowDialog();
                // The cache is reloaded and the products relisted only when the window saved; the
                // product stays selected.
                if (vForm.IsSaved)
                {
                    await AppData.RefreshAsync(AppData.CacheToRefresh.Produkt);
                    DataBindProdukt(vProdukt);
                }
            }
            catch (Exception vEx)
            {
                Common.HandleException(vEx);
                Common.ShowExceptionMessageBox(vEx);
            }
        }

        private void BtnProduktNewClick(object sender, RoutedEventArgs e)
        {
            AddNewProdukt();
        }

        /// <summary>
        /// Makes a new product from the position in the editor and links the position to it.
        /// </summary>
        private async void AddNewProdukt()
        {
            try
            {
                var vProdukt = ProduktDal.CreateDefault();
                // An empty name in the editor keeps the default product name.
                vProdukt.Name = string.IsNullOrWhiteSpace(tbPositionName.Text) ? vProdukt.Name : tbPositionName.Text;
                vProdukt.Einheit = tbEinheit.Text;
                vProdukt.Kategorie = tbHauptgruppe.Text;
                vProdukt.Beschreibung = rtfProdukt.Text;
                vProdukt.Ust = (cbUst.SelectedItem as Ust)?.Prozent ?? AppSettings.StandardUst;
                // With gross prices, the editor price is divided through Helpers.Divide by 1 +
                // rate to give net; 119 at 0.19 gives 100.
                vProdukt.Nettopreis = AppSettings.PreiseSindBrutto
                    ? Helpers.Divide(tbPreis.EditValue.ToDecimal(), 1 + vProdukt.Ust, 1)
                    : tbPreis.EditValue.ToDecimal();
                vProdukt.Einkaufspreis = PositionEinkaufspreis;

                var vForm = new ProduktEditWindow { Owner = Window.GetWindow(this) };
                vForm.SetDataContext(vProdukt);
                vForm.ShowDialog();
                if (!vForm.IsSaved)
                {
                    // The product number taken for the new product is given back.
                    AppSettings.Produktnummer--;
                    return;
                }

                await AppData.RefreshAsync(AppData.CacheToRefresh.Produkt);
                DataBindProdukt(vProdukt);
                // With a position open, the editor links to the new product and the document is
                // marked changed, so the link is offered for saving.
                if (positionenLb.SelectedItem != null)
                {
                    _tmpPositionProduktId = vProdukt.ID;
                    _isDirty = true;
                }
            }
            catch (Exception vEx)
            {
                Common.HandleException(vEx);
                Common.ShowExceptionMessageBox(vEx);
            }
        }

        private async void BtnProduktOpenClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                // Cancel keeps the user here; otherwise the layout is saved first.
                if (!(ProduktListBox.SelectedItem is Produkt vProdukt) || !await AskSaveIfDirty(true, true))
                {
                    return;
                }

                // The calling screen and document go along; Init's ActionBackWithSelectedProdukt
                // reopens that document at the positions step with pE.OpenId selected.
                RaiseEvent(new ShowEventsArgs
                {
                    ControlType = ControlType.ProduktControl,
                    Action = ControlAction.ActionOpen,
                    OpenId = vProdukt.ID,
                    CallingControl = _controlType,
                    CallingId = GetCurrentItem()?.ID,
                    RoutedEvent = LoadControl
                });
            }
            catch (Exception vEx)
            {
                Common.HandleException(vEx);
            }
        }

        #endregion

        #region Texts

        private void CbKopftext_OnSelectionChanged(object pSender, SelectionChangedEventArgs pE) => TakeText(cbKopftext, rtfKopftext);

        private void CbHaupttext_OnSelectionChanged(object pSender, SelectionChangedEventArgs pE) => TakeText(cbHaupttext, rtfHaupttext);

        private void CbExtratext_OnSelectionChanged(object pSender, SelectionChangedEventArgs pE) => TakeText(cbExtratext, rtfExtratext);

        private void CbSchlusstext_OnSelectionChanged(object pSender, SelectionChangedEventArgs pE) => TakeText(cbSchlusstext, rtfSchlusstext);

        /// <summary>
        /// A text block chosen from the list replaces the document's text of that kind.
        /// </summary>
        private void TakeText(ComboBox pComboBox, RtfTextControl pRtfTextControl)
        {
            // Only a pick the user makes, with focus in the box, replaces the text; a selection
            // set from code leaves it.
            if (pComboBox.SelectedItem is DokText vText && pComboBox.IsKeyboardFocusWithin)
            {
                pRtfTextControl.SetRtfText(vText.Text);
                _isDirty = true;
            }
        }

        #endregion

        #region Attachments

        /// <summary>
        /// The chosen file is copied into the attachments folder of the settings and added to the
        /// document, which is saved.
        /// </summary>
        private async void AttachmentCtrlAddAttachmentClick(object pSender, EventArgs pE)
        {
            try
            {
                var vDok = GetCurrentItem();
                var vDialog = new Microsoft.Win32.OpenFileDialog
                {
                    Title = DokumentUserControlResource.BitteWählenSieEineDatei,
                    Filter = SelroLor.Resources.Localization.Resources.AlleDateien + "|*.*"
                };
                // The dialog opens before the document check; without a current document the
                // chosen file is ignored.
                if (vDok == null || vDialog.ShowDialog() != true)
                {
                    return;
                }

                var vName = Path.GetFileName(vDialog.FileName);
                var vTarget = Path.Combine(string.Empty.GetAttachmentsPath(), vName);
                // A file chosen from the attachments folder itself stays where it is. Another file
                // of a taken name is copied under a free one ("Scan (2).pdf"), which the document
                // stores, so another document's attachment is not replaced.
                if (!string.Equals(Path.GetFullPath(vDialog.FileName), Path.GetFullPath(vTarget), StringComparison.OrdinalIgnoreCase))
                {
                    // Worked: if "Scan.pdf" and "Scan (2).pdf" both exist, the loop stops at "Scan
                    // (3).pdf".
                    for (var vNr = 2; File.Exists(vTarget); vNr++)
                    {
                        vName = string.Format(Constants.DefCul, "{0} ({1}){2}", Path.GetFileNameWithoutExtension(vDialog.FileName), vNr, Path.GetExtension(vDialog.FileName));
                        vTarget = Path.Combine(string.Empty.GetAttachmentsPath(), vName);
                    }

                    File.Copy(vDialog.FileName, vTarget);
                }

                // Properties cannot be passed by ref, so the list goes through a local and is
                // written back.
                var vAnhang = vDok.Anhang;
                AttachmentControl.AddAttachment(ref vAnhang, new AttachmentControl.AnhangItem { Name = vName });
                vDok.Anhang = vAnhang;
                await Save();
            }
            catch (Exception vEx)
            {
                Common.HandleException(vEx);
                Common.ShowExceptionMessageBox(vEx);
            }
        }

        /// <summary>
        /// The open button sits in the attachment's row.
        /// </summary>
        private void AttachmentCtrlOpenAnhangClick(object pSender, EventArgs pE)
        {
            if ((pSender as FrameworkElement)?.DataContext is GridCellData vCell && vCell.Row is AttachmentControl.AnhangItem vItem)
            {
                // The file is opened from the attachments folder under its stored name.
                Common.StartProcess(vItem.Name.GetAttachmentsPath());
            }
        }

        /// <summary>
        /// The file stays in the attachments folder; only the document no longer names it.
        /// </summary>
        private async void AttachmentCtrlDeleteAttachmentClick(object pSender, EventArgs pE)
        {
            try
            {
                var vDok = GetCurrentItem();
                var vItem = AttachmentCtrl.GetCurrentAnhangItem();
                if (vDok == null || vItem == null)
                {
                    return;
                }

                var vAnhang = vDok.Anhang;
                AttachmentControl.RemoveAttachment(ref vAnhang, vItem);
                vDok.Anhang = vAnhang;
                await Save();
            }
            catch (Exception vEx)
            {
                Common.HandleException(vEx);
                Common.ShowExceptionMessageBox(vEx);
            }
        }

        /// <summary>
        /// The row holds its new e-mail mark already: its entry with the old mark is replaced. The
        /// rows raise this when they are shown too; the list then stays as it is and nothing is
        /// saved.
        /// </summary>
        private async void AttachmentCtrlCheckboxChangedClick(object pSender, AttachmentControl.ChangedAttachmentEventArgs pE)
        {
            try
            {
                var vDok = GetCurrentItem();
                if (vDok?.Anhang == null || pE.AnhangItem == null)
                {
                    return;
                }

                var vAnhang = vDok.Anhang;
                // Worked: a row now marked true first has its entry marked false removed, then is
                // added with true.
                AttachmentControl.RemoveAttachment(ref vAnhang,
                    new AttachmentControl.AnhangItem { Name = pE.AnhangItem.Name, AttachToEmail = !pE.AnhangItem.AttachToEmail });
                AttachmentControl.AddAttachment(ref vAnhang, pE.AnhangItem);
                // Saved only when the list differs from the document's.
                if (vAnhang != vDok.Anhang)
                {
                    vDok.Anhang = vAnhang;
                    await Save();
                }
            }
            catch (Exception vEx)
            {
                Common.HandleException(vEx);
            }
        }

        #endregion
    }
}
