// Stand-in for the marketplace finances web-service model: the requests, responses and financial
// event types that the program uses, named as the service's parameters and XML elements are.
using System;
using System.Collections.Generic;
using MWSClientCsRuntime;

namespace MWSFinancesService.Model
{
    public class ResponseHeaderMetadata : MwsResponseHeaderMetadata
    {
        public ResponseHeaderMetadata(MwsResponseHeaderMetadata pMetadata)
            : base(pMetadata.RequestId, pMetadata.Timestamp)
        {
        }
    }

    public class ListFinancialEventGroupsRequest : MwsObject
    {
        public string SellerId { get; set; }
        public string MWSAuthToken { get; set; }
        public int? MaxResultsPerPage { get; set; }
        public DateTime? FinancialEventGroupStartedAfter { get; set; }
        public DateTime? FinancialEventGroupStartedBefore { get; set; }
    }

    public class ListFinancialEventGroupsByNextTokenRequest : MwsObject
    {
        public string SellerId { get; set; }
        public string MWSAuthToken { get; set; }
        public string NextToken { get; set; }
    }

    public class ListFinancialEventsRequest : MwsObject
    {
        public string SellerId { get; set; }
        public string MWSAuthToken { get; set; }
        public int? MaxResultsPerPage { get; set; }
        public string AmazonOrderId { get; set; }
        public string FinancialEventGroupId { get; set; }
        public DateTime? PostedAfter { get; set; }
        public DateTime? PostedBefore { get; set; }
    }

    public class ListFinancialEventsByNextTokenRequest : MwsObject
    {
        public string SellerId { get; set; }
        public string MWSAuthToken { get; set; }
        public string NextToken { get; set; }
    }

    public class GetServiceStatusRequest : MwsObject
    {
        public string SellerId { get; set; }
        public string MWSAuthToken { get; set; }
    }

    public abstract class MwsResponse : MwsObject, IMWSResponse
    {
        public ResponseHeaderMetadata ResponseHeaderMetadata { get; set; }
    }

    public class ListFinancialEventGroupsResponse : MwsResponse
    {
        public ListFinancialEventGroupsResult ListFinancialEventGroupsResult { get; set; }
    }

    public class ListFinancialEventGroupsByNextTokenResponse : MwsResponse
    {
        public ListFinancialEventGroupsByNextTokenResult ListFinancialEventGroupsByNextTokenResult { get; set; }
    }

    public class ListFinancialEventsResponse : MwsResponse
    {
        public ListFinancialEventsResult ListFinancialEventsResult { get; set; }
    }

    public class ListFinancialEventsByNextTokenResponse : MwsResponse
    {
        public ListFinancialEventsByNextTokenResult ListFinancialEventsByNextTokenResult { get; set; }
    }

    public class GetServiceStatusResponse : MwsResponse
    {
    }

    public class ListFinancialEventGroupsResult : MwsObject
    {
        public string NextToken { get; set; }
        public List<FinancialEventGroup> FinancialEventGroupList { get; set; }
    }

    public class ListFinancialEventGroupsByNextTokenResult : ListFinancialEventGroupsResult
    {
    }

    public class ListFinancialEventsResult : MwsObject
    {
        public string NextToken { get; set; }
        public FinancialEvents FinancialEvents { get; set; }
    }

    public class ListFinancialEventsByNextTokenResult : ListFinancialEventsResult
    {
    }

    public class FinancialEventGroup : MwsObject
    {
    }

    public class FinancialEvents : MwsObject
    {
        public List<ShipmentEvent> ShipmentEventList { get; set; }
    }

    public class ShipmentEvent : MwsObject
    {
        public string AmazonOrderId { get; set; }
        public List<ShipmentItem> ShipmentItemList { get; set; }
    }

    public class ShipmentItem : MwsObject
    {
        public List<FeeComponent> ItemFeeList { get; set; }
    }

    public class FeeComponent : MwsObject
    {
        public string FeeType { get; set; }
        public Currency FeeAmount { get; set; }
    }

    public class Currency : MwsObject
    {
        public decimal CurrencyAmount { get; set; }
    }
}
