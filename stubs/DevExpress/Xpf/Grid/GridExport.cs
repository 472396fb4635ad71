// Stand-in for DevExpress: the grid view's exports. They write what the grid shows (its visible
// columns and its filtered, sorted rows) to a real file: a PDF of the table laid out on pages as a
// report's are (the print preview shows the same pages), an .xls or an .xlsx workbook (NPOI).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.SS.Util;
using NPOI.XSSF.UserModel;

namespace DevExpress.Xpf.Grid
{
    public abstract partial class DataViewBase
    {
        public void ExportToPdf(string filePath, PdfExportOptions options)
        {
            options = options ?? new PdfExportOptions();
            var info = options.DocumentOptions;
            PdfReportWriter.Write(CreatePages(), options, info.Title, info.Subject, info.Application, filePath);
        }

        /// <summary>The visible columns and rows as a table on pages.</summary>
        internal List<RenderedPage> CreatePages()
        {
            var (headers, values, texts) = GetExportData();
            return GridExportWriter.TablePages(headers, texts);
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

    /// <summary>Lays a table of headers and rows out on pages, or writes it to a workbook.</summary>
    internal static class GridExportWriter
    {
        private const float Margin = 36, Padding = 2;
        private static readonly FontSpec CellFont = new FontSpec { Family = "Arial", Size = 8 };
        private static readonly FontSpec HeaderFont = new FontSpec { Family = "Arial", Size = 8, Bold = true };

        /// <summary>A4 pages (landscape beyond six columns), the header row at the top of each, every cell clipped to its column.</summary>
        public static List<RenderedPage> TablePages(string[] headers, List<string[]> rows)
        {
            bool landscape = headers.Length > 6;
            float pageWidth = (landscape ? 297 : 210) * 72 / 25.4F, pageHeight = (landscape ? 210 : 297) * 72 / 25.4F;
            // Each column gets a share of the width after its longest text (capped, so one long text does not crowd out the rest).
            var weights = headers.Select((h, i) => (float)Math.Min(40, Math.Max(4,
                Math.Max(h?.Length ?? 0, rows.Select(r => r[i]?.Length ?? 0).DefaultIfEmpty(0).Max())))).ToArray();
            float total = Math.Max(1, weights.Sum());
            var widths = weights.Select(w => w / total * (pageWidth - 2 * Margin)).ToArray();
            float rowHeight = TextMeasurer.LineHeight(CellFont) + 2 * Padding;
            var pages = new List<RenderedPage>();
            RenderedPage page = null;
            float y = 0;

            void AddLine(float x1, float y1, float x2, float y2) =>
                page.Items.Add(new LineItem { Bounds = RectangleF.FromLTRB(x1, y1, x2, y2), Width = 0.5F, Color = Color.Gray });
            void AddRow(string[] cells, FontSpec font, Color background)
            {
                float x = Margin;
                for (int i = 0; i < widths.Length; i++)
                {
                    page.Items.Add(new TextItem
                    {
                        Bounds = new RectangleF(x, y, widths[i], rowHeight),
                        TextBounds = new RectangleF(x + Padding, y + Padding, widths[i] - 2 * Padding, rowHeight - 2 * Padding),
                        Lines = new List<string> { cells[i] ?? string.Empty },
                        Font = font,
                        LineHeight = TextMeasurer.LineHeight(font),
                        ForeColor = Color.Black,
                        BackColor = background
                    });
                    x += widths[i];
                }
                AddLine(Margin, y, pageWidth - Margin, y);
                y += rowHeight;
            }
            void ClosePage()
            {
                AddLine(Margin, y, pageWidth - Margin, y);
                float x = Margin;
                foreach (var width in widths.Prepend(0))
                {
                    x += width;
                    AddLine(x, Margin, x, y);
                }
            }
            void NewPage()
            {
                if (page != null) ClosePage();
                page = new RenderedPage { Width = pageWidth, Height = pageHeight };
                pages.Add(page);
                y = Margin;
                AddRow(headers, HeaderFont, Color.LightGray);
            }

            NewPage();
            foreach (var row in rows)
            {
                if (y + rowHeight > pageHeight - Margin) NewPage();
                AddRow(row, CellFont, Color.Empty);
            }
            ClosePage();
            return pages;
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
