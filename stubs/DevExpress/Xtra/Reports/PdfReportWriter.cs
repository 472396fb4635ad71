// Stand-in for DevExpress's report renderer: writes a report's laid-out pages (or a grid's table,
// laid out the same way) as a PDF with PDFsharp. The export options give the document information, the files to embed (each with its
// description and MIME type, linked from the catalog's /AF as PDF/A-3 does) and, for PDF/A-3b or
// extra metadata, an XMP metadata stream with the PDF/A identification and the given fragment
// (added as an incremental update, since PDFsharp writes its own metadata when it saves).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security;
using System.Text;
using System.Text.RegularExpressions;
using DevExpress.XtraPrinting;
using PdfSharp.Drawing;
using PdfSharp.Pdf;

namespace DevExpress.XtraReports.UI
{
    internal static class PdfReportWriter
    {
        public static void Write(XtraReport pReport, PdfExportOptions pOptions, string pPath)
        {
            var vInfo = pOptions.DocumentOptions;
            var vReportInfo = pReport.ExportOptions.Pdf.DocumentOptions;
            Write(pReport.Pages, pOptions, vInfo.Title ?? vReportInfo.Title ?? pReport.DisplayName,
                vInfo.Subject ?? vReportInfo.Subject, vInfo.Application ?? vReportInfo.Application, pPath);
        }

        /// <summary>Writes laid-out pages (a report's, or a grid's table) with the given document information.</summary>
        internal static void Write(IEnumerable<RenderedPage> pPages, PdfExportOptions pOptions, string pTitle, string pSubject, string pCreator, string pPath)
        {
            using (var vDocument = new PdfDocument())
            {
                vDocument.Info.Title = pTitle ?? string.Empty;
                vDocument.Info.Subject = pSubject ?? string.Empty;
                vDocument.Info.Creator = pCreator ?? string.Empty;

                foreach (var vPage in pPages)
                {
                    var vPdfPage = vDocument.AddPage();
                    vPdfPage.Width = XUnit.FromPoint(vPage.Width);
                    vPdfPage.Height = XUnit.FromPoint(vPage.Height);
                    using (var vGraphics = XGraphics.FromPdfPage(vPdfPage))
                        Draw(vGraphics, vPage);
                }

                var vFileSpecs = new PdfArray(vDocument);
                foreach (var vAttachment in pOptions.Attachments)
                    vFileSpecs.Elements.Add(Embed(vDocument, vAttachment));
                if (vFileSpecs.Elements.Count > 0)
                    vDocument.Internals.Catalog.Elements["/AF"] = vFileSpecs;

                byte[] vPdf;
                using (var vStream = new MemoryStream())
                {
                    vDocument.Save(vStream, false);
                    vPdf = vStream.ToArray();
                }
                // PDFsharp writes its own XMP metadata when it saves; PDF/A-3b identification and the
                // extra metadata go into a metadata stream of an incremental update after it.
                if (pOptions.PdfACompatibility == PdfACompatibility.PdfA3b || !string.IsNullOrEmpty(pOptions.AdditionalMetadata))
                    vPdf = AppendMetadata(vPdf, Xmp(vDocument, pOptions));
                File.WriteAllBytes(pPath, vPdf);
            }
        }

        private static PdfItem Embed(PdfDocument pDocument, PdfAttachment pAttachment)
        {
            var vName = Path.GetFileName(pAttachment.FilePath);
            using (var vStream = new MemoryStream(File.ReadAllBytes(pAttachment.FilePath)))
                pDocument.AddEmbeddedFile(vName, vStream);

            // The file specification just added is the last entry of the catalog's name tree.
            var vNames = pDocument.Internals.Catalog.Elements.GetDictionary("/Names")
                .Elements.GetDictionary("/EmbeddedFiles").Elements.GetArray("/Names");
            var vFileSpec = vNames.Elements.GetDictionary(vNames.Elements.Count - 1);
            if (!string.IsNullOrEmpty(pAttachment.Description))
                vFileSpec.Elements.SetString("/Desc", pAttachment.Description);
            vFileSpec.Elements.SetName("/AFRelationship", "/Alternative");
            if (!string.IsNullOrEmpty(pAttachment.Type))
                vFileSpec.Elements.GetDictionary("/EF").Elements.GetDictionary("/F").Elements.SetName("/Subtype", "/" + pAttachment.Type);
            return (PdfItem)vFileSpec.Reference ?? vFileSpec;
        }

