/*
 * Hosts a DevExpress document preview for an XtraReport and turns its toolbar clicks into export,
 * print and e-mail actions. A caller hands the report over with InitReport or CreateReport, which
 * keep the zoom (and, in CreateReport, the page) across report changes, and fills the e-mail menu
 * through Init or RefreshEmail. Clicks on PDF, mail or print act on the stored _report and then
 * raise bubbling routed events so an enclosing control can react. When a document can be found
 * behind the report's first data row, mail and saved PDFs are recorded in its history.
 */
#region

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;
using DevExpress.XtraReports.UI;
using SelroLor.AppDataSettings;
using SelroLor.DAL;
using SelroLor.Konfig;
using SelroLor.Reports.DataSources;
using SelroLor.Resources.Localization;
using SelroLor.Windows;
using SelroLor.Zugferd;
using Microsoft.Win32;

#endregion

namespace SelroLor.SubControls
{
    public partial class DokumentVorschauToolBar
    {
        #region Dependency Properties

        /// <summary>
        /// Bubbling routed events let a parent subscribe through the CLR wrappers below; each is
        /// raised with a fresh args object whose RoutedEvent is set, as WPF requires.
        /// </summary>
        public static RoutedEvent EditVorlageEvent = EventManager.RegisterRoutedEvent(
            "EditVorlageEvent",
            RoutingStrategy.Bubble,
            typeof(EditVorlageEventHandler),
            typeof(DokumentVorschauToolBar)
        );

        public event EditVorlageEventHandler EditVorlage
        {
            add
            {
                AddHandler(EditVorlageEvent, value);
            }
            remove
            {
                RemoveHandler(EditVorlageEvent, value);
            }
        }

        public static RoutedEvent SendMailEvent = EventManager.RegisterRoutedEvent(
            "SendMailEvent",
            RoutingStrategy.Bubble,
            typeof(SendMailEventHandler),
            typeof(DokumentVorschauToolBar)
        );

        public event SendMailEventHandler SendMail
        {
            add
            {
                AddHandler(SendMailEvent, value);
                _sendMailEventHandlerIsAdded = true;
            }
            remove
            {
                RemoveHandler(SendMailEvent, value);
            }
        }

        public static RoutedEvent NotifyPrintEvent = EventManager.RegisterRoutedEvent(
            "NotifyPrintEvent",
            RoutingStrategy.Bubble,
            typeof(NotifyPrintEventHandler),
            typeof(DokumentVorschauToolBar)
        );

        public event NotifyPrintEventHandler NotifyPrint
        {
            add
            {
                AddHandler(NotifyPrintEvent, value);
            }
            remove
            {
                RemoveHandler(NotifyPrintEvent, value);
            }
        }

        /// <summary>
        /// Shares the NotifyPrintEventHandler delegate with NotifyPrintEvent but is a separate
        /// event, so listeners can tell direct printing from printing through the dialog.
        /// </summary>
        public static RoutedEvent NotifyPrintDialogEvent = EventManager.RegisterRoutedEvent(
            "NotifyPrintDialogEvent",
            RoutingStrategy.Bubble,
            typeof(NotifyPrintEventHandler),
            typeof(DokumentVorschauToolBar)
        );

        public event NotifyPrintEventHandler NotifyPrintDialog
        {
            add
            {
                AddHandler(NotifyPrintDialogEvent, value);
            }
            remove
            {
                RemoveHandler(NotifyPrintDialogEvent, value);
            }
        }

        public static RoutedEvent NotifyPdfEvent = EventManager.RegisterRoutedEvent(
            "NotifyPdfEvent",
            RoutingStrategy.Bubble,
            typeof(NotifyPdfEventEventHandler),
            typeof(DokumentVorschauToolBar)
        );

        public event NotifyPdfEventEventHandler NotifyPdf
        {
            add
            {
                AddHandler(NotifyPdfEvent, value);
            }
            remove
            {
                RemoveHandler(NotifyPdfEvent, value);
            }
        }

        #endregion

