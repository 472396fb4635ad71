namespace SelroLor.Nini.Ini
{
    /// <summary>
    /// Internally keeps track of the type of a configuration value.
    /// </summary>
    public enum IniType
    {
        /// <summary>
        /// A label containing keys.
        /// </summary>
        Section,
        /// <summary>
        /// A key with optionally a value.
        /// </summary>
        Key,
        /// <summary>
        /// Whitespace, blank line, or a comment.
        /// </summary>
        Empty
    }
}
