/*
 * Static extension helpers for the desktop application, in three groups. The first group turns a
 * file name into a full path inside a named folder, either beside the running assembly or set in
 * AppSettings, and creates the folder on demand. Some of these cache the folder in a static field:
 * it is computed on the first call and then reused until the process ends. Other path helpers
 * rebuild and check their folder on every call. The second group converts, formats and tidies
 * strings, numbers, dates and enums. The third group sets properties by reflection, fills [Name]
 * placeholders in text from object properties, and reads values out of ZUGFeRD invoice types.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows;
using SelroLor.AppDataSettings;
using SelroLor.DAL;
using SelroLor.Konfig;
using SelroLor.Resources.Localization;
using SelroLor.Windows;
using SelroLor.Zugferd;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Helpers;
// ReSharper disable UnusedMember.Global

namespace SelroLor
{
    // ReSharper disable once InconsistentNaming
    internal static class Extensions
    {
        #region Fields

        /// <summary>
        /// Cached layout settings folder, ending in a backslash. It stays empty until the first
        /// GetSettingsPath call and is shared by both overloads.
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2109:ReviewVisibleEventHandlers",
            Justification = "Global field defined, ingnore ckeck")]
        private static string _layoutSettingsPath = string.Empty;

        /// <summary>
        /// Cached database folder, ending in a backslash, filled by the first GetDatabasePath call.
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2109:ReviewVisibleEventHandlers",
          Justification = "Global field defined, ingnore ckeck")]
        private static string _databasePath = string.Empty;

        /// <summary>
        /// Cached download folder, filled by the first GetDonwloadPath call and never reset.
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2109:ReviewVisibleEventHandlers",
          Justification = "Global field defined, ingnore ckeck")]
        private static string _downloadPath = string.Empty;

        /// <summary>
        /// Cached work folder, filled by the first GetWorkPath call and never reset.
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2109:ReviewVisibleEventHandlers",
          Justification = "Global field defined, ingnore ckeck")]
        private static string _workPath = string.Empty;

        /// <summary>
        /// Cached ZUGFeRD folder, filled by the first GetZugferdPath call and never reset.
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2109:ReviewVisibleEventHandlers",
          Justification = "Global field defined, ingnore ckeck")]
        private static string _zugferdPath = string.Empty;

        /// <summary>
        /// Cached backup folder for Belege, filled by the first GetBackupBelegePath call and never
        /// reset.
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2109:ReviewVisibleEventHandlers",
          Justification = "Global field defined, ingnore ckeck")]
        private static string _backupBelegePath = string.Empty;

        /// <summary>
        /// Cached directory of the executing assembly, with no trailing backslash. If
        /// GetDirectoryName returns null, the field becomes null rather than empty, so it is not
        /// looked up again.
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2109:ReviewVisibleEventHandlers",
          Justification = "Global field defined, ingnore ckeck")]
        private static string _executingAssemblyPath = string.Empty;

        #endregion

        #region Methods

        /// <summary>
        /// Returns pFileName inside the LayoutSettings folder next to the assembly. The folder
        /// exists check and Create run only on the call that fills the cache. If the folder is
        /// deleted later, it is not recreated.
        /// </summary>
        public static string GetSettingsPath(this string pFileName)
        {
            // An empty field means the path has not been computed yet. This is the only test that
            // triggers computing it and creating the folder.
            if (_layoutSettingsPath == string.Empty)
            {
                _layoutSettingsPath = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + @"\LayoutSettings\";
                var vInfo = new DirectoryInfo(_layoutSettingsPath);
                if (!vInfo.Exists)
                {
                    vInfo.Create();
                }
            }
            // ReSharper disable once AssignNullToNotNullAttribute
            return Path.Combine(_layoutSettingsPath, pFileName);
        }

        /// <summary>
        /// Same folder as the plain overload, but the file name gets a language and control-type
        /// prefix, so each language and control keeps its own layout. For example, with a language
        /// rendering as "en", a control type rendering as "Grid" and "Layout.xml", the result is
        /// "LayoutSettings\en-Grid-Layout.xml".
        /// </summary>
        public static string GetSettingsPath(this string pFileName, UserControls.ControlType pControlType)
        {
            if (_layoutSettingsPath == string.Empty)
            {
                _layoutSettingsPath = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + @"\LayoutSettings\";

                var vInfo = new DirectoryInfo(_layoutSettingsPath);
                if (!vInfo.Exists)
                {
                    vInfo.Create();
                }
            }
            // ReSharper disable once AssignNullToNotNullAttribute
            return Path.Combine(_layoutSettingsPath, $"{UserSettings.CurrentLanguage}-{pControlType}-{pFileName}");
        }

        /// <summary>
        /// Returns pFileName inside the Work folder next to the assembly. The folder is created
        /// once, on the call that fills the cache.
        /// </summary>
        public static string GetWorkPath(this string pFileName)
        {
            if (_workPath == string.Empty)
            {
                _workPath = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + @"\Work\";
                var vInfo = new DirectoryInfo(_workPath);
                if (!vInfo.Exists)
                {
                    vInfo.Create();
                }
            }
            // ReSharper disable once AssignNullToNotNullAttribute
            return Path.Combine(_workPath, pFileName);
        }

        /// <summary>
        /// Returns pFileName inside the Zugferd folder next to the assembly. The folder is created
        /// once, on the first call.
        /// </summary>
        public static string GetZugferdPath(this string pFileName)
        {
            if (_zugferdPath == string.Empty)
            {
                _zugferdPath = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + @"\Zugferd\";
                var vInfo = new DirectoryInfo(_zugferdPath);
                if (!vInfo.Exists)
                {
                    vInfo.Create();
                }
            }
            // ReSharper disable once AssignNullToNotNullAttribute
            return Path.Combine(_zugferdPath, pFileName);
        }

        /// <summary>
        /// Returns pFileName inside the Download folder next to the assembly. The folder is created
        /// once, on the first call.
        /// </summary>
        public static string GetDonwloadPath(this string pFileName)
        {
            if (_downloadPath == string.Empty)
            {
                _downloadPath = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + @"\Download\";
                var vInfo = new DirectoryInfo(_downloadPath);
                if (!vInfo.Exists)
                {
                    vInfo.Create();
                }
            }
            // ReSharper disable once AssignNullToNotNullAttribute
            return Path.Combine(_downloadPath, pFileName);
        }

        /// <summary>
        /// Not cached: the Profile folder path is rebuilt and its existence checked on every call.
        /// </summary>
        public static string GetProfilesPath(this string pFileName)
        {
            var vPath = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + @"\Profile\";
            var vInfo = new DirectoryInfo(vPath);
            if (!vInfo.Exists)
            {
                vInfo.Create();
            }
            // A null, empty or whitespace name returns the folder itself, including its trailing
            // backslash.
            if (string.IsNullOrWhiteSpace(pFileName))
            {
                return vPath;
            }
            // ReSharper disable once AssignNullToNotNullAttribute
            return Path.Combine(vPath, pFileName);
        }

        /// <summary>
        /// Resolves a path in the Belege folder. AppSettings.BelegeVerzeichnis wins when it is set;
        /// otherwise the default from Helpers.GetBelgePfad is used. Nothing is cached, so a changed
        /// setting takes effect on the next call.
        /// </summary>
        public static string GetBelgePath(this string pFileName)
        {
            string vDirPath = Helpers.GetBelgePfad();

            if (!string.IsNullOrWhiteSpace(AppSettings.BelegeVerzeichnis))
            {
                vDirPath = AppSettings.BelegeVerzeichnis;
            }

            // Adds a trailing backslash so the whitespace-name branch below returns a folder path
            // that ends in a separator.
            if(!vDirPath.EndsWith("\\"))
            {
                vDirPath += "\\";
            }

            var vInfo = new DirectoryInfo(vDirPath);
            if (!vInfo.Exists)
            {
                try
                {
                    vInfo.Create();
                }
                catch (Exception vE)
                {
                    // If the configured folder cannot be created, the user sees the folder name, a
                    // hint about read and write permissions, and the exception text.
                    Windows.MessageBox.ShowError(string.Format(Resources.Localization.Resources.FehlerBeimZugriffAuf0, vDirPath) + "\n\n" +
                                         Resources.Localization.Resources.ÜberprüfenSieIhreSchreibUndLeserechte + "\n\n" +
                                         vE.Message.ToNullString(), Resources.Localization.Resources.FehlerBeimZugriff);

                    // Falls back to the default Belege folder after the error. That folder is
                    // neither checked nor created here, and no trailing backslash is added.
                    return Path.Combine(Helpers.GetBelgePfad(), pFileName);
                }
            }

            if (string.IsNullOrWhiteSpace(pFileName))
            {
                return vDirPath;
            }

            return Path.Combine(vDirPath, pFileName);
        }


        /// <summary>
        /// Resolves an attachment path: the configured AppSettings.AttachmentsFolder if set,
        /// otherwise Helpers.GetAttachmentsPfad. Unlike GetBelgePath, it also falls back to the
        /// default folder when the file is missing from the configured one.
        /// </summary>
        public static string GetAttachmentsPath(this string pFileName)
        {
            string vDirPath = Helpers.GetAttachmentsPfad();

            if (!string.IsNullOrWhiteSpace(AppSettings.AttachmentsFolder))
            {
                vDirPath = AppSettings.AttachmentsFolder;
            }

            if(!vDirPath.EndsWith("\\"))
            {
                vDirPath += "\\";
            }

            var vInfo = new DirectoryInfo(vDirPath);
            if (!vInfo.Exists)
            {
                try
                {
                    vInfo.Create();
                }
                catch (Exception vE)
                {
                    Windows.MessageBox.ShowError(string.Format(Resources.Localization.Resources.FehlerBeimZugriffAuf0, vDirPath) + "\n\n" +
                                         Resources.Localization.Resources.ÜberprüfenSieIhreSchreibUndLeserechte + "\n\n" +
                                         vE.Message.ToNullString(), Resources.Localization.Resources.FehlerBeimZugriff);

                    // If the configured folder cannot be created, an error is shown and the
                    // default attachments folder is used instead.
                    return Path.Combine(Helpers.GetAttachmentsPfad(), pFileName);
                }
            }

            if (string.IsNullOrWhiteSpace(pFileName))
            {
                return vDirPath;
            }

            // For a configured folder such as D:\Anhang\, "a.pdf" gives D:\Anhang\a.pdf. If that
            // file does not exist, the default-folder path is returned, whether or not the file
            // exists there.
            var vResult = Path.Combine(vDirPath, pFileName);
            if (!File.Exists(vResult))
            {
                vResult = Path.Combine(Helpers.GetAttachmentsPfad(), pFileName);
            }

            return vResult;
        }

        /// <summary>
        /// The template folder itself, ending in a backslash.
        /// </summary>
        public static string GetVorlagenPath() => GetVorlagenPath(string.Empty);

        /// <summary>
        /// Resolves a template path. AppSettings.VorlagenVerzeichnisPfad overrides the standard
        /// template folder from Helpers. The parameterless overload passes an empty name and so
        /// gets the folder back.
        /// </summary>
        public static string GetVorlagenPath(this string pFileName)
        {
            string vDirPath = Helpers.GetStandardVorlagenVereichnisPfad();

            if (!string.IsNullOrWhiteSpace(AppSettings.VorlagenVerzeichnisPfad))
            {
                vDirPath = AppSettings.VorlagenVerzeichnisPfad;
            }
            
            if(!vDirPath.EndsWith("\\"))
            {
                vDirPath += "\\";
            }

            var vInfo = new DirectoryInfo(vDirPath);
            if (!vInfo.Exists)
            {
                try
                {
                    vInfo.Create();
                }
                catch (Exception vE)
                {
                    // The error text adds a line saying that the standard folder is used from now
                    // on, because the return below switches to it.
                    var vIWannaSayString = string.Format(Resources.Localization.Resources.FehlerBeimZugriffAuf0, vDirPath);
                    vIWannaSayString += Environment.NewLine + Environment.NewLine + Resources.Localization.Resources.ÜberprüfenSieIhreSchreibUndLeserechte + Environment.NewLine + Environment.NewLine;
                    vIWannaSayString += vE.Message.ToNullString();
                    vIWannaSayString += Environment.NewLine + Environment.NewLine + Resources.Localization.Resources.InzwischenWerdenDieVorlagenAusDemStandardverzeichnisVerwendet;
                    Windows.MessageBox.ShowError(vIWannaSayString, Resources.Localization.Resources.FehlerBeimZugriff);

                    // Falls back to the standard template folder, which is not checked or created
                    // here.
                    return Path.Combine(Helpers.GetStandardVorlagenVereichnisPfad(), pFileName);
                }
            }

            if (string.IsNullOrWhiteSpace(pFileName))
            {
                return vDirPath;
            }

            return Path.Combine(vDirPath, pFileName);

        }


        /// <summary>
        /// Returns a path in the cached Database folder. Only null returns the folder itself; an
        /// empty name also gives the folder, through Path.Combine.
        /// </summary>
        public static string GetDatabasePath(this string pFileName)
        {
            if (_databasePath == string.Empty)
            {
                _databasePath = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + @"\Database\";
                var vInfo = new DirectoryInfo(_databasePath);
                if (!vInfo.Exists)
                {
                    vInfo.Create();
                }
            }
            if (pFileName == null)
            {
                return _databasePath;
            }
            // ReSharper disable once AssignNullToNotNullAttribute
            return Path.Combine(_databasePath, pFileName);
        }
       
        /// <summary>
        /// Returns a path in the cached BackupBelege folder. A null name returns the folder with
        /// its trailing backslash.
        /// </summary>
        public static string GetBackupBelegePath(this string pFileName)
        {
            if (_backupBelegePath == string.Empty)
            {
                _backupBelegePath = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + @"\BackupBelege\";
                var vInfo = new DirectoryInfo(_backupBelegePath);
                if (!vInfo.Exists)
                {
                    vInfo.Create();
                }
            }
            if (pFileName == null)
            {
                return _backupBelegePath;
            }
            // ReSharper disable once AssignNullToNotNullAttribute
            return Path.Combine(_backupBelegePath, pFileName);
        }

        /// <summary>
        /// Not cached: the Import-Beispiel folder is rebuilt and ensured on every call, and a blank
        /// name returns the folder.
        /// </summary>
        public static string GetImportBeispielPath(this string pFileName)
        {
            var vPath = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + @"\Import-Beispiel\";
           
            var vInfo = new DirectoryInfo(vPath);
            if (!vInfo.Exists)
            {
                vInfo.Create();
            }
            if (string.IsNullOrWhiteSpace(pFileName))
            {
                return vPath;
            }
            // ReSharper disable once AssignNullToNotNullAttribute
            return Path.Combine(vPath, pFileName);
        }

        /// <summary>
        /// Not cached: the Dictionaries folder is rebuilt and ensured on every call, and a blank
        /// name returns the folder.
        /// </summary>
        public static string GetDictionariesPath(this string pFileName)
        {
            var vPath = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + @"\Dictionaries\";

            var vInfo = new DirectoryInfo(vPath);
            if (!vInfo.Exists)
            {
                vInfo.Create();
            }
            if (string.IsNullOrWhiteSpace(pFileName))
            {
                return vPath;
            }
            // ReSharper disable once AssignNullToNotNullAttribute
            return Path.Combine(vPath, pFileName);
        }

        /// <summary>
        /// Not cached: the RK folder is rebuilt and ensured on every call, and a blank name returns
        /// the folder.
        /// </summary>
        public static string GetRegKassenPath(this string pFileName)
        {
            var vPath = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + @"\RK\";

            var vInfo = new DirectoryInfo(vPath);
            if (!vInfo.Exists)
            {
                vInfo.Create();
            }
            if (string.IsNullOrWhiteSpace(pFileName))
            {
                return vPath;
            }
            // ReSharper disable once AssignNullToNotNullAttribute
            return Path.Combine(vPath, pFileName);
        }

        /// <summary>
        /// Not cached: the Backup folder is rebuilt and ensured on every call. Note that this is a
        /// different folder from BackupBelege.
        /// </summary>
        public static string GetBackupPath(this string pFileName)
        {
            var vPath = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + @"\Backup\";

            var vInfo = new DirectoryInfo(vPath);
            if (!vInfo.Exists)
            {
                vInfo.Create();
            }
            if (string.IsNullOrWhiteSpace(pFileName))
            {
                return vPath;
            }
            // ReSharper disable once AssignNullToNotNullAttribute
            return Path.Combine(vPath, pFileName);
        }

        /// <summary>
        /// Returns pFileName in the assembly's own directory. The cached value has no trailing
        /// backslash, so Path.Combine supplies the separator.
        /// </summary>
        public static string GetExecutingAssemblyPath(this string pFileName)
        {
            if (_executingAssemblyPath == string.Empty)
            {
                _executingAssemblyPath = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location); 
                if (_executingAssemblyPath != null)
                {
                    var vInfo = new DirectoryInfo(_executingAssemblyPath);
                    if (!vInfo.Exists)
                    {
                        vInfo.Create();
                    }
                }
            }
            // ReSharper disable once AssignNullToNotNullAttribute
            return Path.Combine(_executingAssemblyPath.ToNullString(), pFileName);
        }

        /// <summary>
        /// Sets a public property by name from a loosely typed value. Only int?, DateTime?, bool?,
        /// decimal? and string properties are written; a property of any other type is left
        /// unchanged without an error.
        /// </summary>
        [Obfuscation(Exclude = true)]
        public static void SetPropertyWert(this object pObject, string pPropertyName, object pValue, bool pIgnoreError)
        {
            PropertyInfo vPropInfo = pObject.GetType().GetProperty(pPropertyName);

            if (vPropInfo == null)
            {
                // An unknown property name always throws, even when pIgnoreError is true, because
                // this check runs before the try block.
                throw new ArgumentException($@"{pPropertyName} not found", pPropertyName);
            }

            try
            {


                // Null or blank values are skipped for the nullable types, so the property keeps
                // its current value instead of being cleared.
                if (vPropInfo.PropertyType == typeof(int?) && CheckValue(pValue))
                {
                    vPropInfo.SetValue(pObject, Convert.ToInt32(pValue), null);
                }

                // A date is written only if its text parses in the current culture and is on or
                // after 1 Jan 1753. Earlier or unparsable dates are skipped silently, without an
                // exception.
                if (vPropInfo.PropertyType == typeof(DateTime?) && CheckValue(pValue)
                && DateTime.TryParse(pValue.ToString(), out var vTime) && (vTime >= new DateTime(1753, 1, 1)))
                {
                    vPropInfo.SetValue(pObject, vTime, null);
                }

                if (vPropInfo.PropertyType == typeof(bool?) && CheckValue(pValue))
                {
                    vPropInfo.SetValue(pObject, Convert.ToBoolean(pValue), null);
                }

                if (vPropInfo.PropertyType == typeof(decimal?) && CheckValue(pValue))
                {
                    vPropInfo.SetValue(pObject, Convert.ToDecimal(pValue), null);
                }

                // Strings are always written, even blank ones. A null pValue throws here and is
                // handled by the catch below.
                if (vPropInfo.PropertyType == typeof(string))
                {
                    vPropInfo.SetValue(pObject, pValue.ToString(), null);
                }
            }
            catch (Exception vE)
            {
                // Conversion failures, such as Convert.ToInt32 on "abc", are ignored when
                // pIgnoreError is true. Otherwise they are rethrown, wrapped, with the property,
                // the object and the value in the message.
                if (!pIgnoreError)
                {
                    throw new Exception($"{pPropertyName} - {pObject} - {pValue} not found", vE);
                }
            }
        }

        /// <summary>
        /// True only for a value that is non-null and whose ToString output is not empty or
        /// whitespace.
        /// </summary>
        private static bool CheckValue(object pValue)
        {
            return pValue != null && (!string.IsNullOrWhiteSpace(pValue.ToString()));
        }

        /// <summary>
        /// Null String
        /// </summary>
        public static string ToNullString(this object pObject)
        {
            return pObject?.ToString() ?? string.Empty;
        }

        /// <summary>
        /// String für Vergleich
        /// </summary>
        public static string ToCompareString(this object pObject)
        {
            // Lowercases with the invariant culture, so comparisons do not depend on the user's
            // language. Null becomes an empty string.
            return pObject?.ToString().ToLowerInvariant() ?? string.Empty;
        }

        /// <summary>
        /// Null stays null instead of throwing; any other string gets an ordinary Replace.
        /// </summary>
        public static string NullReplace(this string pString, string pOldValue, string pNewValue)
        {
            return pString?.Replace(pOldValue, pNewValue);
        }

        /// <summary>
        /// Maps null, empty and whitespace-only strings to null; any other string is returned
        /// unchanged.
        /// </summary>
        public static string WhitespaceToNullString(this string pString)
        {
            if (pString == null)
            {
                return null;
            }
            if (string.IsNullOrWhiteSpace(pString) || pString == string.Empty)
            {
                return null;
            }
            return pString;
        }

        /// <summary>
        /// Dates use the current culture's short date pattern "d", and decimals use the currency
        /// format "c2". For example, 12.5m under de-DE gives "12,50 €". Other types use ToString,
        /// and null gives an empty string.
        /// </summary>
        public static string ToFormatString(this object pObject)
        {
            if (pObject == null)
            {
                return string.Empty;
            }
            if (pObject is DateTime)
            {
                return $"{pObject:d}";
            }
            return (pObject is decimal) ? $"{pObject:c2}" : pObject.ToString();
        }

        /// <summary>
        /// Wraps pFormat into a composite format. "N2" becomes "{0:N2}", so 1234.5 prints as
        /// 1,234.50 under en-US. Null gives an empty string.
        /// </summary>
        public static string ToNullString(this object pObject, string pFormat)
        {
            return pObject == null ? string.Empty : string.Format("{0:" + pFormat + "}", pObject);
        }

        /// <summary>
        /// Strings go to the string overload so that blank text yields null. Other non-null objects
        /// are passed to the DevExpress ObjectToDecimalConverter.
        /// </summary>
        public static decimal? ToDecimal(this object pObject)
        {
            var vString = pObject as string;
            if (vString != null)
            {
                return ToDecimal(vString);
            }
            if (pObject == null)
            {
                return null;
            }
            return ObjectToDecimalConverter.TryConvertToDecimal(pObject);
        }

        /// <summary>
        /// Null and whitespace both return null; only non-blank text reaches the converter.
        /// </summary>
        public static decimal? ToDecimal(this string pObject)
        {
            if (pObject != null && string.IsNullOrWhiteSpace(pObject))
            {
                return null;
            }

            if (pObject != null)
            {
                return ObjectToDecimalConverter.TryConvertToDecimal(pObject);
            }

            return null;
        }

        /// <summary>
        /// Parses with the invariant culture, so "1.5" is 1.5 whatever the user's locale. Blank
        /// input gives null; malformed text throws from Decimal.Parse instead of returning null.
        /// </summary>
        public static decimal? ToDecimalInvariantCulture(this string pString)
        {
            if (string.IsNullOrWhiteSpace(pString))
            {
                return null;
            }
            return Decimal.Parse(pString, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Parses the object's text as an integer in the current culture. Text such as "12.0" or
        /// "abc" returns null rather than throwing.
        /// </summary>
        public static int? ToInteger(this object pObject)
        {
            if (pObject == null)
            {
                return null;
            }

            if (int.TryParse(pObject.ToString(), out var vReturn))
            {
                return vReturn;
            }
            return null;
        }

        /// <summary>
        /// Blank strings return null before conversion. Every other non-null object is passed to
        /// the DevExpress ObjectToDateTimeConverter.
        /// </summary>
        public static DateTime? ToDateTime(this object pObject)
        {
            var vString = pObject as string;
            if (vString != null && string.IsNullOrWhiteSpace(vString))
            {
                return null;
            }


            if (pObject != null)
            {
                return ObjectToDateTimeConverter.TryConvertToDateTime(pObject);
            }

            return null;
        }

        /// <summary>
        /// DateTime.MinValue and MaxValue act as "no date" markers and print as empty. Other dates
        /// use the default ToString of the current culture.
        /// </summary>
        public static string ToPlainDateString(this DateTime pDate)
        {
            return pDate == DateTime.MinValue || pDate == DateTime.MaxValue ? string.Empty : pDate.ToNullString();
        }

        public static string RemoveRtfThemaData(this string pText)
        {
            return pText;
        }


        /// <summary>
        /// Only the year is printed, for example "2020"; null gives an empty string.
        /// </summary>
        public static string ToNullYearString(this DateTime? pDateTime)
        {
            return !pDateTime.HasValue ? string.Empty : $"{pDateTime.Value.Year}";
        }


        /// <summary>
        /// Flattens text to one line and then appends pNewLineCount line breaks. Blank input
        /// returns an empty string, not null.
        /// </summary>
        public static string CleanUp(this string pObject, int pNewLineCount = 0)
        {
            if (string.IsNullOrWhiteSpace(pObject))
            {
                return string.Empty;
            }
            // Every \r and \n becomes a space, so "a\r\nb" turns into "a  b" at this point.
            pObject = pObject.Replace("\n", " ").Replace("\r", " ");
            // A single pass turns each pair of spaces into one. "a  b" becomes "a b", but four
            // spaces only shrink to two.
            var vResult = pObject.Replace("  ", " ").Trim();
            for (var vI = 0; vI < pNewLineCount; vI++)
            {
                vResult += Environment.NewLine;
            }

            return vResult.WhitespaceToNullString();
        }

        public static string Truncate(this string pValue, int pMaxLength)
        {
            if (pValue == null) return null;
            // Cuts to the first pMaxLength characters; shorter strings and null pass through
            // unchanged.
            if (pValue.Length > pMaxLength) return pValue.Substring(0, pMaxLength);
            return pValue;
        }

        public static string MakePathName(this string pString)
        {
            // Replaces each character that the file system forbids in file names with an
            // underscore. On Windows, "a/b:c" becomes "a_b_c".
            return pString == null ? null : Path.GetInvalidFileNameChars().Aggregate(pString, (pCurrent, pC) => pCurrent.Replace(pC.ToString(), "_"));
        }

        /// <summary>
        /// Removes pSuffix once if the string ends with it. "Rechnung.pdf" with ".pdf" gives
        /// "Rechnung"; otherwise the string is returned as it is.
        /// </summary>
        public static string RemoveFromEnd(this string pString, string pSuffix)
        {
            if (pString.EndsWith(pSuffix))
            {
                return pString.Substring(0, pString.Length - pSuffix.Length);
            }

            return pString;
        }

        public static string RemoveWhitespace(this string pString)
        {
            // Drops every character for which Char.IsWhiteSpace is true, including tabs and line
            // breaks, and not just spaces.
            return new string(pString.ToCharArray().Where(pC => !Char.IsWhiteSpace(pC)).ToArray());
        }

        public static decimal? GetDecimal(this TextEdit pTextEdit)
        {
            // A null EditValue gives null; any other value goes through Convert.ToDecimal, which
            // throws for text that is not a number.
            return pTextEdit.EditValue == null ? (decimal?)null : Convert.ToDecimal(pTextEdit.EditValue);
        }

        public static DateTime? ToNullDate(this DateTime? pDateTime)
        {
            // Keeps only the date part, so any time of day becomes midnight; null stays null.
            return pDateTime == null ? (DateTime?)null : pDateTime.Value.Date;
        }

        /// <summary>
        /// Null maps to 0, which is not a valid year and so can mark "no date".
        /// </summary>
        public static int ToNullYear(this DateTime? pDateTime)
        {
            return pDateTime == null ? 0 : pDateTime.Value.Year;
        }

        /// <summary>
        /// Week number of the date using the current culture's calendar, week rule and first day of
        /// the week, so the same date can give different weeks in different cultures. Null gives 0.
        /// </summary>
        public static int ToNullWeek(this DateTime? pDateTime)
        {
            if (pDateTime == null)
            {
                return 0;
            }

            var ci = CultureInfo.CurrentCulture;
            var myCal = ci.Calendar;

            // Gets the DTFI properties required by GetWeekOfYear.
            var myCwr = ci.DateTimeFormat.CalendarWeekRule;
            var myFirstDOW = ci.DateTimeFormat.FirstDayOfWeek;
            return myCal.GetWeekOfYear(pDateTime.Value, myCwr, myFirstDOW);
        }

        /// <summary>
        /// Month from 1 to 12, or 0 for null.
        /// </summary>
        public static int ToNullMonth(this DateTime? pDateTime)
        {
            return pDateTime == null ? 0 : pDateTime.Value.Month;
        }

        /// <summary>
        /// Blank text gives Collapsed, which hides the element and also removes the space it would
        /// take up in the layout.
        /// </summary>
        public static Visibility IsNullOrWhiteSpaceVisibility(this string pString)
        {
            return string.IsNullOrWhiteSpace(pString) ? Visibility.Collapsed : Visibility.Visible;
        }

        /// <summary>
        /// Absolute value that keeps null as null, so -5.20 becomes 5.20.
        /// </summary>
        public static decimal? ToAbsolute(this decimal? pAmount)
        {
            return pAmount == null
                ? (decimal?)null
                : Math.Abs(pAmount.Value);
        }

        /// <summary>
        /// False maps to Collapsed, not Hidden, so the element takes up no layout space.
        /// </summary>
        public static Visibility ToVisibility(this bool pValue)
        {
            return pValue ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Enum member name of the value; Enum.GetName returns null for a number that matches no
        /// member.
        /// </summary>
        public static string GetName(this KundeTyp pObject)
        {
            return Enum.GetName(pObject.GetType(), pObject);
        }
        public static string GetName(this DokumentTyp pObject)
        {
            return Enum.GetName(pObject.GetType(), pObject);
        }


        /// <summary>
        /// The numeric value of the status, for storing or comparing as an integer.
        /// </summary>
        public static int ToInt(this DokumentStatus pStatus)
        {
            return (int)pStatus;
        }

        /// <summary>
        /// Null counts as 0. Decimal.Round uses banker's rounding, so 2.345 becomes 2.34 and 2.355
        /// becomes 2.36.
        /// </summary>
        public static decimal GetRounded2(this decimal? pObject)
        {
            return pObject == null ? 0m : Decimal.Round(pObject.Value, 2);
        }

        /// <summary>
        /// Ersetzt in pText die Platzhalter der Form [Name] durch den jeweiligen NameValue-Wert.
        /// </summary>
        /// <param name="pText">Text mit den Platzhaltern</param>
        /// <param name="pObjectList">Alle übergebenen Objekte die für Replace verwendet werden</param>
        internal static string ReplaceText(string pText, params object[] pObjectList)
        {
            // Builds one dictionary per object, mapping each public property name to its value
            // formatted by ToFormatString, so decimals come out as currency and dates as short
            // dates.
            var vShowDictionaryList = new List<Dictionary<string, Konfig.RtfHelpers.NameValue>>();
            foreach (var vObject in pObjectList)
            {
                var vShowDictionary = vObject.GetType().GetProperties().Select(propertyInfo => new Konfig.RtfHelpers.NameValue
                {
                    Name = propertyInfo.Name,
                    Value = propertyInfo.GetValue(vObject, null).ToFormatString()
                }).ToDictionary(x => x.Name, x => x);
                vShowDictionaryList.Add(vShowDictionary);
            }

            var vValues = new Dictionary<string, string>();
            // Merges the dictionaries. When several objects share a property name, the first
            // object passed wins, because later duplicates are skipped by ContainsKey.
            foreach (var vPair in vShowDictionaryList.SelectMany(pX => pX).ToList().Distinct())
            {
                if (!vValues.ContainsKey(vPair.Key))
                {
                    vValues.Add(vPair.Key, vPair.Value.Value);
                }
            }

            // Matches bracketed word tokens such as [Name], and also the empty token [].
            // Placeholders with no matching property are left in the text unchanged.
            var vRegex = new Regex(@"\[\w*\]");
            // The matches come from the original text. Later reassignments of pText do not change
            // the list, and a repeated placeholder is already fully replaced on its first match.
            foreach (Match vMatch in vRegex.Matches(pText.ToNullString()))
            {
                var vMatchValue = vMatch.Value.ToNullString().Replace("[", "").Replace("]", "");
                var vMatchFindString = $@"\[{vMatchValue}\]";

                if (vValues.ContainsKey(vMatchValue))
                {
                    // For example, "Sehr geehrte [Anrede]" with an object whose Anrede is "Frau"
                    // becomes "Sehr geehrte Frau".
                    pText = Regex.Replace(pText, vMatchFindString, vValues[vMatchValue]);
                }
            }

            return pText;
        }


        /// <summary>
        /// Returns only the first amount of the ZUGFeRD array and ignores any others. A null or
        /// empty array gives null.
        /// </summary>
        public static decimal? GetDecimalValue(this AmountType[] pAmountType)
        {
            if (pAmountType == null || pAmountType.Length == 0)
            {
                return null;
            }

            return pAmountType[0].Value;
        }

        /// <summary>
        /// Joins the values of all text entries in order, with no separator. A null or empty array
        /// gives null rather than an empty string.
        /// </summary>
        public static string GetString(this TextType[] pTextType)
        {
            if (pTextType == null || pTextType.Length == 0)
            {
                return null;
            }

            var vResult = string.Empty;
            foreach (var vTextType in pTextType)
            {
                vResult += vTextType.Value;
            }

            return vResult;
        }

        /// <summary>
        /// Reads a ZUGFeRD date whose text is eight digits, year then month then day. A missing
        /// item or any parse failure returns null instead of throwing.
        /// </summary>
        public static DateTime? GetDateTime(this MakeDateTime pTextType)
        {
            try
            {
                if (pTextType?.Item == null)
                {
                    return null;
                }

                return DateTime.ParseExact(pTextType.Item.Value, @"yyyyMMdd", CultureInfo.InvariantCulture);
            }
            catch
            {
                return null;
            }
        }

        #endregion
    }
}
