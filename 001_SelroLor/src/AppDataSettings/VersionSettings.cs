/*
 * Holds the licensed edition and its feature flags as static state: CheckFeatures derives Version,
 * RemainingDay and the Has… flags from a CryptoLicense and then calls UserSettings.Refresh,
 * because many UserSettings getters combine their stored value with these flags. HasPremium,
 * HasUltimate, IsDemo and VersionText are computed from Version on each read, and the Version
 * setter announces the last two. The other helpers pick the window shown at start, read the build
 * time from the assembly file's PE header, fetch the published version from a web page and decide
 * whether to open the update window.
 */
#region

using System;
using System.IO;
using System.Net;
using System.Reflection;
using System.Windows;
using ErikEJ.SqlCe;
using LogicNP.CryptoLicensing;
using LogicNP.CryptoLicensing.Extensions;
using SelroLor.Konfig;
using SelroLor.Windows;

#endregion

namespace SelroLor.AppDataSettings
{
    public class VersionSettings
    {
        #region

        /// <summary>
        /// Starts at 0, so a Demo edition shows an empty VersionText until CheckFeatures stores the
        /// licence's remaining days.
        /// </summary>
        private static int _remainingDays = 0;
        private static VersionCodes _version;

        /// <summary>
        /// Works like the UserSettings helper: called without an argument, CallerMemberName
        /// supplies the calling property's name, as in the RemainingDay and Version setters.
        /// </summary>
        private static void NotifyStaticPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string pPropertyName = null)
        {
            StaticPropertyChanged?.Invoke(null, new System.ComponentModel.PropertyChangedEventArgs(pPropertyName));
        }

        private static void SetValue(int pValue, [System.Runtime.CompilerServices.CallerMemberName] string pPropertyName = null)
        {
        }

        private static int GetValue(int pDefaultValue, [System.Runtime.CompilerServices.CallerMemberName] string pPropertyName = null)
        {
            return pDefaultValue;
        }

        private static void SetValue(VersionCodes pValue, [System.Runtime.CompilerServices.CallerMemberName] string pPropertyName = null)
        {
        }

        private static VersionCodes GetValue(VersionCodes pDefaultValue, [System.Runtime.CompilerServices.CallerMemberName] string pPropertyName = null)
        {
            return pDefaultValue;
        }

        public static event System.EventHandler<System.ComponentModel.PropertyChangedEventArgs> StaticPropertyChanged;

        public static int RemainingDay
        {
            get { return _remainingDays; }
            set
            {
                _remainingDays = value;
                NotifyStaticPropertyChanged();
            }
        }

        public static VersionCodes Version
        {
            get { return _version; }
            set
            {
                _version = value;
                NotifyStaticPropertyChanged();
                // VersionText and IsDemo are derived from Version, so their listeners are told as
                // well.
                NotifyStaticPropertyChanged("VersionText");
                NotifyStaticPropertyChanged("IsDemo");
            }
        }

        public static bool IsDemo
        {
            get { return Version == VersionCodes.Demo; }
        }

        public static string VersionText
        {
            get
            {
                // For example, Demo with RemainingDay 12 gives "Demo 12", Demo with 0 or 30 gives
                // an empty string, and any other edition gives its enum name.
                if (Version == VersionCodes.Demo)
                    if (RemainingDay > 0 && RemainingDay < 30)
                        return $"Demo {RemainingDay}";
                    else
                        return string.Empty;
                return Version.ToString();
            }
        }

        public static string VersionNumber
        {
            get { return Helpers.GetVersion().ToString();; }
        }

        public static bool HasKasse { get; set; }
        public static bool HasAmazon { get; set; }

        public static bool HasRechnungsKreis { get; set; }

        public static bool HasPremium
        {
            // Demo counts as having every tier, here and in HasUltimate.
            get { return Version == VersionCodes.Demo || Version == VersionCodes.Premium || Version == VersionCodes.Ultimate; }
        }

        public static bool HasUltimate
        {
            get { return Version == VersionCodes.Demo || Version == VersionCodes.Ultimate; }
        }

        #endregion
        #region License 

        public static void CheckFeatures(CryptoLicense pLicense)
        {
            // The order matters: the evaluation check sets Demo first, then the else-if chain lets
            // the first edition feature found override it; if none is present, Version keeps its
            // earlier value.
            RemainingDay = pLicense.RemainingUsageDays;
            if (pLicense.IsEvaluationLicense())
                Version = VersionCodes.Demo;
            if (pLicense.IsFeaturePresent(LicenseFeatures.Feature1))
                Version = VersionCodes.Standard;
            else if (pLicense.IsFeaturePresent(LicenseFeatures.Feature2))
                Version = VersionCodes.Premium;
            else if (pLicense.IsFeaturePresent(LicenseFeatures.Feature3))
                Version = VersionCodes.Ultimate;
            // Computed after Version is final, so IsDemo reflects any overriding edition; demo
            // mode unlocks invoice series and the register here, while HasAmazon needs its feature
            // in every case.
            HasRechnungsKreis = pLicense.IsFeaturePresent(LicenseFeatures.Feature4) || IsDemo;
            HasKasse = pLicense.IsFeaturePresent(LicenseFeatures.Feature5) || IsDemo;
            HasAmazon = pLicense.IsFeaturePresent(LicenseFeatures.Feature6);

            // The licence-gated UserSettings getters read these flags, so they are announced again
            // only after all flags are set.
            UserSettings.Refresh();
        }

