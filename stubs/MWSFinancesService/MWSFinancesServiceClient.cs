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
            return Call<ListFinancialEventGroupsResponse>("ListFinancialEventGroups", pRequest);
        }

        public ListFinancialEventGroupsByNextTokenResponse ListFinancialEventGroupsByNextToken(ListFinancialEventGroupsByNextTokenRequest pRequest)
        {
            return Call<ListFinancialEventGroupsByNextTokenResponse>("ListFinancialEventGroupsByNextToken", pRequest);
        }

        public ListFinancialEventsResponse ListFinancialEvents(ListFinancialEventsRequest pRequest)
        {
            return Call<ListFinancialEventsResponse>("ListFinancialEvents", pRequest);
        }

        public ListFinancialEventsByNextTokenResponse ListFinancialEventsByNextToken(ListFinancialEventsByNextTokenRequest pRequest)
        {
            return Call<ListFinancialEventsByNextTokenResponse>("ListFinancialEventsByNextToken", pRequest);
        }

        public GetServiceStatusResponse GetServiceStatus(GetServiceStatusRequest pRequest)
        {
            return Call<GetServiceStatusResponse>("GetServiceStatus", pRequest);
        }

        private TResponse Call<TResponse>(string pOperationName, IMwsObject pRequest) where TResponse : IMWSResponse
        {
            return _connection.Call(new MwsRequestType<TResponse>("/Finances/2015-05-01", pOperationName,
                                                                  (pResponse, pMetadata) => pResponse.ResponseHeaderMetadata = new ResponseHeaderMetadata(pMetadata),
                                                                  pException => new MWSFinancesServiceException(pException)), pRequest);
        }
    }
}
