/*
 * One grid row: an Amazon order and a shipment fee row, null if there is none.
 */
using MarketplaceWebServiceOrders.Model;

namespace SelroLor.Forms
{
    public class OrderAndTransaction
    {
        public Order Order { get; set; }
        public AmazonAPI.AmazonFinanceAPI.ShipmentOrderFee Fee { get; set; }
    }
}
