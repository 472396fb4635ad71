using System;
using System.Windows;
using System.Windows.Input;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using SelroLor.AppDataSettings;
using SelroLor.DAL;
using SelroLor.Konfig;
using SelroLor.Reports.EventArgsHelpers;
using SelroLor.UserControls;

namespace SelroLor.Forms
{
    /// <summary>
    ///     Interaktionslogik für ProduktEditWindow.xaml
    /// </summary>
    public partial class ProduktEditWindow
    {
        /// <summary>
        ///     Mit ShowControl kann ein beliebiges UserControl im Hauptfenster angezeigt werden.
        /// </summary>
        public static new event EventHandler<ShowEventsArgs> ShowControl;
        /// <summary>
        /// This becomes true after any successful save and is never reset, so it means "saved at
        /// least once" rather than "no pending changes".
        /// </summary>
        public bool IsSaved;
        private bool _isDirty;

        #region ***** Window - Initialisierung *****

        public ProduktEditWindow()
        {
            InitializeComponent();
        }

        public void SetDataContext(Produkt pProdukt)
        {
            DataContext = pProdukt;
        }

        #endregion

        #region ***** Buttons Save, Close *****

        async void BtnSaveClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                await SaveAsync();
            }
            catch (Exception xE)
            {
                Common.HandleException(xE);
                Common.ShowExceptionMessageBox(xE);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Exceptions are passed on to the caller, which reports them. A failed save therefore
        /// keeps the dialog open, and IsSaved then stays false.
        /// The product is written first, then the app settings are saved and the settings lists
        /// refreshed, so the lists reflect the stored state.
        /// </summary>
        async System.Threading.Tasks.Task SaveAsync()
        {
            await ProduktDal.UpdateAsync(ProduktditControl.MapProdukt());
            await AppSettings.SaveAsync();
            AppSettingsListBoxes.Refresh();
            IsSaved = true;
        }

        /// <summary>
        /// Exit always saves, even when nothing changed, because it ignores the dirty flag.
        /// </summary>
        async void BtnExitClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                await SaveAsync();
                // Setting DialogResult closes the window and only works when it was opened with
                // ShowDialog.
                this.DialogResult = true;
            }
            catch (Exception xE)
            {
                Common.HandleException(xE);
                Common.ShowExceptionMessageBox(xE);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }
        #endregion

        #region ***** Event - Open *****

        async void OnFreieFelderClicked(object pSender, RoutedEventArgs pE)
        {
            try
            {
                await AskSaveIfDirty();
                var xEventArgs = new ShowEventsArgs()
                {
                    ControlType = ControlType.SettingsControl,
                    Action = ControlAction.SettingsFreieFelder
                };
                // The event is static, so every subscriber in the application receives it. It is
                // raised before Close so the main window can switch screens while this dialog
                // still exists.
                ShowControl?.Invoke(pSender, xEventArgs);
                Close();
            }
            catch (Exception xE)
            {
                Common.HandleException(xE);
                Common.ShowExceptionMessageBox(xE);
            }
        }

        async void OnOpenDokumentClicked(object pSender, KundePositionHistorieRoutedEventArgs pE)
        {
            try
            {
                await AskSaveIfDirty();
                var xPosition = pE?.KundePositionHistorieViewItem;
                // When there is no document type there is nothing to open, but the dialog still
                // closes.
                if (xPosition?.Dokument?.Typ != null)
                {
                    var xEventArgs = new ShowEventsArgs()
                    {
                        ControlType = Helpers.GetUserControlName((DokumentTyp)xPosition.Dokument.Typ),
                        Action = ControlAction.ActionOpen,
                        OpenId = xPosition.Dokument.ID
                    };
                    ShowControl?.Invoke(pSender, xEventArgs);
                }

                Close();
            }
            catch (Exception xE)
            {
                Common.HandleException(xE);
                Common.ShowExceptionMessageBox(xE);
            }
        }

        async void OnOpenKundeClicked(object pSender, KundePositionHistorieRoutedEventArgs pE)
        {
            try
            {
                await AskSaveIfDirty();
                var xKunde = pE?.KundePositionHistorieViewItem?.Kunde;
                // When no customer is present, the dialog only closes.
                if (xKunde != null)
                {
                    var xEventArgs = new ShowEventsArgs()
                    {
                        ControlType = ControlType.KundeControl,
                        Action = ControlAction.ActionOpen,
                        OpenId = xKunde.ID
                    };
                    ShowControl?.Invoke(pSender, xEventArgs);
                }

                Close();
            }
            catch (Exception xE)
            {
                Common.HandleException(xE);
                Common.ShowExceptionMessageBox(xE);
            }
        }
        #endregion

        

        #region ***** UserControl *****
        /// <summary>
        /// Any edit in the embedded product control marks the window dirty. Saving through the
        /// buttons does not clear this flag.
        /// </summary>
        void ProduktditControl_OnEditValueChanged(object pSender, EditValueChangedEventArgs pE)
        {
            _isDirty = true;
        }

        /// <summary>
        /// Asks only when an editor value changed since the last prompt. The flag is cleared
        /// whether the user answers yes or no, so a second navigation in the same window does not
        /// ask again. It stays set if the save fails, because SaveAsync passes its errors on.
        /// </summary>
        internal async System.Threading.Tasks.Task AskSaveIfDirty()
        {
            if (_isDirty)
            {
                // The question dialog runs through Task.Run, so the caller waits on its result.
                // Callers always continue to navigate and close whatever the answer is.
                if (await System.Threading.Tasks.Task.Run(() => { return Helpers.GetQuestionSaveResult(); }) == MessageBoxResult.Yes)
                {
                    await SaveAsync();
                    
                }
                _isDirty = false;
            }
            
        }
        #endregion
        #region ***** Event - Cancel *****
        //--------- Cancel
        void BtnCancelClick(object sender, RoutedEventArgs e)
        {
            Close();
        }
        #endregion

    }
}
