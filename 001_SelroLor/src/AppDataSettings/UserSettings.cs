/*
 * Exposes the program's per-user preferences as static properties that read from and write to
 * SimpleCache under a key equal to the property name, with each getter passing its own default
 * value to SimpleCache.Get. Each setter first stores the value and then raises
 * StaticPropertyChanged with that name, so listeners re-read it. Many Show… getters also require a
 * licence flag from VersionSettings; VersionSettings.CheckFeatures sets those flags and then calls
 * Refresh here. Load pulls the stored items and announces that all properties changed, while Save
 * only writes changes back through SimpleCache.
 */
#region

using System;
using SelroLor.Konfig;

#endregion

namespace SelroLor.AppDataSettings
{
    /// <summary>
    /// Holds no instance state: the empty public constructor creates an object with nothing in it,
    /// and every setting lives in SimpleCache behind static members.
    /// </summary>
    public class UserSettings
    {
        #region

        /// <summary>
        /// The key string must be the same in the getter, the setter and the notification; if one
        /// of the three differs, the property reads one entry and writes or announces another.
        /// </summary>
        public static bool MahnungOpenMahnungWindow
        {
            // true is the default handed to SimpleCache.Get, and most boolean settings in this
            // class use the same default.
            get { return SimpleCache.Get(true, "MahnungOpenMahnungWindow"); }
            set
            {
                // The value is stored before the notification, so a handler that reads the
                // property during StaticPropertyChanged sees the new value.
                SimpleCache.AddOrUpdate("MahnungOpenMahnungWindow", value);
                NotifyStaticPropertyChanged("MahnungOpenMahnungWindow");
            }
        }

        public static bool ShowMahnungenInRechnung
        {
            // ShowRechnungen carries no licence gate, unlike the three numbered variants below it.
            get { return SimpleCache.Get(true, "ShowMahnungenInRechnung"); }
            set
            {
                SimpleCache.AddOrUpdate("ShowMahnungenInRechnung", value);
                NotifyStaticPropertyChanged("ShowMahnungenInRechnung");
            }
        }

        public static bool GenerateNewKopfFussZeile
        {
            get { return SimpleCache.Get(true, "GenerateNewKopfFussZeile"); }
            set
            {
                SimpleCache.AddOrUpdate("GenerateNewKopfFussZeile", value);
                NotifyStaticPropertyChanged("GenerateNewKopfFussZeile");
            }
        }

        public static bool ShowAngebote
        {
            get { return SimpleCache.Get(true, "ShowAngebote"); }
            set
            {
                SimpleCache.AddOrUpdate("ShowAngebote", value);
                NotifyStaticPropertyChanged("ShowAngebote");
            }
        }

        public static bool ShowRechnungen
        {
            get { return SimpleCache.Get(true, "ShowRechnungen"); }
            set
            {
                SimpleCache.AddOrUpdate("ShowRechnungen", value);
                NotifyStaticPropertyChanged("ShowRechnungen");
            }
        }

        /// <summary>
        /// ShowRechnungen2, 3 and 4 share one gate: whatever is stored, they read false while
        /// VersionSettings.HasRechnungsKreis is false, and CheckFeatures sets that flag from a
        /// licence feature or from demo mode.
        /// </summary>
        public static bool ShowRechnungen2 // RechnungsKreis
        {
            // The stored flag and the licence flag are combined with &&, so the setter can store
            // true while the getter still returns false; the stored choice takes effect again once
            // the feature is licensed, without being written a second time.
            get { return SimpleCache.Get(true, "ShowRechnungen2") && VersionSettings.HasRechnungsKreis; }
            set
            {
                SimpleCache.AddOrUpdate("ShowRechnungen2", value);
                NotifyStaticPropertyChanged("ShowRechnungen2");
            }
        }

        public static bool ShowRechnungen3 // RechnungsKreis
        {
            get { return SimpleCache.Get(true, "ShowRechnungen3") && VersionSettings.HasRechnungsKreis; }
            set
            {
                SimpleCache.AddOrUpdate("ShowRechnungen3", value);
                NotifyStaticPropertyChanged("ShowRechnungen3");
            }
        }

        public static bool ShowRechnungen4 // RechnungsKreis
        {
            get { return SimpleCache.Get(true, "ShowRechnungen4") && VersionSettings.HasRechnungsKreis; }
            set
            {
                SimpleCache.AddOrUpdate("ShowRechnungen4", value);
                NotifyStaticPropertyChanged("ShowRechnungen4");
            }
        }

