/*
 * Runs a product management screen. A filtered, custom-sorted ListCollectionView over
 * AppData.ProduktList is the DataContext, and the grid, the details list and the edit control all
 * follow its current item. Button and shortcut handlers save, create, copy, delete, restore and
 * export products through ProduktDal, then reload the shared caches through AppData.RefreshAsync
 * and refresh the view so Filter runs again. A dirty flag, set by any edit, makes item changes,
 * tab changes and navigation ask about saving first. Moving to another screen means raising the
 * bubbling LoadControl routed event with ShowEventsArgs, and a recycle-bin mode changes both the
 * filter and the visible button panel. Init must run first, because nearly every handler uses
 * _view.
 */
namespace SelroLor.UserControls
{
    #region Using Directives

    using Konfig;
    using System;
    using System.Collections.Generic;
    using DAL;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Controls;
    using System.ComponentModel;
    using System.Linq;
    using System.Threading.Tasks;
    using UserControls.Localization;
    using Reports.DataSources;
    using DevExpress.Xpf.Editors;
    using DevExpress.Xpf.Docking.Base;
    using System.Windows.Data;
    using DevExpress.Xpf.Grid;
    using DevExpress.XtraReports.UI;
    using Forms = System.Windows.Forms;
    using AppDataSettings;
    using System.IO;
    using Import;
    using Reports;
    using Reports.EventArgsHelpers;

    #endregion

    /// <summary>
    /// Interaction logic for UserControl.xaml
    /// </summary>
    public partial class ProduktUserControl
    {
        /// <summary>
        /// Set once the parameterless Init has built the view. It stops the view from being built
        /// twice and makes the tab-change handler do nothing before then.
        /// </summary>
        private bool _isInit;
        /// <summary>
        /// Set by any edit in the edit control and cleared after a save or a No answer. Item
        /// changes, tab changes, navigation and closing check it before they go ahead.
        /// </summary>
        private bool _isDirty;
        /// <summary>
        /// The filtered, sorted view shared by all lists. It is created in Init and is null until
        /// then.
        /// </summary>
        private ListCollectionView _view;
        /// <summary>
        /// Arguments of the last Init(ShowEventsArgs) call. The back button reads their
        /// CallingControl and CallingId to return to the screen that opened this one.
        /// </summary>
        private ShowEventsArgs _callingArgs;
        /// <summary>
        /// True only during the one RefreshView in BtnMeldeschwelleClick, so Filter hands it to the
        /// search helper for that single pass. The next refresh filters normally again.
        /// </summary>
        private bool _isMeldeschwelleClicked;
        /// <summary>
        /// Search text passed to Filter. It is null until the first search or reset.
        /// </summary>
        private string _searchString;
        /// <summary>
        /// Recycle-bin mode flag. Filter passes it on, so refreshing the view switches which
        /// products are listed.
        /// </summary>
        private bool _showRecycleBin;
        /// <summary>
        /// Raised while RestoreSelection re-selects rows, so the selection handler leaves
        /// _selectedKeyFieldValues alone during the programmatic unselect and reselect.
        /// </summary>
        private bool _stopCapturingSelection;

        /// <summary>
        /// Read-only view of the recycle-bin flag. The Unloaded handler and the home-tab handler
        /// test it.
        /// </summary>
        public bool IsRecycleBinActive
        {
            get
            {
                return _showRecycleBin;
            }
        }

        /// <summary>
        /// File names of the saved layouts for the dock manager, the grid and the edit control.
        /// SaveLayout and RestoreLayout turn them into full paths with GetSettingsPath.
        /// </summary>
        public const string ProduktPageSettingsK = "ProduktPageSettingsK.xml";
        public const string ProduktGridSettingsK = "ProduktGridSettingsK.xml";
        public const string ProduktUserControlSettingsK = "ProduktUserControlSettingsK.xml";

        /// <summary>
        /// Prefix of list-print template files. The combo shows names without this prefix and
        /// without ".repx", and both are added back to build a template name: entry X becomes
        /// "Produkte-X.repx".
        /// </summary>
        private const string ProduktPrefixK = "Produkte-";

        /// <summary>
        /// One export dialog per control. Its default file name is built once, when the control is
        /// created. BtnExportClick picks the format from the ending of the chosen name, not from
        /// the filter index.
        /// </summary>
        private readonly Forms.SaveFileDialog _saveFileDialog = new Forms.SaveFileDialog
        {
            FileName = Konfig.ZipHelper.GetFileNameDate(SelroLor.Resources.Localization.Resources.Product),
            Title = SelroLor.Resources.Localization.Resources.PleaseSelectTheExportFile,
            Filter = @"Csv |*.csv|Excel |*.xls|Pdf |*.pdf"
        };

        /// <summary>
        /// "ID" cell values of the grid rows the user selected, kept across refreshes so the
        /// selection can be rebuilt after a search or delete. They are stored as objects because
        /// GetCellValue returns object; Contains and Remove compare with Equals, so boxed Guids
        /// match by value.
        /// </summary>
        private readonly List<object> _selectedKeyFieldValues = new List<object>();

        #region Constructors

        /// <summary>
        /// Subscribes Unloaded so that leaving the control while the recycle bin is open switches
        /// it back to normal mode.
        /// </summary>
        public ProduktUserControl()
        {
            InitializeComponent();
            Unloaded += ProduktUserControl_Unloaded;
        }

