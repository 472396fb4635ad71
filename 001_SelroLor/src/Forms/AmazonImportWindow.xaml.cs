/*
 * Fetches Amazon orders and financial shipment events for a date range, shows them joined in a
 * grid, and imports the selected orders as invoices. The Get Orders button runs both API calls on
 * a background task, sums each shipment event's fees into a ShipmentOrderFee row, and left-joins
 * orders to those rows for the main grid. The Import button works in two passes over the selected
 * rows: first it fetches the items of each distinct order, then it imports each fetched order
 * through DokumentDal. Progress text from background work reaches the log box through a
 * Progress<string>. Throttle flags are set by ref during the calls and reported once the work
 * ends. The three status checkboxes build an In filter on the order status column.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Data.Filtering;
using DevExpress.Xpf.Grid;
using SelroLor.AmazonAPI;
using static SelroLor.AmazonAPI.AmazonFinanceAPI;
using SelroLor.AppDataSettings;
using SelroLor.DAL;
using SelroLor.Konfig;
using MarketplaceWebServiceOrders.Model;
using Common = SelroLor.Konfig.Common;

namespace SelroLor.Forms
{
    /// <summary>
    /// Interaction logic for AmazonImportWindow.xaml
    /// </summary>
    public partial class AmazonImportWindow
    {
        /// <summary>
        /// Shown when the matching throttle flag comes back set: one message for orders, one for
        /// order items and one for transactions.
        /// </summary>
        protected internal string NotFetchedAllOrdersInTheSelectedDateRangeBecauseThrottleLimitReached = SelroLor.Resources.Localization.Resources.NotAllOrdersFetchedInTheSelectedDateRangeBecauseThrottleLimitReached;
        protected internal string NotFetchedAllOrderItemsInTheSelectedDateRangeBecauseThrottleLimitReached = SelroLor.Resources.Localization.Resources.NotAllOrderItemsFetchedInTheSelectedDateRangeBecauseThrottleLimitReached;
        protected internal string NotFetchedAllTransactionsInTheSelectedDateRangeBecauseThrottleLimitReached = SelroLor.Resources.Localization.Resources.NotFetchedAllTransactionsInTheSelectedDateRangeBecauseThrottleLimitReached;

        /// <summary>
        /// Compared by the status column filter against each row's order status, so they must match
        /// the status text exactly.
        /// </summary>
        internal const string ShippedK = "Shipped";
        internal const string CanceledK = "Canceled";
        internal const string PendingK = "Pending";

        public AmazonImportWindow()
        {
            Title = SelroLor.Resources.Localization.Resources.ImportAmazonOrders;
            InitializeComponent();
            // Checked and Unchecked share one handler per checkbox, so the filter is updated in
            // both directions.
            CbShipped.Checked += CbShipped_OnChecked;
            CbShipped.Unchecked += CbShipped_OnChecked;
            CbCanceled.Checked += CbCanceled_Checked;
            CbCanceled.Unchecked += CbCanceled_Checked;
            CbPending.Checked += CbPending_Checked;
            CbPending.Unchecked += CbPending_Checked;
        }

        private async void BtnGetOrdersClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                Clear();

                AppendText(SelroLor.Resources.Localization.Resources.StartToGettingOrders,false);
                mainDataGrid.ShowLoadingPanel = true;

                DateTime vDateFrom = DateFrom.DateTime;
                DateTime vDateTo = DateTo.DateTime;
                // kept for the next time; the window saves the user settings when it closes
                UserSettings.AmazonDateFrom = vDateFrom;
                UserSettings.AmazonDateTo = vDateTo;

                // Example: 1 March to 1 September is 184 days, so it is rejected. The dates were
                // already stored above, and the return still passes through finally, which hides
                // the loading panel.
                if ((vDateTo - vDateFrom).TotalDays > 180)
                {
                    Windows.MessageBox.ShowInformation(SelroLor.Resources.Localization.Resources.DerDatumsbereichKannMaximal180TageBetragen);
                    return;
                }

                IEnumerable<Order> vOrders = null;
                IEnumerable<MWSFinancesService.Model.FinancialEvents> vEvents = null;

                // Progress is created on the UI thread, so reports raised inside Task.Run are run
                // back on the UI thread, where UpdateUi can touch the text box.
                IProgress<string> vProgress = new Progress<string>(UpdateUi);
                // Both flags are captured by the lambda and set by ref inside it. They are read
                // only after the await, once the task has finished.
                var vIsThrottleReached = false;
                var vIsThrottleReachedFinancialApi = false;

                await Task.Run(() =>
                {
                    var vCounterFinishedOrders = 0;

                    vOrders = AmazonMarketplaceApi.GetOrders(vDateFrom, vDateTo, vProgress, ref vIsThrottleReached);

                    vEvents = AmazonFinanceAPI.GetFinancialEvents(vDateFrom,
                                                                   vDateTo,
                                                                   null,
                                                                   ref vIsThrottleReachedFinancialApi,
                                                                   vProgress, ref vCounterFinishedOrders);

                });

                if (vIsThrottleReached) AppendText(NotFetchedAllOrdersInTheSelectedDateRangeBecauseThrottleLimitReached,true);
                if (vIsThrottleReachedFinancialApi) AppendText(NotFetchedAllTransactionsInTheSelectedDateRangeBecauseThrottleLimitReached,true);

                // The fee rows are built first because the join needs them. The transaction grid
                // lists every fee row, including rows whose order was not fetched.
                var vShipmentOrderFees = MappingShipmentOrderFees(vEvents);
                var vOrdersAndTransaction = JoinOrdersAndTransactions(vOrders, vShipmentOrderFees);

                GridTransactions.ItemsSource = vShipmentOrderFees;
                mainDataGrid.ItemsSource = vOrdersAndTransaction;
            }
            catch (Exception e)
            {
                Common.HandleException(e);
                Common.ShowExceptionMessageBox(e);
            }
            finally
            {
                mainDataGrid.ShowLoadingPanel = false;
            }
        }

        /// <summary>
        /// Left join, newest purchase first. An order with two shipment events gives two rows, one
        /// per fee. An order with no event gives one row whose Fee is null. Fee rows without a
        /// matching order do not appear here.
        /// </summary>
        private static IEnumerable<OrderAndTransaction> JoinOrdersAndTransactions(
            IEnumerable<Order> vOrders,
            List<ShipmentOrderFee> vShipmentOrderFees)
        {

            return from order in vOrders.OrderByDescending(pX => pX.PurchaseDate)
                   join Joined in vShipmentOrderFees on order.AmazonOrderId equals Joined.AmazonOrderId into J
                   from row in J.DefaultIfEmpty()
                   select new OrderAndTransaction
                   {
                       Order = order,
                       Fee = row
                   };
        }

        /// <summary>
        /// Produces one ShipmentOrderFee per shipment event, whether or not it has fees. The fees of
        /// all shipment items in the event are added up per fee type.
        /// </summary>
        private static List<ShipmentOrderFee> MappingShipmentOrderFees(IEnumerable<MWSFinancesService.Model.FinancialEvents> vEvents)
        {
            var vList = new List<ShipmentOrderFee>();

            // Flattens the shipment events of every FinancialEvents object into one list. Other
            // event kinds in those objects are not used.
            var vShipmentEvents = (from e in vEvents
                           from s in e.ShipmentEventList
                           select s).ToList();

            foreach (var shipmentEvent in vShipmentEvents)
            {
                var vFee = new ShipmentOrderFee
                {
                    AmazonOrderId = shipmentEvent.AmazonOrderId
                };

                // Items whose ItemFeeList is null are skipped. The fees of all remaining items are
                // pooled into one list for the event.
                var vItemFeeList = shipmentEvent.ShipmentItemList.Where(pX => pX.ItemFeeList != null).SelectMany(pX => pX.ItemFeeList).ToList();

                if (vItemFeeList != null)
                {
                    foreach (var fee in vItemFeeList)
                    {
                        // Fee types not listed here are ignored. A repeated fee type adds to the
                        // earlier amount.
                        switch (fee.FeeType)
                        {
                            case "FBAPerUnitFulfillmentFee":
                                // GetValueOrDefault starts the sum at 0 on the first match.
                                // Example: Commission fees of -1.50 and -0.75 give -2.25.
                                vFee.FBAPerUnitFulfillmentFeeAmount = vFee.FBAPerUnitFulfillmentFeeAmount.GetValueOrDefault() + fee.FeeAmount.CurrencyAmount;
                                break;
                            case "Commission":
                                vFee.CommissionAmount = vFee.CommissionAmount.GetValueOrDefault() + fee.FeeAmount.CurrencyAmount;
                                break;
                            case "FixedClosingFee":
                                vFee.FixedClosingFeeAmount = vFee.FixedClosingFeeAmount.GetValueOrDefault() + fee.FeeAmount.CurrencyAmount;
                                break;
                            case "GiftwrapChargeback":
                                vFee.GiftwrapChargebackAmount = vFee.GiftwrapChargebackAmount.GetValueOrDefault() + fee.FeeAmount.CurrencyAmount;
                                break;
                            case "ShippingChargeback":
                                vFee.ShippingChargebackAmount = vFee.ShippingChargebackAmount.GetValueOrDefault() + fee.FeeAmount.CurrencyAmount;
                                break;
                            case "VariableClosingFee":
                                vFee.VariableClosingFeeAmount = vFee.VariableClosingFeeAmount.GetValueOrDefault() + fee.FeeAmount.CurrencyAmount;
                                break;
                        }
                    }
                }

                vList.Add(vFee);
            }
            return vList;
        }

        /// <summary>
        /// Phase one fetches items on a background task and phase two imports them. The selection
        /// and the payment checkbox are read first, on the UI thread.
        /// </summary>
        private async void BtnImportClick(object pSender, RoutedEventArgs e)
        {
            var vIsThrottleReached = false;
            mainDataGrid.ShowLoadingPanel = true;
            // Filled inside the first task and read after its await. The second task empties it as
            // orders are imported.
            Dictionary<string, List<OrderItem>> vAllOrderItemsByOrderId = new Dictionary<string, List<OrderItem>>();

            IProgress<string> vProgress = new Progress<string>(UpdateUi);
            var vSelectedOrdersAndTransactions = GetSelectedOrdersAndTransactions();
            var vZahlung = CbZahlung.IsChecked ?? false;
            var vCounterFinishedOrders = 0;

            try
            {
                AppendText($"{SelroLor.Resources.Localization.Resources.StartToRetrieveOrderItemsForTheSelectedOrders}", true);

                await Task.Run(() =>
                {
                    foreach (var orderAndTransaction in vSelectedOrdersAndTransactions)
                    {
                        // The fee join can give several rows for one order: its items are fetched once.
                        if (vAllOrderItemsByOrderId.ContainsKey(orderAndTransaction.Order.AmazonOrderId))
                            continue;

                        var vOrderItems = AmazonMarketplaceApi.GetOrderItems(orderAndTransaction.Order.AmazonOrderId,
                                                                            ref vIsThrottleReached, vProgress,
                                                                            ref vCounterFinishedOrders);

                        // A null result ends the whole loop, so later selected orders are neither
                        // fetched nor imported.
                        if (vOrderItems == null)
                        {
                            break;
                        }

                        vAllOrderItemsByOrderId.Add(orderAndTransaction.Order.AmazonOrderId,
                                                                      vOrderItems.ToList());
                    }
                });
                // Counts distinct orders whose items were fetched. This is not the number of
                // selected rows.
                var vNoOfOrderRequestedSuccessful = vAllOrderItemsByOrderId.Count;

                var vLog = string.Format(SelroLor.Resources.Localization.Resources._0OrdersAndConnectedItemsAreRetrievedSuccessfully,
                                 vNoOfOrderRequestedSuccessful);
                AppendText(vLog, true);

                var vLog2 = string.Format(SelroLor.Resources.Localization.Resources.StartImporting0Orders,
                                   vNoOfOrderRequestedSuccessful);
                AppendText(vLog2, true);

                // The lambda is async, so Task.Run returns a task that finishes only after every
                // awaited import has finished. The imports run one after another in selection
                // order.
                await Task.Run(async () =>
                {
                    // Both dictionaries are passed to every import in this run and are discarded
                    // afterwards.
                    var vNewKundes = new Dictionary<string, Kunde>();
                    var vNewProdukts = new Dictionary<string, Produkt>();

                    foreach (var vOrderAndTransaktion in vSelectedOrdersAndTransactions)
                    {
                        // Orders whose items were not fetched are silently left out. The count
                        // reported afterwards is the number of fetched orders, not the number
                        // imported. An order's items are taken out when it is imported, so an order
                        // with several fee rows becomes one invoice.
                        if (vAllOrderItemsByOrderId.Remove(vOrderAndTransaktion.Order.AmazonOrderId, out List<OrderItem> vOrderItems))
                            await DokumentDal.ImportRechnungFromAmazonMarketplaceAPI(vOrderAndTransaktion, vOrderItems, vNewKundes, vNewProdukts,vZahlung);


                    }
                });

                var vOrderImportReady = string.Format(SelroLor.Resources.Localization.Resources.Importing0OrdersReady,
                                vNoOfOrderRequestedSuccessful);
                AppendText(vOrderImportReady, true);
                if (vIsThrottleReached)
                {
                    AppendText(NotFetchedAllOrderItemsInTheSelectedDateRangeBecauseThrottleLimitReached, true);
                }
            }
            catch (Exception exception)
            {
                Common.HandleException(exception);
                Common.ShowExceptionMessageBox(exception);
            }
            finally
            {
                mainDataGrid.ShowLoadingPanel = false;
            }
        }

        /// <summary>
        /// Cast throws if a selected item is not an OrderAndTransaction.
        /// </summary>
        private List<OrderAndTransaction> GetSelectedOrdersAndTransactions()
        {
            return mainDataGrid.SelectedItems.Cast<OrderAndTransaction>().ToList();
        }

        private void BtnAbbruchClick(object sender, RoutedEventArgs e)
        {
            // Saves the settings, including the date range stored by the Get Orders button, before
            // closing.
            UserSettings.Save();
            Close();
        }

        public void UpdateUi(string pText)
        {
            AppendText(pText, true);
        }

        /// <summary>
        /// Callers pass false for the first line after Clear, which keeps the log from starting
        /// with a blank line.
        /// </summary>
        private void AppendText(string pText, bool pNeedNewLine = true)
        {
            if(pNeedNewLine) tEResults.Text += Environment.NewLine;
            tEResults.Text += pText;
            tEResults.ScrollToEnd();
        }

        /// <summary>
        /// Resets the log and both grids so a new fetch does not show old rows.
        /// </summary>
        private void Clear()
        {
            tEResults.Text = string.Empty;
            mainDataGrid.ItemsSource = null;
            GridTransactions.ItemsSource = null;
        }

        /// <summary>
        /// Fetches the focused order's items on the UI thread with no progress reporter, then shows
        /// them in a modal window.
        /// </summary>
        private void MainDataGrid_OnMouseDoubleClick(object pSender, System.Windows.Input.MouseButtonEventArgs pE)
        {
            try
            {
                var vIsThrottleReached = false;
                var vCounterFinishedOrders = 0;

                // Does nothing when no row is focused or the row has no order, though the throttle
                // check below still runs.
                if ((mainDataGrid.GetFocusedRow() as OrderAndTransaction)?.Order is Order vOrder)
                {
                    IEnumerable<OrderItem> vOrderItems =
                        AmazonMarketplaceApi.GetOrderItems(vOrder.AmazonOrderId, ref vIsThrottleReached, null,
                            ref vCounterFinishedOrders);

                    var vWin = new AmazonOrderItemsWindow(vOrder, vOrderItems) { Owner = GetWindow(this) };
                    vWin.ShowDialog();
                }

                if (vIsThrottleReached)
                {
                    AppendText(NotFetchedAllOrderItemsInTheSelectedDateRangeBecauseThrottleLimitReached, true);
                }
            }
            catch (Exception ex)
            {
                Common.HandleException(ex);
                Common.ShowExceptionMessageBox(ex);
            }
        }

        private void BtnAmazonDataSaveClick(object sender, RoutedEventArgs e)
        {
            try
            {
                // Taken as typed, with no checks, and saved at once.
                UserSettings.AmazonMarketplaceID = TeMarketplaceID.Text;
                UserSettings.AmazonSellerID = TeSellerID.Text;

                UserSettings.Save();
            }
            catch (Exception exception)
            {
                Common.HandleException(exception);
                Common.ShowExceptionMessageBox(exception);
            }
        }

        /// <summary>
        /// When all three boxes are unchecked, the status filter is removed and every row shows.
        /// Otherwise only this box's status is added to the filter or taken out of it.
        /// </summary>
        private void CbShipped_OnChecked(object pSender, RoutedEventArgs pE)
        {
            if (CheckIfAllUnchecked())
            {
                return;
            }

            AddOrRemoveFilter(ShippedK, CbShipped);
        }
        private void CbPending_Checked(object sender, RoutedEventArgs e)
        {
            if (CheckIfAllUnchecked())
            {
                return;
            }

            AddOrRemoveFilter(PendingK, CbPending);
        }


        private void CbCanceled_Checked(object sender, RoutedEventArgs e)
        {
            if (CheckIfAllUnchecked())
            {
                return;
            }

            AddOrRemoveFilter(CanceledK, CbCanceled);

        }

        /// <summary>
        /// Example: checking Shipped creates In(Shipped). Checking Pending then gives In(Shipped,
        /// Pending), and unchecking Shipped leaves In(Pending). If the column holds a filter that
        /// is not an InOperator, the `as` cast gives null and a new In filter replaces it.
        /// </summary>
        private void AddOrRemoveFilter(string pCurrentStatus, CheckBox cb)
        {
            var vOldFilter = mainDataGrid.GetColumnFilterCriteria(colOrderStatus) as InOperator;

            if (cb.IsChecked??false)
            {
                if (vOldFilter != null)
                {
                    vOldFilter.Operands.Add(pCurrentStatus);
                }
                else
                {
                    vOldFilter = new InOperator(colOrderStatus.FieldName, new List<string> { pCurrentStatus });
                }
            }
            else if (vOldFilter != null)
            {
                vOldFilter.Operands.Remove(pCurrentStatus);
            }

            // The old criteria are cleared and the edited operator is merged back, so the grid
            // applies the changed operand list.
            mainDataGrid.ClearColumnFilter(colOrderStatus);
            mainDataGrid.MergeColumnFilters(vOldFilter);
        }

        private bool CheckIfAllUnchecked()
        {
            if (CbCanceled.IsChecked != true && CbPending.IsChecked != true && CbShipped.IsChecked != true)
            {
                mainDataGrid.ClearColumnFilter(colOrderStatus);
                return true;
            }

            return false;
        }
    }
}
