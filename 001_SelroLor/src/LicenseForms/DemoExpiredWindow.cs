/*
 * Shows the window for an expired demo, where the user can enter a licence key, open the shop page
 * or quit. A private flag decides what closing means: the Closed handler ends the whole process
 * unless a key check has started, so closing by the title bar acts like quitting. The key button
 * disables itself, posts a progress message and yields once so that state is drawn. It then passes
 * the key text and the error text block to EnterLicenceControl.ValidateLicence, and on success the
 * main window replaces this one. The handlers set a wait cursor and clear it in finally.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.Core;
using SelroLor.Konfig;

namespace SelroLor.LicenseForms
{
    /// <summary>
    ///     Interaction logic for DemoExpiredWindow.xaml
    /// </summary>
    public partial class DemoExpiredWindow
    {
        #region Init

        public DemoExpiredWindow()
        {
            InitializeComponent();
            // Hooked here so that closing the window, including by the title bar, passes through
            // the exit check.
            Closed += StartPage_Closed;
        }

        #endregion

        #region Events

        /// <summary>
        /// Set once a key check starts; while it is false, closing the window terminates the
        /// process.
        /// </summary>
        private bool _closedFine;

        private void StartPage_Closed(object sender, EventArgs e)
        {
            if (!_closedFine)
                Environment.Exit(0);
        }

        /// <summary>
        /// Button on Click Event (Weiter Button)
        /// </summary>
        /// <param name="pSender">Sender</param>
        /// <param name="pE">Event</param>
        private void BtnWeiterClick(object pSender, RoutedEventArgs pE)
        {
            // Close raises Closed while the flag is still false, so the handler already exits; the
            // explicit Exit covers the case where an earlier key attempt set the flag.
            Close();
            Environment.Exit(0);
        }

        /// <summary>
        /// Button on Click Event (Enter Key Button)
        /// </summary>
        /// <param name="pSender">Sender</param>
        /// <param name="pE">Event</param>
        private async void BtnKeyEingebenClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                // Set before validation so that the Close after opening MainWindow does not end
                // the process.
                _closedFine = true;
                Mouse.OverrideCursor = Cursors.Wait;

                btnKeyEingeben.IsEnabled = false;
                tbErrorMsg.Text = Localization.StartPageResource.ÜberprüfungDesKeyIstGestartet;
                // Yields to the dispatcher so the disabled button and the message are drawn before
                // the check runs on the UI thread.
                await Task.Delay(1);

                // The check writes its errors into the passed tbErrorMsg; on false the window
                // stays open, and finally re-enables the button.
                if (SubControls.EnterLicenceControl.ValidateLicence(tbLizenzKey.Text, string.Empty, tbErrorMsg))
                {
                    var frm = new MainWindow();
                    // Hidden before the main window shows and closed after it, so an open window
                    // exists throughout the switch.
                    Hide();
                    frm.Show();
                    Close();
                }
            }
            catch (Exception ex)
            {
                Common.HandleException(ex, true);
                Common.ShowExceptionMessageBox(ex);
            }
            finally
            {
                btnKeyEingeben.IsEnabled = true;
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Button on Click Event (Buy Key Button)
        /// </summary>
        /// <param name="pSender">Sender</param>
        /// <param name="pE">Event</param>
        private void BtnKeyKaufenClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("https://www.shop.example/shop?utm_source=selrolor&utm_medium=exe&utm_campaign=shop") { UseShellExecute = true });
            }
            catch (Exception ex)
            {
                Common.HandleException(ex, true);
                Common.ShowExceptionMessageBox(ex);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Button on Click Event (Copy Key Button)
        /// </summary>
        /// <param name="pSender">Sender</param>
        /// <param name="pE">Event</param>
        private void BtnCopyKey(object pSender, RoutedEventArgs pE)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                tbLizenzKey.Text = "XXXXX-XXXXX-XXXXX-XXXXX-XXXXX-XXXXX-XXXXX";
            }
            catch (Exception ex)
            {
                Common.HandleException(ex, true);
                Common.ShowExceptionMessageBox(ex);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// On Content Rendered Event
        /// </summary>
        /// <param name="pSender">Sender</param>
        /// <param name="pE">Event</param>
        private void DemoExpiredWindow_OnContentRendered(object pSender, EventArgs pE)
        {
            // Clears any wait cursor that is still set when the window first draws its content.
            Mouse.OverrideCursor = null;
        }

        #endregion
    }
}
