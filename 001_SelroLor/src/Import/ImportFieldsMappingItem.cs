/*
 * Holds one import target field by its display name and name, plus the source column mapped to it.
 */
using System.Diagnostics;

namespace SelroLor.Import
{
    [DebuggerDisplay("{DisplayName} {Name} {Field}")]
    public class ImportFieldsMappingItem
    {
        public string DisplayName { get; set; }
        public string Name { get; set; }
        public string Field { get; set; }
    }
}
