/*
 * Holds a name and a decimal value, both freely settable.
 */
using System;

namespace SelroLor.AppDataSettings
{
    public class Ust
    {
        public String Name { get; set; }
        public Decimal Prozent { get; set; }

        /// <summary>
        /// Leaves Name null and Prozent zero until they are assigned.
        /// </summary>
        public Ust()
        {

        }
    }
}
