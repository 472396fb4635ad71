// Stand-in for the marketplace finances web-service client, its configuration and exception:
// each operation is sent to the configured service URL and its XML answer read into the model.
using System;
using MWSClientCsRuntime;
using MWSFinancesService.Model;

namespace MWSFinancesService
{
    public class MWSFinancesServiceConfig
    {
        public string ServiceURL { get; set; }
    }

    public class MWSFinancesServiceException : MwsException
    {
        public MWSFinancesServiceException(Exception pCause)
            : base(pCause)
        {
        }
    }

    public class MWSFinancesServiceClient : MWSFinancesService
    {
        private readonly MwsConnection _connection;

        public MWSFinancesServiceClient(string pAccessKey, string pSecretKey, string pApplicationName, string pApplicationVersion, MWSFinancesServiceConfig pConfig)
        {
            _connection = new MwsConnection(pConfig.ServiceURL, pAccessKey, pSecretKey, pApplicationName, pApplicationVersion);
        }

        public ListFinancialEventGroupsResponse ListFinancialEventGroups(ListFinancialEventGroupsRequest pRequest)
        {
            return _connection.Call(new RequestType<ListFinancialEventGroupsResponse>("ListFinancialEventGroups"), pRequest);
        }

        public ListFinancialEventGroupsByNextTokenResponse ListFinancialEventGroupsByNextToken(ListFinancialEventGroupsByNextTokenRequest pRequest)
        {
            return _connection.Call(new RequestType<ListFinancialEventGroupsByNextTokenResponse>("ListFinancialEventGroupsByNextToken"), pRequest);
        }

        public ListFinancialEventsResponse ListFinancialEvents(ListFinancialEventsRequest pRequest)
        {
            return _connection.Call(new RequestType<ListFinancialEventsResponse>("ListFinancialEvents"), pRequest);
        }

        public ListFinancialEventsByNextTokenResponse ListFinancialEventsByNextToken(ListFinancialEventsByNextTokenRequest pRequest)
        {
            return _connection.Call(new RequestType<ListFinancialEventsByNextTokenResponse>("ListFinancialEventsByNextToken"), pRequest);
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
                get { return "/Finances/2015-05-01"; }
            }

            public void SetResponseHeaderMetadata(IMwsObject pResponse, MwsResponseHeaderMetadata pMetadata)
            {
                ((IMWSResponse)pResponse).ResponseHeaderMetadata = new ResponseHeaderMetadata(pMetadata);
            }

            public MwsException WrapException(Exception pException)
            {
                return new MWSFinancesServiceException(pException);
            }
        }
    }
}
