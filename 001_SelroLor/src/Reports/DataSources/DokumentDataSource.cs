/*
 * Exposes a list of DokumentReportDataSourceItem entries as a DevExpress report data source. Field
 * captions are the last accessor segment, the source is named DokumentListe, and the date range
 * comes from each item's Datum.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Data;
using SelroLor.DAL;

namespace SelroLor.Reports.DataSources
{
    [Serializable]
    public class DokumentDataSource : List<DokumentReportDataSourceItem>, IDisplayNameProvider, IDateSource
    {
        public string GetFieldDisplayName(string[] pFieldAccessors)
        {
            // An empty accessor path yields null instead of a caption.
            if (pFieldAccessors.Length == 0)
                return null;
            return pFieldAccessors[pFieldAccessors.Length - 1];
        }

        public string GetDataSourceDisplayName()
        {
            return "DokumentListe";
        }

        public DateTime? GetMaxDate()
        {
            return this.Max(pX => pX.Datum);
        }

        public DateTime? GetMinDate()
        {
            return this.Min(pX => pX.Datum);
        }
    }
}
