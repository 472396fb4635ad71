/*
 * Handles the template, dunning and edition settings of the settings control: the e-mail text
 * buttons for the current Mahnung level, the dirty flag for edited texts, and picking, editing and
 * importing a .repx Vorlage per DokumentTyp. It also maps the CyriVel checkboxes to the
 * UserSettings Show flags, selects the AGB PDF and switches the Mahnung level. Three fields carry
 * state between handlers: _currentDokumentTyp (set before saving and refreshing a general
 * template), _currentDokumentTypMahnung (set by the level radio buttons and read by every Mahnung
 * action) and _currentReportMahnung (passed by ref to RefreshReport). Most async handlers set the
 * wait cursor, run their steps in a fixed order (choose a file into a TextEdit, await Save,
 * rebuild editors, refresh the report), send exceptions to Common.HandleException and clear the
 * cursor in finally.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.Editors;
using SelroLor.AppDataSettings;
using SelroLor.DAL;
using SelroLor.DAL.TestData;
using SelroLor.Konfig;
using SelroLor.Reports;
using SelroLor.Reports.DataSources;
using SelroLor.Resources.Localization;
using SelroLor.UserControls.Localization;
using Microsoft.Win32;

namespace SelroLor.UserControls
{
    public partial class SettingsUserControl : UserControl
    {

        #region MahnungDokumentTextEmail

        /// <summary>
        /// Awaits NewText for the EMail text of the current Mahnung level, passing the editor's
        /// list and two resource strings, then re-inits Vorschau and rebuilds the Mahnung report.
        /// Vorschau and the report are only refreshed when NewText returns without throwing;
        /// otherwise the exception goes to Common.HandleException.
        /// </summary>
        private async void MahnungEMailNewClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                // The cursor is set before the await so it stays visible for the whole async
                // sequence; the finally block restores the default cursor on both success and
                // failure.
                Mouse.OverrideCursor = Cursors.Wait;

                await NewText(_currentDokumentTypMahnung, DokumentTextTyp.EMail, MahnungEmailTextBoxEditorUc.cbList,
                          SettingsUserControlResource.NeueEMail, SettingsUserControlResource.EMailEMailEMail);

                Vorschau.Init(_currentDokumentTypMahnung);
                RefeshReportWithTextsMahnung();
            }
            catch (Exception ex)
            {
                Common.HandleException(ex);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Same sequence as the new-text handler but with DeleteText, which receives the list, the
        /// Mahnung type, the name box and the whole editor control so it can act on all of them.
        /// </summary>
        private async void MahnungEMailDeleteClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                await DeleteText(MahnungEmailTextBoxEditorUc.cbList, _currentDokumentTypMahnung, DokumentTextTyp.EMail,
                          MahnungEmailTextBoxEditorUc.tbName, MahnungEmailTextBoxEditorUc);

                Vorschau.Init(_currentDokumentTypMahnung);
                RefeshReportWithTextsMahnung();
            }
            catch (Exception ex)
            {
                Common.HandleException(ex);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Delegates to the shared save routine and asks it to rebuild the report afterwards.
        /// </summary>
        private async void MahnungEMailStandardClick(object pSender, RoutedEventArgs pE)
        {
            await MahnungEMailSaveAndStandard(true);
        }

        /// <summary>
        /// Saves the EMail text of the current Mahnung level with the name, standard flag and body
        /// taken from the e-mail editor. pRefreshReport lets a caller skip the report rebuild;
        /// Vorschau is re-initialised either way.
        /// </summary>
        private async Task MahnungEMailSaveAndStandard(bool pRefreshReport = true)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;

                // IsChecked is a nullable bool, so an unchecked or indeterminate standard box is
                // both saved as false.
                await SaveText(MahnungEmailTextBoxEditorUc.cbList, DokumentTextTyp.EMail,
                         MahnungEmailTextBoxEditorUc.tbName,
                         _currentDokumentTypMahnung,
                         MahnungEmailTextBoxEditorUc.CbStandard.IsChecked.GetValueOrDefault(false),
                         MahnungEmailTextBoxEditorUc.tbEmailText.Text);

                Vorschau.Init(_currentDokumentTypMahnung);
                if (pRefreshReport)
                {
                    RefeshReportWithTextsMahnung();
                }
            }
            catch (Exception ex)
            {
                Common.HandleException(ex);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }
        #endregion

        #region rtfTextControlContentChanged_Behaviour

        /// <summary>
        /// Shared handler for text and rich-text controls. It sets the dirty flag only when
        /// keyboard focus is inside the sender, so content changed while the user is working
        /// elsewhere, for example text filled in by code, does not mark the settings as changed. A
        /// sender that is not a UIElement is ignored.
        /// </summary>
        private void OnRichTextOrTextBoxContentChanged(object pSender, EventArgs pE)
        {
            var control = pSender as UIElement;

            if ((control != null) && (control.IsKeyboardFocusWithin))
            {
                SetDirty(true);
            }
        }
        #endregion

        #region Vorlage

        /// <summary>
        /// Each per-type Vorlage handler below passes its own path box and DokumentTyp to the
        /// shared routine; adding a document type means adding one such pair.
        /// </summary>
        private async void AngebotVorlageClick(object pSender, RoutedEventArgs pE)
        {
            await VorlageClickCommon(tbAngebotVorlagenPfad, DokumentTyp.Angebot);
        }

        /// <summary>
        /// Runs the template-selection steps in order. The current type is stored first so the
        /// following calls work on it. The path is then picked into the box, the settings are saved
        /// without the flag, the editors are rebuilt, and the line selection is checked while
        /// passing DokumentZeilenSelectControl_OnSelectionChanged along with the type. The report
        /// is rebuilt last, after every other step has finished.
        /// </summary>
        private async Task VorlageClickCommon(TextEdit pVorlagenPfad, DokumentTyp pCurrentDokumentTyp)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;

                _currentDokumentTyp = pCurrentDokumentTyp;

                // If the dialog is cancelled the box keeps its old text, yet Save, the editor
                // rebuild and the report refresh still run.
                OpenVorlagePfad(pVorlagenPfad);

                await Save(false);
                InitRichTextEditorListsAndUserControl(false);

                DokumentZeilenSelectControl.CheckWithoutSelectionChangedNotification(
                  DokumentZeilenSelectControl_OnSelectionChanged, _currentDokumentTyp);

                RefreshReportWithTexts();
            }
            catch (Exception ex)
            {
                Common.HandleException(ex);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }


        private async void RechnungVorlageClick(object pSender, RoutedEventArgs pE)
        {
            await VorlageClickCommon(tbRechnungVorlagenPfad, DokumentTyp.Rechnung);
        }
        private async void Rechnung2VorlageClick(object pSender, RoutedEventArgs pE)
        {
            await VorlageClickCommon(tbRechnung2VorlagenPfad, DokumentTyp.Rechnung2);
        }
        private async void Rechnung3VorlageClick(object pSender, RoutedEventArgs pE)
        {
            await VorlageClickCommon(tbRechnung3VorlagenPfad, DokumentTyp.Rechnung3);
        }
        private async void Rechnung4VorlageClick(object pSender, RoutedEventArgs pE)
        {
            await VorlageClickCommon(tbRechnung4VorlagenPfad, DokumentTyp.Rechnung4);
        }
        private async void AuftragVorlageClick(object pSender, RoutedEventArgs pE)
        {
            await VorlageClickCommon(tbAuftragVorlagenPfad, DokumentTyp.Auftragsbestätigung);
        }
        private async void GutschriftVorlageClick(object pSender, RoutedEventArgs pE)
        {
            await VorlageClickCommon(tbGutschriftVorlagenPfad, DokumentTyp.Gutschrift);
        }
        private async void LieferscheinVorlageClick(object pSender, RoutedEventArgs pE)
        {
            await VorlageClickCommon(tbLieferscheinVorlagenPfad, DokumentTyp.Lieferschein);
        }
        private async void BestellungVorlageClick(object pSender, RoutedEventArgs pE)
        {
            await VorlageClickCommon(tbBestellungVorlagenPfad, DokumentTyp.Bestellung);
        }

        private async void BriefVorlageClick(object pSender, RoutedEventArgs pE)
        {
            await VorlageClickCommon(tbBriefVorlagenPfad, DokumentTyp.Brief);
        }

        private async void WareneingangVorlageClick(object pSender, RoutedEventArgs pE)
        {
            await VorlageClickCommon(tbWareneingangVorlagenPfad, DokumentTyp.Wareneingang);
        }

        private async void OffenerAuftragVorlageClick(object pSender, RoutedEventArgs pE)
        {
            await VorlageClickCommon(tbOffenerAuftragVorlagenPfad, DokumentTyp.OffenerAuftrag);
        }

        /// <summary>
        /// Synchronous counterpart for the Edit buttons: it opens the report editor for the given
        /// type and then checks the line selection. Check receives the field _currentDokumentTyp,
        /// not the parameter, so the selection follows whatever type the field holds at that point.
        /// </summary>
        private void VorlageEditCommon(DokumentTyp pCurrentDokumentTyp)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;

                EditReport(pCurrentDokumentTyp);

                DokumentZeilenSelectControl.Check(_currentDokumentTyp);
            }
            catch (Exception ex)
            {
                // Unlike the async handlers, errors here are also shown to the user in a message
                // box after being handled.
                Common.HandleException(ex);
                Common.ShowExceptionMessageBox(ex);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        private void AngebotEditClick(object pSender, RoutedEventArgs pE)
        {
            VorlageEditCommon(DokumentTyp.Angebot);
        }
        private void RechnungEditClick(object pSender, RoutedEventArgs pE)
        {
            VorlageEditCommon(DokumentTyp.Rechnung);
        }
        private void Rechnung2EditClick(object pSender, RoutedEventArgs pE)
        {
            VorlageEditCommon(DokumentTyp.Rechnung2);
        }
        private void Rechnung3EditClick(object pSender, RoutedEventArgs pE)
        {
            VorlageEditCommon(DokumentTyp.Rechnung3);
        }
        private void Rechnung4EditClick(object pSender, RoutedEventArgs pE)
        {
            VorlageEditCommon(DokumentTyp.Rechnung4);
        }
        private void AuftragEditClick(object pSender, RoutedEventArgs pE)
        {
            VorlageEditCommon(DokumentTyp.Auftragsbestätigung);
        }
        private void LieferscheinEditClick(object pSender, RoutedEventArgs pE)
        {
            VorlageEditCommon(DokumentTyp.Lieferschein);
        }
        private void GutschriftEditClick(object pSender, RoutedEventArgs pE)
        {
            VorlageEditCommon(DokumentTyp.Gutschrift);
        }
        private void BestellungEditClick(object pSender, RoutedEventArgs pE)
        {
            VorlageEditCommon(DokumentTyp.Bestellung);
        }
        private void BriefEditClick(object pSender, RoutedEventArgs pE)
        {
            VorlageEditCommon(DokumentTyp.Brief);
        }
        private void WareneingangEditClick(object pSender, RoutedEventArgs pE)
        {
            VorlageEditCommon(DokumentTyp.Wareneingang);
        }
        private void OffenerAuftragEditClick(object pSender, RoutedEventArgs pE)
        {
            VorlageEditCommon(DokumentTyp.OffenerAuftrag);
        }

        /// <summary>
        /// Copies a chosen template into the templates folder and stores only its file name in the
        /// box. Example: picking C:\A\x.repx with a templates path P gives destFile P + "x.repx"
        /// and box text "x.repx". The plain concatenation needs GetVorlagenPath to end with a
        /// directory separator. The wait cursor set here is cleared by the caller's finally block.
        /// </summary>
        private static void ImportVorlage(TextEdit pTextEdit)
        {
            var openFileDialog = new OpenFileDialog()
            {
                InitialDirectory = Extensions.GetVorlagenPath(),
                Title = StartUserControlResource.PleaseSelectATemplate,
                Filter = SelroLor.Resources.Localization.Resources.Vorlage + " |*.repx| " +
                             SelroLor.Resources.Localization.Resources.AlleDateien + "|*.*"
            };

            if (openFileDialog.ShowDialog() == true)
            {
                Mouse.OverrideCursor = Cursors.Wait;

                var sourceFile = openFileDialog.FileName;
                var destFile = Extensions.GetVorlagenPath() + System.IO.Path.GetFileName(sourceFile);
              // The box is updated before the same-file check, so choosing a file that already
              // sits in the templates folder still selects it.
              pTextEdit.Text = System.IO.Path.GetFileName(sourceFile);

                // Source and destination are the same file, so the copy is skipped rather than
                // copying the file onto itself.
                if (sourceFile == destFile)
                {
                    return;
                }

                // Overwrite is true, so a template of the same name already in the folder is
                // replaced without asking.
                File.Copy(sourceFile, destFile, true);
            }
        }

        private async void AngebotImportClick(object pSender, RoutedEventArgs pE)
        {
            await ImportVorlageClick(DokumentTyp.Angebot, tbAngebotVorlagenPfad);
        }

        /// <summary>
        /// Same order as VorlageClickCommon, except that the template is copied into the templates
        /// folder instead of being referenced where it lies.
        /// </summary>
        private async Task ImportVorlageClick(DokumentTyp pCurrentDokumentTyp, TextEdit pVorlagenPfad)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;

                _currentDokumentTyp = pCurrentDokumentTyp;

                ImportVorlage(pVorlagenPfad);

                await Save(false);
                InitRichTextEditorListsAndUserControl(false);

                DokumentZeilenSelectControl.CheckWithoutSelectionChangedNotification(
                    DokumentZeilenSelectControl_OnSelectionChanged, _currentDokumentTyp);

                RefreshReportWithTexts();
            }
            catch (Exception ex)
            {
                Common.HandleException(ex);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }

        }

        private async void RechnungImportClick(object pSender, RoutedEventArgs pE)
        {
            await ImportVorlageClick(DokumentTyp.Rechnung, tbRechnungVorlagenPfad);
        }
        private async void Rechnung2ImportClick(object pSender, RoutedEventArgs pE)
        {
            await ImportVorlageClick(DokumentTyp.Rechnung2, tbRechnung2VorlagenPfad);
        }
        private async void Rechnung3ImportClick(object pSender, RoutedEventArgs pE)
        {
            await ImportVorlageClick(DokumentTyp.Rechnung3, tbRechnung3VorlagenPfad);
        }
        private async void Rechnung4ImportClick(object pSender, RoutedEventArgs pE)
        {
            await ImportVorlageClick(DokumentTyp.Rechnung4, tbRechnung4VorlagenPfad);
        }
        private async void AuftragImportClick(object pSender, RoutedEventArgs pE)
        {
            await ImportVorlageClick(DokumentTyp.Auftragsbestätigung, tbAuftragVorlagenPfad);
        }
        private async void LieferscheinImportClick(object pSender, RoutedEventArgs pE)
        {
            await ImportVorlageClick(DokumentTyp.Lieferschein, tbLieferscheinVorlagenPfad);
        }
        private async void GutschriftImportClick(object pSender, RoutedEventArgs pE)
        {
            await ImportVorlageClick(DokumentTyp.Gutschrift, tbGutschriftVorlagenPfad);
        }
        private async void BestellungImportClick(object pSender, RoutedEventArgs pE)
        {
            await ImportVorlageClick(DokumentTyp.Bestellung, tbBestellungVorlagenPfad);
        }
        private async void BriefImportClick(object pSender, RoutedEventArgs pE)
        {
            await ImportVorlageClick(DokumentTyp.Brief, tbBriefVorlagenPfad);
        }
        private async void WareneingangImportClick(object pSender, RoutedEventArgs pE)
        {
            await ImportVorlageClick(DokumentTyp.Wareneingang, tbWareneingangVorlagenPfad);
        }
        private async void OffenerAuftragImportClick(object pSender, RoutedEventArgs pE)
        {
            await ImportVorlageClick(DokumentTyp.OffenerAuftrag, tbOffenerAuftragVorlagenPfad);
        }
        #endregion

        #region VorlagePfad
        /// <summary>
        /// Lets the user pick a template path for a box. The dialog opens in the folder of the path
        /// currently in the box if that folder exists, otherwise in the templates folder if that
        /// exists. A file under the templates path is stored relative to it: with templates path
        /// D:\V\, choosing D:\V\sub\r.repx stores sub\r.repx, while E:\r.repx is stored in full.
        /// </summary>
        private static void OpenVorlagePfad(TextEdit pTextEdit)
        {
            var openFileDialog = new OpenFileDialog()
            {
                Title = StartUserControlResource.PleaseSelectATemplate,
                Filter = SelroLor.Resources.Localization.Resources.Vorlage + " |*.repx| " +
                             SelroLor.Resources.Localization.Resources.AlleDateien + "|*.*"
            };

            var currentDirectory = string.Empty;
            try
            {
                // GetDirectoryName can throw for an unusable path; the error is handled,
                // currentDirectory stays empty and the templates folder is used instead. For a
                // bare file name it returns an empty string, which Directory.Exists rejects, so
                // the same fallback applies.
                currentDirectory = System.IO.Path.GetDirectoryName(pTextEdit.Text);
            }
            catch (Exception ex)
            {
                Common.HandleException(ex);
            }

            if ((currentDirectory != null) && Directory.Exists(currentDirectory))
            {
                openFileDialog.InitialDirectory = currentDirectory;
            }
            else
            {
                currentDirectory = Extensions.GetVorlagenPath();

                if (Directory.Exists(currentDirectory))
                {
                    openFileDialog.InitialDirectory = currentDirectory;
                }
            }

            // A cancelled dialog leaves the box unchanged.
            if (openFileDialog.ShowDialog() == true)
            {
                var fileName = openFileDialog.FileName;
                var standardTemplatePath = Extensions.GetVorlagenPath();

                if (fileName.StartsWith(standardTemplatePath))
                {
                    pTextEdit.Text = fileName.Replace(standardTemplatePath, "");

                    return;
                }

                pTextEdit.Text = fileName;
            }
        }

        #endregion       

        /// <summary>
        /// After a licence is validated the checkboxes are reset with the forcing flag, so every
        /// edition the version allows ends up checked.
        /// </summary>
        private void EnterLicenceControl_OnLicenceValidated(object pSender, PropertyChangedEventArgs pE)
        {
            SetVersionStatus(true);
        }

        /// <summary>
        /// Sets the three CyriVel checkboxes from the licensed version. Standard is always checked
        /// and enabled. The Standard version disables and unchecks the other two. Premium enables
        /// only the premium box. Ultimate and None enable both. A box is checked when one of its
        /// UserSettings Show flags is set or pNeedIsCheckedChange is true. Any other version code
        /// leaves the premium and ultimate boxes as they were.
        /// </summary>
        private void SetVersionStatus(bool pNeedIsCheckedChange = false)
        {
            chkCyriVelStandard.IsChecked = true;
            chkCyriVelStandard.IsEnabled = true;


            if (AppDataSettings.VersionSettings.Version == AppDataSettings.VersionCodes.Standard)
            {
                chkCyriVelPremium.IsChecked = false;
                chkCyriVelUltimate.IsChecked = false;
                chkCyriVelPremium.IsEnabled = false;
                chkCyriVelUltimate.IsEnabled = false;
                return;
            }

            // Example: Premium with ShowAuftrag and ShowLieferschein false, ShowGutschrift true
            // and no forcing checks the premium box; with all three false and no forcing it is
            // unchecked. The ultimate box is always unchecked and disabled in this branch.
            if (AppDataSettings.VersionSettings.Version == AppDataSettings.VersionCodes.Premium)
            {
                if ((AppDataSettings.UserSettings.ShowAuftrag ||
                     AppDataSettings.UserSettings.ShowLieferschein ||
                     AppDataSettings.UserSettings.ShowGutschrift) ||
                     pNeedIsCheckedChange)
                {
                    chkCyriVelPremium.IsChecked = true;
                }
                else
                {
                    chkCyriVelPremium.IsChecked = false;
                }

                chkCyriVelUltimate.IsChecked = false;
                chkCyriVelPremium.IsEnabled = true;
                chkCyriVelUltimate.IsEnabled = false;
                return;
            }


            if ((AppDataSettings.VersionSettings.Version == AppDataSettings.VersionCodes.Ultimate) ||
                AppDataSettings.VersionSettings.Version == AppDataSettings.VersionCodes.None)
            {
                if ((AppDataSettings.UserSettings.ShowAuftrag ||
                     AppDataSettings.UserSettings.ShowLieferschein ||
                     AppDataSettings.UserSettings.ShowGutschrift) ||
                    pNeedIsCheckedChange)
                {
                    chkCyriVelPremium.IsChecked = true;
                }
                else
                {
                    chkCyriVelPremium.IsChecked = false;
                }

                // The ultimate box is decided on its own set of six flags, independent of the
                // premium result, so both boxes can end up checked.
                if ((AppDataSettings.UserSettings.ShowVertrage ||
                     AppDataSettings.UserSettings.ShowMahnung ||
                     AppDataSettings.UserSettings.ShowAusgaben ||
                     AppDataSettings.UserSettings.ShowOffenerAuftrag ||
                     AppDataSettings.UserSettings.ShowBestellungen ||
                     AppDataSettings.UserSettings.ShowWareneingang) ||
                    pNeedIsCheckedChange)
                {
                    chkCyriVelUltimate.IsChecked = true;
                }
                else
                {
                    chkCyriVelUltimate.IsChecked = false;
                }

                chkCyriVelPremium.IsEnabled = true;
                chkCyriVelUltimate.IsEnabled = true;
                return;
            }

        }

        /// <summary>
        /// Turns the standard checkbox into five Show flags that are set or cleared together; a
        /// null IsChecked counts as unchecked and clears them.
        /// </summary>
        private void chkCyriVelStandard_EditValueChanged(object pSender, EditValueChangedEventArgs pE)
        {
            if (chkCyriVelStandard.IsChecked.GetValueOrDefault(false))
            {
                AppDataSettings.UserSettings.ShowAngebote = true;
                AppDataSettings.UserSettings.ShowProdukt = true;
                AppDataSettings.UserSettings.ShowRechnungen = true;
                AppDataSettings.UserSettings.ShowKunde = true;
                AppDataSettings.UserSettings.ShowUmsatz = true;
                return;
            }

            AppDataSettings.UserSettings.ShowAngebote = false;
            AppDataSettings.UserSettings.ShowProdukt = false;
            AppDataSettings.UserSettings.ShowRechnungen = false;
            AppDataSettings.UserSettings.ShowKunde = false;
            AppDataSettings.UserSettings.ShowUmsatz = false;
        }

        /// <summary>
        /// Premium box state drives four Show flags together; ShowBriefe is set here but not read
        /// by SetVersionStatus.
        /// </summary>
        private void chkCyriVelPremium_EditValueChanged(object pSender, EditValueChangedEventArgs pE)
        {
            if (chkCyriVelPremium.IsChecked.GetValueOrDefault(false))
            {
                AppDataSettings.UserSettings.ShowAuftrag = true;
                AppDataSettings.UserSettings.ShowLieferschein = true;
                AppDataSettings.UserSettings.ShowGutschrift = true;
                AppDataSettings.UserSettings.ShowBriefe = true;
                return;
            }

            AppDataSettings.UserSettings.ShowAuftrag = false;
            AppDataSettings.UserSettings.ShowLieferschein = false;
            AppDataSettings.UserSettings.ShowGutschrift = false;
            AppDataSettings.UserSettings.ShowBriefe = false;
        }

        /// <summary>
        /// Ultimate box state drives six Show flags together, the same six that SetVersionStatus
        /// reads to decide whether this box starts checked.
        /// </summary>
        private void chkCyriVelUltimate_EditValueChanged(object pSender, EditValueChangedEventArgs pE)
        {
            if (chkCyriVelUltimate.IsChecked.GetValueOrDefault(false))
            {
                AppDataSettings.UserSettings.ShowVertrage = true;
                AppDataSettings.UserSettings.ShowMahnung = true;
                AppDataSettings.UserSettings.ShowAusgaben = true;
                AppDataSettings.UserSettings.ShowBestellungen = true;
                AppDataSettings.UserSettings.ShowWareneingang = true;
                AppDataSettings.UserSettings.ShowOffenerAuftrag = true;
                return;
            }

            AppDataSettings.UserSettings.ShowVertrage = false;
            AppDataSettings.UserSettings.ShowMahnung = false;
            AppDataSettings.UserSettings.ShowAusgaben = false;
            AppDataSettings.UserSettings.ShowBestellungen = false;
            AppDataSettings.UserSettings.ShowWareneingang = false;
            AppDataSettings.UserSettings.ShowOffenerAuftrag = false;
        }


        /// <summary>
        /// Stores the chosen PDF as the AGB path and awaits Save with true. If the dialog is
        /// cancelled, neither the path nor the saved settings change.
        /// </summary>
        private async void SelectAgbClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;

                var openFileDialog = new OpenFileDialog()
                {
                    Title = SettingsUserControlResource.BitteWählenSieIhreABGs,
                    Filter = "PDF |*.pdf| " + SelroLor.Resources.Localization.Resources.AlleDateien + "|*.*"
                };

                if (openFileDialog.ShowDialog() == true)
                {
                    AppDataSettings.AppSettings.AgbPath = openFileDialog.FileName;
                    await Save(true);
                }
            }
            catch (Exception ex)
            {
                Common.HandleException(ex);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// The three radio handlers differ only in the Mahnung level they pass on.
        /// </summary>
        private async void RbZahlungserinnerung_OnClick(object pSender, RoutedEventArgs pE)
        {
            await MahnungChanged(pSender, DokumentTyp.Zahlungserinnerung);
        }

        private async void RbErsteMahnung_OnClick(object pSender, RoutedEventArgs pE)
        {
            await MahnungChanged(pSender, DokumentTyp.ErsteMahnung);
        }

        private async void RbLetzteMahnung_OnClick(object pSender, RoutedEventArgs pE)
        {
            await MahnungChanged(pSender, DokumentTyp.LetzteMahnung);
        }

        /// <summary>
        /// Switches the Mahnung level shown in the settings. The level is stored, its values are
        /// loaded into the edits, the editors are rebuilt with true, and the settings and report
        /// are refreshed.
        /// </summary>
        private async Task MahnungChanged(object pSender, DokumentTyp pMahnung)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;

                // The level only changes when keyboard focus is inside the clicked element; a
                // click raised without focus returns early, and the finally block still clears the
                // cursor. A sender that is not a UIElement passes the check.
                var el = pSender as UIElement;
                if ((el != null) && (!el.IsKeyboardFocusWithin))
                {
                    return;
                }

                _currentDokumentTypMahnung = pMahnung;

                SetMahnungData(_currentDokumentTypMahnung);
                InitRichTextEditorListsAndUserControl(true);
                await RefreshEinstellungenAndReport(true);
            }
            catch (Exception ex)
            {
                Common.HandleException(ex);
                Common.ShowExceptionMessageBox(ex);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Copies the description, period, interest and fee stored for one Mahnung level into the
        /// four edits. Any DokumentTyp other than the three levels keeps the defaults, an empty
        /// description and null numbers, which clears the edits.
        /// </summary>
        private void SetMahnungData(DokumentTyp pMahnung)
        {
            string mahnungBezeichnungValue = string.Empty;
            int? mahnungFristValue = null;
            decimal? mahnungZinsenValue = null;
            decimal? mahnungGebuehrValue = null;

            switch (pMahnung)
            {
                case DokumentTyp.Zahlungserinnerung:
                    mahnungBezeichnungValue = AppSettings.MahnungZahlungserinnerungBez;
                    mahnungFristValue = AppSettings.MahnungZahlungserinnerungFrist;
                    mahnungZinsenValue = AppSettings.MahnungZahlungserinnerungZinsen;
                    mahnungGebuehrValue = AppSettings.MahnungZahlungserinnerungGebühr;
                    break;
                case DokumentTyp.ErsteMahnung:
                    mahnungBezeichnungValue = AppSettings.MahnungErsteMahnungBez;
                    mahnungFristValue = AppSettings.MahnungErsteMahnungFrist;
                    mahnungZinsenValue = AppSettings.MahnungErsteMahnungZinsen;
                    mahnungGebuehrValue = AppSettings.MahnungErsteMahnungGebühr;
                    break;
                case DokumentTyp.LetzteMahnung:
                    mahnungBezeichnungValue = AppSettings.MahnungLetzteMahnungBez;
                    mahnungFristValue = AppSettings.MahnungLetzteMahnungFrist;
                    mahnungZinsenValue = AppSettings.MahnungLetzteMahnungZinsen;
                    mahnungGebuehrValue = AppSettings.MahnungLetzteMahnungGebühr;
                    break;
            }

            tbMahnungBezeichnung.EditValue = mahnungBezeichnungValue;
            tbMahnungFrist.EditValue = mahnungFristValue;
            tbMahnungZinsen.EditValue = mahnungZinsenValue;
            tbMahnungGebühr.EditValue = mahnungGebuehrValue;
        }

        /// <summary>
        /// Mahnung variant of template selection. It does not touch _currentDokumentTyp, saves with
        /// true and rebuilds only the Mahnung report from _currentDokumentTypMahnung.
        /// </summary>
        private async void MahnungVorlageClick(object pSender, System.Windows.RoutedEventArgs pE)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;

                OpenVorlagePfad(tbMahnungVorlagenPfad);

                await Save(true);
                RefeshReportWithTextsMahnung();
            }
            catch (Exception ex)
            {
                Common.HandleException(ex);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }


        /// <summary>
        /// Opens the report designer for the current Mahnung level with sample data. A generated
        /// test Dokument for that level is turned into a report dokument and wrapped in a
        /// ReportDokumentDataSource, and the Mahnung report is refreshed after the designer call
        /// returns.
        /// </summary>
        private void MahnungEditClick(object pSender, System.Windows.RoutedEventArgs pE)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;

                var reportDokument = TestDataGenerator.GetDokument(_currentDokumentTypMahnung).GenerateReportDokument();

                // The collection initializer calls Add on the new data source, so it starts with
                // exactly this one report dokument.
                var reportDokumentDataSource = new ReportDokumentDataSource { reportDokument };

                ReportHelper.LoadReportDesigner(_currentDokumentTypMahnung, reportDokumentDataSource);

                RefeshReportWithTextsMahnung();
            }
            catch (Exception ex)
            {
                Common.HandleException(ex);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Mahnung variant of template import: the file is copied into the templates folder, the
        /// name goes into tbMahnungVorlagenPfad, and then Save(true) runs before the Mahnung report
        /// is rebuilt.
        /// </summary>
        private async void MahnungImportClick(object pSender, System.Windows.RoutedEventArgs pE)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;

                ImportVorlage(tbMahnungVorlagenPfad);

                await Save(true);
                RefeshReportWithTextsMahnung();
            }
            catch (Exception ex)
            {
                Common.HandleException(ex);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Rebuilds the Mahnung preview from the four rich-text editors in Kopf, Haupt, Extra,
        /// Schluss order. _currentReportMahnung is passed by ref so RefreshReport can store a new
        /// report instance back into the field.
        /// </summary>
        private void RefeshReportWithTextsMahnung()
        {
            RefreshReport(ref _currentReportMahnung, _currentDokumentTypMahnung,
                          MahnungKopftextRichTextEditorUc.rtfTextControl.Text,
                          MahnungHaupttextRichTextEditorUc.rtfTextControl.Text,
                          MahnungExtratextRichTextEditorUc.rtfTextControl.Text,
                          MahnungSchlusstextRichTextEditorUc.rtfTextControl.Text);
        }

    }
}
