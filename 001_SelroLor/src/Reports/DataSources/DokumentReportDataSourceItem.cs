using System;
using SelroLor.DAL;
using SelroLor.Konfig;

namespace SelroLor.Reports.DataSources
{
    /// <summary>
    /// One row of a document report: the document's print data (Dokument.GenerateReportDokument)
    /// and its customer, with the document's own list values set by SetValue.
    /// </summary>
    [Serializable]
    public class DokumentReportDataSourceItem
    {
        public DokumentReportDataSourceItem(ReportDokument pReportDokument, Kunde pKunde)
        {
            ReportDokument = pReportDokument;
            Kunde = pKunde;
        }

        public ReportDokument ReportDokument { get; }
        public Kunde Kunde { get; }
        public ReportDaten Dokument => ReportDokument.Dokument;
        public ReportSummen Summen => ReportDokument.Summen;

        public Guid ID { get; set; }
        public string Typ { get; set; }
        public int? Nummer { get; set; }
        public string Name { get; set; }
        public DateTime? Datum { get; set; }
        public string Status { get; set; }
        public string KundenBezeichnung { get; set; }
        public decimal? Netto { get; set; }
        public decimal? Ust { get; set; }
        public decimal? Brutto { get; set; }
        public decimal? Rabatt { get; set; }
        public decimal? Offen { get; set; }
        public string Waehrung { get; set; }

        /// <summary>
        /// Takes the document's values as Calc left them; the type is named as in the document
        /// filter, the status by its enum name.
        /// </summary>
        public void SetValue(Dokument pDokument)
        {
            ID = pDokument.ID;
            Typ = pDokument.Typ.HasValue ? Enum.GetName(typeof(DokumentTyp), pDokument.Typ) : null;
            Nummer = pDokument.Nummer;
            Name = pDokument.Name;
            Datum = pDokument.Datum;
            Status = pDokument.Status.HasValue ? Enum.GetName(typeof(DokumentStatus), pDokument.Status) : null;
            KundenBezeichnung = pDokument.KundenBezeichnung;
            Netto = pDokument.Netto;
            Ust = pDokument.Ust;
            Brutto = pDokument.Brutto;
            Rabatt = pDokument.Rabatt;
            // Dokument.Offen holds what was paid; the report shows what is still open.
            Offen = pDokument.OffenerBetrag;
            Waehrung = pDokument.Waehrung;
        }
    }
}
