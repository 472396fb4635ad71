using System;
using System.Collections.Generic;
using SelroLor.DAL;

namespace SelroLor.Reports.DataSources
{
    /// <summary>
    /// The products a list print (Produkte-*.repx) shows, in the order of the list they came from.
    /// </summary>
    [Serializable]
    public class ProduktReportDataSource : List<Produkt>
    {
    }
}
