/*
 * Submits a list of documents one at a time to a web service on a BackgroundWorker, with a
 * progress bar and a time-stamped log. The start button toggles: when idle it starts the worker
 * and disables exit, when busy it asks for cancellation. WorkerDoWork builds each document's XML,
 * uploads it, writes a history entry and reports progress. The UI updates through ProgressChanged
 * and RunWorkerCompleted. Closing the window and switching to tab 1 are blocked while the worker
 * runs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using DevExpress.Xpf.Core;
using SelroLor.AppDataSettings;
using SelroLor.DAL;
using SelroLor.Konfig;

namespace SelroLor.ElRechnung
{
    /// <summary>
    /// Interaction logic for ERB_WerbserviceWindow.xaml
    /// </summary>
    public partial class ERB_WerbserviceWindow
    {
        /// <summary>
        /// Prefix of the history text for each uploaded document; the service's answer follows
        /// after a colon.
        /// </summary>
        internal const string ERBEingebracht = "ERB eingebracht";
        /// <summary>
        /// ReportProgress and CancelAsync are both used below, and each throws
        /// InvalidOperationException unless its flag here is on.
        /// </summary>
        private readonly BackgroundWorker _worker = new BackgroundWorker { WorkerReportsProgress = true, WorkerSupportsCancellation = true };
        /// <summary>
        /// The same list is bound to the grid and walked by the worker thread, so changing it
        /// during a run breaks the worker's foreach.
        /// </summary>
        private List<Dokument> _dokumenteList;

        public ERB_WerbserviceWindow(List<Dokument> pDokumenteList, Window pOwner)
        {
            InitializeComponent();

            Owner = pOwner;

            _dokumenteList = pDokumenteList;

            // Einbringungs-Worker inizialisieren.
            _worker.DoWork += WorkerDoWork;
            _worker.RunWorkerCompleted += WorkerRunWorkerCompleted;
            _worker.ProgressChanged += WorkerProgressChanged;
        }

        private void ERB_WerbserviceWindow_OnLoaded(object pSender, RoutedEventArgs pE)
        {
            mainDataGrid.ItemsSource = _dokumenteList;
        }

        /// <summary>
        /// Saves settings and refreshes the settings cache before closing. CancelAsync only sets a
        /// flag, so while the worker is still busy Window_Closing cancels this Close.
        /// </summary>
        private async void BtnExitClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                AppSettings.Save();
                await AppData.RefreshAsync(AppData.CacheToRefresh.Einstellung);

                if (_worker.IsBusy)
                    _worker.CancelAsync();

                Close();
            }
            catch (Exception ex)
            {
                Common.HandleException(ex);
            }
        }

        private void btnRechnungeEinbringen_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // RunWorkerAsync throws on a busy worker, so the same button either starts a run
                // or asks for cancellation.
                if (!_worker.IsBusy)
                {
                    // Exit stays disabled until WorkerRunWorkerCompleted or the catch below turns
                    // it back on.
                    btnExit.IsEnabled = false;

                    _worker.RunWorkerAsync();
                    tbRechnungEinbrigneBtn.Text = "Rechnungseinbringung abbrechen!";
                }
                else
                {
                    string lStatus = "Rechnungseinbringung wird abgrochen!";
                    WriteOutputText(lStatus);

                    tbRechnungEinbrigneBtn.Text = lStatus;
                    // This only sets CancellationPending. The loop checks it before each document,
                    // so the upload in progress still finishes.
                    _worker.CancelAsync();
                }
            }
            catch (Exception ex)
            {
                // Sichergehen das der Button  bei Error enabled ist
                btnExit.IsEnabled = true;

                Common.HandleException(ex);
                Common.ShowExceptionMessageBox(ex);
            }
        }

        private void WorkerProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Every ReportProgress call passes a message, which becomes the status line and a log
            // entry.
            tbProgressInfo.Text = e.UserState.ToString();
            pBDownloadStatus.Value = e.ProgressPercentage;

            WriteOutputText(e.UserState.ToNullString());
        }

        private void WriteOutputText(string pUserState)
        {
            // The old text comes first ({2}), then the current time in general format, the message
            // and a line break, so new entries go to the bottom.
            tbOutputText.Text = string.Format("{2}{3:G}: {0}{1}", pUserState, Environment.NewLine, tbOutputText.Text, DateTime.Now);
            tbOutputText.ScrollToEnd();
        }

        /// <summary>
        /// e.Cancelled is true whenever WorkerDoWork set e.Cancel. That includes a skipped type
        /// error: if one of three documents fails and the user goes on, the other two are sent but
        /// the run still ends as faulty.
        /// </summary>
        private void WorkerRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // The bar shows 100 at the end whether the run finished, failed or was cancelled.
                pBDownloadStatus.Value = 100;

                btnExit.IsEnabled = true;
                tbRechnungEinbrigneBtn.Text = "Rechnungseinbringung starten.";
                tbProgressInfo.Text = "Einbringung beendet.";

                if (!e.Cancelled)
                {
                    WriteOutputText("Einbringung erfolgreich.");
                    MessageBox.Show("Einbringung erfolgreich!\n\nSie erhalten in wenigen Minuten die Empfangsbestätigungen per E-Mail.", "Einbringung erfolgreich", MessageBoxButton.OK);
                }
                else
                {
                    WriteOutputText("Einbringung fehlerhaft.");
                    MessageBox.Show("Einbringung fehlerhaft!\n\nBei der Einbringung gab es Fehler. Überprüfen Sie das Protokoll auf Hinweise der Ursache.", "Einbringung fehlerhaft", MessageBoxButton.OK);
                }
            }
            catch (Exception ex)
            {
                Common.HandleException(ex);
                Common.ShowExceptionMessageBox(ex);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Runs off the UI thread and reaches the window only through ReportProgress.
        /// </summary>
        private void WorkerDoWork(object sender, DoWorkEventArgs e)
        {
            const int differenceToHundredPercent = 100;

            int lDocumentCount = _dokumenteList.Count;
            // Starts at 1 so the progress after each document counts that document as done.
            int lLoopCounter = 1;

            _worker.ReportProgress(1, "Einbringung gestartet!");

            foreach (Dokument lItem in _dokumenteList)
            {
                // Checked before each document, never during an upload.
                if (_worker.CancellationPending)
                {
                    e.Cancel = true;
                    return;
                }

                string lResult = string.Empty;

                try
                {
                    // Erstellt Historieeintrag
                    lResult = SendDokument(lItem);
                    // The history entry is written only when SendDokument returned without
                    // throwing.
                    DokumentDal.WriteHistorie(lItem, ERBEingebracht + ": " + lResult);

                    string lUserMessageText = string.Format("{0} wurde übermittelt.", lItem.Name);

                    _worker.ReportProgress((int)(Helpers.Divide(lLoopCounter, lDocumentCount, 0) * differenceToHundredPercent).Value, lUserMessageText);
                }
                catch (TypeErrorException lEx)
                {
                    string lUserMessageText = string.Format("Fehler bei {0}:\n{1}", lItem.Name, lEx.Message);

                    _worker.ReportProgress((int)(Helpers.Divide(lLoopCounter, lDocumentCount, 0) * differenceToHundredPercent).Value, lUserMessageText);

                    e.Cancel = true;
                    if (Common.ShowExceptionMessageBoxYesNo(lEx) != MessageBoxResult.Yes)
                    {
                        _worker.ReportProgress(100, "Einbringung durch Benutzer abgebrochen!");
                        return;
                    }

                }
                catch (Exception lEx)
                {
                    string lUserMessageText = string.Empty;

                    // Falsche Zugangsdaten
                    if (lEx.Message.ToNullString().Contains("500"))
                    {
                        lUserMessageText = "Falsche Zugangsdaten!\n\nÜberprüfen Sie username und password für den Webservice-Benutzer von usp.gv.at, und vergewissern Sie sich, dass die Rolle Einbringer zugeordnet ist.";
                    }
                    else
                    {
                        lUserMessageText = "Schwerwiegender Fehler bei " + lItem.Name + ":\n" + lEx.Message;
                    }

                    _worker.ReportProgress((int)(Helpers.Divide(lLoopCounter, lDocumentCount, 0) * differenceToHundredPercent).Value, lUserMessageText);
                    Common.ShowExceptionMessageBox(lUserMessageText);
                    e.Cancel = true;
                    _worker.ReportProgress(100, "Einbringung wegen schwerwiegendem Fehler abgebrochen!");
                    return;
                }

                // Reached after a success and after a type error the user chose to skip.
                lLoopCounter++;
            }

            // Reached only when no document stopped the loop.
            _worker.ReportProgress(100, "Einbringung beendet!");
        }

        /// <summary>
        /// Sends the document's ebInterface XML to the web service of the settings and returns its
        /// answer. A document whose XML can't be made is a type error: the user decides whether
        /// the others go on.
        /// </summary>
        private string SendDokument(Dokument pItem)
        {
            var vXml = EbInterfaceV40Helper.MakeEbInterfaceString(pItem);
            // MakeEbInterfaceString hands back the error text instead of the XML.
            if (!vXml.StartsWith("<?xml"))
                throw new TypeErrorException(vXml);
            // The service's answer becomes part of the history text.
            return EbInterfaceV40Helper.UploadEbInterface(vXml);
        }

        /// <summary>
        /// Every tab change reloads all cached app data under a wait cursor.
        /// </summary>
        private async void DXTabControl_SelectionChanged(object sender, TabControlSelectionChangedEventArgs e)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                await AppData.RefreshAll();
            }
            catch (Exception ex)
            {
                Common.HandleException(ex);
                Common.ShowExceptionMessageBox(ex);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Blocks entering tab 1 during a run; other tabs stay reachable.
        /// </summary>
        private void DXTabControl_SelectionChanging(object sender, TabControlSelectionChangingEventArgs e)
        {
            try
            {
                // Achtung: e.NewSelectedIndex = -1 wenn der Tab nicht geladen ist
                // Tab 1 während der Einbringung sperren.
                if (_worker.IsBusy && e.NewSelectedIndex == 1)
                    e.Cancel = true;
            }
            catch (Exception ex)
            {
                Common.HandleException(ex);
                Common.ShowExceptionMessageBox(ex);
            }
        }

        private void BtnSaveClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;

                // Settings Speichern
                AppSettings.Save();
            }
            catch (Exception ex)
            {
                Common.HandleException(ex);
                Common.ShowExceptionMessageBox(ex);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Cancelling here also stops the Close call in BtnExitClick while the worker is busy.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            try
            {
                // Fenster nicht während der Einbringung schließen lassen
                if (_worker.IsBusy)
                    e.Cancel = true;
            }
            catch (Exception ex)
            {
                Common.HandleException(ex);
                Common.ShowExceptionMessageBox(ex);
            }
        }

        /// <summary>
        /// Failures opening the page are only logged, with no message box.
        /// </summary>
        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Common.StartProcess("https://www.vendor.example/elektronische-rechnung/erb-bund");
            }
            catch (Exception ex)
            {
                Common.HandleException(ex);
            }
        }

        /// <summary>
        /// Separates documents whose XML could not be built from upload errors. WorkerDoWork lets
        /// the user skip the first kind but stops the run on the second.
        /// </summary>
        private class TypeErrorException : Exception
        {
            public TypeErrorException(string pMsg)
                : base(pMsg)
            {
            }
        }
    }
}
