/*
 * Sends log messages and license usage data to a usage-reporting service through one shared
 * UsageReport object. Init must run first; until it succeeds, LogSync sends nothing and returns
 * false. Each message goes out as a single custom-data entry whose key is the log type, "#", and
 * the caller's key. LogLicenseInfo builds a text from license counters and optional exception
 * details. The async methods run LogSync on the thread pool and return at once, because they are
 * async void and cannot be awaited.
 */
using System;
using System.Threading.Tasks;
using SelroLor.DAL;
using LogicNP.CryptoLicensing;

namespace SelroLor.Konfig
{
    public static class UsageReporter
    {
        #region Variables

        /// <summary>
        /// This is null until Init succeeds. Each Init call replaces it. Every send reuses and
        /// mutates this one object.
        /// </summary>
        private static UsageReport _usageReporter;

        public enum LogType
        {
            LI,
            LIEx,
            Ex,
            I
        }

        #endregion

        #region Log License Info

        /// <summary>
        /// Logs the license information
        /// </summary>
        public static void LogLicenseInfo(string pKey, CryptoLicense pLicense, Exception pInfoEx = null)
        {
            LogType vType = LogType.LI;
            string vLoggingString = "";

            // With neither a license nor an exception, an empty string is still sent under type
            // LI.
            if (pLicense != null)
            {
                // Build the Logging string
                vLoggingString += "CurrentExecutions: " + pLicense.CurrentExecutions + " # " +
                                  "CurrentUniqueUsageDays: " + pLicense.CurrentUniqueUsageDays + " # " +
                                  "DateLastUsed: " + pLicense.DateLastUsed;
            }

            if (pInfoEx != null)
            {
                // The exception text is appended directly after the counters without a separator,
                // and the type changes to LIEx.
                vLoggingString += Konfig.Common.CreateExceptionMessage(pInfoEx);
                vType = LogType.LIEx;
            }

            // Send it to server
            LogSync(pKey, vLoggingString, vType);
        }

        #endregion

        #region Log Async

        /// <summary>
        /// Logs an exception async
        /// </summary>
        public static async void LogExceptionAsync(Exception pInfoEx, string pDetails = null)
        {
            // Task.Run keeps the network send off the calling thread. LogSync catches its own
            // exceptions, so the send does not throw back into the async void method.
            await Task.Run(() =>
            {
                LogType vType = LogType.Ex;

                // Build the Logging string
                string vLoggingString = Common.BuildExceptionMessage(pInfoEx, pDetails);

                // Send it to server
                LogSync(pInfoEx?.GetType().ToString(), vLoggingString, vType);
            });
        }

        /// <summary>
        /// Writes a message async
        /// </summary>
        public static async void LogInfoAsync(string pKey, string pDetails, LogType pType = LogType.I)
        {
            await Task.Run(() =>
            {
                LogType vType = pType;

                // Send it to server
                LogSync(pKey, pDetails, vType);
            });
        }

        #endregion

        #region Sync

        /// <summary>
        /// Writes a message sync
        /// </summary>
        public static bool LogSync(string pKey, string pLoggingString, LogType pLogType)
        {
            bool vReturn = false;

            // Before Init, messages are dropped silently.
            if (_usageReporter == null)
            {
                return vReturn;
            }

            try
            {
                // For example, LogType.Ex with key "System.IO.IOException" gives
                // "Ex#System.IO.IOException".
                string vKey = pLogType + "#" + pKey;

                // Clearing first ensures only this message is sent, not entries left from earlier
                // calls.
                _usageReporter.CustomData.Clear();
                _usageReporter.CustomData.Add(vKey, pLoggingString);

                // Send our session info
                _usageReporter.StartTime = DateTime.UtcNow;
                _usageReporter.EndTime = DateTime.UtcNow;

                vReturn = _usageReporter.SendToService();
            }
            catch (Exception vEx)
            {
                // Failures are passed to HandleException and reported as false; they never reach
                // the caller.
                Konfig.Common.HandleException(new Exception("Error SendException", vEx));
                return false;
            }

            return vReturn;
        }

        #endregion

        #region Support

        private static void SetUserName(UsageReport pUsageReport)
        {
            // AppName is used to carry the Windows domain and user name, joined by " - ".
            pUsageReport.AppName = Environment.UserDomainName + " - " + Environment.UserName;
        }

        #endregion


        /// <summary>
        /// If constructing the report throws, _usageReporter keeps its earlier value, so a failed
        /// first Init leaves logging disabled.
        /// </summary>
        public static void Init(CryptoLicense pCryptoLicense)
        {
            try
            {
                // The usage reporter needs to be initialized
                _usageReporter = new UsageReport
                {
                    AssociatedLicense = pCryptoLicense
                };

                // Add AppName to track User
                SetUserName(_usageReporter);
            }
            catch (Exception vEx)
            {
                Konfig.Common.LogException(vEx);
            }
        }
    }
}
