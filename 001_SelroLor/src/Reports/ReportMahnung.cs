/*
 * Serializable set of dunning values for a report, all nullable so that missing figures stay null
 * instead of zero.
 */
using System;

namespace SelroLor.Reports
{
    [Serializable]
    public class ReportMahnung
    {
        public decimal? OffeneSumme { get; set; }
        public decimal? GesamtSumme { get; set; }
        /// <summary>
        /// ZahlungszielTage and Zahlungsziel are stored separately; nothing here derives one from
        /// the other.
        /// </summary>
        public int? ZahlungszielTage { get; set; }
        public DateTime? Zahlungsziel { get; set; }
        public DateTime? Datum { get; set; }
        public DateTime? Stichtag { get; set; }
        public decimal? Mahnkosten { get; set; }
        public decimal? Mahnzinsen { get; set; }
        public decimal? MahnzinsenProzent { get; set; }
        public string Iban { get; set; }
        public string Bic { get; set; }
        public string Rechnung { get; set; }

    }// Class
}// Namespace
