/*
 * Handles the path, template and database buttons of the settings control. Each handler reads or
 * asks for a folder, file or connection, writes it into AppSettings or UserSettings, saves, and
 * then refreshes the view through Init, RefreshReport or AppData.Load. Most handlers share one
 * shape: a wait cursor is set through Mouse.OverrideCursor, the work runs inside try, errors go to
 * Common.HandleException (often with a message box), and the cursor is reset in finally. The copy
 * handlers check the entered connection data, ask before overwriting, run the long copy on a
 * worker task behind a cancellable loading window, and end in AskConnectionString so the user may
 * switch to the target database. The class fields _currentReport, _currentDokumentTyp and _isDirty
 * are shared with the rest of the partial class.
 */
using DevExpress.XtraReports.UI;
using SelroLor.AppDataSettings;
using SelroLor.DAL;
using SelroLor.Konfig;
using SelroLor.Konfig.DatabaseConverters;
using SelroLor.Resources.Localization;
using SelroLor.UserControls.Localization;
using SelroLor.Windows;
using Microsoft.Win32;
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MessageBox = SelroLor.Windows.MessageBox;

namespace SelroLor.UserControls
{
    public partial class SettingsUserControl : UserControl
    {
        #region Static Methods

        /// <summary>
        /// Offers the given target as the working database. On Yes it writes a compact-database
        /// connection string when pIsCeConnection is set, so pDatasourcePathTo is then a file path;
        /// otherwise it is passed as a full SQL connection string, as BtnCopyEf1ToSqlServer does
        /// with the string built by GetSqlServerConnectionString. AppData.Load then reloads from
        /// the new connection. On any other answer nothing is written or reloaded.
        /// </summary>
        private static void AskConnectionString(string pDatasourcePathTo, bool pIsCeConnection = false)
        {
            var vResult = MessageBox.ShowQuestion(SettingsUserControlResource.WollenSieMitDerNeuenDatenbankArbeiten);
            // The wait cursor is set only after the question, so the dialog appears with the
            // normal pointer; it is cleared again whichever answer was given.
            Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
            if (vResult == MessageBoxResult.Yes)
            {
                if (pIsCeConnection)
                {
                    DbHelpers.SetSqlCeConnectionString(pDatasourcePathTo);
                }
                else
                {
                    DbHelpers.SetConnectionStringSql(pDatasourcePathTo);
                }
                AppData.Load();
            }
            Mouse.OverrideCursor = null;
        }

        #endregion

        #region Event Handling

