/*
 * Code-behind for the settings screen. Init is the entry point: it rebuilds the current report,
 * fills the document text editors and their preview, loads the system font list and the database
 * version text, can activate a panel, and syncs the GoB lock checkbox from freshly reloaded
 * AppSettings. Report and document type fields hold the state for two groups of editors: one for
 * regular documents and one for reminders. The dirty flag is cleared at the end of every Init.
 */
using System;
using System.Linq;
using System.Windows.Media;
using DevExpress.XtraReports.UI;
using Microsoft.Win32;
using SelroLor.AppDataSettings;
using SelroLor.DAL;
using SelroLor.Konfig;
using Common = SelroLor.Konfig.Common;

namespace SelroLor.UserControls
{
    public partial class SettingsUserControl
    {
        /// <summary>
        /// Backed by the routed event LoadControl through AddHandler and RemoveHandler, so
        /// subscribers attach to the element's routed event and not to a delegate field.
        /// </summary>
        public event ShowEventHandler ShowControl { add => AddHandler(LoadControl, value); remove => RemoveHandler(LoadControl, value); }
        private XtraReport _currentReport;
        private XtraReport _currentReportMahnung;
        /// <summary>
        /// Starts as Rechnung. The non-reminder editors and the preview are bound to this type.
        /// </summary>
        private DokumentTyp _currentDokumentTyp = DokumentTyp.Rechnung;
        /// <summary>
        /// Starts as Zahlungserinnerung. The reminder editors are bound to this type.
        /// </summary>
        private DokumentTyp _currentDokumentTypMahnung = DokumentTyp.Zahlungserinnerung;
        private bool _isDirty;
        private bool _allowReportRefresh = true;
        private OpenFileDialog _ofdImportKonten;
        private SaveFileDialog _sfdExportKonten;
        private OpenFileDialog vOfdImportTexte;

        public SettingsUserControl()
        {
            InitializeComponent();
        }

        #region UserControl Functions ##################################################################################

        public void Init(ShowEventsArgs pShowEventsArgs = null, bool pSubscribeTopanelsDocumentGroupSelectedItemChanged = false, bool pNeedNavigation = false)
        {
            Common.Dbg("SettingsUserControl Init Start");
            // Passed by ref so RefreshReport can replace the report instance held in the field.
            RefreshReport(ref _currentReport, _currentDokumentTyp);

            // Called without an argument, so only the non-reminder editor set is bound here.
            InitRichTextEditorListsAndUserControl();
            SetFonts();
            SetDbVersionText();

            // Subscribing is left to the caller, which decides through this flag when the handler
            // gets attached; it is detached first, so it is attached once.
            if (pSubscribeTopanelsDocumentGroupSelectedItemChanged)
            {
                panelsDocumentGroup.SelectedItemChanged -= PanelsDocumentGroupSelectedItemChanged;
                panelsDocumentGroup.SelectedItemChanged += PanelsDocumentGroupSelectedItemChanged;
            }

            // When pNeedNavigation is false, the active panel is left unchanged. When it is true:
            // SettingsFreieFelder opens dpFreieFelder, any other action restores LastSelectedTab
            // or falls back to dpDokument, and missing args also open dpDokument.
            if (pNeedNavigation)
            {
                if (pShowEventsArgs != null)
                {
                    var action = pShowEventsArgs.Action;
                    switch (action)
                    {
                        case ControlAction.SettingsFreieFelder:
                            dpFreieFelder.IsActive = true;

                            break;
                        default:
                            if (LastSelectedTab != null)
                            {
                                LastSelectedTab.IsActive = true;
                            }
                            else
                            {
                                dpDokument.IsActive = true;
                            }
                            break;
                    }

                }


                else
                {
                    dpDokument.IsActive = true;
                }
            }

            SetVersionStatus();

            // Reloaded before ShowGobLock is read below, so the checkbox shows the stored value
            // rather than one held in memory.
            AppSettings.Reload();

            // The editors follow the settings through their bindings; the GoB lock is set here
            // without raising its Checked question.
            chkGobSperre.Checked -= ShowGobLockChecked;
            chkGobSperre.IsChecked = AppSettings.ShowGobLock;
            chkGobSperre.Checked += ShowGobLockChecked;

            chkCyriVelStandard.EditValueChanged += chkCyriVelStandard_EditValueChanged;
            chkCyriVelPremium.EditValueChanged += chkCyriVelPremium_EditValueChanged;
            chkCyriVelUltimate.EditValueChanged += chkCyriVelUltimate_EditValueChanged;

            // Cleared last, after every value above has been loaded, so the control starts out as
            // unchanged.
            _isDirty = false;
            Common.Dbg("SettingsUserControl Init Ende");
        }

