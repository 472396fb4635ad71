using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using SelroLor.Berichte;
using SelroLor.Einstellungen;
using SelroLor.UdControls;
using DevExpress.Data.Filtering;
using DevExpress.Data.Linq;
using DevExpress.Data.Linq.Helpers;
using DevExpress.Office.Utils;
using DevExpress.Pdf;
using DevExpress.Utils;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Printing;
using DevExpress.Xpf.PivotGrid;
using DevExpress.Xpf.Ribbon;
using FakturaPlusDb;
using GemBox.Spreadsheet;
using SelroLor.UdControls.Account;
using System.ComponentModel;
using System.Windows.Threading;
using System.Windows.Interop;
using System.Runtime.Caching;
using System.Runtime.CompilerServices;
using System.Windows.Automation.Peers;
using SelroLor.Reports;
using DevExpress.Spreadsheet;
using DevExpress.XtraSpellChecker.Native;
using Document = FakturaPlusDb.Document;
using TextAlignment = System.Windows.TextAlignment;
using SelroLor.XtraReports;
using DevExpress.XtraRichEdit;
using DevExpress.XtraRichEdit.Layout;
using DevExpress.XtraSpellChecker;
using SelroLor.SubControls;
using Microsoft.Win32;

namespace SelroLor.UserControls
{
    public partial class DokumentUserControl : UserControl, INotifyPropertyChanged
    {
        public Document Document;

        public Position Position;

        public bool RecycleView;

        private Document _document;

        private bool _displaySpinner = true;
        private bool _initializing;
        private bool _documentInitializing;
        private bool _selectionChange;

        private string _name;