        /// <summary>
        /// Reuses the close-bin click handler. That handler ignores its sender and arguments, so
        /// passing null is harmless.
        /// </summary>
        private void ProduktUserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            if ( IsRecycleBinActive )
            {
                BtnCloseRecycleBinClick(null, null);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Init.
        /// </summary>
        public  void Init()
        {
            // Later calls do nothing, so the filter, the sorter and the CurrentChanging
            // subscription are never added twice.
            if ( _isInit == false )
            {
                // DataContext and _view are one object, so XAML bindings and code see the same
                // current item.
                DataContext = _view = new ListCollectionView(AppData.ProduktList);
                _view.Filter = Filter;
                _view.CustomSort = new ProduktSorter();
                // Lets a pending edit be saved before the current item moves.
                _view.CurrentChanging += ViewCurrentChanging;
                CheckVisbility();
                RestoreLayout();
                dokVorschauDetails.RefreshEmail(null);
                _isInit = true;
            }
        }

        /// <summary>
        /// Entry point when another screen shows this control. It makes sure Init has run, drops
        /// the dirty state, then acts on pE.Action: create a new product, open OpenId, return from
        /// a customer pick, or show the grid positioned on the first item. In every case it ends by
        /// refreshing the edit control's supplier list.
        /// </summary>
        public async Task Init(ShowEventsArgs pE)
        {
            _callingArgs = pE;
            Init();
            // Unsaved edits from an earlier visit are dropped without asking.
            _isDirty = false;
            switch ( pE.Action )
            {
                case ControlAction.ActionNeu:
                    await CreateNewAsync();
                    break;

                case ControlAction.ActionOpen:
                    RefreshView();
                    SetCurrentItem(pE.OpenId);
                    ShowTabDetails();
                    break;

                // Returning from the customer screen. OpenId is the customer picked there,
                // selected in the supplier list box when present, and CallingId is the product
                // that was being edited, which becomes current again.
                case ControlAction.ActionBackWithSelectedKunde:
                    RefreshView();
                    // The as-cast yields null when the list box's source isn't an
                    // IEnumerable<Kunde>, and then the selection step is skipped.
                    var vKunden = produktEditControl.lieferantenListBox.ItemsSource as IEnumerable<Kunde>;
                    if ( vKunden != null )
                    {
                        produktEditControl.lieferantenListBox.SelectedItem = vKunden.FirstOrDefault(pX => pX.ID == pE.OpenId);
                    }
                    SetCurrentItem(pE.CallingId);
                    detailsList.ScrollIntoView(detailsList.SelectedItem);
                    ShowTabDetails();
                    break;
                default:
                    RefreshView();
                    ShowTabGrid();
                    _view.MoveCurrentToFirst();
                    break;
            }
            produktEditControl.RefreshLieferantenList();
        }

        private void CheckVisbility()
        {
            switch ( VersionSettings.Version )
            {
                case VersionCodes.Demo:
                    break;

                case VersionCodes.Standard:
                    break;

                case VersionCodes.Premium:
                    break;
                case VersionCodes.Ultimate:
                    break;
            }
        }

        /// <summary>
        /// View predicate. Anything that isn't a Produkt is hidden. For a product, the search text,
        /// the threshold flag and the recycle-bin flag go to Helpers.SearchInProdukt, whose answer
        /// decides visibility.
        /// </summary>
        private bool Filter(object pObj)
        {
            var vProdukt = pObj as Produkt;
            var vVisible = false;
            if ( vProdukt != null )
            {
                vVisible = Helpers.SearchInProdukt(_searchString, vProdukt, true, _isMeldeschwelleClicked, _showRecycleBin);
            }
            return vVisible;
        }

        #region Show event handler

        /// <summary>
        /// CLR wrapper over the LoadControl routed event, so a parent can subscribe with += and
        /// receive the ShowEventsArgs raised by the navigation methods.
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

        /// <summary>
        /// Tab index 2 is the details page, where focus goes to the name field so typing can start
        /// at once.
        /// </summary>
        private void ShowTabDetails()
        {
            panelsDocumentGroup.SelectedTabIndex = 2;
            produktEditControl.SetNameFocus();
        }

        /// <summary>
        /// Tab index 1 is the grid page, where focus goes to its search box.
        /// </summary>
        private void ShowTabGrid()
        {
            panelsDocumentGroup.SelectedTabIndex = 1;
            tbSearchGrid.Focus();
        }


        /// <summary>
        /// Registered once for the type with bubbling strategy, so a container above this control
        /// receives each request to show another control.
        /// </summary>
        public static RoutedEvent LoadControl = EventManager.RegisterRoutedEvent("LoadControl", RoutingStrategy.Bubble,
            typeof (ShowEventHandler), typeof (ProduktUserControl));

        #endregion

        #region EventHandler

        /// <summary>
        /// Clears the search and shows every product the other flags allow. The change handlers are
        /// detached from both boxes while the text is cleared, so setting Text does not start a
        /// second search and selection restore. They are attached again afterwards.
        /// </summary>
        private void BtnSearchAlleClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                tbSearchGrid.EditValueChanged -= TbSearchEditValueChanged;
                tbSearchDetails.EditValueChanged -= TbSearchEditValueChanged;
                tbSearchGrid.Text = string.Empty;
                _searchString = string.Empty;
                RefreshView();
                tbSearchDetails.EditValueChanged += TbSearchEditValueChanged;
                tbSearchGrid.EditValueChanged += TbSearchEditValueChanged;
            }
            catch ( Exception vEx )
            {
                vEx.HandleException();
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Threshold view: the flag is true for only this one refresh, so the list stays filtered
        /// by it until the next refresh of any kind.
        /// </summary>
        private void BtnMeldeschwelleClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                _isMeldeschwelleClicked = true;
                RefreshView();
                _isMeldeschwelleClicked = false;
            }
            catch ( Exception vEx )
            {
                vEx.HandleException();
                vEx.ShowExceptionMessageBox();
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Runs before the view moves its current item. With pending edits it asks once; Yes saves.
        /// The flag is cleared whatever the answer, so the same edits are not asked about again.
        /// </summary>
        private async void ViewCurrentChanging(object pSender, CurrentChangingEventArgs pE)
        {
            try
            {
                if ( _isDirty )
                {
                    var vResult = Helpers.GetQuestionSaveResult();
                    if ( vResult == MessageBoxResult.Yes )
                    {
                        await SaveAsync();
                    }
                    _isDirty = false;
                }
            }
            catch ( Exception vEx )
            {
                vEx.HandleException();
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        private async void BtnSaveClick(object pSender, RoutedEventArgs pE)
        {
            await SaveAsync();
        }

        /// <summary>
        /// Maps the editor's fields to a Produkt and updates it when mapping gives one. It then
        /// optionally reloads the caches and reselects the saved product by ID, and refreshes the
        /// shared list boxes. Errors are logged and shown here, not rethrown, so callers see a
        /// failure only through _isDirty.
        /// </summary>
        private async Task SaveAsync(bool pIsDataBindAsyncNeed = true, bool pSetCurrentItem = false)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                var vRodukt = produktEditControl.MapProdukt();
                if ( vRodukt != null )
                {
                    await ProduktDal.UpdateAsync(vRodukt);
                }
                // Reached only when the update succeeded. A throwing update leaves the flag set,
                // and CanLeaveOrCloseAsync relies on that to refuse leaving.
                _isDirty = false;
                if ( pIsDataBindAsyncNeed )
                {
                    await DataBindAsync();
                }
                // Reselecting by ID is needed because DataBindAsync reloads the product cache and
                // may change the current item.
                if ( pSetCurrentItem && (vRodukt != null) )
                {
                    SetCurrentItem(vRodukt.ID);
                }
                AppSettingsListBoxes.Refresh();
            }
            catch ( Exception vEx )
            {
                vEx.HandleException();
                vEx.ShowExceptionMessageBox();
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Asks for confirmation on either path, deletes, then reloads only the product cache. A No
        /// answer changes nothing. The per-item path calls ProduktDal.DeleteAsync, which its debug
        /// messages call temporary, unlike DeletePhysicalAsync, which is used from the recycle bin.
        /// </summary>
        private async Task DeleteItemsAsync(Produkt[] pSelectedItems)
        {
            // The bulk path empties the whole product table, so it needs every product selected
            // (not only all rows a search shows) and more than 100 of them. Example: 150 of 150
            // products goes here; 80 of 80, or 150 of 200, takes the per-item path instead.
            var vAlleProdukte = AppData.ProduktListFilterd.Count();
            if ( (pSelectedItems.Length == vAlleProdukte) && (vAlleProdukte > 100) )
            {
                if ( Windows.MessageBox.ShowQuestion(ProduktResource.DoYouWantToDeleteAllProd.ToStringWithNewLine(),
                        string.Empty) == MessageBoxResult.Yes )
                {
                    Konfig.Common.Dbg("Start Delete");
                    Mouse.OverrideCursor = Cursors.Wait;
                    // This path does not reposition the current item, unlike the per-item path
                    // below.
                    ProduktDal.DeleteAllProdukts(pSelectedItems);
                    await AppData.RefreshAsync(AppData.CacheToRefresh.Produkt);
                    Konfig.Common.Dbg("End Delete");
                }
            }
            else
            {
                if ( Windows.MessageBox.ShowQuestion(CreateDeleteQuestionString(pSelectedItems),
                        SelroLor.Resources.Localization.Resources.DeleteProdukts) == MessageBoxResult.Yes )
                {
                    Mouse.OverrideCursor = Cursors.Wait;
                    Konfig.Common.Dbg("Start Delete Temporary");
                    await ProduktDal.DeleteAsync(pSelectedItems);
                    Konfig.Common.Dbg("End Delete Temporary");
                    await AppData.RefreshAsync(AppData.CacheToRefresh.Produkt);
                    // Position is read after the reload and clamped to the last index. Example:
                    // position 9 with 8 products left moves to position 7, the new last item.
                    var vPos = _view.CurrentPosition;
                    if ( (_view != null) && (vPos >= 0) )
                    {
                        _view.MoveCurrentToPosition(Math.Min(vPos, _view.Count - 1));
                    }
                    Konfig.Common.Dbg("DataBindAsync");
                }
            }
        }

        /// <summary>
        /// Builds the confirmation text: a heading, a blank line, then the names. Up to 10 names
        /// are listed in full. With more, it lists the first nine, "...", the last name and a
        /// total. Example: 25 products list names 1 to 9, "...", name 25 and "Total: 25"; exactly
        /// 10 are all listed.
        /// </summary>
        private static string CreateDeleteQuestionString(Produkt[] pSelectedItems)
        {
            var vDeleteString = SelroLor.Resources.Localization.Resources.AreYouSure + Environment.NewLine +
                                Environment.NewLine;
            if ( pSelectedItems.Length > 10 )
            {
                for ( var vX = 0; vX < 9; vX++ )
                {
                    var vProdukt = pSelectedItems[vX];
                    vDeleteString += vProdukt.Name + "\n";
                }
                vDeleteString += "...\n";
                vDeleteString += pSelectedItems[pSelectedItems.Length - 1].Name + "\n\n";
                vDeleteString += SelroLor.Resources.Localization.Resources.Total + @": " + pSelectedItems.Length;
            }
            else
            {
                foreach ( var vProdukt in pSelectedItems )
                {
                    vDeleteString += vProdukt.Name + "\n";
                }
            }
            vDeleteString += Environment.NewLine + SelroLor.Resources.Localization.Resources.ToDelete;
            return vDeleteString;
        }

        /// <summary>
        /// Deletes the grid selection, or the current product when nothing is selected. It then
        /// reselects the remembered IDs. IDs of removed products find no row and are skipped.
        /// </summary>
        private async void BtnDeleteClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                var vSelectedItems = GetSelectedItems()?.ToArray();
                await DeleteAsync(vSelectedItems);
                RestoreSelection();
            }
            catch ( Exception vEx )
            {
                vEx.HandleException();
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Null or empty input returns quietly. Errors are logged here, so the keyboard and button
        /// callers need no handling of their own.
        /// </summary>
        private async Task DeleteAsync(Produkt[] pProduktsToDelete)
        {
            try
            {
                if ( (pProduktsToDelete == null) || (pProduktsToDelete.Length == 0) )
                {
                    return;
                }
                await DeleteItemsAsync(pProduktsToDelete);
            }
            catch ( Exception vEx )
            {
                vEx.HandleException();
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Detail-page delete: always acts on the view's current product alone, whatever is
        /// selected in the grid.
        /// </summary>
        private async void BtnDeleteDetailClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                var vCurrentItem = GetCurrentItem();
                if ( vCurrentItem != null )
                {
                    await DeleteAsync(new[] {vCurrentItem});
                }
            }
            catch ( Exception vEx )
            {
                vEx.HandleException();
                vEx.ShowExceptionMessageBox();
            }
        }

        /// <summary>
        /// After the new product exists, the search runs again with the details box's text, so the
        /// list matches what that box shows.
        /// </summary>
        private async void BtnNewClick(object pSender, RoutedEventArgs pE)
        {
            await CreateNewAsync();
            SearchProdukteInContext(tbSearchDetails.Text);
        }

        /// <summary>
        /// Disables the load and new buttons across the awaits to block a second run. It clears the
        /// grid search so the new product is not filtered out; setting Text raises the change
        /// handler, which searches with empty text. The finally block re-enables both buttons even
        /// when creation fails.
        /// </summary>
        private async Task CreateNewAsync()
        {
            try
            {
                btnLoad.IsEnabled = false;
                BtnNew.IsEnabled = false;
                tbSearchGrid.Text = string.Empty;
                // Pending edits are handled while their product is still current, before Create
                // and the reload move the current item.
                await AskSaveIfDirty();
                Mouse.OverrideCursor = Cursors.Wait;
                // The new product's ID is used after the cache reload to make it current and open
                // the details tab.
                var vItem = ProduktDal.Create();
                await DataBindAsync();
                SetCurrentItem(vItem.ID);
                ShowTabDetails();
            }
            catch ( Exception vEx )
            {
                vEx.HandleException();
            }
            finally
            {
                Mouse.OverrideCursor = null;
                btnLoad.IsEnabled = true;
                BtnNew.IsEnabled = true;
            }
        }

        /// <summary>
        /// A null product is ignored. Both copy buttons are disabled across the awaits with
        /// SetCurrentValue, which changes the effective value without replacing a binding or local
        /// value. After the cache reload the grid selection is reset to the first row and the copy
        /// becomes current by its ID.
        /// </summary>
        private async Task Copy(Produkt pCopyItem)
        {
            try
            {
                if ( pCopyItem == null )
                {
                    return;
                }

                btnCopy.SetCurrentValue(IsEnabledProperty, false);
                BtnCopy.SetCurrentValue(IsEnabledProperty, false);
                await AskSaveIfDirty();
                Mouse.OverrideCursor = Cursors.Wait;

                var vProd = await ProduktDal.CopyAsync(pCopyItem);

                await DataBindAsync();
                mainDataGrid.UnselectAll();
                mainDataGrid.SelectItem(0);
                SetCurrentProdukt(vProd.ID);
            }
            catch ( Exception vEx )
            {
                vEx.HandleException();
            }
            finally
            {
                btnCopy.SetCurrentValue(IsEnabledProperty, true);
                BtnCopy.SetCurrentValue(IsEnabledProperty, true);
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Copies the first selected grid product, or the current one when nothing is selected.
        /// </summary>
        private async void BtnCopyClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                var vCopyItem = GetSelectedItems().FirstOrDefault();
                await Copy(vCopyItem);
            }
            catch ( Exception vEx )
            {
                vEx.HandleException();
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        private async void BtnCopyDetailClick(object pSender, RoutedEventArgs pE)
        {
            var vCopyItem = GetCurrentItem();
            await Copy(vCopyItem);
        }

        /// <summary>
        /// Linear search of the products the view currently shows. An ID that is filtered out or
        /// unknown leaves the current item unchanged. It works the same way as SetCurrentItem.
        /// </summary>
        private void SetCurrentProdukt(Guid? pId)
        {
            var vProdukt = _view.Cast<Produkt>().FirstOrDefault(pX => pX.ID == pId);
            if ( vProdukt != null )
            {
                _view.MoveCurrentTo(vProdukt);
                detailsList.ScrollIntoView(detailsList.SelectedItem);
            }
        }

        /// <summary>
        /// The format follows the ending of the chosen file name. CSV goes through
        /// Helpers.CsvExporter with the product import target. XLS and PDF use the grid view's
        /// DevExpress exporters, with XLS in text mode. Afterwards the user can open the file in
        /// the shell's default program.
        /// </summary>
        private void BtnExportClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                if ( _saveFileDialog.ShowDialog() == Forms.DialogResult.OK )
                {
                    if ( _saveFileDialog.FileName.EndsWith("csv") )
                    {
                        Helpers.CsvExporter(_saveFileDialog.FileName, mainDataGrid, WizardImportTarget.Produkte);
                    }

                    if ( _saveFileDialog.FileName.EndsWith("xls") )
                    {
                        var vXlsOptions = new DevExpress.XtraPrinting.XlsExportOptions(
                            DevExpress.XtraPrinting.TextExportMode.Text, false);
                        mainDataGrid.View.ExportToXls(_saveFileDialog.FileName, vXlsOptions);
                    }
                    if ( _saveFileDialog.FileName.EndsWith("pdf") )
                    {
                        var vPdfOptions = new DevExpress.XtraPrinting.PdfExportOptions();
                        mainDataGrid.View.ExportToPdf(_saveFileDialog.FileName, vPdfOptions);
                    }
                    if ( Windows.MessageBox.ShowQuestion(SelroLor.Resources.Localization.Resources.DoYouWantToOpen,
                            SelroLor.Resources.Localization.Resources.OpenFile) == MessageBoxResult.Yes )
                    {
                        System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(_saveFileDialog.FileName) { UseShellExecute = true });
                    }
                }
            }
            catch ( Exception vEx )
            {
                vEx.HandleException();
                vEx.ShowExceptionMessageBox();
            }
        }

        /// <summary>
        /// Shows the import wizard as a modal dialog, owned by the surrounding window when there is
        /// one. When it returns, the view is refreshed so Filter runs over the list again.
        /// </summary>
        private void BtnImportClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                var vWizard = new ImportWizard(WizardImportTarget.Produkte);
                var vWindow = System.Windows.Window.GetWindow(this);
                if ( vWindow != null )
                {
                    vWizard.Owner = vWindow;
                }
                vWizard.ShowDialog();

                RefreshView();
            }
            catch ( Exception vEx )
            {
                vEx.HandleException();
                vEx.ShowExceptionMessageBox();
            }
        }