        /// <summary>
        /// The window the program opens after start: an expired trial leads to DemoExpiredWindow;
        /// no valid licence, or a first run whose setup is not yet done, to the StartPage (licence
        /// or setup); else the main window.
        /// </summary>
        public static StartWindow GetStartWindow(LicenseStatus pStatus, bool pStartedFirstTime)
        {
            if (pStatus == LicenseStatus.TrialExpired)
                return StartWindow.DemoExpiredWindow;
            // Reached for any status other than OK, and for OK when pStartedFirstTime is false;
            // only OK together with true gives MainWindow.
            if (pStatus != LicenseStatus.OK || !pStartedFirstTime)
                return StartWindow.StartPage;
            return StartWindow.MainWindow;
        }

        public enum StartWindow
        {
            DemoExpiredWindow,
            StartPage,
            MainWindow
        }

        #endregion
        #region Version   

        public static DateTime RetrieveLinkerTimestamp()
        {
            // GetCallingAssembly returns the caller's assembly, which may differ from the
            // executing assembly that GetAssemblyVersion reports.
            string filePath = Assembly.GetCallingAssembly().Location;
            const int cPeHeaderOffset = 60;
            const int cLinkerTimestampOffset = 8;
            // Only the first 2048 bytes are read, so the header fields used below must lie within
            // them.
            byte[] b = new byte[2048];
            Stream s = null;

            try
            {
                s = new FileStream(filePath, FileMode.Open, FileAccess.Read);
                s.Read(b, 0, 2048);
            }
            finally
            {
                if (s != null)
                {
                    s.Close();
                }
            }

            // Offset 60 of the DOS header holds the file position of the PE header; the COFF
            // timestamp lies 8 bytes after it, past the signature, machine and section-count
            // fields, and counts seconds since 1970 in UTC.
            int i = BitConverter.ToInt32(b, cPeHeaderOffset);
            int secondsSince1970 = BitConverter.ToInt32(b, i + cLinkerTimestampOffset);
            DateTime dt = new DateTime(1970, 1, 1, 0, 0, 0);
            dt = dt.AddSeconds(secondsSince1970);
            // Adds the hours part of the local UTC offset at that moment to turn the UTC time into
            // local time.
            dt = dt.AddHours(TimeZone.CurrentTimeZone.GetUtcOffset(dt).Hours);
            return dt;
        }

        public static Version GetAssemblyVersion()
        {
            return System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
        }

        public static Version GetInternetVersion()
        {            
            try
            {
                // ReadUrl returns an empty string on failure, which the check below treats as no
                // version.
                string html = ReadUrl("https://www.software-vendor.example/download");
                Version returnVersion = null;
                if (html != string.Empty)
                {
                    // The second marker is tried only when the first is absent.
                    returnVersion = InternetVersion(html, "Hier SolmeRel CyriVel 2 (");
                    if (returnVersion == null)
                    {
                        returnVersion = InternetVersion(html, "Hier CyriVel 2 (");
                    }

                }
                
                return returnVersion;
            }
            catch (Exception ex)
            {
                // Any error, including a malformed version text, goes to Common.HandleException
                // and yields null.
                Common.HandleException(ex);
                return null;
            }            
        }

        private static Version InternetVersion(string pHtml, string pSearchString)
        {
            int pos = pHtml.IndexOf(pSearchString);
            Version returnVersion = null;
            if (pos > 0)
            {
                // For example, if the page contains the marker followed by "2.3.1)", the text
                // between the marker's end and the first ')' after it is "2.3.1", which becomes
                // Version 2.3.1.
                string sub = pHtml.Substring(pos);
                var posEN = sub.IndexOf(")");
                returnVersion = new Version(sub.Substring(pSearchString.Length, posEN - pSearchString.Length));
            }
            return returnVersion;
        }


        public static string ReadUrl(string pUrl)
        {
            Stream objStream = null;
            StreamReader r = null;
            try
            {
                var vResponse = WebRequest.Create(pUrl).GetResponse();
                objStream = vResponse.GetResponseStream();
                if (objStream != null)
                {
                    r = new StreamReader(objStream);
                }

                if (r != null)
                {                    
                    return r.ReadToEnd();
                }
                return string.Empty;
            }
            catch (Exception ex)
            {
                // Errors are handled here and returned as an empty string, so callers cannot tell
                // a failure from an empty page.
                Common.HandleException(ex);
                return string.Empty;
            }
            finally
            {
                // The reader is closed before the stream it wraps.
                if (r != null)
                    r.Close();
                if (objStream != null)
                    objStream.Close();
            }
        }

        public static void ShowUpdateWindow(Window pOwnerWindow, Version pInternetVersion, bool pOpenWindow)
        {
            try
            {
                Version check = GetAssemblyVersion();
                // Opens when no online version is known, when pOpenWindow forces it, or when the
                // online version is newer and the edition is either not Demo or Demo with fewer
                // than 28 days left. For example, with local 2.0, online 2.1 and Demo with 29
                // days, nothing opens; with 10 days left, the window opens.
                if (pInternetVersion == null || pOpenWindow ||
                    (check < pInternetVersion && Version == VersionCodes.Demo && RemainingDay < 28) ||
                    (check < pInternetVersion && Version != VersionCodes.Demo))
                {
                    var updateWindow = new UpdateWindow();
                    // ShowDialog blocks until the window is closed.
                    updateWindow.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                Common.HandleException(ex, true);
            }
        }

        #endregion
    }
}
