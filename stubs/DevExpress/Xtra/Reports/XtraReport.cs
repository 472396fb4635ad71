// Stand-in for DevExpress's report renderer: the report itself. It holds the bands, data source,
// parameters, page settings and export options that the program's report code sets; CreateDocument
// lays the bands out over the data into pages (ReportRenderer), ExportToPdf writes those pages with
// PDFsharp (PdfReportWriter), and FromFile/SaveLayout read and write templates in this stand-in's
// own XML format (ReportTemplate).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Printing;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.Parameters;

namespace DevExpress.XtraReports.UI
{
    public enum ReportUnit
    {
        HundredthsOfAnInch,
        TenthsOfAMillimeter
    }

    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class PrintPreviewOptions
    {
        public bool ShowOptionsBeforeExport { get; set; }
    }

    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class ExportOptions
    {
        public PdfExportOptions Pdf { get; } = new PdfExportOptions();
        public PrintPreviewOptions PrintPreview { get; } = new PrintPreviewOptions();
    }

    public class XtraReport : XtraReportBase
    {
        private List<RenderedPage> _pages = new List<RenderedPage>();

        public XtraReport()
        {
            // A4 in hundredths of an inch until the report or its template sets its own page.
            PageWidth = 827;
            PageHeight = 1169;
            PaperKind = PaperKind.A4;
            Margins = new Margins(100, 100, 100, 100);
        }

        public string DisplayName { get; set; }
        public int PageWidth { get; set; }
        public int PageHeight { get; set; }
        public PaperKind PaperKind { get; set; }
        /// <summary>Page margins in report units; the margin bands print inside them.</summary>
        public Margins Margins { get; set; }
        public ReportUnit ReportUnit { get; set; }
        public float SnapGridSize { get; set; }
        public string Version { get; set; }
        public ParameterCollection Parameters { get; } = new ParameterCollection();
        public ExportOptions ExportOptions { get; } = new ExportOptions();

        /// <summary>Raised before the document is laid out.</summary>
        public event PrintEventHandler BeforePrint;
        /// <summary>Raised after the document is laid out.</summary>
        public event EventHandler AfterPrint;
        /// <summary>Raised when CreateDocument has new pages; the preview control shows them.</summary>
        internal event EventHandler DocumentCreated;

        /// <summary>Report units per inch.</summary>
        internal float UnitsPerInch => ReportUnit == ReportUnit.TenthsOfAMillimeter ? 254F : 100F;

        /// <summary>The pages of the last CreateDocument.</summary>
        internal IReadOnlyList<RenderedPage> Pages => _pages;

        /// <summary>Reads a template written by SaveLayout (or the designer).</summary>
        public static XtraReport FromFile(string path, bool loadState)
        {
            return ReportTemplate.Load(path);
        }

        /// <summary>Writes the report's layout as a template that FromFile reads back.</summary>
        public void SaveLayout(string fileName)
        {
            ReportTemplate.Save(this, fileName);
        }

        public void CreateDocument()
        {
            var vArgs = new PrintEventArgs();
            BeforePrint?.Invoke(this, vArgs);
            try
            {
                _pages = vArgs.Cancel ? new List<RenderedPage>() : new ReportRenderer(this).Render();
            }
            finally
            {
                AfterPrint?.Invoke(this, EventArgs.Empty);
            }
            DocumentCreated?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Lays the report out; pages are always built at once here.</summary>
        public void CreateDocument(bool buildPagesInBackground)
        {
            CreateDocument();
        }

        public void ExportToPdf(string path)
        {
            ExportToPdf(path, ExportOptions.Pdf);
        }

        /// <summary>Lays the report out from its current data and writes the pages as a PDF.</summary>
        public void ExportToPdf(string path, PdfExportOptions options)
        {
            CreateDocument();
            PdfReportWriter.Write(this, options ?? ExportOptions.Pdf, path);
        }
    }
}
