/*
 * Collects a licence serial and owner name, checks the serial against a licence service through
 * CryptoLicensing, and on success saves the licence and user settings and notifies the host. The
 * validate button calls the static ValidateLicence, which writes each outcome message into the
 * TextBlock it is given and returns true only when every check passes. The button then sets
 * ClosedFine and raises LicenceValidated with null args, and, when ShowBackButtonVis is true,
 * opens MainWindow and closes the hosting window. The back button instead opens StartPage. The
 * first successful validation on a setup with the register feature, while registers are not yet in
 * production, also deletes certain stored documents and bookings.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SelroLor.AppDataSettings;
using SelroLor.DAL;
using SelroLor.Konfig;
using SelroLor.LicenseForms;
using SelroLor.SubControls.Localization;
using SelroLor.Windows;
using LogicNP.CryptoLicensing;

namespace SelroLor.SubControls
{
    /// <summary>
    /// Interaction logic for EnterLicenceControl.xaml
    /// </summary>
    [SuppressMessage("ReSharper", "ObjectCreationAsStatement", Justification = "<Ausstehend>")]
    public partial class EnterLicenceControl
        : UserControl
    {
        /// <summary>
        /// Set to true on the back path and after a successful validation, before the hosting
        /// window is hidden or closed; nothing in this control resets it to false.
        /// </summary>
        public bool ClosedFine;
        /// <summary>
        /// Raised with null event args, so handlers get no property name.
        /// </summary>
        public event PropertyChangedEventHandler LicenceValidated;

        public EnterLicenceControl()
        {
            InitializeComponent();
        }

        protected virtual void OnLicenceValidated(PropertyChangedEventArgs pE)
        {
            LicenceValidated?.Invoke(this, pE);
        }

        /// <summary>
        /// Defaults to false; when true, a successful validation also opens MainWindow and closes
        /// the window hosting this control.
        /// </summary>
        public static readonly DependencyProperty ShowBackButtonVisProperty
            = DependencyProperty.Register("ShowBackButtonVis", typeof(bool),
                                          typeof(EnterLicenceControl), new PropertyMetadata(false));

        public bool ShowBackButtonVis
        {
            get => (bool)GetValue(ShowBackButtonVisProperty);
            set => SetValue(ShowBackButtonVisProperty, value);
        }

        private void BtnBackClick(object pSender, RoutedEventArgs pE)
        {
            ClosedFine = true;
            // GetWindow returns null when the control is not hosted in a window, hence the
            // null-conditional calls; the old window is hidden first and closed only after
            // StartPage is shown.
            var window = Window.GetWindow(this);
            window?.Hide();

            var startPage = new StartPage();
            startPage.Show();
            window?.Close();
        }

        private void BtnValidateClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                // The wait cursor is cleared in finally, so it is reset on success, on failure and
                // on exception.
                Mouse.OverrideCursor = Cursors.Wait;
                // ValidateLicence writes its own messages into tbErrorMsg and catches its own
                // exceptions, so this catch handles errors from the success path, such as event
                // handlers or opening MainWindow.
                if (ValidateLicence(tbLizenz.Text, tbName.Text, tbErrorMsg))
                {
                    ClosedFine = true;
                    OnLicenceValidated(null);
                    if (ShowBackButtonVis)
                    {
                        var mainWindow = new MainWindow();
                        mainWindow.Show();
                        Window.GetWindow(this)?.Close();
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
        /// Returns true only after the serial is parsed, checked, activated within its limit and
        /// saved; each rejected case sets a message in pTbErrorMsg, while a caught exception goes
        /// to Common.HandleException and returns false without a new message; the licence object is
        /// disposed in finally on every path.
        /// </summary>
        internal static bool ValidateLicence(string pLizenz, string pLizenzOwnerName, TextBlock pTbErrorMsg)
        {
            var license = new CryptoLicense();


            string lSerial;
            SerialValidationResult lSerialResult;
            int maxActivations;

            try
            {
                // Extensions.CleanUp normalises the typed code; an empty result stops here with a
                // prompt, otherwise any old message is cleared.
                lSerial = Extensions.CleanUp(pLizenz);
                if (lSerial == string.Empty)
                {
                    pTbErrorMsg.Text = EnterLicence.BitteGebenSieEinenGültigenLizenzcodeEin;
                    return false;
                }
                else
                {
                    pTbErrorMsg.Text = "";
                }

                // Standard License

                license.ValidationKey = "<license-validation-key>";

                license.LicenseServiceURL = "http://eflic2.solmerel-it.example/service.asmx";
                license.StorageMode = LicenseStorageMode.UserFolder;
                // Serials shorter than five characters are rejected before any service call, e.g.
                // "ABCD" gives UngültigeLizenz; longer ones are logged with the owner name and
                // remaining days first.
                if (lSerial != null && lSerial.Length >= 5)
                {
                    var lLog = "Serial: " + lSerial + " # OwnerName: " + pLizenzOwnerName + " # RemainingDay: " +
                               VersionSettings.RemainingDay;
                    UsageReporter.LogInfoAsync("SEVA", lLog, UsageReporter.LogType.LI);
                }
                else
                {
                    pTbErrorMsg.Text = EnterLicence.UngültigeLizenz;
                    return false;
                }

                // GetLicenseFromSerial uses the validation key, service URL and storage mode set
                // above; MaxActivations is read from the licence right after.
                lSerialResult = license.GetLicenseFromSerial(lSerial);
                maxActivations = license.MaxActivations;

                // Display serial validation results.
                switch (lSerialResult)
                {
                    // Only OK continues past the switch; every other result sets a message and
                    // returns false.
                    case SerialValidationResult.OK:
                        pTbErrorMsg.Text = EnterLicence.LizenzErfolgreichFreigeschalten;
                        break;

                    // A REST exception is reported first, then an internal verification exception,
                    // and only when neither exists are all status exceptions collected, shown and
                    // logged.
                    case SerialValidationResult.OtherError:
                        // see if there's an internal exception from the request
                        var restExceptions = license.GetStatusException(LicenseStatus.RestExceptionOccurred);
                        if (restExceptions != null)
                        {
                            pTbErrorMsg.Text =
                                $"{EnterLicence.ValidierungFehlgeschlagen}\n{restExceptions.Message}";
                            return false;
                        }

                        // see if there's an internal exception from the validation
                        var viExceptions = license.GetStatusException(LicenseStatus.VerifyInternalException);
                        if (viExceptions != null)
                        {
                            pTbErrorMsg.Text =
                                $"{EnterLicence.DieserKeyIstNichtGültig}\n{viExceptions.Message}";
                            return false;
                        }

                        var lError = GetAllStatusExceptions(license);
                        pTbErrorMsg.Text =
                            $"{EnterLicence.FehlerhafterKeyGrund}\n{lError}";
                        UsageReporter.LogInfoAsync("SEFA", lError, UsageReporter.LogType.LI);

                        return false;

                    case SerialValidationResult.VerifySignatureFailed:
                        pTbErrorMsg.Text = EnterLicence.DieserKeyHatDasFalscheFormat;
                        return false;

                    default:
                        pTbErrorMsg.Text = EnterLicence.FalschesSerialValidationResult;
                        return false;
                }

                // Check if trial has expired
                if (license.Status == LicenseStatus.TrialExpired)
                {
                    // trial expired
                    var lErMsg = EnterLicence.TestzeitraumAbgelaufen;
                    // A licence whose trial has ended is refused here even though its serial
                    // passed the signature check.
                    pTbErrorMsg.Text = lErMsg;
                    UsageReporter.LogLicenseInfo("SEUA", license);
                    return false;
                }

                // Activate license
                if (license.Status != LicenseStatus.OK)
                {
                    // A failed connection to the licence server gets its own network message.
                    if (license.Status == LicenseStatus.WebExceptionOccurred &&
                        lSerialResult != SerialValidationResult.OtherError)
                    {
                        pTbErrorMsg.Text =
                            EnterLicence
                                .KeineVerbindungZumLizenzserverBitteÜberprüfenSieIhrNetzwerkFirewallProxyserver;
                        return false;
                    }

                    // A deactivated machine status gets the already-used message.
                    if (license.Status == LicenseStatus.MachineDeactivated)
                    {
                        pTbErrorMsg.Text =
                            EnterLicence
                                .DieserKeyWurdeBereitsVerwendetOderWurdeDeaktiviertBitteKontaktierenSieDenSupportVonSolmeRelIT;
                        return false;
                    }

                    // Any other non-OK status is shown as status and exception formatted into one
                    // message and logged together with the licence.
                    var ex = license.GetStatusException(license.Status);
                    var lErrorMsg =
                        string.Format(EnterLicence.FehlerBeiAktivierungStatus0Exception1, license.Status.ToNullString(),
                                      ex.ToNullString());
                    pTbErrorMsg.Text = lErrorMsg;
                    UsageReporter.LogLicenseInfo("SENV", license, ex);
                    return false;
                }

                var licenseLimit = license.GetCurrentActivationCount();

                // Only a current activation count above MaxActivations fails; with a maximum of 3,
                // a count of 3 gives 0 and passes, while 4 gives -1 and shows 4 and 3 in the
                // message.
                if (maxActivations - licenseLimit < 0)
                {
                    var lErrorMsg = string.Format(EnterLicence.DieLizenzWurdeBereits0MalAktiviertMaximalSind1AktivierungenMöglich,
                                                  licenseLimit, maxActivations);
                    pTbErrorMsg.Text = lErrorMsg;
                    UsageReporter.LogInfoAsync("SEMA", lErrorMsg, UsageReporter.LogType.LI);
                    return false;
                }

                license.StorageMode = LicenseStorageMode.UserFolder;
                // The licence is saved only after all checks pass, and the serial and owner name
                // are stored in UserSettings right after.
                license.Save();

                // Save usersetting
                UserSettings.Serial = lSerial;
                UserSettings.OwnerName = pLizenzOwnerName;
                UserSettings.Save();

                var log = "Serial: " + lSerial + " # OwnerName: " + pLizenzOwnerName + " # RemainingDay: " +
                          VersionSettings.RemainingDay;
                UsageReporter.LogInfoAsync("SESA", log, UsageReporter.LogType.LI);


                // Testversion ?
                VersionSettings.CheckFeatures(license);

                // The feature flags are set from the validated licence by CheckFeatures just
                // before this success message.
                pTbErrorMsg.Text = EnterLicence.LizenzWurdeErfolgreichValidiert;

                // Runs only while registers are not marked as in production and the edition has
                // the register feature; since RegKassenInProduction is set to true below, later
                // validations skip this block.
                if (AppSettings.RegKassenInProduction == false && VersionSettings.HasKasse)
                {
                    // Documents of type 15 are only collected inside the context and deleted
                    // afterwards through DokumentDal.Delete, after the context is disposed.
                    var lDokRemove = new List<Dokument>();
                    using (var lContext = new DbDal())
                    {
                        foreach (var lDoc in lContext.Dokumente.Where(x => x.Typ == 15))
                        {
                            lDokRemove.Add(lDoc);
                        }

                        // Bookings of types 14 to 17 are removed directly through the context and
                        // committed by SaveChanges.
                        foreach (var lBuchung in lContext.Buchungen.Where(x => x.Typ == 15 || x.Typ == 14 || x.Typ == 17 || x.Typ == 16))
                        {
                            lContext.Buchungen.Remove(lBuchung);
                        }

                        lContext.SaveChanges();
                    }

                    DokumentDal.Delete(lDokRemove.ToArray());
                    // The register number restarts at 1, the settings are saved, and AppData.Load
                    // then reloads application data after the change.
                    AppSettings.RegistrierkasseNummer = 1;
                    AppSettings.RegKassenInProduction = true;
                    AppSettings.Save();
                    AppData.Load();
                }



                return true;
            }
            catch (Exception e)
            {
                Common.HandleException(e);
                return false;
            }
            finally
            {
                license.Dispose();
            }
        }

        /// <summary>
        /// Walks every LicenseStatus value and appends a line break, the status name, another line
        /// break and the message for each stored exception; returns an empty string when there are
        /// none, so a non-empty result starts with a line break.
        /// </summary>
        private static string GetAllStatusExceptions(CryptoLicense pLicense)
        {
            var str = string.Empty;
            foreach (LicenseStatus val in Enum.GetValues(typeof(LicenseStatus)))
            {
                var statusException = pLicense.GetStatusException(val);
                if (statusException != null)
                    str = str + "\n" + val + ":\n" + statusException.Message;
            }

            return str;
        }

        private void PurchaseLicenceClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                // UseShellExecute lets the shell open the shop URL with the default handler
                // instead of starting it as an executable.
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("https://www.solmerel-it.example/shop?utm_source=selrolor&utm_medium=exe&utm_campaign=shop") { UseShellExecute = true });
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

        private void UserControlLoaded(object pSender, RoutedEventArgs pE)
        {
            // Only the owner name is pre-filled from saved settings; the serial box starts empty.
            tbName.Text = UserSettings.OwnerName;
        }
    }
}