        /// <summary>
        /// Lets the user pick the template folder, starting the dialog at the currently stored
        /// path, and saves it when the dialog ends with OK.
        /// </summary>
        private void BtnSelectVorlagenVerzeichnisPfadClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
                var vCurrentVorlagenPath = AppSettings.VorlagenVerzeichnisPfad;
                var vFolderDlg = new System.Windows.Forms.FolderBrowserDialog
                {
                    SelectedPath = vCurrentVorlagenPath,
                    Description = SettingsUserControlResource.BitteWählenSieDenPfadZumVorlagenverzeichnis
                };
                if (vFolderDlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    var vVorlagenpfad = vFolderDlg.SelectedPath;
                    // Choosing exactly the standard template folder stores an empty string
                    // instead, so the setting keeps meaning "standard folder". The test is plain
                    // string equality: the same folder written with other casing or a trailing
                    // separator is stored as typed.
                    if (vVorlagenpfad == Helpers.GetStandardVorlagenVereichnisPfad())
                    {
                        vVorlagenpfad = string.Empty;
                    }
                    AppSettings.VorlagenVerzeichnisPfad = vVorlagenpfad;
                    AppSettings.Save();

                    // refresh the UI
                    Init(null, false);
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
        /// Picks the backup folder the same way as the template folder, but the chosen path is
        /// stored as it is, with no mapping of a standard folder to an empty value.
        /// </summary>
        private void BtnSelectSicherungVerzeichnisPfadClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
                var vCurrentSicherunglPath = AppSettings.SicherungVerzeichnisPfad;
                var vFolderDlg = new System.Windows.Forms.FolderBrowserDialog
                {
                    SelectedPath = vCurrentSicherunglPath,
                    Description = SettingsUserControlResource.BitteWählenSieDenPfadZumSicherungsVerzeichnis
                };
                if (vFolderDlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    AppSettings.SicherungVerzeichnisPfad = vFolderDlg.SelectedPath;
                    AppSettings.Save();

                    // refresh the UI
                    Init(null, false);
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
        /// Clears the backup folder setting by storing an empty string, then saves and rebuilds the
        /// view through Init.
        /// </summary>
        private void BtnClearSicherungVerzeichnisPfadClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;

                AppSettings.SicherungVerzeichnisPfad = string.Empty;
                AppSettings.Save();

                // refresh the UI
                Init(null, false);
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

        private void BtnClearVorlagenVerzeichnisPfadClick(object pSender, RoutedEventArgs pE)
        {
            // An empty template path stands for the standard folder beside the program, as
            // BtnSelectVorlagenVerzeichnisPfadClick stores it.
            SavePfadAndRefresh(() => AppSettings.VorlagenVerzeichnisPfad = string.Empty);
        }

        /// <summary>
        /// Clears the receipts folder through the shared helper, which also saves and refreshes.
        /// </summary>
        private void BtnClearBelegeVerzeichnisPfadClick(object pSender, RoutedEventArgs pE)
        {
            SavePfadAndRefresh(() => AppSettings.BelegeVerzeichnis = string.Empty);
        }

        /// <summary>
        /// Runs the given setter, saves the settings and rebuilds the view. The setter runs before
        /// Save so the stored file holds the new value; if the setter or Save throws, Init is
        /// skipped and the error is logged and shown. The wait cursor is reset in every case.
        /// </summary>
        private void SavePfadAndRefresh(Action pSetPfad)
        {
            try
            {
                Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
                pSetPfad();
                AppSettings.Save();

                // refresh the UI
                Init(null, false);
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
        /// The receipts folder is typed in, so a network path works as well; an empty answer or
        /// Cancel leaves it as it is.
        /// </summary>
        private void BtnelectBelegeVerzeichnisPfadPfadClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                var vPfad = AskForBelegeVerzeichnisPfad(SettingsUserControlResource.BelegePfadZumVerzeichnis,
                    SettingsUserControlResource.BitteWählenSieDenPfadZumVerzeichnisIhrerBelege);
                if (string.IsNullOrWhiteSpace(vPfad)) return;

                // The typed path is taken without checking that the folder exists, then saved and
                // shown through Init.
                AppSettings.BelegeVerzeichnis = vPfad;
                AppSettings.Save();

                // refresh the UI
                Init(null, false);
            }
            catch (Exception ex)
            {
                Common.HandleException(ex, true);
                Common.ShowExceptionMessageBox(ex);
            }
        }

        /// <summary>
        /// Only senders that are UIElements are considered; any other sender is ignored and the
        /// control stays clean.
        /// </summary>
        private void RadioButtonMarkDirty(object pSender, RoutedEventArgs pE)
        {
            // if the control is not focused yet, then we are in initializing mode and do not get marked as dirty
            if (pSender is UIElement vUiElement && vUiElement.IsKeyboardFocusWithin)
            {
                // is like an input change
                SetDirty();
            }
        }

        /// <summary>
        /// Restores templates through the dialog owned by this control's window. Only a true result
        /// refreshes the current report; errors are logged without a message box.
        /// </summary>
        private void BtnRestoreVorlagenClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                // The report field is passed by ref so RefreshReport can replace _currentReport
                // with the newly loaded report for the current document type.
                if (ZipHelper.RestoreVorlagenDialog(Window.GetWindow(this)) == true)
                {
                    // refresh the reports
                    RefreshReport(ref _currentReport, _currentDokumentTyp);
                }
            }
            catch (Exception ex)
            {
                Common.HandleException(ex, true);
            }
        }

