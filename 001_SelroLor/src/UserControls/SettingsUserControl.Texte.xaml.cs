/*
 * Backs the settings screen's template preview and the upkeep of stored document texts (header,
 * main, extra, closing and e-mail texts) for each document type, including dunning letters. The
 * click handlers for each text slot pass that slot's editor combo box, name field, standard
 * checkbox and content to the shared static helpers NewText, DeleteText and SaveText. These
 * helpers write through DokTextDal, reload AppData.DokTextList and rebind the combo box with
 * DataBindTexte. The handler then refreshes the preview with RefreshReportWithTexts,
 * RefeshReportWithTextsMahnung or Vorschau.Init. The shared fields _currentDokumentTyp and
 * _currentDokumentTypMahnung decide which document type a text belongs to, and caught exceptions
 * go to Common.HandleException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Editors;
using SelroLor.AppDataSettings;
using SelroLor.DAL;
using SelroLor.DAL.TestData;
using SelroLor.Konfig;
using SelroLor.Reports;
using SelroLor.Reports.DataSources;
using SelroLor.SubControls;
using SelroLor.UserControls.Localization;
using DevExpress.XtraReports.UI;

namespace SelroLor.UserControls
{
    public partial class SettingsUserControl
    {
        #region VORSCHAU
        /// <summary>
        /// Opens the report designer for the template of the panel selected in panelsDocumentGroup.
        /// The dunning panel is handed to MahnungEditClick, the cash-register panel gets a designer
        /// fed with generated test data, and every other panel goes to EditReport with
        /// _currentDokumentTyp.
        /// </summary>
        private void VorschauEditVorlage(object pSender, RoutedEventArgs pE)
        {
            try
            {
                // The wait cursor is set before dispatching, and the finally block clears it,
                // including on the early returns from the dunning and cash-register branches.
                Mouse.OverrideCursor = Cursors.Wait;

                // MAHNUNG
                if (panelsDocumentGroup.SelectedItem.Equals(dpMahnungen))
                {
                    MahnungEditClick(pSender, pE);
                    return;
                }
                // REGISTRIERKASSE
                if (panelsDocumentGroup.SelectedItem.Equals(dpRegistrierkasse))
                {
                    // A generated sample document supplies content, so the designer has a
                    // one-entry data source to bind its fields against.
                    DAL.Dokument vTestDokument = TestDataGenerator.GetDokument(DokumentTyp.Registrierkasse);
                    var vReportDokumentDataSource = new ReportDokumentDataSource { vTestDokument.GenerateReportDokument(true) };
                    ReportHelper.LoadReportDesigner(DokumentTyp.Registrierkasse, vReportDokumentDataSource);
                    // The cash-register preview is refreshed after LoadReportDesigner returns,
                    // instead of going through EditReport's RefreshReport path.
                    RefreshRegistrierkasseReport();
                    return;
                }

                // RECHNUNG, ANGEBOT, AUFTRAGSBESTÄTIGUNG, LIEFERSCHEIN
                EditReport(_currentDokumentTyp);
            }
            catch (Exception vExc)
            {
                // Errors from test-data generation or the designer are reported here, so none
                // escape the event handler.
                Common.HandleException(vExc);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }
        #endregion

        /// <summary>
        /// Stores the type, opens the designer on a one-item data source built from test data, and
        /// then reads the report definition back. The definition goes to the preview and
        /// RefreshReport. It is read only after LoadReportDesigner, so the preview uses the
        /// definition as it stands once the designer call has returned.
        /// </summary>
        private void EditReport(DokumentTyp pDokumentTyp)
        {
            // This is stored first so that RefreshReport below, and any text handler run later,
            // work on the same document type.
            _currentDokumentTyp = pDokumentTyp;
            Dokument vTestDokument = TestDataGenerator.GetDokument(pDokumentTyp);
            var vReportDokumentDataSource = new ReportDokumentDataSource {vTestDokument.GenerateReportDokument(true)};
            ReportHelper.LoadReportDesigner(pDokumentTyp, vReportDokumentDataSource);
            
            _currentReport = ReportHelper.ReadReport(pDokumentTyp);
            // When Vorschau is null, the preview creation is skipped, but RefreshReport still runs
            // on the freshly read report.
            Vorschau?.CreateReport(_currentReport);
            // _currentReport is passed by ref, so RefreshReport can replace the field's report
            // instance.
            RefreshReport(ref _currentReport, _currentDokumentTyp);
        }

        /// <summary>
        /// Raised when the document-row selector switches document type, with pE as the new type.
        /// The type is stored before the editors are rebuilt, so
        /// InitRichTextEditorListsAndUserControl and RefreshReportWithTexts both read the new type.
        /// </summary>
        private void DokumentZeilenSelectControl_OnSelectionChanged(object pSender, DokumentTyp pE)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                _currentDokumentTyp = pE;
                InitRichTextEditorListsAndUserControl(false);
                RefreshReportWithTexts();
            }
            catch (Exception vExc)
            {
                Common.HandleException(vExc);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        #region FELDER MIT TEXT

        /// <summary>
        /// Forwards every edit-value change of a bound text editor to CheckIfMarkDirty, passing the
        /// sender so the check knows which editor changed.
        /// </summary>
        private void TextEditMarkDirty(object pSender, EditValueChangedEventArgs pE)
        {
            CheckIfMarkDirty(pSender);
        }

        /// <summary>
        /// Creates a header text for the current document type, using the localized default name
        /// and content. NewText selects it in the combo box, and the report preview is then
        /// refreshed so it shows the new text.
        /// </summary>
        private async void KopftextNewClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                await NewText(_currentDokumentTyp, DokumentTextTyp.Kopftext, KopftextRichTextEditorUc.cbList,
                              SettingsUserControlResource.NeuerKopftext,
                              SettingsUserControlResource.KopftextKopftextKopftext);
                RefreshReportWithTexts();
            }
            catch (Exception vExc)
            {
                Common.HandleException(vExc);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Delete handlers do not set the wait cursor themselves. DeleteText sets it only after the
        /// user confirms, and this finally clears it whether the user confirmed, declined or an
        /// error occurred.
        /// </summary>
        private async void KopftextDeleteClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                await DeleteText(KopftextRichTextEditorUc.cbList, _currentDokumentTyp, DokumentTextTyp.Kopftext, KopftextRichTextEditorUc.tbName, KopftextRichTextEditorUc);
                RefreshReportWithTexts();
            }
            catch (Exception vExc)
            {
                Common.HandleException(vExc);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Saves the selected header text's name, standard flag and RTF content. When
        /// pRefreshReport is false, only the save happens and the preview is left as it is.
        /// </summary>
        private async Task KopftextSaveAndStandard(bool pRefreshReport = true)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                RtfTextControl vRtfTextControl = KopftextRichTextEditorUc.rtfTextControl;
                // IsChecked is a nullable bool, so comparing it with true maps both unchecked and
                // indeterminate to false.
                await SaveText(KopftextRichTextEditorUc.cbList, DokumentTextTyp.Kopftext, KopftextRichTextEditorUc.tbName, _currentDokumentTyp, KopftextRichTextEditorUc.CbStandard.IsChecked == true,
                               vRtfTextControl.Text);
                if (pRefreshReport)
                    RefreshReportWithTexts();
            }
            catch (Exception exc)
            {
                Common.HandleException(exc);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// This async void handler awaits a method that catches its own exceptions, so nothing
        /// thrown during the save reaches the dispatcher.
        /// </summary>
        private async void KopftextStandardClick(object pSender, RoutedEventArgs pE)
        {
             await KopftextSaveAndStandard();
        }

        /// <summary>
        /// Same flow as the header text, applied to the main-text editor and its localized
        /// defaults.
        /// </summary>
        private async void HaupttextNewClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                await NewText(_currentDokumentTyp, DokumentTextTyp.Haupttext, HaupttextRichTextEditorUc.cbList,
                              SettingsUserControlResource.NeuerHaupttext,
                              SettingsUserControlResource.HaupttextHaupttextHaupttext);
                RefreshReportWithTexts();
            }
            catch (Exception vExc)
            {
                Common.HandleException(vExc);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Deletes the selected main text after confirmation and refreshes the preview; the wait
        /// cursor is set inside DeleteText and cleared here.
        /// </summary>
        private async void HaupttextDeleteClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                await DeleteText(HaupttextRichTextEditorUc.cbList, _currentDokumentTyp, DokumentTextTyp.Haupttext, HaupttextRichTextEditorUc.tbName,HaupttextRichTextEditorUc);
                RefreshReportWithTexts();
            }
            catch (Exception vExc)
            {
                Common.HandleException(vExc);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Saves the main-text editor's current state, including its standard flag, and refreshes
        /// the preview.
        /// </summary>
        private async void HaupttextStandardClick(object pSender, RoutedEventArgs pE)
        {
            await HaupttextSaveAndStandard();
        }

        /// <summary>
        /// Saves the selected main text from the main-text editor; pRefreshReport controls only the
        /// preview refresh after the save.
        /// </summary>
        private async Task HaupttextSaveAndStandard(bool pRefreshReport = true)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                await SaveText(HaupttextRichTextEditorUc.cbList, DokumentTextTyp.Haupttext, HaupttextRichTextEditorUc.tbName, _currentDokumentTyp, HaupttextRichTextEditorUc.CbStandard.IsChecked == true,
                               HaupttextRichTextEditorUc.rtfTextControl.Text);

                if (pRefreshReport)
                    RefreshReportWithTexts();
            }
            catch (Exception exc)
            {
                Common.HandleException(exc);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Saves the selected extra text from the extra-text editor's RTF control; the save runs
        /// whether or not the refresh is requested.
        /// </summary>
        private async Task ExtraTextSaveAndStandard(bool pRefreshReport = true)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                await SaveText(ExtratextRichTextEditorUc.cbList, DokumentTextTyp.Extratext, ExtratextRichTextEditorUc.tbName, _currentDokumentTyp, ExtratextRichTextEditorUc.CbStandard.IsChecked == true,
                               ExtratextRichTextEditorUc.rtfTextControl.Text);

                if (pRefreshReport)
                    RefreshReportWithTexts();
            }
            catch (Exception exc)
            {
                Common.HandleException(exc);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Creates an extra text with the localized defaults, selects it and refreshes the preview.
        /// </summary>
        private async void ExtratextNewClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                await NewText(_currentDokumentTyp, DokumentTextTyp.Extratext, ExtratextRichTextEditorUc.cbList,
                              SettingsUserControlResource.NeuerExtratext,
                              SettingsUserControlResource.ExtratextExtratextExtratext);
                RefreshReportWithTexts();
            }
            catch (Exception vExc)
            {
                Common.HandleException(vExc);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Deletes the selected extra text after confirmation; if it was the standard text,
        /// DeleteText promotes another one.
        /// </summary>
        private async void ExtratextDeleteClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                await DeleteText(ExtratextRichTextEditorUc.cbList, _currentDokumentTyp, DokumentTextTyp.Extratext, ExtratextRichTextEditorUc.tbName, ExtratextRichTextEditorUc);
                RefreshReportWithTexts();
            }
            catch (Exception vExc)
            {
                Common.HandleException(vExc);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Runs the extra-text save with a preview refresh; errors are handled inside the awaited
        /// method.
        /// </summary>
        private async void ExtratextStandardClick(object pSender, RoutedEventArgs pE)
        {
            await ExtraTextSaveAndStandard();
        }

        /// <summary>
        /// Saves the selected closing text from the closing-text editor's RTF control, with an
        /// optional preview refresh.
        /// </summary>
        private async Task SchlusstextSaveAndStandard(bool pRefreshReport = true)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                await SaveText(SchlusstextRichTextEditorUc.cbList, DokumentTextTyp.Schlusstext, SchlusstextRichTextEditorUc.tbName, _currentDokumentTyp, SchlusstextRichTextEditorUc.CbStandard.IsChecked == true,
                               SchlusstextRichTextEditorUc.rtfTextControl.Text);

                if (pRefreshReport)
                    RefreshReportWithTexts();
            }
            catch (Exception exc)
            {
                Common.HandleException(exc);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Creates a closing text with the localized defaults, selects it and refreshes the
        /// preview.
        /// </summary>
        private async void SchlusstextNewClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                await NewText(_currentDokumentTyp, DokumentTextTyp.Schlusstext, SchlusstextRichTextEditorUc.cbList,
                              SettingsUserControlResource.NeuerSchlusstext,
                              SettingsUserControlResource.SchlusstextSchlusstextSchlusstext);
                RefreshReportWithTexts();
            }
            catch (Exception vExc)
            {
                Common.HandleException(vExc);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Deletes the selected closing text after confirmation and refreshes the preview.
        /// </summary>
        private async void SchlusstextDeleteClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                await DeleteText(SchlusstextRichTextEditorUc.cbList, _currentDokumentTyp, DokumentTextTyp.Schlusstext, SchlusstextRichTextEditorUc.tbName, SchlusstextRichTextEditorUc);
                RefreshReportWithTexts();
            }
            catch (Exception vExc)
            {
                Common.HandleException(vExc);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Runs the closing-text save with a preview refresh; errors are handled inside the awaited
        /// method.
        /// </summary>
        private async void SchlusstextStandardClick(object pSender, RoutedEventArgs pE)
        {
            await SchlusstextSaveAndStandard();
        }
        #endregion

        #region EMAIL
        /// <summary>
        /// Saves the selected e-mail text. Its content comes from the plain text box tbEmailText
        /// rather than an RTF control. Vorschau.Init runs after every successful save, whatever
        /// pRefreshReport says, so the preview picks up the changed e-mail texts for the current
        /// type.
        /// </summary>
        private async Task EMailSaveAndStandard(bool pRefreshReport = true)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                await SaveText(EmailTextBoxEditorUc.cbList, DokumentTextTyp.EMail, EmailTextBoxEditorUc.tbName, _currentDokumentTyp, EmailTextBoxEditorUc.CbStandard.IsChecked == true,
                               EmailTextBoxEditorUc.tbEmailText.Text);
                Vorschau.Init(_currentDokumentTyp);
                if (pRefreshReport)
                    RefreshReportWithTexts();
            }
            catch (Exception exc)
            {
                Common.HandleException(exc);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Creates an e-mail text, which NewText stores as plain text because it skips the RTF
        /// conversion for EMail. The preview is reinitialised through Vorschau.Init instead of the
        /// report refresh used by the other slots.
        /// </summary>
        private async void EMailNewClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                await NewText(_currentDokumentTyp, DokumentTextTyp.EMail, EmailTextBoxEditorUc.cbList,
                              SettingsUserControlResource.NeueEMail,
                              SettingsUserControlResource.EMailEMailEMail);
                Vorschau.Init(_currentDokumentTyp);
            }
            catch (Exception vExc)
            {
                Common.HandleException(vExc);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Deletes the selected e-mail text after confirmation, then reinitialises the preview for
        /// the current document type.
        /// </summary>
        private async void EMailDeleteClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                await DeleteText(EmailTextBoxEditorUc.cbList, _currentDokumentTyp, DokumentTextTyp.EMail, EmailTextBoxEditorUc.tbName, EmailTextBoxEditorUc);
                Vorschau.Init(_currentDokumentTyp);
            }
            catch (Exception vExc)
            {
                Common.HandleException(vExc);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Runs the e-mail save with a preview refresh; errors are handled inside the awaited
        /// method.
        /// </summary>
        private async void EMailStandardClick(object pSender, RoutedEventArgs pE)
        {
            await EMailSaveAndStandard();
        }
        #endregion

        #region ALLGEMEINE TEXT METHODEN
        /// <summary>
        /// Creates a stored text from a default name and content, reloads the cached list, and
        /// binds the combo box with the new record's ID so it is selected. For example, a new
        /// header text gets NeuerKopftext as its name and KopftextKopftextKopftext, wrapped as
        /// left-aligned RTF, as its content.
        /// </summary>
        private static async Task NewText(DokumentTyp pDokumentTyp, DokumentTextTyp pDokumentTextTyp, ComboBox pComboBoxEdit, string pTextName, string pDokText)
        {

            var vText = pDokText;
            // Every type except EMail is wrapped as RTF in the application's font name and size.
            // E-mail content stays plain because its editor is a text box rather than an RTF
            // control.
            if (pDokumentTextTyp != DokumentTextTyp.EMail)
                vText = RtfHelpers.RtfText(pDokText, DevExpress.XtraRichEdit.API.Native.ParagraphAlignment.Left, AppSettings.FontName, AppSettings.FontSize);

            DokText vNewDokText = await DokTextDal.CreateAsync(pTextName, pDokumentTyp, pDokumentTextTyp, vText);

            // The cache is reloaded before binding, so AppData.DokTextList already holds the new
            // record when DataBindTexte looks up its ID.
            await AppData.ReadChangedDokTextAsync();
            DataBindTexte(vNewDokText.ID, pComboBoxEdit, pDokumentTyp, pDokumentTextTyp, AppData.DokTextList);
        }

       /// <summary>
       /// Does nothing when no text is selected or the confirmation is not answered Yes. Otherwise
       /// it deletes the record, promotes a replacement if the deleted text was the standard,
       /// reloads the cache and rebinds the combo box with no explicit selection.
       /// </summary>
       private static async Task DeleteText(ComboBox pComboBoxEdit, DokumentTyp  pDokumentTyp,
                                            DokumentTextTyp pDokumentTextTyp, TextEdit pTextEdit, RichTextOrTextBoxEditorUc pRichTextOrTextBoxEditorUc)
        {
            DokText vDokText = pComboBoxEdit.SelectedItem as DokText;
            if (vDokText == null)
                return;

            // The question shows the name currently in the editor's name field, not necessarily
            // the stored name of the selected record.
            MessageBoxResult vMessageBoxResult = Common.GetQuestionDeleteResult(false, pTextEdit.Text);
            if (vMessageBoxResult != MessageBoxResult.Yes)
                return;

            // The wait cursor is set only after confirmation, so the dialog appears with the
            // normal cursor. The caller's finally block resets it.
            Mouse.OverrideCursor = Cursors.Wait;
            await DokTextDal.DeleteAsync(new List<DokText> {vDokText});
            if (vDokText.Standard == true)
            {
                var vDokTexts = new List<DokText> { vDokText };
                // ItemsSource still holds the list from before the delete, because rebinding
                // happens later. Except removes the deleted instance, and the first remaining item
                // becomes the new standard. For example, with the list [A (standard), B, C],
                // deleting A makes B the standard. If A was the only item, FirstOrDefault yields
                // null and null is passed to SetDefault.
                DokText vDokTextForNewStandard = pComboBoxEdit.ItemsSource.Cast<DokText>().Except(vDokTexts).FirstOrDefault();
                DokTextDal.SetDefault(vDokTextForNewStandard, pDokumentTyp, pDokumentTextTyp);
            }
            await AppData.ReadChangedDokTextAsync();
            // The cache is reloaded first, so the rebound list no longer contains the deleted
            // text; a null ID means no particular text is requested for selection.
            DataBindTexte(null, pComboBoxEdit, pDokumentTyp, pDokumentTextTyp, AppData.DokTextList, true, false, pRichTextOrTextBoxEditorUc);
        }

       /// <summary>
       /// Does nothing when no text is selected. Otherwise it updates the selected record with the
       /// name-field text, the given content and the standard flag, reloads the cache, and rebinds
       /// with the same ID so the saved text stays selected.
       /// </summary>
       private static async Task SaveText(ComboBox pComboBoxEdit, DokumentTextTyp pDokumentTextTyp, TextEdit pTextEdit, DokumentTyp pDokumentTyp, bool pIstStandardText, string pRtfTextOrNormalText)
        {
            DokText vDokText = pComboBoxEdit.SelectedItem as DokText;
            if (vDokText == null)
                return;

            await DokTextDal.UpdateAsync(vDokText, pTextEdit.Text, pRtfTextOrNormalText, pIstStandardText, pDokumentTyp, pDokumentTextTyp);
            await AppData.ReadChangedDokTextAsync();
            DataBindTexte(vDokText.ID, pComboBoxEdit, pDokumentTyp, pDokumentTextTyp, AppData.DokTextList);
        }
        #endregion

        #region MAHNUNG
        /// <summary>
        /// The dunning handlers mirror the ordinary ones but use _currentDokumentTypMahnung for the
        /// document type and RefeshReportWithTextsMahnung for the preview. They reuse the same
        /// localized default names and contents.
        /// </summary>
        private async void MahnungKopftextNewClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                await NewText(_currentDokumentTypMahnung, DokumentTextTyp.Kopftext, MahnungKopftextRichTextEditorUc.cbList,  SettingsUserControlResource.NeuerKopftext, SettingsUserControlResource.KopftextKopftextKopftext);
                RefeshReportWithTextsMahnung();
            }
            catch (Exception vExc)
            {
                Common.HandleException(vExc);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Deletes the selected dunning header text after confirmation and refreshes the dunning
        /// preview.
        /// </summary>
        private async void MahnungKopftextDeleteClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                await DeleteText(MahnungKopftextRichTextEditorUc.cbList, _currentDokumentTypMahnung, DokumentTextTyp.Kopftext, MahnungKopftextRichTextEditorUc.tbName, MahnungKopftextRichTextEditorUc);
                RefeshReportWithTextsMahnung();
            }
            catch (Exception vExc)
            {
                Common.HandleException(vExc);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Runs the dunning header-text save with a dunning preview refresh; errors are handled
        /// inside the awaited method.
        /// </summary>
        private async void MahnungKopftextStandardClick(object pSender, RoutedEventArgs pE)
        {
             await MahnungKopftextSaveAndStandard();
        }

        /// <summary>
        /// Saves the selected dunning header text from its RTF control under the dunning document
        /// type.
        /// </summary>
        private async Task MahnungKopftextSaveAndStandard(bool pRefreshReport = true)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                await SaveText(MahnungKopftextRichTextEditorUc.cbList, DokumentTextTyp.Kopftext, MahnungKopftextRichTextEditorUc.tbName, _currentDokumentTypMahnung, MahnungKopftextRichTextEditorUc.CbStandard.IsChecked == true,
                               MahnungKopftextRichTextEditorUc.rtfTextControl.Text);
                if (pRefreshReport)
                    RefeshReportWithTextsMahnung();
            }
            catch (Exception exc)
            {
                Common.HandleException(exc);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Creates a dunning main text with the localized defaults, selects it and refreshes the
        /// dunning preview.
        /// </summary>
        private async void MahnungHaupttextNewClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                await NewText(_currentDokumentTypMahnung, DokumentTextTyp.Haupttext, MahnungHaupttextRichTextEditorUc.cbList,
                              SettingsUserControlResource.NeuerHaupttext,
                              SettingsUserControlResource.HaupttextHaupttextHaupttext);
                RefeshReportWithTextsMahnung();
            }
            catch (Exception vExc)
            {
                Common.HandleException(vExc);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Deletes the selected dunning main text after confirmation; a standard text is replaced
        /// by the first remaining one.
        /// </summary>
        private async void MahnungHaupttextDeleteClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                await DeleteText(MahnungHaupttextRichTextEditorUc.cbList, _currentDokumentTypMahnung, DokumentTextTyp.Haupttext, MahnungHaupttextRichTextEditorUc.tbName, MahnungHaupttextRichTextEditorUc);
                RefeshReportWithTextsMahnung();
            }
            catch (Exception vExc)
            {
                Common.HandleException(vExc);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Runs the dunning main-text save with a dunning preview refresh.
        /// </summary>
        private async void MahnungHaupttextStandardClick(object pSender, RoutedEventArgs pE)
        {
             await MahnungHaupttextSaveAndStandard();
        }

        /// <summary>
        /// Saves the selected dunning main text; pRefreshReport controls only the dunning preview
        /// refresh.
        /// </summary>
        private async Task MahnungHaupttextSaveAndStandard(bool pRefreshReport = true)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                await SaveText(MahnungHaupttextRichTextEditorUc.cbList, DokumentTextTyp.Haupttext, MahnungHaupttextRichTextEditorUc.tbName, _currentDokumentTypMahnung, MahnungHaupttextRichTextEditorUc.CbStandard.IsChecked == true, MahnungHaupttextRichTextEditorUc.rtfTextControl.Text);

                if (pRefreshReport)
                    RefeshReportWithTextsMahnung();
            }
            catch (Exception exc)
            {
                Common.HandleException(exc);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Creates a dunning extra text with the localized defaults, selects it and refreshes the
        /// dunning preview.
        /// </summary>
        private async void MahnungExtratextNewClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                await NewText(_currentDokumentTypMahnung, DokumentTextTyp.Extratext, MahnungExtratextRichTextEditorUc.cbList,
                              SettingsUserControlResource.NeuerExtratext,
                              SettingsUserControlResource.ExtratextExtratextExtratext);
                RefeshReportWithTextsMahnung();
            }
            catch (Exception vExc)
            {
                Common.HandleException(vExc);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Deletes the selected dunning extra text after confirmation and refreshes the dunning
        /// preview.
        /// </summary>
        private async void MahnungExtratextDeleteClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                await DeleteText(MahnungExtratextRichTextEditorUc.cbList, _currentDokumentTypMahnung, DokumentTextTyp.Extratext, MahnungExtratextRichTextEditorUc.tbName, MahnungExtratextRichTextEditorUc);
                RefeshReportWithTextsMahnung();
            }
            catch (Exception vExc)
            {
                Common.HandleException(vExc);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Runs the dunning extra-text save with a dunning preview refresh.
        /// </summary>
        private async void MahnungExtratextStandardClick(object pSender, RoutedEventArgs pE)
        {
             await MahnungExtratextSaveAndStandard();
        }

        /// <summary>
        /// Saves the selected dunning extra text from its RTF control under the dunning document
        /// type.
        /// </summary>
        private async Task MahnungExtratextSaveAndStandard(bool pRefreshReport = true)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                await SaveText(MahnungExtratextRichTextEditorUc.cbList, DokumentTextTyp.Extratext, MahnungExtratextRichTextEditorUc.tbName, _currentDokumentTypMahnung, MahnungExtratextRichTextEditorUc.CbStandard.IsChecked == true,
                               MahnungExtratextRichTextEditorUc.rtfTextControl.Text);

                if (pRefreshReport)
                    RefeshReportWithTextsMahnung();
            }
            catch (Exception exc)
            {
                Common.HandleException(exc);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Creates a dunning closing text with the localized defaults, selects it and refreshes the
        /// dunning preview.
        /// </summary>
        private async void MahnungSchlusstextNewClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                await NewText(_currentDokumentTypMahnung, DokumentTextTyp.Schlusstext, MahnungSchlusstextRichTextEditorUc.cbList,
                              SettingsUserControlResource.NeuerSchlusstext,
                              SettingsUserControlResource.SchlusstextSchlusstextSchlusstext);
                RefeshReportWithTextsMahnung();
            }
            catch (Exception vExc)
            {
                Common.HandleException(vExc);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Deletes the selected dunning closing text after confirmation and refreshes the dunning
        /// preview.
        /// </summary>
        private async void MahnungSchlusstextDeleteClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                await DeleteText(MahnungSchlusstextRichTextEditorUc.cbList, _currentDokumentTypMahnung, DokumentTextTyp.Schlusstext, MahnungSchlusstextRichTextEditorUc.tbName, MahnungSchlusstextRichTextEditorUc);
                RefeshReportWithTextsMahnung();
            }
            catch (Exception vExc)
            {
                Common.HandleException(vExc);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Runs the dunning closing-text save with a dunning preview refresh; errors are handled
        /// inside the awaited method.
        /// </summary>
        private async void MahnungSchlusstextStandardClick(object pSender, RoutedEventArgs pE)
        {
            await MahnungSchlusstextSaveAndStandard();
        }

        /// <summary>
        /// Saves the selected dunning closing text; the dunning preview refresh is skipped when
        /// pRefreshReport is false.
        /// </summary>
        private async Task MahnungSchlusstextSaveAndStandard(bool pRefreshReport = true)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                await SaveText(MahnungSchlusstextRichTextEditorUc.cbList, DokumentTextTyp.Schlusstext, MahnungSchlusstextRichTextEditorUc.tbName, _currentDokumentTypMahnung, MahnungSchlusstextRichTextEditorUc.CbStandard.IsChecked == true,
                               MahnungSchlusstextRichTextEditorUc.rtfTextControl.Text);

                if (pRefreshReport)
                    RefeshReportWithTextsMahnung();
            }
            catch (Exception exc)
            {
                Common.HandleException(exc);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }
        #endregion

    }
}