        /// <summary>
        /// Saves with a cache reload and then reselects the saved product, because the reload may
        /// move the current item.
        /// </summary>
        private async void ProduktChanged(object pSender, RoutedEventArgs pE)
        {
            try
            {
                await SaveAsync(true, true);
            }
            catch ( Exception vEx )
            {
                vEx.HandleException();
                vEx.ShowExceptionMessageBox();
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        private void ProduktGridMouseDoubleClick(object pSender, MouseButtonEventArgs pE)
        {
            try
            {
                panelsDocumentGroup.SelectedTabIndex = 2;
            }
            catch ( Exception vEx )
            {
                vEx.HandleException();
            }
        }

        /// <summary>
        /// Runs only when pending edits are resolved. It addresses the screen that opened this one,
        /// using the stored calling args, and passes the selected product's ID as OpenId. OpenId
        /// stays unset when there is no product. It needs _callingArgs from Init(ShowEventsArgs).
        /// </summary>
        private async void BtnBackToSenderClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                if ( await CanLeaveOrCloseAsync(false) )
                {
                    var vE = new ShowEventsArgs
                    {
                        ControlType = _callingArgs.CallingControl,
                        CallingId = _callingArgs.CallingId,
                        Action = ControlAction.ActionBackWithSelectedProdukt,
                        RoutedEvent = LoadControl
                    };
                    var vProdukt = GetSelectedItems().FirstOrDefault();
                    if ( vProdukt != null )
                    {
                        vE.OpenId = vProdukt.ID;
                    }

                    RaiseEvent(vE);
                }
            }

            catch ( Exception vEx )
            {
                vEx.HandleException();
            }
        }

