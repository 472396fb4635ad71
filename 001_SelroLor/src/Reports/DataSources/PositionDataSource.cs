using System;
using System.Collections.Generic;
using SelroLor.DAL.ViewItems;

namespace SelroLor.Reports.DataSources
{
    /// <summary>
    /// The positions a product report shows, one history row per document line of a product.
    /// </summary>
    [Serializable]
    public class PositionDataSource : List<ProduktPositionHistorieViewItem>
    {
    }
}
