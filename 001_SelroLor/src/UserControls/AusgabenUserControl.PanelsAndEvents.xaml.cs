/*
 * Builds the account tabs and the charts of the bookings screen from its booking lists, and
 * handles the screen's buttons and filter events. RefreshKontenPanel reads the current items of
 * _viewBuchungenList, groups debit/credit rows by account and gives each account a tab with
 * running balances. RefreshChartsPanel reads _buchungenList and groups it by day, week or month
 * key strings into income, expense, net and cumulative series. The event handlers that have try
 * blocks pass any exception to Common.HandleException and Common.ShowExceptionMessageBox, and
 * otherwise hand off to CheckPanelAndRefresh, DataBind, DataBindEa or DataBindKontoFilter.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Entity;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.Charts;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Printing;
using DevExpress.Xpf.RichEdit;
using SelroLor.AppDataSettings;
using SelroLor.DAL;
using SelroLor.Konfig;
using SelroLor.SubControls;

namespace SelroLor.UserControls
{
    public partial class AusgabenUserControl : UserControl
    {
        private void RefreshKontenPanel()
        {
            // Every refresh rebuilds all tabs from scratch, so the old ones are removed first;
            // without this each refresh would append a duplicate set.
            kontenTabControl.Items.Clear();

            // Uses the items currently in the view, cast to Buchung, rather than the raw booking
            // list.
            var vBuchungenList = _viewBuchungenList.Cast<Buchung>().ToList();

            // A booking is kept when either its Konto or its GKonto is selected, so bookings where
            // a selected account is only the counter-account still count.
            if (cbKontoSelect.SelectedItems.Count > 0)
            {
                vBuchungenList = vBuchungenList
                    .Where(pX => cbKontoSelect.SelectedItems.Contains(pX.Konto)
                                 || cbKontoSelect.SelectedItems.Contains(pX.GKonto))
                    .ToList();
            }

            // Groups are ordered by the account number that Helpers.GetKontoNummer takes from the
            // key, and then by the full key when the numbers tie.
            var vDataList = GetSollHabenDataSource(vBuchungenList,
                    AppDataSettings.UserSettings.SaldoWithUst)
                .GroupBy(pX => pX.Konto)
                .OrderBy(pX => Helpers.GetKontoNummer(pX.Key))
                .ThenBy(pX => pX.Key)
                .ToList();

            // Bookings were kept when only one side matched, so groups for accounts that were not
            // selected are dropped here, leaving tabs only for selected accounts.
            if (cbKontoSelect.SelectedItems.Count > 0)
            {
                vDataList = vDataList.Where(pX => cbKontoSelect.SelectedItems.Contains(pX.Key)).ToList();
            }


            foreach (var vItem in vDataList)
            {
                // The header shows the absolute difference of the Soll and Haben sums, with null
                // taken as 0; Soll 500 and Haben 800 give "key: 300.00" in n2 format.
                var vTabItem = new DXTabItem()
                {
                    Header = string.Format("{0}: {1:n2}", vItem.Key, Math.Abs((vItem.Sum(pX => pX.Soll) - vItem.Sum(pX => pX.Haben)) ?? 0)),
                    Width = 250,
                };

                // Sorted newest first, which is the order the detail control shows.
                var vData = vItem.OrderByDescending(pX => pX.Datum).ToArray();

                // Walks from the last index (oldest) to index 0 (newest), so each row's Saldo adds
                // its own Soll minus Haben to the Saldo of the older row after it. Soll 100, then
                // Haben 30, then Soll 50 give 100, 70, 120. Saldo is written back onto the row
                // objects.
                for (int vI = vData.Length - 1; vI >= 0; vI--)
                {
                    if (vI < vData.Length - 1)
                    {
                        vData[vI].Saldo = (vData[vI + 1].Saldo ?? 0)
                                          + (vData[vI].Soll ?? 0) - (vData[vI].Haben ?? 0);
                    }
                    else
                    {
                        // The oldest row starts the running balance from zero.
                        vData[vI].Saldo = (vData[vI].Soll ?? 0) - (vData[vI].Haben ?? 0);
                    }
                }

                // Each tab gets its own detail control, bound to the newest-first array.
                var vKontoDetailControl = new KontoDetailControl()
                {
                    DataContext = vData,
                };

                vTabItem.Content = vKontoDetailControl;

                kontenTabControl.Items.Add(vTabItem);
            }
        }


        private void RefreshChartsPanel()
        {
            // A radio button that is not checked (or null) reads as false. The grouping below
            // tests day first, then week, and otherwise uses month.
            var vChartbyDay = rbDay.IsChecked.GetValueOrDefault(false);
            var vChartByWeek = rbWeek.IsChecked.GetValueOrDefault(false);
            var vChartByMonth = rbMonth.IsChecked.GetValueOrDefault(false);

            // Income bookings of the three income types are summed by Netto per period key. Konto
            // holds the period key here, not an account. Sorting by the zero-padded key string
            // puts the periods in date order.
            var vItemsEK = _buchungenList.Where(vX => vX.TypTextEA == Buchung.EinnahmeK
                                                      || vX.TypTextEA == Buchung.ForderungK
                                                      || vX.TypTextEA == Buchung.SonstEinnahmeK)
                .GroupBy(vX => vChartbyDay ? GetDayString(vX) :
                         vChartByWeek ? GetWeekString(vX) :
                         GetMonthString(vX))
                .Select(vG => new AusgabenChartViewItem
                {
                    Konto = vG.Key,
                    Betrag = vG.Sum(pX => pX.Netto),
                })
                .OrderBy(pX => pX.Konto)
                .ToList();

            // Expenses are summed as absolute values and then negated, so they are always negative
            // whatever sign Netto has.
            var vItemsAK = _buchungenList.Where(vX => vX.TypTextEA == Buchung.AusgabeK)
                .GroupBy(vX => vChartbyDay ? GetDayString(vX) :
                         vChartByWeek ? GetWeekString(vX) :
                         GetMonthString(vX))
                .Select(vG => new AusgabenChartViewItem
                {
                    Konto = vG.Key,
                    Betrag = -vG.Sum(pX => Helpers.Abs(pX.Netto)),
                })
                .OrderBy(pX => pX.Konto)
                .ToList();

            // Income and expense items are regrouped by period key, so a period with income 1000
            // and expense -400 gives a net of 600.
            var vItemsSaldo = vItemsEK.Union(vItemsAK)
               .GroupBy(vX => vX.Konto)
               .Select(vG => new AusgabenChartViewItem
               {
                   Konto = vG.Key,
                   Betrag = vG.Sum(pX => pX.Betrag),
               })
               .OrderBy(pX => pX.Konto)
               .ToList();

            // The expense series is plotted with positive heights by taking the absolute value of
            // the negated sums.
            var vAG = vItemsAK.Select(vX => new AusgabenChartViewItem
                {
                    Konto = vX.Konto,
                    Betrag =  Helpers.Abs(vX.Betrag),
                })
                .OrderBy(pX => pX.Konto)
                .ToList();

            var vSaldoSum = new List<AusgabenChartViewItem>();
            // Builds a cumulative balance from the key-sorted net list: each entry adds its period
            // net to the previous total, so nets 600, -200, 300 become 600, 400, 700.
            for (int i = 0; i < vItemsSaldo.Count(); i++)
            {
                var vV = new AusgabenChartViewItem();
                vV.Konto = vItemsSaldo[i].Konto;
                if (i > 0)
                {
                    vV.Betrag = vSaldoSum[i-1].Betrag + vItemsSaldo[i].Betrag;
                }
                else
                {
                    vV.Betrag = vItemsSaldo[i].Betrag;
                }
                vSaldoSum.Add(vV);
            }


            einnahmenSeries.DataSource = vItemsEK;
            ausgabenSeries.DataSource = vAG;
            saldoSeries.DataSource = vItemsSaldo;
            saldoSeriesSum.DataSource = vSaldoSum;

            // Pushes the newly assigned series data into the income chart.
            chartControlEinnahmen.UpdateData();

            // The second chart groups expenses by their actual account, sums the absolute Netto
            // values, and orders them by ascending amount.
            var vItemsAusgabenSaldo = _buchungenList.Where(vX => vX.TypTextEA == Buchung.AusgabeK)
                .GroupBy(vX => vX.Konto)
                .Select(vG => new AusgabenChartViewItem
                {
                    Konto = vG.Key,
                    Betrag = vG.Sum(pX => pX.Netto.ToAbsolute()),
                })
                .OrderBy(pX => pX.Betrag)
                .ToList();

            chartControlAusgaben.DataSource = vItemsAusgabenSaldo;
            chartControlAusgaben.UpdateData();

            // The axis unit and grid follow week or month when those are checked, and fall back to
            // day otherwise.
            if (vChartByWeek)
            {
                ManualDateTimeScaleOptions.GridAlignment = DateTimeGridAlignment.Week;
                ManualDateTimeScaleOptions.MeasureUnit = DateTimeMeasureUnit.Week;
            }
            else if (vChartByMonth)
            {
                ManualDateTimeScaleOptions.GridAlignment = DateTimeGridAlignment.Month;
                ManualDateTimeScaleOptions.MeasureUnit = DateTimeMeasureUnit.Month;
            }
            else
            {
                ManualDateTimeScaleOptions.GridAlignment = DateTimeGridAlignment.Day;
                ManualDateTimeScaleOptions.MeasureUnit = DateTimeMeasureUnit.Day;
            }
        }

        private string GetMonthString(Buchung pBuchung)
        {
            // Gives a zero-padded year-month key so that the keys sort in date order as plain
            // strings.
            return pBuchung.Jahr.ToNullString("0000") + "-" +
                   pBuchung.Monat.ToNullString("00");
        }

        private string GetWeekString(Buchung pBuchung)
        {
            // Keys each week by the date of its first day according to ISO 8601, formatted
            // yyyy-MM-dd like the day keys.
            return Helpers.FirstDateOfWeekIso8601(pBuchung.Jahr, pBuchung.Woche).ToNullString("yyyy-MM-dd");
        }

        /// <summary>
        /// Tag is padded like Monat, so keys sort in date order.
        /// </summary>
        private string GetDayString(Buchung pBuchung)
        {
            return pBuchung.Jahr.ToNullString("0000") + "-" +
                   pBuchung.Monat.ToNullString("00") + "-" +
                   pBuchung.Tag.ToNullString("00");
        }

        private void chartControl_CustomDrawSeriesPoint(object pSender, CustomDrawSeriesPointEventArgs pE)
        {
            {
                // Rewrites each point label as argument, value in currency format, and the
                // original label in parentheses.
                pE.LabelText = pE.SeriesPoint.Argument + " "
                               + pE.SeriesPoint.Value.ToString("c2") + " ("
                               + pE.LabelText + ")";
            }
        }

        #region Events


        private async void DatumFilterSelectedIndexChanged(object pSender, RoutedEventArgs pE)
        {
            if (DesignerProperties.GetIsInDesignMode(this))
            {
                return;
            }

            // Returns early when the sender is a UIElement without keyboard focus inside it, so
            // only changes the user makes there trigger a refresh. Senders that are not UIElements
            // still go through.
            if (pSender is UIElement pP && !pP.IsKeyboardFocusWithin)
            {
                return;
            }

            try
            {
                Mouse.OverrideCursor = Cursors.Wait;

                Helpers.ComputeDateValues(cbDatumFilter, cbDatumVon, cbDatumBis, TbDatumSearchEditValueChanged);

                // Runs after the date values are computed, so the refresh sees the new from/to
                // range.
                await CheckPanelAndRefresh(pSender);
            }
            catch (Exception vE)
            {
                Common.HandleException(vE);
                Common.ShowExceptionMessageBox(vE);
            }
            finally
            {
                // Clears the override outright, unlike the handlers that restore the previous
                // cursor.
                Mouse.OverrideCursor = null;
            }
        }

        private async void TbDatumSearchEditValueChanged(object pSender, EditValueChangedEventArgs pE)
        {
            if (DesignerProperties.GetIsInDesignMode(this))
            {
                return;
            }

            // Saves the cursor that was in place before, so a wait cursor set by a caller survives
            // this handler.
            var vCursor = Mouse.OverrideCursor;
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;

                await CheckPanelAndRefresh(pSender);
            }
            catch (Exception vE)
            {
                Common.HandleException(vE);
                Common.ShowExceptionMessageBox(vE);
            }
            finally
            {
                Mouse.OverrideCursor = vCursor;
            }
        }

        private void CbKontoFilterSelectedIndexChanged(object pSender, RoutedEventArgs pE)
        {
            if (DesignerProperties.GetIsInDesignMode(this))
            {
                return;
            }

            var vCursor = Mouse.OverrideCursor;
            try
            {
                // Remembers the current booking, because rebinding the filter replaces the view
                // contents.
                var vOlditem = _viewBuchungenList.CurrentItem as Buchung;

                DataBindKontoFilter();

                if (vOlditem != null)
                {
                    // Selects the same booking again by ID. FirstOrDefault yields null when the
                    // filter no longer contains it.
                    _viewBuchungenList.MoveCurrentTo(_viewBuchungenList.Cast<Buchung>().FirstOrDefault(pX => pX.ID == vOlditem.ID));
                }
            }
            catch (Exception vE)
            {
                Common.HandleException(vE);
                Common.ShowExceptionMessageBox(vE);
            }
            finally
            {
                Mouse.OverrideCursor = vCursor;
            }
        }

        private void BtnExportClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                // The cast throws if the grid's view is not a TableView. The catch below reports
                // that.
                var vLink = new PrintableControlLink((TableView)mainDataGrid.View)
                {
                    PaperKind = PaperKind.A4,
                    Landscape = true,
                };
                // The link is kept in a field, where it outlives this handler.
                _printableControlLink = vLink;

                var vParent = Window.GetWindow(this);
                // The preview opens only while the control is hosted in a window.
                if (vParent != null)
                {
                    _printableControlLink.ShowPrintPreviewDialog(vParent);
                }
            }
            catch (Exception vE)
            {
                Common.HandleException(vE);
                Common.ShowExceptionMessageBox(vE);
            }
        }


        private void BtnExportEaClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                // Does the same as BtnExportClick, but for the income/expense grid.
                var vLink = new DevExpress.Xpf.Printing.PrintableControlLink((TableView)mainDataGridEinnahmeAusgaben.View)
                {
                    PaperKind = PaperKind.A4,
                    Landscape = true,
                };
                _printableControlLink = vLink;

                var vParent = Window.GetWindow(this);
                if (vParent != null)
                {
                    _printableControlLink.ShowPrintPreviewDialog(vParent);
                }
            }
            catch (Exception vE)
            {
                Common.HandleException(vE);
                Common.ShowExceptionMessageBox(vE);
            }
        }

        private void BtnReverseClick(object pSender, RoutedEventArgs pE)
        {
            if (DesignerProperties.GetIsInDesignMode(this))
            {
                return;
            }

            var vCursor = Mouse.OverrideCursor;
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;

                // Each click flips the order flag, and DataBindEa then rebuilds with the new
                // value.
                _isReverse = !_isReverse;

                DataBindEa();
            }
            catch (Exception vE)
            {
                Common.HandleException(vE);
                Common.ShowExceptionMessageBox(vE);
            }
            finally
            {
                Mouse.OverrideCursor = vCursor;
            }
        }

        private async void BtnNewClick(object pSender, RoutedEventArgs pE)
        {
            Mouse.OverrideCursor = Cursors.Wait;
            try
            {
                var vNeues = BuchungDal.Create(GetBuchungTyp());

                // Reloads the booking cache before binding, so the list contains the record that
                // was just created.
                await AppData.RefreshAsync(AppData.CacheToRefresh.Buchung);

                await DataBind(vNeues);

                // Puts focus on the account field, ready for input on the new booking.
                cbKonto.Focus();
            }
            catch (Exception vE)
            {
                Common.HandleException(vE);
                Common.ShowExceptionMessageBox(vE);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        private async void BtnAddClick(object pSender, RoutedEventArgs pE)
        {
            Mouse.OverrideCursor = Cursors.Wait;
            try
            {
                var vNeues = MapBuchung();

                // When MapBuchung gives null, nothing is created, and the finally block still
                // resets the cursor.
                if (vNeues == null)
                {
                    return;
                }
                var vNew = BuchungDal.Create(vNeues, true);

                // Unlike BtnNewClick, no cache refresh comes before this DataBind.
                await DataBind(vNew);

                cbKonto.Focus();
            }
            catch (Exception vE)
            {
                Common.HandleException(vE);
                Common.ShowExceptionMessageBox(vE);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }



        #endregion Events

    }
}
