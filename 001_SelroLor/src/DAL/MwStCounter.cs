/*
 * Holds two decimal amounts, Betrag and Summe, as settable properties.
 */
using System.Windows;
using SelroLor.Konfig;
using System.Data.Entity;

namespace SelroLor.DAL
{
    class MwStCounter
    {
        public decimal Betrag { get; set; }

        public decimal Summe { get; set; }
    }
}
