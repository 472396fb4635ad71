/*
 * Lets the user book a chosen set of invoice files, PDF or XML, as records. On load, each file
 * becomes one ImportViewItem for the grid. A PDF is read first as ZUGFeRD; if that fails, its
 * Keywords metadata is parsed as ebInterface XML. Any other file's full text is parsed as
 * ebInterface XML, and a file that cannot be parsed gets a bare entry. BtnImportClick starts a
 * BackgroundWorker that walks the same _importViewItemList and books each item through WriteXML or
 * WritePlain, copying the file into the receipts folder. Progress messages reach the UI through
 * ProgressChanged, so the list must be filled by the Loaded handler before an import starts.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Resources;
using System.Windows;
using System.Windows.Input;
using DevExpress.Pdf;
using SelroLor.AppDataSettings;
using SelroLor.Konfig;
using SelroLor.DAL;
using SelroLor.ElRechnung;
using SelroLor.Forms.Localization;
using SelroLor.Zugferd;

namespace SelroLor.Forms
{
    /// <summary>
    /// Interaction logic for ImportEbInterfacWindow.xaml
    /// </summary>
    public partial class ImportEbInterfacWindow
    {
        /// <summary>
        /// Paths handed in by the caller; only its Count is used during the import, as the divisor
        /// for progress.
        /// </summary>
        private readonly List<string> _filenameList;
        /// <summary>
        /// Filled once in the Loaded handler and then read by the worker thread; both the grid and
        /// the import use this same list.
        /// </summary>
        private readonly List<ImportViewItem> _importViewItemList = new List<ImportViewItem>();
        /// <summary>
        /// Cancellation is cooperative: CancelAsync only sets CancellationPending, which
        /// WorkerDoWork checks before each item.
        /// </summary>
        readonly BackgroundWorker _worker = new BackgroundWorker { WorkerReportsProgress = true, WorkerSupportsCancellation = true };

        public ImportEbInterfacWindow(List<string> pPfilenameList)
        {
            InitializeComponent();
            _filenameList = pPfilenameList;
            _worker.DoWork += WorkerDoWork;
            _worker.RunWorkerCompleted += WorkerRunWorkerCompleted;
            _worker.ProgressChanged += WorkerProgressChanged;
        }

        /// <summary>
        /// Any exception stops the loop, so later files are not listed and the grid stays unbound.
        /// The finally clears any wait cursor set before the window opened.
        /// </summary>
        private void ERB_WerbserviceWindow_OnLoaded(object pSender, RoutedEventArgs pE)
        {
            try
            {
                cbKonto.ItemsSource = AppSettings.KontenplanAusgabenList;
                cbKategorie.ItemsSource = AppSettings.KontenplanZahlungsmittelList;
                cbKontoErl.ItemsSource = AppSettings.KontenplanSonstigeErtragskontoList;
                cbKategorieErl.ItemsSource = AppSettings.KontenplanZahlungsmittelList;

                foreach (var filename in _filenameList)
                {
                    ImportViewItem importViewItem;
                    // Lower-casing first makes ".PDF" match as well.
                    if (filename.ToLower().EndsWith(".pdf"))
                    {
                        var dokument = ZugferdHelper.ReadZugferdFromPdf(filename);
                        if (dokument != null)
                        {
                            importViewItem = new ImportViewItem
                            {
                                Pfad = filename,
                                Datei = Path.GetFileName(filename),
                                Betrag = dokument.Betrag,
                                Datum = dokument.Datum,
                                Name = dokument.Name,
                                Betreff = dokument.Betreff,
                                Ust = dokument.GesamtUst
                            };
                        }
                        else
                        {
                            // Used when no ZUGFeRD data was found: the PDF's Keywords metadata is
                            // treated as ebInterface XML and passed to the same parser as a plain
                            // XML file.
                            using (var processor = new PdfDocumentProcessor())
                            {
                                processor.LoadDocument(filename);
                                var xml = processor.Document.Keywords;
                                importViewItem = GetFromEbInterfaceXml(filename, xml);
                            }
                        }
                    }
                    else
                    {
                        var xml = File.ReadAllText(filename);
                        importViewItem = GetFromEbInterfaceXml(filename, xml);
                    }
                    // Exactly one item is added per filename, so the list count equals
                    // _filenameList.Count once loading completes.
                    _importViewItemList.Add(importViewItem);
                }

                mainDataGrid.ItemsSource = _importViewItemList;
            }
            catch (Exception ex)
            {
                Common.HandleException(ex, true);
                Common.ShowExceptionMessageBox(ex);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Fallback entry for a file with no readable invoice: it shows the file name, today's date
        /// and no amount. Its null Xml sends it to WritePlain at import.
        /// </summary>
        private static ImportViewItem GetFromEmpty(string filename)
        {
            var importViewItem = new ImportViewItem { Pfad = filename, Datei = Path.GetFileName(filename) };
            importViewItem.Name = importViewItem.Datei;
            importViewItem.Datum = DateTime.Now;
            importViewItem.Betreff = filename;
            importViewItem.Betrag = null;
            importViewItem.Xml = null;
            return importViewItem;
        }

        /// <summary>
        /// Returns the bare entry when MakeEbInterface_Invoice gives null. Otherwise it keeps the
        /// raw XML, so the import books this item through WriteXML.
        /// </summary>
        private static ImportViewItem GetFromEbInterfaceXml(string filename, string xml)
        {
            var invoice = EbInterfaceV40Helper.MakeEbInterface_Invoice(xml);
            if (invoice != null)
            {
                var importViewItem = new ImportViewItem
                {
                    Pfad = filename,
                    Datei = Path.GetFileName(filename),
                    Name = invoice.InvoiceNumber,
                    Datum = invoice.InvoiceDate,
                    Betreff = invoice.DocumentTitle + @" - " + invoice.Biller.Address,
                    Betrag = invoice.TotalGrossAmount,
                    Xml = xml
                };
                return importViewItem;
            }
            return GetFromEmpty(filename);
        }
        

        private void WriteOutputText(string pUserState)
        {
            // Appends rather than replaces: old text, then the timestamp, message and a newline.
            // It is reached from worker progress through WorkerProgressChanged, which runs on the
            // UI thread.
            tbOutputText.Text = string.Format("{2}{3:G}: {0}{1}", pUserState,
              Environment.NewLine, tbOutputText.Text, DateTime.Now);
            tbOutputText.ScrollToEnd();
        }

        /// <summary>
        /// Runs on the worker thread and books items in list order. A user cancel and a fatal error
        /// both set pE.Cancel, which RunWorkerCompleted then reports as Cancelled.
        /// </summary>
        private void WorkerDoWork(object pSender, DoWorkEventArgs pE)
        {
            var rowCount = _filenameList.Count;
            var importCount = 1;
            // Without a WorkerParameter nothing is booked and no message is sent.
            if (!(pE.Argument is WorkerParameter parameter))
                return;

            _worker.ReportProgress(1, ImportEbInterfacWindowRes.ImportGestartet);

            foreach (var item in _importViewItemList)
            {
                if (_worker.CancellationPending)
                {
                    pE.Cancel = true;
                    return;
                }
                try
                {
                    // Items with ebInterface XML go through the helper; ZUGFeRD and bare entries
                    // have no Xml and are built by hand.
                    if (!string.IsNullOrWhiteSpace(item.Xml))
                    {
                        WriteXML(parameter, item);
                    }
                    else
                    {
                        WritePlain(parameter, item);
                    }
                    var success = string.Format(ImportEbInterfacWindowRes.WurdeVerbucht, item.Name);
                    // Percent is Helpers.Divide of items done by the file count, scaled by 100 and
                    // truncated to int.
                    _worker.ReportProgress((int)(Helpers.Divide(importCount, rowCount, 0).GetValueOrDefault() * 100), success);
                    importCount++;
                }
                catch (Exception ex)
                {
                    // The first failing item ends the whole import; items booked before it stay
                    // booked.
                    var message = string.Format(Helpers.ToStringWithNewLine(ImportEbInterfacWindowRes.SchwerwiegenderFehlerBei0N1), item.Name, ex.Message);
                    _worker.ReportProgress((int)(Helpers.Divide(importCount, rowCount, 0).GetValueOrDefault() * 100), message);
                    Common.ShowExceptionMessageBox(ex);
                    pE.Cancel = true;
                    _worker.ReportProgress(100, ImportEbInterfacWindowRes.ImportWegenSchwerwiegendemFehlerAbgebrochen);
                    return;
                }
            }

            _worker.ReportProgress(100, ImportEbInterfacWindowRes.EinbringungBeendet);
        }

        /// <summary>
        /// Builds a single Buchung from the grid values. Income puts the payment category in Konto
        /// and the account in GKonto; an expense swaps them.
        /// </summary>
        private void WritePlain(WorkerParameter parameter, ImportViewItem item)
        {
            // Betrag is the gross amount: net is gross less the VAT, the rate VAT over net
            // (119 with 19 VAT gives 100 at 0.19).
            var ausgabeNeuDto = new Buchung
            {
                Netto = item.Betrag,
                UstBetrag = item.Ust ?? 0
            };
            // A null Betrag leaves Netto null; a null Ust counts as zero VAT, so Netto equals
            // Betrag.
            ausgabeNeuDto.Netto = item.Betrag - ausgabeNeuDto.UstBetrag;
            ausgabeNeuDto.Ust = Helpers.Divide(ausgabeNeuDto.UstBetrag, ausgabeNeuDto.Netto, 0);
            ausgabeNeuDto.Datum = item.Datum;
            ausgabeNeuDto.BelegDatum = item.Datum;
            ausgabeNeuDto.Beleg = item.Name;
            ausgabeNeuDto.BelegDateiname = Path.GetFileName(item.Pfad);
            if (parameter.IstEinnahme)
            {
                ausgabeNeuDto.Konto = parameter.Kategorie;
                ausgabeNeuDto.GKonto = parameter.Konto;
                ausgabeNeuDto.Typ = (int)BuchungTyp.SonstigeEinnahme;
            }
            else
            {
                ausgabeNeuDto.Konto = parameter.Konto;
                ausgabeNeuDto.GKonto = parameter.Kategorie;
                ausgabeNeuDto.Typ = (int)BuchungTyp.AusgabeNeu;
            }
            if (!string.IsNullOrWhiteSpace(item.Pfad))
            {
                // The copy overwrites a file of the same name already in the receipts folder.
                string dokumentPfad = Extensions.GetBelgePath("") + Path.GetFileName(item.Datei);
                File.Copy(item.Pfad, dokumentPfad, true);
            }

            // Booking happens after the copy, so a failed copy throws before anything is written.
            BuchungDal.Create(ausgabeNeuDto, true);
        }

        /// <summary>
        /// Passes the same Konto/Kategorie swap as WritePlain to the helper, which books from the
        /// XML. The source file is then copied with overwrite.
        /// </summary>
        private static void WriteXML(WorkerParameter parameter, ImportViewItem item)
        {
            if (parameter.IstEinnahme)
            {
                EbInterfaceV40Helper.GenerateAndWriteAusgaben(item.Xml, parameter.Kategorie, parameter.Konto, BuchungTyp.SonstigeEinnahme, item.Pfad);
            }
            else
            {
                EbInterfaceV40Helper.GenerateAndWriteAusgaben(item.Xml, parameter.Konto, parameter.Kategorie, BuchungTyp.AusgabeNeu, item.Pfad);
            }
            if (!string.IsNullOrWhiteSpace(item.Pfad))
            {
                string dokumentPfad = Extensions.GetBelgePath("") + Path.GetFileName(item.Datei);
                File.Copy(item.Pfad, dokumentPfad, true);
            }
        }

        private void WorkerProgressChanged(object pSender, ProgressChangedEventArgs pE)
        {
            // Shows the latest message and percent; the bar takes the same integer value.
            tbProgressInfo.Text = $"{pE.UserState} {pE.ProgressPercentage.ToNullString("n2")} %";
            pBDownloadStatus.Value = pE.ProgressPercentage;
            WriteOutputText(pE.UserState.ToNullString());
        }

        /// <summary>
        /// Runs on the UI thread after DoWork returns. It re-enables Exit, which BtnImportClick
        /// disabled, and resets the button text for a new run.
        /// </summary>
        private void WorkerRunWorkerCompleted(object pSender, RunWorkerCompletedEventArgs pE)
        {
            try
            {
                pBDownloadStatus.Value = 100;
                btnExit.IsEnabled = true;
                tbImportBtn.Text = ImportEbInterfacWindowRes.ImportStarten;

                if (!pE.Cancelled)
                {
                    WriteOutputText(ImportEbInterfacWindowRes.ImportErfolgreichBeendet);
                    tbProgressInfo.Text = ImportEbInterfacWindowRes.ImportErfolgreich;
                }
                else
                {
                    tbProgressInfo.Text = ImportEbInterfacWindowRes.ImportAbgebrochen;
                    WriteOutputText(ImportEbInterfacWindowRes.ImportAbgebrochen);
                }
            }
            catch (Exception ex)
            {
                Common.HandleException(ex, true);
                Common.ShowExceptionMessageBox(ex);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Vetoes closing while the worker runs, including the Close call in BtnExitClick.
        /// </summary>
        private void Window_Closing(object pSender, CancelEventArgs pE)
        {
            try
            {
                if (_worker.IsBusy)
                    pE.Cancel = true;
            }
            catch (Exception exception)
            {
                Common.HandleException(exception, true);
                Common.ShowExceptionMessageBox(exception);
            }
        }

        /// <summary>
        /// Settings are saved and the cache refreshed before closing. If the worker is still busy,
        /// CancelAsync is requested, but Window_Closing blocks the Close until the worker stops.
        /// </summary>
        private async void BtnExitClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                AppSettings.Save(null);
                await AppData.RefreshAsync(AppData.CacheToRefresh.Einstellung);
                if (_worker.IsBusy)
                    _worker.CancelAsync();
                Close();
            }
            catch (Exception ex)
            {
                Common.HandleException(ex, true);
            }
        }

        private void Hyperlink_Click(object pSender, RoutedEventArgs pE)
        {
            try
            {
                Process.Start(new ProcessStartInfo("https://www.vendor.example/elektronische-rechnung/erb-bund") { UseShellExecute = true });
            }
            catch (Exception exception)
            {
                Common.HandleException(exception, true);
            }
        }

        /// <summary>
        /// One button both starts and cancels; the worker's IsBusy state picks the branch.
        /// </summary>
        private void BtnImportClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                if (!_worker.IsBusy)
                {
                    tbOutputText.Text = string.Empty;
                    btnExit.IsEnabled = false;

                    // Income takes its account and category from the two income combo boxes; an
                    // expense takes them from the expense pair.
                    if (rbEinnahme.IsChecked.GetValueOrDefault(false))
                    {
                        _worker.RunWorkerAsync(new WorkerParameter
                        {
                            FilenameList = _importViewItemList,
                            Konto = cbKontoErl.Text,
                            Kategorie = cbKategorieErl.Text,
                            IstEinnahme = rbEinnahme.IsChecked.GetValueOrDefault(false)
                        });
                    }
                    else
                    {
                        _worker.RunWorkerAsync(new WorkerParameter
                        {
                            FilenameList = _importViewItemList,
                            Konto = cbKonto.DisplayText,
                            Kategorie = cbKategorie.Text,
                            IstEinnahme = rbEinnahme.IsChecked.GetValueOrDefault(false)
                        });
                    }
                    tbImportBtn.Text = ImportEbInterfacWindowRes.ImportAbbrechen;
                }
                else
                {
                    var info = ImportEbInterfacWindowRes.ImportWirdAbgrochen;
                    WriteOutputText(info);
                    tbImportBtn.Text = info;
                    // Only requests the stop; the current item finishes, and RunWorkerCompleted
                    // reports the cancel.
                    _worker.CancelAsync();
                }
            }
            catch (Exception ex)
            {
                btnExit.IsEnabled = true;
                Common.HandleException(ex, true);
                Common.ShowExceptionMessageBox(ex);
            }
        }
        
    }

    /// <summary>
    /// One grid row and one booking unit. Ust is set only for ZUGFeRD PDFs, and Xml only for
    /// ebInterface sources.
    /// </summary>
    internal class ImportViewItem
    {
        public string Pfad { get; set; }
        public string Datei { get; set; }
        public string Name { get; set; }
        public DateTime? Datum { get; set; }
        public string Betreff { get; set; }
        public decimal? Betrag { get; set; }
        public decimal? Ust { get; set; }

        public string Xml { get; set; }
    }

    /// <summary>
    /// Import settings captured on the UI thread when the import starts, so the worker never reads
    /// the controls.
    /// </summary>
    internal class WorkerParameter
    {
        public List<ImportViewItem> FilenameList { get; set; }
        public string Konto { get; set; }
        public string Kategorie { get; set; }
        public bool IstEinnahme { get; set; }
    }
}
