using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace SelroLor.Konfig
{
    /// <summary>
    /// The ini file behind SimpleCache. A key "Gruppe.Name" is stored as Name=Value in the section
    /// [Gruppe]; a key without a dot stands before the first section. Values are written as text,
    /// one per line.
    /// </summary>
    internal class SettingsIniProvider
    {
        private readonly string _path;

        public SettingsIniProvider(string pPath)
        {
            _path = pPath;
        }

        /// <summary>
        /// Every entry of the file, with status Old, so that only later changes are saved again. A
        /// missing file gives no entries.
        /// </summary>
        public IEnumerable<KeyValuePair<string, SimpleCache.CacheItem>> ReadItems()
        {
            return Read().Select(pX => new KeyValuePair<string, SimpleCache.CacheItem>(pX.Key, new SimpleCache.CacheItem { Status = StatusEnum.Old, Value = pX.Value }));
        }

        /// <summary>
        /// Writes the given entries into the file; entries of the file not given keep their value.
        /// </summary>
        public void SaveChanges(Dictionary<string, SimpleCache.CacheItem> pItems)
        {
            var vValues = Read();
            foreach (var vItem in pItems)
            {
                vValues[vItem.Key] = vItem.Value.Value?.ToString() ?? string.Empty;
            }

            var vText = new StringBuilder();
            foreach (var vSection in vValues.GroupBy(pX => Section(pX.Key)).OrderBy(pX => pX.Key))
            {
                if (vSection.Key != string.Empty)
                {
                    vText.AppendLine($"[{vSection.Key}]");
                }

                foreach (var vValue in vSection)
                {
                    vText.AppendLine($"{vValue.Key.Substring(vSection.Key.Length == 0 ? 0 : vSection.Key.Length + 1)}={vValue.Value}");
                }
            }

            File.WriteAllText(_path, vText.ToString(), Encoding.UTF8);
        }

        private static string Section(string pKey)
        {
            var vDot = pKey.IndexOf('.');
            return vDot < 0 ? string.Empty : pKey.Substring(0, vDot);
        }

        private Dictionary<string, string> Read()
        {
            var vValues = new Dictionary<string, string>();
            if (!File.Exists(_path))
            {
                return vValues;
            }

            var vSection = string.Empty;
            foreach (var vLine in File.ReadAllLines(_path, Encoding.UTF8))
            {
                var vTrimmed = vLine.Trim();
                if (vTrimmed.StartsWith("[") && vTrimmed.EndsWith("]"))
                {
                    vSection = vTrimmed.Substring(1, vTrimmed.Length - 2).Trim();
                    continue;
                }

                var vEquals = vLine.IndexOf('=');
                if (vEquals <= 0 || vTrimmed.StartsWith(";"))
                {
                    continue;
                }

                var vName = vLine.Substring(0, vEquals).Trim();
                vValues[vSection == string.Empty ? vName : vSection + "." + vName] = vLine.Substring(vEquals + 1);
            }

            return vValues;
        }
    }
}