        /// <summary>
        /// Name, NeueKunde and ShowMenu notify on every assignment, even when the value is
        /// unchanged. The other properties notify only on a real change.
        /// </summary>
        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
                OnPropertyChanged();
            }
        }

        private bool _neueKunde;

        public bool NeueKunde
        {
            get { return _neueKunde; }
            set
            {
                _neueKunde = value;
                OnPropertyChanged();
            }
        }

        private bool _showMenu;

        public bool ShowMenu
        {
            get { return _showMenu; }
            set
            {
                _showMenu = value;
                OnPropertyChanged();
            }
        }

        private bool _showListPanel;

        public bool ShowListPanel
        {
            get { return _showListPanel; }
            set
            {
                _showListPanel = value;
                // UpdateMenuButtons runs before listeners are notified. The buttons therefore
                // already match the new value when PropertyChanged arrives.
                UpdateMenuButtons();

                OnPropertyChanged();
            }
        }

        public string AppDir { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        public virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private Kunde _selectedKundeItem;

        public Kunde SelectedKundeItem
        {
            get { return _selectedKundeItem; }
            set
            {
                // Reference comparison: assigning a different instance that holds equal data still
                // raises PropertyChanged.
                if (value != _selectedKundeItem)
                {
                    _selectedKundeItem = value;
                    OnPropertyChanged();
                }
            }
        }

        private Produkt _selectedProduktItem;

        public Produkt SelectedProduktItem
        {
            get { return _selectedProduktItem; }
            set
            {
                if (value != _selectedProduktItem)
                {
                    _selectedProduktItem = value;
                    OnPropertyChanged();
                }
            }
        }

        private Position _selectedPosition;
        public Position SelectedPosition
        {
            get { return _selectedPosition; }
            set
            {
                if (value != _selectedPosition)
                {
                    _selectedPosition = value;
                    OnPropertyChanged();
                }
            }
        }

        private DokumentTyp? _currentSelectedDokumentTyp;
        public DokumentTyp? CurrentSelectedDokumentTyp
        {
            get { return _currentSelectedDokumentTyp; }
            set
            {
                if (value != _currentSelectedDokumentTyp)
                {
                    _currentSelectedDokumentTyp = value;
                    OnPropertyChanged();
                }
            }
        }

        private String _positionenLabelVorlage;
        public String PositionenLabelVorlage
        {
            get { return _positionenLabelVorlage; }
            set
            {
                if (value != _positionenLabelVorlage)
                {
                    _positionenLabelVorlage = value;
                    OnPropertyChanged();
                }
            }
        }

        private String _tbFirmaLabelVorlage;
        public String TbFirmaLabelVorlage
        {
            get { return _tbFirmaLabelVorlage; }
            set
            {
                if (value != _tbFirmaLabelVorlage)
                {
                    _tbFirmaLabelVorlage = value;
                    OnPropertyChanged();
                }
            }
        }

        private String _tbVornameLabelVorlage;
        public String TbVornameLabelVorlage
        {
            get { return _tbVornameLabelVorlage; }
            set
            {
                if (value != _tbVornameLabelVorlage)
                {
                    _tbVornameLabelVorlage = value;
                    OnPropertyChanged();
                }
            }
        }

        private String _tbNachnameLabelVorlage;
        public String TbNachnameLabelVorlage
        {
            get { return _tbNachnameLabelVorlage; }
            set
            {
                if (value != _tbNachnameLabelVorlage)
                {
                    _tbNachnameLabelVorlage = value;
                    OnPropertyChanged();
                }
            }
        }

        private String _nummerLabelVorlage;
        public String NummerLabelVorlage
        {
            get { return _nummerLabelVorlage; }
            set
            {
                if (value != _nummerLabelVorlage)
                {
                    _nummerLabelVorlage = value;
                    OnPropertyChanged();
                }
            }
        }

        private string _registrierkasseText;
        public string RegistrierkasseText
        {
            get { return _registrierkasseText; }
            set
            {
                if (value != _registrierkasseText)
                {
                    _registrierkasseText = value;
                    OnPropertyChanged();
                }
            }
        }

        private bool _takeAlwaysAdress;
        public bool TakeAlwaysAdress
        {
            get { return _takeAlwaysAdress; }
            set
            {
                if (value != _takeAlwaysAdress)
                {
                    _takeAlwaysAdress = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// This collects the entries added by BackupEntity, in call order.
        /// </summary>
        List<Dokument_Status> _statusChanges = new List<Dokument_Status>();

        public DokumentUserControl()
        {
            InitializeComponent();

            // The history box is cleared after the handlers are attached. Its EditValueChanged
            // handler may therefore run during construction.
            tbHistorie.Text = string.Empty;
        }

        #region Layout

        internal DokumentUserControl DokumentControl;
        internal System.Windows.Controls.Image controlImage = new System.Windows.Controls.Image();
        internal TextBlock controlName = new TextBlock();
        internal DockLayoutManager mainManger = new DockLayoutManager();
        internal LayoutGroup panelsLayoutGroup = new LayoutGroup();
        internal DocumentGroup panelsDocumentGroup = new DocumentGroup();
        internal DocumentPanel dpHome = new DocumentPanel();
        internal DocumentPanel übersicht = new DocumentPanel();
        internal ComboBoxEdit cbDatumFilter = new ComboBoxEdit();
        internal DateEdit tbDatumVon = new DateEdit();
        internal DateEdit tbDatumBis = new DateEdit();
        internal TextEdit tbSearch = new TextEdit();
        internal Button BtnAlle = new Button();
        internal UmsatzStatusControl umsatzStatusUc = new UmsatzStatusControl();
        internal WrapPanel BtnDefaultPanel = new WrapPanel();
        internal Button btnNew = new Button();
        internal Button btnAlsBezahlt = new Button();
        internal TextBlock tbBtnAlsBezahlt = new TextBlock();
        internal Button btnAlsUnbezahlt = new Button();
        internal DevExpress.Xpf.Core.DropDownButton ddKopieren = new DevExpress.Xpf.Core.DropDownButton();
        internal BarButtonItem btnCancel = new BarButtonItem();
        internal BarButtonItem btnCancelDokument = new BarButtonItem();
        internal DevExpress.Xpf.Core.DropDownButton spKopieren = new DevExpress.Xpf.Core.DropDownButton();
        internal BarButtonItem miAngebot = new BarButtonItem();
        internal BarButtonItem miRechnung = new BarButtonItem();
        internal BarButtonItem miRechnung2 = new BarButtonItem();
        internal BarButtonItem miRechnung3 = new BarButtonItem();
        internal BarButtonItem miRechnung4 = new BarButtonItem();
        internal BarButtonItem miAuftrag = new BarButtonItem();
        internal BarButtonItem miLieferschein = new BarButtonItem();
        internal BarButtonItem miGutschrift = new BarButtonItem();
        internal BarButtonItem miBrief = new BarButtonItem();
        internal BarButtonItem miWareneingang = new BarButtonItem();
        internal BarButtonItem miOffenerAuftrag = new BarButtonItem();
        internal DevExpress.Xpf.Core.DropDownButton spPdfDruckEmail = new DevExpress.Xpf.Core.DropDownButton();
        internal BarButtonItem miPdf = new BarButtonItem();
        internal BarButtonItem miDrucken = new BarButtonItem();
        internal BarButtonItem miMail = new BarButtonItem();
        internal BarButtonItem miExportAssistent = new BarButtonItem();
        internal BarButtonItem miZugferd = new BarButtonItem();
        internal BarButtonItem miImportRechnungCsv = new BarButtonItem();
        internal BarButtonItem miExportDatev = new BarButtonItem();
        internal Button btnZahlung = new Button();
        internal Button btnProvision = new Button();
        internal Button btnMahnung = new Button();
        internal Button btnSchlussrechnung = new Button();
        internal Button btnBestellung = new Button();
        internal Button btnSerienBrief = new Button();
        internal Button btnGobLock = new Button();
        internal Button btnDelete = new Button();
        internal Button btnAmazonImport = new Button();
        internal Button btnRecycle = new Button();
        internal WrapPanel wpRecyclePanel = new WrapPanel();
        internal Button btnRestore = new Button();
        internal Button btnDeletePhysically = new Button();
        internal GridControl mainDataGrid = new GridControl();
        internal TableView mainDataGridTableView = new TableView();
        internal GridColumn colId = new GridColumn();
        internal GridColumn colStatusIcon = new GridColumn();
        internal GridColumn colStatusGesperrt = new GridColumn();
        internal GridColumn colMahnstatus = new GridColumn();
        internal GridColumn colNummer = new GridColumn();
        internal GridColumn colName = new GridColumn();
        internal GridColumn colDatum = new GridColumn();
        internal GridColumn colJahr = new GridColumn();
        internal GridColumn colMonat = new GridColumn();
        internal GridColumn colBetreff = new GridColumn();
        internal GridColumn colBetrag = new GridColumn();
        internal GridColumn colOffenerBetrag = new GridColumn();
        internal GridColumn colOffeneSumme = new GridColumn();
        internal GridColumn colKundenBezeichnung = new GridColumn();
        internal GridColumn colAdresseGesamt = new GridColumn();
        internal GridColumn colAnredeTitleName = new GridColumn();
        internal GridColumn colNetto = new GridColumn();
        internal GridColumn colBrutto = new GridColumn();
        internal GridColumn colUst = new GridColumn();
        internal GridColumn colKundenreferenz = new GridColumn();
        internal GridColumn colFirma = new GridColumn();
        internal GridColumn colAnrede = new GridColumn();
        internal GridColumn colTitel = new GridColumn();
        internal GridColumn colVorname = new GridColumn();
        internal GridColumn colNachname = new GridColumn();
        internal GridColumn colAdrStrasse = new GridColumn();
        internal GridColumn colAdrPlz = new GridColumn();
        internal GridColumn colAdrOrt = new GridColumn();
        internal GridColumn colAdrLand = new GridColumn();
        internal GridColumn colSachbearbeiter = new GridColumn();
        internal GridColumn colReferenz = new GridColumn();
        internal GridColumn colFeld1 = new GridColumn();
        internal GridColumn colFeld2 = new GridColumn();
        internal GridColumn colFeld3 = new GridColumn();
        internal GridColumn colFeld4 = new GridColumn();
        internal GridColumn colFeld5 = new GridColumn();
        internal GridColumn colFeld6 = new GridColumn();
        internal GridColumn colFeld7 = new GridColumn();
        internal GridColumn colFeld8 = new GridColumn();
        internal GridColumn colZahl1 = new GridColumn();
        internal GridColumn colZahl2 = new GridColumn();
        internal GridColumn colZahl3 = new GridColumn();
        internal GridColumn colZahl4 = new GridColumn();
        internal GridColumn colZahl5 = new GridColumn();
        internal GridColumn colDatum1 = new GridColumn();
        internal GridColumn colDatum2 = new GridColumn();
        internal GridColumn colDatum3 = new GridColumn();
        internal GridColumn colKundeFeld1 = new GridColumn();
        internal GridColumn colKundeFeld2 = new GridColumn();
        internal GridColumn colKundeFeld3 = new GridColumn();
        internal GridColumn colKundeFeld4 = new GridColumn();
        internal GridColumn colKundeFeld5 = new GridColumn();
        internal GridColumn colKundeFeld6 = new GridColumn();
        internal GridColumn colKundeFeld7 = new GridColumn();
        internal GridColumn colKundeFeld8 = new GridColumn();
        internal GridColumn colKundeZahl1 = new GridColumn();
        internal GridColumn colKundeZahl2 = new GridColumn();
        internal GridColumn colKundeZahl3 = new GridColumn();
        internal GridColumn colKundeZahl4 = new GridColumn();
        internal GridColumn colKundeZahl5 = new GridColumn();
        internal GridColumn colKundeDatum1 = new GridColumn();
        internal GridColumn colKundeDatum2 = new GridColumn();
        internal GridColumn colKundeDatum3 = new GridColumn();
        internal GridColumn colNextmahnung = new GridColumn();
        internal GridColumn colLeistungsdatum = new GridColumn();
        internal GridColumn colLeistungsdatumBis = new GridColumn();
        internal GridColumn colZahldatum = new GridColumn();
        internal GridColumn colGedruckt = new GridColumn();
        internal GridColumn colPdfErstellt = new GridColumn();
        internal GridColumn colEmailVersandt = new GridColumn();
        internal GridColumn colKeineUSt = new GridColumn();
        internal GridColumn colUid = new GridColumn();
        internal GridColumn colAbteilung = new GridColumn();
        internal GridColumn colLiefStrasse = new GridColumn();
        internal GridColumn colLiefPlz = new GridColumn();
        internal GridColumn colLiefOrt = new GridColumn();
        internal GridColumn colLiefPostfach = new GridColumn();
        internal GridColumn colLiefLand = new GridColumn();
        internal GridColumn colGobGeperrt = new GridColumn();
        internal DocumentPanel details = new DocumentPanel();
        internal DockLayoutManager DokumentDockLayoutManager = new DockLayoutManager();
        internal LayoutGroup lcName = new LayoutGroup();
        internal TextBlock tbDokumentTypName = new TextBlock();
        internal StackPanel sbNeuSaveButton = new StackPanel();
        internal LayoutGroup lcTab = new LayoutGroup();
        internal DocumentGroup dgSteps = new DocumentGroup();
        internal DocumentPanel dpStepKunde = new DocumentPanel();
        internal DockLayoutManager dlKundeManager = new DockLayoutManager();
        internal TextEdit tbFirma = new TextEdit();
        internal TextEdit tbAbteilung = new TextEdit();
        internal DevExpress.Xpf.Core.DropDownButton dropDownKunde = new DevExpress.Xpf.Core.DropDownButton();
        internal BarButtonItem btnKundeEdit = new BarButtonItem();
        internal BarButtonItem btnKundeNew = new BarButtonItem();
        internal BarButtonItem btnKundeOpen = new BarButtonItem();
        internal BarButtonItem btnKundeZuordnungRemove = new BarButtonItem();
        internal BarButtonItem btnKundeZuordnungAdd = new BarButtonItem();
        internal ComboBoxEdit tbAnrede = new ComboBoxEdit();
        internal ComboBoxEdit tbTitel = new ComboBoxEdit();
        internal TextEdit tbVorname = new TextEdit();
        internal TextEdit tbNachname = new TextEdit();
        internal LayoutGroup KundeTabControl = new LayoutGroup();
        internal LayoutControlItem lcAdrStrasse = new LayoutControlItem();
        internal TextEdit tbAdrStrasse = new TextEdit();
        internal TextEdit tbAdrPostfach = new TextEdit();
        internal ComboBoxEdit tbAdrPlz = new ComboBoxEdit();
        internal ComboBoxEdit tbAdrOrt = new ComboBoxEdit();
        internal ComboBoxEdit tbAdrLand = new ComboBoxEdit();
        internal LayoutGroup tabLieferAdresse = new LayoutGroup();
        internal TextEdit tbLiefPostfach = new TextEdit();
        internal TextEdit tbLiefStrasse = new TextEdit();
        internal ComboBoxEdit tbLiefPlz = new ComboBoxEdit();
        internal ComboBoxEdit tbLiefOrt = new ComboBoxEdit();
        internal ComboBoxEdit tbLiefLand = new ComboBoxEdit();
        internal CheckEdit tbLiefIstAdr = new CheckEdit();
        internal TextEdit tbKundenreferenz = new TextEdit();
        internal CheckEdit tbKeineUSt = new CheckEdit();
        internal TextEdit tbUid = new TextEdit();
        internal TextBlock tbKundeName = new TextBlock();
        internal LayoutControlItem lcKundeFeld1 = new LayoutControlItem();
        internal ComboBoxEdit cbKundeFeld1 = new ComboBoxEdit();
        internal LayoutControlItem lcKundeZahl1 = new LayoutControlItem();
        internal TextEdit tbKundeZahl1 = new TextEdit();
        internal LayoutControlItem lcKundeFeld2 = new LayoutControlItem();
        internal ComboBoxEdit cbKundeFeld2 = new ComboBoxEdit();
        internal LayoutControlItem lcKundeZahl2 = new LayoutControlItem();
        internal TextEdit tbKundeZahl2 = new TextEdit();
        internal LayoutControlItem lcKundeFeld3 = new LayoutControlItem();
        internal ComboBoxEdit cbKundeFeld3 = new ComboBoxEdit();
        internal LayoutControlItem lcKundeZahl3 = new LayoutControlItem();
        internal TextEdit tbKundeZahl3 = new TextEdit();
        internal LayoutControlItem lcKundeFeld4 = new LayoutControlItem();
        internal ComboBoxEdit cbKundeFeld4 = new ComboBoxEdit();
        internal LayoutControlItem lcKundeZahl4 = new LayoutControlItem();
        internal TextEdit tbKundeZahl4 = new TextEdit();
        internal LayoutControlItem lcKundeFeld5 = new LayoutControlItem();
        internal ComboBoxEdit cbKundeFeld5 = new ComboBoxEdit();
        internal LayoutControlItem lcKundeZahl5 = new LayoutControlItem();
        internal TextEdit tbKundeZahl5 = new TextEdit();
        internal LayoutControlItem lcKundeFeld6 = new LayoutControlItem();
        internal ComboBoxEdit cbKundeFeld6 = new ComboBoxEdit();
        internal LayoutControlItem lcKundeFeld7 = new LayoutControlItem();
        internal ComboBoxEdit cbKundeFeld7 = new ComboBoxEdit();
        internal LayoutControlItem lcKundeFeld8 = new LayoutControlItem();
        internal ComboBoxEdit cbKundeFeld8 = new ComboBoxEdit();
        internal TextBlock tbKundeListBoxLabel = new TextBlock();
        internal TextEdit tbKundeSearch = new TextEdit();
        internal Button btnSortKundeHinauf = new Button();
        internal Button btnSortKundeHinunter = new Button();
        internal KundeListBox KundeListBox = new KundeListBox();
        internal DocumentPanel dpStepProdukt = new DocumentPanel();
        internal ScrollViewer ProduktScrollViewer = new ScrollViewer();
        internal DockLayoutManager dlProduktManager = new DockLayoutManager();
        internal ListBox positionenLb = new ListBox();
        internal TextEdit tbPositionName = new TextEdit();
        internal TextEdit tbAufmasz = new TextEdit();
        internal TextEdit tbMenge = new TextEdit();
        internal TextEdit tbPreis = new TextEdit();
        internal ComboBoxEdit cbUst = new ComboBoxEdit();
        internal TextEdit tbRabatt = new TextEdit();
        internal ComboBoxEdit tbEinheit = new ComboBoxEdit();
        internal TextBlock tbGesamtpreis = new TextBlock();
        internal LayoutGroup lgKalkulation = new LayoutGroup();
        internal TextBlock tbDeckungsbeitragInfo = new TextBlock();
        internal CheckBox ckKalkulation = new CheckBox();
        internal TextBlock tbEinkaufspreis = new TextBlock();
        internal TextEdit tbAufschlag = new TextEdit();
        internal TextBlock tbDeckungsbeitrag = new TextBlock();
        internal ComboBoxEdit tbHauptgruppe = new ComboBoxEdit();
        internal LayoutControlItem lcAlternativ = new LayoutControlItem();
        internal CheckBox ckAlternativ = new CheckBox();
        internal LayoutControlItem lcRtfText = new LayoutControlItem();
        internal LayoutGroup lgFelderMain = new LayoutGroup();
        internal LayoutControlItem lcPosFeld1 = new LayoutControlItem();
        internal ComboBoxEdit cbFeldPos1 = new ComboBoxEdit();
        internal LayoutControlItem lcPosZahl1 = new LayoutControlItem();
        internal TextEdit tbZahlPos1 = new TextEdit();
        internal LayoutControlItem lcPosFeld2 = new LayoutControlItem();
        internal ComboBoxEdit cbFeldPos2 = new ComboBoxEdit();
        internal LayoutControlItem lcPosZahl2 = new LayoutControlItem();
        internal TextEdit tbZahlPos2 = new TextEdit();
        internal LayoutControlItem lcPosFeld3 = new LayoutControlItem();
        internal ComboBoxEdit cbFeldPos3 = new ComboBoxEdit();
        internal LayoutControlItem lcPosZahl3 = new LayoutControlItem();
        internal TextEdit tbZahlPos3 = new TextEdit();
        internal LayoutControlItem lcPosFeld4 = new LayoutControlItem();
        internal ComboBoxEdit cbFeldPos4 = new ComboBoxEdit();
        internal LayoutControlItem lcPosZahl4 = new LayoutControlItem();
        internal TextEdit tbZahlPos4 = new TextEdit();
        internal LayoutControlItem lcPosFeld5 = new LayoutControlItem();
        internal ComboBoxEdit cbFeldPos5 = new ComboBoxEdit();
        internal LayoutControlItem lcPosZahl5 = new LayoutControlItem();
        internal TextEdit tbZahlPos5 = new TextEdit();
        internal LayoutControlItem lcPosFeld6 = new LayoutControlItem();
        internal ComboBoxEdit cbFeldPos6 = new ComboBoxEdit();
        internal LayoutControlItem lcPosFeld7 = new LayoutControlItem();
        internal ComboBoxEdit cbFeldPos7 = new ComboBoxEdit();
        internal LayoutControlItem lcPosFeld8 = new LayoutControlItem();
        internal ComboBoxEdit cbFeldPos8 = new ComboBoxEdit();
        internal TextEdit tbPosDatum1 = new TextEdit();
        internal LayoutControlItem lcDatum2 = new LayoutControlItem();
        internal TextEdit tbPosDatum2 = new TextEdit();
        internal LayoutControlItem lcDatum3 = new LayoutControlItem();
        internal TextEdit tbPosDatum3 = new TextEdit();
        internal TextEdit rtfProdukt = new TextEdit();
        internal Button BtnPositionDazu = new Button();
        internal Button BtnPositionNew = new Button();
        internal Button BtnPositionDelete = new Button();
        internal Button BtnPositionSave = new Button();
        internal TextEdit tbProduktSearch = new TextEdit();
        internal Button btnClearSearch = new Button();
        internal Button btnSortHinauf = new Button();
        internal Button btnSortHinunter = new Button();
        internal DevExpress.Xpf.Core.DropDownButton dropDownProdukt = new DevExpress.Xpf.Core.DropDownButton();
        internal BarButtonItem btnProduktdit = new BarButtonItem();
        internal BarButtonItem btnProduktZuordnungRemove = new BarButtonItem();
        internal BarButtonItem btnProduktZuordnungAdd = new BarButtonItem();
        internal BarButtonItem btnProduktNew = new BarButtonItem();
        internal BarButtonItem btnProduktOpen = new BarButtonItem();
        internal ProduktListBox ProduktListBox = new ProduktListBox();
        internal DocumentPanel dpStepTexte = new DocumentPanel();
        internal DockLayoutManager dlTexteManager = new DockLayoutManager();
        internal LayoutGroup lgNummerName = new LayoutGroup();
        internal TextEdit tbNummer = new TextEdit();
        internal TextEdit tbName = new TextEdit();
        internal LayoutGroup lgBetreff = new LayoutGroup();
        internal TextEdit tbBetreff = new TextEdit();
        internal LayoutControlItem lcTexteDatum = new LayoutControlItem();
        internal DateEdit tbDatum = new DateEdit();
        internal LayoutControlItem lcAddtionalDate = new LayoutControlItem();
        internal DateEdit tbNextmahnung = new DateEdit();
        internal LayoutControlItem lgZahlungen = new LayoutControlItem();
        internal Button btnZahlungenTexte = new Button();
        internal LayoutControlItem lgFälligBezahltAm = new LayoutControlItem();
        internal DateEdit tbZahldatum = new DateEdit();
        internal LayoutControlItem lcSachbearbeiter = new LayoutControlItem();
        internal ComboBoxEdit tbSachbearbeiter = new ComboBoxEdit();
        internal LayoutControlItem lcLeistungsdatum = new LayoutControlItem();
        internal DateEdit tbLeistungsdatum = new DateEdit();
        internal LayoutControlItem lcLeistungsdatumBis = new LayoutControlItem();
        internal DateEdit tbLeistungsdatumBis = new DateEdit();
        internal LayoutControlItem lcReferenz = new LayoutControlItem();
        internal TextEdit tbReferenz = new TextEdit();
        internal LayoutControlItem lgRabatte = new LayoutControlItem();
        internal Button btnRabatte = new Button();
        internal ComboBox cbKopftext = new ComboBox();
        internal RtfTextControl rtfKopftext = new RtfTextControl();
        internal ComboBox cbHaupttext = new ComboBox();
        internal RtfTextControl rtfHaupttext = new RtfTextControl();
        internal ComboBox cbExtratext = new ComboBox();
        internal RtfTextControl rtfExtratext = new RtfTextControl();
        internal ComboBox cbSchlusstext = new ComboBox();
        internal RtfTextControl rtfSchlusstext = new RtfTextControl();
        internal DocumentPanel dpStepKommentar = new DocumentPanel();
        internal DockLayoutManager dlKommentar = new DockLayoutManager();
        internal LayoutControlItem lcRegistrierkasse = new LayoutControlItem();
        internal Button btnRegkasseTexte = new Button();
        internal TextEdit tbKommentar = new TextEdit();
        internal TextEdit tbHistorie = new TextEdit();
        internal LayoutControlItem lcFeld1 = new LayoutControlItem();
        internal ComboBoxEdit tbFeld1 = new ComboBoxEdit();
        internal LayoutControlItem lcFeld2 = new LayoutControlItem();
        internal ComboBoxEdit tbFeld2 = new ComboBoxEdit();
        internal LayoutControlItem lcFeld3 = new LayoutControlItem();
        internal ComboBoxEdit tbFeld3 = new ComboBoxEdit();
        internal LayoutControlItem lcFeld4 = new LayoutControlItem();
        internal ComboBoxEdit tbFeld4 = new ComboBoxEdit();
        internal LayoutControlItem lcFeld5 = new LayoutControlItem();
        internal ComboBoxEdit tbFeld5 = new ComboBoxEdit();
        internal LayoutControlItem lcFeld6 = new LayoutControlItem();
        internal ComboBoxEdit tbFeld6 = new ComboBoxEdit();
        internal LayoutControlItem lcFeld7 = new LayoutControlItem();
        internal ComboBoxEdit tbFeld7 = new ComboBoxEdit();
        internal LayoutControlItem lcFeld8 = new LayoutControlItem();
        internal ComboBoxEdit tbFeld8 = new ComboBoxEdit();
        internal LayoutControlItem lcZahl1 = new LayoutControlItem();
        internal TextEdit tbZahl1 = new TextEdit();
        internal LayoutControlItem lcZahl2 = new LayoutControlItem();
        internal TextEdit tbZahl2 = new TextEdit();
        internal LayoutControlItem lcZahl3 = new LayoutControlItem();
        internal TextEdit tbZahl3 = new TextEdit();
        internal LayoutControlItem lcZahl4 = new LayoutControlItem();
        internal TextEdit tbZahl4 = new TextEdit();
        internal LayoutControlItem lcZahl5 = new LayoutControlItem();
        internal TextEdit tbZahl5 = new TextEdit();
        internal LayoutControlItem lcDate1 = new LayoutControlItem();
        internal TextEdit tbDate1 = new TextEdit();
        internal LayoutControlItem lcDate2 = new LayoutControlItem();
        internal TextEdit tbDate2 = new TextEdit();
        internal LayoutControlItem lcDate3 = new LayoutControlItem();
        internal TextEdit tbDate3 = new TextEdit();
        internal AttachmentControl AttachmentCtrl = new AttachmentControl();
        internal DokumentVorschauToolBar detailsVorschau = new DokumentVorschauToolBar();
        internal DocumentPanel reports = new DocumentPanel();
        internal TextEdit tbSearch2 = new TextEdit();
        internal DateEdit deDatumVon = new DateEdit();
        internal DateEdit deDatumBis = new DateEdit();
        internal ComboBoxEdit cbReportName = new ComboBoxEdit();
        internal CheckEdit ceOnlySelected = new CheckEdit();
        internal CheckEdit ceAlleAnzeigen = new CheckEdit();
        internal DokumentListBox reportDokumentListBox = new DokumentListBox();
        internal DokumentVorschauToolBar reportVorschau = new DokumentVorschauToolBar();

        /// <summary>
        /// This method is the only place the control's handlers are attached. Every line adds a
        /// subscription, so calling it twice would make each handler run twice. Several position
        /// editors subscribe to both EditValueChanging and EditValueChanged, so both fire on each
        /// edit.
        /// </summary>
        private void InitializeComponent()
        {
            DokumentControl = this;

            panelsDocumentGroup.SelectedItemChanged += PanelsDocumentGroupSelectedItemChanged;
            cbDatumFilter.SelectedIndexChanged += DatumFilterSelectedIndexChanged;
            tbDatumVon.EditValueChanged += TbDatumSearchEditValueChanged;
            tbDatumBis.EditValueChanged += TbDatumSearchEditValueChanged;
            BtnAlle.Click += BtnSerachClick;
            btnNew.Click += BtnNewClick;
            btnAlsBezahlt.Click += BtnAlsBezahltClick;
            btnAlsUnbezahlt.Click += BtnAlsUnbezahltClick;
            btnCancel.ItemClick += BtnAlsStorniertClick;
            btnCancelDokument.ItemClick += BtnStornoAsNewClick;
            miPdf.ItemClick += MiExportPdfClick;
            miDrucken.ItemClick += MiDruckenClick;
            miMail.ItemClick += BtnSendMailAlleClick;
            miExportAssistent.ItemClick += MiDruckenGridClick;
            miZugferd.ItemClick += MiZugferdClick;
            miImportRechnungCsv.ItemClick += MiImportRechnungCsv_OnClick;
            miExportDatev.ItemClick += MiExportDatevClick;
            btnZahlung.Click += BtnZahlungClick;
            btnProvision.Click += BtnProvisionClick;
            btnMahnung.Click += BtnMahnungClick;
            btnSchlussrechnung.Click += BtnSchlussRechnungClick;
            btnSerienBrief.Click += BtnSerienBriefClick;
            btnGobLock.Click += BtnGobLockClick;
            btnDelete.Click += BtnDeleteClick;
            btnAmazonImport.Click += BtnAmazonImportClick;
            btnRecycle.Click += BtnRecycleBinClick;
            btnRestore.Click += BtnRestoreClick;
            btnDeletePhysically.Click += BtnDeletePhysicallyClick;
            mainDataGrid.MouseDoubleClick += MainDataGridMouseDoubleClick;
            mainDataGrid.SelectionChanged += MainDataGrid_OnSelectionChanged;
            mainDataGridTableView.CustomRowAppearance += mainDataGridTableView_CustomRowAppearance;

            var btnDetailsNew = new Button();
            btnDetailsNew.Click += BtnNewClick;
            var btnDetailsDelete = new Button();
            btnDetailsDelete.Click += BtnDeleteClick;
            var btnDetailsSave = new Button();
            btnDetailsSave.Click += BtnSaveClick;

            dgSteps.SelectedItemChanged += DgStepsSelectedItemChanged;
            tbFirma.EditValueChanged += MarkAsDirtyEditValueChanged;
            tbAbteilung.EditValueChanged += MarkAsDirtyEditValueChanged;
            btnKundeEdit.ItemClick += BtnKundeEditClick;
            btnKundeNew.ItemClick += BtnKundeNewClick;
            btnKundeOpen.ItemClick += BtnKundeOpenClick;
            btnKundeZuordnungRemove.ItemClick += BtnKundeZuordnungRemoveClick;
            btnKundeZuordnungAdd.ItemClick += BtnKundeZuordnungAddClick;
            tbAnrede.EditValueChanged += MarkAsDirtyEditValueChanged;
            tbTitel.EditValueChanged += MarkAsDirtyEditValueChanged;
            tbVorname.EditValueChanged += MarkAsDirtyEditValueChanged;
            tbNachname.EditValueChanged += MarkAsDirtyEditValueChanged;
            tbAdrStrasse.EditValueChanged += MarkAsDirtyEditValueChanged;
            tbAdrPostfach.EditValueChanged += MarkAsDirtyEditValueChanged;
            tbAdrPlz.EditValueChanged += MarkAsDirtyEditValueChanged;
            tbAdrOrt.EditValueChanged += MarkAsDirtyEditValueChanged;
            tbAdrLand.EditValueChanged += MarkAsDirtyEditValueChanged;
            tbLiefPostfach.EditValueChanged += MarkAsDirtyEditValueChanged;
            tbLiefStrasse.EditValueChanged += MarkAsDirtyEditValueChanged;
            tbLiefPlz.EditValueChanged += MarkAsDirtyEditValueChanged;
            tbLiefOrt.EditValueChanged += MarkAsDirtyEditValueChanged;
            tbLiefLand.EditValueChanged += MarkAsDirtyEditValueChanged;
            tbKundenreferenz.EditValueChanged += MarkAsDirtyEditValueChanged;
            tbKeineUSt.EditValueChanged += MarkAsDirtyEditValueChanged;
            tbKeineUSt.Checked += CheckKeineUStChecked;
            tbKeineUSt.Unchecked += CheckKeineUStChecked;
            tbUid.EditValueChanged += MarkAsDirtyEditValueChanged;
            cbKundeFeld1.EditValueChanged += MarkAsDirtyEditValueChanged;
            tbKundeZahl1.EditValueChanged += MarkAsDirtyEditValueChanged;
            cbKundeFeld2.EditValueChanged += MarkAsDirtyEditValueChanged;
            tbKundeZahl2.EditValueChanged += MarkAsDirtyEditValueChanged;
            cbKundeFeld3.EditValueChanged += MarkAsDirtyEditValueChanged;
            tbKundeZahl3.EditValueChanged += MarkAsDirtyEditValueChanged;
            cbKundeFeld4.EditValueChanged += MarkAsDirtyEditValueChanged;
            tbKundeZahl4.EditValueChanged += MarkAsDirtyEditValueChanged;
            cbKundeFeld5.EditValueChanged += MarkAsDirtyEditValueChanged;
            tbKundeZahl5.EditValueChanged += MarkAsDirtyEditValueChanged;
            cbKundeFeld6.EditValueChanged += MarkAsDirtyEditValueChanged;
            cbKundeFeld7.EditValueChanged += MarkAsDirtyEditValueChanged;
            cbKundeFeld8.EditValueChanged += MarkAsDirtyEditValueChanged;
            tbKundeSearch.EditValueChanged += TbKundeSearchEditValueChanged;
            btnSortKundeHinauf.Click += BtnSortKundenHinaufClick;
            btnSortKundeHinunter.Click += BtnSortKundenHinunterClick;

            var btnKundeUebernahme = new Button();
            btnKundeUebernahme.Click += BtnKundeUebernahmeClick;

            positionenLb.SelectionChanged += PositionenLbSelectionChanged;
            tbPositionName.EditValueChanged += MarkAsDirtyEditValueChanged;
            tbPositionName.EditValueChanging += MarkAsDirtyEditValueChanging;
            tbAufmasz.EditValueChanging += MarkAsDirtyEditValueChanging;
            tbAufmasz.EditValueChanged += TbAufmass_OnEditValueChanged;
            tbMenge.EditValueChanging += MarkAsDirtyEditValueChanging;
            tbMenge.EditValueChanged += TbMengeEditValueChanged;
            tbPreis.EditValueChanging += MarkAsDirtyEditValueChanging;
            tbPreis.EditValueChanged += TbPreisEditValueChanged;
            cbUst.EditValueChanging += MarkAsDirtyEditValueChanging;
            cbUst.EditValueChanged += TbUstEditValueChanged;
            tbRabatt.EditValueChanging += MarkAsDirtyEditValueChanging;
            tbRabatt.EditValueChanged += TbRabattEditValueChanged;
            tbEinheit.EditValueChanged += MarkAsDirtyEditValueChanged;
            tbEinheit.EditValueChanging += MarkAsDirtyEditValueChanging;
            tbAufschlag.EditValueChanged += TbAufschlagEditValueChanged;
            tbHauptgruppe.EditValueChanged += MarkAsDirtyEditValueChanged;
            tbHauptgruppe.EditValueChanging += MarkAsDirtyEditValueChanging;
            ckAlternativ.Click += ckAlternativ_Click;

            var btnOpenDetails = new Button();
            btnOpenDetails.Click += BtnOpenDetailsClick;

            cbFeldPos1.EditValueChanged += MarkAsDirtyEditValueChanged;
            tbZahlPos1.EditValueChanged += MarkAsDirtyEditValueChanged;
            cbFeldPos2.EditValueChanged += MarkAsDirtyEditValueChanged;
            tbZahlPos2.EditValueChanged += MarkAsDirtyEditValueChanged;
            cbFeldPos3.EditValueChanged += MarkAsDirtyEditValueChanged;
            tbZahlPos3.EditValueChanged += MarkAsDirtyEditValueChanged;
            cbFeldPos4.EditValueChanged += MarkAsDirtyEditValueChanged;
            tbZahlPos4.EditValueChanged += MarkAsDirtyEditValueChanged;
            cbFeldPos5.EditValueChanged += MarkAsDirtyEditValueChanged;
            tbZahlPos5.EditValueChanged += MarkAsDirtyEditValueChanged;
            cbFeldPos6.EditValueChanged += MarkAsDirtyEditValueChanged;
            cbFeldPos7.EditValueChanged += MarkAsDirtyEditValueChanged;
            cbFeldPos8.EditValueChanged += MarkAsDirtyEditValueChanged;
            tbPosDatum1.EditValueChanged += MarkAsDirtyEditValueChanged;
            tbPosDatum2.EditValueChanged += MarkAsDirtyEditValueChanged;
            tbPosDatum3.EditValueChanged += MarkAsDirtyEditValueChanged;
            rtfProdukt.EditValueChanged += MarkAsDirtyEditValueChanged;
            rtfProdukt.EditValueChanging += MarkAsDirtyEditValueChanging;

            var btnPositionHinauf = new Button();
            btnPositionHinauf.Click += BtnPositionHinaufClick;
            var btnPositionHinunter = new Button();
            btnPositionHinunter.Click += BtnPositionHinunterClick;
            var btnRechtschreibung = new Button();
            btnRechtschreibung.Click += BtnRechtschreibungBeschreibungClick;
            var btnPositionUnDo = new Button();
            btnPositionUnDo.Click += BtnPositionUnDo;
            var btnPositionReDo = new Button();
            btnPositionReDo.Click += BtnPositionReDo;

            BtnPositionDazu.Click += BtnPositionDazuClick;
            BtnPositionNew.Click += BtnPositionNewClick;
            BtnPositionDelete.Click += BtnPositionDeleteClick;
            BtnPositionSave.Click += BtnPositionSaveClick;
            tbProduktSearch.EditValueChanged += TbProduktSearchEditValueChanged;
            btnClearSearch.Click += BtnClearSearch_OnClick;
            btnSortHinauf.Click += BtnSortHinaufClick;
            btnSortHinunter.Click += BtnSortHinunterClick;

            var btnProduktUebernahme = new Button();
            btnProduktUebernahme.Click += BtnProduktUebernahmeClick;

            btnProduktdit.ItemClick += BtnProduktEditClick;
            btnProduktZuordnungRemove.ItemClick += BtnProduktZuordnungRemoveClick;
            btnProduktZuordnungAdd.ItemClick += BtnProduktZuordnungAddClick;
            btnProduktNew.ItemClick += BtnProduktNewClick;
            btnProduktOpen.ItemClick += BtnProduktOpenClick;
            tbNummer.EditValueChanged += MarkAsDirtyEditValueChanged;
            tbName.EditValueChanged += MarkAsDirtyEditValueChanged;
            tbBetreff.EditValueChanged += MarkAsDirtyEditValueChanged;
            tbDatum.EditValueChanged += MarkAsDirtyEditValueChanged;
            tbNextmahnung.EditValueChanged += MarkAsDirtyEditValueChanged;
            btnZahlungenTexte.Click += BtnZahlungClick;
            tbZahldatum.EditValueChanged += MarkAsDirtyEditValueChanged;
            tbSachbearbeiter.EditValueChanged += MarkAsDirtyEditValueChanged;
            tbLeistungsdatum.EditValueChanged += MarkAsDirtyEditValueChanged;
            tbLeistungsdatumBis.EditValueChanged += MarkAsDirtyEditValueChanged;
            tbReferenz.EditValueChanged += MarkAsDirtyEditValueChanged;
            btnRabatte.Click += BtnRabatteClick;
            cbKopftext.SelectionChanged += CbKopftext_OnSelectionChanged;
            cbHaupttext.SelectionChanged += CbHaupttext_OnSelectionChanged;
            cbExtratext.SelectionChanged += CbExtratext_OnSelectionChanged;
            cbSchlusstext.SelectionChanged += CbSchlusstext_OnSelectionChanged;
            btnRegkasseTexte.Click += BtnRegistrierkasseClick;
            tbKommentar.EditValueChanged += MarkAsDirtyEditValueChanged;
            tbHistorie.EditValueChanged += MarkAsDirtyEditValueChanged;
            tbFeld1.EditValueChanged += MarkAsDirtyEditValueChanged;
            tbFeld2.EditValueChanged += MarkAsDirtyEditValueChanged;
            tbFeld3.EditValueChanged += MarkAsDirtyEditValueChanged;
            tbFeld4.EditValueChanged += MarkAsDirtyEditValueChanged;
            tbFeld5.EditValueChanged += MarkAsDirtyEditValueChanged;
            tbFeld6.EditValueChanged += MarkAsDirtyEditValueChanged;
            tbFeld7.EditValueChanged += MarkAsDirtyEditValueChanged;
            tbFeld8.EditValueChanged += MarkAsDirtyEditValueChanged;
            tbZahl1.EditValueChanged += MarkAsDirtyEditValueChanged;
            tbZahl2.EditValueChanged += MarkAsDirtyEditValueChanged;
            tbZahl3.EditValueChanged += MarkAsDirtyEditValueChanged;
            tbZahl4.EditValueChanged += MarkAsDirtyEditValueChanged;
            tbZahl5.EditValueChanged += MarkAsDirtyEditValueChanged;
            tbDate1.EditValueChanged += MarkAsDirtyEditValueChanged;
            tbDate2.EditValueChanged += MarkAsDirtyEditValueChanged;
            tbDate3.EditValueChanged += MarkAsDirtyEditValueChanged;

            var hlFreieFelder = new System.Windows.Documents.Hyperlink();
            hlFreieFelder.Click += HlFreieFelderClick;

            tbSearch2.EditValueChanged += TbSearchEditValueChanged;

            var btnReportSearch = new Button();
            btnReportSearch.Click += BtnSerachClick;

            cbReportName.SelectedIndexChanged += cbReportName_SelectedIndexChanged;
            ceOnlySelected.Checked += ceOnlySelected_Checked;
            ceOnlySelected.Unchecked += ceOnlySelected_Checked;
            ceAlleAnzeigen.Checked += ceOnlySelected_Checked;
            ceAlleAnzeigen.Unchecked += ceOnlySelected_Checked;
        }

        #endregion

        #region Back-Ups

        /// <summary>
        /// This queues a status entry in memory for the current Document. It does not persist
        /// anything. Document must be non-null, because its ID is read directly. Each call adds one
        /// entry, and nothing here removes duplicates.
        /// </summary>
        public void BackupEntity()
        {
            Dokument_Status status = new Dokument_Status()
            {
                Action = "UIStatusChange-Backup",
                Datum = DateTime.Now,
                Document = Document,
                DocumentId = Document.ID,
                User = UdEintellungen.UserLogInName
            };
            _statusChanges.Add(status);
        }
        #endregion

        #region Methoden

        private void BtnPositionNewClick(object sender, RoutedEventArgs e)
        {
            PositionErstellenAsync(false);
        }

        /// <summary>
        /// This builds a new, unsaved Position bound to Document and resets the measurement editor.
        /// It runs synchronously despite its name. Document may be null here. In that case the
        /// output area and gpOutput are not updated.
        /// </summary>
        protected void PositionErstellenAsync(bool produktZuordnung, Kalkulation kalkulation = null)
        {
            AufmassControl.ClearValuesWithoutClosing();

            // NeueKunde is set only when a product assignment is requested. It becomes true only
            // if a customer is selected and that customer's product list is non-null and empty.
            // With no customer selected it becomes false.
            if (produktZuordnung)
            {
                List<Produkt> listKundeProdukt = SelectedKundeItem?.GetProduktList();

                NeueKunde = SelectedKundeItem != null && listKundeProdukt != null && !listKundeProdukt.Any();
            }

            Position = new Position
            {
                Document = Document
            };
            // The log entry and the backup are taken before the calculation values are copied.
            // They record the position in its blank state.
            Dokument_log.CreateLog(Position, "Position New");
            BackupEntity();

            // Only Aufschlag, Hauptgruppe and Einkaufspreis come from the calculation. Price,
            // quantity and the other values stay at their defaults.
            if (kalkulation != null)
            {
                Position.Aufschlag = kalkulation.Aufschlag;
                Position.Hauptgruppe = kalkulation.Hauptgruppe;
                Position.Einkaufspreis = kalkulation.Einkaufspreis;
            }

            // The output area is shown only if the document already has positions. The new
            // position is not in that list yet, so a first position leaves it hidden.
            if (Document?.Positionen?.ToList() != null)
            {
                if (Document.Positionen.ToList().Count > 0)
                {
                    Output.Show();
                }
                else
                {
                    Output.Hidden();
                }

                gpOutput.DataContext = Document.GetGpOutput();
            }

            EnableControls();
            // Clearing the selected product makes sure the new position starts without a product
            // carried over from the previous one.
            SelectedProduktItem = null;
        }

        /// <summary>
        /// Only the position selected in the list is saved, not the Position field. Nothing happens
        /// when the selection is empty or is not a Position.
        /// </summary>
        private void BtnPositionSaveClick(object sender, RoutedEventArgs e)
        {
            if (positionenLb.SelectedItem != null && positionenLb.SelectedItem is Position position)
                speicherePosition(position);
        }

        private void BtnSortHinaufClick(object sender, RoutedEventArgs e)
        {
            ProduktListBox.SortHinauf();
        }

        private void BtnSortHinunterClick(object sender, RoutedEventArgs e)
        {
            ProduktListBox.SortHinunter();
        }

        private void BtnProduktUebernahmeClick(object sender, RoutedEventArgs e)
        {
            // Search text of one or two characters cancels the transfer. Null text does not cancel
            // it, and neither does text of three or more characters.
            if (tbProduktSearch.Text != null && tbProduktSearch.Text.Length < 3)
            {
                return;
            }

            // When the measurement control is open, its values go to both Position and the
            // editors. Both are set, so the entity and the visible fields agree even if binding is
            // not active.
            if (AufmassControl.Visibility == Visibility.Visible)
            {
                Position.Aufmasz = AufmassControl.Aufmaß;
                Position.Menge = AufmassControl.Gesamt;
                Position.Einheit = AufmassControl.Einheit;
                Position.Preis = AufmassControl.Einzelpreis;

                tbAufmasz.EditValue = AufmassControl.Aufmaß;
                tbMenge.EditValue = AufmassControl.Gesamt;
                tbPreis.EditValue = AufmassControl.Einzelpreis;
                tbEinheit.EditValue = AufmassControl.Einheit;
            }

            // The prompt appears only when the dropdown preview setting is on and no customer is
            // selected. Its Yes/No result is not evaluated, so the transfer always continues.
            if (UdEintellungen.ShowDropDownVorschau)
                if (KundeListBox.SelectedItem == null)
                {
                    MessageBox.Show(Translations.Translate("Web_DownloadProductInfo"), null, MessageBoxButton.YesNo, MessageBoxImage.Information, MessageBoxResult.Yes);
                }
            // The transfer ends by switching the panel group to the tab at index 1.
            panelsDocumentGroup.SelectedTabIndex = 1;
        }

        private void PositionenLbSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // With an empty document list nothing is enabled or loaded. A null list does not count
            // as empty, because null == 0 is false, so processing continues.
            if (UdStammdaten.Default.Dokumente?.Count == 0)
                return;

            btnProduktNew.IsEnabled = true;
            BtnPositionNew.IsEnabled = true;
            BtnPositionDazu.IsEnabled = true;
            AufmassControl.IsEnabled = true;
            
            // The buttons and the product checkbox are refreshed before the initializing guard.
            // They update even while a document is being loaded.
            UpdateProduktCheckbox();

            // While a document or position is being loaded, selection changes must not save or
            // switch the current Position.
            if (_documentInitializing)
            {
                return;
            }

            // Only a real Position selection starts the switch. Any other selection, including
            // null, hides the output area.
            if (positionenLb.SelectedItem is Position position)
            {
                // The outgoing position is kept in posTemp before the field is replaced further
                // down. That lets its pending changes be saved after Position already points at
                // the new selection.
                Position posTemp = Position;
                Dokument_log.CreateLog(Position, "Position Changed");
                // An ID of 0 means the outgoing position has never been stored. It goes through
                // the backup and ManageEntity(ConstEf.Save) path, and only when HasChanges is set.
                // An untouched new position is left unsaved.
                if (Position.ID == 0)
                {
                    if (Position.HasChanges)
                    {
                        BackupEntity();
                        ManageEntity(ConstEf.Save);
                        if (AufmassVisibility)
                        {
                            // The measurement text is parsed twice on purpose. One object is saved
                            // with the position, and a fresh parse is handed back to
                            // AufmassControl, so the control never holds the instance that was
                            // just saved.
                            Aufmass_Position aufmass = tbAufmasz.EditValue?.ToString().ToAufmass_Position();
                            aufmass.Position = Position;
                            aufmass.Save();
                            AufmassControl.Aufmaß = tbAufmasz.EditValue?.ToString().ToAufmass_Position();
                        }
                    }
                }
                else if (Position.HasChanges)
                {
                    if (AufmassVisibility)
                    {
                        Aufmass_Position aufmass = tbAufmasz.EditValue?.ToString().ToAufmass_Position();
                        aufmass.Position = posTemp;
                        aufmass.Save();
                    }
                    posTemp.Save();
                }

                // _documentInitializing stays true while Position, DataContext and the calculation
                // values are swapped. Any nested SelectionChanged that fires meanwhile returns
                // early at the guard above and does not save again. The flag must be reset on
                // every path that sets it.
                _documentInitializing = true;

                Position = position;
                Position.Document = Document;
                Dokument_log.CreateLog(Position, "Position Changed");

                // DataContext is switched only after the old position is saved. The bound editors
                // still show the old values until this point.
                DataContext = Position;

                UpdateKalkulationValues();

                CheckWLView();

                // Alternativ und Rabatt sind hier nicht veränderbar und ohne Bedutung
                if (Position != null && Document.Typ != (int)DokumentTyp.Auftrag &&
                    Document.Typ != (int)DokumentTyp.Rechnung)
                {
                    Position.Rabatt = 0;
                    Position.Alternativ = false;
                    Position.Einheit = null;
                }
                
                _documentInitializing = false;

                Output.Show();
            }
            else
            {
                Output.Hidden();
            }
            
            // The checkbox is set from the current selection on every path. It is unchecked when
            // nothing or a non-Position item is selected.
            ckAlternativ.IsChecked = positionenLb.SelectedItem is Position selectedPosition && selectedPosition.Alternativ == true;
        }

        private void BtnRechtschreibungBeschreibungClick(object sender, RoutedEventArgs e)
        {
            // Focus is set only when the editor does not already have it, so an existing caret or
            // selection is kept.
            if (!rtfProdukt.IsFocused) rtfProdukt.Focus();
        }

        private void BtnPositionDeleteClick(object sender, RoutedEventArgs e)
        {
            PositionDelete();
        }

        private void BtnProduktNewClick(object sender, ItemClickEventArgs e)
        {
            AddNewProdukt();
        }

        private void BtnPositionDazuClick(object sender, RoutedEventArgs e)
        {
            AddProduktToPosition();
        }
        #endregion
    }
}
