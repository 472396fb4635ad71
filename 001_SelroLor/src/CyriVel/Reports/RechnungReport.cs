/*
 * Fills an invoice layout built by InitializeComponent with run-time data: the logo, the report
 * parameters and the PDF export metadata. SetData(pDokument) first calls SetData(), so the logo
 * and parameters are set even when the document is null. Any exception is passed to the common
 * handler instead of being thrown. LoadDataSource does nothing.
 */
using System;
using DevExpress.XtraReports.UI;

namespace CyriVel.Reports
{
    [System.Reflection.Obfuscation(Exclude = true)]
    // ReSharper disable once InconsistentNaming
    internal partial class RechnungReport : XtraReport, SelroLor.Reports.DataSources.IReport, SelroLor.Reports.DataSources.IReportSetData
    {
        public RechnungReport()
        {
            InitializeComponent();
        }

        public void SetData(SelroLor.DAL.Dokument pDokument)
        {
            try
            {
                SetData();
                if (pDokument != null)
                {

                    SelroLor.Reports.ReportHelper.SetReportName(this, pDokument.Name);
                    // Replaces the fixed subject and title that InitializeComponent set with this
                    // document's own values.
                    ExportOptions.Pdf.DocumentOptions.Subject = pDokument.Betreff;
                    ExportOptions.Pdf.DocumentOptions.Title = pDokument.Name;
                }
            }
            catch (Exception ex)
            {
                SelroLor.Konfig.Common.HandleException(ex);
            }
        }

        public void SetData()
        {
            Logo.Image = SelroLor.Konfig.Common.ImageFromBuffer(SelroLor.AppDataSettings.AppSettings.Logo);
            SelroLor.Reports.ReportHelper.SetParameters(Parameters);
            ExportOptions.Pdf.DocumentOptions.Application = "SolmeRel CyriVel 2";
            // Makes the preview show the export options before it writes a file.
            ExportOptions.PrintPreview.ShowOptionsBeforeExport = true;
        }

        public void LoadDataSource()
        {
        }
    }
}
