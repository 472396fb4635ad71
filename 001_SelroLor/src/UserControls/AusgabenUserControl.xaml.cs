/*
 * Code-behind for a WPF control that lists bookings. The constructor wraps two booking lists in
 * collection views, binds the main grid and the data context, and fills the date-period combo box.
 * Init then sets up the combo boxes from the app settings, restores the layout, queues focus and
 * selection changes on the dispatcher, and starts a first load. DataBind can refresh the AppData
 * caches first; it then reloads _ausgabenList from GetBuchungen and rebuilds the suggestion lists.
 * GetBuchungen filters AppData.BuchungList by deleted status, a fixed set of booking types and the
 * chosen date range, and recomputes each entry's UstBetrag as it yields it.
 */
#region

using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using DevExpress.Xpf.Printing;
using SelroLor.AppDataSettings;
using SelroLor.DAL;
using SelroLor.Konfig;
using SelroLor.Resources.Localization;
using SelroLor.UserControls.Localization;
using IComparer = System.Collections.IComparer;

#endregion

namespace SelroLor.UserControls {
    /// <summary>
    ///     Interaction logic for AusgabenUserControl.xaml
    /// </summary>
    public partial class AusgabenUserControl {
        public const string AusgabenBuchPageSettingsK = "AusgabenBuchPageSettingsK.xml";
        public const string AusgabenEinnahmenSettingsK = "AusgabenEinnahmenSettingsK.xml";
        /// <summary>
        /// Static, so every instance of this control shares one print link.
        /// </summary>
        private static PrintableControlLink _printableControlLink;
        private int _panelsCounter;
        /// <summary>
        /// DataBind reloads this list. _viewAusgabenList wraps it and serves as the DataContext,
        /// and the cbText and cbBeleg suggestions are drawn from it.
        /// </summary>
        private SolmeRelList<Buchung> _ausgabenList = new SolmeRelList<Buchung>();
        /// <summary>
        /// The main grid shows this list through _viewBuchungenList, not _ausgabenList.
        /// </summary>
        private SolmeRelList<Buchung> _buchungenList = new SolmeRelList<Buchung>();
        private SolmeRelList<Buchung> _buchungenComputedList = new SolmeRelList<Buchung>();
        private const string ReportPrefixK = "EA-";

        private bool _isReverse = true;

        private readonly Microsoft.Win32.OpenFileDialog _openFileDialogAddBeleg
            = new Microsoft.Win32.OpenFileDialog {
                Title = AusgabenUserControlResource.BitteWählenSieDenBeleg,
                Filter = SelroLor.Resources.Localization.Resources.AlleDateien + "|*.*"
            };

        private readonly Microsoft.Win32.SaveFileDialog _saveFileDialog
            = new Microsoft.Win32.SaveFileDialog {
                Title
                    = SelroLor.Resources.Localization.Resources.PleaseSelectTheExportFile,
                Filter
                    = "CSV|*.csv|" + SelroLor.Resources.Localization.Resources.AlleDateien + "|*.*"
            };

        private readonly Microsoft.Win32.OpenFileDialog _openFileDialog
            = new Microsoft.Win32.OpenFileDialog {
                Title
                    = SelroLor.Resources.Localization.Resources.PleaseSelectTheImportFile,
                Filter
                    = "CSV|*.csv|" + SelroLor.Resources.Localization.Resources.AlleDateien + "|*.*"
            };

        /// <summary>
        /// Multiselect lets several invoices be picked at once; the first filter entry accepts both
        /// xml and pdf files.
        /// </summary>
        private readonly Microsoft.Win32.OpenFileDialog _openFileDialog4Pdf
            = new Microsoft.Win32.OpenFileDialog {
                Title = AusgabenUserControlResource.BitteWählenSieRechnung,
                Filter
                    = "ebInterface |*.xml;*.pdf|PDF|*.pdf|XML|*.xml|" +
                      SelroLor.Resources.Localization.Resources.AlleDateien + "|*.*",
                Multiselect = true
            };

        private ListCollectionView _viewAusgabenList;
        private ListCollectionView _viewBuchungenList;

