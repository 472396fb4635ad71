/*
 * Shows an update dialog that compares the installed assembly version with a version fetched in
 * the background. It lets the user make a backup and then downloads the setup program with a
 * WebClient into the download folder. PageLoaded must run first: it shows the installed version,
 * starts the version check and creates the shared _downloader, which the update, cancel and
 * Dispose paths all use. The Update button starts disabled and is enabled only by a finished
 * backup or by a cancel. When the download finishes, the completion handler makes another backup,
 * starts the setup and ends the process.
 */
using SelroLor.AppDataSettings;
using SelroLor.Konfig;
using SelroLor.Resources.Localization;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Net;
using System.Windows;
using System.Windows.Input;

namespace SelroLor.Windows
{
    /// <summary>
    /// Interaction logic for UpdateWindow.xaml
    /// </summary>
    public partial class UpdateWindow : IDisposable
    {
        /// <summary>
        /// Created and wired once in PageLoaded. BtnUpdateClick starts it, BtnAbbrechenClick
        /// cancels it and Dispose releases it, so it is null until the window has loaded.
        /// </summary>
        private WebClient _downloader;
        /// <summary>
        /// Written on the worker thread in WorkerDoWork and read on the UI thread in
        /// WorkerCompleted, which shows the connection message while it is null.
        /// </summary>
        private Version _internetVersion;
        private Version _assemblyVersion;

        /// <summary>
        /// UpdateWindow.
        /// </summary>
        public UpdateWindow()
        {  
            InitializeComponent();
        }

        /// <summary>
        /// Alle Felder, Einstellungen beim laden des Formulars setzen.
        /// </summary>
        /// <param name="pSender">.</param>
        /// <param name="pE">.</param>
        private void PageLoaded(object pSender, RoutedEventArgs pE)
        {
            try
            {
                // In the designer the handler returns early, so no settings are read, no network
                // check starts and no WebClient is created.
                if (DesignerProperties.GetIsInDesignMode(this))
                    return;

                _assemblyVersion = VersionSettings.GetAssemblyVersion();
                tbAssemblyVersion.Text = string.Format(SelroLor.Resources.Localization.Resources.Installierte0, _assemblyVersion.MakeVersionString());
                // Started after the installed version is shown. The internet version arrives later
                // through WorkerCompleted, so loading does not wait for the network.
                RunVersionBackgroundWorker();

                _downloader = new WebClient();
                // Both handlers are attached before BtnUpdateClick can call DownloadFileAsync, so
                // every download reports its progress and its end.
                _downloader.DownloadFileCompleted += ClientDownloadFileCompleted;
                _downloader.DownloadProgressChanged += ClientDownloadProgressChanged;

                // Update stays disabled until BtnBackupClick finishes a backup or the user presses
                // Cancel. Finish stays disabled until a download completes.
                btnCancel.IsEnabled = true;
                btnFinish.IsEnabled = false;
                btnUpdateStart.IsEnabled = false;
            }
            catch (Exception ex)
            {
                Common.HandleException(ex);
                Common.ShowExceptionMessageBox(ex);
            }
        }

        /// <summary>
        /// Abbrechen Click.
        /// </summary>
        /// <param name="pSender">.</param>
        /// <param name="pE">.</param>
        private void BtnAbbrechenClick(object pSender, RoutedEventArgs pE)
        {
            // The previous cursor is kept so that the finally block restores it even when saving
            // or cancelling throws.
            var oldCursor = Mouse.OverrideCursor;
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;

                // Enabling Update here lets the user start a new download after cancelling,
                // without making another backup.
                btnUpdateStart.IsEnabled = true;

                AppSettings.Save();

                // While a download runs, Cancel only stops it and the window stays open;
                // ClientDownloadFileCompleted then sees Cancelled. With no download running,
                // setting DialogResult to false closes the dialog.
                if (_downloader.IsBusy)
                    _downloader.CancelAsync();
                else
                    DialogResult = false;
            }
            catch (Exception ex)
            {
                Common.HandleException(ex);
                Common.ShowExceptionMessageBox(ex);
            }
            finally
            {
                Mouse.OverrideCursor = oldCursor;
            }
        }