        public static bool ShowRegistrierkasse // Kasse
        {
            // Gated by HasKasse, which CheckFeatures also turns on in demo mode.
            get { return SimpleCache.Get(true, "ShowRegistrierkasse") && VersionSettings.HasKasse; }
            set
            {
                SimpleCache.AddOrUpdate("ShowRegistrierkasse", value);
                NotifyStaticPropertyChanged("ShowRegistrierkasse");
            }
        }

        public static bool ShowAmazon // Amazon
        {
            // Gated by HasAmazon, which, unlike the invoice-series and register flags, needs its
            // licence feature even in demo mode.
            get { return SimpleCache.Get(true, "ShowAmazon") && VersionSettings.HasAmazon; }
            set
            {
                SimpleCache.AddOrUpdate("ShowAmazon", value);
                NotifyStaticPropertyChanged("ShowAmazon");
            }
        }

        public static bool ShowRtfTextOnPosition
        {
            get { return SimpleCache.Get(true, "ShowRtfTextOnPosition"); }
            set
            {
                SimpleCache.AddOrUpdate("ShowRtfTextOnPosition", value);
                NotifyStaticPropertyChanged("ShowRtfTextOnPosition");
            }
        }

        public static bool ShowAuftrag
        {
            // HasPremium holds for the Demo, Premium and Ultimate editions, so only a Standard
            // licence hides this view; ShowLieferschein, ShowGutschrift and ShowBriefe use the
            // same gate.
            get { return SimpleCache.Get(true, "ShowAuftrag") && VersionSettings.HasPremium; }
            set
            {
                SimpleCache.AddOrUpdate("ShowAuftrag", value);
                NotifyStaticPropertyChanged("ShowAuftrag");
            }
        }

        public static bool ShowAusgaben
        {
            // HasUltimate holds only for Demo and Ultimate; ShowBestellungen, ShowWareneingang,
            // ShowOffenerAuftrag, ShowVertrage and ShowMahnung share this gate, so a Standard or
            // Premium licence reads false for all of them.
            get { return SimpleCache.Get(true, "ShowAusgaben") && VersionSettings.HasUltimate; }
            set
            {
                SimpleCache.AddOrUpdate("ShowAusgaben", value);
                NotifyStaticPropertyChanged("ShowAusgaben");
            }
        }

        public static bool ShowLieferschein
        {
            get { return SimpleCache.Get(true, "ShowLieferschein") && VersionSettings.HasPremium; }
            set
            {
                SimpleCache.AddOrUpdate("ShowLieferschein", value);
                NotifyStaticPropertyChanged("ShowLieferschein");
            }
        }

        public static bool ShowGutschrift
        {
            get { return SimpleCache.Get(true, "ShowGutschrift") && VersionSettings.HasPremium; }
            set
            {
                SimpleCache.AddOrUpdate("ShowGutschrift", value);
                NotifyStaticPropertyChanged("ShowGutschrift");
            }
        }

        public static bool ShowBestellungen
        {
            get { return SimpleCache.Get(true, "ShowBestellungen") && VersionSettings.HasUltimate; }
            set
            {
                SimpleCache.AddOrUpdate("ShowBestellungen", value);
                NotifyStaticPropertyChanged("ShowBestellungen");
            }
        }

        public static bool ShowBriefe
        {
            get { return SimpleCache.Get(true, "ShowBriefe") && VersionSettings.HasPremium; }
            set
            {
                SimpleCache.AddOrUpdate("ShowBriefe", value);
                NotifyStaticPropertyChanged("ShowBriefe");
            }
        }

        public static bool ShowWareneingang
        {
            get { return SimpleCache.Get(true, "ShowWareneingang") && VersionSettings.HasUltimate; }
            set
            {
                SimpleCache.AddOrUpdate("ShowWareneingang", value);
                NotifyStaticPropertyChanged("ShowWareneingang");
            }
        }

        public static bool ShowOffenerAuftrag
        {
            get { return SimpleCache.Get(true, "ShowOffenerAuftrag") && VersionSettings.HasUltimate; }
            set
            {
                SimpleCache.AddOrUpdate("ShowOffenerAuftrag", value);
                NotifyStaticPropertyChanged("ShowOffenerAuftrag");
            }
        }

        public static bool ShowVertrage
        {
            get { return SimpleCache.Get(true, "ShowVertrage") && VersionSettings.HasUltimate; }
            set
            {
                SimpleCache.AddOrUpdate("ShowVertrage", value);
                NotifyStaticPropertyChanged("ShowVertrage");
            }
        }