        public AusgabenUserControl() {
            InitializeComponent();

            // Leaving the control closes an open recycle bin view. The close handler is called
            // with null sender and args, so it must not depend on them.
            Unloaded += (pSender, pE)=>{
               if (IsRecycleBinActive)
                  BtnCloseRecycleBinClick(null, null);
            };

            // BuchungSorter is applied as the view's IComparer, so the view orders _ausgabenList
            // with it rather than by SortDescriptions.
            _viewAusgabenList = new ListCollectionView(_ausgabenList) {CustomSort = new BuchungSorter()};
            _viewBuchungenList = new ListCollectionView(_buchungenList);
            mainDataGridEinnahmeAusgaben.ItemsSource = _viewBuchungenList;
            DataContext = _viewAusgabenList;


            // The presets in the order ComputeDateValues reads their indexes.
            cbDatumFilter.ItemsSource = AppSettingsListBoxes.PeriodList;
            // The saved period index is selected before ComputeDateValues runs, and that call
            // receives this combo box, both date editors and the search handler.
            cbDatumFilter.SelectedIndex = UserSettings.DatumFilterIndex;
            Helpers.ComputeDateValues(cbDatumFilter, cbDatumVon, cbDatumBis, TbDatumSearchEditValueChanged);
        }

        /// <summary>
        /// Registered once for the type with bubbling routing; ShowControl only adds and removes
        /// handlers for this event.
        /// </summary>
        public static RoutedEvent LoadControl
            = EventManager.RegisterRoutedEvent("LoadControl",
                        RoutingStrategy.Bubble,
                        typeof(ShowEventHandler),
                        typeof(AusgabenUserControl));

        public event ShowEventHandler ShowControl {
            add => AddHandler(LoadControl, value);
            remove => RemoveHandler(LoadControl, value);
        }

        public void Init(ShowEventsArgs pShowEventsArgs) {
            // Detaching is harmless when the handler is not attached, so Init can run before any
            // subscription exists.
            cbBuchungTyp.SelectedIndexChanged -= CbBuchungTyp_OnSelectedIndexChanged;

            tbDatum.EditValue = DateTime.Now.Date;

            // The subscribed handler is empty.
            _viewBuchungenList.CurrentChanged += ViewBuchungenOnCurrentChanged;

            cbUst.ItemsSource = AppSettings.UstListe;
            cbKontoSelect.ItemsSource = AppSettings.KontenplanAlleList;
            // Set now and again in a queued Loaded-priority action. That action runs after pending
            // data-binding and render work, so the standard VAT index is what remains.
            cbUst.SelectedIndex = AppSettings.StandardUstIndex;

            // Both radio buttons come from one setting, so exactly one of them is checked.
            rbNetto.IsChecked = AppSettings.AusgabenPreiseSindNetto;
            rbBrutto.IsChecked = !AppSettings.AusgabenPreiseSindNetto;

            InitReportCb();


            RestoreLayout();
            Common.Dbg("RestoreLayout ");

            panelsDocumentGroup.SelectedTabIndex = 1;
            reportsVorschau.RefreshEmail();

            // Focus is queued until the control has loaded, because Keyboard.Focus cannot move
            // focus to an element that is not yet shown.
            Dispatcher.BeginInvoke(DispatcherPriority.Loaded, new Action(() => Keyboard.Focus(cbKonto)));

            Dispatcher.BeginInvoke(DispatcherPriority.Loaded,
                     new Action(() => { cbBuchungTyp.SelectedIndex = 0; }));

            Dispatcher.BeginInvoke(DispatcherPriority.Loaded,
                     new Action(() => {
                        cbUst.SelectedIndex = AppSettings.StandardUstIndex;
                     }));
            // The DataBind call after this passes false, so it skips the cache refresh. Its task
            // is discarded, and Init returns while the list is still loading.
            DataBindComboBoxes(cbBuchungTyp.Text);
            // The bookings tab opens filled; the tab change above is the first one, which the tab
            // handler skips.
            _ = DataBind(null, false);
        }

        private void ViewBuchungenOnCurrentChanged(object pSender, EventArgs pEventArgs) { }

