// Stand-in for DevExpress's report renderer (WPF printing part): turns a report's laid-out pages
// into a WPF FixedDocument, which the preview control shows and the print commands print, and the
// preview window (for a grid, with saving as PDF and Excel through the grid's exports).
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using DevExpress.Xpf.Grid;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;

namespace DevExpress.Xpf.Printing
{
    internal static class ReportPages
    {
        /// <summary>Device-independent pixels per point.</summary>
        private const double Dip = 96.0 / 72.0;

        public static FixedDocument ToFixedDocument(IReadOnlyList<RenderedPage> pPages)
        {
            var vDocument = new FixedDocument();
            foreach (var vPage in pPages)
            {
                var vFixedPage = new FixedPage { Width = vPage.Width * Dip, Height = vPage.Height * Dip, Background = Brushes.White };
                foreach (var vItem in vPage.Items)
                {
                    var vElement = ToElement(vItem);
                    FixedPage.SetLeft(vElement, vItem.Bounds.X * Dip);
                    FixedPage.SetTop(vElement, vItem.Bounds.Y * Dip);
                    vFixedPage.Children.Add(vElement);
                }
                var vContent = new PageContent();
                ((IAddChild)vContent).AddChild(vFixedPage);
                vDocument.Pages.Add(vContent);
                vDocument.DocumentPaginator.PageSize = new Size(vFixedPage.Width, vFixedPage.Height);
            }
            return vDocument;
        }

        private static Brush ToBrush(System.Drawing.Color pColor)
        {
            return new SolidColorBrush(Color.FromArgb(pColor.A, pColor.R, pColor.G, pColor.B));
        }

        /// <summary>An element placed at the item's top left corner.</summary>
        private static UIElement ToElement(PageItem pItem)
        {
            var vWidth = pItem.Bounds.Width * Dip;
            var vHeight = pItem.Bounds.Height * Dip;
            switch (pItem)
            {
                case LineItem vLine:
                    return new Line { X1 = 0, Y1 = 0, X2 = vWidth, Y2 = vHeight, Stroke = ToBrush(vLine.Color), StrokeThickness = vLine.Width * Dip };
                case ImageItem vImage:
                    var vBitmap = new BitmapImage();
                    vBitmap.BeginInit();
                    vBitmap.CacheOption = BitmapCacheOption.OnLoad;
                    vBitmap.StreamSource = new MemoryStream(vImage.Png);
                    vBitmap.EndInit();
                    return new Image
                    {
                        Source = vBitmap,
                        Width = vWidth,
                        Height = vHeight,
                        Stretch = vImage.Sizing == ImageSizeMode.ZoomImage ? Stretch.Uniform : Stretch.None,
                        HorizontalAlignment = HorizontalAlignment.Left,
                        VerticalAlignment = VerticalAlignment.Top
                    };
                case TextItem vText:
                    var vCanvas = new Canvas { Width = vWidth, Height = vHeight, ClipToBounds = true };
                    if (!vText.BackColor.IsEmpty && vText.BackColor.A > 0)
                        vCanvas.Background = ToBrush(vText.BackColor);
                    var vAlignment = vText.Alignment.ToString();
                    var vY = (vText.TextBounds.Y - vText.Bounds.Y) * Dip;
                    if (vAlignment.StartsWith("Middle"))
                        vY += System.Math.Max(0, (vText.TextBounds.Height - vText.Lines.Count * vText.LineHeight) / 2 * Dip);
                    foreach (var vLine in vText.Lines)
                    {
                        var vBlock = new TextBlock
                        {
                            Text = vLine,
                            Width = vText.TextBounds.Width * Dip,
                            FontFamily = new FontFamily(vText.Font.Family),
                            FontSize = vText.Font.Size * Dip,
                            FontWeight = vText.Font.Bold ? FontWeights.Bold : FontWeights.Normal,
                            FontStyle = vText.Font.Italic ? FontStyles.Italic : FontStyles.Normal,
                            TextDecorations = vText.Font.Underline ? TextDecorations.Underline : null,
                            Foreground = ToBrush(vText.ForeColor),
                            TextWrapping = TextWrapping.NoWrap,
                            TextAlignment = vAlignment.EndsWith("Right") ? System.Windows.TextAlignment.Right
                                : vAlignment.EndsWith("Center") ? System.Windows.TextAlignment.Center : System.Windows.TextAlignment.Left
                        };
                        Canvas.SetLeft(vBlock, (vText.TextBounds.X - vText.Bounds.X) * Dip);
                        Canvas.SetTop(vBlock, vY);
                        vCanvas.Children.Add(vBlock);
                        vY += vText.LineHeight * Dip;
                    }
                    return vCanvas;
            }
            return new Canvas();
        }

        /// <summary>Shows pages in a preview window; its viewer prints them, a grid's view saves its rows as PDF or Excel.</summary>
        public static void ShowPreview(Window pOwner, FixedDocument pDocument, DataViewBase pGridView = null)
        {
            var vWindow = new Window
            {
                Owner = pOwner,
                Title = "Druckvorschau",
                Width = 900,
                Height = 700,
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            };
            var vPanel = new DockPanel();
            if (pGridView != null)
            {
                var vToolBar = new ToolBar();
                void AddExport(string pCaption, string pFilter, System.Action<string> pExport)
                {
                    var vButton = new Button { Content = pCaption };
                    vButton.Click += (pS, pE) =>
                    {
                        var vDialog = new Microsoft.Win32.SaveFileDialog { Filter = pFilter };
                        if (vDialog.ShowDialog(vWindow) != true)
                            return;
                        try
                        {
                            pExport(vDialog.FileName);
                        }
                        catch (System.Exception vEx)
                        {
                            MessageBox.Show(vWindow, vEx.Message, vWindow.Title);
                        }
                    };
                    vToolBar.Items.Add(vButton);
                }
                AddExport("Als PDF speichern...", "PDF (*.pdf)|*.pdf", pX => pGridView.ExportToPdf(pX, null));
                AddExport("Als Excel speichern...", "Excel (*.xlsx)|*.xlsx", pX => pGridView.ExportToXlsx(pX, null));
                DockPanel.SetDock(vToolBar, Dock.Top);
                vPanel.Children.Add(vToolBar);
            }
            vPanel.Children.Add(new DocumentViewer { Document = pDocument });
            vWindow.Content = vPanel;
            vWindow.ShowDialog();
        }

        /// <summary>Prints the report's pages (laid out first if there are none), with or without the print dialog.</summary>
        public static void Print(XtraReport pReport, bool pShowDialog)
        {
            if (pReport.Pages.Count == 0)
                pReport.CreateDocument();
            var vDialog = new PrintDialog();
            if (pShowDialog && vDialog.ShowDialog() != true)
                return;
            vDialog.PrintDocument(ToFixedDocument(pReport.Pages).DocumentPaginator, pReport.DisplayName ?? pReport.Name ?? "Report");
        }
    }
}
