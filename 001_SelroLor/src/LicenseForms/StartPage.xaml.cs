using System;
using System.Windows;
using SelroLor.Konfig;

namespace SelroLor.LicenseForms
{
    /// <summary>
    /// First window of a start without a licence or before the first-run setup: leads to the
    /// licence entry (EnterLicenceWindow) or to the setup (KonfigPage, then Konfig2Page).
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

        private void BtnKonfigClick(object pSender, RoutedEventArgs pE)
        {
            ShowNext(new KonfigPage());
        }

        private void ShowNext(Window pWindow)
        {
            try
            {
                _closedFine = true;
                Hide();
                pWindow.Show();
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
