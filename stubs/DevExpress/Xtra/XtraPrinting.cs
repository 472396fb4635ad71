// Stand-in for DevExpress's report renderer (XtraPrinting part): the value types a report's layout
// uses (padding, alignment, image sizing) and the export options the program hands to the report's
// and the grid's exports. The options only carry values; the exports read them.
using System.Collections.ObjectModel;

namespace DevExpress.XtraPrinting
{
    public enum TextAlignment
    {
        TopLeft,
        TopCenter,
        TopRight,
        MiddleCenter,
        MiddleRight
    }

    public enum ImageSizeMode
    {
        Normal,
        ZoomImage
    }

    public enum PdfACompatibility
    {
        None,
        PdfA3b
    }

    public enum TextExportMode
    {
        Value,
        Text
    }

    /// <summary>Inner spacing of a control, in units of <see cref="Dpi"/> per inch.</summary>
    public struct PaddingInfo
    {
        public PaddingInfo(int left, int right, int top, int bottom, float dpi)
        {
            Left = left;
            Right = right;
            Top = top;
            Bottom = bottom;
            Dpi = dpi;
        }

        public int Left { get; set; }
        public int Right { get; set; }
        public int Top { get; set; }
        public int Bottom { get; set; }
        public float Dpi { get; set; }

        public override string ToString() => $"{Left}, {Right}, {Top}, {Bottom}, {Dpi}";
    }

    /// <summary>Document information written into an exported PDF.</summary>
    public class PdfDocumentOptions
    {
        public string Application { get; set; }
        public string Subject { get; set; }
        public string Title { get; set; }
    }

    /// <summary>A file that a PDF export embeds.</summary>
    public class PdfAttachment
    {
        public string FilePath { get; set; }
        /// <summary>MIME type of the file.</summary>
        public string Type { get; set; }
        public string Description { get; set; }
    }

    public class PdfExportOptions
    {
        public PdfDocumentOptions DocumentOptions { get; } = new PdfDocumentOptions();
        public PdfACompatibility PdfACompatibility { get; set; }
        /// <summary>An XMP fragment (rdf:Description elements) added to the PDF's metadata.</summary>
        public string AdditionalMetadata { get; set; }
        public Collection<PdfAttachment> Attachments { get; } = new Collection<PdfAttachment>();
    }

    public class XlsExportOptions
    {
        public XlsExportOptions(TextExportMode textExportMode, bool showGridLines)
        {
            TextExportMode = textExportMode;
            ShowGridLines = showGridLines;
        }

        public TextExportMode TextExportMode { get; set; }
        public bool ShowGridLines { get; set; }
    }

    public class XlsxDocumentOptions
    {
        public string Author { get; set; }
        public string Company { get; set; }
    }

    public class XlsxExportOptions
    {
        public string SheetName { get; set; }
        public bool ShowGridLines { get; set; }
        public XlsxDocumentOptions DocumentOptions { get; } = new XlsxDocumentOptions();
    }
}
