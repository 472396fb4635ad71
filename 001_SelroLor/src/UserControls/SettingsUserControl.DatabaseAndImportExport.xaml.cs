/*
 * Event handlers for the database, import/export, attachment, chart-of-accounts and GoB-lock
 * controls of the settings page. Each handler wraps its work in try/catch and passes any exception
 * to Common.HandleException and Common.ShowExceptionMessageBox. Handlers that change stored data
 * or texts finish by rebuilding the page's state in a fixed order: AppData.Load, then
 * InitRichTextEditorListsAndUserControl, then RefreshReportWithTexts, so the editors and the
 * report preview read the reloaded data. Settings pass through the shared UserSettings and
 * AppSettings objects and are persisted by their Save calls. Chart and list edits go only into the
 * text editors and are marked with SetDirty until the page is saved.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data.SqlServerCe;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Settings;
using DevExpress.Xpf.RichEdit;
using SelroLor.AppDataSettings;
using SelroLor.Forms;
using SelroLor.Konfig;
using SelroLor.Konfig.DatabaseConverters;
using SelroLor.Windows;
using Microsoft.Win32;
using UserControl = System.Windows.Controls.UserControl;
using SelroLor.UserControls.Localization;
using SelroLor.Resources.Localization;

namespace SelroLor.UserControls
{
    public partial class SettingsUserControl
    {

        #region SQLServer

        /// <summary>
        /// Creates the SQL Server schema by running one script file against the database named in
        /// UserSettings, after a confirmation prompt, and then reloads the application data from
        /// it.
        /// </summary>
        private void BtnCreateSqlServerDb(object pSender, RoutedEventArgs pE)
        {
            try
            {
                // A true result from the connection-data check ends the handler before the prompt,
                // so no script runs and no cursor is changed.
                if (DbHelpers.CheckSqlServerConnectionData(UserSettings.DatenbankSqlServerAddress, UserSettings.DatenbankSqlServerDbName,
                UserSettings.DatenbankSqlServerPwd, UserSettings.DatenbankSqlServerUserId))
                {
                    return;
                }

                if (Windows.MessageBox.ShowQuestion(SelroLor.Resources.Localization.Resources.AreYouSureYouWantToCreateANewDatabaseExistingDataWillBeOverwritten) != MessageBoxResult.Yes)
                {
                    return;
                }

                // The wait cursor is set only after the user has answered, so it is not shown
                // while the question box is open.
                System.Windows.Input.Mouse.OverrideCursor = Cursors.Wait;

                // The whole script is read into memory and sent as a single command text;
                // ExecuteNonQuery runs it in one round trip on the connection opened below.
                string vSql = File.ReadAllText(Extensions.GetDatabasePath("ef2sqlcreate.sql"));
                using (SqlConnection vConn = new SqlConnection(DbHelpers.GetSqlServerConnectionString(UserSettings.DatenbankSqlServerUserId, UserSettings.DatenbankSqlServerPwd,
                UserSettings.DatenbankSqlServerAddress, UserSettings.DatenbankSqlServerDbName)))
                {
                    vConn.Open();
                    SqlCommand vCommand = new SqlCommand(vSql, vConn);
                    vCommand.ExecuteNonQuery();
                }

                // Reloading after the using block ensures the connection has been disposed before
                // AppData reads the new tables.
                AppData.Load();

                // The cursor is reset before the success box so that box shows a normal pointer;
                // the finally block repeats the reset for the exception and early-return paths.
                System.Windows.Input.Mouse.OverrideCursor = null;
                Windows.MessageBox.ShowInformation(SelroLor.Resources.Localization.Resources.DatabaseCreatedSuccessfully);
            }
            catch (Exception vEx)
            {
                Common.HandleException(vEx);
                Common.ShowExceptionMessageBox(vEx);
            }
            finally
            {
                System.Windows.Input.Mouse.OverrideCursor = null;
            }
        }

        #endregion

        #region LocalDB

        /// <summary>
        /// Returns true when the LocalDB path is missing, null, empty or whitespace only, after
        /// warning the user; false means the path may be used, so callers must treat true as the
        /// reason to stop.
        /// </summary>
        private static bool CheckLocalDbConnectionData()
        {
            if (string.IsNullOrWhiteSpace(AppSettings.SqlLocalDbPath))
            {
                Windows.MessageBox.ShowWarning(SelroLor.Resources.Localization.Resources.PleaseEnterYourSQLLocalDBConnectionData);
				return true;
            }
			return false;
        }

        #endregion //LocalDB

        #region Import/Export

        /// <summary>
        /// Each preview button sets the document type first and then refreshes, so
        /// RefreshReportWithTexts runs after _currentDokumentTyp has already changed.
        /// </summary>
        private void BtnRechnung2PreviewClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                _currentDokumentTyp = DokumentTyp.Rechnung2;
                RefreshReportWithTexts();
            }
            catch (Exception vEx)
            {
                Common.HandleException(vEx);
                Common.ShowExceptionMessageBox(vEx);
            }
        }

        private void BtnRechnung3PreviewClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                _currentDokumentTyp = DokumentTyp.Rechnung3;
                RefreshReportWithTexts();
            }
            catch (Exception vEx)
            {
                Common.HandleException(vEx);
                Common.ShowExceptionMessageBox(vEx);
            }
        }

        private void BtnRechnung4PreviewClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                _currentDokumentTyp = DokumentTyp.Rechnung4;
                RefreshReportWithTexts();
            }
            catch (Exception vEx)
            {
                Common.HandleException(vEx);
                Common.ShowExceptionMessageBox(vEx);
            }
        }

        #endregion //Import/Export
        
        #region ExportTabItem

        /// <summary>
        /// Reads SQL Server credentials from a text file in fixed line order (address, database
        /// name, user id, password), the same order ExportSqlServerCredentials writes.
        /// </summary>
        private void ImportSqlServerCredentials(object pSender, RoutedEventArgs pE)
        {
            try
            {
                OpenFileDialog vSaveFileDialog = new OpenFileDialog
                {
                    Title = SettingsUserControlResource.BitteWählenSieEineZugangsdatenDatei,
                    Filter = @"Txt |*.txt"
                };

                // The WPF dialog returns a nullable bool; only an explicit true counts as a
                // choice, so a cancelled or closed dialog does nothing.
                if (vSaveFileDialog.ShowDialog() == true)
                {
                    if (File.Exists(vSaveFileDialog.FileName))
                    {
                        // With fewer than four lines, indexing throws and the catch shows the
                        // error; settings assigned before the failing line stay changed in memory,
                        // but Save is never reached, so nothing is persisted.
                        string[] vZugangsdaten = File.ReadAllLines(vSaveFileDialog.FileName);
                        UserSettings.DatenbankSqlServerAddress = vZugangsdaten[0];
                        UserSettings.DatenbankSqlServerDbName = vZugangsdaten[1];
                        UserSettings.DatenbankSqlServerUserId = vZugangsdaten[2];
                        UserSettings.DatenbankSqlServerPwd = vZugangsdaten[3];
                        UserSettings.Save();
                    }
                    else
                        Windows.MessageBox.ShowInformation(SettingsUserControlResource.DieZugangsdatenDateiExistiertNicht);
                }
            }
            catch (Exception vEx)
            {
                Common.HandleException(vEx);
                Common.ShowExceptionMessageBox(vEx);
            }
        }

        /// <summary>
        /// Writes the four SQL Server credential values, one per line, to a text file the user
        /// picks; the import handler reads the file back by line position.
        /// </summary>
        private void ExportSqlServerCredentials(object pSender, RoutedEventArgs pE)
        {
            try
            {
                System.Windows.Forms.SaveFileDialog vSaveFileDialog = new System.Windows.Forms.SaveFileDialog
                {
                    FileName = SettingsUserControlResource.SqlServerZugangsdatenDatei,
                    Title = SelroLor.Resources.Localization.Resources.PleaseSelectTheExportPath,
                    Filter = @"Txt |*.txt"
                };

                // This is the WinForms dialog, so the result is compared with DialogResult.OK
                // rather than a nullable bool.
                if (vSaveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // Each value, the last included, ends with a newline; ReadAllLines returns no
                    // empty trailing entry for this, so the import sees exactly four lines unless
                    // a value itself contains a line break.
                    string vSourceString = UserSettings.DatenbankSqlServerAddress + Environment.NewLine +
                                           UserSettings.DatenbankSqlServerDbName + Environment.NewLine +
                                           UserSettings.DatenbankSqlServerUserId + Environment.NewLine +
                                           UserSettings.DatenbankSqlServerPwd + Environment.NewLine;
                    // The file is written in the system ANSI code page, so it
                    // may read back differently on a machine with another code page.
                    File.WriteAllText(vSaveFileDialog.FileName, vSourceString, CodePagesEncodingProvider.Instance.GetEncoding(System.Globalization.CultureInfo.CurrentCulture.TextInfo.ANSICodePage));

                }
            }
            catch (Exception vEx)
            {
                Common.HandleException(vEx);
                Common.ShowExceptionMessageBox(vEx);
            }
        }

        #endregion //ExportTabItem

        #region AdditionalSettings


        private void BtnImportTexte_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                // The dialog is created once and kept in a field; only the first open starts on
                // the desktop.
                if (vOfdImportTexte == null)
                {
                    vOfdImportTexte = new OpenFileDialog
                    {
                        InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Desktop),
                        Title = SettingsUserControlResource.BitteWählenSieEineTexteZipDatei,
                        Filter = @"*.zip|*.zip|" + SelroLor.Resources.Localization.Resources.AlleDateien + @"|*.*"
                    };
                }
                else
                {
                    // On later opens the start folder and file name are cleared, so the previous
                    // file is not preselected and the dialog chooses its own start folder.
                    vOfdImportTexte.InitialDirectory = string.Empty;
                    vOfdImportTexte.FileName = string.Empty;
                }

                if (vOfdImportTexte.ShowDialog() == true)
                {
                    System.Windows.Input.Mouse.OverrideCursor = Cursors.Wait;
                    // The first argument false selects import mode and passes the chosen zip file;
                    // the export handler passes true and no file.
                    var vWindow = new TexteImportExportWizard(false, vOfdImportTexte.FileName)
                    {
                        Owner = Window.GetWindow(this)
                    };
					
                    vWindow.ShowDialog();

                    // Lists and report are rebuilt after the wizard closes whatever its result,
                    // since the wizard may have replaced the stored texts.
                    InitRichTextEditorListsAndUserControl();
                    RefreshReportWithTexts();
                }
            }
            catch (Exception vEx)
            {
                Common.HandleException(vEx);
                Common.ShowExceptionMessageBox(vEx);
            }
            finally
            {
                System.Windows.Input.Mouse.OverrideCursor = null;
            }
        }

        private void BtnExportTexte_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                System.Windows.Input.Mouse.OverrideCursor = Cursors.Wait;
                var vWindow = new TexteImportExportWizard(true)
                {
                    Owner = Window.GetWindow(this)
                };
                vWindow.ShowDialog();

                InitRichTextEditorListsAndUserControl();
                RefreshReportWithTexts();
            }
            catch (Exception vEx)
            {
                Common.HandleException(vEx);
                Common.ShowExceptionMessageBox(vEx);
            }
            finally
            {
                System.Windows.Input.Mouse.OverrideCursor = null;
            }
        }

        private void BtnDeleteDatabaseDataClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                // Clearing data is offered only when both the demo flag and the SQL CE flag are
                // set; every other combination goes to the information message in the else branch.
                if (VersionSettings.IsDemo && DbHelpers.RunSqlCompact)
                {
                    if (Windows.MessageBox.ShowQuestion(SettingsUserControlResource.AreYouSureToDeleteTheExistingData.ToStringWithNewLine()) != MessageBoxResult.Yes)
                    {
                        return;
                    }

                    System.Windows.Input.Mouse.OverrideCursor = Cursors.Wait;
                    // The connection is opened from AppSettings.SqlCePath and disposed before
                    // AppData.Load, so the reload reads the emptied tables on a fresh connection.
                    using (SqlCeConnection vCeConnection = new SqlCeConnection(DbHelpers.GetCeConnectionStringFromPath(AppSettings.SqlCePath)))
                    {
                        vCeConnection.Open();
                        DatabaseConverterCommon.DeleteAllTableContentCE(vCeConnection);
                    }

                    AppData.Load();
                    InitRichTextEditorListsAndUserControl();
                    RefreshReportWithTexts();
                }
                else
                {
                    Windows.MessageBox.ShowInformation(SettingsUserControlResource.SorryRNThisFunctionJustAvailableForSQLCEDatabaseInDemoVersion.ToStringWithNewLine());
                }
            }
            catch (Exception vEx)
            {
                Common.HandleException(vEx);
                Common.ShowExceptionMessageBox(vEx);
            }
            finally
            {
                System.Windows.Input.Mouse.OverrideCursor = null;
            }
        }

        #endregion

        #region Attachments

        /// <summary>
        /// An empty AttachmentsFolder is the stored value for the default attachments folder; Init
        /// then refreshes the page from the saved settings.
        /// </summary>
        private void BtnClearAttachmentsVerzeichnisPfadClick(object sender, RoutedEventArgs e)
        {
            try
            {
                System.Windows.Input.Mouse.OverrideCursor = Cursors.Wait;
                AppSettings.AttachmentsFolder = string.Empty;
                AppSettings.Save();
                Init();
            }
            catch (Exception vEx)
            {
                Common.HandleException(vEx);
                Common.ShowExceptionMessageBox(vEx);
            }
            finally
            {
                System.Windows.Input.Mouse.OverrideCursor = null;
            }
        }

        private void BtnSelectAttachmentsVerzeichnisPfadClick(object sender, RoutedEventArgs e)
        {
            try
            {
                System.Windows.Input.Mouse.OverrideCursor = Cursors.Wait;
                // The current folder is preselected in the browser; an empty setting leaves the
                // selection to the dialog.
                var vActualPath = AppSettings.AttachmentsFolder;

                System.Windows.Forms.FolderBrowserDialog vFolderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog
                {
                    SelectedPath = vActualPath,
                    Description = SettingsUserControlResource.BitteWählenSieDenPfadZumAnhangsverzeichnis
                };

                if (vFolderBrowserDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    string vPath = vFolderBrowserDialog.SelectedPath;
                    // Picking the default folder stores an empty string, the same value the clear
                    // button writes. The comparison is exact and case-sensitive, so the same
                    // folder with other casing or a trailing separator is stored as a path.
                    if (vPath == Helpers.GetAttachmentsPfad())
                    {
                        vPath = string.Empty;
                    }
                    AppSettings.AttachmentsFolder = vPath;
                    AppSettings.Save();
                    Init();
                }
            }
            catch (Exception vEx)
            {
                Common.HandleException(vEx);
                Common.ShowExceptionMessageBox(vEx);
            }
            finally
            {
                System.Windows.Input.Mouse.OverrideCursor = null;
            }
        }

        #endregion //Attachments

        #region Listboxes and charts of accounts

        /// <summary>
        /// Fills the list beside the button with the values the stored customers, documents and
        /// products use, one a line.
        /// </summary>
        private void BtnFillTbClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                // The target editor is found by position: the button's parent must be a Panel and
                // the TextEdit must be the child directly after the button, otherwise a cast or
                // index error reaches the catch.
                var vChildren = ((System.Windows.Controls.Panel)((FrameworkElement)pSender).Parent).Children;
                var vTextEdit = (TextEdit)vChildren[vChildren.IndexOf((UIElement)pSender) + 1];
                // The chain compares the editor by reference, and any editor not listed falls
                // through to the delivery terms taken from the customer list.
                List<string> vValues =
                    vTextEdit == tEAndrede ? AppData.GetAnreden(AppData.KundeList, AppData.DokumentList) :
                    vTextEdit == TeTitel ? AppData.GetTitel(AppData.KundeList, AppData.DokumentList) :
                    vTextEdit == TeZahlungsziel ? AppData.GetZahlungziel(AppData.KundeList) :
                    vTextEdit == TePLZ ? AppData.GetPlz(AppData.KundeList, AppData.DokumentList) :
                    vTextEdit == TeOrt ? AppData.GetOrt(AppData.KundeList, AppData.DokumentList) :
                    vTextEdit == TeLand ? AppData.GetLand(AppData.KundeList, AppData.DokumentList) :
                    vTextEdit == TeGruppe ? AppData.GetGruppen() :
                    vTextEdit == TeKategorie ? AppData.GetKategorien(AppData.ProduktList, AppData.PositionList.GetAll()) :
                    vTextEdit == TeEinheit ? AppData.GetEinheiten(AppData.ProduktList, AppData.PositionList.GetAll()) :
                    AppData.GetLieferbedingungen(AppData.KundeList);
                // Null and whitespace-only values are dropped before the list is joined, so the
                // editor gets no blank lines from empty fields.
                vTextEdit.Text = Helpers.FillWithValuesFromList(vValues.Where(pX => !string.IsNullOrWhiteSpace(pX)).ToList());
                // Only the editor text changes here; SetDirty flags the page so the values are
                // kept only when the page is saved.
                SetDirty();
            }
            catch (Exception vEx)
            {
                Common.HandleException(vEx);
                Common.ShowExceptionMessageBox(vEx);
            }
        }

        /// <summary>
        /// The charts of accounts in the order of cbImportKontenplanTyp's entries.
        /// </summary>
        private TextEdit[] KontenplanEdits => new[]
        {
            tbKontenplanErtrag, tbKontenplanErtragskontoEu0Prozent, tbKontenplanErtragskontoAusland0Prozent, tbKontenplanSonstigerErtrag,
            tbKontenplaZahlungsmittel, tbKontenplanPrivat, tbGeleisteteAnzahlungen, tbKontenplanGutschriften, tbKontenplanVerbindlichkeitenGutschrift,
            tbKontenplanGebühren, tbKontenplanBuchungen, tbKontenplanOffeneForderung, tbKontenplanVorsteuer, tbKontenplanUmsatzsteuer, tbKontenplanAusgaben
        };

        /// <summary>
        /// Reads a chart of accounts ("Nummer;Name" or a name a line) into the chart chosen in
        /// cbImportKontenplanTyp; Save stores it.
        /// </summary>
        private void BtnImportKontenplanClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                // Without a selected chart type there is no index into KontenplanEdits, so the
                // handler stops before showing any dialog.
                if (cbImportKontenplanTyp.SelectedIndex < 0) return;
                // The dialog is created on first use and reused, so later imports start from the
                // last chosen file.
                _ofdImportKonten = _ofdImportKonten ?? new OpenFileDialog
                {
                    Title = SettingsUserControlResource.BitteWählenSieEineKontenplandatei,
                    Filter = @"*.csv;*.txt|*.csv;*.txt|" + SelroLor.Resources.Localization.Resources.AlleDateien + @"|*.*"
                };
                if (_ofdImportKonten.ShowDialog() != true) return;

                // The chart's text is replaced as a whole, not merged. The combo box index must
                // stay within the fifteen editors in KontenplanEdits; a larger index throws and is
                // reported by the catch.
                KontenplanEdits[cbImportKontenplanTyp.SelectedIndex].Text = Helpers.ReadFromFile(_ofdImportKonten.FileName);
                SetDirty();
            }
            catch (Exception vEx)
            {
                Common.HandleException(vEx);
                Common.ShowExceptionMessageBox(vEx);
            }
        }

        /// <summary>
        /// Writes the chart chosen in cbImportKontenplanTyp as "Nummer;Name" lines, which the import
        /// reads back.
        /// </summary>
        private void BtnExportKontenplanClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                // As with the import, nothing happens until a chart type is selected.
                if (cbImportKontenplanTyp.SelectedIndex < 0) return;
                _sfdExportKonten = _sfdExportKonten ?? new SaveFileDialog
                {
                    Title = SelroLor.Resources.Localization.Resources.PleaseSelectTheExportPath,
                    Filter = @"*.csv|*.csv"
                };
                if (_sfdExportKonten.ShowDialog() != true) return;

                // Line breaks in the editor text are turned into semicolons before the text goes
                // to FillWithValuesFromText. Blank entries are skipped, and each remaining entry
                // becomes its account number, a semicolon and its trimmed name.
                var vKonten = Helpers.FillWithValuesFromText(KontenplanEdits[cbImportKontenplanTyp.SelectedIndex].Text.Replace(Environment.NewLine, ";"))
                    .Where(pX => !string.IsNullOrWhiteSpace(pX))
                    .Select(pX => Helpers.GetKontoNummer(pX) + ";" + Helpers.GetKontoWithoutNummer(pX).Trim());
                // Lines are joined with CRLF and no final line break, and File.WriteAllText with
                // no encoding argument writes UTF-8 without a byte order mark.
                File.WriteAllText(_sfdExportKonten.FileName, string.Join("\r\n", vKonten));
            }
            catch (Exception vEx)
            {
                Common.HandleException(vEx);
                Common.ShowExceptionMessageBox(vEx);
            }
        }

        #endregion

        #region Merge

        private void BtnMergeSqlServer(object sender, RoutedEventArgs e)
        {
            try
            {
                // The merge window is shown modally with no Owner set, and the reload chain below
                // runs after it closes whatever the user did in it.
                var vMergeDbWindow = new MergeDbWindow();
                vMergeDbWindow.ShowDialog();

                AppData.Load();

                InitRichTextEditorListsAndUserControl();
                RefreshReportWithTexts();
            }
            catch (Exception vEx)
            {
                Common.HandleException(vEx);
                Common.ShowExceptionMessageBox(vEx);
            }
            finally
            {
                // No wait cursor is set in this handler; the finally clears any override cursor
                // still active after the merge window closes.
                System.Windows.Input.Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// The handler is async void, so the try/catch inside it is the only place its exceptions,
        /// including those from the awaited Save, are handled.
        /// </summary>
        private async void ShowGobLockChecked(object sender, RoutedEventArgs e)
        {
            try
            {
                // An indeterminate (null) check state counts as checked; an unchecked box skips
                // the whole block.
                if (chkGobSperre.IsChecked ?? true)
                {
                    // The prompt warns that strict GoB mode makes invoices unchangeable once they
                    // are marked as such, and that the option cannot be turned off again.
                    if (Windows.MessageBox.ShowQuestion("Sind Sie sicher den strengen GoB Modus zu aktivieren? \r\n" 
                        + "Rechnungen sind dann nicht mehr veränderbar, nachdem sie als unveränderbar gekennzeichnet wurden.\r\n"
                        + "Diese Option kann nicht mehr rückgängig gemacht werden.") == MessageBoxResult.Yes)
                    {
                        AppSettings.ShowGobLock = true;
                        // The flag is set before Save runs, so Save(true) stores the new value
                        // right away instead of waiting for the next regular save.
                        await Save(true);
                    }
                    else
                    {   
                        // Declining sets the flag to false without saving and without changing the
                        // checkbox, which keeps its checked state.
                        AppSettings.ShowGobLock = false;
                    }
                }
            }
            catch (Exception ex)
            {
                Common.HandleException(ex);
                Common.ShowExceptionMessageBox(ex);
            }
        }

        #endregion
    }
}
