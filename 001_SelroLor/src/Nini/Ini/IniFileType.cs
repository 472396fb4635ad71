using System.IO;

namespace SelroLor.Nini.Ini
{
    /// <summary>
    /// Explains the kind of file that is being used with IniDocument.
    /// </summary>
    public enum IniFileType
    {
        /// <summary>
        /// Standard Windows-style.  All comments are preceded by a semicolon, 
        /// instead of the octothorpe.
        /// </summary>
        Standard,
        /// <summary>
        /// Python-style INI file without any modification.
        /// </summary>
        PythonStyle,
        /// <summary>
        /// File is a typical INI file for Samba.  Unkeyed values are permitted.
        /// </summary>
        SambaStyle,
        /// <summary>
        /// File for MySql.  Contains values without keys.
        /// </summary>
        MysqlStyle,
        /// <summary>
        /// File is mostly standard, but throws away comments entirely.
        /// </summary>
        WindowsStyle
    }
}