        /// <summary>
        /// ShowUmsatz, ShowKunde, ShowProdukt and ShowReports have no licence gate and return the
        /// stored value as it is.
        /// </summary>
        public static bool ShowUmsatz
        {
            get { return SimpleCache.Get(true, "ShowUmsatz"); }
            set
            {
                SimpleCache.AddOrUpdate("ShowUmsatz", value);
                NotifyStaticPropertyChanged("ShowUmsatz");
            }
        }

        public static bool ShowKunde
        {
            get { return SimpleCache.Get(true, "ShowKunde"); }
            set
            {
                SimpleCache.AddOrUpdate("ShowKunde", value);
                NotifyStaticPropertyChanged("ShowKunde");
            }
        }

        public static bool ShowProdukt
        {
            get { return SimpleCache.Get(true, "ShowProdukt"); }
            set
            {
                SimpleCache.AddOrUpdate("ShowProdukt", value);
                NotifyStaticPropertyChanged("ShowProdukt");
            }
        }

        public static bool ShowMahnung
        {
            // ShowMahnung depends on the Ultimate tier, whereas MahnungOpenMahnungWindow at the
            // top of the class has no licence gate.
            get { return SimpleCache.Get(true, "ShowMahnung") && VersionSettings.HasUltimate; }
            set
            {
                SimpleCache.AddOrUpdate("ShowMahnung", value);
                NotifyStaticPropertyChanged("ShowMahnung");
            }
        }

        public static bool ShowReports
        {
            get { return SimpleCache.Get(true, "ShowReports"); }
            set
            {
                SimpleCache.AddOrUpdate("ShowReports", value);
                NotifyStaticPropertyChanged("ShowReports");
            }
        }

        public static string CurrentTheme
        {
            // The default is a fixed theme name string, and the setter stores whatever string it
            // is given.
            get { return SimpleCache.Get("Office2016Colorful", "CurrentTheme"); }
            set
            {
                SimpleCache.AddOrUpdate("CurrentTheme", value);
                NotifyStaticPropertyChanged("CurrentTheme");
            }
        }

        public static bool ChangeStock
        {
            get { return SimpleCache.Get(true, "ChangeStock"); }
            set
            {
                SimpleCache.AddOrUpdate("ChangeStock", value);
                NotifyStaticPropertyChanged("ChangeStock");
            }
        }

        public static string CurrentLanguage
        {
            // The default culture name is "de-DE"; the setter stores any string without parsing it
            // as a culture.
            get { return SimpleCache.Get("de-DE", "CurrentLanguage"); }
            set
            {
                SimpleCache.AddOrUpdate("CurrentLanguage", value);
                NotifyStaticPropertyChanged("CurrentLanguage");
            }
        }

        public static bool AutoBackupEnabled
        {
            get { return SimpleCache.Get(true, "AutoBackupEnabled"); }
            set
            {
                SimpleCache.AddOrUpdate("AutoBackupEnabled", value);
                NotifyStaticPropertyChanged("AutoBackupEnabled");
            }
        }

        public static string FontSize
        {
            // Unlike the other string settings, the getter passes the stored value (default
            // "middle") through Common.UppercaseFirst, while the setter stores the value
            // unchanged.
            get { return Common.UppercaseFirst(SimpleCache.Get("middle", "FontSize")); }
            set
            {
                SimpleCache.AddOrUpdate("FontSize", value);
                NotifyStaticPropertyChanged("FontSize");
            }
        }

        public static string VorlagenPfad
        {
            get { return SimpleCache.Get(string.Empty, "VorlagenPfad"); }
            set
            {
                SimpleCache.AddOrUpdate("VorlagenPfad", value);
                NotifyStaticPropertyChanged("VorlagenPfad");
            }
        }

        public static bool SaveLayout
        {
            // SaveLayout and RestoreLayout are separate entries, so turning one off leaves the
            // other as it was.
            get { return SimpleCache.Get(true, "SaveLayout"); }
            set
            {
                SimpleCache.AddOrUpdate("SaveLayout", value);
                NotifyStaticPropertyChanged("SaveLayout");
            }
        }

        public static bool RestoreLayout
        {
            get { return SimpleCache.Get(true, "RestoreLayout"); }
            set
            {
                SimpleCache.AddOrUpdate("RestoreLayout", value);
                NotifyStaticPropertyChanged("RestoreLayout");
            }
        }

        public static bool ShowStatistikBruttoPreise
        {
            get { return SimpleCache.Get(true, "ShowStatistikBruttoPreise"); }
            set
            {
                SimpleCache.AddOrUpdate("ShowStatistikBruttoPreise", value);
                NotifyStaticPropertyChanged("ShowStatistikBruttoPreise");
            }
        }

