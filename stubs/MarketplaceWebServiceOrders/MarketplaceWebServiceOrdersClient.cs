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
            return _connection.Call(new RequestType<ListOrdersResponse>("ListOrders"), pRequest);
        }

        public ListOrdersByNextTokenResponse ListOrdersByNextToken(ListOrdersByNextTokenRequest pRequest)
        {
            return _connection.Call(new RequestType<ListOrdersByNextTokenResponse>("ListOrdersByNextToken"), pRequest);
        }

        public GetOrderResponse GetOrder(GetOrderRequest pRequest)
        {
            return _connection.Call(new RequestType<GetOrderResponse>("GetOrder"), pRequest);
        }

        public ListOrderItemsResponse ListOrderItems(ListOrderItemsRequest pRequest)
        {
            return _connection.Call(new RequestType<ListOrderItemsResponse>("ListOrderItems"), pRequest);
        }

        public ListOrderItemsByNextTokenResponse ListOrderItemsByNextToken(ListOrderItemsByNextTokenRequest pRequest)
        {
            return _connection.Call(new RequestType<ListOrderItemsByNextTokenResponse>("ListOrderItemsByNextToken"), pRequest);
        }

        public GetServiceStatusResponse GetServiceStatus(GetServiceStatusRequest pRequest)
        {
            return _connection.Call(new RequestType<GetServiceStatusResponse>("GetServiceStatus"), pRequest);
        }

        private class RequestType<TResponse> : IMwsRequestType<TResponse> where TResponse : IMWSResponse
        {
            public RequestType(string pOperationName)
            {
                OperationName = pOperationName;
            }

            public string OperationName { get; }

            public Type ResponseClass
            {
                get { return typeof(TResponse); }
            }

            public string ServicePath
            {
                get { return "/Orders/2013-09-01"; }
            }

            public void SetResponseHeaderMetadata(IMwsObject pResponse, MwsResponseHeaderMetadata pMetadata)
            {
                ((IMWSResponse)pResponse).ResponseHeaderMetadata = new ResponseHeaderMetadata(pMetadata);
            }

            public MwsException WrapException(Exception pException)
            {
                return new MarketplaceWebServiceOrdersException(pException);
            }
        }
    }
}
