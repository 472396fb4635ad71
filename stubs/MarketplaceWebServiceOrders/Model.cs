// Stand-in for the marketplace orders web-service model: the requests, responses, orders and order
// items that the program uses, named as the service's parameters and XML elements are.
using System;
using System.Collections.Generic;
using MWSClientCsRuntime;

namespace MarketplaceWebServiceOrders.Model
{
    public class ResponseHeaderMetadata : MwsResponseHeaderMetadata
    {
        public ResponseHeaderMetadata(MwsResponseHeaderMetadata pMetadata)
            : base(pMetadata.RequestId, pMetadata.Timestamp)
        {
        }
    }

    public class ListOrdersRequest : MwsObject
    {
        public string SellerId { get; set; }
        public string MWSAuthToken { get; set; }
        [MwsListMember("Id")]
        public List<string> MarketplaceId { get; set; }
        public DateTime? CreatedAfter { get; set; }
        public DateTime? CreatedBefore { get; set; }
        public int? MaxResultsPerPage { get; set; }
    }

    public class ListOrdersByNextTokenRequest : MwsObject
    {
        public string SellerId { get; set; }
        public string MWSAuthToken { get; set; }
        public string NextToken { get; set; }
    }

    public class GetOrderRequest : MwsObject
    {
    }

    public class ListOrderItemsRequest : MwsObject
    {
        public string SellerId { get; set; }
        public string MWSAuthToken { get; set; }
        public string AmazonOrderId { get; set; }
    }

    public class ListOrderItemsByNextTokenRequest : MwsObject
    {
        public string SellerId { get; set; }
        public string MWSAuthToken { get; set; }
        public string NextToken { get; set; }
    }

    public class GetServiceStatusRequest : MwsObject
    {
    }

    public abstract class MwsResponse : MwsObject, IMWSResponse
    {
        public ResponseHeaderMetadata ResponseHeaderMetadata { get; set; }
    }

    public class ListOrdersResponse : MwsResponse
    {
        public ListOrdersResult ListOrdersResult { get; set; }
    }

    public class ListOrdersByNextTokenResponse : MwsResponse
    {
        public ListOrdersByNextTokenResult ListOrdersByNextTokenResult { get; set; }
    }

    public class GetOrderResponse : MwsResponse
    {
    }

    public class ListOrderItemsResponse : MwsResponse
    {
        public ListOrderItemsResult ListOrderItemsResult { get; set; }
    }

    public class ListOrderItemsByNextTokenResponse : MwsResponse
    {
        public ListOrderItemsByNextTokenResult ListOrderItemsByNextTokenResult { get; set; }
    }

    public class GetServiceStatusResponse : MwsResponse
    {
    }

    public class ListOrdersResult : MwsObject
    {
        public string NextToken { get; set; }
        public List<Order> Orders { get; set; }
    }

    public class ListOrdersByNextTokenResult : ListOrdersResult
    {
    }

    public class ListOrderItemsResult : MwsObject
    {
        public string NextToken { get; set; }
        public List<OrderItem> OrderItems { get; set; }
    }

    public class ListOrderItemsByNextTokenResult : ListOrderItemsResult
    {
    }

    public class Order : MwsObject
    {
        public string AmazonOrderId { get; set; }
        public DateTime PurchaseDate { get; set; }
        public DateTime LastUpdateDate { get; set; }
        public string OrderStatus { get; set; }
        public string OrderType { get; set; }
        public string MarketplaceId { get; set; }
        public string BuyerName { get; set; }
        public string BuyerEmail { get; set; }
        public Money OrderTotal { get; set; }
        public Address ShippingAddress { get; set; }
    }

    public class OrderItem : MwsObject
    {
        public string ASIN { get; set; }
        public string Title { get; set; }
        public decimal QuantityOrdered { get; set; }
        public Money ItemPrice { get; set; }
        public Money ShippingPrice { get; set; }
    }

    public class Address : MwsObject
    {
        public string Name { get; set; }
        public string AddressLine1 { get; set; }
        public string AddressLine2 { get; set; }
        public string AddressLine3 { get; set; }
        public string City { get; set; }
        public string PostalCode { get; set; }
        public string CountryCode { get; set; }
    }

    public class Money : MwsObject
    {
        public string Amount { get; set; }
    }
}