        public static int? ShowDokumentStatus
        {
            // Nullable with a null default, so callers must handle null as a regular result.
            get { return SimpleCache.Get((int?) null, "ShowDokumentStatus"); }
            set
            {
                SimpleCache.AddOrUpdate("ShowDokumentStatus", value);
                NotifyStaticPropertyChanged("ShowDokumentStatus");
            }
        }

        public static double DetailsDocumentPreviewZoom
        {
            // The ?? 1.0 makes the result non-nullable: if SimpleCache.Get yields null, the zoom
            // reads 1.0.
            get { return SimpleCache.Get((double?) 1.0, "DetailsDocumentPreviewZoom") ?? 1.0; }
            set
            {
                SimpleCache.AddOrUpdate("DetailsDocumentPreviewZoom", value);
                NotifyStaticPropertyChanged("DetailsDocumentPreviewZoom");
            }
        }

        public static int? MaxDokumentInQuestionBox
        {
            // The default is 5, but the property stays int? without the ?? fallback that
            // DatumFilterIndex has, so callers must handle null.
            get { return SimpleCache.Get((int?) 5, "MaxDokumentInQuestionBox"); }
            set
            {
                SimpleCache.AddOrUpdate("MaxDokumentInQuestionBox", value);
                NotifyStaticPropertyChanged("MaxDokumentInQuestionBox");
            }
        }

        public static int DatumFilterIndex
        {
            // Reads as a plain int, because 9 is both the default handed to SimpleCache.Get and
            // the fallback if the call yields null.
            get { return SimpleCache.Get((int?) 9, "DatumFilterIndex") ?? 9; }
            set
            {
                SimpleCache.AddOrUpdate("DatumFilterIndex", value);
                NotifyStaticPropertyChanged("DatumFilterIndex");
            }
        }

        public static string Serial
        {
            get { return SimpleCache.Get(string.Empty, "Serial"); }
            set
            {
                SimpleCache.AddOrUpdate("Serial", value);
                NotifyStaticPropertyChanged("Serial");
            }
        }

        public static string OwnerName
        {
            get { return SimpleCache.Get(string.Empty, "OwnerName"); }
            set
            {
                SimpleCache.AddOrUpdate("OwnerName", value);
                NotifyStaticPropertyChanged("OwnerName");
            }
        }

        public static string DatenbankSqlServerAddress
        {
            // The four DatenbankSqlServer… settings are plain strings with an empty default; this
            // class only stores them and does not combine them into a connection.
            get { return SimpleCache.Get(string.Empty, "DatenbankSqlServerAddress"); }
            set
            {
                SimpleCache.AddOrUpdate("DatenbankSqlServerAddress", value);
                NotifyStaticPropertyChanged("DatenbankSqlServerAddress");
            }
        }

        public static string DatenbankSqlServerDbName
        {
            get { return SimpleCache.Get(string.Empty, "DatenbankSqlServerDbName"); }
            set
            {
                SimpleCache.AddOrUpdate("DatenbankSqlServerDbName", value);
                NotifyStaticPropertyChanged("DatenbankSqlServerDbName");
            }
        }

        public static string DatenbankSqlServerUserId
        {
            get { return SimpleCache.Get(string.Empty, "DatenbankSqlServerUserId"); }
            set
            {
                SimpleCache.AddOrUpdate("DatenbankSqlServerUserId", value);
                NotifyStaticPropertyChanged("DatenbankSqlServerUserId");
            }
        }

        public static string DatenbankSqlServerPwd
        {
            get { return SimpleCache.Get(string.Empty, "DatenbankSqlServerPwd"); }
            set
            {
                SimpleCache.AddOrUpdate("DatenbankSqlServerPwd", value);
                NotifyStaticPropertyChanged("DatenbankSqlServerPwd");
            }
        }

        public static string Sachbearbeiter
        {
            get { return SimpleCache.Get(string.Empty, "Sachbearbeiter"); }
            set
            {
                SimpleCache.AddOrUpdate("Sachbearbeiter", value);
                NotifyStaticPropertyChanged("Sachbearbeiter");
            }
        }

        public static string AmazonToken
        {
            // Unlike the database settings, the Amazon settings default to non-empty fixed texts,
            // so testing for an empty string does not show whether a value was entered.
            get { return SimpleCache.Get("YOUR_AMAZON_MWS_AUTH_TOKEN", "AmazonToken"); }
            set
            {
                SimpleCache.AddOrUpdate("AmazonToken", value);
                NotifyStaticPropertyChanged("AmazonToken");
            }
        }

