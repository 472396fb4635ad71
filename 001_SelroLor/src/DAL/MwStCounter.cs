using System.Windows;
using DevExpress.SpreadsheetSource;
using SelroLor.Konfig;
using SelroLor.BL.Einstellung;
using System.Data.Entity;

namespace SelroLor.DAL
{
    /// <summary>
    /// Holds two decimal values, Betrag and Summe, with no further logic.
    /// </summary>
    class MwStCounter
    {
        public decimal Betrag { get; set; }

        public decimal Summe { get; set; }
    }
}
