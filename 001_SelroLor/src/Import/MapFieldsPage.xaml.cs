/*
 * Lets the user map source columns to the fields of a customer or product record before the import
 * runs. On load, the DataTable's columns are listed. The target fields come either from the
 * mapping saved on the last Next click or from ImportHelper for the chosen target type, and
 * unmapped fields are auto-matched by display name. Add and Remove set or clear the Field of the
 * selected mapping item. Next copies the mapping items and checkbox states into KundenImportPage
 * or ProdukteImportPage.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SelroLor.DAL;
using SelroLor.Import.Localization;
using SelroLor.Import.Restext;
using SelroLor.Konfig;

namespace SelroLor.Import
{
    public partial class MapFieldsPage : Page
    {
        private readonly DataTable _data;
        private readonly WizardParameters _parameters;
        /// <summary>
        /// Compared by reference, since ImportFieldsMappingItem does not override equality; it
        /// keeps the last mapping for when the page is loaded again after navigating back.
        /// </summary>
        private readonly HashSet<ImportFieldsMappingItem> _savedAssociations = new HashSet<ImportFieldsMappingItem>();

        public MapFieldsPage(DataTable pData, WizardParameters pParameters)
        {
            this.Title = ImportPagesResource.FelderZuordnen;
            this.InitializeComponent();
            this.Loaded += MapFieldsPage_Loaded;
            this._data = pData;
            this._parameters = pParameters;
        }

        private void MapFieldsPage_Loaded(object sender, RoutedEventArgs e)
        {
            Window window = Window.GetWindow(this);
            if (window != null)
            {
                window.Width = 800;
                window.Height = 600;
            }
        }

        private void NextButtonClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                // A new container, but it holds the same item objects that the list view shows.
                List<ImportFieldsMappingItem> mappingList = new List<ImportFieldsMappingItem>(this.FieldsListView.Items.Count);
                mappingList.AddRange(this.FieldsListView.Items.Cast<ImportFieldsMappingItem>());
                // Only the customer and product targets navigate onward; for any other target, no
                // page is opened, though the mapping is still saved below.
                if (this._parameters.ImportType == WizardImportTarget.Kunden)
                {
                    // Unchecked or indeterminate ignore-errors becomes false, while the clear and
                    // update states are passed on as nullable values.
                    KundenImportPage kundenImportPage = new KundenImportPage(this._data, mappingList, this.chkClearOld.IsChecked, this.chkIngnoreErrors.IsChecked.GetValueOrDefault(false), this.chkUpdate.IsChecked);
                    this.NavigationService?.Navigate(kundenImportPage);
                }
                if (this._parameters.ImportType == WizardImportTarget.Produkte)
                {
                    ProdukteImportPage produkteImportPage = new ProdukteImportPage(this._data, mappingList, this.chkClearOld.IsChecked, this.chkIngnoreErrors.IsChecked.GetValueOrDefault(false), this.chkUpdate.IsChecked);
                    this.NavigationService?.Navigate(produkteImportPage);
                }
                // Saved after navigating so that DataBind reuses these items if the page is loaded
                // again.
                this._savedAssociations.Clear();
                foreach (var mLi in mappingList)
                {
                    this._savedAssociations.Add(mLi);
                }
            }
            catch (Exception ex)
            {
                Common.HandleException(ex);
                Mouse.OverrideCursor = null;
            }
        }

        private void CancelButtonClick(object pSender, RoutedEventArgs pE)
        {
            Window.GetWindow(this)?.Close();
        }

        private void BackButtonClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                if (this.NavigationService != null && this.NavigationService.CanGoBack)
                {
                    this.NavigationService.GoBack();
                }
            }
            catch (Exception ex)
            {
                Common.HandleException(ex);
            }
        }

        private void BtnAddClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                if (this.DataSourceFieldsListView.SelectedItem != null)
                {
                    // The source list holds the column strings, so ToString gives the column entry
                    // as listed.
                    string selectedField = this.DataSourceFieldsListView.SelectedItem.ToString();
                    if (this.FieldsListView.SelectedItem is ImportFieldsMappingItem item)
                    {
                        item.Field = selectedField;
                    }
                }
                // The mapping item raises no change notification, so both views are refreshed to
                // show the new Field.
                this.FieldsListView.Items.Refresh();
                this.DataSourceFieldsListView.Items.Refresh();
            }
            catch (Exception ex)
            {
                Common.HandleException(ex);
            }
        }

        private void BtnRemoveClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                if (this.FieldsListView.SelectedItem is ImportFieldsMappingItem item)
                {
                    // An empty Field counts as unmapped, so a later auto-map may fill it again.
                    item.Field = string.Empty;
                }
                this.FieldsListView.Items.Refresh();
                this.DataSourceFieldsListView.Items.Refresh();
            }
            catch (Exception ex)
            {
                Common.HandleException(ex);
            }
        }

        private void BtnAutoClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                // Only fields with no Field are matched, so mappings chosen by hand are kept. The
                // inner loop does not stop at the first hit, so of several matching columns the
                // last one wins. For example, a field shown as Name takes a column named NAME.
                foreach (ImportFieldsMappingItem field in this.FieldsListView.Items)
                {
                    if (string.IsNullOrEmpty(field.Field))
                    {
                        foreach (string dataField in this.DataSourceFieldsListView.Items)
                        {
                            if (string.Equals(dataField, field.DisplayName, StringComparison.InvariantCultureIgnoreCase))
                            {
                                field.Field = dataField;
                            }
                        }
                    }
                }
                this.FieldsListView.Items.Refresh();
                this.DataSourceFieldsListView.Items.Refresh();
            }
            catch (Exception ex)
            {
                Common.HandleException(ex);
            }
        }

        private void ChkUpdateClick(object pSender, RoutedEventArgs pE)
        {
            // Update and clear-old exclude each other: clicking one unchecks the other.
            this.chkClearOld.IsChecked = false;
        }

        private void ChkClearOldClick(object pSender, RoutedEventArgs pE)
        {
            this.chkUpdate.IsChecked = false;
        }

        private void DataBind()
        {
            try
            {
                // Each DataColumn's ToString, normally its column name, becomes one entry of the
                // source list.
                List<string> columns = this._data.Columns.Cast<object>().Select(vColumn => vColumn.ToString()).ToList();
                this.DataSourceFieldsListView.ItemsSource = columns;
                // Updating existing records is offered only when the source has a Nummer column;
                // otherwise the option is unchecked and disabled.
                if (columns.Contains("Nummer"))
                {
                    this.chkUpdate.IsEnabled = true;
                }
                else
                {
                    this.chkUpdate.IsChecked = false;
                    this.chkUpdate.IsEnabled = false;
                }
                // Saved items take precedence over a fresh field list built from the record type.
                if (this._savedAssociations.Any())
                {
                    this.FieldsListView.ItemsSource = this._savedAssociations.ToList();
                }
                else if (this._parameters.ImportType == WizardImportTarget.Kunden)
                {
                    this.FieldsListView.ItemsSource = ImportHelper.GetProperties(typeof(Kunde), KundenResource.ResourceManager);
                }
                else if (this._parameters.ImportType == WizardImportTarget.Produkte)
                {
                    this.FieldsListView.ItemsSource = ImportHelper.GetProperties(typeof(Produkt), ProdukteResource.ResourceManager);
                }

            }
            catch (Exception ex)
            {
                Common.HandleException(ex);
            }
        }

        private void PageLoaded(object pSender, RoutedEventArgs pE)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                this.DataBind();
                // Auto-matching runs after binding, so the list views already hold the target
                // fields and source columns it walks.
                BtnAutoClick(pSender, pE);
            }
            catch (Exception ex)
            {
                Common.HandleException(ex);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }
    }
}
