/*
 * Builds the string lists that list and combo boxes bind to, all filled in one pass by Refresh.
 * For each list, a FillFromDb flag in AppSettings picks the source: AppData queries or a delimited
 * settings string. The first read of any lazy getter sees the shared _isInit flag unset and runs
 * the full Refresh. After that, every getter returns its cached list instance until Refresh is
 * called again. Refresh ends by raising StaticPropertyChanged with an empty name, which WPF
 * static-property bindings treat as a change of every property. The EU-country, legal-basis and
 * period lists are fixed localized values that Refresh never touches.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using SelroLor.DAL;
using SelroLor.Konfig;
using LocalizationResources = SelroLor.Resources.Localization.Resources;
using LocalizationAppSettings = SelroLor.AppDataSettings.Localization.AppSettings;

namespace SelroLor.AppDataSettings
{
    /// <summary>
    /// All members are static, so every caller in the process shares the same cached lists and the
    /// same init flag.
    /// </summary>
    public class AppSettingsListBoxes
    {
        /// <summary>
        /// Set to true only at the very end of Refresh and never reset. If Refresh throws partway,
        /// the flag stays false and the next getter runs the whole Refresh again. Lists assigned
        /// before the failure keep their new contents in the meantime.
        /// </summary>
        private static bool _isInit = false;

        /// <summary>
        /// Uses the name and signature that WPF looks for when binding to static properties, so
        /// views bound to the lists below update without an instance-level INotifyPropertyChanged.
        /// </summary>
        public static event EventHandler<PropertyChangedEventArgs> StaticPropertyChanged;

        /// <summary>
        /// If pPropertyName is omitted, CallerMemberName fills in the name of the calling member.
        /// Refresh instead passes an empty string on purpose, so that every bound list is re-read.
        /// </summary>
        public static void NotifyStaticPropertyChanged([CallerMemberName] string pPropertyName = null)
        {
            // Reading the delegate into a local first means a handler removed between the null
            // check and the call cannot cause a null invocation. The sender is null because there
            // is no instance to report.
            var handler = StaticPropertyChanged;
            handler?.Invoke(null, new PropertyChangedEventArgs(pPropertyName));
        }

        /// <summary>
        /// Rebuilds every cached list from current data and then notifies bindings. Each list is
        /// replaced by a new instance rather than changed in place, so callers that kept a
        /// reference to an old list keep seeing the old values. Each result goes through
        /// Helpers.RemoveNullAndInsertStringEmpty before it is stored. The configured lists depend
        /// on AppData being loaded, because their database branches read from it.
        /// </summary>
        public static void Refresh()
        {
            // The configured-list pattern starts here. A true flag takes values from AppData, and
            // a false flag splits the matching AppSettings string with
            // Helpers.GetListValuesFromString.
            if (AppSettings.LieferbedingungenListFillFromDb)
            {
                _lieferbedingungenListCache = Helpers.RemoveNullAndInsertStringEmpty(AppData.GetLieferbedingungen());
            }
            else
            {
                _lieferbedingungenListCache = Helpers.RemoveNullAndInsertStringEmpty(Helpers.GetListValuesFromString(AppSettings.Lieferbedingungen));
            }

            // Unlike the other configured lists, neither branch here uses the database or the
            // settings string alone.
            if (AppSettings.LandListFillFromDb)
            {
                // The database branch merges stored countries with the AppSettings.Land string.
                // Union removes duplicates and keeps the database order, then appends new values
                // from the string. For example, a database list of A, B with a settings string of
                // B, C yields A, B, C.
                _landListCache = Helpers.RemoveNullAndInsertStringEmpty(AppData.GetLand().Union(Helpers.GetListValuesFromString(AppSettings.Land)).ToList());
            }
            else
            {
                // The non-database branch reads ListValuesFromString, which is parsed from the
                // localized LaenderGesamtK text, not from AppSettings.Land.
                _landListCache = Helpers.RemoveNullAndInsertStringEmpty(ListValuesFromString);
            }

            // Both branches union with StandardAnreden, so the two standard salutations are
            // present whatever the database or setting holds, and appear only once if already
            // listed.
            if (AppSettings.AnredeListFillFromDb)
            {
                _anredenList = Helpers.RemoveNullAndInsertStringEmpty(AppData.GetAnreden().Union(StandardAnreden).ToList());
            }
            else
            {
                _anredenList = Helpers.RemoveNullAndInsertStringEmpty(Helpers.GetListValuesFromString(AppSettings.Anrede).Union(StandardAnreden).ToList());
            }

            if (AppSettings.TitelListFillFromDb)
            {
                _titelList = Helpers.RemoveNullAndInsertStringEmpty(AppData.GetTitel());
            }
            else
            {
                _titelList = Helpers.RemoveNullAndInsertStringEmpty(Helpers.GetListValuesFromString(AppSettings.Titel));
            }

            if (AppSettings.OrtListFillFromDb)
            {
                _ortList = Helpers.RemoveNullAndInsertStringEmpty(AppData.GetOrt());
            }
            else
            {
                _ortList = Helpers.RemoveNullAndInsertStringEmpty(Helpers.GetListValuesFromString(AppSettings.Ort));
            }

            if (AppSettings.PLZListFillFromDb)
            {
                _plzList = Helpers.RemoveNullAndInsertStringEmpty(AppData.GetPlz());
            }
            else
            {
                _plzList = Helpers.RemoveNullAndInsertStringEmpty(Helpers.GetListValuesFromString(AppSettings.PLZ));
            }

            if (AppSettings.KategorieListFillFromDb)
            {
                // Categories are derived from the in-memory product and position collections
                // passed in, so the result reflects whatever AppData holds at the moment of the
                // call.
                _kategorieList = Helpers.RemoveNullAndInsertStringEmpty(AppData.GetKategorien(AppData.ProduktList, AppData.PositionList.GetAll()));
            }
            else
            {
                _kategorieList = Helpers.RemoveNullAndInsertStringEmpty(Helpers.GetListValuesFromString(AppSettings.Kategorie));
            }

            if (AppSettings.EinheitListFillFromDb)
            {
                _einheitList = Helpers.RemoveNullAndInsertStringEmpty(AppData.GetEinheiten());
            }
            else
            {
                _einheitList = Helpers.RemoveNullAndInsertStringEmpty(Helpers.GetListValuesFromString(AppSettings.Einheit));
            }

            if (AppSettings.GruppeListFillFromDb)
            {
                _gruppeList = Helpers.RemoveNullAndInsertStringEmpty(AppData.GetGruppen());
            }
            else
            {
                _gruppeList = Helpers.RemoveNullAndInsertStringEmpty(Helpers.GetListValuesFromString(AppSettings.Gruppe));
            }

            // Always taken from AppData; there is no settings-string alternative for this list.
            _sachbearbeiterList = Helpers.RemoveNullAndInsertStringEmpty(AppData.GetSachbearbeiter());

            // Each customer field list merges the value stored on documents with the value stored
            // on customers. Union already yields distinct items, and OrderBy sorts with the
            // default string comparer for the current culture. Example: documents give B, A and
            // customers give A, C; Union gives B, A, C, and sorting gives A, B, C.
            _kundeFeld1List = Helpers.RemoveNullAndInsertStringEmpty(
                AppData.DokumentList.Select(x => x.KundeFeld1).Union(
                AppData.KundeList.Select(x => x.Feld1)).Distinct().Distinct().OrderBy(x => x).ToList());

            _kundeFeld2List = Helpers.RemoveNullAndInsertStringEmpty(
                AppData.DokumentList.Select(x => x.KundeFeld2).Union(
                AppData.KundeList.Select(x => x.Feld2)).Distinct().Distinct().OrderBy(x => x).ToList());

            _kundeFeld3List = Helpers.RemoveNullAndInsertStringEmpty(
                AppData.DokumentList.Select(x => x.KundeFeld3).Union(
                AppData.KundeList.Select(x => x.Feld3)).Distinct().Distinct().OrderBy(x => x).ToList());

            _kundeFeld4List = Helpers.RemoveNullAndInsertStringEmpty(
                AppData.DokumentList.Select(x => x.KundeFeld4).Union(
                AppData.KundeList.Select(x => x.Feld4)).Distinct().Distinct().OrderBy(x => x).ToList());

            _kundeFeld5List = Helpers.RemoveNullAndInsertStringEmpty(
                AppData.DokumentList.Select(x => x.KundeFeld5).Union(
                AppData.KundeList.Select(x => x.Feld5)).Distinct().Distinct().OrderBy(x => x).ToList());

            _kundeFeld6List = Helpers.RemoveNullAndInsertStringEmpty(
                AppData.DokumentList.Select(x => x.KundeFeld6).Union(
                AppData.KundeList.Select(x => x.Feld6)).Distinct().Distinct().OrderBy(x => x).ToList());

            _kundeFeld7List = Helpers.RemoveNullAndInsertStringEmpty(
                AppData.DokumentList.Select(x => x.KundeFeld7).Union(
                AppData.KundeList.Select(x => x.Feld7)).Distinct().Distinct().OrderBy(x => x).ToList());

            _kundeFeld8List = Helpers.RemoveNullAndInsertStringEmpty(
                AppData.DokumentList.Select(x => x.KundeFeld8).Union(
                AppData.KundeList.Select(x => x.Feld8)).Distinct().Distinct().OrderBy(x => x).ToList());

            // Product field lists combine values from every position (PositionList.GetAll()) with
            // values from the product master list, deduplicated and sorted like the customer
            // fields above.
            _produktFeld1List = Helpers.RemoveNullAndInsertStringEmpty(
                AppData.PositionList.GetAll().Select(x => x.Feld1).Union(
                AppData.ProduktList.Select(x => x.Feld1)).Distinct().OrderBy(x => x).ToList());

            _produktFeld2List = Helpers.RemoveNullAndInsertStringEmpty(
                AppData.PositionList.GetAll().Select(x => x.Feld2).Union(
                AppData.ProduktList.Select(x => x.Feld2)).Distinct().OrderBy(x => x).ToList());

            _produktFeld3List = Helpers.RemoveNullAndInsertStringEmpty(
                AppData.PositionList.GetAll().Select(x => x.Feld3).Union(
                AppData.ProduktList.Select(x => x.Feld3)).Distinct().OrderBy(x => x).ToList());

            _produktFeld4List = Helpers.RemoveNullAndInsertStringEmpty(
                AppData.PositionList.GetAll().Select(x => x.Feld4).Union(
                AppData.ProduktList.Select(x => x.Feld4)).Distinct().OrderBy(x => x).ToList());

            _produktFeld5List = Helpers.RemoveNullAndInsertStringEmpty(
                AppData.PositionList.GetAll().Select(x => x.Feld5).Union(
                AppData.ProduktList.Select(x => x.Feld5)).Distinct().OrderBy(x => x).ToList());

            _produktFeld6List = Helpers.RemoveNullAndInsertStringEmpty(
                AppData.PositionList.GetAll().Select(x => x.Feld6).Union(
                AppData.ProduktList.Select(x => x.Feld6)).Distinct().OrderBy(x => x).ToList());

            _produktFeld7List = Helpers.RemoveNullAndInsertStringEmpty(
                AppData.PositionList.GetAll().Select(x => x.Feld7).Union(
                AppData.ProduktList.Select(x => x.Feld7)).Distinct().OrderBy(x => x).ToList());

            _produktFeld8List = Helpers.RemoveNullAndInsertStringEmpty(
                AppData.PositionList.GetAll().Select(x => x.Feld8).Union(
                AppData.ProduktList.Select(x => x.Feld8)).Distinct().OrderBy(x => x).ToList());

            // Document field lists come from documents alone: Distinct, then a sort with the
            // default string comparer.
            _dokumentFeld1List = Helpers.RemoveNullAndInsertStringEmpty(AppData.DokumentList.Select(x => x.Feld1).Distinct().OrderBy(x => x).ToList());

            _dokumentFeld2List = Helpers.RemoveNullAndInsertStringEmpty(AppData.DokumentList.Select(x => x.Feld2).Distinct().OrderBy(x => x).ToList());

            _dokumentFeld3List = Helpers.RemoveNullAndInsertStringEmpty(AppData.DokumentList.Select(x => x.Feld3).Distinct().OrderBy(x => x).ToList());

            _dokumentFeld4List = Helpers.RemoveNullAndInsertStringEmpty(AppData.DokumentList.Select(x => x.Feld4).Distinct().OrderBy(x => x).ToList());

            _dokumentFeld5List = Helpers.RemoveNullAndInsertStringEmpty(AppData.DokumentList.Select(x => x.Feld5).Distinct().OrderBy(x => x).ToList());

            _dokumentFeld6List = Helpers.RemoveNullAndInsertStringEmpty(AppData.DokumentList.Select(x => x.Feld6).Distinct().OrderBy(x => x).ToList());

            _dokumentFeld7List = Helpers.RemoveNullAndInsertStringEmpty(AppData.DokumentList.Select(x => x.Feld7).Distinct().OrderBy(x => x).ToList());

            _dokumentFeld8List = Helpers.RemoveNullAndInsertStringEmpty(AppData.DokumentList.Select(x => x.Feld8).Distinct().OrderBy(x => x).ToList());

            // Marked initialised only after every list has been assigned, so a getter never skips
            // Refresh while a build is still incomplete.
            _isInit = true;
            // An empty property name tells listeners that all properties may have changed, so one
            // event refreshes every bound list.
            NotifyStaticPropertyChanged(string.Empty);
        }

        /// <summary>
        /// Every lazy list getter follows this shape: trigger the one-time Refresh if needed, then
        /// return the cached instance. Changing the returned list changes the cache seen by every
        /// other caller.
        /// </summary>
        public static List<string> AnredeList
        {
            get
            {
                // Any getter's first read triggers the full Refresh, not just the rebuild of this
                // one list, so the first read can be costly.
                if(!_isInit)
                {
                    Refresh();
                }
                return _anredenList;
            }
        }

        /// <summary>
        /// Captured once during type initialisation. Later changes in what the localized properties
        /// return do not reach this list or the salutation lists built from it.
        /// </summary>
        private static readonly List<string> StandardAnreden = new List<string> {LocalizationAppSettings.Herr, LocalizationAppSettings.Frau};
        private static List<string> _anredenList = new List<string>();
        public static List<string> TitelList
        {
            get
            {
                if(!_isInit)
                {
                    Refresh();
                }
                return _titelList;
            }
        }
        private static List<string> _titelList = new List<string>();

        /// <summary>
        /// This field is public and writable, but ListValuesFromString below is computed from it
        /// only once, during type initialisation. Assigning a new value later does not change the
        /// country list.
        /// </summary>
        public static string LaenderGesamtK = LocalizationAppSettings.Lands;
        /// <summary>
        /// Static initialisers run in text order, so this line must stay below LaenderGesamtK, or
        /// it would parse a field that is still null.
        /// </summary>
        internal static List<string> ListValuesFromString = Helpers.GetListValuesFromString(LaenderGesamtK);

        public static List<string> LandList
        {
            get
            {
                if(!_isInit)
                {
                    Refresh();
                }
                return _landListCache;
            }
        }
        private static List<string> _landListCache = new List<string>();

        public static List<string> LieferbedingungenList
        {
            get
            {
                if(!_isInit)
                {
                    Refresh();
                }
                return _lieferbedingungenListCache;
            }
        }
        private static List<string> _lieferbedingungenListCache = new List<string>();

        /// <summary>
        /// A fixed, public, writable field that Refresh never rebuilds. Its entries are the
        /// localized country names captured during type initialisation.
        /// </summary>
        public static List<string> EuLand = new List<string>
        {
            LocalizationAppSettings.Belgien,
            LocalizationAppSettings.Bulgarien,
            LocalizationAppSettings.Dänemark,
            LocalizationAppSettings.Deutschland,
            LocalizationAppSettings.Estland,
            LocalizationAppSettings.Finnland,
            LocalizationAppSettings.Frankreich,
            LocalizationAppSettings.Griechenland,
            LocalizationAppSettings.VereinigtesKönigreich,
            LocalizationAppSettings.Irland,
            LocalizationAppSettings.Italien,
            LocalizationAppSettings.Lettland,
            LocalizationAppSettings.Litauen,
            LocalizationAppSettings.Luxemburg,
            LocalizationAppSettings.Malta,
            LocalizationAppSettings.Niederlande,
            LocalizationAppSettings.Österreich,
            LocalizationAppSettings.Polen,
            LocalizationAppSettings.Portugal,
            LocalizationAppSettings.Rumänien,
            LocalizationAppSettings.Schweden,
            LocalizationAppSettings.Slowakei,
            LocalizationAppSettings.Slowenien,
            LocalizationAppSettings.Spanien,
            LocalizationAppSettings.TschechischeRepublik,
            LocalizationAppSettings.Ungarn,
            LocalizationAppSettings.Zypern
        };

        public static List<string> OrtList
        {
            get
            {
                if(!_isInit)
                {
                    Refresh();
                }
                return _ortList;
            }
        }
        private static List<string> _ortList = new List<string>();

        public static List<string> PLZList
        {
            get
            {
                if(!_isInit)
                {
                    Refresh();
                }
                return _plzList;
            }
        }
        private static List<string> _plzList = new List<string>();

        public static List<string> KategorieList
        {
            get
            {
                if(!_isInit)
                {
                    Refresh();
                }
                return _kategorieList;
            }
        }
        private static List<string> _kategorieList = new List<string>();

        public static List<string> EinheitList
        {
            get
            {
                if(!_isInit)
                {
                    Refresh();
                }
                return _einheitList;
            }
        }
        private static List<string> _einheitList = new List<string>();

        public static List<string> GruppeList
        {
            get
            {
                if(!_isInit)
                {
                    Refresh();
                }
                return _gruppeList;
            }
        }
        private static List<string> _gruppeList = new List<string>();

        /// <summary>
        /// The getter is the same as the others; its list comes from a single AppData source with
        /// no configuration flag.
        /// </summary>
        public static List<string> SachbearbeiterList
        {
            get
            {
                if(!_isInit)
                {
                    Refresh();
                }
                return _sachbearbeiterList;
            }
        }
        private static List<string> _sachbearbeiterList = new List<string>();

        /// <summary>
        /// Values cover both documents and customer records, so a value kept only on old documents
        /// still appears as a choice.
        /// </summary>
        public static List<string> KundeFeld1List
        {
            get
            {
                if(!_isInit)
                {
                    Refresh();
                }
                return _kundeFeld1List;
            }
        }
        private static List<string> _kundeFeld1List = new List<string>();

        public static List<string> KundeFeld2List
        {
            get
            {
                if(!_isInit)
                {
                    Refresh();
                }
                return _kundeFeld2List;
            }
        }
        private static List<string> _kundeFeld2List = new List<string>();

        public static List<string> KundeFeld3List
        {
            get
            {
                if(!_isInit)
                {
                    Refresh();
                }
                return _kundeFeld3List;
            }
        }
        private static List<string> _kundeFeld3List = new List<string>();

        public static List<string> KundeFeld4List
        {
            get
            {
                if(!_isInit)
                {
                    Refresh();
                }
                return _kundeFeld4List;
            }
        }
        private static List<string> _kundeFeld4List = new List<string>();

        public static List<string> KundeFeld5List
        {
            get
            {
                if(!_isInit)
                {
                    Refresh();
                }
                return _kundeFeld5List;
            }
        }
        private static List<string> _kundeFeld5List = new List<string>();

        public static List<string> KundeFeld6List
        {
            get
            {
                if(!_isInit)
                {
                    Refresh();
                }
                return _kundeFeld6List;
            }
        }
        private static List<string> _kundeFeld6List = new List<string>();

        public static List<string> KundeFeld7List
        {
            get
            {
                if(!_isInit)
                {
                    Refresh();
                }
                return _kundeFeld7List;
            }
        }
        private static List<string> _kundeFeld7List = new List<string>();

        public static List<string> KundeFeld8List
        {
            get
            {
                if(!_isInit)
                {
                    Refresh();
                }
                return _kundeFeld8List;
            }
        }
        private static List<string> _kundeFeld8List = new List<string>();

        /// <summary>
        /// Values come from positions as well as product records, so text entered directly on a
        /// position is offered again later.
        /// </summary>
        public static List<string> ProduktFeld1List
        {
            get
            {
                if(!_isInit)
                {
                    Refresh();
                }
                return _produktFeld1List;
            }
        }
        private static List<string> _produktFeld1List = new List<string>();

        public static List<string> ProduktFeld2List
        {
            get
            {
                if(!_isInit)
                {
                    Refresh();
                }
                return _produktFeld2List;
            }
        }
        private static List<string> _produktFeld2List = new List<string>();

        public static List<string> ProduktFeld3List
        {
            get
            {
                if(!_isInit)
                {
                    Refresh();
                }
                return _produktFeld3List;
            }
        }
        private static List<string> _produktFeld3List = new List<string>();

        public static List<string> ProduktFeld4List
        {
            get
            {
                if(!_isInit)
                {
                    Refresh();
                }
                return _produktFeld4List;
            }
        }
        private static List<string> _produktFeld4List = new List<string>();

        public static List<string> ProduktFeld5List
        {
            get
            {
                if(!_isInit)
                {
                    Refresh();
                }
                return _produktFeld5List;
            }
        }
        private static List<string> _produktFeld5List = new List<string>();

        public static List<string> ProduktFeld6List
        {
            get
            {
                if(!_isInit)
                {
                    Refresh();
                }
                return _produktFeld6List;
            }
        }
        private static List<string> _produktFeld6List = new List<string>();

        public static List<string> ProduktFeld7List
        {
            get
            {
                if(!_isInit)
                {
                    Refresh();
                }
                return _produktFeld7List;
            }
        }
        private static List<string> _produktFeld7List = new List<string>();

        public static List<string> ProduktFeld8List
        {
            get
            {
                if(!_isInit)
                {
                    Refresh();
                }
                return _produktFeld8List;
            }
        }
        private static List<string> _produktFeld8List = new List<string>();

        /// <summary>
        /// Unlike the customer and product fields, this list has only one source, the documents
        /// themselves.
        /// </summary>
        public static List<string> DokumentFeld1List
        {
            get
            {
                if(!_isInit)
                {
                    Refresh();
                }
                return _dokumentFeld1List;
            }
        }
        private static List<string> _dokumentFeld1List = new List<string>();

        public static List<string> DokumentFeld2List
        {
            get
            {
                if(!_isInit)
                {
                    Refresh();
                }
                return _dokumentFeld2List;
            }
        }
        private static List<string> _dokumentFeld2List = new List<string>();

        public static List<string> DokumentFeld3List
        {
            get
            {
                if(!_isInit)
                {
                    Refresh();
                }
                return _dokumentFeld3List;
            }
        }
        private static List<string> _dokumentFeld3List = new List<string>();

        public static List<string> DokumentFeld4List
        {
            get
            {
                if(!_isInit)
                {
                    Refresh();
                }
                return _dokumentFeld4List;
            }
        }
        private static List<string> _dokumentFeld4List = new List<string>();

        public static List<string> DokumentFeld5List
        {
            get
            {
                if(!_isInit)
                {
                    Refresh();
                }
                return _dokumentFeld5List;
            }
        }
        private static List<string> _dokumentFeld5List = new List<string>();

        public static List<string> DokumentFeld6List
        {
            get
            {
                if(!_isInit)
                {
                    Refresh();
                }
                return _dokumentFeld6List;
            }
        }
        private static List<string> _dokumentFeld6List = new List<string>();

        public static List<string> DokumentFeld7List
        {
            get
            {
                if(!_isInit)
                {
                    Refresh();
                }
                return _dokumentFeld7List;
            }
        }
        private static List<string> _dokumentFeld7List = new List<string>();

        public static List<string> DokumentFeld8List
        {
            get
            {
                if(!_isInit)
                {
                    Refresh();
                }
                return _dokumentFeld8List;
            }
        }
        private static List<string> _dokumentFeld8List = new List<string>();

        /// <summary>
        /// A fixed set of localized legal-basis texts, built once during type initialisation and
        /// never touched by Refresh.
        /// </summary>
        private static List<string> _dsgvgList = new List<string>
        {
            LocalizationAppSettings.ErfüllungEinerRechtlichenVerpflichtung,
            LocalizationAppSettings.EinwilligungVorhanden,
            LocalizationAppSettings.ErfüllungEinesVertrags,
            LocalizationAppSettings.SchutzLebenswichtigeInteressen,
            LocalizationAppSettings.BerechtigtesInteresseDesVerantwortlichen,
            LocalizationAppSettings.BerechtigtesInteresseDritter
        };
        /// <summary>
        /// Returns the same shared instance on every read, so any change a caller makes to it is
        /// visible to all later readers.
        /// </summary>
        public static List<string> DsgvgList => _dsgvgList;

        /// <summary>
        /// The expression body builds a new list on every read, so callers can change their copy
        /// without affecting others. Bound controls get a different instance each time the property
        /// is read.
        /// </summary>
        public static List<string> PeriodList => new List<string>
        {
            LocalizationResources.All,
            LocalizationResources.Today,
            LocalizationResources.Yesterday,
            LocalizationResources.ThisWeek,
            LocalizationResources.LastWeek,
            LocalizationResources.ThisMonth,
            LocalizationResources.LastMonth,
            LocalizationResources.ThisQuarter,
            LocalizationResources.LastQuarter,
            LocalizationResources.ThisYear,
            LocalizationResources.LastYear,
        };
    }
}