        public static string AmazonSellerID
        {
            get { return SimpleCache.Get("fill in AmazonSellerID", "AmazonSellerID"); }
            set
            {
                SimpleCache.AddOrUpdate("AmazonSellerID", value);
                NotifyStaticPropertyChanged("AmazonSellerID");
            }
        }

        public static string AmazonAccessKey
        {
            get { return SimpleCache.Get("YOUR_AMAZON_ACCESS_KEY", "AmazonAccessKey"); }
            set
            {
                SimpleCache.AddOrUpdate("AmazonAccessKey", value);
                NotifyStaticPropertyChanged("AmazonAccessKey");
            }
        }

        public static string AmazonSecretKey
        {
            get { return SimpleCache.Get("YOUR_AMAZON_SECRET_KEY", "AmazonSecretKey"); }
            set
            {
                SimpleCache.AddOrUpdate("AmazonSecretKey", value);
                NotifyStaticPropertyChanged("AmazonSecretKey");
            }
        }

        public static string AmazonMarketplaceID
        {
            get { return SimpleCache.Get("fill in here MarketplaceID", "AmazonMarketplaceID"); }
            set
            {
                SimpleCache.AddOrUpdate("AmazonMarketplaceID", value);
                NotifyStaticPropertyChanged("AmazonMarketplaceID");
            }
        }

        /// <summary>The marketplace web service's address (the orders and finances clients).</summary>
        public static string AmazonServiceUrl
        {
            get { return SimpleCache.Get("https://mws-eu.amazonservices.com", "AmazonServiceUrl"); }
            set
            {
                SimpleCache.AddOrUpdate("AmazonServiceUrl", value);
                NotifyStaticPropertyChanged("AmazonServiceUrl");
            }
        }

        public static DateTime AmazonDateFrom
        {
            // The default is computed from the clock on every read: midnight 30 days before today,
            // so an unset start date moves forward each day; combined with AmazonDateTo's default,
            // the range covers the last 30 days up to the start of today.
            get { return SimpleCache.Get(DateTime.Now.Date.AddDays(-30), "AmazonDateFrom"); }
            set
            {
                SimpleCache.AddOrUpdate("AmazonDateFrom", value);
                NotifyStaticPropertyChanged("AmazonDateFrom");
            }
        }

        public static DateTime AmazonDateTo
        {
            // The default is midnight of the current day, also computed on each read.
            get { return SimpleCache.Get(DateTime.Now.Date, "AmazonDateTo"); }
            set
            {
                SimpleCache.AddOrUpdate("AmazonDateTo", value);
                NotifyStaticPropertyChanged("AmazonDateTo");
            }
        }

        public static bool SaldoWithUst
        {
            get { return SimpleCache.Get(true, "SaldoWithUst"); }
            set
            {
                SimpleCache.AddOrUpdate("SaldoWithUst", value);
                NotifyStaticPropertyChanged("SaldoWithUst");
            }
        }

        public UserSettings()
        {
        }

        public static void Save()
        {
            // Only writes through SimpleCache.SaveChanges; no change event is raised, because the
            // values seen by readers do not change.
            SimpleCache.SaveChanges();
        }

        public static void Load()
        {
            // The items must be read before the notification, or listeners would re-read the old
            // values.
            SimpleCache.ReadItems();
            // An empty property name in PropertyChangedEventArgs signals that all properties
            // changed, so every binding re-reads, the licence-gated getters included.
            NotifyStaticPropertyChanged(string.Empty);
        }

        /// <summary>
        /// Raises the all-properties notification without reading storage;
        /// VersionSettings.CheckFeatures calls it so the licence-gated getters are evaluated again.
        /// </summary>
        public static void Refresh() => NotifyStaticPropertyChanged(string.Empty);

        #endregion

        #region INotifyPropertyChanged Support

        /// <summary>
        /// CallerMemberName fills pPropertyName with the calling member's name when no argument is
        /// passed, but every setter here passes its name explicitly; the sender is null because the
        /// properties are static.
        /// </summary>
        public static void NotifyStaticPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string pPropertyName = null)
        {
            // The ?. skips the call when no handler is subscribed.
            StaticPropertyChanged?.Invoke(null, new System.ComponentModel.PropertyChangedEventArgs(pPropertyName));
        }

        /// <summary>
        /// A static event with this name and signature is the pattern WPF uses to pick up changes
        /// of static properties for data binding.
        /// </summary>
        public static event System.EventHandler<System.ComponentModel.PropertyChangedEventArgs> StaticPropertyChanged;

        #endregion
    }
}
