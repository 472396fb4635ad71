/*
 * Loads the chosen CSV file or Excel worksheet into a DataTable and shows it in a grid as a
 * preview. The data is read when the page loads. If reading fails, the error is logged together
 * with the file path, shown to the user, and the wizard goes back a page. Next passes the same
 * DataTable and WizardParameters on to MapFieldsPage.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SelroLor.Import.Localization;
using SelroLor.Import.Providers;
using SelroLor.UserControls.Localization;
using GemBox.Spreadsheet;

namespace SelroLor.Import
{
    public partial class PreviewDataPage : Page
    {
        private readonly WizardParameters _parameters;
        /// <summary>
        /// Starts as an empty table so the Excel branch can fill it in place; the CSV branch
        /// replaces it with the table the reader returns.
        /// </summary>
        private DataTable _dataTable = new DataTable();

        public PreviewDataPage(WizardParameters pParameters)
        {
            this.Title = ImportPagesResource.ImportWizard;
            this.InitializeComponent();

            if (pParameters != null)
            {
                this._parameters = pParameters;
            }
        }

        private void NextButtonClick(object sender, RoutedEventArgs e)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;

                var mapFieldsPage = new MapFieldsPage(this._dataTable,this._parameters);
                this.NavigationService?.Navigate(mapFieldsPage);
            }
            catch (Exception ex)
            {
                Konfig.Common.HandleException(ex);
                Mouse.OverrideCursor = null;
                Konfig.Common.ShowExceptionMessageBox(ex);
            }
        }

        private void CancelButtonClick(object sender, RoutedEventArgs e)
        {
            Window.GetWindow(this)?.Close();
        }

        private void BackButtonClick(object sender, RoutedEventArgs e)
        {
            if (this.NavigationService != null && this.NavigationService.CanGoBack)
            {
                this.NavigationService.GoBack();
            }
        }

        private void InitPage()
        {
            try
            {
                if (this._parameters != null)
                {
                    switch (this._parameters.ImportSource)
                    {
                        case WizardImportSource.Csv:
                            this._dataTable = DelimitedTextReader.ReadFile(this._parameters.FilePath, this._parameters.Delimiter);
                            break;
                        case WizardImportSource.Excel:
                            // The file is opened again on every load, and the worksheet is picked
                            // by exact name; a missing name leads to the error path below.
                            var excelSheet = ExcelFile.Load(this._parameters.FilePath).Worksheets.FirstOrDefault(pX => pX.Name == this._parameters.ExcelTabName);
                            if (excelSheet != null)
                            {
                                // Clearing rows and columns first stops a second load from adding
                                // the header columns twice.
                                this._dataTable.Clear();
                                this._dataTable.Columns.Clear();
                                // The allocated cells of the first row become the column names.
                                var headerCells = excelSheet.Rows[0].AllocatedCells;
                                foreach (var excelCell in headerCells)
                                {
                                    this._dataTable.Columns.Add(excelCell.Value.ToNullString());
                                }
                                // Extraction starts at row 1 and column 0, so the header row is
                                // skipped.
                                var extractOptions = new ExtractToDataTableOptions(1, 0, excelSheet.Rows.Count);
                                excelSheet.ExtractToDataTable(this._dataTable, extractOptions);
                            }
                            else
                            {
                                throw new Exception(string.Format(ImportPagesResource.DieDatenquelle0KonnteNichtVerarbeitetWerden, this._parameters.FilePath));
                            }
                            break;
                        default:
                            // Thrown inside the try, so an unknown source kind takes the same
                            // error path as an unreadable file.
                            throw new ArgumentOutOfRangeException();
                    }
                    if (this._dataTable != null)
                    {
                        this.dataGrid.ItemsSource = this._dataTable.DefaultView;
                    }
                    else
                    {
                        throw new Exception(string.Format(ImportPagesResource.DieDatenquelle0KonnteNichtVerarbeitetWerden, this._parameters.FilePath));
                    }
                }
            }
            catch (Exception ex)
            {
                string dateipfad = string.Empty;
                if (this._parameters != null)
                {
                    dateipfad = SettingsUserControlResource.Pfad + ": " + this._parameters.FilePath;
                }
                // The path goes into the outer exception's message, and the original error stays
                // as its inner exception.
                Konfig.Common.HandleException(new Exception(dateipfad, ex), false);
                string message = ImportPagesResource.DieDateiEntspricht;
                string caption = SelroLor.Resources.Localization.Resources.Fehlermeldung;
                message = message + System.Environment.NewLine + caption + System.Environment.NewLine + ex.Message;
                Windows.MessageBox.ShowError(message);
                // Going back returns the user to the previous page to choose another source.
                if (this.NavigationService != null && this.NavigationService.CanGoBack)
                {
                    this.NavigationService.GoBack();
                }
            }
        }

        private void PageLoaded(object pSender, RoutedEventArgs pE)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                this.InitPage();
            }
            catch (Exception ex)
            {
                Konfig.Common.HandleException(ex);
                Konfig.Common.ShowExceptionMessageBox(ex);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }
    }
}
