/*
 * Runs the customer import in a BackgroundWorker and shows its progress. When the page loads, it
 * hides the finish and back buttons and starts the worker. WorkerDoWork can first remove old
 * customers, then hands the table, the field mapping and the flags to KundeDal, which reports
 * progress through ImportState or DatanormUserState objects. When the worker ends, the application
 * data is reloaded and either the finish or the cancel button is shown. Finish refreshes the
 * customer cache and closes the window.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SelroLor.AppDataSettings;
using SelroLor.DAL;
using SelroLor.Import.Localization;
using SelroLor.Konfig;

namespace SelroLor.Import
{
    public partial class KundenImportPage : Page
    {
        private BackgroundWorker _worker;
        protected readonly DataTable _data;
        protected readonly List<ImportFieldsMappingItem> _mappingList;
        /// <summary>
        /// Null means unchecked here: the nullable checkbox states arrive unchanged from the
        /// mapping page and are read with GetValueOrDefault(false).
        /// </summary>
        protected readonly bool? _clearOld;
        protected readonly bool _ignoreErrors;
        protected readonly bool? _updateOld;

        public KundenImportPage(DataTable pData, List<ImportFieldsMappingItem> pMappingList, bool? pClearOld, bool pIgnoreErrors, bool? pUpdateOld)
        {
            this.Title = ImportPagesResource.KundenImportieren;
            this.InitializeComponent();
            this._data = pData;
            this._mappingList = pMappingList;
            this._clearOld = pClearOld;
            this._ignoreErrors = pIgnoreErrors;
            this._updateOld = pUpdateOld;
        }

        /// <summary>
        /// Virtual and awaited, so the window closes only after the customer cache refresh has
        /// finished.
        /// </summary>
        protected virtual async void nextButton_Click(object sender, RoutedEventArgs e)
        {
            await AppDataSettings.AppData.RefreshAsync(AppDataSettings.AppData.CacheToRefresh.Kunde);
            Window.GetWindow(this)?.Close();
        }

        /// <summary>
        /// While the import runs, this only asks the worker to cancel; once the worker is no longer
        /// busy, the same button closes the window.
        /// </summary>
        private void cancelButton_Click(object sender, RoutedEventArgs e)
        {
            if (this._worker.IsBusy)
            {
                this._worker.CancelAsync();
            }
            else
            {
                Window.GetWindow(this)?.Close();
            }
        }

        private void backButton_Click(object sender, RoutedEventArgs e)
        {
            if (this.NavigationService != null && this.NavigationService.CanGoBack)
            {
                this.NavigationService.GoBack();
            }
        }

        private void PageLoaded(object sender, RoutedEventArgs e)
        {
            var window = Window.GetWindow(this);
            if(window != null)
            {
                // Shrinks the window back from the 800 by 600 size that the mapping page sets.
                window.Height = 350;
                window.Width = 600;
            }

            this._worker = new BackgroundWorker()
            {
                WorkerReportsProgress = true,
                WorkerSupportsCancellation = true
            };
            this._worker.DoWork += WorkerDoWork;
            this._worker.RunWorkerCompleted += WorkerRunWorkerCompleted;
            this._worker.ProgressChanged += WorkerProgressChanged;
            Mouse.OverrideCursor = Cursors.Wait;
            this.btnFinish.Visibility = Visibility.Collapsed;
            this.btnBack.Visibility = Visibility.Collapsed;
            // The finish and back buttons stay hidden until WorkerRunWorkerCompleted shows them
            // again.
            this._worker.RunWorkerAsync();
            Mouse.OverrideCursor = null;
        }

        private void WorkerProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (e.UserState is ImportState importState)
            {
                if (importState.TotalRows > 0)
                {
                    // Multiplying by 1.0 first keeps the division in floating point: 30 of 120
                    // rows gives 25, where integer division would give 0.
                    this.ImportedRowsProgressBar.Value = 1.0 * importState.InsertedRows / importState.TotalRows * 100;
                }
                else
                {
                    this.ImportedRowsProgressBar.Value = 0;
                }
                this.lblFortschritt.Text = importState.Message;
            }
            if (e.UserState is DatanormImportPage.DatanormUserState datanormImportState)
            {
                if (datanormImportState.Anzahl > 0)
                {
                    // The nullable division gives null if either count is null, and ?? then turns
                    // the whole product into 0; for 25 of 200 the bar shows 12.5.
                    this.ImportedRowsProgressBar.Value = 100 * (((double?)datanormImportState.Aktueller) / ((double?)datanormImportState.Anzahl)) ?? 0;
                }
                else
                {
                    this.ImportedRowsProgressBar.Value = 0;
                }
                this.lblFortschritt.Text = datanormImportState.Text;
            }
        }

        protected virtual void WorkerDoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // With clearOld, the old records are removed before the new ones are created, and
                // the flag is also passed on to the create step.
                bool clearOld = this._clearOld.GetValueOrDefault(false);
                if (clearOld)
                {
                    KundeDal.RemoveOldValues(this._worker, e);
                }
                KundeDal.CreateAndUpdateKunden(e, this._data, this._worker, this._updateOld.GetValueOrDefault(false), this._mappingList, this._ignoreErrors, clearOld);
            }
            catch (Exception ex)
            {
                // Errors are not rethrown: they appear as a progress message with 0 rows, so the
                // bar drops to 0 and the label shows the exception text.
                this._worker.ReportProgress(0, new ImportState(0, 0, ex.ToString()));
            }
        }

        private void WorkerRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            Mouse.OverrideCursor = Cursors.Wait;
            // Reloads the application data whether the import finished, failed or was cancelled.
            AppDataSettings.AppData.Load();
            Mouse.OverrideCursor = null;
            // After a cancel only the cancel button stays, and since the worker is no longer busy,
            // clicking it closes the window.
            if (e.Cancelled)
            {
                this.btnFinish.Visibility = Visibility.Collapsed;
                this.btnCancel.Visibility = Visibility.Visible;
            }
            else
            {
                this.btnFinish.Visibility = Visibility.Visible;
                this.btnCancel.Visibility = Visibility.Collapsed;
            }
            this.btnBack.Visibility = Visibility.Visible;
        }
    }

    /// <summary>
    /// Progress payload for ReportProgress: rows done, total rows and the text for the status
    /// label.
    /// </summary>
    public class ImportState
    {
        public int InsertedRows { get; set; }
        public int TotalRows { get; set; }
        public string Message { get; set; }

        public ImportState(int pInsertedRows, int pTotalRows, string pMessage)
        {
            this.InsertedRows = pInsertedRows;
            this.TotalRows = pTotalRows;
            this.Message = pMessage;
        }
    }
}
