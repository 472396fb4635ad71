using System.IO;

namespace SelroLor.Nini.Ini
{
    /// <summary>
    /// Notes what state the ini writer is in.
    /// </summary>
    public enum IniWriteState
    {
        /// <summary>
        /// Beginning state.
        /// </summary>
        Start,
        /// <summary>
        /// Not in a known section.
        /// </summary>
        BeforeFirstSection,
        /// <summary>
        /// In a known section.
        /// </summary>
        Section,
        /// <summary>
        /// Stream is closed.
        /// </summary>
        Closed
    }
}