        /// <summary>
        /// One dialog instance serves every export; the PDF filter comes first so it is the
        /// preselected one, and FileName is overwritten before each show.
        /// </summary>
        private readonly SaveFileDialog _saveFileDialog = new SaveFileDialog
        {
            Title = SelroLor.Resources.Localization.Resources.PleaseSelectTheExportPath,
            Filter = ".PDF |*.pdf|" + SelroLor.Resources.Localization.Resources.AlleDateien + "|*.*"
        };

        #region Delegates

        public delegate void EditVorlageEventHandler(object pSender, RoutedEventArgs pE);

        public delegate void SendMailEventHandler(object pSender, SendMailRoutedEventArgs pE);

        public delegate void NotifyPrintEventHandler(object pSender, RoutedEventArgs pE);

        public delegate void NotifyPdfEventEventHandler(object pSender, RoutedEventArgs pE);

        #endregion
        
        private bool _sendMailEventHandlerIsAdded;
        /// <summary>
        /// The report last passed to InitReport or CreateReport; PDF export and the document lookup
        /// work on it, and null skips every export branch of PrintPdf.
        /// </summary>
        private XtraReport _report;

        #region Constructor

        public DokumentVorschauToolBar()
        {
            InitializeComponent();
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Only the first call sets _isInit; later calls return at once.
        /// </summary>
        public void Init()
        {
            if (_isInit)
                return;

            _isInit = true;
        }

        /// <summary>
        /// Rebuilds the e-mail menu on every call, even when the first Init already ran.
        /// </summary>
        public void Init(DokumentTyp pDokumentTyp)
        {
            Init();

            RefreshEmail(pDokumentTyp);
        }

        #endregion
        
        private bool _isInit;

        /// <summary>
        /// Shows a report without calling CreateDocument, unlike CreateReport.
        /// </summary>
        public void InitReport(XtraReport pReport)
        {
            _report = pReport;

            var vZoomFactor = documentPreviewControl.ZoomFactor;
            documentPreviewControl.DocumentSource = _report;
            // The check runs after the assignment, so it tests the new report: a non-null report
            // keeps the zoom read before the swap, while null takes
            // UserSettings.DetailsDocumentPreviewZoom.
            documentPreviewControl.ZoomFactor = documentPreviewControl.DocumentSource != null
                ? vZoomFactor
                : UserSettings.DetailsDocumentPreviewZoom;
        }

        /// <summary>
        /// Swaps in a report and builds its pages while keeping the viewer where it was; pReport
        /// must not be null because CreateDocument is called on it.
        /// </summary>
        public void CreateReport(XtraReport pReport)
        {
            // Read before anything changes so the user lands on the same page number after the
            // rebuild, e.g. viewing page 3 of the old document returns to page 3.
            var vPageNumber = documentPreviewControl.CurrentPageNumber;
            _report = pReport;

            var vZoomFactor = documentPreviewControl.ZoomFactor;
            documentPreviewControl.DocumentSource = _report;
            _report.CreateDocument();
            documentPreviewControl.ZoomFactor = documentPreviewControl.DocumentSource != null
                ? vZoomFactor
                : UserSettings.DetailsDocumentPreviewZoom;

            
            // Restored only after CreateDocument, once the new pages exist.
            documentPreviewControl.CurrentPageNumber = vPageNumber;
        }

        /// <summary>
        /// With no type the text list stays empty, so the popup is cleared and the split button
        /// becomes a plain button.
        /// </summary>
        internal void RefreshEmail(DokumentTyp? pDokumentTyp = null)
        {
            var vDokTexte = new List<DokText>();
            if (pDokumentTyp != null)
            {
                // Keeps e-mail texts for this document type or for DokumentTyp.Alle, sorted by
                // Name; e.g. texts named B and A become items EMail0 = A and EMail1 = B.
                vDokTexte = AppData.DokTextList.Where(
                        vX => (vX.DokumentTyp == (int)pDokumentTyp || vX.DokumentTyp == (int)DokumentTyp.Alle) && vX.TextTyp == (int)DokumentTextTyp.EMail).OrderBy(vX => vX.Name)
                    .ToList();
            }

            EmailPopupMenu.Items.Clear();
            for (var vI = 0; vI < vDokTexte.Count; vI++)
            {
                var vDokText = vDokTexte[vI];
                // The text body rides in Tag and its name in Content; MailClick reads both back
                // into the event args.
                var vItem = new BarButtonItem
                {
                    BarItemName = "EMail" + vI,
                    Content = vDokText.Name,
                    Tag = vDokText.Text
                };
                vItem.ItemClick += MailClick;
                EmailPopupMenu.Items.Add(vItem);
            }

            // No texts: the split button itself raises MailClick, and removing before adding keeps
            // repeated refreshes from subscribing twice.
            if (EmailPopupMenu.Items.Count == 0)
            {
                EmailSplitButton.ItemClick -= MailClick;
                EmailSplitButton.ItemClick += MailClick;
                EmailSplitButton.ActAsDropDown = false;
            }
            else
            {
                // With texts the button only opens the menu, so its own click handler is detached
                // and each menu item raises MailClick instead.
                EmailSplitButton.ItemClick -= MailClick;
                EmailSplitButton.ActAsDropDown = true;
            }
        }

        public XtraReport GetReport()
        {
            return _report;
        }

        #region Event Handlers

        /// <summary>
        /// EditVorlage handlers run synchronously inside RaiseEvent under the wait cursor; finally
        /// resets the cursor even if one of them throws.
        /// </summary>
        private void VorlageClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                if (EditVorlageEvent != null)
                {
                    var vRoutedEventArgs = new RoutedEventArgs {RoutedEvent = EditVorlageEvent};
                    RaiseEvent(vRoutedEventArgs);
                }
            }
            catch (Exception e)
            {
                Common.HandleException(e);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// A sender that is not a BarButtonItem gets a single space as Text and no Name.
        /// </summary>
        private void MailClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                if (SendMailEvent != null)
                {
                    var vBtnItem = pSender as BarButtonItem;
                    var vRoutedEventArgs = new SendMailRoutedEventArgs {RoutedEvent = SendMailEvent};
                    if (vBtnItem != null)
                    {
                        vRoutedEventArgs.Text = vBtnItem.Tag.ToNullString();
                        vRoutedEventArgs.Name = vBtnItem.Content.ToString();
                    }
                    else
                    {
                        vRoutedEventArgs.Text = " ";
                    }

                    // History is written only after every SendMail handler has returned; an
                    // exception from a handler skips it and lands in the catch.
                    RaiseEvent(vRoutedEventArgs);

                    // The shown document gets the marker EmailVersandt reads.
                    var vDokument = GetShownDokument();
                    if (vDokument != null)
                    {
                        DokumentDal.WriteHistorie(vDokument, Constants.EmailK);
                    }
                }
            }
            catch (Exception e)
            {
                Common.HandleException(e);
                Common.ShowExceptionMessageBox(e);
            }
        }

