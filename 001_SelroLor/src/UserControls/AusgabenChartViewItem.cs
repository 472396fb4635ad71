/*
 * Holds one chart entry that pairs an account with an amount, and reads the amount back rounded to
 * cents.
 */
using SelroLor.DAL;

namespace SelroLor.UserControls
{
    #region << Class AusgabenChartViewItem >>
    [System.Serializable]
    [System.Diagnostics.DebuggerDisplay("{Konto} {Betrag}")]
    internal class AusgabenChartViewItem
    {

        public string Konto { get; set; }
        private decimal? _betrag;
        public decimal? Betrag
        {
            // Null stays null, and the stored value keeps full precision; 12.345 reads back as
            // 12.34 because the default rounding is to even.
            get => _betrag != null ? decimal.Round(_betrag.Value, 2) : _betrag;
            set => _betrag = value;
        }

       
    }
    #endregion << Class AusgabenChartViewItem >>
}