        private static string Xmp(PdfDocument pDocument, PdfExportOptions pOptions)
        {
            var vXmp = new StringBuilder();
            vXmp.Append("<?xpacket begin=\"\uFEFF\" id=\"W5M0MpCehiHzreSzNTczkc9d\"?>\n");
            vXmp.Append("<x:xmpmeta xmlns:x=\"adobe:ns:meta/\">\n<rdf:RDF xmlns:rdf=\"http://www.w3.org/1999/02/22-rdf-syntax-ns#\">\n");
            if (pOptions.PdfACompatibility == PdfACompatibility.PdfA3b)
                vXmp.Append("<rdf:Description rdf:about=\"\" xmlns:pdfaid=\"http://www.aiim.org/pdfa/ns/id/\"><pdfaid:part>3</pdfaid:part><pdfaid:conformance>B</pdfaid:conformance></rdf:Description>\n");
            vXmp.Append("<rdf:Description rdf:about=\"\" xmlns:dc=\"http://purl.org/dc/elements/1.1/\"><dc:title><rdf:Alt><rdf:li xml:lang=\"x-default\">")
                .Append(SecurityElement.Escape(pDocument.Info.Title)).Append("</rdf:li></rdf:Alt></dc:title></rdf:Description>\n");
            vXmp.Append("<rdf:Description rdf:about=\"\" xmlns:xmp=\"http://ns.adobe.com/xap/1.0/\"><xmp:CreatorTool>")
                .Append(SecurityElement.Escape(pDocument.Info.Creator)).Append("</xmp:CreatorTool></rdf:Description>\n");
            vXmp.Append("<rdf:Description rdf:about=\"\" xmlns:pdf=\"http://ns.adobe.com/pdf/1.3/\"><pdf:Producer>")
                .Append(SecurityElement.Escape(pDocument.Info.Producer)).Append("</pdf:Producer></rdf:Description>\n");
            if (!string.IsNullOrEmpty(pOptions.AdditionalMetadata))
                vXmp.Append(pOptions.AdditionalMetadata).Append('\n');
            vXmp.Append("</rdf:RDF>\n</x:xmpmeta>\n<?xpacket end=\"w\"?>");
            return vXmp.ToString();
        }

        /// <summary>
        /// Appends an incremental update to a saved PDF: a new XMP metadata stream and the catalog
        /// again, now pointing to it.
        /// </summary>
        private static byte[] AppendMetadata(byte[] pPdf, string pXmp)
        {
            var vText = Encoding.Latin1.GetString(pPdf);
            var vTrailer = Regex.Matches(vText, @"trailer\s*(<<.*?>>)\s*(?:%[^\n]*)?\s*startxref\s*(\d+)", RegexOptions.Singleline).Last();
            var vTrailerDictionary = vTrailer.Groups[1].Value;
            var vPreviousXref = int.Parse(vTrailer.Groups[2].Value, CultureInfo.InvariantCulture);
            var vSize = int.Parse(Regex.Match(vTrailerDictionary, @"/Size\s+(\d+)").Groups[1].Value, CultureInfo.InvariantCulture);
            var vRoot = Regex.Match(vTrailerDictionary, @"/Root\s+(\d+)\s+(\d+)\s+R");
            var vRootNumber = int.Parse(vRoot.Groups[1].Value, CultureInfo.InvariantCulture);

            // The catalog's offset is its entry in the cross-reference table (one section from 0).
            var vXref = Regex.Match(vText.Substring(vPreviousXref), @"^xref\s+0\s+\d+\r?\n");
            var vEntry = vText.Substring(vPreviousXref + vXref.Length + vRootNumber * 20, 10);
            var vCatalogStart = int.Parse(vEntry, CultureInfo.InvariantCulture);
            var vCatalogEnd = vText.IndexOf("endobj", vCatalogStart, StringComparison.Ordinal);
            var vCatalog = vText.Substring(vCatalogStart, vCatalogEnd - vCatalogStart);
            var vMetadataReference = vSize + " 0 R";
            vCatalog = Regex.IsMatch(vCatalog, @"/Metadata\s+\d+\s+\d+\s+R")
                ? Regex.Replace(vCatalog, @"/Metadata\s+\d+\s+\d+\s+R", "/Metadata " + vMetadataReference)
                : vCatalog.Insert(vCatalog.IndexOf("<<", StringComparison.Ordinal) + 2, "/Metadata " + vMetadataReference);

            var vXmp = Encoding.UTF8.GetBytes(pXmp);
            using (var vOut = new MemoryStream())
            {
                vOut.Write(pPdf, 0, pPdf.Length);
                void Write(string pString) => vOut.Write(Encoding.Latin1.GetBytes(pString));
                Write("\n");
                var vMetadataOffset = vOut.Position;
                Write(vSize + " 0 obj\n<</Type/Metadata/Subtype/XML/Length " + vXmp.Length + ">>\nstream\n");
                vOut.Write(vXmp, 0, vXmp.Length);
                Write("\nendstream\nendobj\n");
                var vNewCatalogOffset = vOut.Position;
                Write(vCatalog + "endobj\n");
                var vNewXref = vOut.Position;
                Write("xref\n" + vRootNumber + " 1\n" + vNewCatalogOffset.ToString("D10") + " " + vRoot.Groups[2].Value.PadLeft(5, '0') + " n \n"
                      + vSize + " 1\n" + vMetadataOffset.ToString("D10") + " 00000 n \n");
                var vNewTrailer = Regex.Replace(vTrailerDictionary, @"/Size\s+\d+", "/Size " + (vSize + 1));
                vNewTrailer = vNewTrailer.Insert(vNewTrailer.Length - 2, "/Prev " + vPreviousXref);
                Write("trailer\n" + vNewTrailer + "\nstartxref\n" + vNewXref + "\n%%EOF\n");
                return vOut.ToArray();
            }
        }

