/*
 * Second configuration step: shows the company data and logo stored in AppSettings, lets the user
 * edit them, and then opens the main window. PageLoaded copies each AppSettings value into its
 * box, and BtnWeiterClick writes them back in the same field order. It then saves, optionally
 * builds the letterhead, and replaces this window with MainWindow behind a splash screen. The logo
 * is kept as a byte buffer in AppSettings.Logo, converted to and from a bitmap, and saved at once
 * when it is added or removed. Closing ends the process unless the forward or back button has
 * first set the private flag.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Effects;
using System.Windows.Media.Imaging;
using DevExpress.Xpf.Core;
using SelroLor.AppDataSettings;
using SelroLor.Konfig;
using Microsoft.Win32;
using SelroLor.UserControls.Localization;

namespace SelroLor.LicenseForms
{
    /// <summary>
    /// Interaction logic for Konfig2Page.xaml
    /// </summary>
    public partial class Konfig2Page
    {
        #region Init

        internal Konfig2Page()
        {
            InitializeComponent();
            Closed += StartPage_Closed;
        }

        #endregion

        #region Events

        /// <summary>
        /// Stays false until Weiter or Back is pressed, so closing the window any other way exits
        /// the application.
        /// </summary>
        private bool _closedFine;

        private void StartPage_Closed(object sender, EventArgs e)
        {
            if (!_closedFine)
                Environment.Exit(0);
        }

        /// <summary>
        /// Page Loaded Event
        /// </summary>
        /// <param name="pSender">Sender</param>
        /// <param name="pE">Event</param>
        private void PageLoaded(object pSender, RoutedEventArgs pE)
        {
            try
            {

                // The logo is stored as bytes and is turned into an image source for display.
                BildImage.Source = Common.BitmapImageFromBuffer(AppSettings.Logo);

                // The company data, as step 1 preset it for the country.
                RbDe0.Text = AppSettings.MandantName;
                TeKuerzel.Text = AppSettings.MandantKuerzel;
                RbDe1.Text = AppSettings.MandantAnschrift;
                TeMandantPlz.Text = AppSettings.MandantPlz;
                TeMandantOrt.Text = AppSettings.MandantOrt;
                TeMandantLand.Text = AppSettings.MandantLand;
                TeMandantEmail.Text = AppSettings.MandantEmail;
                TeMandantTelefon.Text = AppSettings.MandantTelefon;
                TeMandantUid.Text = AppSettings.MandantUid;
                TeIban.Text = AppSettings.MandantIban;
                TeBic.Text = AppSettings.MandantBic;
            }
            catch (Exception ex)
            {
                // Load errors go only to HandleException, without the message box that the image
                // handlers also show.
                Common.HandleException(ex, true);
            }
            finally
            {
                // Clears the global override cursor, which another window may have set before this
                // one loaded.
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Weiter Button Click Event
        /// </summary>
        /// <param name="pSender">Sender</param>
        /// <param name="pE">Event</param>
        private void BtnWeiterClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                _closedFine = true;
                Mouse.OverrideCursor = Cursors.Wait;
                Common.ShowSplash();
                // Hidden at once so that only the splash screen is visible while the data is saved
                // and the letterhead is generated.
                Hide();

                // Saved before the letterhead is made from them.
                AppSettings.MandantName = RbDe0.Text;
                AppSettings.MandantKuerzel = TeKuerzel.Text;
                AppSettings.MandantAnschrift = RbDe1.Text;
                AppSettings.MandantPlz = TeMandantPlz.Text;
                AppSettings.MandantOrt = TeMandantOrt.Text;
                AppSettings.MandantLand = TeMandantLand.Text;
                AppSettings.MandantEmail = TeMandantEmail.Text;
                AppSettings.MandantTelefon = TeMandantTelefon.Text;
                AppSettings.MandantUid = TeMandantUid.Text;
                AppSettings.MandantIban = TeIban.Text;
                AppSettings.MandantBic = TeBic.Text;
                AppSettings.Save();

                // An indeterminate check state (null) counts as unchecked, so no letterhead is
                // built.
                if (ChkKopfzeile.IsChecked ?? false)
                    Common.Generate_Kopf_Fubz_Absender();

                // MainWindow must be shown before Close; otherwise the last window would close and
                // the application could shut down. It becomes the application's main window, which
                // the message boxes and the update's backup take as owner.
                Helpers.ShowWindowAndHideSplash(new MainWindow(), true);
                Close();
            }
            catch (Exception ex)
            {
                Common.HandleException(ex, true);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Back Page
        /// </summary>
        /// <param name="pSender">Sender</param>
        /// <param name="pE">Event</param>
        private void BtnBackClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                // Set first so that closing this window while going back does not end the process.
                _closedFine = true;
                // GetWindow returns the window that hosts this element; both later calls are
                // null-guarded in case none is found.
                var oldWindow = GetWindow(this);
                oldWindow?.Hide();
                // KonfigPage is shown between hiding and closing, so a window stays open during
                // the switch back.
                var frm = new KonfigPage();
                frm.Show();
                oldWindow?.Close();
            }
            catch (Exception ex)
            {
                Common.HandleException(ex, true);
            }
        }

        /// <summary>
        /// Button on Click Event (Add Image Button)
        /// </summary>
        /// <param name="pSender">Sender</param>
        /// <param name="pE">Event</param>
        private void BtnAddBildClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;

                // Filter pairs a label with its patterns: the first entry lists four image
                // extensions, the second matches all files.
                var dlg = new OpenFileDialog
                {
                    Title = ProduktResource.PleaseSelectAnImage,
                    Filter = SettingsUserControlResource.Bilder + " |*.jpg;*.jpeg;*.bmp;*.png;| " + SelroLor.Resources.Localization.Resources.AlleDateien + "|*.*"
                };

                if (dlg.ShowDialog() ?? false)
                {
                    // A null result leaves the previous image in place, and the save below then
                    // stores that image again.
                    var bmI = Helpers.MakeImageFromUri(dlg.FileName);
                    if (bmI != null)
                        BildImage.Source = bmI;

                    // The as cast yields null when the source is not a BitmapImage, for example
                    // after a deletion, so BufferFromImage then receives null.
                    AppSettings.Logo = Common.BufferFromImage(BildImage.Source as BitmapImage);
                    AppSettings.Save();
                }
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
        /// Button on Click Event (Delete Button)
        /// </summary>
        /// <param name="pSender">Sender</param>
        /// <param name="pE">Event</param>
        private void BtnDeleteBildClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;

                // The displayed and stored logo are cleared together and saved at once, so the
                // logo is also gone on the next load.
                BildImage.Source = null;
                AppSettings.Logo = null;
                AppSettings.Save();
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

        #endregion
    }
}
