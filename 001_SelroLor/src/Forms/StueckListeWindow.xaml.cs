/*
 * Edits the parts list of one product: component products with amounts, stored on the product as a
 * "Nr:Amount;" string. The constructor parses that string into ProduktViewModel rows. It looks up
 * each number in the application's filtered product list to get the name and prices, and the rows
 * are shown through ProduktList. The add and remove handlers change the rows, and after each
 * change CalculateRabatte re-sorts them and compares the summed net price of the components with
 * the product's own net price. Saving rebuilds the string from the rows, sorted by number, and
 * persists the product.
 */
namespace SelroLor.Forms
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using DAL;
    using DevExpress.Xpf.Core;
    using DevExpress.Xpf.Editors;
    using DevExpress.Xpf.Grid;
    using Konfig;

    public partial class StueckListeWindow
    {
        readonly Produkt _produkt;
        /// <summary>
        /// Rows shown in the grid; also serves as the window's DataContext.
        /// </summary>
        public SolmeRelList<ProduktViewModel> ProduktList { get; set; } = new SolmeRelList<ProduktViewModel>();
        public StueckListeWindow(Produkt pProdukt)
        {
            DataContext = ProduktList;
            InitializeComponent();
            SetProduktsItemsSource(AppDataSettings.AppData.ProduktListFilterd);
            _produkt = pProdukt;
            // Needs _produkt assigned first, because SetStartFieldValues reads its name and
            // article number.
            SetStartFieldValues(pProdukt.StueckListe);
            CalculateRabatte();
        }

        private void CalculateRabatte()
        {
            // Reloads the rows in ascending Nr order, so the list stays sorted after adds and
            // removes.
            var orderList = new SolmeRelList<ProduktViewModel>(ProduktList.OrderBy(pX => pX.Nr).ToList());
            ProduktList.Load(orderList);
            var vNettopreisGesamt = _produkt.Nettopreis;
            // Sum of every row's TotalNetto, that is, the net cost of the components taken
            // separately.
            var vNettopreisGesamtRange = ProduktList.Sum(x => x.TotalNetto);
            Run1.Text = vNettopreisGesamtRange.ToFormatString();
            Run3.Text = vNettopreisGesamt?.ToFormatString();
            // Shows the component sum minus the product's net price; components totalling 120
            // against a product price of 100 show 20.
            Run5.Text = (vNettopreisGesamtRange - vNettopreisGesamt).ToFormatString();
        }

        private void SetProduktsItemsSource(IEnumerable<Produkt> pList)
        {
            cbProdukts.ItemsSource = pList;
        }

        private async void BtnSaveClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                // Rebuilt from scratch; with no rows the value stays null, since each append to
                // null yields just the appended text.
                _produkt.StueckListe = null;
                foreach (var vProdukt in ProduktList.OrderBy(pX => pX.Nr).ToList())
                {
                    // Each row appends "Nr:Amount;", so product 17 with amount 3 gives "17:3;".
                    _produkt.StueckListe += vProdukt.Nr + ":" + vProdukt.Amount + ";";
                }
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

        private void SetStartFieldValues(string pStueckListe)
        {
            tbName.Text = _produkt.Name + ", " + _produkt.Artikelnummer;
            var vStueckList = GetStueckList(pStueckListe);
            ProduktList.Load(vStueckList);
        }

        /// <summary>
        /// One grid row: component number and amount, plus name, unit prices and totals copied from
        /// the matching product.
        /// </summary>
        public class ProduktViewModel
        {
            public int? Nr { get; set; }
            public string Name { get; set; }
            public int? Amount { get; set; }
            public decimal? Brutto { get; set; }
            public decimal? Netto { get; set; }
            public decimal TotalNetto { get; set; }
            public decimal TotalBrutto { get; set; }
        }

        private IEnumerable<ProduktViewModel> GetStueckList(string pStueckListe)
        {
            var vList = new List<ProduktViewModel>();
            if (pStueckListe != null)
            {
                var vProdukts = pStueckListe.Split(';');
                foreach (var vProdukt in vProdukts)
                {
                    var vEleList = new ProduktViewModel();
                    var vStrings = vProdukt.Replace(";", "").Split(new[] { ':' }, 2);
                    if (vStrings.Length > 0)
                    {
                        vEleList.Nr = vStrings[0].ToInteger();
                    }
                    if (vStrings.Length > 1)
                    {
                        vEleList.Amount = vStrings[1].ToInteger();
                    }
                    // An entry is kept only when both number and amount parse and a product with
                    // that number exists in ProduktListFilterd. Other entries are left out of the
                    // grid, so the string written on save no longer contains them.
                    if (vEleList.Nr != null && vEleList.Amount != null)
                    {
                        var vProduct = AppDataSettings.AppData.ProduktListFilterd.FirstOrDefault(x => x.Nummer == vEleList.Nr);
                        if (vProduct != null)
                        {
                            SetProperties(vEleList, vProduct);
                            vList.Add(vEleList);
                        }
                    }
                }
            }
            return vList.OrderBy(pX => pX.Nr).ToList();
        }

        /// <summary>
        /// Copies the name and prices from the product and derives each total as amount times unit
        /// price, with null taken as 0; amount 3 at net price 2.50 gives TotalNetto 7.50.
        /// </summary>
        private static void SetProperties(ProduktViewModel pEleList, Produkt produkt)
        {
            pEleList.Name = produkt.Name;
            pEleList.Brutto = produkt.Bruttopreis;
            pEleList.Netto = produkt.Nettopreis;
            pEleList.TotalBrutto = (pEleList.Amount ?? 0) * (pEleList.Brutto ?? 0);
            pEleList.TotalNetto = (pEleList.Amount ?? 0) * (pEleList.Netto ?? 0);
        }

        private void BtnAddClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                // Does nothing unless a product is chosen in the combo box.
                if (cbProdukts.SelectedItem is Produkt vSelectedProdukt)
                {
                    // The amount is parsed from the text of the amount box.
                    var vVm = new ProduktViewModel
                    {
                        Nr = vSelectedProdukt.Nummer,
                        Amount = teAmount.Text.ToInteger(),
                    };
                    SetProperties(vVm, vSelectedProdukt);
                    var vResult = ProduktList.FirstOrDefault(x => x.Nr == vVm.Nr);
                    // An existing row for the same product is replaced by one with the summed
                    // amount, keeping one row per Nr. A null amount counts as zero in the
                    // sum.
                    if (vResult != null)
                    {
                        vVm.Amount = (vVm.Amount ?? 0) + (vResult.Amount ?? 0);
                        // Recomputed because the totals depend on the summed amount.
                        SetProperties(vVm, vSelectedProdukt);
                        ProduktList.DeleteRange(new List<ProduktViewModel>() { vResult });
                    }
                    ProduktList.UnionItems(new List<ProduktViewModel>() { vVm });
                    CalculateRabatte();
                }
            }
            catch (Exception ex)
            {
                ex.HandleException();
                ex.ShowExceptionMessageBox();
            }
        }

        private void BtnRemoveClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                // Removes the selected rows or, when none are selected, the focused row.
                var loList = GridProdukts.SelectedItems.OfType<ProduktViewModel>().ToList();
                if (loList.Count == 0)
                {
                    loList = new List<ProduktViewModel> { GridProdukts.GetFocusedRow() as ProduktViewModel };
                }
                if (loList.Any())
                {
                    ProduktList.DeleteRange(loList);
                }
                CalculateRabatte();
            }
            catch (Exception ex)
            {
                ex.HandleException();
                ex.ShowExceptionMessageBox();
            }
        }

        /// <summary>
        /// Narrows the combo box choices to products that match the search text, using the
        /// application's sort-direction setting.
        /// </summary>
        private void TbSearchEditValueChanged(object pSender, EditValueChangedEventArgs pE)
        {
            var view = Helpers.SearchInProdukte(tbSearch.Text, AppDataSettings.AppData.ProduktListFilterd.ToList(), AppDataSettings.AppSettings.SortProduktAbsteigend, false);
            SetProduktsItemsSource(view);
        }

        /// <summary>
        /// Restores the full filtered product list in the combo box after a search.
        /// </summary>
        private void BtnAllClick(object pSender, RoutedEventArgs pE)
        {
            SetProduktsItemsSource(AppDataSettings.AppData.ProduktListFilterd);
        }
    }
}
