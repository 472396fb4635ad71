using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using GemBox.Spreadsheet;
using Microsoft.Win32;
using SelroLor.Import.Localization;

namespace SelroLor.Import
{
    /// <summary>
    /// First page of the import wizard: the source (CSV with its delimiter, an Excel sheet, or
    /// Datanorm files for products) and the file. Next goes on to the preview of the data, or for
    /// Datanorm straight to its import page.
    /// </summary>
    public partial class StartPage : Page
    {
        private readonly WizardParameters _parameters;

        public StartPage(WizardParameters pParameters)
        {
            Title = ImportPagesResource.ImportWizard;
            InitializeComponent();
            _parameters = pParameters;
            // Datanorm carries products only.
            rbDatanorm.IsEnabled = _parameters.ImportType == WizardImportTarget.Produkte;
        }

        private WizardImportSource Source => rbExcel.IsChecked == true ? WizardImportSource.Excel : rbDatanorm.IsChecked == true ? WizardImportSource.Datanorm : WizardImportSource.Csv;

        private void SourceChecked(object pSender, RoutedEventArgs pE)
        {
            if (tbDelimiter == null)
            {
                return;
            }

            lblDelimiter.Visibility = Source == WizardImportSource.Csv ? Visibility.Visible : Visibility.Collapsed;
            tbDelimiter.Visibility = Source == WizardImportSource.Csv ? Visibility.Visible : Visibility.Collapsed;
            cbExcelTab.Visibility = Source == WizardImportSource.Excel ? Visibility.Visible : Visibility.Collapsed;
            LoadExcelTabs();
        }

        private void BrowseButtonClick(object pSender, RoutedEventArgs pE)
        {
            var vDialog = new OpenFileDialog
            {
                Filter = Source == WizardImportSource.Excel ? "Excel (*.xlsx;*.xls)|*.xlsx;*.xls" : Source == WizardImportSource.Csv ? "CSV (*.csv;*.txt)|*.csv;*.txt|*.*|*.*" : "Datanorm (*.*)|*.*"
            };
            if (vDialog.ShowDialog(Window.GetWindow(this)) == true)
            {
                tbFilePath.Text = vDialog.FileName;
                LoadExcelTabs();
            }
        }

        private void LoadExcelTabs()
        {
            cbExcelTab.ItemsSource = null;
            if (Source == WizardImportSource.Excel && File.Exists(tbFilePath.Text))
            {
                try
                {
                    cbExcelTab.ItemsSource = ExcelFile.Load(tbFilePath.Text).Worksheets.Select(pX => pX.Name).ToList();
                    cbExcelTab.SelectedIndex = 0;
                }
                catch (Exception vEx)
                {
                    Konfig.Common.HandleException(vEx, false);
                    Windows.MessageBox.ShowError(string.Format(ImportPagesResource.DieDatenquelle0KonnteNichtVerarbeitetWerden, tbFilePath.Text));
                }
            }
        }

        private void NextButtonClick(object pSender, RoutedEventArgs pE)
        {
            if (!File.Exists(tbFilePath.Text))
            {
                Windows.MessageBox.ShowError(string.Format(ImportPagesResource.DieDatenquelle0KonnteNichtVerarbeitetWerden, tbFilePath.Text));
                return;
            }

            _parameters.ImportSource = Source;
            // Datanorm comes as several files (DATANORM.*, *.WRG) that the page reads from their folder.
            _parameters.FilePath = Source == WizardImportSource.Datanorm ? Path.GetDirectoryName(tbFilePath.Text) : tbFilePath.Text;
            _parameters.Delimiter = tbDelimiter.Text;
            _parameters.ExcelTabName = cbExcelTab.SelectedItem as string;

            if (Source == WizardImportSource.Datanorm)
            {
                NavigationService?.Navigate(new DatanormImportPage(_parameters));
            }
            else
            {
                NavigationService?.Navigate(new PreviewDataPage(_parameters));
            }
        }

        private void CancelButtonClick(object pSender, RoutedEventArgs pE)
        {
            Window.GetWindow(this)?.Close();
        }
    }
}
