
/*
 * One tax-rate line holding net, rate and tax amount, with gross computed from them.
 */
namespace SelroLor.Reports
{
    public class UStItem
    {
        public decimal Netto { get; set; }
        public decimal Prozent { get; set; }
        public decimal Betrag { get; set; }
        /// <summary>
        /// Not stored; net 100 with tax 20 gives 120.
        /// </summary>
        public decimal Brutto { get { return Netto + Betrag; } }

    }// Class
}// Namespace
