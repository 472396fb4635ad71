/*
 * A window edits a customer object given through SetDataContext and tracks unsaved edits with a
 * dirty flag. Saving maps the control's fields into a customer, updates it through KundeDal, then
 * saves the app settings, refreshes the list boxes and sets IsSaved. The free-fields,
 * open-document and open-product handlers first offer to save pending edits. They then raise the
 * static ShowControl event so a subscriber can show the target control, and close the window.
 * Every handler that can fail reports the exception in a message box and leaves the window open.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using SelroLor.AppDataSettings;
using SelroLor.DAL;
using SelroLor.Konfig;
using SelroLor.Reports.EventArgsHelpers;
using SelroLor.UserControls;
using DevExpress.Xpf.Editors;

namespace SelroLor.Forms
{
    public partial class KundeEditWindow
    {
        /// <summary>
        /// This is set after every successful save and never reset, so after closing it tells the
        /// caller whether anything was stored.
        /// </summary>
        public bool IsSaved;
        /// <summary>
        /// This is set by any edit in the customer control and cleared only in AskSaveIfDirty.
        /// </summary>
        private bool _isDirty;

        /// <summary>
        /// Because the event is static, all windows share one subscriber list, and subscribers stay
        /// attached after a window closes.
        /// </summary>
        public static event EventHandler<ShowEventsArgs> ShowControl;
        public KundeEditWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Replacing the DataContext leaves both _isDirty and IsSaved as they were.
        /// </summary>
        public void SetDataContext(Kunde pKunde)
        {
            DataContext = pKunde;
        }

        private async void BtnSaveClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                // The wait cursor applies to the whole application, and the finally block restores
                // it even when saving fails.
                Mouse.OverrideCursor = Cursors.Wait;
                await SaveAsync(); 
            }
            catch (Exception ex)
            {
                ex.HandleException();
                ex.ShowExceptionMessageBox();
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        private async void BtnExitClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                await SaveAsync();
                // This is reached only after a successful save, so a failed save keeps the window
                // open.
                DialogResult = true;
            }
            catch (Exception ex)
            {
                ex.HandleException();
                ex.ShowExceptionMessageBox();
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        private async void OnFreieFelderClicked(object pSender, RoutedEventArgs pE)
        {
            try
            {
                // If the user declines, the edits are not saved, yet the window still navigates
                // and closes.
                await AskSaveIfDirty();

                var arg = new ShowEventsArgs
                {
                    ControlType = ControlType.SettingsControl,
                    Action = ControlAction.SettingsFreieFelder
                };

                // With no subscriber nothing is shown, but the window still closes.
                ShowControl?.Invoke(pSender, arg);

                Close();
            }
            catch (Exception ex)
            {
                ex.HandleException();
                ex.ShowExceptionMessageBox();
            }
        }

        private async void OnOpenDokumentClicked(object pSender, ProduktPositionHistorieRoutedEventArgs pE)
        {
            try
            {
                await AskSaveIfDirty();
                var produktPosition = pE?.ProduktPositionHistorieViewItem;
                // The document is opened only when it exists and has a type, since that type
                // selects the control to show.
                if (produktPosition?.Dokument is { Typ: not null })
                {
                    var arg = new ShowEventsArgs
                    {
                        ControlType = Helpers.GetUserControlName((DokumentTyp)produktPosition.Dokument.Typ),
                        Action = ControlAction.ActionOpen,
                        OpenId = produktPosition.Dokument.ID
                    };
                    ShowControl?.Invoke(pSender, arg);
                }

                // The window closes even when there was no document to open.
                Close();
            }
            catch (Exception ex)
            {
                ex.HandleException();
                ex.ShowExceptionMessageBox();
            }
        }

        private async void OnOpenProduktClicked(object pSender, ProduktPositionHistorieRoutedEventArgs pE)
        {
            try
            {
                await AskSaveIfDirty();
                var produkt = pE?.ProduktPositionHistorieViewItem.Produkt;
                // Without a product no event is raised, but the window still closes.
                if (produkt != null)
                {
                    var arg = new ShowEventsArgs
                    {
                        ControlType = ControlType.ProduktControl,
                        Action = ControlAction.ActionOpen,
                        OpenId = produkt.ID
                    };
                    ShowControl?.Invoke(pSender, arg);
                }

                Close();
            }
            catch (Exception ex)
            {
                ex.HandleException();
                ex.ShowExceptionMessageBox();
            }
        }

        private void BtnCancelClick(object sender, RoutedEventArgs e)
        {
            // The window closes without asking or saving.
            Close();
        }

        private void KundeEditControl_OnEditValueChanged(object pSender, EditValueChangedEventArgs pE)
        {
            _isDirty = true;
        }

        internal async Task AskSaveIfDirty()
        {
            if (_isDirty)
            {
                // Any answer other than Yes skips the save, and the flag is cleared either way.
                var res = await Task.Run(() => Helpers.GetQuestionSaveResult());
                if (res == MessageBoxResult.Yes)
                    await SaveAsync();
                _isDirty = false;
            }
        }

        /// <summary>
        /// Errors are passed on to the caller, which reports them and neither closes the window
        /// nor navigates; AskSaveIfDirty then keeps the dirty flag.
        /// </summary>
        private async Task SaveAsync()
        {
            // The update is awaited first, so if it fails the settings are not saved and IsSaved
            // is left unchanged.
            await KundeDal.UpdateAsync(KundeEditControl.MapKunde());

            AppSettings.Save();
            // The list boxes are refreshed after every save so they reflect the stored data.
            AppSettingsListBoxes.Refresh();
            IsSaved = true;
        }
    }
}
