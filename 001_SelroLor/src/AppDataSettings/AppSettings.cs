/*
 * Keeps the program's settings as name/value text rows in AppData.EinstellungList and exposes each
 * one as a static property whose getter and setter convert between the typed value and its stored
 * string. The row key is the calling property's name, supplied by CallerMemberName, and every
 * lookup picks the most recently changed row for that name. Setters stamp rows with the current
 * time, and Save later writes only rows changed since AppData's last refresh, giving new rows an
 * ID first. Changes are announced through the static StaticPropertyChanged event so bindings to
 * these static properties refresh, and the list's CollectionChanged is turned into per-name
 * notifications as well.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Forms;
using SelroLor.AppDataSettings.Localization;
using SelroLor.DAL;
using SelroLor.Forms.Localization;
using SelroLor.Konfig;
using SelroLor.Resources.Localization;
using SelroLor.UserControls.Localization;
using System.Data.Entity;
using System.Data.Entity.Migrations;

namespace SelroLor.AppDataSettings
{
    #region _____________________________________________________________________________________________________AppSettings

    /// <summary>
    /// Every member is static and the only field is the event, so all setting state lives in
    /// AppData.EinstellungList and AppData.LastDateRefreshedEinstellung, shared with every other
    /// user of AppData.
    /// </summary>
    public class AppSettings
    {
        #region Init


        /// <summary>
        /// The static constructor runs once before the first use of any member of this class, so
        /// the subscription below is in place before any property is read or written.
        /// </summary>
        static AppSettings()
        {
            // The class never unsubscribes. Any CollectionChanged the list raises, including for
            // the Add calls in the SetValue overloads if the list raises it on Add as observable
            // collections do, is routed into EinstellungList_CollectionChanged.
            AppData.EinstellungList.CollectionChanged += EinstellungList_CollectionChanged;
        }


        #endregion
        #region EventsAndMethods

        /// <summary>
        /// Ignores which rows actually changed and re-announces every name currently in the
        /// collection, so one added row re-notifies all settings; a name held by several rows is
        /// announced once per row.
        /// </summary>
        private static void EinstellungList_CollectionChanged(object pSender, System.Collections.Specialized.NotifyCollectionChangedEventArgs pE)
        {
            // The sender is expected to be the collection itself; if it is not an
            // IEnumerable<Einstellung> the cast yields null and the else branch applies.
            IEnumerable<Einstellung> iEnumerableEinstellung = pSender as IEnumerable<Einstellung>;

            if (iEnumerableEinstellung != null)
            {
                foreach (var item in iEnumerableEinstellung)
                {
                    NotifyStaticPropertyChanged(item.Name);
                }
            }
            else
            {
                // An empty property name tells binding listeners that all properties may have
                // changed, which is the fallback when the sender's rows cannot be enumerated.
                NotifyStaticPropertyChanged(string.Empty);
            }
        }

        /// <summary>
        /// WPF binds to static properties through an event with exactly this name and signature, so
        /// renaming it or changing its delegate type would stop bound controls from updating. The
        /// sender passed is always null because there is no instance.
        /// </summary>
        public static event EventHandler<PropertyChangedEventArgs> StaticPropertyChanged;

        /// <summary>
        /// Called without an argument from a property setter, CallerMemberName fills in that
        /// setter's property name; other calls pass nameof(...) to announce computed properties
        /// such as PreisMask, or string.Empty after Save to refresh everything.
        /// </summary>
        public static void NotifyStaticPropertyChanged([CallerMemberName] string pPropertyName = null)
        {
            // The null-conditional invoke does nothing when no one has subscribed.
            StaticPropertyChanged?.Invoke(null, new PropertyChangedEventArgs(pPropertyName));
        }

        /// <summary>
        /// Delegates to AppData; this method raises no notification itself.
        /// </summary>
        public static void Reload()
        {
            AppData.ReloadEinstellungen();
        }

        #endregion
        #region Getter/Setter

        /// <summary>
        /// Every GetValue overload takes the default first so the compiler picks the overload from
        /// its type, and relies on CallerMemberName so the property name becomes the lookup key;
        /// renaming a property therefore leaves its stored row unread and the property reverts to
        /// its default.
        /// </summary>
        private static bool GetValue(bool pDefaultValue, [CallerMemberName] string pPropertyName = null)
        {
            Einstellung item = GetValueOrderd(pPropertyName);

            if (item != null)
            {
                // SetValue(bool) writes "True" or "False", and this compares ordinally with
                // true.ToString(), so only the exact text "True" reads as true; a row holding
                // "true", "1" or a null Value reads as false, not as the default.
                return item.Value == true.ToString();
            }

            return pDefaultValue;
        }

        /// <summary>
        /// Unlike the other overloads there is no null check: a missing row makes item.Value throw
        /// inside the try, and the bare catch turns that, a null Value, the stored text "null" or
        /// any unparseable text into the default.
        /// </summary>
        private static DateTime? GetValue(DateTime? pDefaultValue, [CallerMemberName] string pPropertyName = null)
        {
            Einstellung item = GetValueOrderd(pPropertyName);
            DateTime? result = null;

            try
            {
                result = DateTime.Parse(item.Value, CultureInfo.InvariantCulture);
            }
            catch
            {
                // ignored
            }

            // result stays null whenever parsing failed, so the default fills in; a stored value
            // can never produce null while the default is non-null.
            return result ?? pDefaultValue;
        }

        /// <summary>
        /// Returns the stored text as is, including null or empty, once a row exists; the default
        /// only applies when there is no row for the name. SchlussrechnungName, for example,
        /// returns null both with no row and with a row holding null.
        /// </summary>
        private static string GetValue(string pDefaultValue, [CallerMemberName] string pPropertyName = null)
        {
            Einstellung item = GetValueOrderd(pPropertyName);

            // A row whose Value is null still counts as present here, unlike the byte[] overload,
            // which checks item?.Value.
            if (item != null)
            {
                return item.Value;
            }

            return pDefaultValue;
        }

        /// <summary>
        /// Stored as Base64 text. No row or a null Value yields the default; any failure, such as
        /// text that is not valid Base64, goes to Common.HandleException and the method returns
        /// null whatever the default is.
        /// </summary>
        private static byte[] GetValue(byte[] pDefaultValue, [CallerMemberName] string pPropertyName = null)
        {
            Einstellung item = null;

            try
            {
                item = GetValueOrderd(pPropertyName);

                if (item?.Value != null)
                {
                    return Convert.FromBase64String(item.Value);
                }
                else
                {
                    return pDefaultValue;
                }
            }
            catch (Exception exp)
            {
                Common.HandleException(exp);

                // Clearing the Value in memory means later reads return the default instead of
                // failing again; LastDateChanged is not touched, so Save's change filter does not
                // pick up this row because of the clearing alone.
                if (item != null)
                {
                    item.Value = null;
                }

                return null;
            }
        }

        /// <summary>
        /// Three outcomes: no row gives the default; blank text or the literal "null" that
        /// SetValue(decimal?) writes gives null even when the default is non-null; other text is
        /// parsed and falls back to the default if parsing fails. StandardUst, for example,
        /// defaults to 0.19, but once set to null its row holds "null" and the getter returns null.
        /// </summary>
        private static decimal? GetValue(decimal? pDefaultValue, [CallerMemberName] string pPropertyName = null)
        {
            Einstellung item = GetValueOrderd(pPropertyName);

            if (item == null)
            {
                return pDefaultValue;
            }

            if (string.IsNullOrWhiteSpace(item.Value) || item.Value == "null")
            {
                return null;
            }

            decimal? result = null;

            try
            {

                // InvariantCulture matches the writer, so "0.07" reads back as 0.07 whatever the
                // user's culture.
                result = decimal.Parse(item.Value, CultureInfo.InvariantCulture);
            }
            catch
            {
                //ignored
            }

            return result ?? pDefaultValue;
        }

        /// <summary>
        /// Same rules as the decimal? overload: no row gives the default, blank or "null" gives
        /// null. The Frist properties write through SetValue(decimal?), so 14 is stored as "14" and
        /// parses back here, while a fractional text such as "14.5" fails TryParse and returns the
        /// default.
        /// </summary>
        private static int? GetValue(int? pDefaultValue, [CallerMemberName] string pPropertyName = null)
        {
            Einstellung item = GetValueOrderd(pPropertyName);

            if (item == null)
            {
                return pDefaultValue;
            }

            if (string.IsNullOrWhiteSpace(item.Value) || item.Value == "null")
            {
                return null;
            }

            int result;

            // int.TryParse uses the current culture and only accepts a whole integer, so "1.5" or
            // "abc" fall through to the default.
            if (int.TryParse(item.Value, out result))
            {
                return result;
            }

            return pDefaultValue;
        }

        /// <summary>
        /// A non-nullable int cannot hold null, so blank or "null" text falls back to the default
        /// here instead, as do a missing row and text that does not parse; NachkommastellenPreis
        /// reads 2 in all of those cases.
        /// </summary>
        private static int GetValue(int pDefaultValue, [CallerMemberName] string pPropertyName = null)
        {
            Einstellung item = GetValueOrderd(pPropertyName);

            if (item == null)
            {
                return pDefaultValue;
            }

            if (string.IsNullOrWhiteSpace(item.Value) || item.Value == "null")
            {
                return pDefaultValue;
            }

            int result;

            if (int.TryParse(item.Value, out result))
            {
                return result;
            }

            return pDefaultValue;
        }

        /// <summary>
        /// Every SetValue overload follows the same steps: find the newest row for the name, create
        /// and add one if none exists, write the text, then stamp LastDateChanged. The stamp both
        /// makes this row the one GetValueOrderd returns next and lets Save include it.
        /// </summary>
        private static void SetValue(byte[] pValue, [CallerMemberName] string pPropertyName = null)
        {
            Einstellung item = GetValueOrderd(pPropertyName);

            // A new row gets Guid.Empty as its ID; Save replaces it with a fresh Guid before
            // writing, so an empty ID marks a row that has not been saved yet.
            if (item == null)
            {
                item = new Einstellung { ID = Guid.Empty, Name = pPropertyName };
                // The row is added before its Value is set, so a handler run by the Add sees a
                // null Value; the property setter's own notification afterwards reports the final
                // value.
                AppData.EinstellungList.Add(item);
            }

            if (pValue != null)
            {
                // Encoded as Base64 to fit the text column that GetValue(byte[]) decodes. A null
                // array stores a null Value, which reads back as the default.
                item.Value = Convert.ToBase64String(pValue);
            }
            else
            {
                item.Value = null;
            }

            // Save only writes rows whose LastDateChanged is later than
            // AppData.LastDateRefreshedEinstellung, so this local-time stamp is what marks the row
            // as changed.
            item.LastDateChanged = DateTime.Now;
        }

        private static void SetValue(bool pValue, [CallerMemberName] string pPropertyName = null)
        {
            Einstellung item = GetValueOrderd(pPropertyName);

            if (item == null)
            {
                item = new Einstellung { ID = Guid.Empty, Name = pPropertyName };
                AppData.EinstellungList.Add(item);
            }

            // Invariant formatting yields "True" or "False", the exact text GetValue(bool)
            // compares against.
            item.Value = pValue.ToString(CultureInfo.InvariantCulture);
            item.LastDateChanged = DateTime.Now;
        }

        private static void SetValue(string pValue, [CallerMemberName] string pPropertyName = null)
        {
            Einstellung item = GetValueOrderd(pPropertyName);

            if (item == null)
            {
                item = new Einstellung { ID = Guid.Empty, Name = pPropertyName };
                AppData.EinstellungList.Add(item);
            }

            // A null string is stored as a null Value rather than the text "null", and
            // GetValue(string) returns it as null.
            item.Value = pValue;
            item.LastDateChanged = DateTime.Now;
        }

        private static void SetValue(int pValue, [CallerMemberName] string pPropertyName = null)
        {
            Einstellung item = GetValueOrderd(pPropertyName);

            if (item == null)
            {
                item = new Einstellung { ID = Guid.Empty, Name = pPropertyName };
                AppData.EinstellungList.Add(item);
            }

            // Written invariantly, so 1000 becomes "1000" with no group separator and int.TryParse
            // can read it back.
            item.Value = pValue.ToString(CultureInfo.InvariantCulture);
            item.LastDateChanged = DateTime.Now;
        }

        /// <summary>
        /// Names are matched exactly and case-sensitively. Rows are never merged, so several rows
        /// can share a name; ordering by LastDateChanged descending makes the most recently changed
        /// one win, and because every GetValue and SetValue overload goes through here, readers and
        /// writers agree on which row is current. Returns null when no row matches.
        /// </summary>
        private static Einstellung GetValueOrderd(string pPropertyName)
        {
            return
                AppData.EinstellungList.Where(pX => pX.Name == pPropertyName).OrderByDescending(pX => pX.LastDateChanged).FirstOrDefault();
        }

        /// <summary>
        /// A null date is stored as the literal text "null"; GetValue(DateTime?) cannot parse that
        /// and returns its default.
        /// </summary>
        private static void SetValue(DateTime? pValue, [CallerMemberName] string pPropertyName = null)
        {
            Einstellung item = GetValueOrderd(pPropertyName);

            if (item == null)
            {
                item = new Einstellung { ID = Guid.Empty, Name = pPropertyName };
                AppData.EinstellungList.Add(item);
            }

            item.Value = (pValue?.ToString(CultureInfo.InvariantCulture) ?? null) ?? "null";
            item.LastDateChanged = DateTime.Now;
        }

        /// <summary>
        /// Null becomes the text "null", which GetValue(decimal?) and GetValue(int?) map back to
        /// null; other values use invariant formatting, so 0.07M is written "0.07" and 14M is
        /// written "14".
        /// </summary>
        private static void SetValue(decimal? pValue, [CallerMemberName] string pPropertyName = null)
        {
            Einstellung item = GetValueOrderd(pPropertyName);

            if (item == null)
            {
                item = new Einstellung { ID = Guid.Empty, Name = pPropertyName };
                AppData.EinstellungList.Add(item);                
            }

            item.Value = (pValue?.ToString(CultureInfo.InvariantCulture) ?? null) ?? "null";
            item.LastDateChanged = DateTime.Now;
        }

        #endregion
        #region Methoden

        /// <summary>
        /// Runs Save on a thread-pool thread; exceptions from Save surface when the returned task
        /// is awaited, and the StaticPropertyChanged notification at the end of Save is raised on
        /// that pool thread.
        /// </summary>
        public static async Task SaveAsync(DbDal pContext = null)
        {
            await Task.Run(() => Save(pContext));
        }

        /// <summary>
        /// Writes changed settings through the given context, or through a new DbDal built from the
        /// "DbDal" name when none is passed. On error it disposes the context only if it created it
        /// here, leaving a passed context to the caller.
        /// </summary>
        public static void Save(DbDal pCtx = null)
        {
            Common.Dbg("AppSettings Save Start");

            DbDal ctx = null;

            try
            {
                ctx = pCtx != null ? pCtx : new DbDal("DbDal");

                foreach (Einstellung item in AppData.EinstellungList)
                {
                    // Rows not changed since AppData's last refresh are skipped, so settings that
                    // were only read cause no database work.
                    if (item.LastDateChanged > AppData.LastDateRefreshedEinstellung)
                    {
                        // Rows created by SetValue carry Guid.Empty; giving them a real ID first
                        // lets AddOrUpdate insert each under its own key instead of all sharing
                        // the empty Guid.
                        if (item.ID == Guid.Empty)
                        {
                            item.ID = Guid.NewGuid();
                        }

                        // Entity Framework's AddOrUpdate matches by primary key, inserting rows
                        // the database lacks and updating those it has, so new and edited settings
                        // take the same path.
                        ctx.Einstellungen.AddOrUpdate(item);
                    }

                }

                // One SaveChanges call writes all pending rows together; if it throws, control
                // goes to the catch below.
                ctx.SaveChanges();
            }
            catch (Exception exp)
            {
                // Only a context created here is disposed; a context passed in stays open for the
                // caller.
                if (pCtx == null)
                {
                    ctx?.Dispose();
                }

                // The exception is rethrown, so the notification and the closing log line below
                // run only after a successful save.
                throw exp;
            }


            // The empty name tells bound controls to re-read every static property after the save.
            NotifyStaticPropertyChanged(string.Empty);

            Common.Dbg("AppSettings Save End");
        }

        #endregion

        public static string AddtionalDateTextAngebot
        {
            // The default resource string is fetched on every read, even when a stored value wins,
            // so a change of UI language only changes what is shown for settings that were never
            // stored.
            get { return GetValue(Localization.AppSettings.GültigBis); }
            set
            {
                SetValue(value);
                NotifyStaticPropertyChanged();
            }
        }


        public static string AddtionalDateTextRechnung
        {
            get { return GetValue(Localization.AppSettings.FälligAm); }
            set
            {
                SetValue(value);
                NotifyStaticPropertyChanged();
            }
        }


        /// <summary>
        /// Auftragsbestätigung, Gutschrift and Angebot share the same default resource, but each is
        /// stored under its own property name, so changing one leaves the others alone.
        /// </summary>
        public static string AddtionalDateTextAuftragsbestätigung
        {
            get { return GetValue(Localization.AppSettings.GültigBis); }
            set
            {
                SetValue(value);
                NotifyStaticPropertyChanged();
            }
        }


        public static string AddtionalDateTextLieferschein
        {
            get { return GetValue(Localization.AppSettings.ErledigenBis); }
            set
            {
                SetValue(value);
                NotifyStaticPropertyChanged();
            }
        }


        public static string AddtionalDateTextGutschrift
        {
            get { return GetValue(Localization.AppSettings.GültigBis); }
            set
            {
                SetValue(value);
                NotifyStaticPropertyChanged();
            }
        }

        public static string AddtionalDateTextMahnung
        {
            get { return GetValue(Localization.AppSettings.FälligAm); }
            set
            {
                SetValue(value);
                NotifyStaticPropertyChanged();
            }
        }

        public static string AddtionalDateTextBestellung
        {
            get { return GetValue(Localization.AppSettings.LieferungBis); }
            set
            {
                SetValue(value);
                NotifyStaticPropertyChanged();
            }
        }



        public static string SachbearbeiterFortmatText
        {
            get { return GetValue(Localization.AppSettings.Sachbearbeite); }
            set
            {
                SetValue(value);
                NotifyStaticPropertyChanged();
            }
        }



        /// <summary>
        /// Number of decimal places for prices; 2 applies when no usable integer is stored.
        /// </summary>
        public static int NachkommastellenPreis
        {
            get { return GetValue(2); }
            set
            {
                SetValue(value);

                NotifyStaticPropertyChanged();
                // PreisMask is computed from this value and has no setter of its own, so it has to
                // be announced here for bound displays to pick up the new mask.
                NotifyStaticPropertyChanged(nameof(PreisMask));
            }
        }

        /// <summary>
        /// Builds a standard numeric format string: 2 places give "n2", 0 places give "n0".
        /// </summary>
        public static string PreisMask => @"n" + NachkommastellenPreis;

        public static int NachkommastellenMenge
        {
            get { return GetValue(2); }
            set
            {
                SetValue(value);

                NotifyStaticPropertyChanged();
                NotifyStaticPropertyChanged(nameof(MengeMask));
            }
        }

        /// <summary>
        /// Same pattern for quantities: 3 stored places give "n3".
        /// </summary>
        public static string MengeMask => @"n" + NachkommastellenMenge;

        public static string EmailMask
        {
            // The default is a regular expression for e-mail addresses: a local part, an @, a
            // dotted domain and a final label of 2 to 18 letters. It is returned as text; no
            // matching happens here.
            get { return GetValue(@"[a-zA-Z0-9._%+-]+@[a-zA-Z0-9.-]+\.[a-zA-Z]{2,18}"); }
            set
            {
                SetValue(value);
                NotifyStaticPropertyChanged();
            }
        }

        public static int Auftragnummer
        {
            get { return GetValue(1); }
            // The numbering counters default to 1 and are read and written like any other int
            // setting, so a new value reaches the database only when Save runs.
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static int Produktnummer
        {
            get { return GetValue(1); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static int Kundennummer
        {
            get { return GetValue(1); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static int Ausgabennummer
        {
            get { return GetValue(1); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static int Angebotnummer
        {
            get { return GetValue(1); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        /// <summary>
        /// Booleans with no row use the literal default passed here; note that GetValue(bool)
        /// returns false, not this default, when a row exists with unreadable text.
        /// </summary>
        public static bool RunsInNetwork
        {
            get { return GetValue(false); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string VertragsNameVorlage
        {
            // A template with composite-format placeholders {0} and {1}; the values that fill them
            // come from wherever the template is formatted.
            get { return GetValue(@"{0} {1}"); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string Kundetext
        {
            // The default joins the localized customer word with " {0}"; the concatenation runs on
            // every read, even when a stored value is returned.
            get { return GetValue(Resources.Localization.Resources.Customer + @" {0}"); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string Produkttext
        {
            get { return GetValue(Resources.Localization.Resources.Product + " {0}"); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static bool UsesLager
        {
            get { return GetValue(true); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static decimal? BestandDefault
        {
            // The (decimal?) cast is needed to pick the nullable decimal overload; a bare null
            // would not compile because several overloads accept it.
            get { return GetValue((decimal?)null); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static decimal? MinimalbestandDefault
        {
            get { return GetValue((decimal?)null); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static decimal? MaximalbestandDefault
        {
            get { return GetValue((decimal?)null); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        /// <summary>
        /// StandardUst falls back to 0.19 only when no row exists; once set to null it stays null,
        /// and StandardUstIndex then finds no match and returns 0.
        /// </summary>
        public static decimal? StandardUst
        {
            get { return GetValue(0.19M); }
            set
            {
                SetValue(value);
                NotifyStaticPropertyChanged();
                // StandardUstIndex is derived from this value, so it is announced too.
                NotifyStaticPropertyChanged(nameof(StandardUstIndex));
            }
        }

        /// <summary>
        /// Folder paths default to an empty string; both a missing row and a stored empty string
        /// read as empty, while a stored null reads as null.
        /// </summary>
        public static string BelegeVerzeichnis
        {
            get { return GetValue(string.Empty); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string AttachmentsFolder
        {
            get { return GetValue(string.Empty); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static bool UseSpecialSort
        {
            get { return GetValue(false); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string Fusszeile
        {
            get { return GetValue(""); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string Kopfzeile
        {
            get { return GetValue(""); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string Absender
        {
            get { return GetValue(""); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static byte[] Logo
        {
            // The cast picks the byte[] overload; without it a bare null would be ambiguous among
            // the reference and nullable overloads.
            get { return GetValue((byte[])null); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string VorlagenVerzeichnisPfad
        {
            get { return GetValue(string.Empty); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        /// <summary>
        /// Report template file names. Most document types default to the same grouped template,
        /// while Lieferschein, Bestellung, Mahnung, Brief, Wareneingang and Registrierkasse have
        /// their own files. Only a file name is stored by default, so combining it with a folder
        /// happens outside this class.
        /// </summary>
        public static string AngebotVorlagePfad
        {
            get { return GetValue(@"Vorlage-Gruppiert.repx"); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string RechnungVorlagePfad
        {
            get { return GetValue(@"Vorlage-Gruppiert.repx"); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string Rechnung2VorlagePfad
        {
            get { return GetValue(@"Vorlage-Gruppiert.repx"); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string Rechnung3VorlagePfad
        {
            get { return GetValue(@"Vorlage-Gruppiert.repx"); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string Rechnung4VorlagePfad
        {
            get { return GetValue(@"Vorlage-Gruppiert.repx"); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string AuftragVorlagePfad
        {
            get { return GetValue(@"Vorlage-Gruppiert.repx"); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string LieferscheinVorlagePfad
        {
            get { return GetValue(@"Vorlage-Lieferschein.repx"); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string GutschriftVorlagePfad
        {
            get { return GetValue(@"Vorlage-Gruppiert.repx"); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string BestellungVorlagePfad
        {
            get { return GetValue(@"Vorlage-Bestellung.repx"); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string MahnungVorlagePfad
        {
            get { return GetValue(@"Vorlage-Mahnung.repx"); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string BriefVorlagePfad
        {
            get { return GetValue(@"Vorlage-Brief.repx"); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string WareneingangVorlagePfad
        {
            get { return GetValue(@"Vorlage-Wareneingang.repx"); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string OffenerAuftragVorlagePfad
        {
            get { return GetValue(@"Vorlage-Gruppiert.repx"); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string RegistrierkasseVorlagePfad
        {
            get { return GetValue(@"Vorlage-Registrierkasse-A4.repx"); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string LeistungsdatumText
        {
            get { return GetValue(Localization.AppSettings.LeistungsdatumDatumDesDokuments); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string LandRichtAdr
        {
            get { return GetValue(string.Empty); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        /// <summary>
        /// BruttoNettoText is computed from this value; the setter announces only PreiseSindBrutto.
        /// </summary>
        public static bool PreiseSindBrutto
        {
            get { return GetValue(true); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        /// <summary>
        /// VerrechneUst decides UstListe and StandardUstIndex: false collapses the list to a single
        /// 0 entry and the index to 0. Its setter announces only VerrechneUst.
        /// </summary>
        public static bool VerrechneUst
        {
            get { return GetValue(true); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        /// <summary>
        /// The first exemption text defaults to a localized resource; the five numbered extras
        /// default to empty. All six are combined in UStBefreiungTexteList through
        /// Helpers.RemoveNullAndWhitespace.
        /// </summary>
        public static string UStBefreiungText
        {
            get { return GetValue(Localization.AppSettings.UmsatzsteuerbefreiungGem7UStG); }
            // Each exemption-text setter also announces UStBefreiungTexteList because that list is
            // rebuilt from these six values on every read.
            set { SetValue(value); NotifyStaticPropertyChanged(); NotifyStaticPropertyChanged(nameof(UStBefreiungTexteList)); }
        }

        public static string UStBefreiungText1
        {
            get { return GetValue(""); }
            set { SetValue(value); NotifyStaticPropertyChanged(); NotifyStaticPropertyChanged(nameof(UStBefreiungTexteList)); }
        }

        public static string UStBefreiungText2
        {
            get { return GetValue(""); }
            set { SetValue(value); NotifyStaticPropertyChanged(); NotifyStaticPropertyChanged(nameof(UStBefreiungTexteList)); }
        }

        public static string UStBefreiungText3
        {
            get { return GetValue(""); }
            set { SetValue(value); NotifyStaticPropertyChanged(); NotifyStaticPropertyChanged(nameof(UStBefreiungTexteList)); }
        }

        public static string UStBefreiungText4
        {
            get { return GetValue(""); }
            set { SetValue(value); NotifyStaticPropertyChanged(); NotifyStaticPropertyChanged(nameof(UStBefreiungTexteList)); }
        }

        public static string UStBefreiungText5
        {
            get { return GetValue(""); }
            set { SetValue(value); NotifyStaticPropertyChanged(); NotifyStaticPropertyChanged(nameof(UStBefreiungTexteList)); }
        }

        /// <summary>
        /// A new list is built on every read, always in the same order: the main text first, then
        /// texts 1 to 5.
        /// </summary>
        public static List<string> UStBefreiungTexteList => Helpers.RemoveNullAndWhitespace(new List<string> { UStBefreiungText, UStBefreiungText1, UStBefreiungText2, UStBefreiungText3, UStBefreiungText4, UStBefreiungText5 });

        public static string RegistrierkasseKopftext
        {
            get { return GetValue(string.Empty); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string RegistrierkasseFusstext
        {
            get { return GetValue(string.Empty); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string AlternativText
        {
            get { return GetValue(@"Alternativ"); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static bool RappenRundung
        {
            get { return GetValue(false); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string MandantUid
        {
            // The Mandant properties default either to localized resource strings or to fixed
            // literals, which are returned until a value is stored.
            get { return GetValue(Localization.AppSettings.MandantUid); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string MandantSteuernummer
        {
            get { return GetValue(string.Empty); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string MandantName
        {
            get { return GetValue(Localization.AppSettings.MandantName); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string MandantAnschrift
        {
            get { return GetValue(Localization.AppSettings.MandantAnschrift); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string MandantPostfach
        {
            get { return GetValue(string.Empty); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string MandantOrt
        {
            get { return GetValue("Berlin"); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string MandantPlz
        {
            get { return GetValue("10115"); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string MandantLand
        {
            get { return GetValue(Localization.AppSettings.MandantLand); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string MandantTelefon
        {
            get { return GetValue("+49 1234 456789"); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string MandantEmail
        {
            get { return GetValue("office@beispielfirma.example"); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string MandantKontakt
        {
            get { return GetValue("Max Mustermann"); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string MandantKontoInhaber
        {
            get { return GetValue("Mustermann"); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string MandantKuerzel
        {
            get { return GetValue("Max Mustermann"); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string MandantIban
        {
            get { return GetValue("DE789012345678901234"); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string MandantBankName
        {
            get { return GetValue(string.Empty); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string MandantBic
        {
            get { return GetValue("BFKKDE2K"); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string MandantLieferantennummer
        {
            get { return GetValue(string.Empty); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        /// <summary>
        /// The thirteen numbered rates feed UstListe in order. Ust1 to Ust3 have non-null defaults
        /// (0, 0.07, 0.19); Ust4 to Ust13 default to null and stay out of the list until set.
        /// </summary>
        public static decimal? Ust1
        {
            // Ust1's default of zero is skipped by CheckAndAddUSt, so by default it adds no list
            // entry.
            get { return GetValue(0M); }
            set
            {
                SetValue(value);
                NotifyStaticPropertyChanged();
                NotifyStaticPropertyChanged(nameof(UstListe));
                // Every rate setter announces UstListe and StandardUstIndex, since changing any
                // rate can add, remove or move entries and so shift the index of the default rate.
                NotifyStaticPropertyChanged(nameof(StandardUstIndex));
            }
        }

        public static decimal? Ust2
        {
            get { return GetValue(0.07M); }
            set
            {
                SetValue(value);
                NotifyStaticPropertyChanged();
                NotifyStaticPropertyChanged(nameof(UstListe));
                NotifyStaticPropertyChanged(nameof(StandardUstIndex));
            }
        }

        public static decimal? Ust3
        {
            get { return GetValue(0.19M); }
            set
            {
                SetValue(value);
                NotifyStaticPropertyChanged();
                NotifyStaticPropertyChanged(nameof(UstListe));
                NotifyStaticPropertyChanged(nameof(StandardUstIndex));
            }
        }

        public static decimal? Ust4
        {
            get { return GetValue((decimal?)null); }
            set
            {
                SetValue(value);
                NotifyStaticPropertyChanged();
                NotifyStaticPropertyChanged(nameof(UstListe));
                NotifyStaticPropertyChanged(nameof(StandardUstIndex));
            }
        }

        public static decimal? Ust5
        {
            get { return GetValue((decimal?)null); }
            set
            {
                SetValue(value);
                NotifyStaticPropertyChanged();
                NotifyStaticPropertyChanged(nameof(UstListe));
                NotifyStaticPropertyChanged(nameof(StandardUstIndex));
            }
        }

        public static decimal? Ust6
        {
            get { return GetValue((decimal?)null); }
            set
            {
                SetValue(value);
                NotifyStaticPropertyChanged();
                NotifyStaticPropertyChanged(nameof(UstListe));
                NotifyStaticPropertyChanged(nameof(StandardUstIndex));
            }
        }

        public static decimal? Ust7
        {
            get { return GetValue((decimal?)null); }
            set
            {
                SetValue(value);
                NotifyStaticPropertyChanged();
                NotifyStaticPropertyChanged(nameof(UstListe));
                NotifyStaticPropertyChanged(nameof(StandardUstIndex));
            }
        }

        public static decimal? Ust8
        {
            get { return GetValue((decimal?)null); }
            set
            {
                SetValue(value);
                NotifyStaticPropertyChanged();
                NotifyStaticPropertyChanged(nameof(UstListe));
                NotifyStaticPropertyChanged(nameof(StandardUstIndex));
            }
        }

        public static decimal? Ust9
        {
            get { return GetValue((decimal?)null); }
            set
            {
                SetValue(value);
                NotifyStaticPropertyChanged();
                NotifyStaticPropertyChanged(nameof(UstListe));
                NotifyStaticPropertyChanged(nameof(StandardUstIndex));
            }
        }

        public static decimal? Ust10
        {
            get { return GetValue((decimal?)null); }
            set
            {
                SetValue(value);
                NotifyStaticPropertyChanged();
                NotifyStaticPropertyChanged(nameof(UstListe));
                NotifyStaticPropertyChanged(nameof(StandardUstIndex));
            }
        }

        public static decimal? Ust11
        {
            get { return GetValue((decimal?)null); }
            set
            {
                SetValue(value);
                NotifyStaticPropertyChanged();
                NotifyStaticPropertyChanged(nameof(UstListe));
                NotifyStaticPropertyChanged(nameof(StandardUstIndex));
            }
        }

        public static decimal? Ust12
        {
            get { return GetValue((decimal?)null); }
            set
            {
                SetValue(value);
                NotifyStaticPropertyChanged();
                NotifyStaticPropertyChanged(nameof(UstListe));
                NotifyStaticPropertyChanged(nameof(StandardUstIndex));
            }
        }

        public static decimal? Ust13
        {
            get { return GetValue((decimal?)null); }
            set
            {
                SetValue(value);
                NotifyStaticPropertyChanged();
                NotifyStaticPropertyChanged(nameof(UstListe));
                NotifyStaticPropertyChanged(nameof(StandardUstIndex));
            }
        }

        /// <summary>
        /// Free-field labels for documents, customers and products. All default to empty and are
        /// plain strings, the Zahl and Datum ones included, so no number or date parsing happens
        /// here.
        /// </summary>
        public static string DokumentFeld1
        {
            get { return GetValue(string.Empty); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string DokumentFeld2
        {
            get { return GetValue(string.Empty); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string DokumentFeld3
        {
            get { return GetValue(string.Empty); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string DokumentFeld4
        {
            get { return GetValue(string.Empty); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string DokumentFeld5
        {
            get { return GetValue(string.Empty); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string DokumentFeld6
        {
            get { return GetValue(string.Empty); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string DokumentFeld7
        {
            get { return GetValue(string.Empty); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string DokumentFeld8
        {
            get { return GetValue(string.Empty); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string DokumentZahl1
        {
            get { return GetValue(string.Empty); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string DokumentZahl2
        {
            get { return GetValue(string.Empty); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string DokumentZahl3
        {
            get { return GetValue(string.Empty); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string DokumentZahl4
        {
            get { return GetValue(string.Empty); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string DokumentZahl5
        {
            get { return GetValue(string.Empty); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string DokumentDatum1
        {
            get { return GetValue(string.Empty); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string DokumentDatum2
        {
            get { return GetValue(string.Empty); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string DokumentDatum3
        {
            get { return GetValue(string.Empty); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string KundeFeld1
        {
            get { return GetValue(string.Empty); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string KundeFeld2
        {
            get { return GetValue(string.Empty); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string KundeFeld3
        {
            get { return GetValue(string.Empty); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string KundeFeld4
        {
            get { return GetValue(string.Empty); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string KundeFeld5
        {
            get { return GetValue(string.Empty); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string KundeFeld6
        {
            get { return GetValue(string.Empty); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string KundeFeld7
        {
            get { return GetValue(string.Empty); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string KundeFeld8
        {
            get { return GetValue(string.Empty); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string KundeZahl1
        {
            get { return GetValue(string.Empty); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string KundeZahl2
        {
            get { return GetValue(string.Empty); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string KundeZahl3
        {
            get { return GetValue(string.Empty); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string KundeZahl4
        {
            get { return GetValue(string.Empty); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string KundeZahl5
        {
            get { return GetValue(string.Empty); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string KundeDatum1
        {
            get { return GetValue(string.Empty); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string KundeDatum2
        {
            get { return GetValue(string.Empty); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string KundeDatum3
        {
            get { return GetValue(string.Empty); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string ProduktFeld1
        {
            get { return GetValue(string.Empty); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string ProduktFeld2
        {
            get { return GetValue(string.Empty); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string ProduktFeld3
        {
            get { return GetValue(string.Empty); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string ProduktFeld4
        {
            get { return GetValue(string.Empty); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string ProduktFeld5
        {
            get { return GetValue(string.Empty); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string ProduktFeld6
        {
            get { return GetValue(string.Empty); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string ProduktFeld7
        {
            get { return GetValue(string.Empty); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string ProduktFeld8
        {
            get { return GetValue(string.Empty); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string ProduktZahl1
        {
            get { return GetValue(string.Empty); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string ProduktZahl2
        {
            get { return GetValue(string.Empty); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string ProduktZahl3
        {
            get { return GetValue(string.Empty); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string ProduktZahl4
        {
            get { return GetValue(string.Empty); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string ProduktZahl5
        {
            get { return GetValue(string.Empty); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string ProduktDatum1
        {
            get { return GetValue(string.Empty); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string ProduktDatum2
        {
            get { return GetValue(string.Empty); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string ProduktDatum3
        {
            get { return GetValue(string.Empty); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        /// <summary>
        /// Mahnung labels default to resource strings from MahnungWindowRes; fees and interest
        /// values are decimals and the Frist values are integers.
        /// </summary>
        public static string MahnungZahlungserinnerungBez
        {
            get { return GetValue(MahnungWindowRes.Zahlungserinnerung); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        /// <summary>
        /// Fees default to 45 and 85 and interest to 0.06 and 0.08; the Zahlungserinnerung fee and
        /// interest default to null.
        /// </summary>
        public static decimal? MahnungErsteMahnungGebühr
        {
            get { return GetValue(45M); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static decimal? MahnungLetzteMahnungGebühr
        {
            get { return GetValue(85M); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string MahnungErsteMahnungBez
        {
            get { return GetValue(MahnungWindowRes.ErsteMahnung); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string MahnungLetzteMahnungBez
        {
            get { return GetValue(MahnungWindowRes.LetzteMahnung); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static decimal? MahnungErsteMahnungZinsen
        {
            get { return GetValue(0.06M); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static decimal? MahnungLetzteMahnungZinsen
        {
            get { return GetValue(0.08M); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        /// <summary>
        /// Reads use the int? overload but writes go through the decimal? overload, so 14 is stored
        /// as "14" and null as "null", and the int? getter reads them back as 14 and null.
        /// </summary>
        public static int? MahnungZahlungserinnerungFrist
        {
            get { return GetValue((int?)14); }
            set
            {
                // The cast is exact for every int value because decimal covers the whole int
                // range.
                SetValue(value != null ? (decimal)value.Value : (decimal?)null);
                NotifyStaticPropertyChanged();
            }
        }

        public static decimal? MahnungZahlungserinnerungGebühr
        {
            get { return GetValue((decimal?)null); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static decimal? MahnungZahlungserinnerungZinsen
        {
            get { return GetValue((decimal?)null); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        /// <summary>
        /// Same storage path as MahnungZahlungserinnerungFrist: cast to decimal on write, parsed as
        /// int on read, default 14.
        /// </summary>
        public static int? MahnungErsteMahnungFrist
        {
            get { return GetValue((int?)14); }
            set
            {
                SetValue(value != null ? (decimal)value.Value : (decimal?)null);
                NotifyStaticPropertyChanged();
            }
        }

        public static int? MahnungLetzteMahnungFrist
        {
            get { return GetValue((int?)14); }
            set
            {
                SetValue(value != null ? (decimal)value.Value : (decimal?)null);
                NotifyStaticPropertyChanged();
            }
        }

        public static bool MailPersoenlicheAnrede
        {
            get { return GetValue(false); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        /// <summary>
        /// Builds the VAT choices fresh on each read from StandardUst and Ust1 to Ust13, so every
        /// read also re-reads fourteen settings.
        /// </summary>
        public static List<Ust> UstListe
        {
            get
            {
                // With VAT off the stored rates are ignored and the list holds one entry with
                // Prozent 0.
                if (VerrechneUst == false)
                {
                    return new List<Ust>() { new Ust() { Name = @"0%", Prozent = 0M } };
                }

                // Worked example with defaults: StandardUst 0.19 is added, Ust1 0 is skipped, Ust2
                // 0.07 is added, Ust3 0.19 is a duplicate and skipped, Ust4 to Ust13 are null; the
                // 0 entry is then inserted, giving Prozent values [0, 0.19, 0.07] and
                // StandardUstIndex 1.
                List<Ust> result = new List<Ust>();

                // StandardUst is checked first, so it comes right after the 0 entry unless it is
                // null or zero.
                CheckAndAddUSt(result, StandardUst);
                CheckAndAddUSt(result, Ust1);
                CheckAndAddUSt(result, Ust2);
                CheckAndAddUSt(result, Ust3);
                CheckAndAddUSt(result, Ust4);
                CheckAndAddUSt(result, Ust5);
                CheckAndAddUSt(result, Ust6);
                CheckAndAddUSt(result, Ust7);
                CheckAndAddUSt(result, Ust8);
                CheckAndAddUSt(result, Ust9);
                CheckAndAddUSt(result, Ust10);
                CheckAndAddUSt(result, Ust11);
                CheckAndAddUSt(result, Ust12);
                CheckAndAddUSt(result, Ust13);

                // CheckAndAddUSt never adds a zero rate, so this condition holds on every path and
                // the 0 entry always ends up at index 0.
                if (result.Count(pX => pX.Prozent == 0.00M) == 0)
                {
                    result.Insert(0, new Ust { Name = @"0%", Prozent = 0M });
                }

                return result;
            }
        }

        /// <summary>
        /// The name is the rate formatted with the current culture's percent pattern. Under a
        /// culture that writes 0.19 as "19,00 %", the replacements shorten it to "19%"; a rate with
        /// decimals such as 0.075 keeps its digits, and text using a dot as decimal separator is
        /// left unchanged.
        /// </summary>
        private static Ust GenerateMwStItem(decimal? pUSt)
        {
            return new Ust() { Name = string.Format("{0:p}", pUSt).Replace(@",00 %", @"%").Replace(@",00%", @"%"), Prozent = pUSt ?? 0.0M };
        }

        /// <summary>
        /// Position of StandardUst within UstListe. Returns 0, the zero-rate entry, when VAT is off
        /// or no entry matches.
        /// </summary>
        public static int StandardUstIndex
        {
            get
            {
                if (VerrechneUst == false)
                {
                    return 0;
                }

                // Reading UstListe here rebuilds the list; comparing with a null StandardUst is
                // false for every entry, so FindIndex then returns -1 and the fallback below
                // applies.
                int result = UstListe.FindIndex(pX => pX.Prozent == StandardUst);

                if (result >= 0)
                {
                    return result;
                }

                return 0;
            }
        }

        /// <summary>
        /// Adds a rate only if it is non-null, non-zero and not yet present. The duplicate check
        /// compares decimal values, so 0.19 and 0.190 count as the same rate.
        /// </summary>
        private static void CheckAndAddUSt(List<Ust> pList, decimal? pUSt)
        {
            if (pUSt != null)
            {
                if (pUSt != 0.00M)
                {
                    // All() on an empty list is true, so the first non-zero rate is always added.
                    if (pList.All(pX => pX.Prozent != pUSt))
                    {
                        Ust item = GenerateMwStItem(pUSt);
                        pList.Add(item);
                    }
                }
            }
        }



        /// <summary>
        /// Document-name templates default to a localized prefix plus "-{0}/{2:yyyy}": as composite
        /// format strings they use argument 0 and argument 2 formatted as a four-digit year, so
        /// formatting one needs at least three arguments, and argument 1 is unused by the default.
        /// </summary>
        public static string Angebottext
        {
            get { return GetValue(Localization.AppSettings.AngebottextPrefix + "-{0}/{2:yyyy}"); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string BetreffKunde
        {
            get { return GetValue(@"{0} {1}"); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string BetreffAngebot
        {
            get { return GetValue(@"{0} {1}"); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string Rechnungtext
        {
            get { return GetValue(Localization.AppSettings.RechnungtextPrefix + "-{0}/{2:yyyy}"); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        /// <summary>
        /// Each document type keeps its own counter, defaulting to 1, next to its name template and
        /// its Betreff template.
        /// </summary>
        public static int Rechnungnummer
        {
            get { return GetValue(1); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string BetreffRechnung
        {
            get { return GetValue(@"{0} {1}"); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string Rechnung2text
        {
            get { return GetValue(Localization.AppSettings.Rechnung2textPrefix + "-{0}/{2:yyyy}"); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static int Rechnung2nummer
        {
            get { return GetValue(1); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string BetreffRechnung2
        {
            get { return GetValue(@"{0} {1}"); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string Rechnung3text
        {
            get { return GetValue(Localization.AppSettings.Rechnung3textPrefix + "-{0}/{2:yyyy}"); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static int Rechnung3nummer
        {
            get { return GetValue(1); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string BetreffRechnung3
        {
            get { return GetValue(@"{0} {1}"); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string Rechnung4text
        {
            get { return GetValue(Localization.AppSettings.Rechnung4textPrefix + "-{0}/{2:yyyy}"); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static int Rechnung4nummer
        {
            get { return GetValue(1); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string BetreffRechnung4
        {
            get { return GetValue(@"{0} {1}"); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static int Lieferscheinnummer
        {
            get { return GetValue(1); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        /// <summary>
        /// Auftrag and Lieferschein name templates follow the same "-{0}/{2:yyyy}" pattern with
        /// their own localized prefixes.
        /// </summary>
        public static string Auftragtext
        {
            get { return GetValue(Localization.AppSettings.AuftragtextPrefix + "-{0}/{2:yyyy}"); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string Lieferscheintext
        {
            get { return GetValue(Localization.AppSettings.LieferscheintextPrefix + "-{0}/{2:yyyy}"); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string BetreffAuftrag
        {
            get { return GetValue(@"{0} {1}"); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string BetreffLieferschein
        {
            get { return GetValue(@"{0} {1}"); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string Gutschrifttext
        {
            get { return GetValue(Localization.AppSettings.GutschrifttextPrefix + "-{0}/{2:yyyy}"); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static int Gutschriftnummer
        {
            get { return GetValue(1); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string BetreffGutschrift
        {
            get { return GetValue(@"{0} {1}"); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string BetreffProdukt
        {
            get { return GetValue(@"{0} {1}"); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string BestellungNameVorlage
        {
            get { return GetValue(Localization.AppSettings.BestellungNameVorlagePrefix + "-{0}/{2:yyyy}"); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static int BestellungNummer
        {
            get { return GetValue(1); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string BetreffBestellung
        {
            get { return GetValue(@"{0} {1}"); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string MahnungNameVorlage
        {
            get { return GetValue(Localization.AppSettings.MahnungNameVorlagePrefix + "-{0}/{2:yyyy}"); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static int MahnungNummer
        {
            get { return GetValue(1); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string BetreffMahnung
        {
            get { return GetValue(@"{0} {1}"); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string BriefNameVorlage
        {
            get { return GetValue(Localization.AppSettings.BriefNameVorlagePrefix + "-{0}/{2:yyyy}"); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static int BriefNummer
        {
            get { return GetValue(1); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string BetreffBrief
        {
            get { return GetValue(@"{0} {1}"); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string WareneingangNameVorlage
        {
            get { return GetValue(Localization.AppSettings.WareneingangNameVorlagePrefix + "-{0}/{2:yyyy}"); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static int WareneingangNummer
        {
            get { return GetValue(1); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string BetreffWareneingang
        {
            get { return GetValue(@"{0} {1}"); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string OffenerAuftragNameVorlage
        {
            get { return GetValue(Localization.AppSettings.OffenerAuftragNameVorlagePrefix + "-{0}/{2:yyyy}"); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static int OffenerAuftragNummer
        {
            get { return GetValue(1); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string BetreffOffenerAuftrag
        {
            get { return GetValue(@"{0} {1}"); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        /// <summary>
        /// Unlike the other name templates, this default uses a space and only placeholder {0}, so
        /// one argument is enough.
        /// </summary>
        public static string RegistrierkasseNameVorlage
        {
            get { return GetValue(Localization.AppSettings.RegistrierkasseNameVorlage + " {0}"); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static int RegistrierkasseNummer
        {
            get { return GetValue(1); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string BetreffRegistrierkasse
        {
            get { return GetValue(@"{0} {1}"); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string RegKassennummer
        {
            get { return GetValue("Test - Kasse: 01"); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string BetreffVertraege
        {
            get { return GetValue(@"{0} {1}"); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static int VertragsNummer
        {
            get { return GetValue(1); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        /// <summary>
        /// The Font with which the Program should run
        /// </summary>
        public static string FontName
        {
            // Stored under the key "FontName"; the default applies only when no row exists, while
            // a stored empty string is returned as empty.
            get { return GetValue(@"Segoe UI"); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        /// <summary>
        /// The Font Size with which the Program should run
        /// </summary>
        public static int FontSize
        {
            // Blank, "null" or unparseable stored text falls back to 10.
            get { return GetValue(10); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static bool UseOnlyProduktFromLieferantget
        {
            get { return GetValue(false); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static int MaxDokumentInQuestionBox
        {
            get { return GetValue(12); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static bool CopyRabatt
        {
            get { return GetValue(false); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        /// <summary>
        /// A wildcard pattern in which * matches any run of characters, so by default only names
        /// starting with Vorlage and ending in .repx fit.
        /// </summary>
        public static string VorlagenFilter
        {
            get { return GetValue(@"Vorlage*.repx"); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        /// <summary>
        /// The greeting templates reference placeholder {3}, so formatting them needs at least four
        /// arguments; {2} is not used by the default.
        /// </summary>
        public static string AnredeFrau
        {
            get { return GetValue(Localization.AppSettings.AnredeFrau + @" {0} {1} {3},"); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string AnredeMann
        {
            get { return GetValue(Localization.AppSettings.AnredeMann + @" {0} {1} {3},"); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string AnredeDefault
        {
            get { return GetValue(Localization.AppSettings.AnredeDefault); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string AgbPath
        {
            get { return GetValue(string.Empty); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static bool UseAutoZahlungsziel
        {
            get { return GetValue(true); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static bool UsePrivatFirmenPreise
        {
            get { return GetValue(true); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static bool ShowAlternativ
        {
            get { return GetValue(true); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static bool ShowGobLock
        {
            get { return GetValue(false); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static bool UseOnlyProduktFromLieferant
        {
            get { return GetValue(false); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }


        /// <summary>
        /// Read-only; picks one of two resource strings from PreiseSindBrutto on each read and
        /// stores nothing.
        /// </summary>
        public static string BruttoNettoText
        {
            get { return PreiseSindBrutto ? ProduktResource.PriceBrutto : ProduktResource.PriceNetto; }
        }

        /// <summary>
        /// Defaults to 800 when no usable integer is stored.
        /// </summary>
        public static int InputTimerDelay
        {
            get { return GetValue(800); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static bool SortProduktAbsteigend
        {
            get { return GetValue(true); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static bool SortKundenAbsteigend
        {
            get { return GetValue(true); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string LeistungszeitraumFormat
        {
            get { return GetValue(@"{0} {1}"); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string LeistungszeitraumFormatBeschreibung
        {
            get { return GetValue(@"{0}"); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static int CommitRowCount
        {
            get { return GetValue(1); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static bool StartedFirstTime
        {
            get { return GetValue(false); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string KontenplanUmsatzsteuer
        {
            get { return GetValue(Localization.AppSettings.KontenplanUmsatzsteuer); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string KontenplanPrivat
        {
            get { return GetValue(Localization.AppSettings.KontenplanPrivat); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        /// <summary>
        /// The Kontenplan texts are turned into lists by Helpers.FillWithValuesFromText and sorted
        /// with the default string comparer, so account numbers are ordered as text: "10" sorts
        /// before "9".
        /// </summary>
        public static List<string> KontenplanPrivatList => Helpers.FillWithValuesFromText(KontenplanPrivat).OrderBy(pX => pX).ToList();

        /// <summary>
        /// The Str variant hands the same text to Helpers.FillWithValuesFromTextStr without
        /// sorting.
        /// </summary>
        public static string KontenplanPrivatStr => Helpers.FillWithValuesFromTextStr(KontenplanPrivat);

        public static string KontenplanGebühr
        {
            get { return GetValue(Localization.AppSettings.KontenplanGebühr); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string KontenplanVorsteuer
        {
            get { return GetValue(Localization.AppSettings.KontenplanVorsteuer); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static List<string> KontenplanUmsatzsteuerList => Helpers.FillWithValuesFromText(KontenplanUmsatzsteuer).OrderBy(pX => pX).ToList();

        public static string KontenplanUmsatzsteuerStr => Helpers.FillWithValuesFromTextStr(KontenplanUmsatzsteuer);

        public static string KontenplanAnzahlungenBestellungen
        {
            get { return GetValue(Localization.AppSettings.KontenplanAnzahlungenBestellungen); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string KontenplanGutschrift
        {
            get { return GetValue(Localization.AppSettings.KontenplanGutschrift); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string KontenplanVerbindlichkeitGutschrift
        {
            get { return GetValue(Localization.AppSettings.KontenplanVerbindlichkeitGutschrift); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string KontenplanErtragskontoAusland0Prozent
        {
            get { return GetValue(Localization.AppSettings.KontenplanErtragskontoAusland0Prozent); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string KontenplanErtragskontoEu0Prozent
        {
            get { return GetValue(Localization.AppSettings.KontenplanErtragskontoEu0Prozent); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string KontenplanErtragskonto
        {
            get { return GetValue(Localization.AppSettings.KontenplanErtragskont); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string KontenplanErtragskontoStr => Helpers.FillWithValuesFromTextStr(KontenplanErtragskonto);

        public static List<string> KontenplanErtragskontoList => Helpers.FillWithValuesFromText(KontenplanErtragskonto).OrderBy(pX => pX).ToList();

        public static string KontenplanSonstigeErtragskonto
        {
            get { return GetValue(Localization.AppSettings.KontenplanSonstigeErtragskonto); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static List<string> KontenplanSonstigeErtragskontoList => Helpers.FillWithValuesFromText(KontenplanSonstigeErtragskonto).OrderBy(pX => pX).ToList();

        public static string KontenplanSonstigeErtragskontoStr => Helpers.FillWithValuesFromTextStr(KontenplanSonstigeErtragskonto);

        public static string KontenplanOffeneForderung
        {
            get { return GetValue(Localization.AppSettings.KontenplanOffeneForderung); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string KontenplanZahlungsmittel
        {
            get { return GetValue(Localization.AppSettings.KontenplanZahlungsmittel); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        /// <summary>
        /// This sorted list also supplies the default for ZahlungDefaultKonto.
        /// </summary>
        public static List<string> KontenplanZahlungsmittelList => Helpers.FillWithValuesFromText(KontenplanZahlungsmittel).OrderBy(pX => pX).ToList();

        public static bool CopyTexte
        {
            get { return GetValue(false); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static bool CopyBetreff
        {
            get { return GetValue(false); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static bool CopyReferenz
        {
            get { return GetValue(true); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static bool CopyZahlungen
        {
            get { return GetValue(true); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static bool DokumenteGruppieren
        {
            get { return GetValue(false); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static bool SammelRechnungAufErledigt
        {
            get { return GetValue(true); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string ZahlungDefaultKonto
        {
            // The default is the first entry of KontenplanZahlungsmittelList and is evaluated
            // before the stored value is looked up, so that list needs at least one entry even
            // when a value is stored; otherwise the indexer throws ArgumentOutOfRangeException.
            get { return GetValue(KontenplanZahlungsmittelList[0]); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string ZahlungDefaultBetreff
        {
            get { return GetValue(Localization.AppSettings.Eingang); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string EinnahmeBetreff
        {
            get { return GetValue(Localization.AppSettings.ZahlungEingang); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static bool CurrSymbolLeft
        {
            get { return GetValue(false); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string Waehrung
        {
            // The currency symbols are plain strings; all four default to the euro sign.
            get { return GetValue("€"); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string Waehrung2
        {
            get { return GetValue("€"); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string Waehrung3
        {
            get { return GetValue("€"); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string Waehrung4
        {
            get { return GetValue("€"); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static decimal? ProvisonProzentDecimal
        {
            get { return GetValue((decimal?)null); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string SchlussrechnungName
        {
            get { return GetValue((string)null); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        /// <summary>
        /// These labels default to resources from two different classes, MahnungWindowRes and
        /// SettingsUserControlResource.
        /// </summary>
        public static string MahnungMahnkostenBezeichnung
        {
            get { return GetValue(MahnungWindowRes.Mahnkosten); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string MahnungVerzugszinsenBezeichnung
        {
            get { return GetValue(SettingsUserControlResource.Verzugszinsen); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string SicherungVerzeichnisPfad
        {
            get { return GetValue(string.Empty); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static bool UseMandantNameInSaveFileName
        {
            get { return GetValue(false); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static bool UseKontenplan
        {
            get { return GetValue(true); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static bool ShowOffeneForderung
        {
            get { return GetValue(true); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static bool AusgabenPreiseSindNetto
        {
            get { return GetValue(true); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string KontenplanAusgaben
        {
            get { return GetValue(Localization.AppSettings.KontenplanAusgaben); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        /// <summary>
        /// Merges the account lists into one. Union drops duplicates, so an account listed in
        /// several plans appears once, and the result is sorted as text; each part is recomputed
        /// from its setting on every read.
        /// </summary>
        public static List<string> KontenplanAlleList => KontenplanAusgabenList.Union(KontenplanAnfangBuchungenList).Union(KontenplanErtragskontoList).Union(KontenplanAusgabenList).Union(KontenplanPrivatList).Union(KontenplanSonstigeErtragskontoList).Union(KontenplanUmsatzsteuerList).Union(KontenplanZahlungsmittelList).Distinct().OrderBy(pX => pX).ToList();

        public static List<string> KontenplanAusgabenList => Helpers.FillWithValuesFromText(KontenplanAusgaben).OrderBy(pX => pX).ToList();

        public static string KontenplanAusgabenStr => Helpers.FillWithValuesFromTextStr(KontenplanAusgaben);

        /// <summary>
        /// The payment methods are held as one text, which the helpers turn into
        /// RegKassenBezahlartenStr and RegKassenBezahlartenStrList.
        /// </summary>
        public static string RegKassenBezahlarten
        {
            get { return GetValue(Localization.AppSettings.BarBankomatKreditkarte); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string RegKassenLastSelectedBezahlart
        {
            get { return GetValue(Localization.AppSettings.RegKassenLastSelectedBezahlart); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string RegKassenBezahlartenStr => Helpers.FillWithValuesFromTextStr(RegKassenBezahlarten);

        /// <summary>
        /// Unlike the sorted Kontenplan lists, this list and KontenplanAnfangBuchungenList keep the
        /// helper's order.
        /// </summary>
        public static List<string> RegKassenBezahlartenStrList => Helpers.FillWithValuesFromText(RegKassenBezahlarten);

        public static bool AusgabenAlsoAuftrage
        {
            get { return GetValue(false); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static bool RegKassenInProduction
        {
            get { return GetValue(false); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string RegKassenKontonummer
        {
            get { return GetValue(Localization.AppSettings.RegKassenKontonummer); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string KontenplanZahlungsmittelStr => Helpers.FillWithValuesFromTextStr(KontenplanZahlungsmittel);

        public static string KontenplanAnfangBuchungen
        {
            get { return GetValue(Localization.AppSettings.KontenplanAnfangBuchungen); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string KontenplanAnfangBuchungenStr => Helpers.FillWithValuesFromTextStr(KontenplanAnfangBuchungen);

        public static List<string> KontenplanAnfangBuchungenList => Helpers.FillWithValuesFromText(KontenplanAnfangBuchungen);

        public static string AusgabenImportGKonto
        {
            get { return GetValue(Localization.AppSettings.AusgabenImportGKonto); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static bool LagerAngebot
        {
            get { return GetValue(false); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static bool LagerRechnung
        {
            get { return GetValue(true); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static bool LagerAuftrag
        {
            get { return GetValue(false); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static bool LagerGutschrift
        {
            get { return GetValue(false); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static bool LagerLieferschein
        {
            get { return GetValue(true); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static bool LagerBestellung
        {
            get { return GetValue(false); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static bool LagerWareneingang
        {
            get { return GetValue(true); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static bool LagerOffenerAuftrag
        {
            get { return GetValue(false); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static bool LagerRegistrierkasse
        {
            get { return GetValue(true); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static bool AutoUpdates
        {
            // The getter returns false without consulting the stored row, so what the setter
            // stores and announces does not change what is read.
            get { return false; }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static bool OpenBlog
        {
            get { return GetValue(true); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static bool MakeebInterfaceBbgFormat
        {
            get { return GetValue(false); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }


        /// <summary>
        /// Fixed literal defaults, returned until a value is stored.
        /// </summary>
        public static string ConsolidatorsBillerID
        {
            get { return GetValue("123456"); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string InvoiceRecipientsBillerID_BBG
        {
            get { return GetValue("ES00047941"); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string EMailBBG
        {
            get { return GetValue("bbg-invoice@erelation.at"); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string AusgabenImportKonto
        {
            get { return GetValue(Localization.AppSettings.AusgabenImportKonto); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        /// <summary>
        /// AusgabenImportKategorie defaults to the same resource string as AusgabenImportGKonto but
        /// is stored under its own name, so changing one does not change the other.
        /// </summary>
        public static string AusgabenImportKategorie
        {
            get { return GetValue(Localization.AppSettings.AusgabenImportGKonto); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string AusgabenImportKontoErl
        {
            get { return GetValue(Localization.AppSettings.AusgabenImportKontoErl); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string AusgabenImportKategorieErl
        {
            get { return GetValue(Localization.AppSettings.AusgabenImportKategorieErl); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }


        # region ERB Default Einstellungen
        /// <summary>
        /// These defaults are fixed literals, and stored values are kept like every other string
        /// setting.
        /// </summary>
        public static string MandantERBUsername
        {
            get { return GetValue("ERB_USERNAME_PLACEHOLDER"); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string MandantERBPassword
        {
            get { return GetValue("ERB_PASSWORD_PLACEHOLDER"); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static bool MandantERBUseTestflag
        {
            get { return GetValue(false); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string MandanERBWebserviceEndpoint
        {
            get { return GetValue("https://txm.portal.at/at.gv.bmf.erb.test/V1"); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        # endregion

        public static bool OverwriteOldVorlagen
        {
            get { return GetValue(false); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static bool RegKasseJahreswechsel2017
        {
            get { return GetValue(false); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string RegistrierkasseVorlagePfadEntnahme
        {
            get { return GetValue(@"Vorlage-RegistrierkasseEntnahme-A4.repx"); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static bool RegKassenUseBarcode
        {
            get { return GetValue(false); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string RegKassenKontonummerEntnahme
        {
            get { return GetValue(Localization.AppSettings.RegKassenKontonummerEntnahme); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string SqlLocalDbPath
        {
            // The default connection string is built on every read, even when a stored value
            // exists.
            get { return GetValue(GetLocalSqlPath()); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        /// <summary>
        /// Reads the "DbDal" entry from the application configuration rather than from the settings
        /// rows; if the entry is absent the indexer returns null and reading this property throws
        /// NullReferenceException.
        /// </summary>
        public static string ConnectionString => ConfigurationManager.ConnectionStrings["DbDal"].ConnectionString;  

        private static string GetLocalSqlPath()
        {
            string path = Extensions.GetExecutingAssemblyPath(string.Empty);
            // Builds a LocalDB connection string that attaches the database file from a Database
            // folder under the executing assembly's path; the path is inserted as is, without
            // quoting.
            string result = String.Format(@"data source=(LocalDB)\MSSQLLocalDB;attachdbfilename={0}\Database\CyriVel2Database.mdf;integrated security=True;MultipleActiveResultSets=True;Connection Timeout=10", path);

            return result;
        }

        public static string KundenRabattText
        {
            get { return GetValue(DokumentUserControlResource.Discount); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string Anrede
        {
            get { return GetValue(Localization.AppSettings.HerrFrau); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        /// <summary>
        /// The Str variants pass the raw setting text through Helpers.FillWithValuesFromTextStr on
        /// every read and have no setter of their own.
        /// </summary>
        public static string AnredeStr => Helpers.FillWithValuesFromTextStr(Anrede);

        public static string Titel
        {
            get { return GetValue(Localization.AppSettings.IngMagDrDI); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string TitelStr => Helpers.FillWithValuesFromTextStr(Titel);

        public static string Lieferbedingungen
        {
            get { return GetValue(string.Empty); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string LieferbedingungenStr => Helpers.FillWithValuesFromTextStr(Lieferbedingungen);

        /// <summary>
        /// The Zahlungsziel text is also the source of ZahlungszielList while
        /// ZahlungszielListFillFromDb is false.
        /// </summary>
        public static string Zahlungsziel
        {
            get { return GetValue(Localization.AppSettings.Prompt5Tage7Tage14Tage30Tage); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string ZahlungszielStr => Helpers.FillWithValuesFromTextStr(Zahlungsziel);

        public static List<string> ZahlungszielList
        {
            get
            {
                // ZahlungszielListFillFromDb, false by default, picks the source: values AppData
                // gathers from the customer list, or values parsed from the Zahlungsziel text.
                // Both results pass through Helpers.RemoveNullAndInsertStringEmpty.
                if (ZahlungszielListFillFromDb)
                {
                    return Helpers.RemoveNullAndInsertStringEmpty(AppData.GetZahlungziel(AppData.KundeList));
                }
                else
                {
                    // The text is parsed with Helpers.GetListValuesFromString, a different helper
                    // from the FillWithValuesFromText used for the Kontenplan lists.
                    return Helpers.RemoveNullAndInsertStringEmpty((Helpers.GetListValuesFromString(Zahlungsziel)));
                }
            }
        }

        public static string PLZ
        {
            get { return GetValue(""); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string PLZStr => Helpers.FillWithValuesFromTextStr(PLZ);

        public static string Ort
        {
            get { return GetValue(""); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string OrtStr => Helpers.FillWithValuesFromTextStr(Ort);

        public static string Land
        {
            get { return GetValue(""); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string LandStr => Helpers.FillWithValuesFromTextStr(Land);

        public static string Gruppe
        {
            get { return GetValue(string.Empty); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string GruppeStr => Helpers.FillWithValuesFromTextStr(Gruppe);

        public static string Kategorie
        {
            get { return GetValue(string.Empty); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string KategorieStr => Helpers.FillWithValuesFromTextStr(Kategorie);

        public static string Einheit
        {
            get { return GetValue(Localization.AppSettings.StückLiterMeterKgCm); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static string EinheitStr => Helpers.FillWithValuesFromTextStr(Einheit);

        /// <summary>
        /// Boolean flags with fixed defaults; within this class only ZahlungszielListFillFromDb is
        /// read, by ZahlungszielList.
        /// </summary>
        public static bool AnredeListFillFromDb
        {
            get { return GetValue(true); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }
        public static bool TitelListFillFromDb
        {
            get { return GetValue(true); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static bool ZahlungszielListFillFromDb
        {
            get { return GetValue(false); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }
        public static bool PLZListFillFromDb
        {
            get { return GetValue(true); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }
        public static bool LandListFillFromDb
        {
            get { return GetValue(false); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static bool LieferbedingungenListFillFromDb
        {
            get { return GetValue(false); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }


        public static bool OrtListFillFromDb
        {
            get { return GetValue(true); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static bool GruppeListFillFromDb
        {
            get { return GetValue(true); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static bool KategorieListFillFromDb
        {
            get { return GetValue(true); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static bool SachbearbeiterListFillFromDb
        {
            get { return GetValue(true); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static bool EinheitListFillFromDb
        {
            get { return GetValue(true); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static bool DsvgList
        {
            get { return GetValue(true); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static bool ShowAufmasz
        {
            get { return GetValue(false); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        public static bool ConvertRichTextToPlainText
        {
            get { return GetValue(false); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }


        public static string SqlCePath
        {
            // The default is an absolute connection string produced by
            // DbHelpers.GetAbsoluteConnectionStringPath from a |DataDirectory| form, and it is
            // computed on every read.
            get { return GetValue(DbHelpers.GetAbsoluteConnectionStringPath("Data Source=|DataDirectory|\\Database\\CyriVel2Database.sdf;Max Database Size=4000")); }
            set { SetValue(value); NotifyStaticPropertyChanged(); }
        }

        /// <summary>
        /// These four text settings default to empty; like every string setting, a stored null is
        /// returned as null.
        /// </summary>
        public static string AmazonKopftextValue
        {
            get { return GetValue(string.Empty); }
            set
            {
                SetValue(value);
                NotifyStaticPropertyChanged();
            }
        }

        public static string AmazonHaupttextValue
        {
            get { return GetValue(string.Empty); }
            set
            {
                SetValue(value);
                NotifyStaticPropertyChanged();
            }
        }

        public static string AmazonExtratextValue
        {
            get { return GetValue(string.Empty); }
            set
            {
                SetValue(value);
                NotifyStaticPropertyChanged();
            }
        }

        public static string AmazonSchlusstextValue
        {
            get { return GetValue(string.Empty); }
            set
            {
                SetValue(value);
                NotifyStaticPropertyChanged();
            }
        }
    }

    #endregion
}
