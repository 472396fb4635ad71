// Stand-in for DevExpress's report renderer (PDF reading part): opens a PDF with PDFsharp and gives
// its keywords and embedded files, as the invoice imports read them from exported or received PDFs.
using System;
using System.Collections.Generic;
using PdfSharp.Pdf.IO;

namespace DevExpress.Pdf
{
    public class PdfFileAttachment
    {
        internal PdfFileAttachment(string pFileName, byte[] pData)
        {
            FileName = pFileName;
            Data = pData;
        }

        public string FileName { get; }
        public byte[] Data { get; }
    }

    public class PdfDocument
    {
        internal PdfDocument(string pKeywords, IList<PdfFileAttachment> pFileAttachments)
        {
            Keywords = pKeywords;
            FileAttachments = pFileAttachments;
        }

        public string Keywords { get; }
        public IList<PdfFileAttachment> FileAttachments { get; }
    }

    public class PdfDocumentProcessor : IDisposable
    {
        public PdfDocument Document { get; private set; }

        public void LoadDocument(string path)
        {
            using (var vPdf = PdfReader.Open(path, PdfDocumentOpenMode.Import))
            {
                var vAttachments = new List<PdfFileAttachment>();
                var vEmbeddedFiles = vPdf.Internals.Catalog.Elements.GetDictionary("/Names")?.Elements.GetDictionary("/EmbeddedFiles");
                if (vEmbeddedFiles != null)
                    ReadNameTree(vEmbeddedFiles, vAttachments);
                Document = new PdfDocument(vPdf.Info.Keywords, vAttachments);
            }
        }

        /// <summary>Collects the file specifications of a name tree (its /Names pairs and /Kids).</summary>
        private static void ReadNameTree(PdfSharp.Pdf.PdfDictionary pNode, List<PdfFileAttachment> pAttachments)
        {
            var vKids = pNode.Elements.GetArray("/Kids");
            if (vKids != null)
            {
                for (var vI = 0; vI < vKids.Elements.Count; vI++)
                    ReadNameTree(vKids.Elements.GetDictionary(vI), pAttachments);
            }
            var vNames = pNode.Elements.GetArray("/Names");
            if (vNames == null)
                return;
            for (var vI = 0; vI + 1 < vNames.Elements.Count; vI += 2)
            {
                var vFileSpec = vNames.Elements.GetDictionary(vI + 1);
                var vStream = vFileSpec?.Elements.GetDictionary("/EF")?.Elements.GetDictionary("/F")?.Stream;
                if (vStream == null)
                    continue;
                var vName = vFileSpec.Elements.GetString("/UF");
                if (string.IsNullOrEmpty(vName))
                    vName = vFileSpec.Elements.GetString("/F");
                pAttachments.Add(new PdfFileAttachment(vName, vStream.UnfilteredValue));
            }
        }

        public void Dispose()
        {
        }
    }
}