        /// <summary>
        /// Weiter Click.
        /// </summary>
        /// <param name="pSender">.</param>
        /// <param name="pE">.</param>
        private void BtnWeiterClick(object pSender, RoutedEventArgs pE)
        {
            // Settings are saved before DialogResult closes the dialog with a positive result.
            AppSettings.Save();
            DialogResult = true;
        }

        /// <summary>
        /// Download Click.
        /// </summary>
        /// <param name="pSender">.</param>
        /// <param name="pE">.</param>
        private void BtnDownloadUrlClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                // UseShellExecute must be true for a URL to open in the default browser; with
                // false, Process.Start would try to run the URL as a program file.
                Process.Start(new ProcessStartInfo("https://www.softwarevendor.example/download") { UseShellExecute = true });
            }
            catch (Exception ex)
            {
                Common.HandleException(ex);
                Common.ShowExceptionMessageBox(ex);
            }
        }

        /// <summary>
        /// Update Download setup starten.
        /// </summary>
        /// <param name="pSender">.</param>
        /// <param name="pE">.</param>
        private void BtnUpdateClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                // During a download only Cancel is usable, which also keeps a second download from
                // starting on the same WebClient.
                btnCancel.IsEnabled = true;
                btnFinish.IsEnabled = false;
                btnUpdateStart.IsEnabled = false;

                tbProgressInfo.Text = SelroLor.Resources.Localization.Resources.UpdateWirdGestartet;

                // A failure to open the blog is only logged, never shown, so the download below
                // still starts. A Win32Exception from the shell launch is retried once with
                // IExplore.exe.
                if (AppSettings.OpenBlog)
                {
                    try
                    {
                        Process.Start(new ProcessStartInfo("https://www.softwarevendor.example/blog") { UseShellExecute = true });
                    }
                    catch (Win32Exception)
                    {
                        try
                        {
                            Process.Start("IExplore.exe", "https://www.softwarevendor.example/blog");
                        }
                        catch (Exception ex)
                        {
                            Common.HandleException(ex);
                        }
                    }
                    catch (Exception ex)
                    {
                        Common.HandleException(ex);
                    }
                }

                // Any old setup file is removed first. File.Delete does not throw when the file is
                // missing, but if the file is locked the exception reaches the catch and no
                // download starts.
                System.IO.File.Delete(Extensions.GetDonwloadPath("selrolor_setup.exe"));

                var address = new System.Uri("https://www.softwarevendor.example/Portals/0/Downloads/selrolor_setup.exe");
                // Returns at once. Progress and the end of the download arrive through the
                // handlers wired in PageLoaded.
                _downloader.DownloadFileAsync(address, Extensions.GetDonwloadPath("selrolor_setup.exe"));
            }
            catch (Exception ex)
            {
                Common.HandleException(ex);
                Common.ShowExceptionMessageBox(ex);
            }
        }

        /// <summary>
        /// Sicherung erstellen.
        /// </summary>
        /// <param name="pSender">.</param>
        /// <param name="pE">.</param>
        private async void BtnBackupClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                // Update is enabled only after the awaited backup dialog returns without an
                // exception.
                await ZipHelper.MakeBackupDialog(GetWindow(this), true, true);

                btnUpdateStart.IsEnabled = true;
            }
            catch (Exception ex)
            {
                Common.HandleException(ex);
                Common.ShowExceptionMessageBox(ex);
            }
        }

        /// <summary>
        /// Starte Internet Version thread.
        /// </summary>
        private void RunVersionBackgroundWorker()
        {
            try
            {
                var bw = new BackgroundWorker
                {
                    WorkerReportsProgress = true,
                    WorkerSupportsCancellation = true
                };
                bw.DoWork += WorkerDoWork;
                bw.RunWorkerCompleted += WorkerCompleted;
                // WorkerDoWork runs on a pool thread, and RunWorkerCompleted is raised back on the
                // UI thread that started the worker, so WorkerCompleted may set text boxes.
                bw.RunWorkerAsync();
            }
            catch (Exception ex)
            {
                Common.HandleException(ex);
            }
        }

        /// <summary>
        /// Internet Version wurde eingelesen.
        /// </summary>
        /// <param name="pSender">Sender.</param>
        /// <param name="pE">e.</param>
        private void WorkerCompleted(object pSender, RunWorkerCompletedEventArgs pE)
        {
            try
            {
                // A null version is shown as the connection message, which names the download
                // page.
                if (_internetVersion != null)
                    tbInternetVersion.Text = string.Format(SelroLor.Resources.Localization.Resources.DownloadVersion0, _internetVersion);
                else
                    tbInternetVersion.Text = string.Format(SelroLor.Resources.Localization.Resources.EsKonnteKeineInternetverbindungZurDownloadSeiteHerstgestelltWerdenNÜberprüfenSieOb0ErreichbarIst, "https://www.softwarevendor.example/download");
            }
            catch (Exception ex)
            {
                Common.HandleException(ex);
            }
        }

        /// <summary>
        /// Internet Version im hintergrund parsen.
        /// </summary>
        /// <param name="pSender">Sender.</param>
        /// <param name="pE">e.</param>
        private void WorkerDoWork(object pSender, DoWorkEventArgs pE)
        {
            // Runs off the UI thread, so it only stores the result and touches no controls.
            _internetVersion = VersionSettings.GetInternetVersion();
        }

        /// <summary>
        /// Eventhandler für den Download fortschritt.
        /// </summary>
        /// <param name="pSender">Sender.</param>
        /// <param name="pE">Event.</param>
        private void ClientDownloadProgressChanged(object pSender, DownloadProgressChangedEventArgs pE)
        {
            pBDownloadStatus.Value = pE.ProgressPercentage;
            // Bytes are shown as MB with two decimals. For example, 5,242,880 of 20,971,520 bytes
            // gives 5.00 and 20.00 between the localized words, with separators from the current
            // culture.
            tbProgressInfo.Text = $"{pE.BytesReceived / (1024.0 * 1024.0):n2} {Forms.Localization.VertragWindowRes.Von} {pE.TotalBytesToReceive / (1024.0 * 1024.0):n2} MB {SelroLor.Resources.Localization.Resources.Heruntergeladen}.";
        }

        /// <summary>
        /// Eventhandler, wenn der Download fertig ist.
        /// </summary>
        /// <param name="pSender">.</param>
        /// <param name="pE">.</param>
        private async void ClientDownloadFileCompleted(object pSender, AsyncCompletedEventArgs pE)
        {
            // The finished state is set first, and the Cancelled branch reverses it.
            btnCancel.IsEnabled = false;
            btnFinish.IsEnabled = true;

            if (pE.Cancelled)
            {
                tbProgressInfo.Text = SelroLor.Resources.Localization.Resources.AbbruchDurchBenutzer;
                // After a cancel the bar returns to 0 and Cancel stays enabled, so a second press
                // closes the dialog through BtnAbbrechenClick.
                pBDownloadStatus.Value = 0;
                btnCancel.IsEnabled = true;
                btnFinish.IsEnabled = false;
            }
            else
            {
                tbProgressInfo.Text = SelroLor.Resources.Localization.Resources.SetupErfolgreichHeruntergeladen;
                btnUpdateStart.IsEnabled = false;

                try
                {
                    // A backup is made before the setup starts. Environment.Exit(0) ends the
                    // process at once and is reached only if both the backup and the process start
                    // succeed; otherwise the error is logged and the window stays open.
                    await ZipHelper.MakeBackup(Application.Current.MainWindow, true, true);

                    var p = new Process { StartInfo = new ProcessStartInfo(Extensions.GetDonwloadPath("selrolor_setup.exe")) };
                    p.Start();

                    Environment.Exit(0);
                }
                catch (Exception ex)
                {
                    Common.HandleException(ex);
                }
            }
        }

        private void HyperlinkBlog_Click(object pSender, RoutedEventArgs pE)
        {
            try
            {
                Process.Start(new ProcessStartInfo("https://www.softwarevendor.example/blog") { UseShellExecute = true });
            }
            catch (Exception ex)
            {
                Common.HandleException(ex);
                Common.ShowExceptionMessageBox(ex);
            }
        }

        /// <summary>
        /// Dispose.
        /// </summary>
        public void Dispose()
        {
            // Releases the WebClient created in PageLoaded.
            _downloader.Dispose();
        }
    }
}
