/*
 * Drives a cash-register screen: it lists register receipts together with rows built on the fly
 * from cash bookings (withdrawals, deposits, expenses and expense reversals), shows the positions
 * of the selected row, and renders that row into a report preview for printing. Every change
 * follows the same path: write through the DAL classes, refresh the AppData caches, rebuild the
 * bound lists with DataBindAll, reselect the document by ID, then call RefreshReport. The current
 * item of _view is the shared state most handlers read through GetCurrentDokument, and
 * _currentReport is what RefreshReport fills and the print, PDF and designer actions then use.
 * Init has to run before the tab handler does any work, because that handler stays idle until
 * _isInit is set. Separate handlers build and cancel receipts, turn a receipt into an invoice,
 * edit its customer data, export the DEP journal and a CSV list, and run list reports over a date
 * range.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using DevExpress.Xpf.Docking.Base;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Printing;
using DevExpress.XtraReports.UI;
using SelroLor.AppDataSettings;
using SelroLor.DAL;
using SelroLor.Konfig;
using SelroLor.Reports;
using SelroLor.Reports.DataSources;
using SelroLor.SubControls;
using Microsoft.Win32;

namespace SelroLor.UserControls
{
    /// <summary>
    /// Interaction logic for KassaUserControl
    /// </summary>
    public partial class KassaUserControl
    {
        /// <summary>
        /// Bubbling routed event that carries a ShowEventsArgs up to a host, which is asked to show
        /// another control. NavigateHome, BtnRechnungClick and BtnOpenKunde raise it. The
        /// registered name ties it to this class, so it does not clash with the same kind of event
        /// on other controls.
        /// </summary>
        public static RoutedEvent LoadControl = EventManager.RegisterRoutedEvent(
            "LoadControlKassaUserControl", RoutingStrategy.Bubble,
            typeof (ShowEventHandler), typeof (KassaUserControl));

        /// <summary>
        /// CLR event wrapper over LoadControl, so handlers can be attached from XAML or code. It
        /// keeps no delegate of its own and only forwards to the routed-event store of the element.
        /// </summary>
        public event ShowEventHandler ShowControl
        {
            add { AddHandler(LoadControl, value); }
            remove { RemoveHandler(LoadControl, value); }
        }


        /// <summary>
        /// konstanten, 
        /// </summary>
        private const string EntnahmeK = "Entnahme",
            EinlageK = "Einlage",
            AusgabeK = "Ausgabe",
            AusgabeStornoK = "AusgabeStorno";


        /// <summary>
        /// Reportdatensource
        /// </summary>
        private readonly ReportDokumentDataSource _reportDataSource = new ReportDokumentDataSource();

        /// <summary>
        /// Aktueller Report der angezeigt wird
        /// </summary>
        private XtraReport _currentReport;

        /// <summary>
        /// Collectionview des Dokuments
        /// </summary>
        private ListCollectionView _view;

        /// <summary>
        /// Aktuelle Dokumentliste
        /// </summary>
        private SolmeRelList<Dokument> _solmeRelList;


        /// <summary>
        /// Liste der Produkte
        /// </summary>
        private readonly SolmeRelList<Produkt> _produkteSolmeRelList = new SolmeRelList<Produkt>();
        /// <summary>
        /// ListCollectionView der Produkte
        /// </summary>
        private ListCollectionView _produktView;


        /// <summary>
        /// Liste der Positionen
        /// </summary>
        public const string KassaPageSettingsK = "KassaPageSettingsK.xml";
        /// <summary>
        /// Holds the positions of the current document only. DataBindPositionenListe reloads it
        /// whenever the current item of _view changes, and the insert handlers use its Count to
        /// append after the last position.
        /// </summary>
        private readonly SolmeRelList<Position> _positionenSolmeRelList = new SolmeRelList<Position>();
        /// <summary>
        /// ListCollectionView der Positionen
        /// </summary>
        private ListCollectionView _positonenView;


        /// <summary>
        /// Backing list for the customer search. DataBindKunden fills it with every cached
        /// customer, while SearchKundenInContext fills it with the filtered result.
        /// </summary>
        private readonly SolmeRelList<Kunde> _kundenSolmeRelList = new SolmeRelList<Kunde>();
        /// <summary>
        /// View over the customer list that is bound to kundenListBox. Its current item is the
        /// customer that the search tries to keep selected across reloads.
        /// </summary>
        private ListCollectionView _kundenView;
        /// <summary>
        /// Set at the end of Init's setup. PanelsDocumentGroupSelectedItemChanged returns at once
        /// while it is false, so the tab switch that Init itself makes neither navigates nor
        /// renders a report.
        /// </summary>
        private bool _isInit;


        /// <summary>
        /// Konstruktor
        /// </summary>
        public KassaUserControl()
        {
            // Must come first: the named controls used below, such as produkteListBox, only exist
            // after the XAML has been loaded.
            InitializeComponent();

            // Starts empty. Init fills it later through DataBindAll.
            _solmeRelList = new SolmeRelList<Dokument>(new List<Dokument>());

            // The document view becomes the DataContext of the whole control, so XAML bindings
            // follow its current item. Its CurrentChanged event reloads the positions of the newly
            // selected row.
            DataContext = _view = new ListCollectionView(_solmeRelList);
            _view.CurrentChanged += ViewOnCurrentChanged;


            // Both product list boxes share this one view. Selecting in either list therefore
            // moves the same current item, and that item is what _produktView.CurrentItem returns
            // everywhere else.
            _produktView = new ListCollectionView(_produkteSolmeRelList);
            _kundenView = new ListCollectionView(_kundenSolmeRelList);
            // Groups the products by their Kategorie property in both list boxes.
            _produktView.GroupDescriptions.Add(new PropertyGroupDescription("Kategorie"));
            produkteListBox.DataContext = _produktView;
            produkteListBox2.DataContext = _produktView;

            // The positions list takes the view as its ItemsSource, so the selection in the list
            // box and the view's current item follow each other.
            _positonenView = new ListCollectionView(_positionenSolmeRelList);
            positonenListBox.ItemsSource = _positonenView; //<--so habe ich einen geordneten view

            kundenListBox.DataContext = _kundenView;

            // The radio buttons start from the stored setting. They decide whether the price box
            // is read and shown as gross or as net.
            rbBrutto.IsChecked = AppSettings.PreiseSindBrutto;
            rbNetto.IsChecked = !AppSettings.PreiseSindBrutto;
        }


        /// <summary>
        /// Datenbindung Produkt FIlter  
        /// </summary>
        private async Task SearchProdukteInContext(string pSearch)
        {
            // When the text is exactly a product barcode, one position of that product is added to
            // the current document at once. Any other text only filters the product list.
            try
            {
                // Wait cursor during the search. The finally block clears it on every path,
                // including the early return.
                Mouse.OverrideCursor = Cursors.Wait;
                var vSelectedItem = produkteListBox.SelectedItem as Produkt;
                // The selection handler is detached so that reloading the product list does not
                // copy products into the entry fields. The finally block attaches it again after
                // success, the early return or an exception.
                produkteListBox.SelectionChanged -= ProdukteListBox_OnSelectionChanged;

                //Check auf Barcode
                var vBarcodeProdukt = AppData.ProduktList.FirstOrDefault(pX => pX.Barcode == pSearch 
                                                                 && !string.IsNullOrEmpty(pSearch) 
                                                                 && pSearch.Length > 1);
                // A match needs the search text to equal a product's Barcode exactly and to be at
                // least two characters long. An empty or one-character text never counts as a
                // barcode.
                if (vBarcodeProdukt != null)
                {
                    //ein barcode produkt gefunden, sofort 1 einfügen

                    var vCurrentItem = GetCurrentDokument();
                    // With no current document nothing is inserted and the product list keeps its
                    // previous filter.
                    if (vCurrentItem == null) return;


                    // Chooses where the new position goes. With no selection it goes after the
                    // last position: 3 positions give index 3, stored as number 4. With the first
                    // position selected it goes after that one: index 0 becomes 1, stored as 2.
                    var vPosIndexNumber = positonenListBox.SelectedIndex;
                    if (vPosIndexNumber == -1)
                        vPosIndexNumber = _positionenSolmeRelList.Count;
                    else
                        vPosIndexNumber++;
                    
                    // Position numbers are one-based, which is why the zero-based index gets +1
                    // here and in CreateAsync.
                    var vPosition = PositionDal.CreateDefault(vCurrentItem,vPosIndexNumber+1);
                    //Map auf Position ohne datenbankzugriff. dadurch wird die datenbank später nur 1 mal beschrieben.
                    vPosition.Name = vBarcodeProdukt.Name;
                    // Name, description, unit, product link and VAT rate are copied straight from
                    // the matched product, with no input from the entry fields.
                    vPosition.Beschreibung = vBarcodeProdukt.Beschreibung;
                    vPosition.Einheit = vBarcodeProdukt.Einheit;
                    vPosition.ProduktID = vBarcodeProdukt.ID;
                    vPosition.Ustprozent = vBarcodeProdukt.Ust;

                    // Here the price kind follows the stored PreiseSindBrutto setting, not the
                    // radio buttons. Only one of Brutto and Netto is set.
                    if (AppSettings.PreiseSindBrutto)
                    {
                        vPosition.Brutto = vBarcodeProdukt.Bruttopreis;
                        vPosition.IstPreisBrutto = true;
                    }
                    else
                    {
                        vPosition.Netto = vBarcodeProdukt.Nettopreis;
                        vPosition.IstPreisBrutto = false;
                    }

                    // The same one-based number is passed again when the position is persisted
                    // together with its VAT rate.
                    await PositionDal.CreateAsync(vCurrentItem, vPosIndexNumber+1 , vPosition.Ustprozent, vPosition);

                    // The position, document and product caches are reloaded so that DataBindAll
                    // sees the new position and the changed totals.
                    await AppData.RefreshAsync(AppData.CacheToRefresh.Position, AppData.CacheToRefresh.Dokument, AppData.CacheToRefresh.Produkt);

                    // Clears the search box and then reloads the full product list with an empty
                    // search, so the next scan starts from a fresh box.
                    tbProdukteSearch.EditValue = string.Empty;
                    _produkteSolmeRelList.Load(Helpers.SearchInProdukte("", AppData.ProduktList, AppSettings.SortProduktAbsteigend));

                    // Rebinds documents, open receipts, products and customers from the refreshed
                    // caches.
                    DataBindAll();
                    

                    //report aktualisieren.
                    RefreshReport(GetCurrentDokument());

                }
                else
                {
                    // Not a barcode: the product list is filtered by the text, with the sort
                    // direction taken from the settings.
                    _produkteSolmeRelList.Load(Helpers.SearchInProdukte(pSearch, AppData.ProduktList.ToList(), AppSettings.SortProduktAbsteigend));
                }


                
                // The reloaded list holds its own entries, so the earlier selection is found again
                // by ID. If no product with that ID is left, MoveCurrentTo receives null and
                // nothing stays selected.
                if (vSelectedItem != null)
                {
                    _produktView.MoveCurrentTo(_produkteSolmeRelList.FirstOrDefault(pX => pX.ID == vSelectedItem.ID));
                    produkteListBox.ScrollIntoView(produkteListBox.SelectedItem);
                }

            }
            catch (Exception vExc)
            {

                // The exception is logged first and then shown to the user.
                Common.HandleException(vExc, true);
                Common.ShowExceptionMessageBox(vExc);
            }
            finally
            {
                produkteListBox.SelectionChanged += ProdukteListBox_OnSelectionChanged;
                Mouse.OverrideCursor = null;
            }
        }


        /// <summary>
        /// Datenbindung der Kunden Suche
        /// </summary>
        private void SearchKundenInContext(string pSearch)
        {
            // Wait cursor while the customer list is filtered.
            Mouse.OverrideCursor = Cursors.Wait;
            var vSelectedItem = kundenListBox.SelectedItem as Kunde;

            // Filters the cached customers by the search text and sorts them as the settings say.
            _kundenSolmeRelList.Load(Helpers.SearchInKundeOr(pSearch, AppData.KundeList, AppSettings.SortKundenAbsteigend));

            // Keeps the previously selected customer by ID. When nothing was selected, the first
            // customer of the filtered result becomes current.
            if (vSelectedItem != null)
            {
                _kundenView.MoveCurrentTo(_kundenSolmeRelList.FirstOrDefault(pX => pX.ID == vSelectedItem.ID));
                kundenListBox.ScrollIntoView(kundenListBox.SelectedItem);
            }
            else
            {
                _kundenView.MoveCurrentToFirst();
            }

            // Scrolls the selection into view once more, which also covers the case where
            // MoveCurrentToFirst picked a customer.
            if (kundenListBox.SelectedItem != null)
                kundenListBox.ScrollIntoView(kundenListBox.SelectedItem);


            Mouse.OverrideCursor = null;
        }


        /// <summary>
        /// Initialisierung
        /// </summary>
        public void Init(ShowEventsArgs pShowEventsArgs)
        {
            try
            {
                // The register's keys, counters and last DEP line, so receipts go on signing and chaining.
                RKHelper.Load();
                // tbTestBlock is shown only while VersionSettings.Version holds the default
                // VersionCodes value. Any other value collapses it.
                if (VersionSettings.Version != default(VersionCodes))
                    tbTestBlock.Visibility = Visibility.Collapsed;


                // The VAT combo is filled from the configured list, and its initial index comes
                // from StandardUstIndex.
                cbUst.ItemsSource = AppSettings.UstListe;
                cbUst.SelectedIndex = AppSettings.StandardUstIndex;

                // Payment kinds are parsed from the configured text. If nothing ends up selected,
                // the first entry is preselected.
                cbZahlart.ItemsSource = Helpers.FillWithValuesFromText(AppSettings.RegKassenBezahlarten);
                if (cbZahlart.SelectedIndex == -1)
                    cbZahlart.SelectedIndex = 0;
                

                // The lists must be bound before MoveCurrentToFirst so that a first row exists.
                // Moving to it raises CurrentChanged, which loads that row's positions.
                DataBindAll();
                _view.MoveCurrentToFirst();

                // Loads the default register template into the details preview and fills the list
                // of report templates.
                InitReport();
                InitReportCb();
                // the reports' mail button, which raises SendMail
                reportsVorschau.RefreshEmail(DokumentTyp.Alle);

                // Selects tab 1 while _isInit is still false, so the tab handler ignores this
                // change.
                this.PanelsDocumentGroup.SelectedTabIndex = 1;

                _isInit = true;

                // The grid layout is restored only after the grid has been bound.
                RestoreLayout();

                // When the caller asked to print the latest receipt, the first row is rendered and
                // printed straight away.
                if (pShowEventsArgs.Action == ControlAction.ActionLetzteKundeDruck)
                {
                    RefreshReport(GetCurrentDokument());
                    PrintHelper.Print(_currentReport);
                }
            }
            catch (Exception vExc)
            {
                Common.HandleException(vExc, true);
                Common.ShowExceptionMessageBox(vExc);
            }
        }

        /// <summary>
        /// Reads the template for DokumentTyp.Registrierkasse and shows it in the details preview.
        /// Each of these InitReport methods replaces _currentReport.
        /// </summary>
        private void InitReport()
        {

            _currentReport = ReportHelper.ReadReport(DokumentTyp.Registrierkasse);
            detailsVorschau.InitReport(_currentReport);
        }
        /// <summary>
        /// Deposit, withdrawal and expense templates are all read from the folder in
        /// RegistrierkasseVorlagePfadEntnahme; only the template name differs between them.
        /// </summary>
        private void InitReportEinlage()
        {
            _currentReport = ReportHelper.ReadReport(AppSettings.RegistrierkasseVorlagePfadEntnahme.GetVorlagenPath(), EinlageK);
            detailsVorschau.InitReport(_currentReport);
        }
        private void InitReportEntnahme()
        {
            _currentReport = ReportHelper.ReadReport(AppSettings.RegistrierkasseVorlagePfadEntnahme.GetVorlagenPath(), EntnahmeK);
            detailsVorschau.InitReport(_currentReport);
        }
        private void InitReportAusgabe()
        {
            _currentReport = ReportHelper.ReadReport(AppSettings.RegistrierkasseVorlagePfadEntnahme.GetVorlagenPath(), AusgabeK);
            detailsVorschau.InitReport(_currentReport);
        }



        /// <summary>
        /// Hier wird ein Report gewählt, daten hineingesteckt und der Report erzeugt, neues Dokument
        /// </summary>
        /// <param name="pDokument"></param>
        private void RefreshReport(Dokument pDokument)
        {
            // A null document leaves _currentReport and the preview as they were.
            if (pDokument != null)
            {
                //weil die Ust-Liste im Dokument, wichtig für den report ist, muss das Dokument kalkuliert werden.
                //jedesmal neu, da es sein kann, dass der User eine andere ust angewendet hat.

                if (pDokument.Betreff == EinlageK)
                {
                    // The template is chosen by Betreff. The rows built from cash bookings carry
                    // these Betreff values. AusgabeStorno rows and real receipts use the default
                    // template.
                    InitReportEinlage();
                }
                else  if (pDokument.Betreff == EntnahmeK)
                {
                    InitReportEntnahme();
                }
                else  if (pDokument.Betreff == AusgabeK)
                {
                    InitReportAusgabe();
                }
                else
                {
                    // Only rows that take the default template are recalculated here. Booking rows
                    // come with an empty VAT list and fixed totals.
                    InitReport();

                    pDokument.Calc(false); 
                    pDokument.CalcUStItemList(false); 
                }

                // The shared data source is emptied first, so it always holds exactly one report
                // document, the one for this row.
                _reportDataSource.Clear();
                _reportDataSource.Add(pDokument.GenerateReportDokument(true));
                _currentReport.DataSource = _reportDataSource;
                ReportHelper.SetReportData(pDokument, _currentReport);
                // Remembers the preview page the user is on, so that rendering again does not jump
                // back to the first page.
                var vPageIndex = 0;
                var vPreviewControl = detailsVorschau.documentPreviewControl.DocumentSource as IDocumentPreviewModel;
                if (vPreviewControl != null)
                {
                    vPageIndex = vPreviewControl.CurrentPageIndex;
                }
                _currentReport.CreateDocument(false); //Das Dokument ist Datenbankgebunden, es kann eine enorme Datenbankabfragefülle geben.
                // The old page is restored only if it was past the first page and still exists.
                // For example, page index 2 is kept for a four-page result but dropped for a
                // two-page result.
                if (vPageIndex > 0)
                {
                    if (vPreviewControl != null && vPreviewControl.PageCount > vPageIndex)
                    vPreviewControl.CurrentPageIndex = vPageIndex;
                }
            }
        }



        /// <summary>
        /// Das AktuelleDokument holen aus dem Context, wenn keines drinnen ist, wird das einkommende genommen.
        /// </summary>
        /// <returns></returns>
        private Dokument GetCurrentDokument()
        {

            // The current row of the document view. The null-conditional guards the case where
            // _view has not been created yet.
            var vCurrent = _view?.CurrentItem as Dokument;
            if (vCurrent != null)
            {
                //de aktuelle
                var vContext = AppData.DokumentList.FirstOrDefault(pX => pX.ID == vCurrent.ID);
                // Prefers the cached instance with the same ID, so edits go to the object the
                // caches and the lists share. Rows built from bookings get a new Guid on every
                // rebuild and are never found in the cache, so the row itself is returned.
                if (vContext != null) return vContext;

                return vCurrent;
            }
            return null;
        }

        /// <summary>
        /// Mappt die Controls auf die Datenbank mit ergänzungen die von BL reinkommen.
        /// </summary>
        private bool MapPostionFromControls(Position pPosition, Produkt pProdukt)
        {
            // Adding 1 to the VAT rate gives the gross factor. The rate is used as a fraction, so
            // 0.2 gives 1.2.
            const int vIndex = 1;

            pPosition.Name = tbPositionName.Text;
            // An empty quantity field counts as 1. The discount, by contrast, may stay null.
            pPosition.Menge = tbMenge.EditValue.ToDecimal() ?? 1;
            pPosition.Beschreibung = tbBeschreibung.Text;
            pPosition.Rabattprozent = tbRabatt.EditValue.ToDecimal();

            pPosition.Ustprozent = AppSettings.StandardUst;
            // Without a current product, the position keeps the ProduktID and Einheit it already
            // had.
            if (pProdukt != null)
            {
                pPosition.ProduktID = pProdukt.ID;
                pPosition.Einheit = pProdukt.Einheit;
            }


            // The VAT rate comes from the combo. With no selection it falls back to StandardUst.
            var vUst = cbUst.SelectedItem as Ust;
            pPosition.Ustprozent = vUst != null ? vUst.Prozent : AppSettings.StandardUst;
            // A null radio state counts as net. A gross entry of 12 at 0.2 gives a net of 12 / 1.2
            // = 10.
            if (rbBrutto.IsChecked ?? false)
            {
                // Parses the displayed, formatted text rather than EditValue.
                pPosition.Brutto = tbPreis.DisplayText.ToDecimal();
                pPosition.Netto = Helpers.Divide(pPosition.Brutto, vIndex + pPosition.Ustprozent, vIndex);
                pPosition.IstPreisBrutto = true;
            }
            else
            {
                pPosition.Netto = tbPreis.DisplayText.ToDecimal();
                // Net entry: 10 at a rate of 0.2 gives a gross of 10 × 1.2 = 12.
                pPosition.Brutto = pPosition.Netto * (vIndex + pPosition.Ustprozent);
                pPosition.IstPreisBrutto = false;
            }

            // RenewPreise is called only after both Brutto and Netto have been set.
            pPosition.RenewPreise();
            // Every path returns true.
            return true;
        }

        /// <summary>
        /// Controls werden mit der Datenbank (POSITION) geupdated
        /// </summary>
        private void MapPostionToControls(Position pOsition)
        {
            // A null position leaves all entry fields as they are.
            if (pOsition == null) return;

            tbPositionName.Text = pOsition.Name;
            // The total price text is formatted the way it is for DokumentTyp.Rechnung.
            tbGesamtpreis.Text = SelroLor.Konfig.Common.GetGesamtPreisText(DokumentTyp.Rechnung, pOsition.GesamtPreis);
            tbMenge.EditValue = pOsition.Menge;
            // The price box shows the gross or the net figure to match the radio buttons, so a
            // remap after switching mode shows the other value.
            if (rbBrutto.IsChecked ?? false)
                tbPreis.EditValue = pOsition.Brutto;
            else
                tbPreis.EditValue = pOsition.Netto;
            tbBeschreibung.Text = pOsition.Beschreibung;
            tbRabatt.EditValue = pOsition.Rabattprozent;
            // Selects the VAT entry whose Prozent equals the position's rate exactly. With no
            // match FindIndex returns -1 and the combo is left with no selection.
            cbUst.SelectedIndex = ((IEnumerable)cbUst.ItemsSource).Cast<Ust>().ToList().FindIndex(pX => (pX.Prozent == pOsition.Ustprozent));
            // Moves the product view to the linked product. If there is none, MoveCurrentTo(null)
            // clears the current product.
            _produktView.MoveCurrentTo(_produkteSolmeRelList.FirstOrDefault(pX => pX.ID == pOsition.ProduktID));
        }

        /// <summary>
        /// Bindet das Produkt ins control falls der aktuelle Report eines ist
        /// </summary>
        private void MapProduktToControls(Produkt pProdukt)
        {

            // Fills name, price, description and VAT from the product. Quantity and discount stay
            // as they were.
            if (pProdukt == null) return;
            tbPositionName.Text = pProdukt.Name;
            if (rbBrutto.IsChecked ?? false)
                tbPreis.EditValue = pProdukt.Bruttopreis;
            else
                tbPreis.EditValue = pProdukt.Nettopreis;
            tbBeschreibung.Text = pProdukt.Beschreibung;
            // Same exact-match lookup as for positions: a product rate missing from the list
            // leaves the VAT combo with no selection.
            cbUst.SelectedIndex = ((IEnumerable)cbUst.ItemsSource).Cast<Ust>().ToList().FindIndex(pX => (pX.Prozent == pProdukt.Ust));

        }

        /// <summary>
        /// Zurück zur Startseite
        /// </summary>
        private void NavigateHome()
        {
            // Asks the host to show the start control, through the bubbling LoadControl event.
            ShowEventsArgs args = new ShowEventsArgs()
            {
                ControlType = ControlType.StartControl,
                RoutedEvent = LoadControl
            };
            RaiseEvent(args);
        }


        /// <summary>
        /// liefert den vermuteten Dateinamen des Reports
        /// </summary>
        private string CurrentReportFullName
        {
            // Puts back the "Report-" prefix and the ".repx" suffix around the text shown in
            // cbReportName. InitReportCb removed that prefix when it filled the combo.
            get { return "Report-" + CurrentReportName + ".repx"; }
        }


        /// <summary>
        /// Liefert den Namen des aktuell ausgewählten Report
        /// </summary>
        private string CurrentReportName
        {
            // Uses the combo's display text, not SelectedItem.
            get { return cbReportName.DisplayText; }
        }


        /// <summary>
        /// Hier wird ein Report gewählt, daten hineingesteckt und der Report erzeugt. Menu oben-Aktualisieren
        /// </summary>
        private XtraReport GetReport(string pReportName)
        {

            // Reads the template from the path derived from its name and shows it in the reports
            // preview.
            XtraReport vReport = ReportHelper.ReadReport(pReportName.GetVorlagenPath(), pReportName);

            reportsVorschau?.InitReport(vReport);
            
            // The data source is reset to null before the new source is assigned, so the report
            // picks up the freshly built data.
            vReport.DataSource = null;
            vReport.DataSource = GetDataSource(pReportName);
            // give report access to start and finish date
            var vDatumVon = cbDatumVon.EditValue as DateTime?;
            var vDatumBis = cbDatumBis.EditValue as DateTime?;

            // An empty date combo widens the range to the earliest or latest Datum found among all
            // cached documents.
            if (vDatumVon == null) vDatumVon = AppData.DokumentList.Min(pX => pX.Datum);
            if (vDatumBis == null) vDatumBis = AppData.DokumentList.Max(pX => pX.Datum);

            ReportHelper.SetParameters(vReport, vDatumVon, vDatumBis);
            // set app properties
            vReport.ExportOptions.Pdf.DocumentOptions.Subject = vReport.Name.Replace(".repx", "");
            vReport.ExportOptions.Pdf.DocumentOptions.Title = vReport.Name.Replace(".repx", "");
            vReport.ExportOptions.Pdf.DocumentOptions.Application = "SolmeRel CyriVel 2";

            return vReport;
        }


        #region Positionen


        private void TbUstEditValueChanged(object pSender, EditValueChangedEventArgs pE)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                // Nothing happens in the designer.
                if (DesignerProperties.GetIsInDesignMode(this))
                {
                    return;
                }
                // Reacts only while the combo has keyboard focus. Changes made in code, such as
                // those from MapPostionToControls, therefore do not loop back into this handler.
                if (!cbUst.IsKeyboardFocusWithin)
                    return;

                // A throwaway position: the fields are run through the price calculation and
                // written back, for example to update the total, without changing or saving any
                // stored position.
                var vZeile = new Position();

                var vProd = _produktView.CurrentItem as Produkt;
                if (MapPostionFromControls(vZeile, vProd))
                {
                    MapPostionToControls(vZeile);
                }
            }
            catch (Exception vExc)
            {
                Common.HandleException(vExc, true);
                Common.ShowExceptionMessageBox(vExc);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        private void MarkAsDirtyEditValueChanged(object pSender, EditValueChangedEventArgs pE)
        {
        }

        private void MarkAsDirtyEditValueChanging(object pSender, EditValueChangingEventArgs pE)
        {
        }

        #endregion


        #region ProduktSuche

        /// <summary>
        /// async void handler for the search box. SearchProdukteInContext catches its own
        /// exceptions.
        /// </summary>
        private async void TbProdukteSearchEditValueChanged(object pSender, EditValueChangedEventArgs pE)
        {
            await SearchProdukteInContext(tbProdukteSearch.Text);
        }

        #endregion



        /// <summary>
        /// Bei änderung des aktuellen records im view
        /// </summary>
        private void ViewOnCurrentChanged(object pSender, EventArgs pEventArgs)
        {
            // Every change of the current row reloads the positions list for the new row.
            DataBindPositionenListe();
        }





        #region DocumentGroup
        private void PanelsDocumentGroupSelectedItemChanged(object pSender, SelectedItemChangedEventArgs pE)
        {
            try
            {

                // Ignores tab changes until Init has finished.
                if (!_isInit) return;
                Mouse.OverrideCursor = Cursors.Wait;
                
                try{
                var vDocGroup = pSender as DevExpress.Xpf.Docking.DocumentGroup;
                if (vDocGroup != null)
                {
                    // Tab 0 stands for leaving the screen, so the host is asked to show the start
                    // control. Any other tab renders the current row again.
                    if (vDocGroup.SelectedTabIndex == 0)
                    {
                        NavigateHome();
                    }
                    else
                    {
                        RefreshReport(GetCurrentDokument());
                    }
                }

                // The grid layout is saved on every tab change.
                SaveLayout();                    
                }
                catch (Exception vExc)
                {
                    // Errors in the inner block are only logged and the cursor is cleared; the
                    // outer catch both logs and shows errors that happen outside it.
                    Common.HandleException(vExc, true);
                    Mouse.OverrideCursor = null;
                }
            }
            catch (Exception vExc)
            {
                Common.HandleException(vExc, true);
                Common.ShowExceptionMessageBox(vExc);
            }

            finally
            {
                Mouse.OverrideCursor = null;
            }
        }
        #endregion

        #region maindatagrid
        private void MainDataGridMouseDoubleClick(object pSender, MouseButtonEventArgs pE)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                // Switching to tab 2 makes the tab handler render the row that was double-clicked.
                this.PanelsDocumentGroup.SelectedTabIndex = 2;
            }
            catch (Exception vExc)
            {
                Common.HandleException(vExc, true);
                Common.ShowExceptionMessageBox(vExc);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }
        #endregion


        #region Datenbindungen


        /// <summary>
        /// DAtabinden neu, je nachdem wo gerade zugegriffen wurde oder in die DatenBank geschrieben wurde.
        /// </summary>
        private void DataBindAll()
        {
            // All four lists are read from the AppData caches, so this must follow a cache refresh
            // to show database changes.
            DataBind();
            DataBindBons();
            DataBindProdukte();
            DataBindKunden();
        }

        private void DataBindBons()
        {
            // Old buttons are removed first, so rebinding does not duplicate them; their click
            // handlers go with them.
            wpOffeneBons.Children.Clear();
            // One button per cached document of Typ 15 with Status 1, ordered by Nummer.
            foreach (var vVorhandenerBon in AppData.DokumentList.Where(pX => pX.Typ == 15 && pX.Status == 1).OrderBy(pX => pX.Nummer))
            {
                // The document ID in Tag is what BtnBonButtonClick uses to find the row again.
                var vBtn = new Button()
                {
                    Content = vVorhandenerBon.Name,
                    Margin = new Thickness(2),
                    Tag = vVorhandenerBon.ID,
                    Style = (Style)Application.Current.Resources["CommandButton"]
                };
                vBtn.Click += BtnBonButtonClick;
                wpOffeneBons.Children.Add(vBtn);
            }
        }


        /// <summary>
        /// Bindet die Liste aus der Datenbank an die UI
        /// </summary>
        private void DataBind()
        {
            // Materializes the merged receipt and booking list and loads it into the bound
            // document list.
            var vDataList = GetDataSource().ToList();

            _solmeRelList.Load(vDataList);
        }

        /// <summary>
        /// Bindet die Liste aus der Datenbank an die UI
        /// </summary>
        private void DataBindKunden()
        {
            // Customers in descending Nummer order, before any search.
            _kundenSolmeRelList.Load(AppData.KundeList.OrderByDescending(pX => pX.Nummer));
        }


        /// <summary>
        /// Merges the cached documents of Typ 15 whose Status is not 200 with rows built from cash
        /// bookings, newest Datum first. The booking rows are not stored anywhere: each call
        /// creates new objects with new Guids.
        /// </summary>
        private static IOrderedEnumerable<Dokument> GetDataSource()
        {
            var vDok = AppData.DokumentList.Where(pX => (int?)pX.Typ == 15 && pX.Status != 200).ToList();

            // Bookings of type 14 become withdrawal rows. Their amounts are taken as stored, and
            // BtnEntnahmeClick stores the net amount negative.
            var vBuchungen = AppData.BuchungList.Where(pX => pX.Typ == 14).Select(
                pItem => new Dokument
                {
                    ID = System.Guid.NewGuid(),
                    Brutto = pItem.Brutto ,
                    Netto =   pItem.Netto ,
                    Status = (int)DokumentStatus.Bezahlt,
                    Name = Localization.KassaUserControlResource.Entnahme + ": " + pItem.Nummer,
                    Referenz = pItem.Text,
                    Datum = pItem.Datum,
                    Nummer = pItem.Nummer,
                    Betreff = EntnahmeK,
                    Feld5 = pItem.Feld5,
                    Typ = (int)DokumentTyp.Registrierkasse,
                    UStItemList = new List<UStItem>() 
                }).ToList();

            // Bookings of type 15 become deposit rows, built the same way as withdrawals but with
            // Betreff EinlageK.
            var vBuchungen2 = AppData.BuchungList.Where(pX => pX.Typ == 15).Select(
                pItem => new Dokument
                {
                    ID = System.Guid.NewGuid(),
                    Status = (int)DokumentStatus.Bezahlt,
                    Brutto = pItem.Brutto,
                    Netto = pItem.Netto ,
                    Name = Localization.KassaUserControlResource.Einlage + ": " + pItem.Nummer,
                    Referenz = pItem.Text,
                    Datum = pItem.Datum,
                    Nummer = pItem.Nummer,
                    Betreff = EinlageK,
                    Feld5 = pItem.Feld5,
                    Typ = (int)DokumentTyp.Registrierkasse,
                    UStItemList = new List<UStItem>()
                }).ToList();

            // Bookings of type 16 become expense rows, with their signs turned around by MakeDok.
            var vBuchungenausgabe = AppData.BuchungList.Where(pX => pX.Typ == 16).Select(
                pItem => MakeDok(pItem)).ToList();

            // Expense reversals become cancelled rows through MakeDokStorno.
            var vBuchungenAusgabeStorno =
                AppData.BuchungList.Where(pX => pX.Typ == (int)BuchungTyp.AusgabeRegStorno).Select(
                    pItem => MakeDokStorno(pItem)).ToList();

            // Union combines the five lists. The final order is by Datum, newest first, which is
            // why MoveCurrentToFirst picks the newest row.
            var vDataList = vDok.Union(vBuchungen).Union(vBuchungen2).Union(vBuchungenausgabe).Union(vBuchungenAusgabeStorno).OrderByDescending(pX => pX.Datum);
            return vDataList;
        }

        /// <summary>
        /// Builds a cancelled row from a reversal booking. Brutto is derived from Netto and the
        /// rate, with a null rate counted as 0: Netto 100 at 0.2 gives Brutto 120.
        /// </summary>
        private static Dokument MakeDokStorno(Buchung pItem)
        {
            var vDok = new Dokument
            {
                ID = System.Guid.NewGuid(),
                Status = (int)DokumentStatus.Storniert,
                Ust = pItem.Ust,
                Brutto = pItem.Netto * (1 + (pItem.Ust ?? 0)),
                Netto = pItem.Netto,
                GesamtUst = pItem.Brutto - pItem.Netto,
                Name = Localization.KassaUserControlResource.StornoAusgabe + ": " + pItem.Nummer,
                Referenz = pItem.Feld4,
                Datum = pItem.Datum,
                Nummer = pItem.Nummer,
                Betreff = AusgabeStornoK,
                Feld3 = pItem.Feld3,
                Feld5 = pItem.Feld5,
                Typ = (int)DokumentTyp.Registrierkasse,
                UStItemList = new List<UStItem>()
            };


            // Replaces the GesamtUst from the initializer with the difference of the derived
            // figures: 120 − 100 = 20.
            vDok.GesamtUst = vDok.Brutto - vDok.Netto;
            return vDok;
        }

        /// <summary>
        /// Builds an expense row with negative amounts, because the expense takes money out of the
        /// register. Netto 50 at 0.2 gives Netto −50, Brutto −60, Ust −0.2 and GesamtUst −10.
        /// </summary>
        private static Dokument MakeDok(Buchung pItem)
        {
            Dokument vDok;
            vDok = new Dokument
            {
                ID = System.Guid.NewGuid(),
                Status = (int)DokumentStatus.Bezahlt,
                Brutto = -pItem.Netto * (1 + (pItem.Ust ?? 0)),
                Netto = -pItem.Netto,
                Ust = -pItem.Ust,
                Name = Localization.KassaUserControlResource.Ausgabe + ": " + pItem.Nummer,
                Referenz = pItem.Text,
                Datum = pItem.Datum,
                Nummer = pItem.Nummer,
                Betreff = AusgabeK,
                Feld3 = pItem.Feld3,
                Feld5 = pItem.Feld5,
                Typ = (int)DokumentTyp.Registrierkasse,
                UStItemList = new List<UStItem>()
            };
            // GesamtUst is computed after the initializer, from the negative Brutto and Netto.
            vDok.GesamtUst = vDok.Brutto - vDok.Netto;

            return vDok;
        }


        /// <summary>
        /// Produkte aus Datenbank holen und ans Posten BindeListig binden
        /// </summary>
        private void DataBindProdukte()
        {
            // Products in descending Nummer order, with no filter.
            _produkteSolmeRelList.Load(AppData.ProduktList.OrderByDescending(pX => pX.Nummer));
        }


        /// <summary>
        ///  Postionen aus Datenbank holen und ans PositionenView Binden
        /// </summary>
        private void DataBindPositionenListe()
        {
            // With no current row the positions list is emptied instead of keeping the previous
            // row's positions.
            var vCurrentItem = GetCurrentDokument();
            _positionenSolmeRelList.Load(vCurrentItem != null ? vCurrentItem.PositionList : new List<Position>());
        }

        private async void BtnImportClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                // Asks for a text file whose lines are turned into positions.
                var vFileDialog = new OpenFileDialog()
                {
                    Filter = "txt|*.txt|" + SelroLor.Resources.Localization.Resources.AlleDateien + @"|*.*",
                    Title = Localization.KassaUserControlResource.BonImportieren
                };
                var vResult = vFileDialog.ShowDialog();
                // A null dialog result is treated as confirmed.
                if (vResult.GetValueOrDefault(true))
                {
                    // The button stays disabled while the import runs, and the finally block
                    // enables it again.
                    BtnImport.IsEnabled = false;
                    Mouse.OverrideCursor = Cursors.Wait;

                    string[] vLines = null;
                    // The file is read on a worker thread so the UI stays responsive.
                    await Task.Run(() => vLines = File.ReadAllLines(vFileDialog.FileName));
                    // An empty file ends the import; the finally block still resets the cursor and
                    // the button.
                    if (vLines.Length == 0)
                        return;
                    // Position creation from the lines also runs on a worker thread.
                    await Task.Run(() => SelroLor.DAL.PositionDal.CreatePositionsFromArray(vLines));


                    // The caches are refreshed before rebinding, then the newest row is selected
                    // and the position selection cleared.
                    await AppData.RefreshAsync(AppData.CacheToRefresh.Position, AppData.CacheToRefresh.Dokument,
                        AppData.CacheToRefresh.Produkt);
                    DataBindAll();
                    _view.MoveCurrentToFirst();
                    positonenListBox.SelectedItem = null;
                
                }
            }
            catch (Exception vExc)
            {

                // Import errors are only logged, not shown.
                Common.HandleException(vExc, true);
            }
            finally
            {
                Mouse.OverrideCursor = null;
                this.BtnImport.IsEnabled = true;
            }
        }

        #endregion

        #region Commands



        /// <summary>
        /// Neues Dokument mit ausgewiesenem Typ wird erstellt
        /// </summary>
        private async void BtnNewClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;


                // Clears the entry fields so the new receipt does not inherit the last position's
                // values.
                tbPositionName.EditValue = null;
                tbGesamtpreis.Text = string.Empty;
                tbMenge.EditValue = null;
                tbPreis.EditValue = null;
                tbRabatt.EditValue = null;
                cbUst.SelectedIndex = AppSettings.StandardUstIndex;
                tbBeschreibung.EditValue = null;

                // Creates a register document, refreshes the document cache and selects the newest
                // row.
                await DokumentDal.CreateAsync(DokumentTyp.Registrierkasse);
                await AppData.RefreshAsync(AppData.CacheToRefresh.Dokument);
                DataBindAll();
                _view.MoveCurrentToFirst();
                positonenListBox.SelectedItem = null;
                // Tab 2 makes the tab handler render the selected row.
                this.PanelsDocumentGroup.SelectedTabIndex = 2;

            }
            catch (Exception vExc)
            {
                Common.HandleException(vExc, true);
                Common.ShowExceptionMessageBox(vExc);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }



        }


        /// <summary>
        /// Oben ReportVorschau: Vorlage bearbeiten
        /// </summary>
        private void BtnEditVorlageDetailsClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                var vCurrent = GetCurrentDokument();
                // Deposits and withdrawals open their shared template in the designer; every other
                // row opens the register template.
                if (vCurrent.Betreff == EinlageK || vCurrent.Betreff == EntnahmeK)
                {
                    ReportHelper.LoadReportDesigner(AppSettings.RegistrierkasseVorlagePfadEntnahme.GetVorlagenPath(), Localization.KassaUserControlResource.Einlage + " - " + Localization.KassaUserControlResource.Entnahme, _currentReport.DataSource, _currentReport);
                }
                else
                    ReportHelper.LoadReportDesigner(DokumentTyp.Registrierkasse, _currentReport.DataSource);
                // Reloads the default template and renders the row again, so changes made in the
                // designer show up in the preview.
                InitReport();                
                RefreshReport(vCurrent);

            }
            catch (Exception vExc)
            {
                Common.HandleException(vExc, true);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Offene Bons Button Click
        /// </summary>
        private void BtnBonButtonClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                var vButton = pSender as Button;
                if (vButton!=null)
                {
                    // The boxed Guid in Tag is unboxed as Guid?. An ID missing from the list makes
                    // MoveCurrentTo(null) clear the current row.
                    var vId = vButton.Tag as Guid?;
                    _view.MoveCurrentTo(_solmeRelList.FirstOrDefault(pX => pX.ID == vId));
                    // Reloads the positions and renders the chosen receipt.
                    DataBindPositionenListe();
                    RefreshReport(GetCurrentDokument());
                }
            }
            catch (Exception vExc)
            {
                Common.HandleException(vExc, true);
                Common.ShowExceptionMessageBox(vExc);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }


        /// <summary>
        /// Alle Produkte werden angezeigt, der Suchtext wird geleert
        /// </summary>
        private void BtnAlleClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;

                // Clearing the search text resets the product list through the search box's change
                // handler.
                tbProdukteSearch.Text = string.Empty;

            }
            catch (Exception vExc)
            {
                Common.HandleException(vExc, true);
                Common.ShowExceptionMessageBox(vExc);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        private async void BtnEntnahmeClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                // The dialog receives the sum of GesamtPreisBrutto over all rows in the list.
                var vWindow = new Forms.EntnahmeWindow(Forms.EntnahmeWindowStatus.Entnahme, _solmeRelList.Sum(pX=>pX.GesamtPreisBrutto));
                // A cancelled or closed dialog (false or null) books nothing.
                if (vWindow.ShowDialog() ?? false)
                {
                    Mouse.OverrideCursor = Cursors.Wait;
                    var vBuchung = BuchungDal.CreateDefault(BuchungTyp.EntnahmeRegKasse);
                    // The booking takes the running register number, which is incremented and
                    // saved after the booking is created. Withdrawals, deposits, expenses and
                    // expense reversals all share this counter.
                    vBuchung.Nummer = AppSettings.RegistrierkasseNummer;
                    vBuchung.Datum = DateTime.Now;
                    // The money moves from the register account to the withdrawal account.
                    vBuchung.Konto = AppSettings.RegKassenKontonummerEntnahme;
                    vBuchung.GKonto = AppSettings.RegKassenKontonummer;
                    vBuchung.Text = vWindow.Kommentar;
                    vBuchung.Feld5 = vWindow.Zahlart;
                    // The amount is stored negative with no VAT, so the withdrawal row built from
                    // it shows a negative figure.
                    vBuchung.Netto = -vWindow.Betrag;
                    vBuchung.Ust = 0;
                    vBuchung.BelegDatum = DateTime.Now;
                    BuchungDal.Create(vBuchung, false);
                    AppSettings.RegistrierkasseNummer++;
                    AppSettings.Save();
                    // After a full cache refresh the lists are rebuilt and the newest row,
                    // normally this booking, is selected.
                    await AppData.RefreshAll();
                    DataBindAll();
                    _view.MoveCurrentToFirst();
                    this.PanelsDocumentGroup.SelectedTabIndex = 2;
                    // Renders the selected row and prints it right away.
                    RefreshReport(GetCurrentDokument());
                    PrintHelper.Print(_currentReport);

                }

            }
            catch (Exception vExc)
            {
                Common.HandleException(vExc, true);
                Common.ShowExceptionMessageBox(vExc);
            }
            finally
            {
                Mouse.OverrideCursor = null;

            }
        }

        /// <summary>
        /// Eine Ausgabe wird dem Kassenbericht hinzugefügt.
        /// </summary>
        private async void BtnAusgabeClick(object pSender, RoutedEventArgs pE)
        {

            try
            {

                var vWindow = new Forms.EntnahmeWindow(Forms.EntnahmeWindowStatus.Ausgabe, _solmeRelList.Sum(pX => pX.GesamtPreisBrutto));
                if (vWindow.ShowDialog() ?? false)
                {
                    Mouse.OverrideCursor = Cursors.Wait;
                    var vBuchung = BuchungDal.CreateDefault(BuchungTyp.AusgabeRegKasse);
                    vBuchung.Nummer = AppSettings.RegistrierkasseNummer;
                    vBuchung.Datum = DateTime.Now;
                    // The account for an expense comes from the dialog, unlike withdrawals and
                    // deposits.
                    vBuchung.Konto = vWindow.Konto;
                    vBuchung.GKonto = AppSettings.RegKassenKontonummer;
                    vBuchung.Text = vWindow.Kommentar;
                    vBuchung.Feld5 = vWindow.Zahlart;
                    // The net amount is stored positive; MakeDok turns the sign around for
                    // display.
                    vBuchung.Netto = vWindow.Betrag;
                    vBuchung.UstBetrag = vWindow.USt;
                    // The stored rate is VAT amount divided by net amount: a VAT of 20 on 100
                    // gives 0.2.
                    vBuchung.Ust = Helpers.Divide(vWindow.USt, vWindow.Betrag, 0);
                    vBuchung.BelegDatum = DateTime.Now;
                    BuchungDal.Create(vBuchung, false);
                    AppSettings.RegistrierkasseNummer++;
                    AppSettings.Save();
                    await AppData.RefreshAll();
                    DataBindAll();
                    _view.MoveCurrentToFirst();
                    this.PanelsDocumentGroup.SelectedTabIndex = 2;
                    RefreshReport(GetCurrentDokument());
                    PrintHelper.Print(_currentReport);

                }

            }
            catch (Exception vExc)
            {
                Common.HandleException(vExc, true);
                Common.ShowExceptionMessageBox(vExc);
            }
            finally
            {
                Mouse.OverrideCursor = null;

            }
        }


        private async void BtnEinlageClick(object pSender, RoutedEventArgs pE)
        {

            try
            {
                // A deposit uses the same dialog and accounts as a withdrawal.
                var vWindow = new Forms.EntnahmeWindow(Forms.EntnahmeWindowStatus.Einlage, _solmeRelList.Sum(pX=>pX.GesamtPreisBrutto));
                if (vWindow.ShowDialog() ?? false)
                {
                    Mouse.OverrideCursor = Cursors.Wait;
                    var vBuchung = BuchungDal.CreateDefault(BuchungTyp.EinlageRegKasse);
                    vBuchung.Nummer = AppSettings.RegistrierkasseNummer;
                    vBuchung.Datum = DateTime.Now;
                    vBuchung.Konto = AppSettings.RegKassenKontonummerEntnahme;
                    vBuchung.GKonto = AppSettings.RegKassenKontonummer;
                    vBuchung.Text = vWindow.Kommentar;
                    vBuchung.Feld5 = vWindow.Zahlart;
                    // The net amount is stored positive, with no VAT.
                    vBuchung.Netto = vWindow.Betrag;
                    vBuchung.Ust = 0;
                    vBuchung.BelegDatum = DateTime.Now;
                    BuchungDal.Create(vBuchung, false);
                    AppSettings.RegistrierkasseNummer++;
                    AppSettings.Save();
                    await AppData.RefreshAll();
                    DataBindAll();
                    _view.MoveCurrentToFirst();
                    this.PanelsDocumentGroup.SelectedTabIndex = 2;
                    RefreshReport(GetCurrentDokument());
                    PrintHelper.Print(_currentReport);
                }

            }
            catch (Exception vExc)
            {
                Common.HandleException(vExc, true);
                Common.ShowExceptionMessageBox(vExc);
            }
            finally
            {
                Mouse.OverrideCursor = null;

            }
        }

        #region Stornierung
        private async void BtnStornoClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                var vCurrent = GetCurrentDokument();
                // Nothing happens with no current row or for an already cancelled row. Expense
                // reversal rows are always cancelled, so they stop here.
                if (vCurrent == null || vCurrent.Status == (int) DokumentStatus.Storniert) return;
                // Deposits and withdrawals cannot be cancelled; a message says so.
                if (vCurrent.Betreff == EinlageK || vCurrent.Betreff == EntnahmeK)
                {
                    Windows.MessageBox.ShowInformation(Localization.KassaUserControlResource.inlagenEntnahmenUndAusgabenKönnenNichtStoriertWerden, Localization.KassaUserControlResource.KeinStornoMöglich);
                    return;
                }

                // The start receipt is recognized by its Referenz matching the localized
                // start-receipt text.
                if (vCurrent.Referenz == Localization.KassaUserControlResource.Startbeleg)
                {
                    Windows.MessageBox.ShowInformation(Localization.KassaUserControlResource.DerStartbelegKannNichtStorniertWerden, Localization.KassaUserControlResource.KeinStornoMöglich);
                    return;
                }

                // The user has to confirm the cancellation; the receipt number appears in the
                // question.
                if (Windows.MessageBox.ShowQuestion(string.Format(Localization.KassaUserControlResource.Bon0Stornieren, vCurrent.Nummer), Localization.KassaUserControlResource.Storno) != MessageBoxResult.Yes) return;

                // An expense row is cancelled only if Feld3 is null. StornoAusgabe fills Feld3, so
                // an expense is cancelled at most once, and later attempts do nothing.
                if (vCurrent.Betreff == AusgabeK)
                {
                    if (vCurrent.Feld3 == null)
                    {
                        //erste Stornierung

                        await StornoAusgabe(vCurrent);
                    }
                    //sonst eine STORnierung einer Stornierung, das kann nicht sein
                }
                else
                {

                    // Every other row goes through the receipt cancellation.
                    await StornoDokument(vCurrent);
                }


                // Rebinds the lists and returns to tab 1.
                DataBindAll();
                this.PanelsDocumentGroup.SelectedTabIndex = 1;
            }
            catch (Exception vExc)
            {
                Common.HandleException(vExc, true);
                Common.ShowExceptionMessageBox(vExc);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }


        private async Task StornoAusgabe(Dokument pDok)
        {

            // Expense rows have synthetic IDs, so the original booking is found by Nummer, booking
            // type and exact Datum.
            var vAusgabe = AppData.BuchungList.Where(pX => pX.Nummer == pDok.Nummer && pX.Typ == (int)BuchungTyp.AusgabeRegKasse && pX.Datum == pDok.Datum).ToList().FirstOrDefault();

            // If no matching booking is found, nothing is written.
            if (vAusgabe == null) return;

            var vStorno = BuchungDal.CreateDefault(BuchungTyp.AusgabeRegStorno);
            vStorno.Nummer = AppSettings.RegistrierkasseNummer;
            vStorno.Datum = DateTime.Now;
            // Konto and GKonto are swapped so the reversal posts in the opposite direction.
            vStorno.Konto = vAusgabe.GKonto;
            vStorno.GKonto = vAusgabe.Konto;
            vStorno.Text = Localization.KassaUserControlResource.StornoVonAusgabe + vAusgabe.Nummer;
            vStorno.Feld4 = Localization.KassaUserControlResource.StornoVonBon + vAusgabe.Nummer;
            vStorno.Feld5 = vAusgabe.Feld5; //von der Ursprungsausgabe
            // The net amount is copied unchanged and stays positive. The reversal row therefore
            // shows a positive figure against the negative expense row.
            vStorno.Netto = vAusgabe.Netto;
            vStorno.Ust = vAusgabe.Ust ?? 0;
            vStorno.BelegDatum = DateTime.Now;


            //von ursprungsausgabe
            vAusgabe.Feld4 = Localization.KassaUserControlResource.Stornobeleg + ": " + pDok.Name;
            // This mark on Feld3 is what BtnStornoClick checks before it cancels an expense.
            vAusgabe.Feld3 = vStorno.Nummer.ToString(); //markierung der Ausgabe

            // The reversal is created and the original booking updated before the shared counter
            // moves on.
            BuchungDal.Create(vStorno, false);
            BuchungDal.Update(vAusgabe);

            AppSettings.RegistrierkasseNummer++;
            AppSettings.Save();
            await AppData.RefreshAll();


        }

        private async Task StornoDokument(Dokument pDok)
        {
            
            // Multiplier that turns the copied amounts into their negatives.
            const int vFactor = -1;

            //Stornodokument anlegen
            var vStorno = DokumentDal.Create(DokumentTyp.Registrierkasse);
            DokumentDal.CopyDokPlain(pDok, vStorno, DokumentTyp.Registrierkasse, true, true, false, false, false, true, true, false);
            vStorno.Referenz = Localization.KassaUserControlResource.StornoVon + pDok.Name;
            vStorno.SetStatus(DokumentStatus.Storniert);
            vStorno.Historie = vStorno.Historie + Helpers.GetFormatedDruckDatum();
            vStorno.LastDateChanged = DateTime.Now;

            // Prices are negated on every position except quantity corrections: 12 gross and 10
            // net become −12 and −10.
            foreach (var vPosition in vStorno.Position.Where(x=>x.Status != (int)PositionStatus.Mengenkorrektur))
            { //korrekturpositionen nicht, diese müssen so verstanden werden, dass der Preis der eigentlich gilt, ist. die werden später berechnet.
                vPosition.Brutto = vPosition.Brutto*vFactor;
                vPosition.Netto = vPosition.Netto*vFactor;
                vPosition.RenewPreise();
            }
            
            // Totals and the VAT list are recalculated from the negated positions.
            vStorno.Calc(true);
            vStorno.CalcUStItemList(true);

            // The cancellation goes to the DEP only when the original's Feld2 holds more than ten
            // characters; a null Feld2 counts as length 0.
            if ((pDok.Feld2?.Length??0) > 10)
            {

                RKHelper.WriteDokToDEP(vStorno); //Speichert das Stornodokument als eigenen DEP/JWS ab
            }

            // The cancellation document is saved after any DEP write.
            DokumentDal.Update(vStorno);

            //Prüft ob Rechnung gefunden wurde, falls ja, wird diese Storniert.
            //Vorerst wird nichts zurückgelegt in den Lagerbestand
            
            var vRechnung = AppData.DokumentList.FirstOrDefault(pX => pX.Name == pDok.Referenz);
            // GenerateRechnung sets the receipt's Referenz to the invoice name, and that is how
            // the invoice is found here.
            if (vRechnung != null)
            {
                // Only payments whose GKonto holds the receipt name are reversed; GenerateRechnung
                // puts the receipt name there.
                var vZahlungen = vRechnung.GetZahlungen();
                var vStornoZahlungen = vZahlungen.Where(pX=>pX.GKonto == pDok.Name);
                foreach (var vZahlung in vStornoZahlungen)
                {
                    // Each reversal is a copy with negated net amount, pointing at the
                    // cancellation document. It is numbered one past the count of payments read
                    // before the loop.
                    var vBuchung = vZahlung.CopyValuesInNewBuchung();

                    vBuchung.Netto = vBuchung.Netto*vFactor;
                    vBuchung.Beleg = vStorno.Name;
                    vBuchung.GKonto = vStorno.Name;
                    vBuchung.Text = Localization.KassaUserControlResource.Storno + " " + vStorno.Name;
                    vBuchung.Nummer = vZahlungen.Count + 1;

                    vRechnung.Buchungen.Add(vBuchung);
                    BuchungDal.Create(vBuchung, false);
                }

                // Payments are recalculated after the reversals have been added, and the invoice
                // is then saved.
                vRechnung.CalcZahlungen();

                await DokumentDal.UpdateAsync(vRechnung);
                // With an invoice, the original's reference is replaced by the cancellation name.
                // Without one, the text is appended to the existing reference.
                pDok.Referenz = Localization.KassaUserControlResource.Stornobeleg + ": " + vStorno.Name;
            }
            else
            {
                pDok.Referenz += @"Stornobeleg: " + vStorno.Name;
            }


            // The original is marked cancelled and gets a timestamp line in its history, formatted
            // with Constants.DefCul.
            pDok.SetStatus(DokumentStatus.Storniert);
            pDok.Historie = pDok.Historie + string.Format(Constants.DefCul, "\n{0:G} - {1} ", DateTime.Now, "Storniert");
            pDok.LastDateChanged = DateTime.Now;

            await DokumentDal.UpdateAsync(pDok);
            // After all caches have been refreshed, the cancellation document, not the original,
            // is rendered and printed.
            await AppData.RefreshAll();

            RefreshReport(vStorno);
            PrintHelper.Print(_currentReport);


        }
        #endregion

        #region Bon abschliessen und drucken
        /// <summary>
        /// Der Bon wird abgeschlossen. BON KASSE DRUCKEN
        /// </summary>
        private async void BtnAbschlussClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                var vDok = GetCurrentDokument();
                // With no current row nothing happens.
                if (vDok == null) return;
                // Marks the receipt paid, adds the print date to its history and stores the chosen
                // payment kind in Feld5.
                vDok.SetStatus(DokumentStatus.Bezahlt);
                vDok.Historie = vDok.Historie + Helpers.GetFormatedDruckDatum();
                vDok.LastDateChanged = DateTime.Now;
                vDok.Feld5 = cbZahlart.Text;
                
                // The DEP write comes before the database update. If it throws, the receipt is
                // neither saved nor printed.
                RKHelper.WriteDokToDEP(vDok); //Speichert den Beleg in die DEP/JWS

                DokumentDal.Update(vDok);
                await AppData.RefreshAsync(AppData.CacheToRefresh.Dokument);
                DataBindAll();
                // Rebinding replaces the list, so the receipt is found again by ID before it is
                // rendered.
                _view.MoveCurrentTo(_solmeRelList.FirstOrDefault(pX => pX.ID == vDok.ID));
                RefreshReport(GetCurrentDokument());



                // The archive PDF is named after the report's Name.
                _currentReport.ExportToPdf(_currentReport.Name.GetBackupBelegePath() + ".pdf"); //Hier wird von der Kasse von jedem SOFORT EIN ArchivPDF abgespeichert
                // The cursor is reset before printing, so any print dialog shows a normal cursor.
                Mouse.OverrideCursor = null;
                PrintHelper.Print(_currentReport);
                // Returns to the list tab.
                this.PanelsDocumentGroup.SelectedTabIndex = 1;

            }
            catch (Exception vExc)
            {
                Common.HandleException(vExc, true);
                Common.ShowExceptionMessageBox(vExc);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }

        }

        #endregion

        #region DEP
        private void BtnExportDepClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                var vFileDialog = new SaveFileDialog
                {
                    Filter = "JSON|*.json|all files|*.*",
                    Title = "save dep file",
                    FileName = "Export-DEP.json"
                };

                var vResult = vFileDialog.ShowDialog();

                // A null dialog result is treated as confirmed.
                if (vResult.GetValueOrDefault(true))
                {
                    // The JSON is written by hand: one receipt group holding the signing
                    // certificate, an empty list of certification authorities and every DEP line
                    // as a quoted string, written as it is stored.
                    var vStream = (FileStream)vFileDialog.OpenFile();
                    var vWriter = new StreamWriter(vStream);
                    vWriter.WriteLine("{");
                    vWriter.WriteLine(@"  ""Belege-Gruppe"": [");
                    vWriter.WriteLine("    {");
                    vWriter.WriteLine("      \"Signaturzertifikat\":\"" + RKHelper.RegSigCert + "\",");
                    vWriter.WriteLine("      \"Zertifizierungsstellen\": [\"\"],");
                    vWriter.WriteLine("      \"Belege-kompakt\": [");
                    
                    // If the DEP file does not exist, the receipt array stays empty.
                    if (File.Exists(RKHelper.DEPPath))
                    {
                  
                        var vDepArray = File.ReadAllLines(RKHelper.DEPPath);

                        for (int vIndex = 0; vIndex < vDepArray.Length; vIndex++)
                        {
                            var vStringline = vDepArray[vIndex];
                            var vLastChars = ",";
                            // Every element except the last gets a trailing comma; three lines
                            // give commas after the first two.
                            if (vIndex == vDepArray.Length -1)
                            {
                                vLastChars = "";
                            }
                            vWriter.WriteLine("        \"" + vStringline + "\"" + vLastChars);
                        }


                    }
                    vWriter.WriteLine("      ]");
                    vWriter.WriteLine("    }");
                    vWriter.WriteLine("  ]");
                    vWriter.WriteLine("}");


                    // Flushes and closes the writer, then closes the stream.
                    vWriter.Flush();
                    vWriter.Close();
                    vStream.Close();

                }

            }
            catch (Exception vE)
            {
                // Any error is shown as the full exception text.
                Windows.MessageBox.ShowError(vE.ToString());
            }

        }
        private void BtnExportDep2Click(object pSender, RoutedEventArgs pE)
        {
            try
            {
                var vFileDialog = new SaveFileDialog();
                vFileDialog.Filter = "Txt|*.txt|all files|*.*";
                vFileDialog.Title = "save dep file";
                vFileDialog.FileName = "Export-DEP.txt";

                var vResult = vFileDialog.ShowDialog();

                if (vResult.GetValueOrDefault(true))
                {
                    var vStream = (FileStream)vFileDialog.OpenFile();
                    var vWriter = new StreamWriter(vStream);
                    
                    // Collects Feld3 of every listed row where it is not blank, in list order,
                    // newest first.
                    var vDepList = _solmeRelList.Where(pX => !string.IsNullOrWhiteSpace(pX.Feld3)).Select(pX => pX.Feld3).ToArray();

                    for (int vIndex = 0; vIndex < vDepList.Length; vIndex++)
                    {
                        // One value per line, written as it is stored.
                        vWriter.WriteLine(vDepList[vIndex]);
                    }


                    vWriter.Flush();
                    vWriter.Close();
                    vStream.Close();

                }


            }
            catch (Exception vE)
            {
                Windows.MessageBox.ShowError(vE.ToString());
            }

        }

        private void BtnExportContainerClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                var vFileDialog = new SaveFileDialog();
                vFileDialog.Filter = "JSON|*.json|all files|*.*";
                vFileDialog.Title = "save cmc file";
                vFileDialog.FileName = "Cryptical.json";

                var vResult = vFileDialog.ShowDialog();

                if (vResult.GetValueOrDefault(true))
                {
                    // Writes the AES key, the register serial and the signing certificate into one
                    // JSON document, keyed by the serial.
                    var vStream = (FileStream)vFileDialog.OpenFile();
                    var vWriter = new StreamWriter(vStream);
                    vWriter.WriteLine("{");
                    vWriter.WriteLine(@"  ""base64AESKey"": """ + RKHelper.RegKassenAes + "\",");
                    vWriter.WriteLine(@"  ""certificateOrPublicKeyMap"": {");
                    vWriter.WriteLine(@"     """ + RKHelper.RegKassenSerial + "\": {");
                    vWriter.WriteLine(@"     ""id"": """ + RKHelper.RegKassenSerial + "\",");
                    vWriter.WriteLine(@"     ""signatureDeviceType"": ""CERTIFICATE"",");
                    vWriter.WriteLine(@"     ""signatureCertificateOrPublicKey"": """ + RKHelper.RegSigCert + "\"");
                    vWriter.WriteLine("     }");
                    vWriter.WriteLine("  }");
                    vWriter.WriteLine("}");


                    vWriter.Flush();
                    vWriter.Close();
                    vStream.Close();

                    // Opens the written file with the program the shell associates with it.
                    Process.Start(new ProcessStartInfo(vFileDialog.FileName) { UseShellExecute = true });

                }


            }
            catch (Exception vE)
            {
                Windows.MessageBox.ShowError(vE.ToString());
            }

        }
        #endregion

        #region Bon an Kunde umwandeln

        /// <summary>
        /// Kopiert das Kassenbons ohne Datum des Kassenbons in eine Rechnung.
        /// </summary>
        private async void BtnRechnungClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                var vCurrentDok = GetCurrentDokument();
                if (vCurrentDok == null) return;

                // Open receipts cannot become invoices; only paid or cancelled ones can.
                if (vCurrentDok.Status == (int) (DokumentStatus.Offen))
                {
                    Windows.MessageBox.ShowInformation(Localization.KassaUserControlResource.EsKönnenNurVerbuchteOderStornierteBonsInEineRechnungKopiertWerden);
                    return;

                }
                // Deposits and withdrawals are refused with a message.
                if (vCurrentDok.Betreff == EinlageK || vCurrentDok.Betreff == EntnahmeK)
                {
                    Windows.MessageBox.ShowInformation(Localization.KassaUserControlResource.EinlagenUndEntnahmenKönnenNichtInEineRechnungKopiertWerden, Localization.KassaUserControlResource.KeinKopierenMöglich);
                    return;
                }


                Mouse.OverrideCursor = Cursors.Wait;


                // Builds the invoice, refreshes the settings cache, then asks the host to show the
                // invoices screen at the latest entry.
                await GenerateRechnung(vCurrentDok);


                await AppData.RefreshAsync(AppData.CacheToRefresh.Einstellung);
                var vEvent = new ShowEventsArgs()
                {
                    ControlType = ControlType.RechnungenControl,
                    RoutedEvent = LoadControl,
                    Action = ControlAction.ActionLetzte
                };
                RaiseEvent(vEvent);
            }
            catch (Exception vExc)
            {
                Common.HandleException(vExc, true);
                Common.ShowExceptionMessageBox(vExc);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }


        private static async Task GenerateRechnung(Dokument pDok)
        {
            // The invoice is a copy of the receipt; the flags passed to CopyDokPlain decide which
            // parts are copied.
            var vRechnung = DokumentDal.Create(DokumentTyp.Rechnung);

            DokumentDal.CopyDokPlain(pDok, vRechnung, DokumentTyp.Rechnung, true, false, false, false, false, false, true);
            //positionen wurden draussen verändert, die ust auf den Positionen kann dadurch ermittelt oder genullt werden
            vRechnung.Calc(true);

            // One cash payment, numbered 1 and dated like the invoice, posted to the register
            // account.
            var vZahlung = BuchungDal.CreateDefault(BuchungTyp.Bareinnahme);
            vZahlung.Nummer = 1;
            vZahlung.Datum = vRechnung.Datum;
            vZahlung.Konto = AppSettings.RegKassenKontonummer;
            // The receipt's name, by which cancelling the receipt finds this payment again.
            vZahlung.GKonto = pDok.Name;
            vZahlung.Text = Localization.KassaUserControlResource.Bareinnahme + ": " + pDok.Name + " - " + vRechnung.Name;
            // Invoice Brutto 120 gives a payment Netto of 120 with rate 0.
            vZahlung.Netto = vRechnung.Brutto; //Bei keiner Bezahlung ist die Rechnung Komplet UST
            vZahlung.Ust = 0;
            vZahlung.Dokument_ID = vRechnung.ID;
            BuchungDal.Create(vZahlung, false);
            // The booking cache is refreshed before CalcZahlungen recalculates the invoice's
            // payments.
            await AppData.RefreshAsync(AppData.CacheToRefresh.Buchung);
            vRechnung.CalcZahlungen();
            // The invoice takes over the receipt's status.
            vRechnung.SetStatus((DokumentStatus)pDok.Status.Value);
            vRechnung.Referenz = pDok.Name;
            // Steuernummer receives the localized duplicate notice with the receipt name filled
            // in.
            vRechnung.Steuernummer = string.Format(Localization.KassaUserControlResource.DuplikatImSinneDesUStGUmsatzsteuerIstAuf0Ausgewiesen, pDok.Name);
            pDok.Historie = pDok.Historie + string.Format(Constants.DefCul, "\n{0:G} - " + Localization.KassaUserControlResource.InRechnungKopiert, DateTime.Now);
            pDok.LastDateChanged = DateTime.Now;
            //Das Kassendokument wird auf Referenz, die neue Rechnung, gesetzt.
            pDok.Referenz = vRechnung.Name;
            // Both documents are saved: the receipt first, then the invoice.
            DokumentDal.Update(pDok);

            DokumentDal.Update(vRechnung);

        }


        #endregion
        
        #region Produkte  
        private void ProdukteListBox_OnSelectionChanged(object pSender, SelectionChangedEventArgs pE)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                // Copies the selected product into the entry fields. The search detaches this
                // handler while it reloads the list.
                MapProduktToControls(_produktView.CurrentItem as Produkt);
                produkteListBox.ScrollIntoView(produkteListBox.SelectedItem);
            }
            catch (Exception vExc)
            {
                Common.HandleException(vExc, true);
                Common.ShowExceptionMessageBox(vExc);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
            
        }

        private void ProdukteListBox2_OnSelectionChanged(object pSender, SelectionChangedEventArgs pE)
        {
            // Works only while tab 1 of lgMode is active; there, picking a product adds it at
            // once.
            if (lgMode.SelectedTabIndex != 1) return;
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                // The list is disabled and the handler detached during the add, so the selection
                // change below does not fire it again.
                produkteListBox2.IsEnabled = false;
                produkteListBox2.SelectionChanged -= ProdukteListBox2_OnSelectionChanged;
                // BtnPositionDazuClick is async void. The call returns at its first await, so the
                // handler is attached again and the list enabled before the position has been
                // stored.
                AddProduct(pE);
                // Clearing the shared product view deselects the product, so the same product can
                // be picked again.
                _produktView.MoveCurrentTo(null);
                produkteListBox2.SelectionChanged += ProdukteListBox2_OnSelectionChanged;

            }
            catch (Exception vExc)
            {
                Common.HandleException(vExc, true);
                Common.ShowExceptionMessageBox(vExc);
            }
            finally
            {
                produkteListBox2.IsEnabled = true;
                Mouse.OverrideCursor = null;
            }
            
        }

        private void ProdukteListBox_OnMouseDoubleClick(object pSender, MouseButtonEventArgs pE)
        {
            // Double-clicking a product adds it like the add button.
            AddProduct(pE);
        }

        private void AddProduct(RoutedEventArgs pE)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                var vDok = GetCurrentDokument();
                // Products are added only to an open document.
                if (vDok == null || vDok.Status != (int)DokumentStatus.Offen) return;
                MapProduktToControls(_produktView.CurrentItem as Produkt);
                // Calls the add handler directly after the product has been copied into the entry
                // fields.
                BtnPositionDazuClick(this, pE);
            }
            catch (Exception vExc)
            {
                Common.HandleException(vExc, true);
                Common.ShowExceptionMessageBox(vExc);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        private async void BtnPositionDazuClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                var vCurrentItem = GetCurrentDokument();
                if (vCurrentItem == null) return;

                var vProd = _produktView.CurrentItem as Produkt;
                // The selection handler is detached so that rebinding does not copy intermediate
                // positions into the fields. It is attached again just before the new position is
                // selected, so selecting it fills the fields.
                positonenListBox.SelectionChanged -= PositonenListBoxSelectionChanged;
                // Same rule as for barcode inserts: append when nothing is selected, otherwise
                // insert after the selection.
                var vCurrentIndex = positonenListBox.SelectedIndex;
                if (vCurrentIndex == -1)
                    vCurrentIndex = _positionenSolmeRelList.Count;
                else
                    vCurrentIndex++;

                Position vNewPos = PositionDal.CreateDefault(vCurrentItem, vCurrentIndex + 1);

                // Unlike the barcode path, prices and VAT come from the entry fields and the radio
                // buttons.
                MapPostionFromControls(vNewPos, vProd);

                await PositionDal.CreateAsync(vCurrentItem, vCurrentIndex + 1, vNewPos.Ustprozent, vNewPos);

                await AppData.RefreshAsync(AppData.CacheToRefresh.Position, AppData.CacheToRefresh.Dokument, AppData.CacheToRefresh.Produkt);
                DataBindAll();
                // The rebuilt list holds new rows, so the document is selected again by ID.
                _view.MoveCurrentTo(_solmeRelList.FirstOrDefault(pX => pX.ID == vCurrentItem.ID));
                positonenListBox.SelectedItem = null;
                positonenListBox.SelectionChanged += PositonenListBoxSelectionChanged;
                positonenListBox.SelectedItem = _positionenSolmeRelList.FirstOrDefault(pX => pX.ID == vNewPos.ID);
                if (positonenListBox.SelectedItem != null)
                    positonenListBox.ScrollIntoView(positonenListBox.SelectedItem);
                RefreshReport(GetCurrentDokument());
                // Focus returns to the name field for the next entry.
                Keyboard.Focus(tbPositionName);
                
                
            }
            catch (Exception vExc)
            {
                // Errors are only logged.
                Common.HandleException(vExc, true);
                
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        private async void BtnPositionNewClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                var vCurrentItem = GetCurrentDokument();
                if (vCurrentItem == null) return;

                positonenListBox.SelectionChanged -= PositonenListBoxSelectionChanged;

                var vCurrentIndex = positonenListBox.SelectedIndex;
                if (vCurrentIndex == -1)
                    vCurrentIndex = _positionenSolmeRelList.Count;
                else
                    vCurrentIndex++;

                // Creates an empty position with the standard VAT rate; CreateAsync returns it so
                // it can be selected afterwards.
                var vNewPosition = await PositionDal.CreateAsync(vCurrentItem, vCurrentIndex + 1, AppSettings.StandardUst, null);
                await AppData.RefreshAsync(AppData.CacheToRefresh.Position, AppData.CacheToRefresh.Dokument, AppData.CacheToRefresh.Produkt);
                DataBindAll();
                _view.MoveCurrentTo(_solmeRelList.FirstOrDefault(pX => pX.ID == vCurrentItem.ID));


                positonenListBox.SelectedItem = null;                
                positonenListBox.SelectionChanged += PositonenListBoxSelectionChanged;
                positonenListBox.SelectedItem = _positionenSolmeRelList.FirstOrDefault(pX => pX.ID == vNewPosition.ID);
                if (positonenListBox.SelectedItem != null)
                    positonenListBox.ScrollIntoView(positonenListBox.SelectedItem);

                RefreshReport(GetCurrentDokument());
                Keyboard.Focus(tbPositionName);

            }
            catch (Exception vExc)
            {
                Common.HandleException(vExc, true);

            }
            finally
            {
                Mouse.OverrideCursor = null;
            }

        }


        private async void BtnPositionDeleteClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                // The delete button stays disabled until the finally block.
                this.btnPositionDelete.IsEnabled = false;
                var vCurrentItem = GetCurrentDokument();
                if (vCurrentItem == null) return;

                var vCurrentItems = positonenListBox.SelectedItem as Position;
                if (vCurrentItems == null) return;

                // The deleted position's Index is remembered so the position now at that Index can
                // be selected. If none has it, the one with the highest Index is selected.
                var vOldPosIndex = vCurrentItems.Index;

                // Deletes the one selected position from the current document, then refreshes the
                // caches.
                PositionDal.Delete(new List<Position>() { vCurrentItems }, vCurrentItem);
                await AppData.RefreshAsync(AppData.CacheToRefresh.Position, AppData.CacheToRefresh.Produkt, AppData.CacheToRefresh.Dokument);
                DataBindAll();
                _view.MoveCurrentTo(_solmeRelList.FirstOrDefault(pX => pX.ID == vCurrentItem.ID));
                var vPositions = positonenListBox.ItemsSource.Cast<Position>().ToList();
                positonenListBox.SelectedItem = vPositions.FirstOrDefault(pX => pX.Index == vOldPosIndex);
                if (positonenListBox.SelectedItem == null)
                    positonenListBox.SelectedItem = vPositions.OrderBy(pX => pX.Index).LastOrDefault();

                // When no positions are left, the product selection is cleared as well.
                if (!vPositions.Any())
                    produkteListBox.SelectedItem = null;
                RefreshReport(GetCurrentDokument());
                Keyboard.Focus(tbPositionName);
            }
            catch (Exception vExc)
            {
                Common.HandleException(vExc, true);
            }
            finally
            {
                this.btnPositionDelete.IsEnabled = true;
                Mouse.OverrideCursor = null;
            }


        }

        private async void BtnPositionSaveClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                
                var vCurrentItem = GetCurrentDokument();
                if (vCurrentItem == null) return;

                // Changes are written into the selected position object itself before UpdateAsync
                // saves it.
                var vPosition = positonenListBox.SelectedItem as Position;
                if (vPosition == null) return;

                var vProd = _produktView.CurrentItem as Produkt;

                positonenListBox.SelectionChanged -= PositonenListBoxSelectionChanged;
                if (MapPostionFromControls(vPosition, vProd))
                {
                    await PositionDal.UpdateAsync(vPosition, DokumentTyp.Registrierkasse);
                    await AppData.RefreshAsync(AppData.CacheToRefresh.Position, AppData.CacheToRefresh.Dokument, AppData.CacheToRefresh.Produkt);
                }

                // Positions are loaded first; DataBindAll and the reselection then reload them
                // again through CurrentChanged.
                DataBindPositionenListe();
                DataBindAll();
                _view.MoveCurrentTo(_solmeRelList.FirstOrDefault(pX => pX.ID == vCurrentItem.ID));
                RefreshReport(GetCurrentDokument());

                //Die Position aus dem neuen Context holen
                positonenListBox.SelectedItem = null;
                positonenListBox.SelectionChanged += PositonenListBoxSelectionChanged;
                // The position is found again by ID in the reloaded list, and this time the
                // attached handler fills the fields.
                positonenListBox.SelectedItem = positonenListBox.ItemsSource.Cast<Position>().FirstOrDefault(pX => pX.ID == vPosition.ID);

                Keyboard.Focus(tbPositionName);

                // Debug trace after the save.
                Common.Dbg("BtnPositionSaveClick Start");
                
            }
            catch (Exception vExc)
            {
                Common.HandleException(vExc, true);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        private void PositonenListBoxSelectionChanged(object pSender, SelectionChangedEventArgs pE)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                // The list box and the positions view share their selection, so the view's current
                // item is the clicked position.
                MapPostionToControls(_positonenView.CurrentItem as Position);
            }
            catch (Exception vExc)
            {
                Common.HandleException(vExc, true);
                Common.ShowExceptionMessageBox(vExc);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }

        }
        #endregion


        /// <summary>
        /// Report anzeigen
        /// </summary>
        private async void BtnGo(object pSender, RoutedEventArgs pE)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                // The settings cache is refreshed first, then the chosen report is built and
                // rendered into the reports preview.
                await AppData.RefreshAsync(AppData.CacheToRefresh.Einstellung);
                var vReport = GetReport(CurrentReportFullName);
                Common.Dbg("Listendruck 1");
                vReport.CreateDocument(false);
                Common.Dbg("Listendruck 2");
            }
            catch (Exception vExc)
            {
                Common.HandleException(vExc, true);
                // Any failure is reported as a template that could not be opened, naming the
                // template.
                Windows.MessageBox.ShowError(string.Format(Localization.KundenResource.CannotOpenTemplate, CurrentReportFullName), Localization.KundenResource.ErrorOpenTheTemplate);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        private void BtnImportVorlagenClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                // Restores templates through a dialog, then fills the template list again.
                ZipHelper.RestoreVorlagenDialog(Window.GetWindow(this));
                InitReportCb();
            }
            catch (Exception vExc)
            {
                Common.HandleException(vExc, true);
                Common.ShowExceptionMessageBox(vExc);
            }
        }
        private void InitReportCb()
        {
            
            var vOlditem = cbReportName.SelectedItem;
            // Lists the templates matching "Report-Kasse*.repx" and removes the prefix, so
            // CurrentReportFullName can put it back.
            var vReportList = ReportHelper.GetDokumentReports("Report-Kasse*.repx");
            for (int vIndex = 0; vIndex < vReportList.Count; vIndex++)
            {
                vReportList[vIndex] = vReportList[vIndex].Replace("Report-", "");
            }
            cbReportName.ItemsSource = vReportList;
            // The earlier choice is kept by comparing text. If it is gone, the combo ends up with
            // no selection. On first fill the first template is selected.
            if (vOlditem != null)
            {
                cbReportName.SelectedItem = vReportList.FirstOrDefault(pX => pX.ToNullString() == vOlditem.ToNullString());
            }
            else
            {
                cbReportName.SelectedItem = vReportList.FirstOrDefault();
            }
            
        }

        /// <summary>
        /// Report editieren Report Vorlage
        /// </summary>
        private async void BtnEditVorlageClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                await AppData.RefreshAsync(AppData.CacheToRefresh.Einstellung);

                // The designer receives data for the chosen date range. The report is rendered
                // again afterwards and the list refreshed, because the designer may have saved
                // templates.
                ReportHelper.LoadReportDesigner(CurrentReportFullName.GetVorlagenPath(), CurrentReportName, GetDataSource(CurrentReportFullName));
                GetReport(CurrentReportFullName).CreateDocument(false);
                InitReportCb();
            }
            catch (Exception vExc)
            {
                Common.HandleException(vExc, true);
                Windows.MessageBox.ShowError(string.Format(Localization.KundenResource.CannotOpenTemplate, CurrentReportFullName), Localization.KundenResource.ErrorOpenTheTemplate);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        private async void SendMailClick(object pSender, SendMailRoutedEventArgs pE)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                // Only an XtraReport from the reports preview is sent; anything else ends the
                // handler.
                var vReport = reportsVorschau.GetReport();
                DevExpress.XtraReports.UI.XtraReport vReportObj = vReport as DevExpress.XtraReports.UI.XtraReport;
                if (vReportObj == null) return;
                // The PDF goes to the work folder under the report's name and is attached to a
                // mail dialog with that name as subject.
                var vFilePath = (vReport.Name +".pdf").GetWorkPath();
                vReportObj.ExportToPdf(vFilePath);

                var vMsg = new MapiMailMessage(vReport.Name)
                {
                    Subject = vReport.Name,
                    Files = { vFilePath }
                };
                await vMsg.ShowDialog();
            }
            catch (Exception vExc)
            {
                Common.HandleException(vExc, true);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }


        private ReportDokumentDataSource GetDataSource(string pReportName)
        {
            var vReportDataSource = new ReportDokumentDataSource();
            // Removes the prefix that CurrentReportFullName added.
            var vReportName = pReportName.Replace("Report-", "");

            var vDatumVon = cbDatumVon.EditValue as DateTime?;
            var vDatumBis = cbDatumBis.EditValue as DateTime?;

            // The end date counts as a whole day: with Bis at midnight, rows up to just before the
            // next midnight pass. Either empty combo leaves that side open. The rows are sorted
            // oldest first.
            var vDataList = GetDataSource().
                Where(pX =>
                 (vDatumVon == null || (vDatumVon <= pX.Datum)) &&
                 (vDatumBis == null || (vDatumBis.Value.AddDays(1) > pX.Datum))
                ).OrderBy(pX => pX.Datum).ToList();



            // Only names starting with "Kasse" get rows; any other name gives an empty data
            // source.
            if (vReportName.StartsWith("Kasse"))
            {
                foreach (var vDok in vDataList)
                {
                    var vReportDok = vDok.GenerateReportDokument(true);

                    vReportDataSource.Add(vReportDok);
                }
            }

            return vReportDataSource;
        }


        /// <summary>
        /// Daten für Excel export
        /// </summary>
        private void BtnDatenexportClick(object pSender, RoutedEventArgs pE)
        {
            try
            {

                // The date combos only feed the file name, falling back to today; the export
                // itself takes every row of _view.
                object vDatumVon = cbDatumVon.EditValue ?? DateTime.Now.Date;
                object vDatumBis = cbDatumBis.EditValue ?? DateTime.Now.Date;

                var vFileName = $"{Localization.AusgabenUserControlResource.Buchungen} {vDatumVon:yyyyMMdd}-{vDatumBis:yyyyMMdd}.csv";
                _saveFileDialog.FileName = vFileName;
                var vResultDialog = _saveFileDialog.ShowDialog();
                // Here a null dialog result counts as cancel, unlike the import and DEP dialogs.
                if (vResultDialog.GetValueOrDefault(false))
                {

                    Mouse.OverrideCursor = Cursors.Wait;
                    // Header with eight semicolon-separated columns, in the order the values are
                    // appended below.
                    var vExportString = "Datum;Text;Netto;USt;Brutto;Gedruckt;Zahlart;Referenz" + Environment.NewLine;

                    var vList = _view.Cast<Dokument>().ToList();

                    foreach (var vItem in vList)
                    {
                        // Semicolons are removed from every value so no value can split a column.
                        vExportString += vItem.Datum.ToFormatString().Replace(";", "") + ";";
                        vExportString += vItem.Name.ToNullString().Replace(";", "") + ";";
                        vExportString += vItem.GesamtPreisNetto.ToNullString("n2").Replace(";", "") + ";";
                        vExportString += vItem.GesamtUst.ToNullString("n2").Replace(";", "") + ";";
                        vExportString += vItem.GesamtPreisBrutto.ToNullString("n2").Replace(";", "") + ";";
                        vExportString += vItem.Gedruckt.ToNullString("G").Replace(";", "") + ";";
                        vExportString += vItem.Feld5.ToNullString().Replace(";", "") + ";"; //Zahlungsart
                        
                        vExportString += vItem.Referenz.ToNullString().Replace(";", "") + Environment.NewLine;
                    }

                    var vFileFaktura = _saveFileDialog.FileName;
                    // The system's ANSI code page, not UTF-8.
                    File.WriteAllText(vFileFaktura, vExportString, CodePagesEncodingProvider.Instance.GetEncoding(System.Globalization.CultureInfo.CurrentCulture.TextInfo.ANSICodePage));
                    // Opens the folder that holds the file.
                    Process.Start(new ProcessStartInfo(Path.GetDirectoryName(vFileFaktura).ToNullString()) { UseShellExecute = true });

                }
            }
            catch (Exception vExc)
            {
                Common.HandleException(vExc, true);
                Common.ShowExceptionMessageBox(vExc);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Bedfindet Datenexport ganz unten CSV  speichern. 
        /// </summary>
        private readonly SaveFileDialog _saveFileDialog = new SaveFileDialog
        {
            Title = SelroLor.Resources.Localization.Resources.PleaseSelectTheExportFile,
            Filter = (@"CSV|*.csv|" + SelroLor.Resources.Localization.Resources.AlleDateien + @"|*.*")
        };

        #endregion

        #region Kunden

        #region Kundensuche

        /// <summary>
        /// DoubleClick auf den ListBoxEintrag. Listbox holt viel ins Detail.
        /// </summary>
        /// <param name="pSender"></param>
        /// <param name="pE"></param>
        private void KundenListBoxMouseDoubleClick(object pSender, MouseButtonEventArgs pE)
        {
            try
            {
                // A click on an item has the customer as DataContext, unlike the list box itself;
                // equal contexts mean the list's own surface was hit.
                var vOriginalSource = pE.OriginalSource as FrameworkElement;
                var vSource = pE.Source as FrameworkElement;
                //doubleclick auf Scrollviewer macht ne Endlosschleife, daher sperren
                if (vSource == null || vOriginalSource == null || vOriginalSource.DataContext == vSource.DataContext) return;


                Mouse.OverrideCursor = Cursors.Wait;
                // If the user declines to overwrite the document's customer data, nothing changes.
                if (!CheckOverwriteKunde(kundenListBox.SelectedItem as Kunde))
                    return;
                // The customer is copied into the fields and then saved to the document through
                // the save handler.
                MapKundeToControl();

                BtnSaveClick(pSender, pE);

                if (kundenListBox.SelectedItem != null)
                    kundenListBox.ScrollIntoView(kundenListBox.SelectedItem);
            }
            catch (Exception vExc)
            {
                Common.HandleException(vExc, true);
                Common.ShowExceptionMessageBox(vExc);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }


        private void TbKundenSearchEditValueChanged(object pSender, EditValueChangedEventArgs pE)
        {
            // Every edit filters the customer list again.
            SearchKundenInContext(tbKundenSearch.Text);
        }


        private void BtnKundenSearchClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;

                // Clearing the text shows all customers again through the search handler.
                tbKundenSearch.Text = string.Empty;
            }
            catch (Exception vExc)
            {
                Common.HandleException(vExc, true);
                Common.ShowExceptionMessageBox(vExc);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        #endregion

        #region Kundendetail

        /// <summary>
        /// Zeigt einen Overwrite bei dem der User gefragt wird, wenn Kundendaten überschrieben werden sollen.
        /// </summary>
        private bool CheckOverwriteKunde(Kunde pKunde)
        {

            // Without a selected customer, or without a current document, there is nothing to
            // overwrite and the answer is yes.
            if (pKunde == null)
                return true;

            var vCurrent = GetCurrentDokument();

            if (vCurrent == null)
                return true;

            // Asks only when the document already has a company or last name. The cursor is reset
            // so the question shows a normal cursor.
            if (!string.IsNullOrWhiteSpace(vCurrent.Firma) || !string.IsNullOrWhiteSpace(vCurrent.Nachname))
            {
                Mouse.OverrideCursor = null;
                return Windows.MessageBox.ShowQuestion(Localization.KassaUserControlResource.SindSieSicherDenBestehendenKundenZuÜberschreiben, Localization.KassaUserControlResource.KundenÜberschreiben) == MessageBoxResult.Yes;
            }

            return true;
        }


        /// <summary>
        /// Listbox Kundendetails
        /// </summary>
        private void MapKundeToControl()
        {
            var vKunde = kundenListBox.SelectedItem as Kunde;
            if (vKunde == null) return;


            // Remembers the customer ID; MapControlToDokument writes it onto the document.
            _tmpKundenId = vKunde.ID;
            tbAnrede.EditValue = vKunde.Anrede;
            tbTitel.EditValue = vKunde.Titel;
            tbVorname.EditValue = vKunde.Vorname;
            tbNachname.EditValue = vKunde.Nachname;
            tbFirma.EditValue = vKunde.Firma;
            tbAbteilung.EditValue = vKunde.Abteilung;

            tbAdrStrasse.EditValue = vKunde.AdrStrasse;
            tbAdrPlz.EditValue = vKunde.AdrPlz;
            tbAdrOrt.EditValue = vKunde.AdrOrt;
            tbAdrLand.EditValue = vKunde.AdrLand;
            tbAdrPostfach.EditValue = vKunde.AdrPostfach;
            tbKundenreferenz.EditValue = vKunde.Kundenreferenz;
        }

        /// <summary>
        /// KUNDENDETAILS in DOKUMENT Kunde werden aus control holen.
        /// </summary>
        private void MapControlToDokument(Dokument pDokument)
        {
            // Some fields are passed through CleanUp, others are copied as typed. KundeID is
            // whichever ID was last mapped, or null after the customer was removed.
            pDokument.Kundenreferenz = tbKundenreferenz.Text;
            pDokument.Anrede = tbAnrede.Text.CleanUp();
            pDokument.Titel = tbTitel.Text.CleanUp();
            pDokument.Vorname = tbVorname.Text.CleanUp();
            pDokument.Nachname = tbNachname.Text.CleanUp();
            pDokument.Firma = tbFirma.Text;
            pDokument.Abteilung = tbAbteilung.Text;

            pDokument.AdrStrasse = tbAdrStrasse.Text;
            pDokument.AdrPlz = tbAdrPlz.Text.CleanUp();
            pDokument.AdrOrt = tbAdrOrt.Text;
            pDokument.AdrLand = tbAdrLand.Text.CleanUp();
            pDokument.AdrPostfach = tbAdrPostfach.Text;
            pDokument.KundeID = _tmpKundenId;
        }


        /// <summary>
        /// Overidet DATEN aus dem Currentdokument für die ausgewählte KundenId
        /// </summary>
        private async void BtnKundenUebernahmeClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                var vCurrent = GetCurrentDokument();
                if (vCurrent == null) return;
                // Declining the overwrite question leaves the document untouched.
                if (!CheckOverwriteKunde(kundenListBox.SelectedItem as Kunde))
                    return;
                MapKundeToControl();
                await SaveDokument(vCurrent);
            }
            catch (Exception vExc)
            {
                Common.HandleException(vExc, true);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }


        /// <summary>
        /// Saved INFOS aus dem Control ins dokument
        /// </summary>
        private async Task SaveDokument(Dokument pCurrentItem)
        {
            // The document is the cached instance, so the rebuilt list shows the new values
            // without a cache refresh.
            MapControlToDokument(pCurrentItem);
            await DokumentDal.UpdateAsync(pCurrentItem);
            DataBindAll();
            _view.MoveCurrentTo(_solmeRelList.FirstOrDefault(pX => pX.ID == pCurrentItem.ID));
            RefreshReport(pCurrentItem);
        }

        /// <summary>
        /// Save in detail sichstem, das Dokument wird geupdated
        /// </summary>
        private async void BtnSaveClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                var vCurrent = GetCurrentDokument();
                // Nothing happens with no current document.
                if (vCurrent == null) return;
                Mouse.OverrideCursor = Cursors.Wait;
                await SaveDokument(vCurrent);
            }
            catch (Exception vExc)
            {
                Common.HandleException(vExc, true);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }


        /// <summary>
        /// OpenId is null when no customer is selected.
        /// </summary>
        private void BtnOpenKunde(object pSender, RoutedEventArgs pE)
        {
            try
            {
                // Opens the customer selected in the customer list in the customer screen.
                RaiseEvent(new ShowEventsArgs
                {
                    ControlType = ControlType.KundeControl,
                    Action = ControlAction.ActionOpen,
                    OpenId = (kundenListBox.SelectedItem as Kunde)?.ID,
                    RoutedEvent = LoadControl
                });
            }
            catch (Exception vExc)
            {
                Common.HandleException(vExc, true);
            }
        }


        /// <summary>
        /// Carries the customer ID from MapKundeToControl to MapControlToDokument. It starts null.
        /// </summary>
        private Guid? _tmpKundenId;

        #endregion

        #endregion




 


        private void BtnDeleteKundeClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                // Clears the customer fields and ID, then saves, which removes the customer data
                // from the document.
                if (!CheckOverwriteKunde(kundenListBox.SelectedItem as Kunde))
                    return;
                Mouse.OverrideCursor = Cursors.Wait;
                _tmpKundenId = null;
                tbAnrede.EditValue = null;
                tbTitel.EditValue = null;
                tbVorname.EditValue = null;
                tbNachname.EditValue = null;
                tbFirma.EditValue = null;
                tbAbteilung.EditValue = null;

                tbAdrStrasse.EditValue = null;
                tbAdrPlz.EditValue = null;
                tbAdrOrt.EditValue = null;
                tbAdrLand.EditValue = null;
                tbAdrPostfach.EditValue = null;
                tbKundenreferenz.EditValue = null;
                BtnSaveClick(pSender, pE);
            }
            catch (Exception vExc)
            {
                Common.HandleException(vExc, true);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        private void TbMengeEditValueChanged(object pSender, EditValueChangedEventArgs pE)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                if (DesignerProperties.GetIsInDesignMode(this))
                {
                    return;
                }
                // Reacts only to user edits of the quantity, like the VAT combo handler, and
                // recalculates a throwaway position.
                if (!tbMenge.IsKeyboardFocusWithin)
                    return;

                var vZeile = new Position();

                var vProd = _produktView.CurrentItem as Produkt;
                if (MapPostionFromControls(vZeile, vProd))
                {
                    MapPostionToControls(vZeile);
                }
            }
            catch (Exception vExc)
            {
                Common.HandleException(vExc, true);
                Common.ShowExceptionMessageBox(vExc);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }




        private void TbPreisEditValueChanged(object pSender, EditValueChangedEventArgs pE)
        {
            // Adding 1 to the rate gives the gross factor, as in MapPostionFromControls.
            const int vIndex = 1;

            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                if (DesignerProperties.GetIsInDesignMode(this))
                {
                    return;
                }
                // Reacts only while the user edits the price.
                if (!tbPreis.IsKeyboardFocusWithin)
                    return;

                var vZeile = new Position();

                var vProd = _produktView.CurrentItem as Produkt;
                if (MapPostionFromControls(vZeile, vProd))
                {

                    if (rbBrutto.IsChecked ?? false)
                    {
                        // Unlike MapPostionFromControls, this reads EditValue. A gross entry of 12
                        // at 0.2 gives a net of 10.
                        vZeile.Brutto = tbPreis.EditValue.ToDecimal();
                        vZeile.Netto = Helpers.Divide(vZeile.Brutto, vIndex + vZeile.Ustprozent, vZeile.Brutto);
                        vZeile.IstPreisBrutto = true;
                    }
                    else
                    {
                        vZeile.Netto = tbPreis.EditValue.ToDecimal();
                        // A net entry of 10 at 0.2 gives a gross of 12.
                        vZeile.Brutto = vZeile.Netto * (vIndex + vZeile.Ustprozent);
                        vZeile.IstPreisBrutto = false;
                    }

                    vZeile.RenewPreise();
                    MapPostionToControls(vZeile);
                }
            }
            catch (Exception vExc)
            {
                Common.HandleException(vExc, true);
                Common.ShowExceptionMessageBox(vExc);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        private void TbRabattEditValueChanged(object pSender, EditValueChangedEventArgs pE)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                if (DesignerProperties.GetIsInDesignMode(this))
                {
                    return;
                }
                // Reacts only while the user edits the discount.
                if (!tbRabatt.IsKeyboardFocusWithin)
                    return;

                var vZeile = new Position();
                var vProd = _produktView.CurrentItem as Produkt;
                if (MapPostionFromControls(vZeile, vProd))
                {
                    MapPostionToControls(vZeile);
                }
            }
            catch (Exception vExc)
            {
                Common.HandleException(vExc, true);
                Common.ShowExceptionMessageBox(vExc);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        private void rbBrutto_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                // Both radio buttons recalculate the fields in the newly chosen mode.
                BruttoNettoClick();
            }
            catch (Exception vExc)
            {
                Common.HandleException(vExc, true);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        private void rbNettoClick(object sender, RoutedEventArgs e)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                BruttoNettoClick();
            }
            catch (Exception vExc)
            {
                Common.HandleException(vExc, true);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }


        private void BruttoNettoClick()
        {
            // The price box is read in the newly chosen mode, so its figure stays and its meaning
            // changes: 10 shown as net becomes a gross of 10, net about 8.33 at 0.2.
            var vProd = _produktView.CurrentItem as Produkt;
            var vZeile = new Position();
            if (MapPostionFromControls(vZeile, vProd))
            {
                MapPostionToControls(vZeile);
            }
            else
            {
                // Shows the product again, which MapPostionFromControls's result would lead to if
                // it were false.
                if (vProd != null)
                    MapProduktToControls(vProd);
            }
            
        }


        #region  Layout


        /// <summary>
        /// Ausgabe und Speicherung des Gitterlayoutes
        /// </summary>
        public void SaveLayout()
        {
            try
            {
                // User settings are saved on every call; the grid layout only if
                // UserSettings.SaveLayout is set.
                UserSettings.Save();
                if (UserSettings.SaveLayout)
                    this.mainDataGrid.SaveLayoutToXml(KassaPageSettingsK.GetSettingsPath());
            }
            catch (Exception vExc)
            {
                Common.HandleException(vExc, true);
            }
        }

        /// <summary>
        /// Layout des Grids wieder herstellen
        /// </summary>
        private void RestoreLayout()
        {
            try
            {
                // Restores the layout only if the setting allows it and the file exists. Errors
                // are only logged.
                if (UserSettings.RestoreLayout)
                    if (File.Exists(KassaPageSettingsK.GetSettingsPath()))
                        this.mainDataGrid.RestoreLayoutFromXml(KassaPageSettingsK.GetSettingsPath());
            }
            catch (Exception vExc)
            {
                Common.HandleException(vExc, true);
            }
        }


        #endregion
    }
}
