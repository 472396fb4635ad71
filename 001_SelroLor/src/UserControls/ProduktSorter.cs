using System;
using System.Collections;
using SelroLor.DAL;

namespace SelroLor.UserControls
{
    public class ProduktSorter : IComparer
    {
        public int Compare(Object pX, Object pY)
        {
            // Anything that is not a Produkt becomes null here and sorts like a null entry.
            Produkt rowX = pX as Produkt;
            Produkt rowY = pY as Produkt;

            if (rowX == null && rowY == null)
            {
                return 0;
            }
            // Null entries sort before every Produkt.
            if (rowX == null)
            {
                return -1;
            }
            if (rowY == null)
            {
                return 1;
            }

            var nrY = rowY.Nummer ?? 0;
            // Comparing Y to X sorts Nummer descending, with a missing Nummer counted as 0; for
            // X=3, Y=5 this returns 1, so X goes after Y.
            return nrY.CompareTo(rowX.Nummer ?? 0);
        }
    }
}
