/*
 * Drives the Kunde screen, which has five tabs. They are a filtered and sorted grid of
 * AppData.KundeList, a details editor, a document list with report preview and mail, a list-print
 * tab built from Kunden-*.repx templates, and a recycle-bin mode that shares the grid. Init must
 * run first, because it creates the shared ListCollectionView _view, and every edit, delete, copy
 * and navigation path reads that view's current item. Editor changes set _isDirty, and most paths
 * that leave the record settle it first through AskSaveIfDirty or ViewCurrentChanging. Changes go
 * through KundeDal, after which DataBindAsync reloads the AppData caches. Moves to other screens
 * are requested by raising the bubbling LoadControl routed event with a ShowEventsArgs that names
 * the target control and action.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using SelroLor.AppDataSettings;
using SelroLor.DAL;
using SelroLor.DAL.ViewItems;
using SelroLor.Import;
using SelroLor.Konfig;
using SelroLor.Reports;
using SelroLor.Reports.DataSources;
using SelroLor.Reports.EventArgsHelpers;
using SelroLor.Resources.Localization;
using SelroLor.SubControls;
using SelroLor.Windows;
using Microsoft.Win32;
using UserControl = System.Windows.Controls.UserControl;

namespace SelroLor.UserControls
{
    public partial class KundeUserControl : UserControl
    {
        /// <summary>
        /// Names of the three layout XML files under the settings path: dock layout, grid layout
        /// and edit-control layout. SaveLayout writes them and RestoreLayout reads them back.
        /// </summary>
        public const string KundePageSettingsK = "KundePageSettingsK.xml";
        public const string KundeGridSettingsK = "KundeGridSettingsK.xml";
        public const string KundeUserControlSettingsK = "KundeUserControlSettingsK.xml";
        /// <summary>
        /// Prefix of list-print template files. InitListendruckCb strips it for the combo box, and
        /// GenerateListendruck and EditListenVorlageClick put it back. A file named
        /// Kunden-Liste.repx therefore shows as Liste and is reopened under its full name.
        /// </summary>
        private const string KundenPrefixK = "Kunden-";
        /// <summary>
        /// Set by any editor change and cleared after a save or a discarded edit. While it is true,
        /// leaving the current record brings up the save question.
        /// </summary>
        private bool _isDirty;
        /// <summary>
        /// Guards the one-time setup in Init. The tab-change and document-list handlers ignore
        /// events until it is true.
        /// </summary>
        private bool _isInit;
        /// <summary>
        /// Text of the search box. Filter passes it to SearchInKunde for every row each time the
        /// view is refreshed.
        /// </summary>
        private string _searchString;

        /// <summary>
        /// The one view over AppData.KundeList that is also the DataContext. Its CurrentItem is the
        /// record that the details, delete, copy and document buttons act on.
        /// </summary>
        private ListCollectionView _view;

        /// <summary>
        /// Read-only view of showRecycleBin for callers. It is true while the grid shows the
        /// recycle bin instead of the normal list.
        /// </summary>
        public bool IsRecycleBinActive
        {
            get { return showRecycleBin; }
        }

        /// <summary>
        /// Switched by the recycle-bin buttons and passed into every Filter call.
        /// </summary>
        private bool showRecycleBin = false;

        #region Constructor

        /// <summary>
        /// On Unloaded, an open recycle bin is closed, so the next visit starts in the normal list.
        /// </summary>
        public KundeUserControl()
        {
            InitializeComponent();
            Unloaded += (sender, args) =>
            {
                if (IsRecycleBinActive)
                {
                    BtnCloseRecycleBinClick(null, null);
                }
            };
        }

        /// <summary>
        /// Row predicate of _view. Anything that is not a Kunde is hidden, and a Kunde is kept only
        /// when SearchInKunde accepts it for the current search text and recycle-bin mode.
        /// </summary>
        private bool Filter(object pKunde)
        {
            var vKunde = pKunde as Kunde;
            bool vFound = false;

            if (vKunde != null)
            {
                vFound = _searchString.SearchInKunde(vKunde, showRecycleBin);
            }

            return vFound;
        }

        #endregion

        #region init

        /// <summary>
        /// Prepares the screen and then carries out pE.Action. The view, sorter, CurrentChanging
        /// hook, saved layout and mail setup run only on the first call, so repeated calls don't
        /// attach the handler twice. The filter is attached again on every call. ActionOpen selects
        /// pE.OpenId in the details tab, ActionNeu creates a record, and two actions set a grid
        /// filter string. Any other action clears the filters and makes the first row current.
        /// </summary>
        public async Task Init(ShowEventsArgs pE)
        {
            if (!_isInit)
            {
                // DataContext and _view are the same object, so bindings and code share one
                // current item.
                DataContext = _view = new ListCollectionView(AppData.KundeList);
                // CustomSort orders rows with KundeSorter, which puts the highest Nummer first.
                _view.CustomSort = new KundeSorter();
                _view.CurrentChanging += ViewCurrentChanging;
                RestoreLayout();
                dokVorschauListendruck.RefreshEmail();
                _isInit = true;
            }
            // Assigning Filter makes the view run it over all rows again. The list then reflects
            // the current _searchString and recycle-bin mode each time the screen is shown.
            _view.Filter = Filter;

            CheckVisbility();

            switch (pE.Action)
            {
                case ControlAction.ActionOpen:
                    ShowTabDetails();
                    SetCurrentItem(pE.OpenId);
                    break;
                case ControlAction.ActionNeu:
                    await CreateNewAsync();
                    break;
                // Grid criteria that keep only rows whose IstLieferant flag is set.
                case ControlAction.ActionAlleLieferanten:
                    mainDataGrid.FilterString = "[IstLieferant] = True";
                    ShowTabGrid();
                    break;
                case ControlAction.ActionErinnerungen:
                    // Combines a condition on Wiedervorlagedatum with an upper bound of today's
                    // date. The date is written as yyyy-MM-dd between # marks, so a reminder dated
                    // after today is left out.
                    var vLastPart = "[Wiedervorlagedatum] <> ?";
                    var vDate = " And [Wiedervorlagedatum] <= #" + $"{DateTime.Now.Date:yyyy-MM-dd}" + "#";

                    mainDataGrid.FilterString = vLastPart+vDate;
                    ShowTabGrid();
                    break;
                default:
                    // Default path: no filters, grid tab, and the first row of the view made
                    // current.
                    ClearSearchFilters();
                    ShowTabGrid();
                    _view.MoveCurrentToPosition(0);
                    break;
            }

            // The template combo is read again on every call, so template files added since the
            // last visit appear.
            await InitListendruckCb();

            // Cleared after the selection has been set, so none of this setup counts as an edit.
            // The view is then filtered again and the editor's product list reloaded.
            _isDirty = false;
            RefreshView();
            KundeEditControl.RefreshProduktList();
        }

        private void CheckVisbility()
        {
            switch (VersionSettings.Version)
            {
                case VersionCodes.Demo:
                     break;
                case VersionCodes.CD:
                    break;
                case VersionCodes.Standard:
                    break;
                case VersionCodes.Magic:
                    break;
                case VersionCodes.Premium:
                    break;
                case VersionCodes.Profi:
                    break;
                case VersionCodes.Ultimate:
                    break;
            }
        }

        /// <summary>
        /// Fills the list-print combo with the template names found in the template folder. The
        /// file scan runs on a worker task, and the names are bound in sorted order after it
        /// finishes. An existing selection is kept; otherwise the first name found is chosen, which
        /// is null when there are no templates. If the folder is missing, the combo is left
        /// unchanged.
        /// </summary>
        private async Task InitListendruckCb()
        {
            DirectoryInfo vInfo = new DirectoryInfo(Helpers.GetVorlagenPath());
            List<string> vNames = new List<string>();
            if (vInfo.Exists)
            {
                await Task.Run(() =>
                {
                    vInfo.EnumerateFiles("Kunden-*.repx").ToList().ForEach(pX =>
                    {
                        // Strips the extension and the prefix, so Kunden-Liste.repx becomes Liste.
                        vNames.Add(pX.Name.Replace(".repx", "").Replace(KundenPrefixK, ""));
                    });
                });
                // The default picked below is the first name in enumeration order, not necessarily
                // the first entry of the sorted list.
                cbListendruck.ItemsSource = vNames.OrderBy(pX => pX);
                if (cbListendruck.SelectedItem == null)
                {
                    cbListendruck.SelectedItem = vNames.FirstOrDefault();
                }
            }
        }

        /// <summary>
        /// Tab index 2 is the details tab. Focus goes to the name field.
        /// </summary>
        private void ShowTabDetails()
        {
            panelsDocumentGroup.SelectedTabIndex = 2;
            KundeEditControl.SetNameFocus();
        }

        /// <summary>
        /// Tab index 1 is the grid tab. Focus goes to its search box.
        /// </summary>
        private void ShowTabGrid()
        {
            panelsDocumentGroup.SelectedTabIndex = 1;
            tbSearchGrid.Focus();
        }

        #endregion

        /// <summary>
        /// Exposes the LoadControl routed event as a CLR event. Handlers added here receive each
        /// ShowEventsArgs this control raises to ask for another screen.
        /// </summary>
        public event ShowEventHandler ShowControl
        {
            add => AddHandler(LoadControl, value);
            remove => RemoveHandler(LoadControl, value);
        }

        /// <summary>
        /// Bubbling routed event registered with UserControl as owner. Each navigation in this file
        /// sets it as the RoutedEvent of the ShowEventsArgs it raises, so listeners on ancestor
        /// elements get the request.
        /// </summary>
        public static RoutedEvent LoadControl =
            EventManager.RegisterRoutedEvent("LoadControl", RoutingStrategy.Bubble,
                typeof(ShowEventHandler), typeof(UserControl));

        #region search handling

        private void BtnSearchAlleClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                ClearSearchFilters();
            }
            catch (Exception vEx)
            {
                Common.HandleException(vEx);
                Common.ShowExceptionMessageBox(vEx);
            }
        }

        /// <summary>
        /// Removes the grid's column filter and sorting and empties the search box. The grid then
        /// shows every row the view lets through, in the sorter's order.
        /// </summary>
        private void ClearSearchFilters()
        {
            mainDataGrid.FilterString = string.Empty;
            mainDataGrid.ClearSorting();
            tbSearchGrid.Text = string.Empty;
        }

        #endregion

        #region CRUD

        private async void BtnSaveClick(object pSender, RoutedEventArgs pE)
        {
            await SaveAsync();
        }

        /// <summary>
        /// Maps the editor's fields onto a Kunde and writes it through KundeDal. _isDirty is
        /// cleared only after the update returns, so an exception leaves the flag set and
        /// AskSaveIfDirty then reports the save as failed. After saving, the caches are reloaded,
        /// the current item is re-selected and the shared list boxes are refreshed.
        /// </summary>
        private async Task SaveAsync()
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                Common.Dbg("SaveKunde 1");
                Kunde vKunde = KundeEditControl.MapKunde();
                // A null from MapKunde skips the update, but the flag is still cleared and the
                // caches still reloaded.
                if (vKunde != null)
                {
                   await KundeDal.UpdateAsync(vKunde);
                }
                Common.Dbg("SaveKunde2");
                _isDirty = false;
                await DataBindAsync();
                ResetSelectedViewItem();
                AppSettingsListBoxes.Refresh();
            }
            catch (Exception vEx)
            {
                Common.HandleException(vEx);
                Common.ShowExceptionMessageBox(vEx);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Moving the current item to null and back makes the view raise its current-change events,
        /// so controls bound to the current record read it again. _isDirty is already false at this
        /// point, so ViewCurrentChanging asks nothing.
        /// </summary>
        private void ResetSelectedViewItem()
        {
            var vCurrentItem = _view.CurrentItem;
            _view.MoveCurrentTo(null);
            _view.MoveCurrentTo(vCurrentItem);
        }

        /// <summary>
        /// Returns the grid's selected rows. When none are selected, it returns a list holding just
        /// the current item, or an empty list when there is no current item either. It never
        /// returns null.
        /// </summary>
        private List<Kunde> GetSelectedItems()
        {
            var vSelectedItems = mainDataGrid.SelectedItems.Cast<Kunde>().ToList();


            if (vSelectedItems.Count == 0)
            {
                var vXlist = new List<Kunde>();
                Kunde vCurrentItem = GetCurrentItem();
                if (vCurrentItem != null) vXlist.Add(vCurrentItem);

                return vXlist;
            }

            return vSelectedItems;
        }

        private async void BtnDeleteClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                Kunde[] vSelectedItems = GetSelectedItems()?.ToArray();

                await DeleteAsync(vSelectedItems);
            }
            catch (Exception ex)
            {
                Common.HandleException(ex);
                Common.ShowExceptionMessageBox(ex);
            }
        }

        /// <summary>
        /// Entry point for the normal delete; empty or null input returns before any question.
        /// DeleteItemsAsync asks for confirmation and deletes. Afterwards the grid selection is
        /// cleared and the shared list boxes refreshed, also when the answer was No.
        /// </summary>
        private async Task DeleteAsync(Kunde[] pKundesToDelete)
        {
            try
            {
                if (pKundesToDelete == null || pKundesToDelete.Length == 0) return;

                await DeleteItemsAsync(pKundesToDelete);

                mainDataGrid.UnselectAll();
                AppSettingsListBoxes.Refresh();
            }
            catch (Exception vEx)
            {
                Common.HandleException(vEx);
                Common.ShowExceptionMessageBox(vEx);
            }
        }

        /// <summary>
        /// Brings the given Kunden back through KundeDal.RestoreAsync, reloads, and keeps the
        /// current row near where it was. Failures are logged without a message box.
        /// </summary>
        private async Task RestoreAsync(Kunde[] pSelectedItems)
        {
            try
            {
                if (pSelectedItems == null || pSelectedItems.Length == 0)
                {
                    return;
                }

                Mouse.OverrideCursor = Cursors.Wait;
                Common.Dbg("Start Restore");
                await KundeDal.RestoreAsync(pSelectedItems);
                Common.Dbg("End restore");
                // The position is read before the reload and then clamped to the last index after
                // it. With position 7 and 5 rows left, the current row becomes 4. With no rows
                // left, Min gives -1, which places the view before its first item.
                int vCurrentPosition = _view.CurrentPosition;
                await DataBindAsync();
                if (_view != null && vCurrentPosition >= 0)
                {
                    _view.MoveCurrentToPosition(Math.Min(vCurrentPosition, _view.Count - 1));
                }
                Common.Dbg("DataBindAsync");
                mainDataGrid.UnselectAll();
            }
            catch (Exception vEx)
            {
                Common.HandleException(vEx);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Final delete used from the recycle bin. It asks the same confirmation as the normal
        /// delete and, on Yes, removes the rows through KundeDal.DeletePhysicalAsync and reloads.
        /// It has no catch of its own; BtnDeletePhysicallyClick handles failures.
        /// </summary>
        private async Task DeletePhysically(Kunde[] pSelectedItems)
        {
            if (pSelectedItems == null || pSelectedItems.Length == 0)
            {
                return;
            }

            string vDeleteQuestionString = CreateDeleteQuestionString(pSelectedItems);
            string vCaption = SelroLor.Resources.Localization.Resources.DeleteCustomers;

            if (Windows.MessageBox.ShowQuestion(vDeleteQuestionString, vCaption) == MessageBoxResult.Yes)
            {
                Mouse.OverrideCursor = Cursors.Wait;
                Common.Dbg("Start DeletePhysical");
                await KundeDal.DeletePhysicalAsync(pSelectedItems);
                Common.Dbg("End DeletePhysical");
                await DataBindAsync();
                Common.Dbg("DataBindAsync");
                mainDataGrid.UnselectAll();
            }
        }

        /// <summary>
        /// Builds the confirmation text: a heading line, the Kunde names one per line, then the
        /// closing question. Up to 10 items, all names are listed. With more, only the first nine
        /// and the last appear, followed by a total. For 12 items that is names 1 to 9, an ellipsis
        /// line, name 12 and "Total: 12".
        /// </summary>
        private static string CreateDeleteQuestionString(Kunde[] pSelectedItems)
        {
            string vDeleteQuestionString = SelroLor.Resources.Localization.Resources.AreYouSure + Environment.NewLine +
                                           Environment.NewLine;

            if (pSelectedItems.Length > 10)
            {
                for (int vZ = 0; vZ < 9; vZ++)
                {
                    var vOrder = pSelectedItems[vZ];
                    vDeleteQuestionString += vOrder.Name + "\n";
                }

                vDeleteQuestionString += "...\n";
                vDeleteQuestionString += pSelectedItems[pSelectedItems.Length - 1].Name + "\n\n";
                vDeleteQuestionString += SelroLor.Resources.Localization.Resources.Total + ": " + pSelectedItems.Length;
            }
            else
            {
                foreach (var vKunde in pSelectedItems)
                {
                    {
                        vDeleteQuestionString += vKunde.Name + "\n";
                    }
                }
            }

            vDeleteQuestionString += Environment.NewLine + SelroLor.Resources.Localization.Resources.ToDelete;
            return vDeleteQuestionString;
        }

        /// <summary>
        /// The details-tab delete acts on the current item only and ignores any grid selection.
        /// </summary>
        private async void BtnDeleteDetailClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                var vKunde = GetCurrentItem();
                if (vKunde != null)
                {
                    await DeleteAsync(new[] {vKunde});
                }
            }
            catch (Exception vEx)
            {
                Common.HandleException(vEx);
                Common.ShowExceptionMessageBox(vEx);
            }
        }

        /// <summary>
        /// Shows the confirmation and, on Yes, deletes through KundeDal.DeleteAsync, reloads and
        /// clamps the old position as RestoreAsync does. On No nothing changes.
        /// </summary>
        private async Task DeleteItemsAsync(Kunde[] pSelectedItems)
        {
            string vDeleteQuestionString = CreateDeleteQuestionString(pSelectedItems);
            string vCaption = SelroLor.Resources.Localization.Resources.DeleteCustomers;

            if (Windows.MessageBox.ShowQuestion(vDeleteQuestionString, vCaption) == MessageBoxResult.Yes)
            {
                Mouse.OverrideCursor = Cursors.Wait;
                Common.Dbg("Start Delete");
                await KundeDal.DeleteAsync(pSelectedItems);
                Common.Dbg("End Delete");
                int vCurrentPosition = _view.CurrentPosition;
                await DataBindAsync();
                if (_view != null && vCurrentPosition >= 0)
                {
                    _view.MoveCurrentToPosition(Math.Min(vCurrentPosition, _view.Count - 1));
                }

                Common.Dbg("DataBindAsync");
            }
        }

        private async void BtnNewClick(object pSender, RoutedEventArgs pE)
        {
            await CreateNewAsync();
        }

        /// <summary>
        /// Creates a Kunde and opens it in the details tab. Both buttons stay disabled until
        /// finally, so a second click can't start another create. Filters are cleared first because
        /// SetCurrentItem only finds rows the view lets through. Pending edits are settled without
        /// a cancel option, so the create always goes on.
        /// </summary>
        private async Task CreateNewAsync()
        {
            try
            {
                btnLoad.IsEnabled = false;
                BtnNew.IsEnabled = false;
                ClearSearchFilters();
                await AskSaveIfDirty();
                Mouse.OverrideCursor = Cursors.Wait;

                // The lookup by ID runs after DataBindAsync, so it searches the reloaded list.
                var vKunde = KundeDal.Create();
                await DataBindAsync();

                if (vKunde != null)
                {
                    SetCurrentItem(vKunde.ID);
                }

                ShowTabDetails();
            }
            catch (Exception vEx)
            {
                Common.HandleException(vEx);
                Common.ShowExceptionMessageBox(vEx);
            }
            finally
            {
                BtnNew.IsEnabled = true;
                btnLoad.IsEnabled = true;
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Copies the first selected row, or the current item when no row is selected.
        /// </summary>
        private async void BtnCopyClick(object pSender, RoutedEventArgs pE)
        {
            var vSelectedItem = GetSelectedItems().FirstOrDefault();
            await Copy(vSelectedItem);
        }

        /// <summary>
        /// Duplicates a Kunde through KundeDal.CopyAsync and makes the copy current. A null
        /// argument returns before anything changes, and both copy buttons are disabled until
        /// finally. After the reload, the grid selection is reset to the first row before the copy
        /// is selected by its ID. Failures are logged without a message box.
        /// </summary>
        private async Task Copy(Kunde pCopyItem)
        {
            try
            {
                if (pCopyItem == null)
                {
                    return;
                }

                btnCopy.SetCurrentValue(IsEnabledProperty, false);
                BtnCopy.SetCurrentValue(IsEnabledProperty, false);
                await AskSaveIfDirty();
                Mouse.OverrideCursor = Cursors.Wait;

                var vKunde = await KundeDal.CopyAsync(pCopyItem);
                await DataBindAsync();
                mainDataGrid.UnselectAll();
                mainDataGrid.SelectItem(0);
                SetCurrentItem(vKunde.ID);
            }
            catch (Exception vEx)
            {
                Common.HandleException(vEx);
            }
            finally
            {
                btnCopy.SetCurrentValue(IsEnabledProperty, true);
                BtnCopy.SetCurrentValue(IsEnabledProperty, true);
                Mouse.OverrideCursor = null;
            }
        }

        
        #endregion

        #region Im-Export

        /// <summary>
        /// A double-click on a grid row switches to the details tab, which shows the current item.
        /// </summary>
        private void KundeGridMouseDoubleClick(object pSender, MouseButtonEventArgs pE)
        {
            panelsDocumentGroup.SelectedTabIndex = 2;
        }

        /// <summary>
        /// The import wizard is modal. The caches are reloaded after it closes, whatever the user
        /// did in it.
        /// </summary>
        private async void BtnImportClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                var vImportWizard = new ImportWizard(WizardImportTarget.Kunden) {Owner = Window.GetWindow(this)};
                vImportWizard.ShowDialog();
                await DataBindAsync();
            }
            catch (Exception vEx)
            {
                Common.HandleException(vEx);
                Common.ShowExceptionMessageBox(vEx);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Exports the grid in the format chosen by the file name's ending. The three EndsWith
        /// checks are independent: csv goes to the CSV helper, xls to the grid's XLS export in text
        /// mode, and pdf to its PDF export. Afterwards the user may open the file, which is started
        /// through the shell with its associated program.
        /// </summary>
        private void BtnExportClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                SaveFileDialog vSaveFileDialog = new SaveFileDialog
                {
                    FileName = ZipHelper.GetFileNameDate(SelroLor.Resources.Localization.Resources.Customer),
                    Title = SelroLor.Resources.Localization.Resources.PleaseSelectTheExportFile,
                    Filter = @"Csv |*.csv|Excel |*.xls|Pdf |*.pdf"
                };
                if (vSaveFileDialog.ShowDialog() == true)
                {
                    if (vSaveFileDialog.FileName.EndsWith("csv"))
                    {
                        Helpers.CsvExporter(vSaveFileDialog.FileName, mainDataGrid, WizardImportTarget.Kunden);
                    }

                    if (vSaveFileDialog.FileName.EndsWith("xls"))
                    {
                        XlsExportOptions vXlsExportOptions = new XlsExportOptions(TextExportMode.Text, false);
                        mainDataGrid.View.ExportToXls(vSaveFileDialog.FileName, vXlsExportOptions);
                    }

                    if (vSaveFileDialog.FileName.EndsWith("pdf"))
                    {
                        DevExpress.XtraPrinting.PdfExportOptions vPdfExportOptions = new PdfExportOptions();
                        mainDataGrid.View.ExportToPdf(vSaveFileDialog.FileName, vPdfExportOptions);
                    }

                    if (Windows.MessageBox.ShowQuestion(SelroLor.Resources.Localization.Resources.DoYouWantToOpen,
                            SelroLor.Resources.Localization.Resources.OpenFile) == MessageBoxResult.Yes)
                    {
                        System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(vSaveFileDialog.FileName) { UseShellExecute = true });
                    }
                }
            }
            catch (Exception vEx)
            {
                Common.HandleException(vEx);
            }
        }

        #endregion

        #region Listendruck
        private void BtnListendruckClick(object pSender, RoutedEventArgs pE)
        {
            GenerateListendruck();
        }

        /// <summary>
        /// Builds the template file name from the combo selection and renders that template into
        /// the list-print preview. With nothing selected no report is read. Any failure shows an
        /// error that names the template.
        /// </summary>
        private void GenerateListendruck()
        {
            string vReportName = string.Empty;
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                vReportName = KundenPrefixK + cbListendruck.SelectedItem + ".repx";
                if (cbListendruck.SelectedItem != null)
                {
                    ReadAndCreateReport(vReportName);
                }
            }
            catch (Exception vEx)
            {
                Common.HandleException(vEx);
                Windows.MessageBox.ShowError(string.Format(Localization.KundenResource.CannotOpenTemplate, vReportName),
                    Localization.KundenResource.ErrorOpenTheTemplate, "", false, MessageBoxOptions.None, false);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Opens the report designer on the selected list template, with the current list-box rows
        /// as data. It then reads the template list again and renders the template into the
        /// list-print preview.
        /// </summary>
        private async void EditListenVorlageClick(object pSender, RoutedEventArgs pE)
        {
            string vReportName = string.Empty;
            try
            {
                if (cbListendruck.SelectedItem != null)
                {
                    Mouse.OverrideCursor = Cursors.Wait;
                    vReportName = KundenPrefixK + cbListendruck.SelectedItem + ".repx";
                    ReportHelper.LoadReportDesigner(Extensions.GetVorlagenPath(vReportName), vReportName, GetDataSource());
                    await InitListendruckCb();
                    ReadAndCreateReport(vReportName);
                }
            }
            catch (Exception vEx)
            {
                Common.HandleException(vEx);
                Windows.MessageBox.ShowError(string.Format(Localization.KundenResource.CannotOpenTemplate, vReportName),
                Localization.KundenResource.ErrorOpenTheTemplate, "", false, MessageBoxOptions.None, false);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        #endregion

        #region Neues Dokument erstellen

        private async void SpWriteAngebotClick(object pSender, RoutedEventArgs pE)
        {
            await GenerateNewDokument(ControlType.AngeboteControl);
        }

        private async void SpWriteRechnungClick(object pSender, RoutedEventArgs pE)
        {
            await GenerateNewDokument(ControlType.RechnungenControl);
        }

        private async void SpWriteAuftragClick(object pSender, RoutedEventArgs pE)
        {
            await GenerateNewDokument(ControlType.AufträgeControl);
        }

        private async void SpWriteLieferscheinClick(object pSender, RoutedEventArgs pE)
        {
            await GenerateNewDokument(ControlType.LieferscheineControl);
        }

        private async void SpWriteGutschriftClick(object pSender, RoutedEventArgs pE)
        {
            await GenerateNewDokument(ControlType.GutschriftenControl);
        }

        private async void SpOffenerAuftragClick(object pSender, RoutedEventArgs pE)
        {
            await GenerateNewDokument(ControlType.OffenerAuftragControl);
        }

        private async void SpWriteBriefClick(object pSender, RoutedEventArgs pE)
        {
            await GenerateNewDokument(ControlType.BriefControl);
        }

        /// <summary>
        /// Shared path of the new-document buttons. After CanLeaveOrClose, which may cancel, it
        /// asks for the target screen with ActionNeuWithSelectedKunde. The first selected or
        /// current Kunde's ID is passed as OpenId when there is one.
        /// </summary>
        private async Task GenerateNewDokument(ControlType pControlType)
        {
            if (await CanLeaveOrClose())
            {
                var vEvent = new ShowEventsArgs
                {
                    ControlType = pControlType,
                    Action = ControlAction.ActionNeuWithSelectedKunde,
                    RoutedEvent = LoadControl
                };
                var vSelectedKunde = GetSelectedItems().FirstOrDefault();
                if (vSelectedKunde != null)
                {
                    vEvent.OpenId = vSelectedKunde.ID;
                }
                RaiseEvent(vEvent);
            }
        }

        #endregion

        /// <summary>
        /// Keyboard shortcuts, all with Ctrl: S saves, N creates, L deletes and K copies. For L and
        /// K, the target is the current item while dpDetails is active, and otherwise the grid
        /// selection.
        /// </summary>
        private async void ReadKey(object pSender, KeyEventArgs pE)
        {
            if (pE.Key == Key.S && (Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
            {
                await SaveAsync();
            }

            if (pE.Key == Key.N && (Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
            {
                await CreateNewAsync();
            }

            if (pE.Key == Key.L && (Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
            {
                Kunde[] vSelectedItems = null;
                if (dpDetails.IsActive)
                {
                    vSelectedItems = new Kunde[] {GetCurrentItem()};
                }
                else
                {
                    vSelectedItems = GetSelectedItems().ToArray();
                }

                if (vSelectedItems != null)
                {
                    await DeleteAsync(vSelectedItems);
                }
            }

            if (pE.Key == Key.K && (Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
            {
                var vKunde = dpDetails.IsActive ? GetCurrentItem() : GetSelectedItems().FirstOrDefault();
                await Copy(vKunde);
            }
        }

        #region Modfifizierungs-Handling

        /// <summary>
        /// Any editor change marks the record dirty; which field changed is not checked.
        /// </summary>
        private void MarkAsDirtyEditValueChanged(object pSender, DevExpress.Xpf.Editors.EditValueChangedEventArgs pE)
        {
            _isDirty = true;
        }

        /// <summary>
        /// Called before leaving the screen. The layout is saved first, then the save question is
        /// asked with a cancel button. Returns false when the user cancels or the save fails.
        /// </summary>
        internal async Task<bool> CanLeaveOrClose()
        {
            SaveLayout();
            return await AskSaveIfDirty(true);
        }

        /// <summary>
        /// Settles unsaved edits and tells the caller whether it may go on. With no current item
        /// there is nothing to save. Yes saves and returns true only if the save cleared the flag.
        /// No clears the flag, then moves to null and back to the same record so bound controls
        /// show it afresh; because the flag is already clear, ViewCurrentChanging does not ask
        /// again. Cancel is offered only with pShowCancel and returns false. A clean record returns
        /// true without asking.
        /// </summary>
        private async Task<bool> AskSaveIfDirty(bool pShowCancel = false)
        {
            var vKunde = GetCurrentItem();
            if (vKunde == null)
            {
                _isDirty = false;
            }
            if (_isDirty)
            {
                var vResult = await Task.Run(() => Helpers.GetQuestionSaveResult(pShowCancel));
                if (vResult == MessageBoxResult.Yes)
                {
                    await SaveAsync();
                    return !_isDirty;
                }
                else if (vResult == MessageBoxResult.No)
                {
                    _isDirty = false;
                    _view.MoveCurrentTo(null);
                    SetCurrentItem(vKunde?.ID);
                    return true;
                }
                else if (vResult == MessageBoxResult.Cancel)
                {
                    return false;
                }
            }

            return true;
        }

        #endregion

        #region Refresh von Registern

        /// <summary>
        /// Reacts to tab changes by index: 0 is home, 1 the grid, 2 details, 3 documents and 4 list
        /// print. Pending edits are settled first, without a cancel option. Choosing home while the
        /// recycle bin is open closes the bin and goes back to the grid tab instead of leaving the
        /// screen.
        /// </summary>
        private async void PanelsDocumentGroupSelectedItemChanged(object pSender, DevExpress.Xpf.Docking.Base.SelectedItemChangedEventArgs pE)
        {
            if (!_isInit)
            {
                return;
            }

            var vDocumentGroup = (DevExpress.Xpf.Docking.DocumentGroup)pSender;
            if (vDocumentGroup != null)
            {
                await AskSaveIfDirty();

                if (vDocumentGroup.SelectedTabIndex == 0)
                {
                    //navigate home
                    if (IsRecycleBinActive)
                    {
                        BtnCloseRecycleBinClick(null, null);
                        dpHome.Caption = SelroLor.Resources.Localization.Resources.Hauptmenü;
                        vDocumentGroup.SelectedTabIndex = 1;
                    }
                    else
                    {
                        await NavigateHome();
                    }
                }
                //Kunden-Verwaltungsliste
                else if (vDocumentGroup.SelectedTabIndex == 1)
                {
                    // The save button is visible only on the details tab.
                    btnSave.Visibility = Visibility.Collapsed;
                }
                //Kunden-Verwaltung
                else if (vDocumentGroup.SelectedTabIndex == 2)
                {
                    var vItem = GetCurrentItem();
                    if (vItem != null)
                    {
                        detailsList.ScrollIntoView(vItem);
                    }
                    btnSave.Visibility = Visibility.Visible;
                }
                //Dokumentenverwaltung
                else if (vDocumentGroup.SelectedTabIndex == 3)
                {
                    btnSave.Visibility = Visibility.Collapsed;
                    // With no document selected, choosing the first document of the Kunde raises
                    // DokumentListSelectionChanged. Rendering is left to that handler, so this
                    // path returns early.
                    if (DokumentListBox.SelectedItem == null)
                    {
                        var vKunde = GetSelectedItems().FirstOrDefault();
                        if (vKunde?.DokumentListe.Count > 0)
                        {
                            DokumentListBox.SelectedIndex = 0;
                            return;
                        }
                    }

                    RefreshDocmentPreview();
                }
                //Listendruck
                else if (vDocumentGroup.SelectedTabIndex == 4)
                {
                    // The list-print tab refills its list box every time it is shown.
                    FillKundeListBox();
                }
            }
        }

        #endregion

        #region Helper

        /// <summary>
        /// Null when the view has no current item, for example when it is empty or positioned
        /// before its first row.
        /// </summary>
        private Kunde GetCurrentItem()
        {
            return _view.CurrentItem as Kunde;
        }

        /// <summary>
        /// Collects the Kunden now shown in kundeListBox into a report data source, so list prints
        /// and the designer use whatever FillKundeListBox put there. The source is empty when the
        /// list box has no items source.
        /// </summary>
        private KundeReportDataSource GetDataSource()
        {
            var vData = new KundeReportDataSource();

            if (kundeListBox.ItemsSource != null)
            {
                foreach (Kunde vKunde in kundeListBox.ItemsSource.Cast<Kunde>())
                {
                    vData.Add(vKunde);
                }
            }

            return vData;
        }

        /// <summary>
        /// Reads a list-print template and renders it into the list-print preview, using the
        /// list-box rows as data. The PDF subject and title are the report's name without .repx. A
        /// null from ReadReport leaves the preview unchanged.
        /// </summary>
        private void ReadAndCreateReport(string pReportName)
        {

            var vReport = ReportHelper.ReadReport(Extensions.GetVorlagenPath(pReportName), pReportName);
            if (vReport == null)
            {
                return;
            }
            vReport.DataSource = GetDataSource();
            vReport.ExportOptions.Pdf.DocumentOptions.Subject = vReport.Name.Replace(@".repx", "");
            vReport.ExportOptions.Pdf.DocumentOptions.Title = vReport.Name.Replace(@".repx", "");
            vReport.ExportOptions.Pdf.DocumentOptions.Application = "SolmeRel CyriVel 2";
            dokVorschauListendruck?.CreateReport(vReport);
        }    

        /// <summary>
        /// Makes the Kunde with the given ID current and scrolls the details list to its selection.
        /// Only rows that pass the view's filter are searched, so an ID that is filtered out or
        /// unknown leaves the current item unchanged.
        /// </summary>
        private void SetCurrentItem(Guid? pId)
        {
            var vKunde = _view.Cast<Kunde>().FirstOrDefault(pX => pX.ID == pId);
            if (vKunde != null)
            {
                _view.MoveCurrentTo(vKunde);
                detailsList.ScrollIntoView(detailsList.SelectedItem);
            }
        }

        /// <summary>
        /// Orders Kunden by Nummer, highest first, counting a missing Nummer as 0. Entries that are
        /// not Kunden sort before all Kunden. For Nummer 5 and 3, Compare returns 3.CompareTo(5),
        /// which is -1, so 5 comes first.
        /// </summary>
        public class KundeSorter : IComparer
        {
            public int Compare(object pX, object pY)
            {
                var vKundeX = pX as Kunde;
                var vKundeY = pY as Kunde;
                if (vKundeX == null && vKundeY == null)
                {
                    return 0;
                }

                if (vKundeX == null)
                {
                    return -1;
                }

                if (vKundeY == null)
                {
                    return 1;
                }

                return vKundeY.Nummer.GetValueOrDefault(0).CompareTo(vKundeX.Nummer.GetValueOrDefault(0));
            }
        }

        #endregion

        /// <summary>
        /// Asks for the start screen only after CanLeaveOrClose agrees; a cancel keeps the user
        /// here.
        /// </summary>
        private async Task NavigateHome()
        {
            if (await CanLeaveOrClose())
            {
                var vEvent = new ShowEventsArgs
                {
                    ControlType = ControlType.StartControl,
                    RoutedEvent = LoadControl
                };
                RaiseEvent(vEvent);
            }
        }

        /// <summary>
        /// Reloads the Einstellung, Kunde and Produkt caches in AppData, then refreshes the items
        /// of the details list.
        /// </summary>
        private async Task DataBindAsync()
        {
            await AppData.RefreshAsync(AppData.CacheToRefresh.Einstellung, AppData.CacheToRefresh.Kunde, AppData.CacheToRefresh.Produkt);
            detailsList.Items.Refresh();
        }

        /// <summary>
        /// Runs before the view's current item changes. With unsaved edits, it asks the save
        /// question without a cancel button and saves on Yes. The flag is cleared in every case, so
        /// No discards the edits. The change of current item is never cancelled here.
        /// </summary>
        private async void ViewCurrentChanging(object pSender, CurrentChangingEventArgs pE)
        {
            try
            {
                // Nothing to check when no record was current, such as on the first selection.
                if (_view?.CurrentItem == null) return;

                if (_isDirty)
                {
                    if (Helpers.GetQuestionSaveResult() == MessageBoxResult.Yes)
                    {
                        await SaveAsync();
                    }
                }
                _isDirty = false;
            }
            catch (Exception vEx)
            {
                Common.HandleException(vEx);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Writes the three layout files when the user setting asks for it. Failures are logged and
        /// not rethrown, so CanLeaveOrClose still goes on to the save question.
        /// </summary>
        internal void SaveLayout()
        {
            try
            {
                if (UserSettings.SaveLayout)
                {
                    KundeDockLayoutManager.SaveLayoutToXml(Extensions.GetSettingsPath(KundePageSettingsK));
                    mainDataGrid.SaveLayoutToXml(Extensions.GetSettingsPath(KundeGridSettingsK));
                    KundeEditControl.SaveLayoutFromXml(Extensions.GetSettingsPath(KundeUserControlSettingsK));
                }
            }
            catch (Exception vEx)
            {
                Common.HandleException(vEx);
            }
        }

        /// <summary>
        /// Counterpart of SaveLayout, run once from Init. Each layout file is applied only if it
        /// exists, so a first start keeps the layout from XAML.
        /// </summary>
        private void RestoreLayout()
        {
            try
            {
                if (UserSettings.RestoreLayout)
                {
                    if (File.Exists(Extensions.GetSettingsPath(KundePageSettingsK)))
                    {
                        KundeDockLayoutManager.RestoreLayoutFromXml(
                            Extensions.GetSettingsPath(KundePageSettingsK));
                    }

                    if (File.Exists(Extensions.GetSettingsPath(KundeGridSettingsK)))
                    {
                        mainDataGrid.RestoreLayoutFromXml(Extensions.GetSettingsPath(KundeGridSettingsK));
                    }

                    if (File.Exists(Extensions.GetSettingsPath(KundeUserControlSettingsK)))
                    {
                        KundeEditControl.RestoreLayoutFromXml(
                            Extensions.GetSettingsPath(KundeUserControlSettingsK));
                    }
                }
            }
            catch (Exception vEx)
            {
                Common.HandleException(vEx);
            }
        }

        private void TbSearchEditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                // Both search boxes share this handler; the box typed in gives the search text.
                _searchString = ((DevExpress.Xpf.Editors.TextEdit)sender).Text;
                RefreshView();
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Runs Filter and the sorter again over all rows of the shared view.
        /// </summary>
        private void RefreshView()
        {
            _view.Refresh();
        }

        #region Dokumentenverwaltung

        /// <summary>
        /// Opens the selected document in the screen for its type, which Helpers.GetUserControlName
        /// picks from the document's Typ. Nothing happens when no document is selected.
        /// </summary>
        private void BtnOpenDokumentClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                Dokument vDokument = DokumentListBox.SelectedItem as Dokument;
                if (vDokument == null)
                {
                    return;
                }

                ShowEventsArgs vEvent = new ShowEventsArgs
                {
                    ControlType = Helpers.GetUserControlName((DokumentTyp) vDokument.Typ.Value),
                    Action = ControlAction.ActionOpen,
                    OpenId = vDokument.ID,
                    RoutedEvent = LoadControl
                };
                RaiseEvent(vEvent);
            }
            catch (Exception vEx)
            {
                Common.HandleException(vEx);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// A month of the customer's figures was clicked: the document screen of the chosen type
        /// opens with this customer's documents of that period and status.
        /// </summary>
        private async void MonatsStatistikOpenDokuments(object pSender, RoutedEventArgs pE)
        {
            var vKunde = GetCurrentItem();
            // Returns without a current Kunde, or when the save question is cancelled.
            if (vKunde == null || !await CanLeaveOrClose())
            {
                return;
            }
            RaiseEvent(new ShowEventsArgs
            {
                ControlType = MonatsStatistikUc.SelectedControlType,
                Action = ControlAction.ActionKundeId,
                OpenId = vKunde.ID,
                SelectedStartDate = MonatsStatistikUc.SelectedStartDate,
                SelectedEndDate = MonatsStatistikUc.SelectedEndDate,
                DokumentStatus = MonatsStatistikUc.SelectedDokumentStatus,
                RoutedEvent = LoadControl
            });
        }

        /// <summary>
        /// Renders the selected document into the details preview, or clears the preview when no
        /// document is selected.
        /// </summary>
        private void RefreshDocmentPreview()
        {
            Dokument vDokument = DokumentListBox.SelectedItem as Dokument;
            if (vDokument == null)
            {
                dokVorschauDetails.documentPreviewControl.DocumentSource = null;
                return;
            }

            RefreshReport(vDokument);

            dokVorschauDetails?.RefreshEmail(vDokument?.DokumentTyp);
        }

        /// <summary>
        /// A double-click does the same as the edit button.
        /// </summary>
        private void DokumentListMouseDoubleClick(object pSender, MouseButtonEventArgs pE)
        {
            try
            {
                BtnEditDokumentClick(pSender, pE);
            }
            catch (Exception vEx)
            {
                Common.HandleException(vEx);
            }
        }

        /// <summary>
        /// Same navigation as BtnOpenDokumentClick, but the layout is saved first.
        /// </summary>
        private void BtnEditDokumentClick(object sender, RoutedEventArgs e)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                Dokument vDokument = DokumentListBox.SelectedItem as Dokument;
                if (vDokument == null)
                {
                    Mouse.OverrideCursor = null;
                    return;
                }

                SaveLayout();

                ShowEventsArgs vEvent = new ShowEventsArgs
                {
                    ControlType = Helpers.GetUserControlName((DokumentTyp) vDokument.Typ.Value),
                    Action = ControlAction.ActionOpen,
                    OpenId = vDokument.ID,
                    RoutedEvent = LoadControl
                };
                RaiseEvent(vEvent);
                Mouse.OverrideCursor = null;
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

        /// <summary>
        /// Resets the mouse cursor whenever the control becomes visible, which clears a wait cursor
        /// still set when control comes back here.
        /// </summary>
        private void OnIsVisibleChanged(object pSender, DependencyPropertyChangedEventArgs pE)
        {
            if ((bool) pE.NewValue == true)
            {
                // control became visible
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Mails the document shown in the details preview. The report is exported to a PDF in the
        /// work folder under the report's name. A mail dialog then opens with the document's
        /// Betreff as subject and the Kunde's e-mail from AppData.KundeListFilterd as recipient.
        /// The body is the event's text, with the PDF attached. If no Kunde is found or the address
        /// is empty, a single space is added as recipient.
        /// </summary>
        private async void SendMailClick(object sender, SendMailRoutedEventArgs e)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                #region pdf erstellen

                XtraReport vReport = dokVorschauDetails.GetReport();
                if (vReport == null)
                {
                    return;
                }

                var vFileName = Extensions.GetWorkPath(vReport.Name + ".pdf");
                vReport.ExportToPdf(vFileName);

                #endregion
                Konfig.MapiMailMessage vMessage = new Konfig.MapiMailMessage(vReport.Name);
                Dokument vDokument = DokumentListBox.SelectedItem as Dokument;
                if (vDokument == null)
                {
                    return;
                }

                // Calc(false) runs before Betreff is read, as RefreshReport also does before
                // building report data.
                vDokument.Calc(false);
                vMessage.Subject = vDokument.Betreff;

                string vAdresse = " ";
                var vKunde = AppData.KundeListFilterd.FirstOrDefault(x => x.ID == vDokument.KundeID);
                if (vKunde != null)
                {
                    vAdresse = vKunde.Email;
                }

                if (string.IsNullOrEmpty(vAdresse))
                {
                    vAdresse = " ";
                }

                if (AppSettings.MailPersoenlicheAnrede)
                {
                    // The salutation heads the body only when the setting is on.
                    vMessage.Body = vDokument.GenerateReportDokument(true).Kunde.PersönlicheAnrede + "\n\n";
                }
                vMessage.Body += e.Text;

                vMessage.Recipients.Add(vAdresse);
                vMessage.Files.Add(vFileName);
                await vMessage.ShowDialog();
            }
            catch (Exception vEx)
            {
                Common.HandleException(vEx);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Opens the designer on the template for the selected document's type. It then reads that
        /// template again, hands it to the preview and renders the document with it. With no
        /// document selected, the preview is cleared instead.
        /// </summary>
        private void EditVorlageClick(object sender, RoutedEventArgs e)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                Dokument vDokument = DokumentListBox.SelectedItem as Dokument;
                if (vDokument == null)
                {
                    dokVorschauDetails.documentPreviewControl.DocumentSource = null;
                    return;
                }

                var vTyp = vDokument.Typ.Value;
                ReportHelper.LoadReportDesigner((DokumentTyp) vTyp);
                var vReport = ReportHelper.ReadReport((DokumentTyp) vTyp);
                dokVorschauDetails?.InitReport(vReport);
                RefreshReport(vDokument);
            }
            catch (Exception vEx)
            {
                Common.HandleException(vEx);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Renders one document. It reads the template for the document's DokumentTyp, recalculates
        /// the document, binds a data source holding only that document's report data and lets
        /// ReportHelper fill further fields. The report is then shown in the details preview and
        /// the preview's mail part is set for the type.
        /// </summary>
        private void RefreshReport(Dokument pDokument)
        {
            if (pDokument == null)
            {
                return;
            }

            var vReport = ReportHelper.ReadReport(pDokument.DokumentTyp);
            pDokument.Calc(false);
            vReport.DataSource = new ReportDokumentDataSource {pDokument.GenerateReportDokument(true)};

            ReportHelper.SetReportData(pDokument, vReport);
            if (dokVorschauDetails != null)
            {
                dokVorschauDetails.CreateReport(vReport);
                dokVorschauDetails.RefreshEmail(pDokument.DokumentTyp);
            }
        }

        /// <summary>
        /// Renders the preview only after Init and while the documents panel is active, so
        /// selection changes on other tabs do no report work.
        /// </summary>
        private void DokumentListSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            #region Dokumentenvorschau aktualisieren

            try
            {
                if (!_isInit || !dpDokument.IsActive)
                {
                    return;
                }

                Mouse.OverrideCursor = Cursors.Wait;
                RefreshDocmentPreview();
            }
            catch (Exception vEx)
            {
                Common.HandleException(vEx);
                Common.ShowExceptionMessageBox(vEx);
            }
            finally
            {
                Mouse.OverrideCursor = null;
                Common.Dbg("DokumentListSelectionChanged End");
            }

            #endregion
        }

        #endregion

        /// <summary>
        /// The details-tab copy uses the current item regardless of the grid selection.
        /// </summary>
        private async void BtnCopyDetailsClick(object sender, RoutedEventArgs e)
        {
            var vSelectedItem = GetCurrentItem();
            await Copy(vSelectedItem);
        }

        /// <summary>
        /// Mails the list-print preview as a PDF from the work folder. Unlike SendMailClick, no
        /// Kunde address is looked up; the only recipient added is a single space.
        /// </summary>
        private async void SendMailListendruckClick(object pSender, SendMailRoutedEventArgs pE)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                #region pdf erstellen

                XtraReport vReport = dokVorschauListendruck.GetReport();
                if (vReport == null)
                {
                    return;
                }

                var vFileName = Extensions.GetWorkPath(vReport.Name + ".pdf");
                vReport.ExportToPdf(vFileName);

                #endregion
                Konfig.MapiMailMessage vMessage = new Konfig.MapiMailMessage(vReport.Name);          

                string vAdresse = " ";
                vMessage.Recipients.Add(vAdresse);
                vMessage.Files.Add(vFileName);
                await vMessage.ShowDialog();
            }
            catch (Exception vEx)
            {
                Common.HandleException(vEx);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        #region recycle bin handling
        /// <summary>
        /// Switches to recycle-bin mode. The home tab caption becomes a back label, the bin's
        /// button panel replaces the normal one, and the view is filtered again with showRecycleBin
        /// true.
        /// </summary>
        private void BtnRecycleBinClick(object sender, RoutedEventArgs e)
        {
            try
            {
                dpHome.Caption = SelroLor.Resources.Localization.Resources.GoBack;
                BtnDefaultPanel.Visibility = Visibility.Collapsed;
                BtnRecyclePanel.Visibility = Visibility.Visible;
                showRecycleBin = true;
                RefreshView();
            }
            catch (Exception vEx)
            {
                Common.HandleException(vEx);
                Common.ShowExceptionMessageBox(vEx);
            }
        }

        /// <summary>
        /// Leaves recycle-bin mode and filters the view again.
        /// </summary>
        private void BtnCloseRecycleBinClick(object sender, RoutedEventArgs e)
        {
            try
            {
                CloseRecycleBin();
                RefreshView();
            }
            catch (Exception vEx)
            {
                Common.HandleException(vEx);
                Common.ShowExceptionMessageBox(vEx);
            }
        }

        /// <summary>
        /// Restores the normal button panel and clears the mode flag, without refreshing the view.
        /// </summary>
        private void CloseRecycleBin()
        {
            BtnDefaultPanel.Visibility = Visibility.Visible;
            BtnRecyclePanel.Visibility = Visibility.Collapsed;
            showRecycleBin = false;
        }

        /// <summary>
        /// Restores the selected rows and stays in recycle-bin mode, filtering again so the bin
        /// list reflects the restore.
        /// </summary>
        private async void BtnRestoreClick(object sender, RoutedEventArgs e)
        {
            try
            {
                Kunde[] vSelectedItems = GetSelectedItems()?.ToArray();
                await RestoreAsync(vSelectedItems);
                showRecycleBin = true;
                RefreshView();
            }
            catch (Exception vEx)
            {
                Common.HandleException(vEx);
                Common.ShowExceptionMessageBox(vEx);
            }
        }

        /// <summary>
        /// Deletes the selected bin entries for good after confirmation. It then filters the view
        /// again and refreshes the shared list boxes, also when the answer was No.
        /// </summary>
        private async void BtnDeletePhysicallyClick(object sender, RoutedEventArgs e)
        {
            try
            {
                Kunde[] vSelectedItems = GetSelectedItems()?.ToArray();

                await DeletePhysically(vSelectedItems);
                RefreshView();
                AppSettingsListBoxes.Refresh();
            }
            catch (Exception ex)
            {
                Common.HandleException(ex);
                Common.ShowExceptionMessageBox(ex);
            }
        }
        #endregion

        /// <summary>
        /// Settles pending edits, then asks for the settings screen with the SettingsFreieFelder
        /// action.
        /// </summary>
        private async void KundeEditControl_OnFreieFelderClicked(object pSender, RoutedEventArgs pE)
        {
            try
            {
                await AskSaveIfDirty();
                var vEvent = new ShowEventsArgs
                {
                    ControlType = ControlType.SettingsControl,
                    Action = ControlAction.SettingsFreieFelder,
                    RoutedEvent = LoadControl
                };
                RaiseEvent(vEvent);
            }
            catch (Exception vEx)
            {
                Common.HandleException(vEx);
                Common.ShowExceptionMessageBox(vEx);
            }
        }

        /// <summary>
        /// Opens the document of a product history row in the screen for its type. The layout is
        /// saved and edits are settled first. Rows without a document or a document Typ do nothing.
        /// </summary>
        private async void KundeEditControl_OnOpenDokumentClicked(object pSender, ProduktPositionHistorieRoutedEventArgs pE)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                SaveLayout();
                await AskSaveIfDirty();
                var vHistorieItem = pE.ProduktPositionHistorieViewItem;
                if (vHistorieItem != null)
                {
                    if (vHistorieItem.Dokument?.Typ != null)
                    {
                        ShowEventsArgs vEvent = new ShowEventsArgs
                        {
                            ControlType = Helpers.GetUserControlName((DokumentTyp) vHistorieItem.Dokument.Typ.Value),
                            Action = ControlAction.ActionOpen,
                            OpenId = vHistorieItem.Dokument.ID,
                            RoutedEvent = LoadControl
                        };
                        RaiseEvent(vEvent);
                    }
                }
            }
            catch (Exception vEx)
            {
                Common.HandleException(vEx);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }

        }

        /// <summary>
        /// Opens the product of a history row in ProduktControl, after the same layout save and
        /// save question. Without a product there is no navigation.
        /// </summary>
        private async void KundeEditControl_OnOpenProduktClicked(object pSender, ProduktPositionHistorieRoutedEventArgs pE)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                SaveLayout();
                await AskSaveIfDirty();
                var vProdukt = pE?.ProduktPositionHistorieViewItem?.Produkt;
                if (vProdukt != null)
                {
                    ShowEventsArgs vEvent = new ShowEventsArgs
                    {
                        ControlType = ControlType.ProduktControl,
                        Action = ControlAction.ActionOpen,
                        OpenId = vProdukt.ID,
                        RoutedEvent = LoadControl
                    };
                    RaiseEvent(vEvent);
                }
            }
            catch (Exception vEx)
            {
                Common.HandleException(vEx);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Refills only while the check box has keyboard focus, that is, when the user toggled it
        /// and not when the value is set from code.
        /// </summary>
        private void ceOnlySelected_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                   if (ceOnlySelected.IsKeyboardFocusWithin) FillKundeListBox();
            }
            catch (Exception vEx)
            {
                Common.HandleException(vEx);
                Common.ShowExceptionMessageBox(vEx);
            }
        }

        /// <summary>The list print's "open" shows the customer in the details tab.</summary>
        private void KundeListBoxOpenKunde(object pSender, RoutedEventArgs pE)
        {
            if (kundeListBox.SelectedItem is Kunde vKunde)
            {
                SetCurrentItem(vKunde.ID);
                ShowTabDetails();
            }
        }

        /// <summary>
        /// Source of the list-print list box, and through GetDataSource of the list report. When
        /// ceOnlySelected is checked it is the grid selection, or the current item. Otherwise it is
        /// every row the view lets through, in the sorter's order.
        /// </summary>
        private void FillKundeListBox()
        {
            kundeListBox.ItemsSource = 
                ceOnlySelected.IsChecked == true ? GetSelectedItems() : _view.Cast<Kunde>();
        }
    }
}
