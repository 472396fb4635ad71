/*
 * Runs the first-start setup page where the user picks a country, small-business status, tax
 * rates, currency and gross or net prices, and turns those choices into stored application and
 * user settings. Loading preselects a country from the thread culture, and the country and
 * small-business handlers then enable only the rate and currency editors that apply. The continue
 * handler optionally restores sample data, writes country-specific company defaults and
 * chart-of-accounts names, saves, applies rates and currency through SetCulture, and opens the
 * next setup page. Closing the page any other way than through its two buttons ends the process.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using DevExpress.Xpf.Editors.Settings;
using SelroLor.AppDataSettings;
using SelroLor.Konfig;

namespace SelroLor.LicenseForms
{
    public partial class KonfigPage
    {
        #region Instance Construction

        internal KonfigPage()
        {
            InitializeComponent();

            Closed += StartPage_Closed;
        }

        #endregion Instance Construction

        #region Private Instance Methods

        /// <summary>
        /// Both buttons set _closedFine before closing, so only a close that does not come from
        /// them, such as the window's own close button, reaches Environment.Exit and ends the
        /// process.
        /// </summary>
        private void StartPage_Closed(object pSender, EventArgs pE)
        {
            if (!_closedFine)
            {
                Environment.Exit(0);
            }
        }

        private void PageLoaded(object pSender, RoutedEventArgs pE)
        {
            try
            {
                // IsReady is set before the radio buttons are checked, so RbLandChecked is no
                // longer skipped by its guard, and the explicit call below then applies the enable
                // rules once for the preselected country.
                IsReady = true;
                var culture = Thread.CurrentThread.CurrentCulture;
                // The culture name picks the country: "de-AT" selects Austria, "de-CH" selects
                // Switzerland, and every other name, for example "en-US" or "de-DE", falls back to
                // Germany.
                if (culture.Name.StartsWith("de-AT"))
                {
                    rbAustria.IsChecked = true;
                }
                else if (culture.Name.StartsWith("de-CH"))
                {
                    rbSchweiz.IsChecked = true;
                }
                else
                {
                    rbDeutschland.IsChecked = true;
                }

                RbLandChecked(pSender, pE);
            }
            catch (Exception e)
            {
                Common.HandleException(e);
            }
            finally
            {
                // Clears any override cursor even when setup fails, so the pointer is not left
                // changed.
                Mouse.OverrideCursor = null;
            }
        }

        private async void BtnWeiterClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                // Set first so that the Close at the end does not trigger the exit in
                // StartPage_Closed.
                _closedFine = true;
                Mouse.OverrideCursor = Cursors.Wait;

                if (rbBeispieldaten.IsChecked.GetValueOrDefault(false))
                {
                    await ZipHelper.ExtractZipFromBackup("Sicherung Mustermann.zip");
                }

                // A backup is made only when the flag is already true before this run, that is on
                // a repeated setup; the flag is set just below, so a first run skips the backup.
                if (AppSettings.StartedFirstTime)
                {
                    await ZipHelper.MakeBackup(GetWindow(this), true, true);
                }

                AppSettings.StartedFirstTime = true;

                // This text is only a first value: the Germany and Switzerland branches below
                // overwrite it, so it stays only for Austria and other countries.
                if (chkKleinunternehmer.IsChecked.GetValueOrDefault(false))
                {
                    AppSettings.VerrechneUst = false;
                    AppSettings.UStBefreiungText = "Umsatzsteuerbefreiung gemäß §6 UStG.";
                }
                else
                {
                    AppSettings.UStBefreiungText = "Umsatzsteuerbefreiung gemäß §7 UStG.";
                    AppSettings.VerrechneUst = true;
                }

                // Switzerland points all four template paths at the Swiss template; every other
                // country strips "-Schweiz" from the current paths, so "Vorlage-Schweiz.repx"
                // becomes "Vorlage.repx", and deletes the Swiss template file.
                if (rbSchweiz.IsChecked.GetValueOrDefault(false))
                {
                    AppSettings.AngebotVorlagePfad = "Vorlage-Schweiz.repx";
                    AppSettings.RechnungVorlagePfad = "Vorlage-Schweiz.repx";
                    AppSettings.AuftragVorlagePfad = "Vorlage-Schweiz.repx";
                    AppSettings.GutschriftVorlagePfad = "Vorlage-Schweiz.repx";
                }
                else
                {
                    AppSettings.AngebotVorlagePfad =
                        AppSettings.AngebotVorlagePfad.Replace("-Schweiz", "");
                    AppSettings.RechnungVorlagePfad =
                        AppSettings.RechnungVorlagePfad.Replace("-Schweiz", "");
                    AppSettings.AuftragVorlagePfad =
                        AppSettings.AuftragVorlagePfad.Replace("-Schweiz", "");
                    AppSettings.GutschriftVorlagePfad =
                        AppSettings.GutschriftVorlagePfad.Replace("-Schweiz", "");
                    try
                    {
                        File.Delete(
                            Extensions.GetVorlagenPath(
                                "Vorlage-Schweiz.repx"));
                    }
                    catch (Exception e)
                    {
                        // A failed delete is reported but does not stop the setup.
                        Common.HandleException(e);
                    }
                }

                // Only Germany and Austria unpack a chart of accounts; Switzerland and other
                // countries get none here.
                if (rbDeutschland.IsChecked.GetValueOrDefault(false))
                {
                    ZipHelper.ExtractZip(Extensions.GetImportBeispielPath("") +
                                         "Kontenplan-Deutschland.zip");
                    // Replaces the text chosen above: a German small business gets §19 and any
                    // other German business gets §4.
                    AppSettings.UStBefreiungText =
                        chkKleinunternehmer.IsChecked.GetValueOrDefault(false)
                            ? "Umsatzsteuerbefreiung gemäß §19 UStG."
                            : "Umsatzsteuerbefreiung gemäß §4 UStG.";
                    AppSettings.MandantLand = "Deutschland";
                }
                else if (rbAustria.IsChecked.GetValueOrDefault(false))
                {
                    ZipHelper.ExtractZip(Extensions.GetImportBeispielPath("") +
                                         "Kontenplan-Österreich.zip");
                }

                if (rbDeutschland.IsChecked.GetValueOrDefault(false))
                {
                    AppSettings.MandantUid = "DE123456789";
                    AppSettings.MandantPlz = "10115";
                    AppSettings.MandantOrt = "Berlin";
                    AppSettings.MandantLand = "Deutschland";
                    AppSettings.MandantTelefon = "+49 1234 456789";
                    AppSettings.MandantIban = "DE491700000122001632";
                    // Builds three semicolon-separated account names from the displayed rates; if
                    // the editors show 0 %, 7 % and 19 %, the result is "Umsatzsteuer 0
                    // %;Umsatzsteuer 7 %;Umsatzsteuer 19 %".
                    AppSettings.KontenplanUmsatzsteuer = "Umsatzsteuer " + rbDe0.DisplayText + ";" +
                                                         "Umsatzsteuer " + rbDe1.DisplayText + ";" +
                                                         "Umsatzsteuer " + rbDe2.DisplayText;
                    AppSettings.KontenplanErtragskonto = "Umsatzerlöse " + rbDe0.DisplayText + ";" +
                                                         "Umsatzerlöse " + rbDe1.DisplayText + ";" +
                                                         "Umsatzerlöse " + rbDe2.DisplayText;
                }
                if (rbAustria.IsChecked.GetValueOrDefault(false))
                {
                    AppSettings.MandantUid = "ATU12345678";
                    AppSettings.MandantPlz = "5020";
                    AppSettings.MandantOrt = "Salzburg";
                    AppSettings.MandantLand = "Österreich";
                    AppSettings.MandantTelefon = "+43 1234 123456";
                    AppSettings.MandantIban = "AT491700000122001632";
                    AppSettings.KontenplanUmsatzsteuer = "Umsatzsteuer " + rbAt0.DisplayText + ";" +
                                                         "Umsatzsteuer " + rbAt1.DisplayText + ";" +
                                                         "Umsatzsteuer " + rbAt2.DisplayText;
                    AppSettings.KontenplanErtragskonto = "Umsatzerlöse " + rbAt0.DisplayText + ";" +
                                                         "Umsatzerlöse " + rbAt1.DisplayText + ";" +
                                                         "Umsatzerlöse " + rbAt2.DisplayText;
                }
                if (rbSchweiz.IsChecked.GetValueOrDefault(false))
                {
                    AppSettings.MandantUid = "CHE-999.999.998";
                    AppSettings.MandantPlz = "8027";
                    AppSettings.MandantOrt = "Zürich";
                    AppSettings.MandantLand = "Schweiz";
                    AppSettings.MandantTelefon = "+41 1234 123456";
                    AppSettings.MandantIban = "CH491700000122001632";
                    // Switzerland always uses this text whatever the small-business box says, and
                    // also turns on rounding to the Rappen.
                    AppSettings.UStBefreiungText = "Umsatzsteuerbefreiung gem. Art. 23 Zollgesetz.";
                    AppSettings.RappenRundung = true;
                    AppSettings.KontenplanUmsatzsteuer = "Umsatzsteuer " + rbSw0.DisplayText + ";" +
                                                         "Umsatzsteuer " + rbSw1.DisplayText + ";" +
                                                         "Umsatzsteuer " + rbSw2.DisplayText;
                    AppSettings.KontenplanErtragskonto = "Umsatzerlöse " + rbSw0.DisplayText + ";" +
                                                         "Umsatzerlöse " + rbSw1.DisplayText + ";" +
                                                         "Umsatzerlöse " + rbSw2.DisplayText;
                }
                // Other countries get only the account names; no company defaults are written, so
                // MandantLand and the address country copied from it below keep their earlier
                // values.
                if (rbAndere.IsChecked.GetValueOrDefault(false))
                {
                    AppSettings.KontenplanUmsatzsteuer = "Umsatzsteuer " + rbAn0.DisplayText + ";" +
                                                         "Umsatzsteuer " + rbAn1.DisplayText + ";" +
                                                         "Umsatzsteuer " + rbAn2.DisplayText;
                    AppSettings.KontenplanErtragskonto = "Umsatzerlöse " + rbAn0.DisplayText + ";" +
                                                         "Umsatzerlöse " + rbAn1.DisplayText + ";" +
                                                         "Umsatzerlöse " + rbAn2.DisplayText;
                }

                AppSettings.StartedFirstTime = true;
                AppSettings.LandRichtAdr = AppSettings.MandantLand;

                // Settings are saved here, before SetCulture, so the country choices above are
                // stored even if SetCulture then throws on the currency.
                AppSettings.Save();
                UserSettings.Save();
                var version = Environment.UserDomainName + " - " + Environment.UserName + " - ";
                // ReSharper disable once PossibleNullReferenceException
                version += Environment.OSVersion + " - " + "" + Thread.CurrentThread.CurrentCulture.Name + " - " +
                           (Environment.Is64BitOperatingSystem ? "64" : "32");
                // The call is not awaited, so the page goes on without waiting for the report.
                UsageReporter.LogInfoAsync("UserData", version);

                // When SetCulture throws, the catch below handles the error, Hide and the page
                // switch are not reached, and this page stays open.
                SetCulture();

                // This page is hidden first, the next page is shown, and only then is this page
                // closed, so a window of the application stays open during the switch.
                Hide();

                var page = new Konfig2Page();
                page.Show();
                Close();
            }
            catch (Exception e)
            {
                Common.HandleException(e);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        private void BtnBackClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                _closedFine = true;
                // GetWindow can return null, so both window calls are null-conditional; the start
                // page is still shown in that case.
                var window = GetWindow(this);
                window?.Hide();
                var page = new StartPage();
                page.Show();
                window?.Close();
            }
            catch (Exception e)
            {
                Common.HandleException(e);
            }
        }

        /// <summary>
        /// Checking the small-business box forces net prices and the first rate column as the
        /// default, then locks the rate choice and the price mode; unchecking unlocks the rate
        /// columns but leaves the earlier selections as they are.
        /// </summary>
        private void KleinunternehmerClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                if (chkKleinunternehmer.IsChecked.GetValueOrDefault(false))
                {
                    rbPreiseNetto.IsChecked = true;
                    rbSt0.IsChecked = true;
                    rbSt0.IsEnabled = false;
                    rbSt1.IsEnabled = false;
                    rbSt2.IsEnabled = false;
                }
                else
                {
                    rbSt0.IsEnabled = true;
                    rbSt1.IsEnabled = true;
                    rbSt2.IsEnabled = true;
                }

                rbPreiseBrutto.IsEnabled = !chkKleinunternehmer.IsChecked.GetValueOrDefault(false);
                rbPreiseNetto.IsEnabled = !chkKleinunternehmer.IsChecked.GetValueOrDefault(false);

                // Calls the country rules again so the first rate can be set to zero and the rate
                // editors locked for the new small-business state.
                RbLandChecked(pSender, pE);
            }
            catch (Exception e)
            {
                Common.HandleException(e);
            }
        }

        private void RbLandChecked(object pSender, RoutedEventArgs pE)
        {
            try
            {
                // Returns early until PageLoaded has set IsReady.
                if (!IsReady)
                {
                    return;
                }

                // All editors are disabled first and only those of the checked country are enabled
                // again, so editors of a country that was checked before cannot stay enabled.
                SetEnableAll(false);
                if (rbDeutschland.IsChecked.GetValueOrDefault(false))
                {
                    rbDe3.IsEnabled = true;
                    // In Germany and Austria a small business gets only the currency editor; the
                    // first rate is set to 0 and locked. Switzerland and other countries always
                    // keep all four editors enabled.
                    if (chkKleinunternehmer.IsChecked.GetValueOrDefault(false))
                    {
                        rbDe0.EditValue = 0.0m;
                    }
                    else
                    {
                        rbDe0.IsEnabled = true;
                        rbDe1.IsEnabled = true;
                        rbDe2.IsEnabled = true;
                    }
                }
                else if (rbAustria.IsChecked.GetValueOrDefault(false))
                {
                    rbAt3.IsEnabled = true;
                    if (chkKleinunternehmer.IsChecked.GetValueOrDefault(false))
                    {
                        rbAt0.EditValue = 0.0m;
                    }
                    else
                    {
                        rbAt0.IsEnabled = true;
                        rbAt1.IsEnabled = true;
                        rbAt2.IsEnabled = true;
                    }
                }
                else if (rbSchweiz.IsChecked.GetValueOrDefault(false))
                {
                    rbSw3.IsEnabled = true;
                    rbSw0.IsEnabled = true;
                    rbSw1.IsEnabled = true;
                    rbSw2.IsEnabled = true;
                }
                else if (rbAndere.IsChecked.GetValueOrDefault(false))
                {
                    rbAn3.IsEnabled = true;
                    rbAn0.IsEnabled = true;
                    rbAn1.IsEnabled = true;
                    rbAn2.IsEnabled = true;
                }
            }
            catch (Exception e)
            {
                Common.HandleException(e);
            }
        }

        /// <summary>
        /// Reads rates and currency from the checked country's editors, stores them together with
        /// the default rate and the price mode, and applies the culture; it can throw, and its
        /// caller relies on that to stop leaving the page.
        /// </summary>
        private void SetCulture()
        {
            // "€" stays the currency only when no country radio button is checked.
            var currency = "€";
            if (rbDeutschland.IsChecked.GetValueOrDefault(false))
            {
                currency = rbDe3.Text;
                // Each rate is parsed from the displayed text; when parsing gives no value, the
                // country default is used, for example 0.07 for the second German rate.
                AppSettings.Ust1 = Common.GetDecimalFromPercent(rbDe0.DisplayText).GetValueOrDefault(0.0m);
                AppSettings.Ust2 = Common.GetDecimalFromPercent(rbDe1.DisplayText).GetValueOrDefault(0.07m);
                AppSettings.Ust3 = Common.GetDecimalFromPercent(rbDe2.DisplayText).GetValueOrDefault(0.19m);
            }
            else if (rbAustria.IsChecked.GetValueOrDefault(false))
            {
                currency = rbAt3.Text;
                AppSettings.Ust1 = Common.GetDecimalFromPercent(rbAt0.DisplayText).GetValueOrDefault(0.0m);
                AppSettings.Ust2 = Common.GetDecimalFromPercent(rbAt1.DisplayText).GetValueOrDefault(0.1m);
                AppSettings.Ust3 = Common.GetDecimalFromPercent(rbAt2.DisplayText).GetValueOrDefault(0.2m);
            }
            else if (rbSchweiz.IsChecked.GetValueOrDefault(false))
            {
                currency = rbSw3.Text;
                AppSettings.Ust1 = Common.GetDecimalFromPercent(rbSw0.DisplayText).GetValueOrDefault(0.025m);
                AppSettings.Ust2 = Common.GetDecimalFromPercent(rbSw1.DisplayText).GetValueOrDefault(0.038m);
                AppSettings.Ust3 = Common.GetDecimalFromPercent(rbSw2.DisplayText).GetValueOrDefault(0.08m);
            }
            else if (rbAndere.IsChecked.GetValueOrDefault(false))
            {
                currency = rbAn3.Text;
                AppSettings.Ust1 = Common.GetDecimalFromPercent(rbAn0.DisplayText).GetValueOrDefault(0.0m);
                AppSettings.Ust2 = Common.GetDecimalFromPercent(rbAn1.DisplayText).GetValueOrDefault(0.05m);
                AppSettings.Ust3 = Common.GetDecimalFromPercent(rbAn2.DisplayText).GetValueOrDefault(0.10m);
            }

            // The checked column is the default rate; without a choice, the third (normal) rate.
            AppSettings.StandardUst = rbSt0.IsChecked.GetValueOrDefault(false) ? AppSettings.Ust1
                : rbSt1.IsChecked.GetValueOrDefault(false) ? AppSettings.Ust2 : AppSettings.Ust3;

            try
            {
                AppSettings.Waehrung = currency;
                Common.SetCulture(UserSettings.CurrentLanguage);
            }
            catch (Exception e)
            {
                // The currency error is logged and shown here, then thrown again, so the caller's
                // catch also handles it and the page switch does not happen.
                var exception = new Exception("Die  Währung " + currency + " wird nicht unterstützt.", e);
                Common.HandleException(exception);
                Common.ShowExceptionMessageBox(exception);
                throw exception;
            }

            // The gross or net choice is stored in both user and application settings before the
            // second save.
            UserSettings.ShowStatistikBruttoPreise = rbPreiseBrutto.IsChecked.GetValueOrDefault(false);
            AppSettings.PreiseSindBrutto = rbPreiseBrutto.IsChecked.GetValueOrDefault(false);
            AppSettings.Save();
            UserSettings.Save();
            // This call runs after both saves and names the Konfig namespace's Common explicitly.
            SelroLor.Konfig.Common.SetCulture(UserSettings.CurrentLanguage);
        }

        /// <summary>
        /// Four editors per country: indexes 0 to 2 hold the three rates and index 3 the currency
        /// text that SetCulture reads.
        /// </summary>
        private void SetEnableAll(bool pIsEnabled)
        {
            rbDe0.IsEnabled = pIsEnabled;
            rbDe1.IsEnabled = pIsEnabled;
            rbDe2.IsEnabled = pIsEnabled;
            rbDe3.IsEnabled = pIsEnabled;
            rbAt0.IsEnabled = pIsEnabled;
            rbAt1.IsEnabled = pIsEnabled;
            rbAt2.IsEnabled = pIsEnabled;
            rbAt3.IsEnabled = pIsEnabled;
            rbSw0.IsEnabled = pIsEnabled;
            rbSw1.IsEnabled = pIsEnabled;
            rbSw2.IsEnabled = pIsEnabled;
            rbSw3.IsEnabled = pIsEnabled;
            rbAn0.IsEnabled = pIsEnabled;
            rbAn1.IsEnabled = pIsEnabled;
            rbAn2.IsEnabled = pIsEnabled;
            rbAn3.IsEnabled = pIsEnabled;
        }

        #endregion Private Instance Methods

        #region Instance Fields

        /// <summary>
        /// Stays false until PageLoaded runs, and while false RbLandChecked does nothing.
        /// </summary>
        internal bool IsReady;

        /// <summary>
        /// Becomes true only in the two button handlers and decides whether closing the page ends
        /// the process.
        /// </summary>
        private bool _closedFine;

        #endregion Instance Fields
    }
}
