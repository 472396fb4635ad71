/*
 * Part of the settings screen: it builds the report preview from a generated test document, reacts
 * to tab changes in the docking group, fills the document-text combo boxes and writes the
 * controls' values into AppSettings and UserSettings on save. The _isDirty flag ties the parts
 * together: SetDirty and CheckIfMarkDirty set it, AskSaveChanges checks it before leaving for the
 * home tab, and Save clears it once every step has finished. _currentReport and
 * _currentDokumentTyp hold the preview being shown and its document type, and _allowReportRefresh
 * can block any rebuild. Save runs in a fixed order: it copies control values into the settings,
 * saves the texts, persists both settings stores, applies the culture, refreshes the cache and
 * then the preview.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.Docking.Base;
using SelroLor.AppDataSettings;
using SelroLor.DAL;
using SelroLor.DAL.TestData;
using SelroLor.Konfig;
using SelroLor.Reports;
using SelroLor.Resources.Localization;
using SelroLor.Windows;

namespace SelroLor.UserControls
{
    /// <summary>
    /// Interaktionslogik für SettingsUserControl.xaml
    /// </summary>
    public partial class SettingsUserControl : UserControl
    {
        /// <summary>
        /// Rebuilds the preview for pDokumentTyp from a test document that carries the passed
        /// texts. The new report is written back through the ref parameter, so the caller's field
        /// holds it afterwards. Null texts are passed on to TestDataGenerator.GetDokument
        /// unchanged. Nothing happens while _allowReportRefresh is false.
        /// </summary>
        private void RefreshReport(ref DevExpress.XtraReports.UI.XtraReport pXtraReport, DokumentTyp pDokumentTyp, string pKopftext = null, string pHaupttext = null, string pExtratext = null, string pSchlusstext = null)
        {
            if (!_allowReportRefresh) return;

            Common.Dbg("RefreshReport Start");

            var vDokument = TestDataGenerator.GetDokument(pDokumentTyp, pKopftext, pHaupttext, pExtratext, pSchlusstext);

            // Each call reads a new report instance. The print handlers switch the currency symbol
            // to the one for _currentDokumentTyp while printing and restore the default
            // afterwards.
            pXtraReport = ReportHelper.ReadReport(vDokument.DokumentTyp);
            pXtraReport.BeforePrint += _currentReport_BeforePrint;
            pXtraReport.AfterPrint += _currentReport_AfterPrint;

            // Both calculations run on the test document before it is turned into report data
            // below.
            vDokument.Calc(false);
            vDokument.CalcUStItemList(false);

            // Only for the register document type: Feld4 and Feld2 are filled from
            // RKHelper.DEPLastLine, decoded with RKHelper.RegKassenAes through the QR and OCR
            // decode calls.
            if (pDokumentTyp == DokumentTyp.Registrierkasse)
            {
                vDokument.Feld4 = RKWrapper.DecodeDEPLineForQR(RKHelper.DEPLastLine, RKHelper.RegKassenAes);
                vDokument.Feld2 = RKWrapper.DecodeDEPLineForOCR(RKHelper.DEPLastLine, RKHelper.RegKassenAes);
            }

            // The data source holds exactly one report document, generated from the test document.
            pXtraReport.DataSource = new SelroLor.Reports.DataSources.ReportDokumentDataSource { vDokument.GenerateReportDokument(true) };

            pXtraReport.DisplayName = Helpers.GetDokumentName(pDokumentTyp);
            ReportHelper.SetReportData(vDokument, pXtraReport);

            // If Vorschau is null, the report is still built and assigned, but nothing is
            // displayed and the e-mail part is not refreshed.
            if (Vorschau != null)
            {
                Vorschau.CreateReport(pXtraReport);
                Vorschau.RefreshEmail(vDokument.DokumentTyp);
            }

            Common.Dbg("RefreshReport End");
        }

        private void _currentReport_AfterPrint(object pSender, EventArgs pE)
        {
            Common.SetDefaultWaehrung();
        }

        private void _currentReport_BeforePrint(object pSender, System.Drawing.Printing.PrintEventArgs pE)
        {
            Common.SetCurrentSymbolByWaehrung(_currentDokumentTyp);
        }

        /// <summary>
        /// Passes the current Text of the four editor controls, so the preview shows edits that
        /// have not been saved yet.
        /// </summary>
        private void RefreshReportWithTexts()
        {
            RefreshReport(ref _currentReport, _currentDokumentTyp, KopftextRichTextEditorUc.rtfTextControl.Text, HaupttextRichTextEditorUc.rtfTextControl.Text, ExtratextRichTextEditorUc.rtfTextControl.Text, SchlusstextRichTextEditorUc.rtfTextControl.Text);
        }

        /// <summary>
        /// As an async void event handler, it must handle its own exceptions, so the catch logs
        /// each one and shows it to the user. The finally clears the wait cursor after all awaited
        /// work.
        /// </summary>
        private async void PanelsDocumentGroupSelectedItemChanged(object pSender, SelectedItemChangedEventArgs pE)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;

                if (pSender is DevExpress.Xpf.Docking.DocumentGroup)
                {
                    // Going home detaches the three check box handlers and this handler before
                    // awaiting. While they are detached, check box changes and further tab changes
                    // during the save and reload run none of them. LastSelectedTab keeps the tab
                    // being left. The user is asked about saving first, then all data is reloaded,
                    // then navigation happens.
                    if (Equals(pE.Item, dpHome))
                    {
                        chkCyriVelStandard.EditValueChanged -= chkCyriVelStandard_EditValueChanged;
                        chkCyriVelPremium.EditValueChanged -= chkCyriVelPremium_EditValueChanged;
                        chkCyriVelUltimate.EditValueChanged -= chkCyriVelUltimate_EditValueChanged;
                        panelsDocumentGroup.SelectedItemChanged -= PanelsDocumentGroupSelectedItemChanged;
                        LastSelectedTab = pE.OldItem;

                        await AskSaveChanges();

                        await AppData.RefreshAll();
                        NavigateHome();
                    }
                    else if (Equals(pE.Item, dpMahnungen))
                    {
                        // Entering the dunning tab rebuilds the preview with the dunning texts. If
                        // no level radio button is checked, the payment reminder is checked and
                        // its click handler runs with null arguments, which loads that level.
                        RefeshReportWithTextsMahnung();

                        if (!rbErsteMahnung.IsChecked.GetValueOrDefault()
                            && !rbLetzteMahnung.IsChecked.GetValueOrDefault()
                            && !rbZahlungserinnerung.IsChecked.GetValueOrDefault())
                        {
                            rbZahlungserinnerung.IsChecked = true;
                            RbZahlungserinnerung_OnClick(this, null);
                        }
                    }

                    // This check is independent of the branches above. Leaving the dunning tab,
                    // even for home, rebuilds the normal preview.
                    if (Equals(pE.OldItem, dpMahnungen))
                    {
                        RefreshReportWithTexts();
                    }


                    // The Amazon combo boxes are rebuilt each time that tab is selected.
                    if (Equals(pE.Item, dpAmazonAPI))
                    {
                        UpdateAmazonSelectedTexte();
                    }
                }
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
        /// Lists the texts of _currentDokumentTyp from AppData.DokTextList in the four Amazon combo
        /// boxes. No item is selected automatically and no entries of type Alle are added.
        /// </summary>
        private void UpdateAmazonSelectedTexte()
        {
            DataBindTexte(null, CbAmazonKopftext, _currentDokumentTyp, DokumentTextTyp.Kopftext, AppData.DokTextList, false, false);
            DataBindTexte(null, CbAmazonHaupttext, _currentDokumentTyp, DokumentTextTyp.Haupttext, AppData.DokTextList, false, false);
            DataBindTexte(null, CbAmazonExtratext2, _currentDokumentTyp, DokumentTextTyp.Extratext, AppData.DokTextList, false, false);
            DataBindTexte(null, CbAmazonSchlusstext, _currentDokumentTyp, DokumentTextTyp.Schlusstext, AppData.DokTextList, false, false);
            // The stored choices (text names) are selected again, so that Save keeps them.
            CbAmazonKopftext.SelectedValue = AppSettings.AmazonKopftextValue;
            CbAmazonHaupttext.SelectedValue = AppSettings.AmazonHaupttextValue;
            CbAmazonExtratext2.SelectedValue = AppSettings.AmazonExtratextValue;
            CbAmazonSchlusstext.SelectedValue = AppSettings.AmazonSchlusstextValue;
        }

        /// <summary>
        /// Asks only when _isDirty is set. Yes saves without rebuilding the preview. No reloads
        /// UserSettings and AppSettings, which discards the unsaved edits, and clears the flag. Any
        /// other answer leaves the settings and the flag unchanged.
        /// </summary>
        private async System.Threading.Tasks.Task AskSaveChanges()
        {
            if (_isDirty)
            {
                //Disable wait cursor when message box is shown
                Mouse.OverrideCursor = null;

                var vResult = Konfig.Helpers.GetQuestionSaveResult();
                if (vResult == MessageBoxResult.Yes)
                {
                    await Save(false);
                }
                if (vResult == MessageBoxResult.No)
                {
                    UserSettings.Load();
                    AppSettings.Reload();
                    _isDirty = false;
                }
            }
        }

        /// <summary>
        /// Fills pComboBoxEdit with the texts that match both pDokumentTyp and pTextTyp, sorted by
        /// name. pSource is turned into a list once unless it already is one, so a lazy sequence is
        /// not enumerated again by the second filter. With pAddAlle, texts of type Alle for the
        /// same text type are merged in.
        /// </summary>
        public static void DataBindTexte(Guid? pSelecedItemId,
            ComboBox pComboBoxEdit,
            DokumentTyp pDokumentTyp, DokumentTextTyp pTextTyp,
            IEnumerable<DokText> pSource,
            bool pSetSelecetedItem = true,
            bool pAddAlle = false,
            SubControls.RichTextOrTextBoxEditorUc pRichTextEditorUc = null)
        {
            var vList = pSource as IList<DokText> ?? pSource.ToList();
            List<DokText> vSource;

            vSource = vList.Where(vX => vX.DokumentTyp == (int)pDokumentTyp && vX.TextTyp == (int)pTextTyp).OrderBy(vX => vX.Name).ToList();

            if (pAddAlle)
            {
                var vAlleList = vList.Where(vX => vX.DokumentTyp == (int)DokumentTyp.Alle && vX.TextTyp == (int)pTextTyp).ToList();
                // Union drops entries that DokText's equality treats as duplicates. Example:
                // "Brief" for this type and "Anfang" for Alle give Anfang, Brief. Two entries with
                // the same name are ordered by the integer value of their DokumentTyp.
                vSource = vSource.Union(vAlleList).OrderBy(pX => pX.Name).ThenBy(pX => pX.DokumentTyp).ToList(); //Sort named first and then by document type, because the standard flag should always be the first application wide
            }

            pComboBoxEdit.ItemsSource = vSource;

            if (pSetSelecetedItem)
            {
                // Clearing first makes the next assignment a real change even if the same item was
                // selected before, so selection-change handling runs again. If no entry has the
                // id, Find returns null and nothing stays selected.
                if (pSelecedItemId != null)
                {
                    pComboBoxEdit.SelectedItem = null;
                    pComboBoxEdit.SelectedItem = vSource.Find(pX => pX.ID == pSelecedItemId.Value);
                }
                else
                {
                    // Without an id, selection falls back in steps. [A, B with Standard true]
                    // selects B. [A, B] selects index 0, which is A. An empty list selects nothing
                    // and clears pRichTextEditorUc, if one was given.
                    pComboBoxEdit.SelectedItem = vSource.Find(pX => pX.Standard.GetValueOrDefault());

                    if (pComboBoxEdit.SelectedItem == null)
                    {
                        if (pComboBoxEdit.Items.Cast<DokText>().Any())
                        {
                            pComboBoxEdit.SelectedIndex = 0;
                        }
                        else
                        {
                            pRichTextEditorUc?.ClearControls();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Raises the routed LoadControl event from this control with ControlType.StartControl. The
        /// element that handles the event carries out the navigation.
        /// </summary>
        private void NavigateHome()
        {
            var vEvent = new ShowEventsArgs
            {
                ControlType = ControlType.StartControl,
                RoutedEvent = LoadControl
            };

            RaiseEvent(vEvent);
        }

        private async System.Threading.Tasks.Task Save(bool pRefreshReport = true)
        {
            // Multi-line text boxes are stored with each line break replaced by ";". For example,
            // "4000" and "4010" on two lines become "4000;4010".
            AppSettings.KontenplanAusgaben = tbKontenplanAusgaben.Text.Replace(Environment.NewLine, ";");
            AppSettings.KontenplanAnfangBuchungen = tbKontenplanBuchungen.Text.Replace(Environment.NewLine, ";");
            AppSettings.KontenplanZahlungsmittel = tbKontenplaZahlungsmittel.Text.Replace(Environment.NewLine, ";");
            AppSettings.KontenplanErtragskonto = tbKontenplanErtrag.Text.Replace(Environment.NewLine, ";");
            AppSettings.KontenplanSonstigeErtragskonto = tbKontenplanSonstigerErtrag.Text.Replace(Environment.NewLine, ";");
            AppSettings.KontenplanOffeneForderung = tbKontenplanOffeneForderung.Text.Replace(Environment.NewLine, ";");
            AppSettings.KontenplanGutschrift = tbKontenplanGutschriften.Text.Replace(Environment.NewLine, ";");
            AppSettings.KontenplanVerbindlichkeitGutschrift = tbKontenplanVerbindlichkeitenGutschrift.Text.Replace(Environment.NewLine, ";");
            AppSettings.KontenplanGebühr = tbKontenplanGebühren.Text.Replace(Environment.NewLine, ";");
            AppSettings.KontenplanPrivat = tbKontenplanPrivat.Text.Replace(Environment.NewLine, ";");
            AppSettings.KontenplanVorsteuer = tbKontenplanVorsteuer.Text.Replace(Environment.NewLine, ";");
            AppSettings.KontenplanUmsatzsteuer = tbKontenplanUmsatzsteuer.Text.Replace(Environment.NewLine, ";");
            AppSettings.KontenplanAnzahlungenBestellungen = tbGeleisteteAnzahlungen.Text.Replace(Environment.NewLine, ";");
            AppSettings.KontenplanErtragskontoAusland0Prozent = tbKontenplanErtragskontoAusland0Prozent.Text.Replace(Environment.NewLine, ";");
            AppSettings.KontenplanErtragskontoEu0Prozent = tbKontenplanErtragskontoEu0Prozent.Text.Replace(Environment.NewLine, ";");

            AppSettings.Anrede = tEAndrede.Text.Replace(Environment.NewLine, ";");
            AppSettings.Titel = TeTitel.Text.Replace(Environment.NewLine, ";");
            AppSettings.Zahlungsziel = TeZahlungsziel.Text.Replace(Environment.NewLine, ";");
            AppSettings.PLZ = TePLZ.Text.Replace(Environment.NewLine, ";");
            AppSettings.Ort = TeOrt.Text.Replace(Environment.NewLine, ";");
            AppSettings.Land = TeLand.Text.Replace(Environment.NewLine, ";");
            AppSettings.Gruppe = TeGruppe.Text.Replace(Environment.NewLine, ";");
            AppSettings.Kategorie = TeKategorie.Text.Replace(Environment.NewLine, ";");
            AppSettings.Einheit = TeEinheit.Text.Replace(Environment.NewLine, ";");
            AppSettings.Lieferbedingungen = TeLieferbedingungen.Text.Replace(Environment.NewLine, ";");

            // The two RTF texts are stored after RemoveRtfThemaData. The register number is stored
            // exactly as typed.
            AppSettings.RegistrierkasseKopftext = tbRegistrierkasseKopftext.RtfText.RemoveRtfThemaData();
            AppSettings.RegistrierkasseFusstext = tbRegistrierkasseFusstext.RtfText.RemoveRtfThemaData();
            AppSettings.RegKassenBezahlarten = tbRegKassaBezahlarten.Text.Replace(Environment.NewLine, ";");
            AppSettings.RegKassennummer = tbRegKassennummer.Text;

            // Only the dunning level whose radio button is checked is written.
            SaveMahnungData();

            // The typed language is kept only if it matches the IetfLanguageTag of a known culture
            // exactly, with a case-sensitive string comparison. "de-AT" is kept. Anything else is
            // replaced by the current thread culture's tag.
            if (System.Globalization.CultureInfo.GetCultures(System.Globalization.CultureTypes.AllCultures).Any(pCulture => pCulture.IetfLanguageTag == tbKultur.Text))
            {
                UserSettings.CurrentLanguage = tbKultur.Text;
            }
            else
            {
                UserSettings.CurrentLanguage = System.Threading.Thread.CurrentThread.CurrentCulture.IetfLanguageTag;
            }

            AppSettings.FontName = cbFontName.Text;

            AppSettings.MailPersoenlicheAnrede = cbMailPersoenlicheAnrede2.IsChecked.GetValueOrDefault();
            AppSettings.AnredeDefault = tbAnredeDefault.Text;
            AppSettings.AnredeFrau = tbAnredeFrau.Text;
            AppSettings.AnredeMann = tbAnredeMann.Text;

            AppSettings.VorlagenVerzeichnisPfad = tbVorlagenVerzeichnisPfad.Text;
            AppSettings.SicherungVerzeichnisPfad = tbSicherungVerzeichnisPfad.Text;

            AppSettings.AngebotVorlagePfad = tbAngebotVorlagenPfad.Text;
            AppSettings.RechnungVorlagePfad = tbRechnungVorlagenPfad.Text;
            AppSettings.Rechnung2VorlagePfad = tbRechnung2VorlagenPfad.Text;
            AppSettings.Rechnung3VorlagePfad = tbRechnung3VorlagenPfad.Text;
            AppSettings.Rechnung4VorlagePfad = tbRechnung4VorlagenPfad.Text;
            AppSettings.AuftragVorlagePfad = tbAuftragVorlagenPfad.Text;
            AppSettings.LieferscheinVorlagePfad = tbLieferscheinVorlagenPfad.Text;
            AppSettings.GutschriftVorlagePfad = tbGutschriftVorlagenPfad.Text;
            AppSettings.BestellungVorlagePfad = tbBestellungVorlagenPfad.Text;
            AppSettings.BriefVorlagePfad = tbBriefVorlagenPfad.Text;
            AppSettings.WareneingangVorlagePfad = tbWareneingangVorlagenPfad.Text;

            AppSettings.OffenerAuftragVorlagePfad = tbOffenerAuftragVorlagenPfad.Text;

            // The Amazon choices are stored as the combo boxes' displayed Text.
            AppSettings.AmazonKopftextValue = CbAmazonKopftext.Text;
            AppSettings.AmazonHaupttextValue = CbAmazonHaupttext.Text;
            AppSettings.AmazonExtratextValue = CbAmazonExtratext2.Text;
            AppSettings.AmazonSchlusstextValue = CbAmazonSchlusstext.Text;

            DokTextDal.SetVersionDokText(tbDatenbankVersion.Text);

            // The text saves are awaited one after another, each with false. After them come
            // AppSettings.Save, the list box refresh and UserSettings.Save, and only then is the
            // culture applied.
            await KopftextSaveAndStandard(false);
            await HaupttextSaveAndStandard(false);
            await ExtraTextSaveAndStandard(false);
            await SchlusstextSaveAndStandard(false);
            await EMailSaveAndStandard(false);

            await MahnungKopftextSaveAndStandard(false);
            await MahnungHaupttextSaveAndStandard(false);
            await MahnungExtratextSaveAndStandard(false);
            await MahnungSchlusstextSaveAndStandard(false);
            await MahnungEMailSaveAndStandard(false);

            AppSettings.Save();

            AppSettingsListBoxes.Refresh();

            UserSettings.Save();

            Common.SetCulture(UserSettings.CurrentLanguage);
            await RefreshEinstellungenAndReport(pRefreshReport);

            // This line is reached only if every awaited step completed. If any step throws, the
            // flag stays set and leaving for home asks again.
            _isDirty = false;
        }

        /// <summary>
        /// Save runs with the preview rebuild, which is its default. Exceptions are only logged
        /// here, and no message box is shown.
        /// </summary>
        private async void BtnSaveClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                await Save();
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
        /// The four edit fields are shared by all three dunning levels, so their values go to
        /// whichever level is checked, and to none if no level is checked. The "as" casts store
        /// null for an EditValue of any other type, for example a string in the Frist field.
        /// </summary>
        private void SaveMahnungData()
        {
            if (rbZahlungserinnerung.IsChecked.GetValueOrDefault())
            {
                AppSettings.MahnungZahlungserinnerungBez = tbMahnungBezeichnung.EditValue as string;
                AppSettings.MahnungZahlungserinnerungFrist = tbMahnungFrist.EditValue as int?;
                AppSettings.MahnungZahlungserinnerungZinsen = tbMahnungZinsen.EditValue as decimal?;
                AppSettings.MahnungZahlungserinnerungGebühr = tbMahnungGebühr.EditValue as decimal?;
            }
            else if (rbErsteMahnung.IsChecked.GetValueOrDefault())
            {
                AppSettings.MahnungErsteMahnungBez = tbMahnungBezeichnung.EditValue as string;
                AppSettings.MahnungErsteMahnungFrist = tbMahnungFrist.EditValue as int?;
                AppSettings.MahnungErsteMahnungZinsen = tbMahnungZinsen.EditValue as decimal?;
                AppSettings.MahnungErsteMahnungGebühr = tbMahnungGebühr.EditValue as decimal?;
            }
            else if (rbLetzteMahnung.IsChecked.GetValueOrDefault())
            {
                AppSettings.MahnungLetzteMahnungBez = tbMahnungBezeichnung.EditValue as string;
                AppSettings.MahnungLetzteMahnungFrist = tbMahnungFrist.EditValue as int?;
                AppSettings.MahnungLetzteMahnungZinsen = tbMahnungZinsen.EditValue as decimal?;
                AppSettings.MahnungLetzteMahnungGebühr = tbMahnungGebühr.EditValue as decimal?;
            }
        }

        /// <summary>
        /// Reloads the Einstellung cache. When pRefreshReport is true, it rebuilds the preview that
        /// fits the selected tab: the dunning preview on the dunning tab and the normal one on any
        /// other tab. It then clears the dirty flag.
        /// </summary>
        private async System.Threading.Tasks.Task RefreshEinstellungenAndReport(bool pRefreshReport = true)
        {
            await AppData.RefreshAsync(AppData.CacheToRefresh.Einstellung);

            if (pRefreshReport)
            {
                if (Equals(panelsDocumentGroup.SelectedItem, dpMahnungen))
                {
                    RefeshReportWithTextsMahnung();
                }
                else
                {
                    RefreshReportWithTexts();
                }
            }

            SetDirty(false);
        }

        /// <summary>
        /// Stores the chosen file's raw bytes as AppSettings.Logo. The filter string alternates
        /// description and pattern, giving an image entry and an all-files entry. A failure, such
        /// as an unreadable file, is logged and shown as a bad-format error. SetDirty also runs
        /// when the dialog is cancelled.
        /// </summary>
        private void BtnAddBildClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                var vDialog = new Microsoft.Win32.OpenFileDialog
                {
                    Title = SelroLor.UserControls.Localization.SettingsUserControlResource.BitteWählenSieEinBild,
                    Filter = SelroLor.UserControls.Localization.SettingsUserControlResource.Bilder + " |*.jpg;*.jpeg;*.bmp;*.png;"
                             + "|" + SelroLor.Resources.Localization.Resources.AlleDateien + "|*.*"
                };

                if (vDialog.ShowDialog() == true)
                {
                    AppSettings.Logo = System.IO.File.ReadAllBytes(vDialog.FileName);
                }

                SetDirty();
            }
            catch (Exception ex)
            {
                Common.HandleException(ex);
                Windows.MessageBox.ShowError(SelroLor.UserControls.Localization.ProduktResource.BadFormatLong,
                    SelroLor.UserControls.Localization.ProduktResource.BadFormat);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        private void BtnDeleteBildClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                // The image shows AppSettings.Logo, so clearing the setting clears both.
                AppSettings.Logo = null;
                SetDirty();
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

        private void RtfControlMarkDirty(object pSender, RoutedEventArgs pE)
        {
            CheckIfMarkDirty(pSender);
        }

        /// <summary>
        /// Marks the screen dirty only when the sender is a UIElement that has keyboard focus
        /// within it. Changes made in code while the user is not in that control leave the flag
        /// alone.
        /// </summary>
        private void CheckIfMarkDirty(object pSender)
        {
            if (pSender is UIElement vOut)
            {
                if (vOut.IsKeyboardFocusWithin)
                    SetDirty();
            }
        }

        /// <summary>
        /// With no argument the flag is set; passing false clears it.
        /// </summary>
        private void SetDirty(bool pIsDirty = true)
        {
            _isDirty = pIsDirty;
        }
    }
}
