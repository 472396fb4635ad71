/*
 * Plain data holder: two integers, Monat and Anzahl, plus two decimal sums.
 */
namespace SelroLor.SubControls
{
    class Monatswerte
    {
        public int Monat { get; set; }
        public int Anzahl { get; set; }

        public decimal SummeNetto { get; set; }

        public decimal SummeBrutto { get; set; }

    }
}
