using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace SelroLor.Konfig
{
    /// <summary>
    /// Chace für Einstellungen, welche in eine Datei geschrieben werden
    /// </summary>
    static class SimpleCache
    {
        /// <summary>
        /// Holds the settings file provider; SaveChanges writes through it and ReadItems loads from
        /// it.
        /// </summary>
        private static readonly SettingsIniProvider Provider;
        private static readonly ConcurrentDictionary<string, CacheItem> Cache;

        /// <summary>
        /// Runs once before first use, so the cache is empty until ReadItems loads the file.
        /// </summary>
        static SimpleCache()
        {
            Cache = new ConcurrentDictionary<string, CacheItem>();

            Provider = new SettingsIniProvider(Common.GetExecutingAssemblyPath("SelroLorUserSettings.ini"));
        }


        /// <summary>
        /// Hinzufügen oder Aktualisieren des Cacheelements.
        /// </summary>
        /// <param name="pKey">Der Key</param>
        /// <param name="pValue">Der Value</param>
        /// <example>
        /// <code>
        /// SimpleCache.AddOrUpdate("AfterAll", pSeiteTotal);
        /// //Variant group it, when there is more keys.
        /// SimpleCache.AddOrUpdate("General.AfterAll", pSeiteTotal);
        /// SimpleCache.AddOrUpdate("General.BackColor", pSeiteTotal);
        /// </code>
        /// </example>
        public static void AddOrUpdate([CallerMemberName] string pKey = null, object pValue = null)
        {
            // ContainsKey and AddOrUpdate are separate steps, so two threads writing a new key at
            // once can both mark it Added. A key seen before becomes Modified, even if ReadItems
            // loaded it.
            var vItem = Cache.ContainsKey(pKey) ? new CacheItem() { Status = StatusEnum.Modified, Value = pValue } : new CacheItem() { Status = StatusEnum.Added, Value = pValue };

            // The update factory ignores the old entry, so the last write wins and its status
            // replaces the old one.
            Cache.AddOrUpdate(pKey, vItem, (pOldkey, pOldvalue) => vItem);
        }

        /// <summary>
        /// Stores the item with the status it already carries; ReadItems relies on this to keep
        /// loaded entries out of the save list.
        /// </summary>
        public static void AddOrUpdate(string pKey, CacheItem pValue)
        {
            Cache.AddOrUpdate(pKey, pValue, (pOldkey, pOldvalue) => pValue);
        }

        /// <summary>
        /// der Wert mit dem Key. Wenn der Key nicht vorhanden ist, wird den <paramref name="pDefaultValue"/> zurückgegeben
        /// </summary>
        /// <param name="pDefaultValue">Soll eingetragen werden, wenn in Dictionary kein Key mit dem Name vorhanden ist.</param>
        /// <param name="pKey">Der Key. Standart wert ist der Name der Methode</param>        
        /// <returns>der Value aus dem Dictionary. Bei Fehler wird der <paramref name="pDefaultValue"/> zurückgegeben.</returns>
        /// <example>
        /// <code>
        /// Svgfilename = SimpleCache.Get(defaultValue: "cssvgWorkingTree");
        /// LayoutFilename = SimpleCache.Get("SelroLorLayout.repx")
        /// </code>
        /// </example>
        public static string Get(string pDefaultValue = null, [CallerMemberName] string pKey = null)
        {
            CacheItem vCacheItem = null;
            // A missing key returns the default, but a stored null value returns null, not the
            // default.
            if (!Cache.TryGetValue(pKey, out vCacheItem))
            {
                return pDefaultValue;
            }
            return vCacheItem.Value?.ToString();
        }

        /// <summary>
        /// Der Wert mit dem Key. Wenn der Key nicht vorhanden ist, wird den <paramref name="pDefaultValue"/> zurückgegeben
        /// </summary>
        /// <param name="pDefaultValue">Soll eingetragen werden, wenn in Dictionary kein Key mit dem Name vorhanden ist.</param>
        /// <param name="pKey">Der Key. Standart wert ist der Name der Methode</param>
        /// <returns>der Value aus dem Dictionary. Bei Fehler wird der <paramref name="pDefaultValue"/> zurückgegeben.</returns>
        /// <example>
        /// <code>
        /// int? leftColumns = SimpleCache.Get(1);
        /// </code>
        /// </example>
        public static int? Get(int? pDefaultValue = null, [CallerMemberName] string pKey = null)
        {
            CacheItem vCacheItem = null;
            // A stored null Value falls back to the default. A stored "abc" or "3.5" fails to
            // parse and returns the default.
            if (Cache.TryGetValue(pKey, out vCacheItem) && int.TryParse(vCacheItem.Value?.ToString(), out int vValue))
            {
                return vValue;
            }

            return pDefaultValue;
        }


        public static double? Get(double? pDefaultValue = null, [CallerMemberName] string pKey = null)
        {
            // Parses with the current culture, so "1,5" reads as 1.5 under a German culture and
            // differently under an English one.
            if (Cache.TryGetValue(pKey, out var vCacheItem) && double.TryParse(vCacheItem.Value?.ToString(), out double vValue))
            {
                return vValue;
            }

            return pDefaultValue;
        }

        /// <summary>
        /// Der Wert mit dem Key. Wenn der Key nicht vorhanden ist, wird den <paramref name="pDefaultValue"/> zurückgegeben
        /// </summary>
        /// <param name="pDefaultValue">Soll eingetragen werden, wenn in Dictionary kein Key mit dem Name vorhanden ist.</param>
        /// <param name="pKey">Der Key. Standart wert ist der Name der Methode</param>
        /// <returns>der Value aus dem Dictionary. Bei Fehler wird der <paramref name="pDefaultValue"/> zurückgegeben.</returns>
        public static DateTime Get(DateTime pDefaultValue, [CallerMemberName] string pKey = null)
        {
            // Parses with the current culture, so a date text written under one culture may fall
            // back to the default under another.
            if (Cache.TryGetValue(pKey, out var vCacheItem) && DateTime.TryParse(vCacheItem.Value?.ToString(), out DateTime vValue))
            {
                return vValue;
            }

            return pDefaultValue;
        }

        /// <summary>
        /// bool.TryParse accepts only "True" or "False" in any case, so "1" or "yes" returns the
        /// default.
        /// </summary>
        public static bool Get(bool pDefaultValue = false, [CallerMemberName] string pKey = null)
        {
            if (Cache.TryGetValue(pKey, out var vCacheItem) && bool.TryParse(vCacheItem.Value?.ToString(), out bool vValue))
            {
                return vValue;
            }

            return pDefaultValue;
        }

        /// <summary>
        /// Value is stored as given; the Get overloads turn it back into text and parse it on each
        /// read.
        /// </summary>
        public sealed class CacheItem
        {
            public object Value { get; set; }
            public StatusEnum Status { get; set; }
        }

        /// <summary>
        /// Builds a copy, so saving never enumerates the live cache. Entries keep their status
        /// after a save, so each save writes them again.
        /// </summary>
        public static Dictionary<string, CacheItem> GetModifiedAndAddedList()
        {
            var vDict = new Dictionary<string, CacheItem>();
            foreach (var vKvp in Cache)
            {
                // Only Modified and Added entries are kept; every other status stays out of the
                // file.
                if (vKvp.Value.Status == StatusEnum.Modified || vKvp.Value.Status == StatusEnum.Added)
                {
                    vDict.Add(vKvp.Key, vKvp.Value);
                }
            }

            return vDict;
        }

        /// <summary>
        /// Speichern die Änderung in die Datei
        /// </summary>
        public static void SaveChanges()
        {
            try
            {
                var vDicNewAndModified = GetModifiedAndAddedList();
                Provider.SaveChanges(vDicNewAndModified);

            }
            catch (Exception vEx)
            {
                // Failures are passed to the common handler and not rethrown, so callers cannot
                // tell whether the file was written.
                Common.HandleException(vEx, true, null);
            }
        }

        /// <summary>
        /// Auslesen der Dictionary
        /// </summary>
        public static void ReadItems()
        {
            // Each entry goes through the CacheItem overload, so its status comes from the
            // provider and is not reset to Added or Modified.
            var vEnum = Provider.ReadItems();

            foreach (var item in vEnum) // Loop through List with foreach.
            {
                AddOrUpdate(item.Key, item.Value);
            }
        }
    }//class
}