        /// <summary>
        /// An IOException, for instance when the chosen file cannot be written, is only shown to
        /// the user; other exceptions also go to Common.HandleException.
        /// </summary>
        private void PdfClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                PrintPdf();
            }
            catch (IOException vEx)
            {
                Common.ShowExceptionMessageBox(vEx);
            }          
            catch (Exception e)
            {
                Common.HandleException(e);
                Common.ShowExceptionMessageBox(e);
            }
        }

        /// <summary>
        /// Picks one of three export paths: a known document goes through the save dialog to
        /// ZugferdHelper.WriteZugferdPdf, a preview-model source uses its own export command, and
        /// anything else gets a plain PDF through the save dialog.
        /// </summary>
        internal void PrintPdf()
        {
            if (_report != null)
            {
                var vItem = GetShownDokument();

                if (vItem != null)
                {
                    OpenSaveFileDialogAndAskIfOpen(vItem);
                }
                else if (documentPreviewControl.DocumentSource != null)
                {
                    var vProgram = documentPreviewControl.DocumentSource as DevExpress.Xpf.Printing.IDocumentPreviewModel;
                    if (vProgram != null)
                    {
                        vProgram.ExportCommand.Execute(null);
                    }
                    else
                    {
                        OpenSaveFileDialogAndAskIfOpen();
                    }
                }
            }

            // Raised whether or not a file was written, including when _report is null or the
            // dialog was cancelled.
            if (NotifyPdfEvent != null)
            {
                var vRoutedEventArgs = new RoutedEventArgs { RoutedEvent = NotifyPdfEvent };
                RaiseEvent(vRoutedEventArgs);
            }
        }

        /// <summary>
        /// The document the report shows, or null. Only the first row of the data source is used to
        /// identify the document; an empty source gives null.
        /// </summary>
        private Dokument GetShownDokument()
        {
            // The Id is matched against AppData.DokumentList so the returned object is the list's
            // own instance; an Id missing there also gives null.
            var vReportDataSource = _report?.DataSource as ReportDokumentDataSource;
            if (vReportDataSource != null && vReportDataSource.Count > 0 && vReportDataSource[0].Dokument != null)
            {
                var vId = vReportDataSource[0].Dokument.Id;
                return AppData.DokumentList.FirstOrDefault(pX => pX.ID == vId);
            }
            return null;
        }

        /// <summary>
        /// Cancelling the dialog returns before any export, history entry or open prompt; export
        /// errors propagate to the caller.
        /// </summary>
        private void OpenSaveFileDialogAndAskIfOpen(Dokument vItem = null)
        {
            // Default name is the report's DisplayName passed through MakePathName, plus .pdf.
            _saveFileDialog.FileName = _report.DisplayName.MakePathName()+ ".pdf";
            if (_saveFileDialog.ShowDialog() != true)
                return;

            if (vItem != null)
            {
                ZugferdHelper.WriteZugferdPdf(vItem, _saveFileDialog.FileName, _report);
                DokumentDal.WriteHistorie(vItem, Constants.PdfK);
            } else
            {
                // Without a document the report is exported directly as PDF/A-3b.
                var vPdfExportOptions = new DevExpress.XtraPrinting.PdfExportOptions { PdfACompatibility = DevExpress.XtraPrinting.PdfACompatibility.PdfA3b };
                _report.ExportToPdf(_saveFileDialog.FileName, vPdfExportOptions);
            }

            if (Windows.MessageBox.ShowQuestion(SelroLor.Resources.Localization.Resources.DoYouWantToOpen,
                    SelroLor.Resources.Localization.Resources.OpenFile) == MessageBoxResult.Yes)
            {
                // UseShellExecute lets the operating system open the PDF with its associated
                // application instead of starting it as an executable.
                Process.Start(new ProcessStartInfo(_saveFileDialog.FileName) { UseShellExecute = true });
            }
        }

        /// <summary>
        /// PrintDirectCommand prints without a dialog; NotifyPrint follows only if Execute did not
        /// throw.
        /// </summary>
        private void PrintClick(object pSender, RoutedEventArgs pE)
        {
            try {
                documentPreviewControl.ActualCommandProvider.PrintDirectCommand.Execute(null);

                if (NotifyPrintEvent != null)
                {
                    var vRoutedEventArgs = new RoutedEventArgs { RoutedEvent = NotifyPrintEvent };
                    RaiseEvent(vRoutedEventArgs);
                }
            }
            catch (Exception e)
            {
                Common.HandleException(e);
                Common.ShowExceptionMessageBox(e);
            }
        }

        /// <summary>
        /// PrintCommand goes through the print dialog; NotifyPrintDialog is raised once Execute
        /// returns, and nothing here checks whether the user printed or cancelled.
        /// </summary>
        private void PrintDialogClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                documentPreviewControl.ActualCommandProvider.PrintCommand.Execute(null);
                if (NotifyPrintDialogEvent != null)
                {
                    var vRoutedEventArgs = new RoutedEventArgs { RoutedEvent = NotifyPrintDialogEvent };
                    RaiseEvent(vRoutedEventArgs);
                }
            }
            catch (Exception vEx)
            {
                Common.HandleException(vEx);
                Common.ShowExceptionMessageBox(vEx);
            }

        }

        #endregion
    }
}