        /// <summary>
        /// Backs up the templates; a true result reloads the current report in the same way as the
        /// restore button.
        /// </summary>
        private void BtnSaveVorlageClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                if (ZipHelper.BackupVorlagenDialog(Window.GetWindow(this)) == true)
                {
                    // refresh the reports to get the default reports in case, that we have default reports
                    RefreshReport(ref _currentReport, _currentDokumentTyp);
                }
            }
            catch (Exception ex)
            {
                Common.HandleException(ex, true);
            }
        }

        /// <summary>
        /// Resets the database to the standard compact file. The path comes from the standard
        /// connection string resolved to an absolute location; only if that file exists is the
        /// connection string written, AppSettings.SqlCePath updated, saved and the data reloaded.
        /// Unlike AskConnectionString, no question is asked first.
        /// </summary>
        private async void BtnRestoreDefaultDatenbankPfad(object pSender, RoutedEventArgs pE)
        {
            try
            {
                // get the connstring which would be the standard database connectionstring
                var vDbId = DbHelpers.GetAbsoluteConnectionStringPath(
                        @"Data Source=|DataDirectory|\Database\CyriVel2Database.sdf;Max Database Size=4000");
                // A missing file changes nothing; the warning shows the resolved path appended to
                // the message text.
                if (File.Exists(vDbId))
                {
                    // set the connstring and save it to the config file
                    DbHelpers.SetSqlCeConnectionString(vDbId);

                    // set it here in the applicationsettings as well
                    AppSettings.SqlCePath = vDbId;

                    // save it via the appsettings
                    await AppSettings.SaveAsync();

                    // reload the database
                    AppData.Load();
                }
                else
                {
                    MessageBox.ShowWarning(SettingsUserControlResource.DateiNichtGefunden + vDbId);
                }
            }
            catch (Exception ex)
            {
                Common.HandleException(ex, true);
                Common.ShowExceptionMessageBox(ex);
            }
        }

        /// <summary>
        /// Rebuilds the header, footer and sender texts and refreshes the report through the shared
        /// helper.
        /// </summary>
        private void RegenerateKopfFubzAbsClick(object pSender, RoutedEventArgs pE)
        {
            GenerateKopf_Fubz_AbsenderAndRefreshReport();
        }

        /// <summary>
        /// Generates the texts first and refreshes the report afterwards, so the preview shows the
        /// new texts; a failure in either step is logged and shown.
        /// </summary>
        private void GenerateKopf_Fubz_AbsenderAndRefreshReport()
        {
            try
            {
                Konfig.Common.Generate_Kopf_Fubz_Absender();
                RefreshReportWithTexts();
            }
            catch (Exception ex)
            {
                Common.HandleException(ex, true);
                Common.ShowExceptionMessageBox(ex);
            }
        }

        /// <summary>
        /// Chooses the report file for register receipts. The dialog starts in the folder derived
        /// from the template root through Path.GetDirectoryName and offers .repx files or all
        /// files.
        /// </summary>
        private void BtnSelectRegistrierkassenVorlagenVerzeichnisPfadClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
                var vInitialDirectory = Path.GetDirectoryName(Extensions.GetVorlagenPath(""));
                var vOpenFileDialog = new OpenFileDialog
                {
                    InitialDirectory = vInitialDirectory,
                    Filter = SelroLor.Resources.Localization.Resources.Reports + " |*.repx| " + SelroLor.Resources.Localization.Resources.AlleDateien + "|*.*",
                    Title = SettingsUserControlResource.BitteWählenSieDenPfadZurVorlageDesRegistrierkassenbons
                };
                if (vOpenFileDialog.ShowDialog() == true)
                {
                    var vVorlagePfad = vOpenFileDialog.FileName;
                    // A file inside the template root is stored relative to it: with root R and
                    // the file R + "Kasse\Bon.repx" the stored value is "Kasse\Bon.repx", or with
                    // a leading separator if R has none at its end. A file elsewhere keeps its
                    // full path.
                    if (vVorlagePfad.StartsWith(Extensions.GetVorlagenPath("")))
                    {
                        vVorlagePfad = vVorlagePfad.Replace(Extensions.GetVorlagenPath(""), "");
                    }
                    // The path is saved right away and the register report is reloaded, so the
                    // preview uses the new template.
                    AppSettings.RegistrierkasseVorlagePfad = vVorlagePfad;
                    AppSettings.Save();
                    RefreshRegistrierkasseReport();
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
        /// Always loads the register document type, whatever _currentDokumentTyp holds, and stores
        /// the result in _currentReport.
        /// </summary>
        private void RefreshRegistrierkasseReport()
        {
            RefreshReport(ref _currentReport, DokumentTyp.Registrierkasse);
        }

        /// <summary>
        /// Sets up the register and writes its start document. Without the register feature the
        /// click does nothing, not even a cursor change. Errors are logged without a message box.
        /// </summary>
        private async void BtnRegInitClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                if (!VersionSettings.HasKasse) return;

                Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
                // InitRK runs before the document is filled; RegKassenId and DEPLastLine are read
                // only afterwards for the name, subject, Feld5 and the register fields.
                RKHelper.InitRK();
                var vStartDoc = DokumentDal.Create(DokumentTyp.Registrierkasse);
                vStartDoc.Name = "Startbeleg " + RKHelper.RegKassenId;
                vStartDoc.Betreff = "Startbeleg " + RKHelper.RegKassenId;
                vStartDoc.Status = 4;
                vStartDoc.Referenz = "Startbeleg";
                vStartDoc.Feld5 = RKHelper.RegKassenId;
                RKHelper.SetFields(vStartDoc, RKHelper.DEPLastLine);
                // The start document is stored first, then every cached data set is reloaded so
                // the new document shows up.
                await DokumentDal.UpdateAsync(vStartDoc);
                await AppData.RefreshAll();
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
        /// Same flow as the receipt template picker, but the path goes into
        /// RegistrierkasseVorlagePfadEntnahme for withdrawals and deposits. The register report is
        /// reloaded afterwards.
        /// </summary>
        private void BtnSelectRegistrierkassenVorlagenVerzeichnisEntnahmePfadClick(object pSender,
            RoutedEventArgs pE)
        {
            try
            {
                Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
                var vInitialDirectory = Path.GetDirectoryName(Extensions.GetVorlagenPath(""));
                var vOpenFileDialog = new OpenFileDialog
                {
                    InitialDirectory = vInitialDirectory,
                    Filter = SelroLor.Resources.Localization.Resources.Reports + " |*.repx| " + SelroLor.Resources.Localization.Resources.AlleDateien + "|*.*",
                    Title = SettingsUserControlResource.BitteWählenSieDenPfadZurVorlageFürDieEntnahmenUndEinlagen
                };
                if (vOpenFileDialog.ShowDialog() == true)
                {
                    var vVorlagePfad = vOpenFileDialog.FileName;
                    if (vVorlagePfad.StartsWith(Extensions.GetVorlagenPath("")))
                    {
                        vVorlagePfad = vVorlagePfad.Replace(Extensions.GetVorlagenPath(""), "");
                    }
                    AppSettings.RegistrierkasseVorlagePfadEntnahme = vVorlagePfad;
                    AppSettings.Save();
                    RefreshRegistrierkasseReport();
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
        /// Year change for the register: the running number goes back to 1 and the year-change flag
        /// is set, both saved together. No confirmation is asked, so each click resets the number
        /// again.
        /// </summary>
        private void BtnRegistrierkasseJahreswechselClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                AppSettings.RegistrierkasseNummer = 1;
                AppSettings.RegKasseJahreswechsel2017 = true;
                AppSettings.Save();
                MessageBox.Show(SettingsUserControlResource.JahreswechselErfolgreichDurchgeführtNummerBeginntWiederBei1, SettingsUserControlResource.Jahreswechsel);
            }
            catch (Exception ex)
            {
                Common.HandleException(ex, true);
                Common.ShowExceptionMessageBox(ex);
            }
        }

        /// <summary>
        /// Saves the settings and switches to the register control.
        /// </summary>
        private async void BtnGoToRegistrierkasseClick(object pSender, RoutedEventArgs pE)
        {
            await SaveAndShowControl(ControlType.KassaControl);
        }

        /// <summary>
        /// Saves the settings and switches to the expenses control.
        /// </summary>
        private async void BtnGoToEaClick(object pSender, RoutedEventArgs pE)
        {
            await SaveAndShowControl(ControlType.AusgabenControl);
        }

        /// <summary>
        /// Saves the pending settings, then asks the host to show another control by raising the
        /// LoadControl routed event. The event names the target, this control as caller and
        /// ActionAlle as the action.
        /// </summary>
        private async Task SaveAndShowControl(ControlType pControlType)
        {
            // The previous cursor is kept and put back in finally rather than cleared, so a wait
            // cursor set by an outer caller stays in place.
            var vCursor = Mouse.OverrideCursor;
            try
            {
                Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
                // Pending settings are saved before switching to the other control, so it
                // starts with the current values.
                await Save(true);

                ShowEventsArgs vArgs = new ShowEventsArgs
                {
                    ControlType = pControlType,
                    RoutedEvent = LoadControl,
                    CallingControl = ControlType.SettingsControl,
                    Action = ControlAction.ActionAlle
                };
                // The switch itself is left to whichever element handles LoadControl; if Save
                // throws, no event is raised.
                RaiseEvent(vArgs);
            }
            catch (Exception ex)
            {
                Common.HandleException(ex, true);
                Common.ShowExceptionMessageBox(ex);
            }
            finally
            {
                Mouse.OverrideCursor = vCursor;
            }
        }

        /// <summary>
        /// Reloads the register preview and marks the settings dirty, so the change is treated like
        /// an edit and saved later.
        /// </summary>
        private void BtnShowRegisterKasseReportPreview(object pSender, RoutedEventArgs pE)
        {
            try
            {
                Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
                RefreshRegistrierkasseReport();
                SetDirty();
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
        /// Copies the local SQL database into the compact database file at AppSettings.SqlCePath,
        /// after a check and a confirmation, then offers to switch to the copy.
        /// </summary>
        private async void BtnCopyLocalSqlToSqlCe(object pSender, RoutedEventArgs pE)
        {
            // The cancellation source and loading window are created before try so finally can
            // close the window on every path. The same source goes to the window, Task.Run and the
            // converter.
            var vCts = new CancellationTokenSource();
            ConverterLoadingWindow vLoadingWindow = new ConverterLoadingWindow
            {
                Owner = Window.GetWindow(this),
                CancellationTokenSource = vCts
            };
            try
            {
                // Entered values are stored before the check reads them; a true result from
                // CheckLocalDbConnectionData ends the handler without copying.
                UserSettings.Save();
                if (CheckLocalDbConnectionData())
                {
                    return;
                }

                var vPathToSqlCe = AppSettings.SqlCePath;
                // The question shows the target compact file path that will be overwritten;
                // anything but Yes cancels.
                var vResult = MessageBox.ShowQuestion(Konfig.Helpers.ToStringWithNewLine(SettingsUserControlResource.WollenSieBestehendeDatenbankÜberschreibenRNRNPfadRN) + vPathToSqlCe);
                if (vResult != MessageBoxResult.Yes)
                {
                    return;
                }

                Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
                vLoadingWindow.Show();
                // due to the long time a copy can take we are doing it async with the Task
                await Task.Run(() => 
                {
                    DatabaseConverterEF2SQLToEF2Ce.PerformCopySqlToCe(DbHelpers.GetCeConnectionStringFromPath(AppSettings.SqlCePath), AppSettings.SqlLocalDbPath, vCts, vLoadingWindow);
                }, vCts.Token);
                    
                //close the loadingwindow because of message box will stay open
                vLoadingWindow?.Close();
                Mouse.OverrideCursor = null;
                // The target path read before the copy is offered as the new connection after the
                // success message.
                MessageBox.ShowInformation(SelroLor.Resources.Localization.Resources.CopySuccessful);
                AskConnectionString(vPathToSqlCe, true);
            }
            catch (Exception ex)
            {
                Common.HandleException(ex, true);
            }
            finally
            {
                Mouse.OverrideCursor = null;
                vLoadingWindow?.Close();
            }
        }

        /// <summary>
        /// Merges a chosen older-generation compact database into the SQL Server database described
        /// by the user settings. The handler checks the server data, asks for the source file,
        /// confirms overwriting, runs the merge and offers to switch.
        /// </summary>
        private async void BtnCopyEf1ToSqlServer(object pSender, RoutedEventArgs pE)
        {
            var vCts = new CancellationTokenSource();
            ConverterLoadingWindow vLoadingWindow = new ConverterLoadingWindow
            {
                Owner = Window.GetWindow(this),
                CancellationTokenSource = vCts
            };
            try
            {
                // select cyrivel1 db
                UserSettings.Save();
                // The server data is stored first; a true result from CheckSqlServerConnectionData
                // stops the handler before any dialog appears.
                if (DbHelpers.CheckSqlServerConnectionData(UserSettings.DatenbankSqlServerAddress,
                    UserSettings.DatenbankSqlServerDbName,
                    UserSettings.DatenbankSqlServerPwd,
                    UserSettings.DatenbankSqlServerUserId))
                {
                    return;
                }

                var vFileDialog = new OpenFileDialog
                {
                    Title = SettingsUserControlResource.BitteWählenSieEineCyriVel1DatenbankFakturaPlusDatabaseSdfAus,
                    Filter = "*.sdf|*.sdf"
                };
                var vResult = vFileDialog.ShowDialog();
                if (vResult != true)
                {
                    return;
                }

                // Despite its name this holds the chosen file path; it becomes a compact
                // connection string only just before the merge.
                var vDbConnStringFrom = vFileDialog.FileName;
                var vDbConnStringTo = DbHelpers.GetSqlServerConnectionString(
                    UserSettings.DatenbankSqlServerUserId, UserSettings.DatenbankSqlServerPwd,
                    UserSettings.DatenbankSqlServerAddress, UserSettings.DatenbankSqlServerDbName);

                var vQuestionResult = MessageBox.ShowQuestion(Konfig.Helpers.ToStringWithNewLine(SettingsUserControlResource.WollenSieDieBestehendeDatenbankÜberscheibenRN) + vDbConnStringTo);
                if (vQuestionResult != MessageBoxResult.Yes)
                {
                    return;
                }

                Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
                vLoadingWindow.Show();
                var vCeConnectionString = DbHelpers.GetCeConnectionStringFromPath(vDbConnStringFrom);
                // The merge runs on a worker task with the loading window, so the UI thread stays
                // free to draw progress.
                await Task.Run(() =>
                {
                    Konfig.DatabaseMergers.DatabaseMergerEF1CEToEF2SQL.DoMerge(vCeConnectionString, vDbConnStringTo, vCts, vLoadingWindow);
                }, vCts.Token);

                Mouse.OverrideCursor = null;

                // The switch question comes while the loading window is still open; the window is
                // closed and the success message shown only afterwards.
                AskConnectionString(vDbConnStringTo);

                // close the loadingwindow because of message box will stay open
                vLoadingWindow?.Close();
                Mouse.OverrideCursor = null;
                MessageBox.ShowInformation(SelroLor.Resources.Localization.Resources.CopySuccessful);
            }
            catch (Exception ex)
            {
                Common.HandleException(ex, true);
                Common.ShowExceptionMessageBox(ex);
            }
            finally
            {
                Mouse.OverrideCursor = null;
                vLoadingWindow?.Close();
            }
        }

        /// <summary>
        /// Copies the SQL Server database from the user settings into the compact file at
        /// AppSettings.SqlCePath. The server data is checked without saving the settings first.
        /// </summary>
        private async void BtnCopySqlServerToSqlCe(object pSender, RoutedEventArgs pE)
        {
            var vCts = new CancellationTokenSource();
            ConverterLoadingWindow vLoadingWindow = new ConverterLoadingWindow
            {
                Owner = Window.GetWindow(this),
                CancellationTokenSource = vCts
            };
            try
            {
                if (DbHelpers.CheckSqlServerConnectionData(UserSettings.DatenbankSqlServerAddress,
                    UserSettings.DatenbankSqlServerDbName,
                    UserSettings.DatenbankSqlServerPwd,
                    UserSettings.DatenbankSqlServerUserId))
                {
                    return;
                }

                var vFromSqlConnectionString = DbHelpers.GetSqlServerConnectionString(
                    UserSettings.DatenbankSqlServerUserId, UserSettings.DatenbankSqlServerPwd,
                    UserSettings.DatenbankSqlServerAddress, UserSettings.DatenbankSqlServerDbName);
                var vPathToSqlCe = AppSettings.SqlCePath;

                var vResult = MessageBox.ShowQuestion(Konfig.Helpers.ToStringWithNewLine(SettingsUserControlResource.WollenSieBestehendeDatenbankÜberschreibenRNRNPfadRN) + vPathToSqlCe);
                if (vResult != MessageBoxResult.Yes)
                {
                    return;
                }

                Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
                vLoadingWindow.Show();
                await Task.Run(() =>
                {
                    DatabaseConverterEF2SQLToEF2Ce.PerformCopySqlToCe(DbHelpers.GetCeConnectionStringFromPath(AppSettings.SqlCePath), vFromSqlConnectionString, vCts, vLoadingWindow);
                }, vCts.Token);
                
                // Data is reloaded from the connection in use before the user is asked to switch
                // to the copy.
                AppData.Load();

                // clear the dirty flag as it would cause a save dialog to appear later
                _isDirty = false;
                
                // close the loadingwindow because of message box will stay open
                vLoadingWindow?.Close();
                Mouse.OverrideCursor = null;
                MessageBox.ShowInformation(SelroLor.Resources.Localization.Resources.CopySuccessful);
                AskConnectionString(vPathToSqlCe, true);
            }
            catch (Exception ex)
            {
                Common.HandleException(ex, true);
                Common.ShowExceptionMessageBox(ex);
            }
            finally
            {
                Mouse.OverrideCursor = null;
                vLoadingWindow?.Close();
            }
        }

        /// <summary>
        /// Switches the program to the SQL Server database built from the four user settings,
        /// without a confirmation. It saves first, checks the data, writes the connection string
        /// and reloads.
        /// </summary>
        private void BtnUseSqlServer(object pSender, RoutedEventArgs pE)
        {
            try
            {
                UserSettings.Save();
                if (DbHelpers.CheckSqlServerConnectionData(UserSettings.DatenbankSqlServerAddress,
                    UserSettings.DatenbankSqlServerDbName,
                    UserSettings.DatenbankSqlServerPwd,
                    UserSettings.DatenbankSqlServerUserId))
                {
                    return;
                }

                Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
                DbHelpers.SetConnectionStringSql(DbHelpers.GetSqlServerConnectionString(
                    UserSettings.DatenbankSqlServerUserId, UserSettings.DatenbankSqlServerPwd,
                    UserSettings.DatenbankSqlServerAddress, UserSettings.DatenbankSqlServerDbName));
                AppData.Load();
                Mouse.OverrideCursor = null;
                MessageBox.ShowInformation(SelroLor.Resources.Localization.Resources.DataLoaded);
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
        /// Switches to the local SQL database at AppSettings.SqlLocalDbPath. Unlike the server
        /// variant, the check runs before the user settings are saved.
        /// </summary>
        private void BtnUseLocalDbConnString(object sender, RoutedEventArgs e)
        {
            try
            {
                if (CheckLocalDbConnectionData())
                {
                    return;
                }

                Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
                UserSettings.Save();
                DbHelpers.SetConnectionStringSql(DbHelpers.GetAbsoluteConnectionStringPathLocalDb(AppSettings.SqlLocalDbPath));
                AppData.Load();
                Mouse.OverrideCursor = null;
                MessageBox.ShowInformation(SelroLor.Resources.Localization.Resources.DataLoaded);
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
        /// Switches to the compact database at AppSettings.SqlCePath: settings are saved, the
        /// connection string is written and the data reloaded.
        /// </summary>
        private void BtnUseCeConnString(object pSender, RoutedEventArgs pE)
        {
            try
            {
                Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
                AppSettings.Save();
                DbHelpers.SetSqlCeConnectionString(AppSettings.SqlCePath);
                AppData.Load();
                Mouse.OverrideCursor = null;
                MessageBox.ShowInformation(SelroLor.Resources.Localization.Resources.DataLoaded);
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
        /// Chooses a compact database file. A database of the older generation is refused; a
        /// current one becomes the CE path and is offered as the new connection.
        /// </summary>
        private void BtnSelectSqlCeConnectionClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                var vFileDialog = new OpenFileDialog
                {
                    Title = SettingsUserControlResource.HierKönnenSieDenPfadZurDatenbankWählen,
                    Filter = "*.sdf|*.sdf"
                };
                // Cancelling the file dialog leaves every setting unchanged.
                if (vFileDialog.ShowDialog() != true) return;

                if (!DatabaseConverterCommon.DatabaseIsSelroLor(vFileDialog.FileName))
                {
                    MessageBox.ShowWarning(SettingsUserControlResource.DieAusgewählteDatenbankIstNichtSelroLorRNBitteWählenSieSelroLorDatenbank.ToStringWithNewLine());
                    return;
                }

                // The path is saved before the question, so answering No keeps the new path in the
                // settings while the current connection stays in use.
                AppSettings.SqlCePath = vFileDialog.FileName;
                AppSettings.Save();
                AskConnectionString(vFileDialog.FileName, true);
            }
            catch (Exception ex)
            {
                Common.HandleException(ex, true);
                Common.ShowExceptionMessageBox(ex);
            }
        }

        /// <summary>
        /// Network operation: the compact database of the same name is taken from a folder on a
        /// network drive and offered as the new connection.
        /// </summary>
        private void BtnSelectNetzwerkClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                // At least one drive of network type must exist; the folder chosen afterwards need
                // not lie on it.
                if (!DriveInfo.GetDrives().Any(pX => pX.DriveType == DriveType.Network))
                {
                    MessageBox.ShowWarning(SettingsUserControlResource.EsWurdeKeinNetzwerklaufwerkGefundenZBSXY, SettingsUserControlResource.KeinNetzwerklaufwerk);
                    return;
                }

                var vFolderDlg = new System.Windows.Forms.FolderBrowserDialog
                {
                    Description = SettingsUserControlResource.HierKönnenSieDasNetzwerklaufwerkAuswählenUndCyriVelFürDenNetzwerkbetriebEinreichten
                };
                if (vFolderDlg.ShowDialog() != System.Windows.Forms.DialogResult.OK) return;

                // The file name is taken from the current compact path: with "...\Database\X.sdf"
                // stored and folder F chosen, the file looked for is F\X.sdf.
                var vDbPath = Path.Combine(vFolderDlg.SelectedPath, Path.GetFileName(AppSettings.SqlCePath));
                if (!File.Exists(vDbPath))
                {
                    MessageBox.ShowWarning(SettingsUserControlResource.DateiNichtGefunden + vDbPath);
                    return;
                }

                // As with choosing a file, the path is stored before the question, so a No keeps
                // it in the settings without switching.
                AppSettings.SqlCePath = vDbPath;
                AppSettings.Save();
                AskConnectionString(vDbPath, true);
            }
            catch (Exception ex)
            {
                Common.HandleException(ex, true);
                Common.ShowExceptionMessageBox(ex);
            }
        }

        #endregion
    }
}
