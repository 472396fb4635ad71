/*
 * Synchronous contract for the MWS Orders operations: every method takes one request model and
 * returns its own response model, and the ByNextToken calls are separate methods with request
 * types of their own.
 */
namespace MarketplaceWebServiceOrders {
  // Interface for accessing Amazon Marketplace Web Service Orders
  // Service. 

  public interface MarketplaceWebServiceOrders {

    /// <summary>
    /// global:: is needed because the interface shares its namespace's name; without it,
    /// MarketplaceWebServiceOrders.Model would resolve against the interface instead of the
    /// namespace.
    /// </summary>
    global::MarketplaceWebServiceOrders.Model.ListOrdersByNextTokenResponse ListOrdersByNextToken( global::MarketplaceWebServiceOrders.Model.ListOrdersByNextTokenRequest request );

    global::MarketplaceWebServiceOrders.Model.ListOrderItemsResponse ListOrderItems( global::MarketplaceWebServiceOrders.Model.ListOrderItemsRequest request );

    global::MarketplaceWebServiceOrders.Model.GetOrderResponse GetOrder( global::MarketplaceWebServiceOrders.Model.GetOrderRequest request );

    global::MarketplaceWebServiceOrders.Model.ListOrderItemsByNextTokenResponse ListOrderItemsByNextToken( global::MarketplaceWebServiceOrders.Model.ListOrderItemsByNextTokenRequest request );

    global::MarketplaceWebServiceOrders.Model.ListOrdersResponse ListOrders( global::MarketplaceWebServiceOrders.Model.ListOrdersRequest request );

    global::MarketplaceWebServiceOrders.Model.GetServiceStatusResponse GetServiceStatus( global::MarketplaceWebServiceOrders.Model.GetServiceStatusRequest request );
  }
}
