/*
 * Holds the state and construction of a document-editing user control: a copy command, the
 * customer, product and document lists, the file and folder dialogs, the report data source and
 * the print settings. The constructor creates the copy command and gives it to each copy menu item
 * and to the order button, so all of them run the same handler with their own document kind. It
 * also binds the customer and product list boxes to their lists and registers a handler for the
 * Unloaded event.
 */
namespace SelroLor.UserControls
{
    using System;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Forms;
    using DevExpress.Mvvm;
    using DevExpress.Xpf.Printing;
    using System.Drawing.Printing;
    using System.Collections.Generic;
    using System.Windows.Data;
    using SelroLor.DAL;
    using SelroLor.Reports.DataSources;
    using SelroLor.Konfig;

    public partial class DokumentUserControl : INotifyPropertyChanged
    {
        private System.Guid? _tmpPositionProduktId;

        /// <summary>
        /// Public constant XML file names; const values are copied into any assembly that uses
        /// them, so changing one needs those callers rebuilt.
        /// </summary>
        public const string DokumentPageSettingsK = "DokumentPageSettingsK.xml";
        public const string DokumentGridSettingsK = "DokumentGridSettingsK.xml";
        public const string KundeStep1SettingsK = "KundeStep1SettingsK.xml";
        public const string ProduktStep2SettingsK = "ProduktStep2SettingsK.xml";
        public const string TexteStep3SettingsK = "TexteStep3SettingsK.xml";
        public const string KommentarStep4SettingsK = "KommentarStep4SettingsK.xml";

        public const string ReportDokumentPreFixK = "ReportsDokument-";


        public DelegateCommand<DokumentTyp> KopierenCommand { get; set; }

        private bool _isInit;


        readonly PositionCommandManager _positionCommandManager = new PositionCommandManager();

        private DevExpress.XtraReports.UI.XtraReport _currentReport;
        private DokumentTyp _currentDokumentTyp;

        private ControlType _controlType;


        public DokumentUserControl()
        {
            // Created before InitializeComponent, so the command already exists when the markup
            // loads and when the loop below assigns it.
            KopierenCommand = new DelegateCommand<DokumentTyp>(OnKopierenCommandExecute);

            InitializeComponent();
            // The copy menu opens as a popup outside the control's tree, where no binding reaches
            // the control, so its items (and the order button) get the command here; each carries
            // its target kind in CommandParameter.
            foreach (var vItem in new System.Windows.Controls.MenuItem[] { miAngebot, miRechnung, miRechnung2, miRechnung3, miRechnung4, miAuftrag,
                         miLieferschein, miGutschrift, miBrief, miWareneingang, miOffenerAuftrag })
            {
                vItem.Command = KopierenCommand;
            }
            btnBestellung.Command = KopierenCommand;
            // Readonly field initializers run before this constructor body, so both lists exist
            // here and stay the same instances the list boxes are bound to.
            KundeListBox.DataContext = _kundenList;
            ProduktListBox.DataContext = _produkteListe;

            Unloaded += DokumentUserControl_Unloaded;

        }
        
        #region ListCollection und Auflistung aller Datenobjekte

        private ListCollectionView _view;
        private SolmeRelList<Dokument> _solmeRelList;
        private readonly SolmeRelList<Kunde> _kundenList = new SolmeRelList<Kunde>();
        private readonly SolmeRelList<Produkt> _produkteListe = new SolmeRelList<Produkt>();

        /// <summary>
        /// The Filter text alternates description and pattern, so this gives two choices: PDF
        /// first, then all files.
        /// </summary>
        private readonly SaveFileDialog _saveFileDialog = new SaveFileDialog()
        {
            Title = SelroLor.Resources.Localization.Resources.PleaseSelectTheExportPath,
            Filter = ".PDF |*.pdf|Alle Dateien|*.*"
        };

        private readonly FolderBrowserDialog _zugferdFolderBrowserDialog = new FolderBrowserDialog
        {
            Description = SelroLor.Resources.Localization.Resources.PleaseSelectTheFolder
        };

        private readonly SaveFileDialog _zugferdFileDialog = new SaveFileDialog
        {
            Title = SelroLor.Resources.Localization.Resources.PleaseSelectAName,
            Filter = "ZUGFeRD (PDF)|*.pdf|ZUGFeRD (XML)|*.xml|*.*|*.*"
        };

        readonly ReportDokumentDataSource _reportDataSource = new ReportDokumentDataSource();

        #endregion


        #region Initialisierung der Anzeige

        /// <summary>
        /// Static, so every instance of this control shares one link.
        /// </summary>
        private static PrintableControlLink _printableControlLink;
        private PrinterSettings _prnSettings;

        /// <summary>
        /// Starts true, so report refreshes are allowed until this is set to false.
        /// </summary>
        private bool _allowReportRefresh = true;
        #endregion

        private bool _previewDokument = true;

        #region Neu, Löschen, Veraendern usw.

        private readonly List<object> _selectedKeyFieldValues = new List<object>();
        private bool _stopCapturingSelection;



        #endregion
    }
}
