using System;

namespace SelroLor.Properties
{
    /// <summary>
    /// target may be Collection or String
    /// </summary>
    [Flags]
    public enum CollectionAccessType
    {
        /// <summary>
        /// UpdatedContent equals 6 and includes ModifyExistingContent, so test bits rather than
        /// equality.
        /// </summary>
        None = 0,
        Read = 1,
        ModifyExistingContent = 2,
        UpdatedContent = ModifyExistingContent | 4 // Also marks that collection gets updated (not ps. read-only)
    }
}
