/*
 * Synchronous contract for the MWS Finances operations: every method takes one request model and
 * returns its matching response model, and the interface itself holds no state shared between
 * calls.
 */
namespace MWSFinancesService {
  // Interface for accessing Amazon Marketplace Web Service Finances
  // Service. 

  public interface MWSFinancesService {

    /// <summary>
    /// global:: is needed because the interface shares its namespace's name, so an unqualified
    /// MWSFinancesService.Model would be looked up on the interface.
    /// </summary>
    global::MWSFinancesService.Model.ListFinancialEventGroupsResponse ListFinancialEventGroups( global::MWSFinancesService.Model.ListFinancialEventGroupsRequest request );

    global::MWSFinancesService.Model.ListFinancialEventGroupsByNextTokenResponse ListFinancialEventGroupsByNextToken( global::MWSFinancesService.Model.ListFinancialEventGroupsByNextTokenRequest request );

    global::MWSFinancesService.Model.ListFinancialEventsResponse ListFinancialEvents( global::MWSFinancesService.Model.ListFinancialEventsRequest request );

    global::MWSFinancesService.Model.ListFinancialEventsByNextTokenResponse ListFinancialEventsByNextToken( global::MWSFinancesService.Model.ListFinancialEventsByNextTokenRequest request );

    global::MWSFinancesService.Model.GetServiceStatusResponse GetServiceStatus( global::MWSFinancesService.Model.GetServiceStatusRequest request );
  }
}
