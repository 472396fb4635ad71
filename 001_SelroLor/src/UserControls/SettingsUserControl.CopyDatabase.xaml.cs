/*
 * Copies the SQL CE database at AppSettings.SqlCePath into either a local database file or a SQL
 * Server database, each from its own button handler. Both handlers follow the same order: build a
 * cancellation source and a loading window, validate the target, ask the user to confirm
 * overwriting it, then show the wait cursor and loading window.
 * DatabaseConverterEF2CeToEF2SQL.DoConvert then runs on a worker thread, and the handler finishes
 * with AskConnectionString and a success message. Any exception is logged and shown, and the
 * cursor is always reset.
 */
#region Imports

using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using DevExpress.Xpf.Docking;
using SelroLor.AppDataSettings;
using SelroLor.Konfig;
using SelroLor.Konfig.DatabaseConverters;
using SelroLor.Resources.Localization;
using SelroLor.UserControls.Localization;
using SelroLor.Windows;
using Common = SelroLor.Konfig.Common;
using Helpers = SelroLor.Konfig.Helpers;
using MessageBox = SelroLor.Windows.MessageBox;

#endregion

namespace SelroLor.UserControls
{
    /// <summary> 
    /// Interaktionslogik für SettingsUserControl.xaml
    /// </summary>
    public partial class SettingsUserControl
    {
        /// <summary>
        /// Bubbling routed event registered on SettingsUserControl, with ShowEventHandler as its
        /// handler type.
        /// </summary>
        public static RoutedEvent LoadControl = EventManager.RegisterRoutedEvent("LoadControl", RoutingStrategy.Bubble, typeof(ShowEventHandler), typeof(SettingsUserControl));

        /// <summary>
        /// Static, so one value is shared by every SettingsUserControl instance.
        /// </summary>
        public static BaseLayoutItem LastSelectedTab = null;

        /// <summary>
        /// Because the handler is async void, the try/catch here is the only place a failure in
        /// DoConvert is caught. The awaits resume on the UI thread, so the cursor and window calls
        /// after them stay on the dispatcher.
        /// </summary>
        private async void BtnCopySqlCeToLocalSql(object vSender, RoutedEventArgs vE)
        {
            try
            {
                var vSource = new CancellationTokenSource();
                // The window gets the same source whose token is passed to Task.Run and DoConvert.
                var vLoadingWindow = new ConverterLoadingWindow
                {
                    Owner = Window.GetWindow(this),
                    CancellationTokenSource = vSource
                };

                // A true result ends the handler before the cursor or loading window change.
                if (CheckLocalDbConnectionData()) return;

                // This absolute path is only used in the confirmation text and
                // AskConnectionString. DoConvert receives the raw AppSettings.SqlLocalDbPath.
                var vDbConnStringTo = DbHelpers.GetAbsoluteConnectionStringPathLocalDb(AppSettings.SqlLocalDbPath);

                if (MessageBox.ShowQuestion(Helpers.ToStringWithNewLine(
                        SettingsUserControlResource.WollenSieBestehendeDatenbankÜberschreibenRNRNPfadRN) + vDbConnStringTo) !=
                    MessageBoxResult.Yes) return;

                Mouse.OverrideCursor = Cursors.Wait;
                vLoadingWindow.Show();

                // The token passed to Task.Run only stops the task if cancellation happens before
                // it starts. Cancellation after that point depends on DoConvert.
                await Task.Run(() => DatabaseConverterEF2CeToEF2SQL.DoConvert(
                        DbHelpers.GetCeConnectionStringFromPath(AppSettings.SqlCePath),
                        AppSettings.SqlLocalDbPath,
                        vSource,
                        vLoadingWindow), 
                        vSource.Token);

                Mouse.OverrideCursor = null;
                AskConnectionString(vDbConnStringTo, false);
                vLoadingWindow?.Close();

                Mouse.OverrideCursor = null;
                MessageBox.ShowInformation(SelroLor.Resources.Localization.Resources.CopySuccessful);

                vLoadingWindow?.Close();
            }
            catch (Exception vEx)
            {
                Common.HandleException(vEx);
                Common.ShowExceptionMessageBox(vEx);
            }
            finally
            {
                // Runs on success, early return and exception alike, so the wait cursor is never
                // left set.
                Mouse.OverrideCursor = null;
            }
        }

        private async void BtnCopySqlCeToSqlServer(object vSender, RoutedEventArgs vE)
        {
            try
            {
                var vSource = new CancellationTokenSource();
                var vLoadingWindow = new ConverterLoadingWindow
                {
                    Owner = Window.GetWindow(this), 
                    CancellationTokenSource = vSource
                };

                // The settings are persisted before the check and connection string below read the
                // same UserSettings values.
                UserSettings.Save();

                if (DbHelpers.CheckSqlServerConnectionData(UserSettings.DatenbankSqlServerAddress, UserSettings.DatenbankSqlServerDbName, UserSettings.DatenbankSqlServerPwd, UserSettings.DatenbankSqlServerUserId)) return;

                var vDbConnStringTo = DbHelpers.GetSqlServerConnectionString(UserSettings.DatenbankSqlServerUserId, UserSettings.DatenbankSqlServerPwd, UserSettings.DatenbankSqlServerAddress, UserSettings.DatenbankSqlServerDbName);

                if (MessageBox.ShowQuestion(Helpers.ToStringWithNewLine(
                        SettingsUserControlResource.WollenSieDieBestehendeDatenbankÜberscheibenRN) + vDbConnStringTo) !=
                    MessageBoxResult.Yes) return;

                Mouse.OverrideCursor = Cursors.Wait;
                vLoadingWindow.Show();

                // Here the full SQL Server connection string is the conversion target.
                await Task.Run(() => 
                    DatabaseConverterEF2CeToEF2SQL.DoConvert(DbHelpers.GetCeConnectionStringFromPath(AppSettings.SqlCePath), vDbConnStringTo, vSource, vLoadingWindow), vSource.Token);

                Mouse.OverrideCursor = null;
                AskConnectionString(vDbConnStringTo, false);
                vLoadingWindow?.Close();

                Mouse.OverrideCursor = null;
                MessageBox.ShowInformation(SelroLor.Resources.Localization.Resources.CopySuccessful);

                vLoadingWindow?.Close();
            }
            catch (Exception vEx)
            {
                Common.HandleException(vEx);
                Common.ShowExceptionMessageBox(vEx);
            }
            finally
            {
                // Clears the wait cursor on every exit path.
                Mouse.OverrideCursor = null;
            }
        }
    }
}