        /// <summary>
        /// Opens the customer of a history entry. Layout and pending edits are handled first.
        /// Missing args, entry or customer mean no event is raised.
        /// </summary>
        private async void BtnOpenKundeOpenClicked(object pSender, KundePositionHistorieRoutedEventArgs pE)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                SaveLayout();
                await AskSaveIfDirty();
                var vKunde = pE?.KundePositionHistorieViewItem?.Kunde;
                if ( vKunde != null )
                {
                    var vE = new ShowEventsArgs
                    {
                        ControlType = ControlType.KundeControl,
                        Action = ControlAction.ActionOpen,
                        OpenId = vKunde.ID,
                        RoutedEvent = LoadControl
                    };

                    RaiseEvent(vE);
                }
            }
            catch ( Exception vEx )
            {
                vEx.HandleException();
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Opens the document of a history entry on the screen Helpers.GetUserControlName picks for
        /// its type. A document without a type is ignored.
        /// </summary>
        private async void BtnOpenDokumentClick(object pSender, KundePositionHistorieRoutedEventArgs pE)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                SaveLayout();
                await AskSaveIfDirty();
                var vDok = pE?.KundePositionHistorieViewItem;
                if ( vDok != null )
                {
                    var vD = vDok.Dokument;
                    if ( vD?.Typ != null )
                    {
                        var vE = new ShowEventsArgs
                        {
                            ControlType = Helpers.GetUserControlName(vD.Typ.Value),
                            Action = ControlAction.ActionOpen,
                            OpenId = vD.ID,
                            RoutedEvent = LoadControl
                        };

                        RaiseEvent(vE);
                    }
                }
            }
            catch ( Exception vEx )
            {
                vEx.HandleException();
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }


        /// <summary>
        /// Static, so every instance of this control shares one dialog and its last chosen file
        /// name.
        /// </summary>
        private static Forms.SaveFileDialog _sfd = new Forms.SaveFileDialog
        {
            Title = SelroLor.UserControls.Localization.ProduktResource.BitteWählenSieDenNameDerGeizhalsDatei,
            Filter = @"csv |*.csv|" + SelroLor.Resources.Localization.Resources.AlleDateien + @"|*.*",
            FileName = "Produkt-Geizhals"
        };

