/*
 * Dialog for picking customers from the filtered customer cache. On load it refreshes the customer
 * cache asynchronously, binds the filtered list and selects every row, so by default all shown
 * customers are chosen. OK copies the grid's selected rows into SelectedKunden and closes with
 * DialogResult true; cancel closes with false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;

using SelroLor.AppDataSettings;
using SelroLor.DAL;
using SelroLor.Konfig;

namespace SelroLor.Forms
{
    /// <summary>
    /// Interaction logic for KundeSelectWindow.xaml
    /// </summary>
    public partial class KundeSelectWindow
    {
        /// <summary>
        /// Starts as an empty list, so a caller reading it after a cancel or a failed load gets no
        /// customers instead of null.
        /// </summary>
        public List<Kunde> SelectedKunden = new List<Kunde>();

        //====================================================================  
        /// <summary>
        /// Create new instance of class KundeSelectWindow
        /// </summary>
        public KundeSelectWindow()
        {
            Title = SelroLor.Resources.Localization.Resources.KundenAuswahl;

            InitializeComponent();
        }

        //====================================================================  
        /// <summary>
        /// Initialize items when Window is loaded
        /// </summary>
        private async void WindowLoaded(object pSender, RoutedEventArgs pE)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait; //Cursor as Hour-Gals

                // The refresh is awaited before binding so the grid receives the refreshed
                // filtered list; the wait cursor stays until the refresh finishes or fails.
                await AppData.RefreshAsync(AppData.CacheToRefresh.Kunde);
                mainDataGrid.ItemsSource = AppData.KundeListFilterd;
                mainDataGrid.SelectAll();
            }
            catch (Exception ex)
            {
                // Load errors only go to HandleException, without the message box the button
                // handlers show, and the grid's ItemsSource is then left unset.
                Common.HandleException(ex, true);
            }
            finally
            {
                Mouse.OverrideCursor = null; //reset cusor
            }
        }

        //====================================================================  
        /// <summary>
        /// Cancell Button clicked => close window
        /// </summary>
        private void BtnAbbruchClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait; //Cursor as Hour-Gals

                DialogResult = false;
            }
            catch (Exception ex)
            {
                Common.HandleException(ex, true);
                Common.ShowExceptionMessageBox(ex);
            }
            finally
            {
                Mouse.OverrideCursor = null; //reset cusor
            }
        }

        //====================================================================  
        /// <summary>
        /// Save Changes and close window
        /// </summary>
        private void BtnOkClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait; //Cursor as Hour-Gals

                // The selection is copied into a new list, so later changes to the grid selection
                // do not alter it. A row that is not a Kunde throws in the cast, is reported by
                // the catch, and leaves the dialog open.
                SelectedKunden = mainDataGrid.SelectedItems.Cast<Kunde>().ToList();
            
                DialogResult = true;
            }
            catch (Exception ex)
            {
                Common.HandleException(ex, true);
                Common.ShowExceptionMessageBox(ex);
            }
            finally
            {
                Mouse.OverrideCursor = null; //reset cusor
            }
        }

        //====================================================================  

    }
}
