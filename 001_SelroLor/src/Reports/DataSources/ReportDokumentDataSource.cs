using System;
using System.Collections.Generic;

namespace SelroLor.Reports.DataSources
{
    /// <summary>
    /// The print data of the documents a report shows, one ReportDokument each
    /// (Dokument.GenerateReportDokument).
    /// </summary>
    [Serializable]
    public class ReportDokumentDataSource : List<ReportDokument>
    {
    }
}
