using System;
using System.Collections.Generic;
using SelroLor.DAL;

namespace SelroLor.Reports.DataSources
{
    /// <summary>
    /// The customers a customer report or list print shows, each with the documents and positions
    /// the caller put into Kunde.Dokumente and Kunde.Positionen.
    /// </summary>
    [Serializable]
    public class KundeReportDataSource : List<Kunde>
    {
    }
}
