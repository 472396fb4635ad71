// Stand-in for the marketplace orders web-service client, its configuration and exception:
// each operation is sent to the configured service URL and its XML answer read into the model.
using System;
using MWSClientCsRuntime;
using MarketplaceWebServiceOrders.Model;

namespace MarketplaceWebServiceOrders
{
    public class MarketplaceWebServiceOrdersConfig
    {
        public string ServiceURL { get; set; }
    }

    public class MarketplaceWebServiceOrdersException : MwsException
    {
        public MarketplaceWebServiceOrdersException(Exception pCause)
            : base(pCause)
        {
        }
    }

    public class MarketplaceWebServiceOrdersClient : MarketplaceWebServiceOrders
    {
        private readonly MwsConnection _connection;

        public MarketplaceWebServiceOrdersClient(string pAccessKey, string pSecretKey, string pApplicationName, string pApplicationVersion, MarketplaceWebServiceOrdersConfig pConfig)
        {
            _connection = new MwsConnection(pConfig.ServiceURL, pAccessKey, pSecretKey, pApplicationName, pApplicationVersion);
        }

        public ListOrdersResponse ListOrders(ListOrdersRequest pRequest)
        {
            return Call<ListOrdersResponse>("ListOrders", pRequest);
        }

        public ListOrdersByNextTokenResponse ListOrdersByNextToken(ListOrdersByNextTokenRequest pRequest)
        {
            return Call<ListOrdersByNextTokenResponse>("ListOrdersByNextToken", pRequest);
        }

        public GetOrderResponse GetOrder(GetOrderRequest pRequest)
        {
            return Call<GetOrderResponse>("GetOrder", pRequest);
        }

        public ListOrderItemsResponse ListOrderItems(ListOrderItemsRequest pRequest)
        {
            return Call<ListOrderItemsResponse>("ListOrderItems", pRequest);
        }

        public ListOrderItemsByNextTokenResponse ListOrderItemsByNextToken(ListOrderItemsByNextTokenRequest pRequest)
        {
            return Call<ListOrderItemsByNextTokenResponse>("ListOrderItemsByNextToken", pRequest);
        }

        public GetServiceStatusResponse GetServiceStatus(GetServiceStatusRequest pRequest)
        {
            return Call<GetServiceStatusResponse>("GetServiceStatus", pRequest);
        }

        private TResponse Call<TResponse>(string pOperationName, IMwsObject pRequest) where TResponse : IMWSResponse
        {
            return _connection.Call(new MwsRequestType<TResponse>("/Orders/2013-09-01", pOperationName,
                                                                  (pResponse, pMetadata) => pResponse.ResponseHeaderMetadata = new ResponseHeaderMetadata(pMetadata),
                                                                  pException => new MarketplaceWebServiceOrdersException(pException)), pRequest);
        }
    }
}