        /// <summary>
        /// pItemToSet null means no entry to reselect, so the type filter is reset to "Alle" and
        /// the VAT index to the standard one.
        /// </summary>
        private async Task DataBind(Buchung pItemToSet = null, bool pNeedRefresh = true) {
            if (pNeedRefresh) {
                await AppData.RefreshAsync(AppData.CacheToRefresh.Buchung, AppData.CacheToRefresh.Dokument);
            }

            // GetBuchungen is lazy, so the filtering and the UstBetrag updates happen while Load
            // enumerates it.
            _ausgabenList.Load(GetBuchungen(IsRecycleBinActive));

            SetCurrentItem(pItemToSet);

            // ItemsSource receives a deferred query over _ausgabenList, which runs when the combo
            // box enumerates it; the middle Select is an identity step.
            cbText.ItemsSource = _ausgabenList.Select(pX => pX.Text).Distinct().Select(pX => pX).OrderBy(pX => pX);
            cbBeleg.ItemsSource = _ausgabenList.Select(pX => pX.Beleg).Distinct().Select(pX => pX)
                                               .OrderBy(pX => pX);
            if (pItemToSet == null) {
                cbBuchungTyp.EditValue = AusgabenUserControlResource.Alle;
                cbUst.SelectedIndex = AppSettings.StandardUstIndex;
            }
        }

        /// <summary>
        /// Recycle bin mode is read from the panel's visibility rather than from a separate flag.
        /// </summary>
        public bool IsRecycleBinActive => BtnRecyclePanel.Visibility == Visibility.Visible;

        /// <summary>
        /// An iterator: nothing in its body runs until the caller enumerates the result.
        /// </summary>
        private System.Collections.Generic.IEnumerable<Buchung> GetBuchungen(bool pIsShowJustDeleted = false) {
            // gg is the 1 in the gross factor (1 + Ust) used below.
            var gg = 1;

            // "as DateTime?" yields null for an empty or non-date EditValue, which leaves that end
            // of the range open.
            var vDatumVon = cbDatumVon.EditValue as DateTime?;
            DateTime? vDatumBis = cbDatumBis.EditValue as DateTime?;
            // The end date is moved one day on so that entries on the chosen last day are still
            // included; an entry dated exactly midnight of the following day does not pass the
            // filter.
            vDatumBis = vDatumBis?.AddDays(1);

            // A deleted entry appears only in the recycle bin view and never in the normal list. A
            // missing start or end date leaves that side of the range open.
            // The types of the other edition's list that this one holds (expense, fees, private) and
            // the types this screen books (GetBuchungTyp).
            var x = AppData.BuchungList.Where(pX => (!pIsShowJustDeleted && pX.Status != (int)DokumentStatus.Deleted
                                                     || pIsShowJustDeleted && pX.Status == (int)DokumentStatus.Deleted)
                                                    && (pX.Typ == (int)BuchungTyp.Ausgabe
                                                        || pX.Typ == (int)BuchungTyp.AusgabeNeu
                                                        || pX.Typ == (int)BuchungTyp.Gebühr
                                                        || pX.Typ == (int)BuchungTyp.Entnahme
                                                        || pX.Typ == (int)BuchungTyp.Buchung
                                                        || pX.Typ == (int)BuchungTyp.Einlage
                                                        || pX.Typ == (int)BuchungTyp.Eröffnung
                                                        || pX.Typ == (int)BuchungTyp.SonstigeEinnahme)
                                                    && (!vDatumVon.HasValue
                                                        || pX.Datum >= vDatumVon)
                                                    && (!vDatumBis.HasValue || pX.Datum < vDatumBis));

            // Buchung must be a class, since a member of a struct loop variable could not be
            // assigned. Each yielded entry is therefore the shared AppData object, changed in
            // place.
            foreach (var cb in x) {
                // The gross amount is rounded first and the net is then subtracted, so net plus
                // UstBetrag equals the rounded gross. For example, Netto 10.01 with Ust 0.19 gives
                // 11.9119, which rounds to 11.91, so UstBetrag is 1.90. The formula treats Ust as
                // a fraction.
                cb.UstBetrag = (cb.Netto * ((decimal) gg + cb.Ust)).RoundTo2Decimal() - cb.Netto;

                yield return cb;
            }
        }
    }
}
