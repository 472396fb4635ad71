// Stand-in for DevExpress: the rich-text API types the program names outside the editor control
// (paragraph alignment for the RTF it builds, the RTF export options, the spell checker that the
// editor control switches on).
using System.Globalization;

namespace DevExpress.XtraRichEdit.API.Native
{
    public enum ParagraphAlignment
    {
        Left,
        Right,
        Center,
        Justify
    }
}

namespace DevExpress.XtraRichEdit.Export
{
    /// <summary>Options for the RTF the editor exports.</summary>
    public class RtfDocumentExporterOptions
    {
        /// <summary>Whether theme data (\themedata, \colorschememapping) stays in the RTF.</summary>
        public bool ExportTheme { get; set; } = true;
    }
}

namespace DevExpress.XtraSpellChecker
{
    /// <summary>A spell checker: the editor it is assigned to checks spelling in this culture.</summary>
    public class SpellChecker
    {
        public CultureInfo Culture { get; set; } = CultureInfo.CurrentUICulture;
    }
}
