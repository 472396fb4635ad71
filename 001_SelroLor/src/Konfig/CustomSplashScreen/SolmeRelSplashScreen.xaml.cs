/*
 * Code-behind for a splash window that implements the DevExpress ISplashScreen callbacks.
 * Progress, info text and progress mode are written straight to named controls. Closing runs the
 * fade storyboard, and the window closes itself once the storyboard completes. The constructor
 * starts the bar as indeterminate and shows the application version.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Media.Animation;
using DevExpress.Xpf.Core;

namespace SelroLor.Konfig.CustomSplashScreen
{
    public partial class SolmeRelSplashScreen : Window, ISplashScreen
    {
        /// <summary>
        /// The fade-out of the window's resources; a resource gets no field from its x:Name.
        /// </summary>
        private Storyboard board => (Storyboard)FindResource("board");

        public SolmeRelSplashScreen()
        {
            InitializeComponent();

            // The designer stops here, so the storyboard lookup and the version call do not run at
            // design time.
            if (DesignerProperties.GetIsInDesignMode(this))
            {
                return;
            }

            // While indeterminate, the bar shows no Value, so Progress has no visible effect until
            // SetProgressState(false) is called.
            progressBar.IsIndeterminate = true;

            board.Completed += OnAnimationCompleted;
            tbVersion.Text = "Version: " + Helpers.GetVersion().ToString();

        }

        //Interface für Progress / Text schreiben
        public void Progress(double pValue)
        {
            progressBar.Value = pValue;
        }

        public void WriteInfo(string pText)
        {
            info.Text = pText;
        }

        public void CloseSplashScreen()
        {
            // Closing is deferred: the window stays open while the storyboard runs, and
            // OnAnimationCompleted closes it.
            board.Begin(this);
        }

        public void SetProgressState(bool pIsIndeterminate)
        {
            progressBar.IsIndeterminate = pIsIndeterminate;
        }

        private void OnAnimationCompleted(object pSender, EventArgs pE)
        {
            board.Completed -= OnAnimationCompleted;
            Close();
        }

        private void WoaxitHyperlinkClick(object pSender, RoutedEventArgs pE)
        {
            Common.StartProcess("https://www.vendor.example/");
        }

        private void SolmeRelSplashScreen_OnLoaded(object pSender, RoutedEventArgs pE)
        {
        }
    }
}