        private void SetFonts()
        {
            try
            {
                // Uses each system font family's Source name, then sorts them with the default
                // string ordering.
                var vUnsortedFonts = Fonts.SystemFontFamilies.Select(vX => vX.Source).ToList();
                cbFontName.ItemsSource = vUnsortedFonts.OrderBy(pX => pX).ToList();
                cbFontName.Text = AppSettings.FontName;
            }
            catch (Exception e)
            {
                // Any failure goes to Common.HandleException instead of leaving Init, so the rest
                // of the setup still runs.
                Common.HandleException(e);
            }
        }

        private void SetDbVersionText()
        {
            // If GetVersionDokText returns null, the text box gets null and shows nothing.
            tbDatenbankVersion.Text = DokTextDal.GetVersionDokText()?.Text;
        }

        /// <summary>
        /// pMahnung selects one of two editor sets. Each set binds the same five text kinds
        /// (Kopftext, Haupttext, Extratext, Schlusstext, EMail) from AppData.DokTextList for its
        /// document type, then initialises Vorschau with that same type. The preview therefore
        /// shows whichever set was bound last.
        /// </summary>
        private void InitRichTextEditorListsAndUserControl(bool pMahnung = false)
        {
            if (!pMahnung)
            {
                DataBindTexte(null, KopftextRichTextEditorUc.cbList, _currentDokumentTyp, DokumentTextTyp.Kopftext, AppData.DokTextList, true, false, KopftextRichTextEditorUc);
                DataBindTexte(null, HaupttextRichTextEditorUc.cbList, _currentDokumentTyp, DokumentTextTyp.Haupttext, AppData.DokTextList, true, false, HaupttextRichTextEditorUc);
                DataBindTexte(null, ExtratextRichTextEditorUc.cbList, _currentDokumentTyp, DokumentTextTyp.Extratext, AppData.DokTextList, true, false, ExtratextRichTextEditorUc);
                DataBindTexte(null, SchlusstextRichTextEditorUc.cbList, _currentDokumentTyp, DokumentTextTyp.Schlusstext, AppData.DokTextList, true, false, SchlusstextRichTextEditorUc);
                DataBindTexte(null, EmailTextBoxEditorUc.cbList, _currentDokumentTyp, DokumentTextTyp.EMail, AppData.DokTextList, true, false, EmailTextBoxEditorUc);
                Vorschau.Init(_currentDokumentTyp);
            }
            else
            {
                DataBindTexte(null, MahnungKopftextRichTextEditorUc.cbList, _currentDokumentTypMahnung, DokumentTextTyp.Kopftext, AppData.DokTextList, true, false, MahnungKopftextRichTextEditorUc);
                DataBindTexte(null, MahnungHaupttextRichTextEditorUc.cbList, _currentDokumentTypMahnung, DokumentTextTyp.Haupttext, AppData.DokTextList, true, false, MahnungHaupttextRichTextEditorUc);
                DataBindTexte(null, MahnungExtratextRichTextEditorUc.cbList, _currentDokumentTypMahnung, DokumentTextTyp.Extratext, AppData.DokTextList, true, false, MahnungExtratextRichTextEditorUc);
                DataBindTexte(null, MahnungSchlusstextRichTextEditorUc.cbList, _currentDokumentTypMahnung, DokumentTextTyp.Schlusstext, AppData.DokTextList, true, false, MahnungSchlusstextRichTextEditorUc);
                DataBindTexte(null, MahnungEmailTextBoxEditorUc.cbList, _currentDokumentTypMahnung, DokumentTextTyp.EMail, AppData.DokTextList, true, false, MahnungEmailTextBoxEditorUc);
                Vorschau.Init(_currentDokumentTypMahnung);
            }
            // Runs after either branch, once all five editors of the chosen set are bound.
            UpdateAmazonSelectedTexte();
        }


        #endregion


    }
}
