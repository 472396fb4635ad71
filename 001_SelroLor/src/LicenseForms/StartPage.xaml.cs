using System;
using System.Windows;
using SelroLor.AppDataSettings;
using SelroLor.Konfig;

namespace SelroLor.LicenseForms
{
    /// <summary>
    /// First window of a start without a licence or before the first-run setup: leads to the
    /// licence entry (EnterLicenceWindow) or to the setup (KonfigPage, then Konfig2Page), once the
    /// setup is done to the main window.
    /// </summary>
    public partial class StartPage
    {
        private bool _closedFine;

        public StartPage()
        {
            InitializeComponent();
            // As in the other licence and setup windows, closing it without a choice ends the
            // program.
            Closed += StartPage_Closed;
        }

        private void StartPage_Closed(object pSender, EventArgs pE)
        {
            if (!_closedFine)
                Environment.Exit(0);
        }

        private void BtnLizenzClick(object pSender, RoutedEventArgs pE)
        {
            ShowNext(new EnterLicenceWindow());
        }

        /// <summary>
        /// The setup runs once: when it is done, the button leads on to the main window, as the
        /// setup does at its end.
        /// </summary>
        private void BtnKonfigClick(object pSender, RoutedEventArgs pE)
        {
            if (AppSettings.StartedFirstTime)
                ShowNext(new MainWindow(), true);
            else
                ShowNext(new KonfigPage());
        }

        private void ShowNext(Window pWindow, bool pSetMainWindow = false)
        {
            try
            {
                _closedFine = true;
                Hide();
                Helpers.ShowWindowAndHideSplash(pWindow, pSetMainWindow);
                Close();
            }
            catch (Exception ex)
            {
                Common.HandleException(ex);
                Common.ShowExceptionMessageBox(ex);
            }
        }
    }
}