        /// <summary>
        /// Writes a pipe-separated file with a header and one line per selected product, or for the
        /// current product when nothing is selected. It uses the current culture's ANSI code page
        /// through CodePagesEncodingProvider. When the file is written, the folder is opened in the
        /// shell.
        /// </summary>
        private void BtnGeizhalsClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                if ( _sfd.ShowDialog() == Forms.DialogResult.OK )
                {
                    Mouse.OverrideCursor = Cursors.Wait;
                    using ( var vSw = new StreamWriter(_sfd.FileName, false, System.Text.CodePagesEncodingProvider.Instance.GetEncoding(System.Globalization.CultureInfo.CurrentCulture.TextInfo.ANSICodePage)) )
                    {
                        // The ten header columns match the ten format placeholders, in order.
                        vSw.WriteLine(@"Bezeichnung|Hersteller|Herst.Nr.|Preis|Verfügbarkeit|Versand AT|Versand DE|EAN|Deeplink|Beschreibung");
                        foreach ( var vProd in GetSelectedItems())
                        {
                            // Text fields are cleaned and have every pipe removed, so no value can
                            // split a line. Prices use "n2" in the current culture: 1234.5 gives
                            // "1.234,50" under de-DE. Gesperrt true gives "vergriffen"; false or
                            // null gives "lagernd". The manufacturer column holds
                            // AppSettings.MandantName, and the shipping and deeplink values come
                            // from named free fields.
                            var vLine = string.Format("{0}|{1}|{2}|{3:n2}|{4}|{5:n2}|{6:n2}|{7}|{8}|{9}",
                                vProd.Name.CleanUp().NullReplace("|", ""),
                                AppSettings.MandantName.CleanUp().NullReplace("|", ""),
                                vProd.Artikelnummer.CleanUp().NullReplace("|", ""),
                                vProd.Preis,
                                vProd.Gesperrt == true ? "vergriffen" : "lagernd",
                                vProd.FindZahl("Versand AT"),
                                vProd.FindZahl("Versand DE"),
                                vProd.Barcode.CleanUp().NullReplace("|", ""),
                                vProd.FindField("Deeplink").CleanUp().NullReplace("|", ""),
                                vProd.Beschreibung.CleanUp().NullReplace("|", "")
                            );
                            vSw.WriteLine(vLine);
                        }
                        var vPath = Path.GetDirectoryName(_sfd.FileName);
                        if ( vPath != null )
                        {
                            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(vPath) { UseShellExecute = true });
                        }
                    }
                }
            }
            catch ( Exception vEx )
            {
                vEx.HandleException();
                vEx.ShowExceptionMessageBox();
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Exports the preview's report to a PDF in the work folder, named after the report, and
        /// opens a MAPI mail dialog with the file attached. Without a report nothing happens.
        /// </summary>
        private async void SendMailClick(object pSender, SubControls.SendMailRoutedEventArgs pE)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                var vReport = dokVorschauDetails.GetReport();
                if ( vReport == null )
                {
                    return;
                }
                var vFile = (vReport.Name + ".pdf").GetWorkPath();

                vReport.ExportToPdf(vFile);
                var vMail = new Konfig.MapiMailMessage(vReport.Name);
                var vTo = " ";
                vMail.Recipients.Add(vTo);
                vMail.Files.Add(vFile);
                await vMail.ShowDialog();
            }
            catch ( Exception vEx )
            {
                vEx.HandleException();
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }
        #endregion

        #region Listendruck

        private void BtnListendruckClick(object pSender, RoutedEventArgs pE)
        {
            GenerateListendruck();
        }
        #endregion

        /// <summary>
        /// Builds the template name from the combo entry, reads it through GetReport and calls
        /// CreateDocument(true), which builds the pages in the background. Any failure shows an
        /// error that names the template.
        /// </summary>
        private void GenerateListendruck()
        {
            var vReportName = string.Empty;
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                Konfig.Common.Dbg("Listendruck 1");
                vReportName = ProduktPrefixK + cbListendruck.SelectedItem + ".repx";
                if ( cbListendruck.SelectedItem != null )
                {
                    GetReport(vReportName.GetVorlagenPath()).CreateDocument(true);
                }
                Konfig.Common.Dbg("Listendruck 2");
            }
            catch ( Exception vEx )
            {
                vEx.HandleException();
                Windows.MessageBox.ShowError(string.Format(ProduktResource.CannotOpenTemplate, vReportName),
                    ProduktResource.ErrorOpenTheTemplate);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Opens the DevExpress report designer on the chosen template with the current data
        /// source. It then reloads the template list and rebuilds the preview from the template
        /// file. Nothing happens while no template is chosen.
        /// </summary>
        private void EditListenVorlageClick(object pPsender, RoutedEventArgs pPe)
        {
            var vReportName = string.Empty;
            try
            {
                if ( cbListendruck.SelectedItem != null )
                {
                    Mouse.OverrideCursor = Cursors.Wait;
                    vReportName = ProduktPrefixK + cbListendruck.SelectedItem + ".repx";
                    Reports.ReportHelper.LoadReportDesigner(vReportName.GetVorlagenPath(), vReportName, GetDataSource(), null);
                    InitListendruckCb();
                    ReadAndCreateReport(vReportName);
                }
            }
            catch ( Exception vEx )
            {
                vEx.HandleException();
                Windows.MessageBox.ShowError(string.Format(ProduktResource.CannotOpenTemplate, vReportName),
                    ProduktResource.ErrorOpenTheTemplate);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        #region RedDoxEvents

        /// <summary>
        /// Every edit in the edit control marks the product dirty. Save, discard or reload clear it
        /// again.
        /// </summary>
        private void MarkAsDirtyEditValueChanged(object pSender, EditValueChangedEventArgs pE)
        {
            _isDirty = true;
        }

        /// <summary>
        /// Ctrl+S saves, Ctrl+N creates, Ctrl+L deletes and Ctrl+K copies. The modifier test masks
        /// out other keys, so Ctrl+Shift+S also saves. When the details pane is active, delete and
        /// copy act on the current product; otherwise they act on the grid selection.
        /// </summary>
        private async void ReadKey(object pSender, KeyEventArgs pE)
        {
            if ( (pE.Key == Key.S) && (Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control )
            {
                await SaveAsync();
            }
            if ( (pE.Key == Key.N) && (Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control )
            {
                await CreateNewAsync();
            }
            if ( (pE.Key == Key.L) && (Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control )
            {
                var vSelected = dpDetails.IsActive ? new[] {GetCurrentItem()} : GetSelectedItems()?.ToArray();

                if ( vSelected != null )
                {
                    await DeleteAsync(vSelected);
                }
            }
            if ( (pE.Key == Key.K) && (Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control )
            {
                var vCopyItem = dpDetails.IsActive ? GetCurrentItem() : GetSelectedItems().FirstOrDefault();
                await Copy(vCopyItem);
            }
        }
        #endregion

        /// <summary>
        /// With no current product the flag is cleared without asking. Otherwise Yes saves, No
        /// drops the edits and Cancel returns with the flag still set. Yes and No both end with the
        /// flag cleared.
        /// </summary>
        internal async Task AskSaveIfDirty()
        {
            var vProdukt = GetCurrentItem();
            if ( vProdukt == null )
            {
                _isDirty = false;
            }
            if ( _isDirty )
            {
                var vResult = await Task.Run(() => Helpers.GetQuestionSaveResult());
                if ( vResult == MessageBoxResult.Yes )
                {
                    await SaveAsync();
                }
                if ( vResult == MessageBoxResult.No )
                {
                    _isDirty = false;
                    // Moving to null and back to the same ID makes the view report two
                    // current-item changes, so everything bound to the current item is read again
                    // from the stored product.
                    _view.MoveCurrentTo(null);
                    SetCurrentItem(vProdukt?.ID);
                }
                if (vResult == MessageBoxResult.Cancel )
                {
                    return;
                }
                _isDirty = false;
            }
        }

        /// <summary>
        /// Saves the layout first in every case. It then answers whether the caller may go on: true
        /// when nothing is pending or the answer is No; after Yes, true only if the save cleared
        /// the flag; false on Cancel. The Cancel button is offered only when pShowCancel is true.
        /// </summary>
        internal async Task<bool> CanLeaveOrCloseAsync(bool pShowCancel)
        {
            SaveLayout();
            if ( _isDirty )
            {
                var vResult = Helpers.GetQuestionSaveResult(pShowCancel);
                if ( vResult == MessageBoxResult.Yes )
                {
                    // No cache reload here, because the control is about to be left.
                    await SaveAsync(false, false);
                    return !_isDirty;
                }
                if ( vResult == MessageBoxResult.No )
                {
                    _isDirty = false;
                    return true;
                }
                if ( vResult == MessageBoxResult.Cancel )
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Returns the grid's selected rows as products. When none are selected, it returns a list
        /// with the current product, or an empty list when there is none. It never returns null.
        /// </summary>
        private List<Produkt> GetSelectedItems()
        {
            var vSelected = mainDataGrid.SelectedItems.Cast<Produkt>().ToList();
            if ( vSelected.Count == 0 )
            {
                var vProduktList = new List<Produkt>();
                var vProdukt = GetCurrentItem();
                if ( vProdukt != null )
                {
                    vProduktList.Add(vProdukt);
                }
                return vProduktList;
            }
            return vSelected;
        }

        /// <summary>
        /// Does nothing before Init. It keeps the caller's cursor and restores it at the end, and
        /// asks about pending edits before acting on the tab. The home tab means back in
        /// recycle-bin mode and the start screen otherwise. Tab 1 is the grid, tab 2 details and
        /// tab 3 list print.
        /// </summary>
        private async void PanelsDocumentGroupSelectedItemChanged(object pSender, SelectedItemChangedEventArgs pE)
        {
            if ( _isInit == false )
            {
                return;
            }
            var vCursor = Mouse.OverrideCursor;
            try
            {
                var vDocumentGroup = (DevExpress.Xpf.Docking.DocumentGroup) pSender;

                if ( (vDocumentGroup != null) && _isInit )
                {
                    Mouse.OverrideCursor = Cursors.Wait;
                    await AskSaveIfDirty();

                    if ( Equals(vDocumentGroup.SelectedItem, home) )
                    {
                        // In recycle-bin mode the home tab acts as a back button: the bin closes,
                        // the caption changed on entering the bin is restored, and the grid tab is
                        // shown again.
                        if ( IsRecycleBinActive )
                        {
                            CloseRecycleBin();
                            home.Caption = SelroLor.Resources.Localization.Resources.Hauptmenü;
                            vDocumentGroup.SelectedTabIndex = 1;
                            RefreshView();
                        }
                        else
                        {
                            await NavigateHome();
                        }

                    }
                    else if ( vDocumentGroup.SelectedTabIndex == 1 )
                    {
                        // The grid tab clears the flag even when the question above was answered
                        // with Cancel.
                        _isDirty = false;
                    }
                    else if ( vDocumentGroup.SelectedTabIndex == 2 )
                    {
                        var vProd = GetCurrentItem();
                        if ( vProd != null )
                        {
                            detailsList.ScrollIntoView(vProd);
                        }
                    }
                    else if ( vDocumentGroup.SelectedTabIndex == 3 )
                    {
                        // The list-print tab reloads the template names and the product list
                        // before they are shown.
                        InitListendruckCb();
                        FillProduktListBox();
                    }
                }
            }
            catch ( Exception vEx )
            {
                vEx.HandleException();
            }
            finally
            {
                Mouse.OverrideCursor = vCursor;
            }
        }

        /// <summary>
        /// Returns quietly when the template can't be read. Otherwise it binds the current
        /// products, uses the report name without ".repx" as the PDF title and subject, and hands
        /// the report to the preview.
        /// </summary>
        private void ReadAndCreateReport(string pReportName)
        {
            var vReport = Reports.ReportHelper.ReadReport(pReportName.GetVorlagenPath(), pReportName);
            if ( vReport == null )
            {
                return;
            }
            vReport.DataSource = GetDataSource();
            vReport.ExportOptions.Pdf.DocumentOptions.Subject = vReport.Name.Replace(".repx", "");
            vReport.ExportOptions.Pdf.DocumentOptions.Title = vReport.Name.Replace(".repx", "");
            vReport.ExportOptions.Pdf.DocumentOptions.Application = "SolmeRel CyriVel 2";
            dokVorschauDetails?.CreateReport(vReport);
        }

        /// <summary>
        /// Asks about pending edits without offering Cancel, then raises a request for the start
        /// screen.
        /// </summary>
        private async Task NavigateHome()
        {
            if ( await CanLeaveOrCloseAsync(false) )
            {
                var vE = new ShowEventsArgs
                {
                    ControlType = ControlType.StartControl,
                    RoutedEvent = LoadControl
                };

                RaiseEvent(vE);
            }
        }

        /// <summary>
        /// Null when the view has no current item or the item isn't a Produkt.
        /// </summary>
        private Produkt GetCurrentItem()
        {
            return _view.CurrentItem as Produkt;
        }

        /// <summary>
        /// Searches only the products that pass the filter. A hidden or unknown ID leaves the
        /// current item where it was.
        /// </summary>
        private void SetCurrentItem(Guid? pId)
        {
            var vProdukt = _view.Cast<Produkt>().FirstOrDefault(pX => pX.ID == pId);
            if ( vProdukt != null )
            {
                _view.MoveCurrentTo(vProdukt);
                detailsList.ScrollIntoView(detailsList.SelectedItem);
            }
        }

        /// <summary>
        /// Reloads the settings, customer and product caches in one call, then refreshes the
        /// details list's items so it shows the reloaded data.
        /// </summary>
        private async Task DataBindAsync()
        {
            await AppData.RefreshAsync(AppData.CacheToRefresh.Einstellung,
                  AppData.CacheToRefresh.Kunde,
                  AppData.CacheToRefresh.Produkt);
            detailsList.Items.Refresh();
        }

        /// <summary>
        /// Lists "Produkte-*.repx" in the template folder, strips the extension and the prefix, and
        /// sorts the names. Example: "Produkte-Lager.repx" shows as "Lager". The old selection is
        /// kept if there was one; otherwise the first name is chosen, or nothing when the folder
        /// has no templates.
        /// </summary>
        private void InitListendruckCb()
        {
            var vOldValue = cbListendruck.SelectedItem;
            var vDirInfo = new DirectoryInfo("".GetVorlagenPath());
            var vFileInfos = vDirInfo.EnumerateFiles("Produkte-*.repx");
            var vNames = new List<string>();
            vFileInfos.ToList().ForEach(pX => vNames.Add(pX.Name.Replace(".repx", "").Replace(ProduktPrefixK, "")));
            cbListendruck.ItemsSource = vNames.OrderBy(pX => pX);
            cbListendruck.SelectedItem = vOldValue ?? vNames.FirstOrDefault();
        }

        /// <summary>
        /// Reads the template and binds the current products. It initialises the preview with the
        /// report, sets the PDF title and subject from the report name, and returns the report to
        /// the caller.
        /// </summary>
        private XtraReport GetReport(string pReportName)
        {
            XtraReport vReport = Reports.ReportHelper.ReadReport(pReportName.GetVorlagenPath(), pReportName);
            vReport.DataSource = GetDataSource();

            dokVorschauDetails?.InitReport(vReport);

            vReport.ExportOptions.Pdf.DocumentOptions.Subject = vReport.Name.Replace(".repx", "");
            vReport.ExportOptions.Pdf.DocumentOptions.Title = vReport.Name.Replace(".repx", "");
            vReport.ExportOptions.Pdf.DocumentOptions.Application = "SolmeRel CyriVel 2";
            return vReport;
        }

        /// <summary>
        /// Fills the report data from produktListBox's items. Those are either the selected
        /// products or all filtered ones, depending on the checkbox on the list-print tab.
        /// </summary>
        private ProduktReportDataSource GetDataSource()
        {
            var vDataSource = new ProduktReportDataSource();
            if ( _view != null )
            {
                foreach ( var vItem in produktListBox.ItemsSource.Cast<Produkt>() )
                {
                    vDataSource.Add(vItem);
                }
            }
            return vDataSource;
        }

        /// <summary>
        /// Writes all three layouts only when the user setting asks for it. Leaving and closing
        /// call this through CanLeaveOrCloseAsync.
        /// </summary>
        internal void SaveLayout()
        {
            if ( UserSettings.SaveLayout )
            {
                produktDockLayoutManager.SaveLayoutToXml(ProduktPageSettingsK.GetSettingsPath());
                mainDataGrid.SaveLayoutToXml(ProduktGridSettingsK.GetSettingsPath());
                produktEditControl.SaveLayoutFromXml(ProduktUserControlSettingsK.GetSettingsPath());
            }
        }

        /// <summary>
        /// Each layout is restored only when its file exists, so on a first run the XAML defaults
        /// stay.
        /// </summary>
        private void RestoreLayout()
        {
            if ( UserSettings.RestoreLayout )
            {
                if ( File.Exists(ProduktPageSettingsK.GetSettingsPath()) )
                {
                    produktDockLayoutManager.RestoreLayoutFromXml(ProduktPageSettingsK.GetSettingsPath());
                }
                if ( File.Exists(ProduktGridSettingsK.GetSettingsPath()) )
                {
                    mainDataGrid.RestoreLayoutFromXml(ProduktGridSettingsK.GetSettingsPath());
                }
                if ( File.Exists(ProduktUserControlSettingsK.GetSettingsPath()) )
                {
                    produktEditControl.RestoreLayoutFromXml(ProduktUserControlSettingsK.GetSettingsPath());
                }
            }
        }

        /// <summary>
        /// Clears the grid selection and selects every remembered ID that has a row now;
        /// int.MinValue is the not-found handle. The flag keeps the selection handler from dropping
        /// remembered IDs while UnselectAll runs.
        /// </summary>
        private void RestoreSelection()
        {
            _stopCapturingSelection = true;
            {
                mainDataGrid.UnselectAll();
                foreach ( var vKeyFieldValue in _selectedKeyFieldValues )
                {
                    var vRowHandle = mainDataGrid.FindRowByValue("ID", vKeyFieldValue);
                    if ( vRowHandle != int.MinValue )
                    {
                        mainDataGrid.SelectItem(vRowHandle);
                    }
                }
            }
            _stopCapturingSelection = false;
        }

        /// <summary>
        /// Adds the IDs of the selected rows to the remembered set. It never removes any, skips
        /// duplicates, and does nothing while a restore runs.
        /// </summary>
        private void CaptureSelection()
        {
            if ( _stopCapturingSelection == false )
            {
                var vSelectedRowHandles = mainDataGrid.GetSelectedRowHandles();
                foreach ( var vSelectedRowHandle in vSelectedRowHandles )
                {
                    var vKeyFieldValue = mainDataGrid.GetCellValue(vSelectedRowHandle, "ID");
                    if ( _selectedKeyFieldValues.Contains(vKeyFieldValue) == false )
                    {
                        _selectedKeyFieldValues.Add(vKeyFieldValue);
                    }
                }
            }
        }

        private void TbSearchEditValueChanged(object pSender, EditValueChangedEventArgs pE)
        {
            // Both search boxes share this handler; the box typed in gives the search text.
            SearchProdukteInContext(((TextEdit)pSender).Text);
        }

        /// <summary>
        /// Stores the text, filters again and reselects remembered rows that pass the new filter.
        /// </summary>
        private void SearchProdukteInContext(string pSearchText)
        {
            _searchString = pSearchText;
            RefreshView();
            RestoreSelection();
        }

        private void RefreshView()
        {
            _view.Refresh();
        }

        /// <summary>
        /// Moves products out of the recycle bin through ProduktDal.RestoreAsync and reloads the
        /// caches. It keeps the current position, clamped to the last index, and clears the grid
        /// selection. Null or empty input does nothing.
        /// </summary>
        private async Task RestoreAsync(Produkt[] pSelectedItems)
        {
            try
            {
                if ( (pSelectedItems == null) || (pSelectedItems.Length == 0) )
                {
                    return;
                }
                Mouse.OverrideCursor = Cursors.Wait;
                Konfig.Common.Dbg("Start Restore");
                await ProduktDal.RestoreAsync(pSelectedItems);
                Konfig.Common.Dbg("End restore");
                // Read before the reload, unlike in the delete path, which reads it afterwards.
                var vCurrentPosition = _view.CurrentPosition;
                await DataBindAsync();
                if ( (_view != null) && (vCurrentPosition >= 0) )
                {
                    _view.MoveCurrentToPosition(Math.Min(vCurrentPosition, _view.Count - 1));
                }
                Konfig.Common.Dbg("DataBindAsync");
                mainDataGrid.UnselectAll();
            }
            catch ( Exception vEx )
            {
                vEx.HandleException();
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Uses the same confirmation text as the normal delete and calls
        /// ProduktDal.DeletePhysicalAsync. It has no try block of its own, so its caller catches
        /// and shows errors.
        /// </summary>
        private async Task DeletePhysicallyAsync(Produkt[] pSelectedItems)
        {
            if ( (pSelectedItems == null) || (pSelectedItems.Length == 0) )
            {
                return;
            }

            var vQuestion = CreateDeleteQuestionString(pSelectedItems);
            var vCaption = SelroLor.Resources.Localization.Resources.DeleteProdukts;
            if ( Windows.MessageBox.ShowQuestion(vQuestion, vCaption) == MessageBoxResult.Yes )
            {
                Mouse.OverrideCursor = Cursors.Wait;

                Konfig.Common.Dbg("Start DeletePhysical");
                await ProduktDal.DeletePhysicalAsync(pSelectedItems);
                Konfig.Common.Dbg("End DeletePhysical");

                await DataBindAsync();
                Konfig.Common.Dbg("DataBindAsync");
                mainDataGrid.UnselectAll();
            }
        }

        /// <summary>
        /// Switches to recycle-bin mode. The home tab caption becomes the back text, the bin's
        /// button panel replaces the default one, and the refresh lets Filter list bin products.
        /// </summary>
        private void BtnRecycleBinClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                home.Caption = SelroLor.Resources.Localization.Resources.GoBack;
                BtnDefaultPanel.Visibility = Visibility.Collapsed;
                BtnRecyclePanel.Visibility = Visibility.Visible;
                _showRecycleBin = true;
                RefreshView();
            }
            catch ( Exception vEx )
            {
                vEx.HandleException();
                vEx.ShowExceptionMessageBox();
            }
        }

        private async void BtnDeletePhysicallyClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                var vSelectedItems = GetSelectedItems()?.ToArray();
                await DeletePhysicallyAsync(vSelectedItems);
                RefreshView();
            }
            catch ( Exception vEx )
            {
                vEx.HandleException();
                vEx.ShowExceptionMessageBox();
            }
        }

        /// <summary>
        /// After restoring, the control stays in recycle-bin mode and the list refreshes, so the
        /// restored products drop out of it.
        /// </summary>
        private async void BtnRestoreClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
               var vSelectedItems = GetSelectedItems()?.ToArray();
                await RestoreAsync(vSelectedItems);
                _showRecycleBin = true;
                RefreshView();
            }
            catch ( Exception vEx )
            {
                vEx.HandleException();
                vEx.ShowExceptionMessageBox();
            }
        }

        private void BtnCloseRecycleBinClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                CloseRecycleBin();
                RefreshView();
            }
            catch ( Exception vEx )
            {
                vEx.HandleException();
                vEx.ShowExceptionMessageBox();
            }
        }

        /// <summary>
        /// Only resets the panels and the flag. Callers refresh the view themselves, and the
        /// home-tab path also restores the caption.
        /// </summary>
        private void CloseRecycleBin()
        {
            BtnDefaultPanel.Visibility = Visibility.Visible;
            BtnRecyclePanel.Visibility = Visibility.Collapsed;
            _showRecycleBin = false;
        }

        /// <summary>
        /// Asks about pending edits, then requests the settings screen opened on its free-field
        /// page.
        /// </summary>
        private async void ProduktEditControl_OnFreieFelderClicked(object pSender, RoutedEventArgs pE)
        {
            try
            {
                await AskSaveIfDirty();
                var vE = new ShowEventsArgs
                {
                    ControlType = ControlType.SettingsControl,
                    Action = ControlAction.SettingsFreieFelder,
                    RoutedEvent = LoadControl
                };

                RaiseEvent(vE);
            }
            catch (Exception vEx)
            {
                vEx.HandleException();
                vEx.ShowExceptionMessageBox();
            }
        }

        /// <summary>
        /// Walks every visible row, adding selected IDs and removing unselected ones. Rows hidden
        /// by the filter are not touched, so their selection survives a search. Example: with A and
        /// B selected, a search hides B and the user selects C; the set becomes {A, B, C}, and
        /// clearing the search reselects all three.
        /// </summary>
        private void MainDataGrid_OnSelectionChanged(object pSender, GridSelectionChangedEventArgs pE)
        {
            if ( _stopCapturingSelection == false )
            {
                int[] vSelectedRowHandles = mainDataGrid.GetSelectedRowHandles();
                for ( int i = 0; i < mainDataGrid.VisibleRowCount; i++ )
                {
                    int vRowHandle = mainDataGrid.GetRowHandleByVisibleIndex(i);
                    object vKeyFieldValue = mainDataGrid.GetCellValue(vRowHandle, "ID");
                    if ( vSelectedRowHandles.Contains(vRowHandle) )
                    {
                        if ( _selectedKeyFieldValues.Contains(vKeyFieldValue) == false )
                        {
                            _selectedKeyFieldValues.Add(vKeyFieldValue);
                        }
                    }
                    else
                    {
                        _selectedKeyFieldValues.Remove(vKeyFieldValue);
                    }
                }
            }   
        }

        /// <summary>
        /// Refills the list only while keyboard focus is inside the checkbox, so changes made while
        /// focus is elsewhere leave it alone.
        /// </summary>
        private void ceOnlySelected_Checked(object pSender, RoutedEventArgs pE)
        {
            try
            {
                if ( ceOnlySelected.IsKeyboardFocusWithin )
                {
                    FillProduktListBox();
                }
            }
            catch ( Exception vEx )
            {
                vEx.HandleException();
                vEx.ShowExceptionMessageBox();
            }
        }

        /// <summary>A product list's "open" shows the product in the details tab.</summary>
        private void ProduktListBoxOpenProdukt(object pSender, RoutedEventArgs pE)
        {
            if ( ((ListBox) pSender).SelectedItem is Produkt vProdukt )
            {
                SetCurrentItem(vProdukt.ID);
                ShowTabDetails();
            }
        }

        /// <summary>
        /// Checked shows the grid selection, or the current product when nothing is selected.
        /// Unchecked shows every product passing the filter, in sort order, as a deferred query
        /// over the view that is read each time it is enumerated.
        /// </summary>
        private void FillProduktListBox()
        {
            if ( ceOnlySelected.IsChecked.GetValueOrDefault(false) )
            {
                produktListBox.ItemsSource = GetSelectedItems();
            }
            else
            {
                produktListBox.ItemsSource = _view.Cast<Produkt>();
            }
        }
        #endregion

        /// <summary>
        /// A new template choice refills the product list, which is also the report's data source.
        /// </summary>
        private void cbListendruck_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                FillProduktListBox();
            }
            catch ( Exception vEx )
            {
                vEx.HandleException();
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }
    }
}
