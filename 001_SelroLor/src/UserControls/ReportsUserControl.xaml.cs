/*
 * Lets the user pick a report template, a set of document types and a date range, then fills the
 * report from the in-memory application lists and shows it in the preview control. Init must run
 * first: it fills the filter boxes once and sets _isInit, and later calls only refresh the
 * template list. BtnGo and BtnEditVorlageClick both go through GetReport, which loads the
 * template, hands it to the preview, fills in missing dates and builds the data source on a worker
 * thread through GetDataSource. GetDataSource picks one of three data shapes by the report name's
 * prefix. Choosing the first document tab raises ShowControl to go back to the start control.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.Docking;
using SelroLor.AppDataSettings;
using SelroLor.DAL;
using SelroLor.Konfig;
using SelroLor.UserControls.Localization;
using SelroLor.Reports;
using SelroLor.Reports.DataSources;
using DevExpress.XtraReports.UI;
using SelroLor.DAL.ViewItems;
using SelroLor.SubControls;
using SelroLor.Windows;
using Extensions = SelroLor.Extensions;
using MessageBox = SelroLor.Windows.MessageBox;

namespace SelroLor.UserControls
{
    public partial class ReportsUserControl
    {
        #region #### Constructor ####

        public ReportsUserControl()
        {
            // Required to initialize variables
            InitializeComponent();
        }

        #endregion

        #region #### Event ####

        /// <summary>
        /// Raised only by NavigateHome, always asking for the start control.
        /// </summary>
        public event EventHandler<ShowEventsArgs> ShowControl;

        #endregion

        /// <summary>
        /// Set at the end of the first Init. After that, Init only refreshes the template list. Tab
        /// changes are ignored until it is set.
        /// </summary>
        private bool _isInit;

        /// <summary>
        /// Static, so one lock is shared by every instance. The customer branch of GetDataSource
        /// replaces Positionen and Dokumente on shared customer objects, and because GetReport runs
        /// it through Task.Run, two overlapping runs could otherwise interleave.
        /// </summary>
        private static readonly object KundeSourceLock = new object();

        #region #### Init ####

        //--------------------------------------------------------------------------------
        /// <summary>Init. Is called after creating and assigning to mainframe.</summary>
        /// <param name="pEventsArgs">Arguments controling initialisation.</param>
        //--------------------------------------------------------------------------------
        public void Init(ShowEventsArgs pEventsArgs)
        {
            Common.Dbg($"Init: {pEventsArgs} Action={pEventsArgs.Action}");

            //set document panel active
            PanelsDocumentGroup.SelectedTabIndex = 1;
            // Runs before the _isInit check so every call to Init reloads the template list, not
            // just the first.
            InitReportCb();
            if (_isInit)
            {
                return;
            }

            cbDokumentFilter.ItemsSource = AppData.GetDokumentTypen();
            // The presets in the order ComputeDateValues reads their indexes.
            cbDatumFilter.ItemsSource = AppSettingsListBoxes.PeriodList;
            // The start date defaults to 1 January of the current year. The end date is left
            // empty, so GetReport falls back to the latest document date.
            cbDatumVon.EditValue = new DateTime(DateTime.Now.Year, 1, 1).Date;

            // Index 1 selects the second entry. For cbReportName this replaces the choice
            // InitReportCb made just above, but only on the first Init.
            cbDokumentFilter.SelectedIndex = 1;
            cbReportName.SelectedIndex = 1;

            _isInit = true;

            // Called only on the first Init, because the guard above returns on later calls.
            reportsVorschau.RefreshEmail(DokumentTyp.Alle);
        }

        //--------------------------------------------------------------------------------
        /// <summary>InitReport.</summary>
        //--------------------------------------------------------------------------------
        private void InitReportCb()
        {
            //backup selected item
            var vOlditem = cbReportName.SelectedItem;

            // Every "Report-" in each name is removed so the box shows short names.
            // CurrentReportFullName adds the prefix back and appends ".repx", so a displayed
            // "Kunde" maps to "Report-Kunde.repx".
            var vReports = ReportHelper.GetDokumentReports();
            for (int i = 0; i < vReports.Count; i++)
            {
                vReports[i] = vReports[i].Replace("Report-", "");
            }
            cbReportName.ItemsSource = vReports;
            // The old selection is matched by its string form. If that template is gone,
            // FirstOrDefault with the predicate yields null and nothing is selected.
            cbReportName.SelectedItem = vOlditem == null
                ? vReports.FirstOrDefault()
                : vReports.FirstOrDefault(pX => pX.ToNullString() == vOlditem.ToNullString());
        }

        #endregion

        #region #### Methods ####

        //--------------------------------------------------------------------------------
        /// <summary>NavigateHome.</summary>
        //--------------------------------------------------------------------------------
        private void NavigateHome()
        {
            var vEventsArgs = new ShowEventsArgs{ControlType = ControlType.StartControl};
            ShowControl?.Invoke(this, vEventsArgs);
        }

        private string CurrentReportFullName => "Report-" + CurrentReportName + ".repx";
        /// <summary>
        /// Read from DisplayText, so the file name follows whatever text the combo box shows.
        /// </summary>
        private string CurrentReportName => cbReportName.DisplayText;

        #endregion

        #region #### Events ####

        #region --- BtnGo ---

        /// <summary>
        /// async void is needed here because this is a WPF event handler. Exceptions are caught
        /// inside, since none can reach a caller.
        /// </summary>
        private async void BtnGo(
            object pSender,
            RoutedEventArgs pE)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;

                //set report is here to refresh languages settings
                var vReport = await GetReport(CurrentReportFullName);
                // GetReport has already set the data source and parameters. This line only builds
                // the pages. Any failure from loading through page building ends in the same
                // "cannot open template" message, which names the file.
                vReport.CreateDocument(false);

                Common.Dbg("Listendruck 2");
            }
            catch (Exception vEx)
            {
                Common.HandleException(vEx);
                MessageBox.ShowError(String.Format(KundenResource.CannotOpenTemplate, CurrentReportFullName), KundenResource.ErrorOpenTheTemplate);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        #endregion

        #region --- BtnImportVorlagenClick ---

        private void BtnImportVorlagenClick(
            object pSender,
            RoutedEventArgs pE)
        {
            try
            {
                ZipHelper.RestoreVorlagenDialog(Window.GetWindow(this));
                // Reloaded so that templates restored from the archive appear in the box at once,
                // with the old selection kept where it still exists.
                InitReportCb();
            }
            catch (Exception vE)
            {
                Common.HandleException(vE);
                Common.ShowExceptionMessageBox(vE);
            }
        }

        #endregion

        #region --- PanelsDocumentGroupSelectedItemChanged ---

        private void PanelsDocumentGroupSelectedItemChanged(
            object pSender,
            DevExpress.Xpf.Docking.Base.SelectedItemChangedEventArgs pE)
        {
            if (DesignerProperties.GetIsInDesignMode(this))
            {
                return;
            }

            // Init sets SelectedTabIndex to 1 before _isInit becomes true, so that tab change
            // never triggers navigation.
            if (!_isInit)
            {
                return;
            }

            if (pSender is DocumentGroup vDocumentGroup)
            {
                // Only the first tab leads home. Selecting any other tab does nothing here.
                if (_isInit && vDocumentGroup.SelectedTabIndex == 0)
                {
                    Mouse.OverrideCursor = Cursors.Wait;
                    NavigateHome();
                    Mouse.OverrideCursor = null;
                }
            }
        }

        #endregion

        #region --- BtnEditVorlageClick ---

        private async void BtnEditVorlageClick(
            object pSender,
            RoutedEventArgs pE)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                // The designer gets a data source built on the UI thread from the raw filter
                // values. Unlike GetReport, empty dates are passed on as they are, with no
                // fallback to the earliest or latest document date.
                ReportHelper.LoadReportDesigner(CurrentReportFullName.GetVorlagenPath(), CurrentReportName, GetDataSource(CurrentReportFullName,
                        cbDatumVon.EditValue.ToDateTime(), cbDatumBis.EditValue.ToDateTime(), GetSelectedTypes()));

                // After the designer call returns, the template is read again and rebuilt, and the
                // list is refreshed so saved changes and new templates show up.
                var vReport = await GetReport(CurrentReportFullName);
                vReport.CreateDocument(false);

                InitReportCb();
            }
            catch (Exception vEx)
            {
                Common.HandleException(vEx);
                MessageBox.ShowError(String.Format(KundenResource.CannotOpenTemplate, CurrentReportFullName), KundenResource.ErrorOpenTheTemplate);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        #endregion

        #region --- SendMailClick ---

        private async void SendMailClick(
            object pSender,
            SendMailRoutedEventArgs pE)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                // If the preview holds no report, the handler returns here. The finally block
                // still resets the cursor.
                var vRep = reportsVorschau.GetReport();
                if (vRep == null)
                {
                    return;
                }

                // The PDF goes into the work path under the report's name. Exporting the same
                // report again overwrites the earlier file.
                var vTempPdf = (vRep.Name + ".pdf").GetWorkPath();
                vRep.ExportToPdf(vTempPdf);
                var vMessage = new MapiMailMessage(vRep.Name)
                {
                    Subject = vRep.Name,
                    Files = { vTempPdf },
                };
                // The exported file is attached, and the report name is used as the subject.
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

        #endregion

        //--------------------------------------------------------------------------------
        /// <summary>GetReport.</summary>
        /// <param name="pReportName">string.</param>
        /// <returns>XtraReport.</returns>
        //--------------------------------------------------------------------------------
        private async Task<XtraReport> GetReport(string pReportName)
        {
            // The template is handed to the preview before its data source is set. The data and
            // parameters below are applied to that same report object.
            var vReport = ReportHelper.ReadReport(Extensions.GetVorlagenPath(pReportName), pReportName);
            reportsVorschau?.InitReport(vReport);

            //-------------------------------------------------------------------------
            // Userdefined filter
            //-------------------------------------------------------------------------

            var vDatumVon = cbDatumVon.EditValue as DateTime?;
            var vDatumBis = cbDatumBis.EditValue as DateTime?;

            // An empty date is widened to the earliest or latest document date. This way the
            // report parameters always get concrete values.
            if (!vDatumVon.HasValue)
            {
                vDatumVon = AppData.DokumentList.Min(pX => pX.Datum);
            }
            if (!vDatumBis.HasValue)
            {
                vDatumBis = AppData.DokumentList.Max(pX => pX.Datum);
            }
            // The selected types are read here on the UI thread, because the worker thread below
            // must not touch the controls.
            var vSelectedItems = GetSelectedTypes();

            //-------------------------------------------------------------------------
            // Filter: Set Report as DataSource
            //-------------------------------------------------------------------------
            //to cause refresh
            vReport.DataSource = null;
            // Clearing the data source first forces the report to refresh. The heavy filtering
            // runs on the thread pool, and only values captured above are passed in.
            vReport.DataSource = await Task.Run(() => GetDataSource(pReportName, vDatumVon, vDatumBis, vSelectedItems));

            // The resolved dates are passed on, not the raw control values.
            ReportHelper.SetParameters(vReport, vDatumVon, vDatumBis);

            // The PDF subject and title are taken from the report's Name with ".repx" stripped, so
            // exported files carry the template's short name.
            var pdfOptions = vReport.ExportOptions.Pdf.DocumentOptions;
            pdfOptions.Subject = vReport.Name.Replace(".repx", "");
            pdfOptions.Title = vReport.Name.Replace(".repx", "");
            pdfOptions.Application = "SolmeRel CyriVel 2";
            return vReport;
        }

        //--------------------------------------------------------------------------------
        /// <summary>GetDataSource.</summary>
        /// <param name="pReportName">string.</param>
        /// <param name="pDatumVon">DateTime?.</param>
        /// <param name="pDatumBis">DateTime?.</param>
        /// <param name="pSelectedTypes">List.</param>
        /// <returns>object.</returns>
        //--------------------------------------------------------------------------------
        private object GetDataSource(string pReportName, DateTime? pDatumVon, DateTime? pDatumBis, List<string> pSelectedTypes)
        {
            // A document passes if its type's enum name is among the selected strings, its Status
            // is not 200, and it falls in the range. The end test adds one day and uses "greater
            // than", so an end date at midnight still includes documents from anytime on that day.
            bool vFilter(Dokument pX) => pSelectedTypes.Contains(Enum.GetName(typeof(DokumentTyp), pX.Typ))
                                         && pX.Status != 200
                                         && (!pDatumVon.HasValue || pDatumVon.Value <= pX.Datum)
                                         && (!pDatumBis.HasValue || pDatumBis.Value.AddDays(1) > pX.Datum);

            // The prefix is stripped so the StartsWith tests below work on full file names such as
            // "Report-Dokument.repx".
            var vReportName = pReportName.Replace("Report-", "");
            var vFilteredDokumente = AppData.DokumentList.Where(vFilter)
                                            .ToList();

            if (vReportName.StartsWith("Dokument"))
            {
                //---------------------------------------------------------------------
                var vReportSource = new DokumentDataSource();

                foreach (var vDok in vFilteredDokumente)
                {
                    // Each document is recalculated before its report form is generated, so the
                    // totals shown come from current data.
                    vDok.Calc(false);
                    var vRepDok = vDok.GenerateReportDokument(true);
                    var vKunde = AppData.KundeList.Get(vDok.KundeID);
                    var vX = new DokumentReportDataSourceItem(vRepDok, vKunde);
                    vX.SetValue(vDok);
                    vReportSource.Add(vX);
                }
                return vReportSource;
            }

            // This branch does not use vFilteredDokumente. It walks every product and checks only
            // the type and date of each position's document, with the type named through
            // Helpers.GetDokumentName.
            if (vReportName.StartsWith("Produkt"))
            {
                //---------------------------------------------------------------------
                var vReportSource = new PositionDataSource();

                foreach (var vProdukt in AppData.ProduktList)
                {
                    // Scans all positions once per product, so the cost grows with products times
                    // positions.
                    var vPositionen = AppData.PositionList.GetAll().Where(vPos => vPos.ProduktID.HasValue && vPos.ProduktID == vProdukt.ID);

                    foreach (var vPos in vPositionen)
                    {
                        // The running number is taken before filtering, but only added items raise
                        // Count. Kept positions are therefore numbered 1, 2, 3 with no gaps.
                        var vX = new ProduktPositionHistorieViewItem(vPos, vReportSource.Count + 1, vProdukt);
                        if (pSelectedTypes.Contains(Helpers.GetDokumentName(vX.Dokument.Typ)))
                        {
                            if (pDatumVon.HasValue && !(pDatumVon.Value <= vX.Dokument.Datum))
                            {
                                continue;
                            }
                            if (pDatumBis.HasValue && !(pDatumBis.Value.AddDays(1) > vX.Dokument.Datum))
                            {
                                continue;
                            }

                            vReportSource.Add(vX);
                        }
                    }
                }
                return vReportSource;
            }

            if (vReportName.StartsWith("Kunde"))
            {
                // Customer objects come from the shared AppData list and are changed in place. The
                // lock keeps one run from clearing lists another run is still filling.
                lock (KundeSourceLock)
                {
                    //---------------------------------------------------------------------
                    var vReportSource = new KundeReportDataSource();

                    foreach (var vKunde in AppData.KundeList)
                    {
                        // The lists are reset on every run, so results from an earlier report or
                        // filter never carry over.
                        vKunde.Positionen = new List<ProduktPositionHistorieViewItem>();
                        vKunde.Dokumente = new List<Dokument>();

                        bool vFilter1(Dokument x) => x.KundeID.HasValue && x.KundeID == vKunde.ID;

                        foreach (var vDok in vFilteredDokumente.Where(vFilter1))
                        {
                            // Documents with no entry in PositionList are skipped completely and
                            // are not added to Dokumente either.
                            if (AppData.PositionList.ContainsKey(vDok.ID))
                            {
                                vKunde.Dokumente.Add(vDok);
                                foreach (var vPos1 in AppData.PositionList[vDok.ID])
                                {
                                    // Numbering restarts at 1 for each customer, because it counts
                                    // that customer's own fresh list.
                                    vKunde.Positionen.Add(new ProduktPositionHistorieViewItem(vPos1, vKunde.Positionen.Count + 1));
                                }
                            }
                        }
                        // Only customers with at least one matching position appear in the report.
                        if (vKunde.Positionen.Count > 0)
                        {
                            vReportSource.Add(vKunde);
                        }
                    }
                    return vReportSource;
                }
            }
            // A name with none of the three prefixes gives a null data source, so the report
            // renders without data.
            return null;
        }

        #region --- GetSelectedTypes ---

        //--------------------------------------------------------------------------------
        /// <summary>GetSelectedTypes.</summary>
        /// <returns>List.</returns>
        //--------------------------------------------------------------------------------
        private List<string> GetSelectedTypes()
        {
            //Note: work with strings here, because of the LangShortcuts
            List<string> vSelectedItems = new List<string>();
            // The items are compared as text, and the strings must match the names used in
            // GetDataSource's type checks.
            foreach (object vSelectedItem in cbDokumentFilter.SelectedItems)
            {
                vSelectedItems.Add(vSelectedItem.ToString());
            }

            return vSelectedItems;
        }

        #endregion

        #region --- DatumFilterSelectedIndexChanged ---

        private void DatumFilterSelectedIndexChanged(object pSender, RoutedEventArgs e)
        {
            // Changes made while the sender lacks keyboard focus, such as programmatic ones, are
            // ignored, so they never overwrite dates the user set. A sender that is not a
            // UIElement still goes through.
            if (pSender is UIElement vUiElement && vUiElement.IsKeyboardFocusWithin == false)
            {
                return;
            }
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                // Writes the start and end dates from the chosen preset into the two date boxes.
                Helpers.ComputeDateValues(cbDatumFilter, cbDatumVon, cbDatumBis, null);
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

        #endregion

        #endregion
    }
}
