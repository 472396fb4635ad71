/*
 * Edits the tiered prices of one product in a dialog with five quantity and price field pairs, and
 * keeps them on the product as one string of "Stueck:Preis;" entries. The constructor fills the
 * fields by parsing that string. The save handler rebuilds the string from the filled pairs,
 * sorted by quantity, writes the product through ProduktDal and closes the dialog with a true
 * result. The static GetStaffelpreis uses the same parser to find the price that applies to a
 * given quantity.
 */
namespace SelroLor.Forms
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using DAL;
    using DevExpress.Xpf.Core;
    using Konfig;

    public partial class StaffelpreiseWindow
    {
        /// <summary>
        /// Product being edited; the save handler changes and persists this instance.
        /// </summary>
        readonly Produkt _produkt;

        public StaffelpreiseWindow(Produkt pProdukt)
        {
            InitializeComponent();
            _produkt = pProdukt;
            // Must run after _produkt is assigned, since SetStartFieldValues reads the name and
            // article number from the field, not from its parameter.
            SetStartFieldValues(pProdukt);
        }
        private async void BtnSaveClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                // Reset so the loop below rebuilds the value from scratch; appending to a null
                // string yields just the appended text, and with no pairs taken the value stays
                // null.
                _produkt.Staffelpreise = null;
                var vList = new List<StueckPreis>();
                // Row 1 is taken only when both its quantity field and its price field hold a
                // value.
                if (tbStueck1.EditValue != null && tbPreis1.EditValue != null)
                {
                    vList.Add(new StueckPreis { Preis = tbPreis1.EditValue.ToDecimal(), Stueck = tbStueck1.EditValue.ToDecimal() });
                }
                if (tbStueck2.EditValue != null && tbPreis2.EditValue != null)
                {
                    vList.Add(new StueckPreis { Preis = tbPreis2.EditValue.ToDecimal(), Stueck = tbStueck2.EditValue.ToDecimal() });
                }
                if (tbStueck3.EditValue != null && tbPreis3.EditValue != null)
                {
                    vList.Add(new StueckPreis { Preis = tbPreis3.EditValue.ToDecimal(), Stueck = tbStueck3.EditValue.ToDecimal() });
                }
                if (tbStueck4.EditValue != null && tbPreis4.EditValue.ToDecimal() != null)
                {
                    vList.Add(new StueckPreis { Preis = tbPreis4.EditValue.ToDecimal(), Stueck = tbStueck4.EditValue.ToDecimal() });
                }
                if (tbStueck5.EditValue != null && tbPreis5.EditValue != null)
                {
                    vList.Add(new StueckPreis { Preis = tbPreis5.EditValue.ToDecimal(), Stueck = tbStueck5.EditValue.ToDecimal() });
                }

                // Sorting by quantity makes the stored order independent of which rows were
                // filled; rows holding quantities 10 and 1 are written with 1 first.
                foreach (var vStueckPreis in vList.OrderBy(pX => pX.Stueck).ToList())
                {
                    _produkt.Staffelpreise += vStueckPreis.Stueck + ":" + vStueckPreis.Preis + ";";
                }
                // DialogResult is set only after the update returns; on an exception the dialog
                // stays open and the error is reported.
                await ProduktDal.UpdateAsync(_produkt);
                DialogResult = true;
            }
            catch (Exception ex)
            {
                ex.HandleException();
                ex.ShowExceptionMessageBox();
            }
        }

        private void BtnAbbruchClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                DialogResult = false;
            }
            catch (Exception ex)
            {
                ex.HandleException();
                ex.ShowExceptionMessageBox();
            }
        }

        private void SetStartFieldValues(Produkt pProdukt)
        {
            tbProduktName.Text = _produkt.Name + ", " + _produkt.Artikelnummer;
            // The list comes back sorted by ascending quantity, so row 1 receives the smallest
            // tier.
            var vProduktList = GetStueckPreisList(pProdukt.Staffelpreise);
            if (vProduktList.Count > 0)
            {
                tbPreis1.EditValue = vProduktList[0].Preis;
            }
            if (vProduktList.Count > 0)
            {
                tbStueck1.EditValue = vProduktList[0].Stueck;
            }
            if (vProduktList.Count > 1)
            {
                tbPreis2.EditValue = vProduktList[1].Preis;
            }
            if (vProduktList.Count > 1)
            {
                tbStueck2.EditValue = vProduktList[1].Stueck;
            }
            if (vProduktList.Count > 2)
            {
                tbPreis3.EditValue = vProduktList[2].Preis;
            }
            if (vProduktList.Count > 2)
            {
                tbStueck3.EditValue = vProduktList[2].Stueck;
            }
            if (vProduktList.Count > 3)
            {
                tbPreis4.EditValue = vProduktList[3].Preis;
            }
            if (vProduktList.Count > 3)
            {
                tbStueck4.EditValue = vProduktList[3].Stueck;
            }
            if (vProduktList.Count > 4)
            {
                tbPreis5.EditValue = vProduktList[4].Preis;
            }
            if (vProduktList.Count > 4)
            {
                tbStueck5.EditValue = vProduktList[4].Stueck;
            }
        }

        private static List<StueckPreis> GetStueckPreisList(string pStaffelpreise)
        {
            var vList = new List<StueckPreis>();
            if (pStaffelpreise != null)
            {
               // Splits into at most five pieces; text after the fifth separator stays in the last
               // piece, and the Replace below removes its semicolons.
               var vStaffelpreis = pStaffelpreise.Split(new[] { ';' }, 5);
                foreach (var vStpreis in vStaffelpreis)
                {
                    var vEleList = new StueckPreis();
                    // Splits at the first colon only: the quantity is before it, the price after
                    // it.
                    var vStrings = vStpreis.Replace(";", "").Split(new[] { ':' }, 2);
                    if (vStrings.Length > 0)
                    {
                        vEleList.Stueck = vStrings[0].ToDecimal();
                    }
                    if (vStrings.Length > 1)
                    {
                        vEleList.Preis = vStrings[1].ToDecimal();
                    }
                    // A piece is kept only when both quantity and price parse to a value.
                    if (vEleList.Stueck != null && vEleList.Preis != null)
                    {
                        vList.Add(vEleList);
                    }
                }
            }
            return vList.OrderBy(pX => pX.Stueck).ToList();
        }

        internal class StueckPreis
        {
            internal decimal? Stueck;
            internal decimal? Preis;
        }

        /// <summary>
        /// Returns the price of the tier with the highest quantity not above pMenge. With tiers 1:5
        /// and 10:4.5, a quantity of 7 gives 5, 12 gives 4.5 and 0.5 gives null. A null pMenge also
        /// gives null, because the lifted comparison is false.
        /// </summary>
        internal static decimal? GetStaffelpreis(string pStaffelpreis, decimal? pMenge)
        {
            var vPreis = GetStueckPreisList(pStaffelpreis).OrderByDescending(pX => pX.Stueck).FirstOrDefault(pX => pX.Stueck <= pMenge);
            return vPreis?.Preis;
        }
    }
}
