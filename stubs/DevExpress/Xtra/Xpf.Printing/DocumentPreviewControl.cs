// Stand-in for DevExpress's report renderer (WPF printing part): the document preview control that
// shows a report's pages (in a WPF DocumentViewer, refreshed whenever the report lays out its
// document) and prints them, PrintHelper, and the print preview of a screen control (of a grid, its
// rows as a table).
using System;
using System.Drawing.Printing;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using DevExpress.Xpf.Grid;
using DevExpress.XtraReports.UI;

[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/printing", "DevExpress.Xpf.Printing")]

namespace DevExpress.Xpf.Printing
{
    /// <summary>A document source that has its own page navigation and export.</summary>
    public interface IDocumentPreviewModel
    {
        int CurrentPageIndex { get; set; }
        int PageCount { get; }
        ICommand ExportCommand { get; }
    }

    /// <summary>The preview's print commands.</summary>
    public class DocumentCommandProvider
    {
        internal DocumentCommandProvider(DocumentPreviewControl pPreview)
        {
            PrintCommand = new PrintReportCommand(pPreview, true);
            PrintDirectCommand = new PrintReportCommand(pPreview, false);
        }

        /// <summary>Prints after the print dialog.</summary>
        public ICommand PrintCommand { get; }
        /// <summary>Prints on the default printer.</summary>
        public ICommand PrintDirectCommand { get; }

        private sealed class PrintReportCommand : ICommand
        {
            private readonly DocumentPreviewControl _preview;
            private readonly bool _showDialog;

            public PrintReportCommand(DocumentPreviewControl pPreview, bool pShowDialog)
            {
                _preview = pPreview;
                _showDialog = pShowDialog;
            }

            public event EventHandler CanExecuteChanged
            {
                add { CommandManager.RequerySuggested += value; }
                remove { CommandManager.RequerySuggested -= value; }
            }

            public bool CanExecute(object parameter) => _preview.DocumentSource is XtraReport;

            public void Execute(object parameter)
            {
                if (_preview.DocumentSource is XtraReport vReport)
                    ReportPages.Print(vReport, _showDialog);
            }
        }
    }

    public class DocumentPreviewControl : ContentControl
    {
        private readonly DocumentViewer _viewer = new DocumentViewer();
        private object _documentSource;

        public DocumentPreviewControl()
        {
            ActualCommandProvider = new DocumentCommandProvider(this);
            Content = _viewer;
        }

        public DocumentCommandProvider ActualCommandProvider { get; }

        /// <summary>The report shown; its pages appear after each CreateDocument.</summary>
        public object DocumentSource
        {
            get { return _documentSource; }
            set
            {
                if (_documentSource is XtraReport vOld)
                    vOld.DocumentCreated -= OnDocumentCreated;
                _documentSource = value;
                if (_documentSource is XtraReport vNew)
                    vNew.DocumentCreated += OnDocumentCreated;
                ShowPages();
            }
        }

        /// <summary>1 is 100 %.</summary>
        public double ZoomFactor
        {
            get { return _viewer.Zoom / 100; }
            set { _viewer.Zoom = Math.Max(0.05, value) * 100; }
        }

        /// <summary>The page shown, counted from 1.</summary>
        public int CurrentPageNumber
        {
            get { return _viewer.MasterPageNumber; }
            set
            {
                if (value >= 1 && value <= _viewer.PageCount)
                    _viewer.GoToPage(value);
            }
        }

        private void OnDocumentCreated(object pSender, EventArgs pE)
        {
            ShowPages();
        }

        private void ShowPages()
        {
            var vReport = _documentSource as XtraReport;
            _viewer.Document = vReport != null && vReport.Pages.Count > 0 ? ReportPages.ToFixedDocument(vReport.Pages) : null;
        }
    }

    public static class PrintHelper
    {
        /// <summary>Prints the report after the print dialog.</summary>
        public static void Print(XtraReport report)
        {
            ReportPages.Print(report, true);
        }
    }

    /// <summary>Print preview of a control on the screen: a grid's rows as its view's print preview lays them out, any other control as a picture of it, spread over pages of the paper size.</summary>
    public class PrintableControlLink
    {
        private const double Dip = 96.0;
        private readonly object _control;

        public PrintableControlLink(object control)
        {
            _control = control;
        }

        /// <summary>Turns the picture's pages; a grid's table turns its own (beyond six columns).</summary>
        public bool Landscape { get; set; }
        /// <summary>Kept as set: the program prints on A4, the only paper this preview lays out.</summary>
        public PaperKind PaperKind { get; set; } = PaperKind.A4;

        public void ShowPrintPreviewDialog(Window owner)
        {
            var vGridView = _control as DataViewBase ?? (_control as GridControl)?.View;
            if (vGridView != null)
                vGridView.ShowPrintPreview(owner);
            else
                ReportPages.ShowPreview(owner, CreateDocument());
        }

        /// <summary>A4 in inches, turned for landscape.</summary>
        private Size PaperSize()
        {
            return Landscape ? new Size(297 / 25.4, 210 / 25.4) : new Size(210 / 25.4, 297 / 25.4);
        }

        /// <summary>The control itself, or the nearest element around it that is on the screen.</summary>
        private FrameworkElement RenderedElement()
        {
            var vCurrent = _control as DependencyObject;
            while (vCurrent != null)
            {
                if (vCurrent is FrameworkElement vElement && vElement.ActualWidth > 0 && vElement.ActualHeight > 0)
                    return vElement;
                vCurrent = LogicalTreeHelper.GetParent(vCurrent) ?? (vCurrent is Visual ? VisualTreeHelper.GetParent(vCurrent) : null);
            }
            return null;
        }

        private FixedDocument CreateDocument()
        {
            var vDocument = new FixedDocument();
            var vPaper = PaperSize();
            var vPageWidth = vPaper.Width * Dip;
            var vPageHeight = vPaper.Height * Dip;
            var vMargin = 0.5 * Dip;
            vDocument.DocumentPaginator.PageSize = new Size(vPageWidth, vPageHeight);

            var vElement = RenderedElement();
            if (vElement == null)
                return vDocument;
            var vPicture = new RenderTargetBitmap((int)Math.Ceiling(vElement.ActualWidth), (int)Math.Ceiling(vElement.ActualHeight), Dip, Dip, PixelFormats.Pbgra32);
            vPicture.Render(vElement);

            // The picture fills the printable width; its height runs over as many pages as it needs.
            var vScale = Math.Min(1, (vPageWidth - 2 * vMargin) / vPicture.PixelWidth);
            var vSliceHeight = (int)((vPageHeight - 2 * vMargin) / vScale);
            for (var vTop = 0; vTop < vPicture.PixelHeight; vTop += vSliceHeight)
            {
                var vSlice = new CroppedBitmap(vPicture, new Int32Rect(0, vTop, vPicture.PixelWidth, Math.Min(vSliceHeight, vPicture.PixelHeight - vTop)));
                var vImage = new Image { Source = vSlice, Width = vSlice.PixelWidth * vScale, Height = vSlice.PixelHeight * vScale };
                var vPage = new FixedPage { Width = vPageWidth, Height = vPageHeight, Background = Brushes.White };
                FixedPage.SetLeft(vImage, vMargin);
                FixedPage.SetTop(vImage, vMargin);
                vPage.Children.Add(vImage);
                var vContent = new PageContent();
                ((IAddChild)vContent).AddChild(vPage);
                vDocument.Pages.Add(vContent);
            }
            return vDocument;
        }
    }
}
