/*
 * Builds a final invoice from documents that were already issued. The caller passes the documents
 * through InsertDokumentsForSchlussrechnung, which shows one grid row per document. The user
 * enters a final total, and the remaining amount is that total minus the rows being subtracted. It
 * is recomputed whenever the total or the grid selection changes. Two radio buttons switch the
 * grid between per-document rows and per-position rows, and both modes share
 * _schlussrechnungViewItemsList. Confirming creates a new Rechnung holding one positive position
 * for the total plus negative positions for each subtracted item, then saves it and refreshes the
 * caches.
 */
using DevExpress.Xpf.Core;
using SelroLor.AppDataSettings;
using SelroLor.DAL;
using SelroLor.DAL.ViewItems;
using SelroLor.Forms.Localization;
using SelroLor.Konfig;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace SelroLor.Forms
{
    /// <summary>
    /// Interaction logic for SchlussrechnungWindow.xaml
    /// </summary>
    public partial class SchlussrechnungWindow
    {
        /// <summary>
        /// Source documents set by InsertDokumentsForSchlussrechnung; read by both grid modes and
        /// by the confirm handler.
        /// </summary>
        private IList<Dokument> _dokumentsList = new List<Dokument>();
        /// <summary>
        /// Rows bound to the grid; each bind replaces this list with a new one and assigns it as
        /// ItemsSource, so the field and the grid refer to the same list.
        /// </summary>
        private IList<SchlussrechnungViewItem> _schlussrechnungViewItemsList = new List<SchlussrechnungViewItem>();

        public SchlussrechnungWindow()
        {
            InitializeComponent();
        }

        private void WindowLoaded(object sender, RoutedEventArgs e)
        {
            tbEndsumme.Focus();
        }

        public void InsertDokumentsForSchlussrechnung(IList<Dokument> pObjectList)
        {
            _dokumentsList = pObjectList;
            BindListRechnungen(_dokumentsList);
            // Overwrites the remainder just computed in BindListRechnungen with the negated row
            // sum, as if the total were 0: rows of 100 and 50 show -150.
            tbRestsumme.Text = string.Format("{0:c2}", -_schlussrechnungViewItemsList.Sum(x => x.Brutto));
            tbName.Text = SchlussrechnungWindowRes.Schlussrechnung;
        }

        private void TbBetragEditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            // Recomputes the remainder on every edit of the final total.
            RefreshRestSumme();
        }

        private void BindListRechnungen(IEnumerable<Dokument> pObjectList)

        {
            _schlussrechnungViewItemsList = new List<SchlussrechnungViewItem>();

            foreach (var dok in pObjectList)
            {
                _schlussrechnungViewItemsList.Add(new SchlussrechnungViewItem
                {
                    Brutto = dok.Brutto,
                    Netto = dok.Netto,
                    Ust = dok.Ust,
                    Betreff = dok.Betreff,
                    Datum = dok.Datum,
                    Name = dok.Name,
                    Nummer = _schlussrechnungViewItemsList.Count + 1
                });
            }

            mainDataGrid.ItemsSource = _schlussrechnungViewItemsList;

            var sumItems = _schlussrechnungViewItemsList.Sum(x => x.Brutto);
            // When ToDecimal yields null, the total counts as 0.
            decimal endsum = tbEndsumme.DisplayText.ToDecimal() ?? 0;

            tbRestsumme.Text = string.Format("{0:c2}", endsum - sumItems);
        }

        /// <summary>
        /// Appends to the final invoice a position for one VAT slice of a partial invoice, numbered
        /// after the existing positions. Brutto and Netto are negated so that the slice is
        /// subtracted from the total.
        /// </summary>
        private static void CreatePositionFromUSt(Dokument pGesamtRechnung, Dokument pTeilRechnung, decimal? pBrutto, decimal? pNetto, decimal? pUStProzent)
        {
            var position = PositionDal.Create(pGesamtRechnung, pGesamtRechnung.Position.Count + 1);

            position.Name = pTeilRechnung.Name;
            position.Beschreibung = pTeilRechnung.Betreff;
            position.Kategorie = SchlussrechnungWindowRes.Teilrechnungen;
            position.IstPreisBrutto = AppSettings.PreiseSindBrutto;
            // A slice of 119 gross and 100 net becomes -119 and -100.
            position.Brutto = -pBrutto;
            position.Netto = -pNetto;
            position.Ustprozent = pUStProzent;
            position.RenewPreise();

            PositionDal.Update(position, pGesamtRechnung.DokumentTyp, true);
            pGesamtRechnung.Position.Add(position);
        }

        /// <summary>
        /// Even on cancel, every cache is refreshed and the settings are saved before the dialog
        /// closes with false. If anything throws, DialogResult is not set and the dialog stays
        /// open.
        /// </summary>
        private async void BtnAbbruchClick(object sender, RoutedEventArgs e)
        {
            try
            {
                await AppData.RefreshAll();

                AppSettings.Save();
                DialogResult = false;
            }
            catch (Exception ex)
            {
                Common.HandleException(ex);
                Common.ShowExceptionMessageBox(ex);
            }
        }

        private async void BtnExitClick(object sender, RoutedEventArgs e)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;

                // The first position carries the entered total as a gross price at the standard
                // VAT rate.
                var vDok = DokumentDal.Create(DokumentTyp.Rechnung);
                var vPosition = PositionDal.Create(vDok, 1);
                vPosition.Name = tbName.DisplayText;
                vPosition.Beschreibung = tbBschreibung.DisplayText;
                vPosition.Kategorie = SchlussrechnungWindowRes.Schlussrechnung;
                vPosition.IstPreisBrutto = true;
                vPosition.Brutto = tbEndsumme.DisplayText.ToDecimal();
                vPosition.Ustprozent = AppSettings.StandardUst;
                vPosition.RenewPreise();
                
                await PositionDal.UpdateAsync(vPosition, vDok.DokumentTyp);
                vDok.Position.Add(vPosition);

                // In positions mode only the selected grid rows are subtracted, each as one
                // negative position at its own VAT rate. Otherwise every source document is split
                // by VAT rate through CalcUStItemList, with one negative position per rate,
                // whatever the grid selection is.
                if (rbPositionen.IsChecked == true)
                {
                    var items = GetSelectedItems();
                    foreach (var invoiceItem in items)
                    {
                        var vItempos = PositionDal.Create(vDok, vDok.Position.Count + 1);
                        vItempos.Name = invoiceItem.Name;
                        vItempos.Beschreibung = invoiceItem.Betreff;
                        // The category is the source document's name, so positions from the same
                        // invoice share a category.
                        vItempos.Kategorie = invoiceItem.Name;
                        vItempos.IstPreisBrutto = true;
                        vItempos.Brutto = -invoiceItem.Brutto;
                        vItempos.Netto = -invoiceItem.Netto;
                        vItempos.Ustprozent = invoiceItem.UStProzent;
                        vItempos.RenewPreise();

                        await PositionDal.UpdateAsync(vItempos, vDok.DokumentTyp);
                        vDok.Position.Add(vItempos);
                    }
                }
                else
                {
                    foreach (var dok in _dokumentsList)
                    {
                        dok.CalcUStItemList(false);
                        foreach (var ustItem in dok.UStItemList)
                        {
                            CreatePositionFromUSt(vDok, dok, ustItem.Brutto, ustItem.Netto, ustItem.Prozent);
                        }
                    }
                }

                //Wenn nur ein Kunde in Dokument insertiert ist diesen auch in der Schlussrechnung setzen
                if (_dokumentsList.Select(x => x.KundeID).Distinct().Count() == 1)
                {
                    DokumentDal.CopyKundenFields(vDok, _dokumentsList[0]);
                }

                // Totals are calculated after all positions are added and before saving, so the
                // stored sums include the subtracted items.
                vDok.Calc();
                await DokumentDal.UpdateAsync(vDok);

                AppSettings.Save();

                // The positions are refreshed before the documents, whose totals come from the
                // position cache, so the new invoice appears elsewhere with its totals.
                await AppData.RefreshAsync(AppData.CacheToRefresh.Position, AppData.CacheToRefresh.Dokument);
                // Reached only after saving and refreshing succeed; an exception leaves the dialog
                // open.
                DialogResult = true;
            }
            catch (Exception exception)
            {
                Common.HandleException(exception);
                Common.ShowExceptionMessageBox(exception);
            }
            finally
            {
                // Resets the wait cursor whether saving succeeded or failed.
                Mouse.OverrideCursor = null;
            }
        }

        private void RbPositionenClick(object sender, RoutedEventArgs e)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;

                // Position mode lists every position of every source document, using totals taken
                // after RenewPreise. Betreff joins the quantity formatted with two decimals, the
                // unit and the name.
                _schlussrechnungViewItemsList = new List<SchlussrechnungViewItem>();
                mainDataGrid.View.ShowCheckBoxSelectorColumn = true;

                foreach (var dok in _dokumentsList)
                {
                    foreach (var pos in dok.PositionList)
                    {
                        pos.RenewPreise();
                        _schlussrechnungViewItemsList.Add(new SchlussrechnungViewItem
                        {
                            Brutto = pos.BruttoGesamt,
                            Netto = pos.NettoGesamt,
                            Ust = pos.UstGesamt,
                            Betreff = $"{pos.Menge:n2} {pos.Einheit} {pos.Name}",
                            UStProzent = pos.Ustprozent,
                            Datum = dok.Datum,
                            Name = dok.Name,
                            Nummer = _schlussrechnungViewItemsList.Count + 1
                        });
                    }
                }

                mainDataGrid.ItemsSource = _schlussrechnungViewItemsList;
                // Every row starts selected, so the remainder begins with all positions
                // subtracted; clearing a row's checkbox adds its amount back.
                mainDataGrid.SelectAll();
            }
            catch (Exception exception)
            {
                Common.HandleException(exception);
                Common.ShowExceptionMessageBox(exception);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        private void RbRechnungenClick(object sender, RoutedEventArgs e)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;

                // Invoice mode hides the checkbox column, rebinds the per-document rows and clears
                // the selection; its remainder subtracts all rows regardless of selection.
                mainDataGrid.View.ShowCheckBoxSelectorColumn = false;
                BindListRechnungen(_dokumentsList);
                mainDataGrid.UnselectAll();
            }
            catch (Exception exception)
            {
                Common.HandleException(exception);
                Common.ShowExceptionMessageBox(exception);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        private List<SchlussrechnungViewItem> GetSelectedItems()
        {
            // Casts each selected grid item to the row type; the rows bound in this file are all
            // SchlussrechnungViewItem.
            return mainDataGrid.SelectedItems.Cast<SchlussrechnungViewItem>().ToList();
        }

        private void MainDataGrid_OnSelectionChanged(object sender, DevExpress.Xpf.Grid.GridSelectionChangedEventArgs e)
        {
            // With a blank total the remainder is left unchanged when the selection changes.
            if (!string.IsNullOrWhiteSpace(tbEndsumme.DisplayText))
            {
                RefreshRestSumme();
            }
        }

        private void RefreshRestSumme()
        {
            // Remainder = total minus selected rows in positions mode, or minus all rows
            // otherwise. Example: total 1000 with selected rows 300 and 200 gives 500. Sum over
            // decimal? skips null amounts.
            decimal? sumOfSelecteditems;
            if (rbPositionen.IsChecked == true)
            {
                sumOfSelecteditems = GetSelectedItems().Sum(x => x.Brutto);
            }
            else
            {
                sumOfSelecteditems = _schlussrechnungViewItemsList.Sum(x => x.Brutto);
            }

            decimal endsum = tbEndsumme.EditValue.ToDecimal() ?? 0;
            // If the row sum were null, the difference would be null and would format as empty
            // text.
            tbRestsumme.Text = string.Format("{0:c2}", endsum - sumOfSelecteditems);
        }
    }
}