        private static XColor ToXColor(System.Drawing.Color pColor)
        {
            return XColor.FromArgb(pColor.A, pColor.R, pColor.G, pColor.B);
        }

        /// <summary>Draws one laid-out page; the coordinates are points.</summary>
        internal static void Draw(XGraphics pGraphics, RenderedPage pPage)
        {
            foreach (var vItem in pPage.Items)
            {
                var vBounds = new XRect(vItem.Bounds.X, vItem.Bounds.Y, vItem.Bounds.Width, vItem.Bounds.Height);
                switch (vItem)
                {
                    case TextItem vText:
                        if (!vText.BackColor.IsEmpty && vText.BackColor.A > 0)
                            pGraphics.DrawRectangle(new XSolidBrush(ToXColor(vText.BackColor)), vBounds);
                        if (vText.Lines.Count == 0)
                            break;
                        var vFont = TextMeasurer.GetFont(vText.Font);
                        var vBrush = new XSolidBrush(ToXColor(vText.ForeColor));
                        var vFormat = vText.Alignment.ToString().EndsWith("Right") ? XStringFormats.TopRight
                            : vText.Alignment.ToString().EndsWith("Center") ? XStringFormats.TopCenter : XStringFormats.TopLeft;
                        var vY = (double)vText.TextBounds.Y;
                        if (vText.Alignment.ToString().StartsWith("Middle"))
                            vY += Math.Max(0, (vText.TextBounds.Height - vText.Lines.Count * vText.LineHeight) / 2);
                        var vState = pGraphics.Save();
                        pGraphics.IntersectClip(vBounds);
                        foreach (var vLine in vText.Lines)
                        {
                            pGraphics.DrawString(vLine, vFont, vBrush, new XRect(vText.TextBounds.X, vY, vText.TextBounds.Width, vText.LineHeight), vFormat);
                            vY += vText.LineHeight;
                        }
                        pGraphics.Restore(vState);
                        break;
                    case LineItem vLineItem:
                        pGraphics.DrawLine(new XPen(ToXColor(vLineItem.Color), vLineItem.Width), vBounds.Left, vBounds.Top, vBounds.Right, vBounds.Bottom);
                        break;
                    case ImageItem vImageItem:
                        using (var vImage = XImage.FromStream(new MemoryStream(vImageItem.Png)))
                        {
                            var vTarget = new XRect(vBounds.X, vBounds.Y, vImage.PointWidth, vImage.PointHeight);
                            if (vImageItem.Sizing == ImageSizeMode.ZoomImage && vImage.PointWidth > 0 && vImage.PointHeight > 0)
                            {
                                var vScale = Math.Min(vBounds.Width / vImage.PointWidth, vBounds.Height / vImage.PointHeight);
                                vTarget = new XRect(vBounds.X + (vBounds.Width - vImage.PointWidth * vScale) / 2,
                                    vBounds.Y + (vBounds.Height - vImage.PointHeight * vScale) / 2,
                                    vImage.PointWidth * vScale, vImage.PointHeight * vScale);
                            }
                            var vImageState = pGraphics.Save();
                            pGraphics.IntersectClip(vBounds);
                            pGraphics.DrawImage(vImage, vTarget);
                            pGraphics.Restore(vImageState);
                        }
                        break;
                }
            }
        }
    }
}
