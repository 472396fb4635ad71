using System.Collections.Generic;
using System.Windows;

using MarketplaceWebServiceOrders.Model;

namespace SelroLor.Forms
{
    /// <summary>
    /// Interaction logic for AmazonOrderItemsWindow.xaml
    /// </summary>
    public partial class AmazonOrderItemsWindow
    {
        //====================================================================  
        /// <summary>
        /// Create new instance of class AmazonOrderItemsWindow
        /// </summary>
        /// <param name="pOrder">Order</param>
        /// <param name="pOrderItems">Order items</param>
        public AmazonOrderItemsWindow(Order pOrder, IEnumerable<OrderItem> pOrderItems)
        {
            InitializeComponent();

            // The title TextBlock binds AmazonOrderId through this DataContext, so the order
            // itself is the context and the grid receives its items separately.
            DockLayoutManager.DataContext = pOrder;
            mainDataGrid.ItemsSource = pOrderItems;
        }

        //====================================================================  
        /// <summary>
        /// Cancell Button clicked => close window
        /// </summary>
        private void BtnAbbruchClick(object pSender, RoutedEventArgs pE)
        {
            // No DialogResult is set, so ShowDialog returns false; the window is a read-only view
            // and returns nothing.
            Close();
        }
    }
}
