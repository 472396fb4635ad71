// Stand-in for DevExpress: the grid view's exports. They write what the grid shows (its visible
// columns and its filtered, sorted rows) to a real file: a PDF table (PDFsharp), an .xls or an
// .xlsx workbook (NPOI).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.SS.Util;
using NPOI.XSSF.UserModel;
using PdfSharp.Drawing;
using PdfSharp.Pdf;

namespace DevExpress.Xpf.Grid
{
    public abstract partial class DataViewBase
    {
        public void ExportToPdf(string filePath, PdfExportOptions options)
        {
            var (headers, values, texts) = GetExportData();
            GridExportWriter.WritePdf(filePath, headers, texts, options ?? new PdfExportOptions());
        }

        /// <summary>Writes an .xls workbook; with TextExportMode.Text the cells hold the shown text, else the values.</summary>
        public void ExportToXls(string filePath, XlsExportOptions options)
        {
            var (headers, values, texts) = GetExportData();
            GridExportWriter.WriteWorkbook(new HSSFWorkbook(), filePath, null, headers, values, texts,
                options?.TextExportMode == TextExportMode.Text, options?.ShowGridLines ?? true);
        }

        /// <summary>Writes an .xlsx workbook holding the values, with the sheet name and document properties given.</summary>
        public void ExportToXlsx(string filePath, XlsxExportOptions options)
        {
            var (headers, values, texts) = GetExportData();
            var workbook = new XSSFWorkbook();
            if (options != null)
            {
                var properties = workbook.GetProperties();
                properties.CoreProperties.Creator = options.DocumentOptions.Author;
                properties.ExtendedProperties.GetUnderlyingProperties().Company = options.DocumentOptions.Company;
            }
            GridExportWriter.WriteWorkbook(workbook, filePath, options?.SheetName, headers, values, texts, false, options?.ShowGridLines ?? true);
        }

        private (string[] Headers, List<object[]> Values, List<string[]> Texts) GetExportData()
        {
            if (Grid == null) throw new InvalidOperationException("The view belongs to no grid.");
            var (columns, rows) = Grid.GetDisplayTable();
            var texts = rows.Select(r => r.Select((v, i) => columns[i].FormatValue(v)).ToArray()).ToList();
            return (columns.Select(c => c.Caption).ToArray(), rows, texts);
        }
    }

    /// <summary>Writes a table of headers and rows to PDF or to a workbook.</summary>
    internal static class GridExportWriter
    {
        private const double Margin = 36, FontSize = 8, Padding = 2;

        public static void WritePdf(string path, string[] headers, List<string[]> rows, PdfExportOptions options)
        {
            InstalledFontResolver.Install();
            var font = new XFont("Arial", FontSize, XFontStyleEx.Regular);
            var bold = new XFont("Arial", FontSize, XFontStyleEx.Bold);
            using (var document = new PdfDocument())
            {
                document.Info.Title = options.DocumentOptions.Title ?? string.Empty;
                document.Info.Subject = options.DocumentOptions.Subject ?? string.Empty;
                document.Info.Creator = options.DocumentOptions.Application ?? string.Empty;
                bool landscape = headers.Length > 6;
                double pageWidth = XUnit.FromMillimeter(landscape ? 297 : 210).Point, pageHeight = XUnit.FromMillimeter(landscape ? 210 : 297).Point;
                // Each column gets a share of the width after its longest text (capped, so one long text does not crowd out the rest).
                var weights = headers.Select((h, i) => (double)Math.Min(40, Math.Max(4,
                    Math.Max(h?.Length ?? 0, rows.Select(r => r[i]?.Length ?? 0).DefaultIfEmpty(0).Max())))).ToArray();
                double total = Math.Max(1, weights.Sum());
                var widths = weights.Select(w => w / total * (pageWidth - 2 * Margin)).ToArray();
                double rowHeight = font.GetHeight() + 2 * Padding;

                XGraphics graphics = null;
                double y = 0;
                void NewPage()
                {
                    graphics?.Dispose();
                    var page = document.AddPage();
                    page.Width = XUnit.FromPoint(pageWidth);
                    page.Height = XUnit.FromPoint(pageHeight);
                    graphics = XGraphics.FromPdfPage(page);
                    y = Margin;
                    DrawRow(graphics, headers, widths, y, rowHeight, bold, XBrushes.LightGray);
                    y += rowHeight;
                }
                NewPage();
                foreach (var row in rows)
                {
                    if (y + rowHeight > pageHeight - Margin) NewPage();
                    DrawRow(graphics, row, widths, y, rowHeight, font, null);
                    y += rowHeight;
                }
                graphics.Dispose();
                document.Save(path);
            }
        }

        private static void DrawRow(XGraphics graphics, string[] cells, double[] widths, double y, double height, XFont font, XBrush background)
        {
            double x = Margin;
            for (int i = 0; i < widths.Length; i++)
            {
                var rect = new XRect(x, y, widths[i], height);
                if (background != null) graphics.DrawRectangle(background, rect);
                graphics.DrawRectangle(new XPen(XColors.Gray, 0.5), rect);
                var state = graphics.Save();
                graphics.IntersectClip(rect);
                graphics.DrawString(cells[i] ?? string.Empty, font, XBrushes.Black, new XRect(x + Padding, y + Padding, widths[i] - 2 * Padding, height - 2 * Padding), XStringFormats.TopLeft);
                graphics.Restore(state);
                x += widths[i];
            }
        }

        public static void WriteWorkbook(IWorkbook workbook, string path, string sheetName, string[] headers, List<object[]> values, List<string[]> texts, bool asText, bool showGridLines)
        {
            var sheet = workbook.CreateSheet(string.IsNullOrEmpty(sheetName) ? "Sheet1" : WorkbookUtil.CreateSafeSheetName(sheetName));
            sheet.DisplayGridlines = showGridLines;
            var headerFont = workbook.CreateFont();
            headerFont.IsBold = true;
            var headerStyle = workbook.CreateCellStyle();
            headerStyle.SetFont(headerFont);
            var dateStyle = workbook.CreateCellStyle();
            dateStyle.DataFormat = workbook.CreateDataFormat().GetFormat("dd.mm.yyyy");
            var header = sheet.CreateRow(0);
            for (int c = 0; c < headers.Length; c++)
            {
                var cell = header.CreateCell(c);
                cell.SetCellValue(headers[c] ?? string.Empty);
                cell.CellStyle = headerStyle;
            }
            for (int r = 0; r < values.Count; r++)
            {
                var row = sheet.CreateRow(r + 1);
                for (int c = 0; c < headers.Length; c++)
                {
                    var cell = row.CreateCell(c);
                    var value = values[r][c];
                    if (asText || value == null) cell.SetCellValue(texts[r][c] ?? string.Empty);
                    else if (value is DateTime date) { cell.SetCellValue(date); cell.CellStyle = dateStyle; }
                    else if (value is bool flag) cell.SetCellValue(flag);
                    else if (value is IConvertible && !(value is string || value is char || value is Enum)) cell.SetCellValue(Convert.ToDouble(value));
                    else cell.SetCellValue(texts[r][c] ?? string.Empty);
                }
            }
            for (int c = 0; c < headers.Length; c++)
            {
                int longest = Math.Max(headers[c]?.Length ?? 0, texts.Select(t => t[c]?.Length ?? 0).DefaultIfEmpty(0).Max());
                sheet.SetColumnWidth(c, Math.Min(60, Math.Max(8, longest + 2)) * 256);
            }
            using (var stream = new FileStream(path, FileMode.Create, FileAccess.Write))
                workbook.Write(stream);
        }
    }
}
