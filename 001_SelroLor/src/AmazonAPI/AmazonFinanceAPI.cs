/*
 * Fetches financial events and event groups from the MWS Finances service for the seller in the
 * user settings, following next tokens to walk through pages of results. GetFinancialEvents is the
 * entry point: it creates one client, requests the first page through ListFinancialEvents, then
 * walks the later pages through ListFinancialEventsByNextToken. It returns the first page and the
 * merged later pages as up to two items. On a throttle the methods set a shared ref flag and
 * return what they have gathered so far; other caught errors are rethrown. A ref counter adds up
 * shipment event counts across these calls and feeds the localized progress text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MWSFinancesService;
using MWSFinancesService.Model;
using SelroLor.AppDataSettings;
using MarketplaceWebServiceOrders;

namespace SelroLor.AmazonAPI
{
   public static class AmazonFinanceAPI
   {

      /// <summary>
      /// The Invoke helpers put SellerId and MWSAuthToken on every request they build.
      /// </summary>
      private static readonly string Token = UserSettings.AmazonToken;
      private static readonly string Sellerid = UserSettings.AmazonSellerID;
      private static readonly string AccessKey = UserSettings.AmazonAccessKey;
      private static readonly string SecretKey = UserSettings.AmazonSecretKey;

      private static readonly string ServiceUrl = UserSettings.AmazonServiceUrl;

      /// <summary>
      /// These two fields are internal and not readonly, unlike the settings above, so other code
      /// in the assembly can change them before CreateFinanceService builds a client.
      /// </summary>
      internal static string _appVersion = Konfig.Helpers.GetVersion().ToString();
      internal static string _appName = "SolmeRel CyriVel 2";


      /// <summary>
      /// Every request goes to the service URL of the user settings with the credentials, both
      /// cached on first use.
      /// </summary>
      private static MWSFinancesService.MWSFinancesServiceClient CreateFinanceService()
      {
         var config = new MWSFinancesService.MWSFinancesServiceConfig
         {
            ServiceURL = ServiceUrl
         };

         // Each call builds a new client; GetFinancialEvents builds one and passes it through all
         // the pages of a single fetch.
         return new MWSFinancesService.MWSFinancesServiceClient(AccessKey, SecretKey, _appName, _appVersion, config);
      }


      /// <summary>
      /// Helper method to fetch a page of results from ListFinancialEventGroups
      /// </summary>
      private static Tuple<List<FinancialEventGroup>, string> ListFinancialEventGroups(MWSFinancesServiceClient pClientService, DateTime? pDateFrom, DateTime? pDateTo)
      {
         // Execute the request
         var response = InvokeListFinancialEventGroups(pClientService, pDateFrom, pDateTo);
         // Nothing is caught here, so any exception from the call reaches the caller. The next
         // token is returned, not followed, so the caller must pass it to
         // ListFinancialEventGroupsByNextToken to get the remaining pages.
         var result = response.ListFinancialEventGroupsResult;

         return new Tuple<List<FinancialEventGroup>, string>(result.FinancialEventGroupList, result.NextToken);
      }

      /// <summary>
      /// Helper method to fetch a page of results from ListFinancialEventGroupsByNextToken, 
      /// </summary>
      private static List<FinancialEventGroup> ListFinancialEventGroupsByNextToken(MWSFinancesServiceClient pClientService, string pNextToken, IProgress<string> pProgress, ref bool pIsThrottleHappened)
      {
         // Groups from each page are added in page order; a null token skips the loop and returns
         // an empty list.
         var transactionList = new List<FinancialEventGroup>();
         try
         {
            if (pNextToken != null)
            {
               var nextToken = pNextToken;
               // Fetch all results by nextToken
               while (nextToken != null)
               {
                  var response2 = InvokeListFinancialEventGroupsByNextToken(pClientService, nextToken);
                  var result2 = response2.ListFinancialEventGroupsByNextTokenResult;
                  nextToken = result2.NextToken;
                  transactionList.AddRange(result2.FinancialEventGroupList);
                  pProgress.Report(GetTransactionsString((transactionList.Count + 100)));
               }
            }
         }
         catch (MarketplaceWebServiceOrders.MarketplaceWebServiceOrdersException ex)
         {
            // A case-insensitive match on the message text decides between raising the flag and
            // rethrowing; on a throttle, the groups from the pages already read are still
            // returned.
            if (ex.Message.ToLower().Contains("throttle"))
            {
               pIsThrottleHappened = true;
            }
            else
            {
               throw;
            }
         }

         return transactionList;
      }

      /// <summary>
      /// Helper method to fetch a page of results from ListFinancialEvents
      /// </summary>
      public static Tuple<FinancialEvents, string> ListFinancialEvents(MWSFinancesServiceClient pClientService, DateTime? pDateFrom, DateTime? pDateTo, string pAmazonOrderId, ref bool pIsThrottleReached)
      {
         // Starts as a pair of nulls, so a throttled request returns (null, null);
         // GetFinancialEvents checks Item1 for null to skip paging.
         Tuple<FinancialEvents, string> response = new Tuple<FinancialEvents, string>(null,null);
         try
         {
            var response2 = InvokeListFinancialEvents(pClientService, pDateFrom, pDateTo, pAmazonOrderId);

            var result2 = response2.ListFinancialEventsResult;
            // Item2 is the token for the second page, and null when all results fit in the first
            // page of up to 100.
            response = new Tuple<FinancialEvents, string>(result2.FinancialEvents, result2.NextToken);
         }
         catch (MarketplaceWebServiceOrders.MarketplaceWebServiceOrdersException ex)
         {
            if (ex.Message.ToLower().Contains("throttle"))
            {
               pIsThrottleReached = true;
            }
            else
            {
               throw;
            }
         }

         return response;
      }

      public static FinancialEvents ListFinancialEventsByNextToken(MWSFinancesServiceClient pClientService, string pNextToken, ref bool pIsThrottleReached, IProgress<string> pProgress, ref int pCounter)
      {
         // Stays null when the token is null or when the first next-token page is throttled.
         FinancialEvents financialEvents = null;
         try
         {
            if (pNextToken != null)
            {
               var nextToken = pNextToken;
               // Fetch all results by nextToken
               while (nextToken != null)
               {
                  var response = InvokeListFinancialEventsByNextToken(pClientService, nextToken);

                  var result = response.ListFinancialEventsByNextTokenResult;
                  nextToken = result.NextToken;
                  // Each page's shipment events are added to the first of these pages, so the
                  // caller receives the events of every page after the first.
                  if (financialEvents == null)
                     financialEvents = result.FinancialEvents;
                  else
                     financialEvents.ShipmentEventList.AddRange(result.FinancialEvents.ShipmentEventList);

                  // Example: if the counter is 100 after the first page and the next pages hold
                  // 100 and 40 shipment events, progress reports 200 and then 240.
                  pCounter += result.FinancialEvents.ShipmentEventList.Count;
                  // pProgress may be null here, and then nothing is reported.
                  if (pProgress != null)
                     pProgress.Report(GetTransactionsString(pCounter));
               }

            }
         }
         catch (Exception ex) when (ex is MarketplaceWebServiceOrders.MarketplaceWebServiceOrdersException || ex is MWSFinancesService.MWSFinancesServiceException)
         {
            // Paging stops at the first throttled page; the events from the pages before it are
            // still returned alongside the raised flag.
            if (ex.Message.ToLower().Contains("throttle"))
            {
               pIsThrottleReached = true;
            }
            else
            {
               throw;
            }
         }

         return financialEvents;
      }

      /// <summary>
      /// Helper method to execute ListFinancialEventGroups
      /// </summary>
      private static ListFinancialEventGroupsResponse InvokeListFinancialEventGroups(MWSFinancesServiceClient pClientService, DateTime? pFrom, DateTime? pDateTo)
      {
         ListFinancialEventGroupsRequest request = new ListFinancialEventGroupsRequest();
         request.SellerId = Sellerid;
         request.MWSAuthToken = Token;
         // At most 100 groups per page; more results come back behind a NextToken.
         request.MaxResultsPerPage = 100;


         if (pFrom != null)
         {
            // Each bound is set only when given, so a null leaves that side open; these filter on
            // the group's start time, while InvokeListFinancialEvents filters on the posted date.
            request.FinancialEventGroupStartedAfter = (DateTime) pFrom;
         }

         if (pDateTo != null)
         {
            request.FinancialEventGroupStartedBefore = (DateTime) pDateTo;
         }

         return pClientService.ListFinancialEventGroups(request);
      }

      /// <summary>
      /// Helper method to execute ListFinancialEventGroupsByNextToken
      /// </summary>
      private static ListFinancialEventGroupsByNextTokenResponse InvokeListFinancialEventGroupsByNextToken(MWSFinancesServiceClient pClientService, string pToken)
      {
         ListFinancialEventGroupsByNextTokenRequest request = new ListFinancialEventGroupsByNextTokenRequest();
         request.SellerId = Sellerid;
         request.MWSAuthToken = Token;
         // Next-token requests carry only the seller identity and the token; the filters of the
         // first request are not sent again.
         request.NextToken = pToken;
         return pClientService.ListFinancialEventGroupsByNextToken(request);
      }

      /// <summary>
      /// Helper method to execute ListFinancialEvents
      /// </summary>
      private static ListFinancialEventsResponse InvokeListFinancialEvents(MWSFinancesServiceClient pClientService, DateTime? pFrom, DateTime? pDateTo, string pAmazonOrderId = null, string pFinancialEventGroupId = null)
      {
         ListFinancialEventsRequest request = new ListFinancialEventsRequest();
         request.SellerId = Sellerid;
         request.MWSAuthToken = Token;
         request.MaxResultsPerPage = 100;




         // The optional filters are set only when not null, and the request properties stay unset
         // otherwise.
         if (pAmazonOrderId != null )
         {
            request.AmazonOrderId = pAmazonOrderId;
         }
         if (pFinancialEventGroupId != null)
         {
            request.FinancialEventGroupId = pFinancialEventGroupId;
         }



         if (pFrom != null)
         {
            request.PostedAfter = (DateTime) pFrom;
         }

         if (pDateTo != null)
         {
            request.PostedBefore = (DateTime) pDateTo;
         }


         return pClientService.ListFinancialEvents(request);
      }

      /// <summary>
      /// Helper method to execute ListFinancialEventsByNextToken
      /// </summary>
      private static ListFinancialEventsByNextTokenResponse InvokeListFinancialEventsByNextToken(MWSFinancesServiceClient pClientService, string pToken)
      {
         ListFinancialEventsByNextTokenRequest request = new ListFinancialEventsByNextTokenRequest();
         request.SellerId = Sellerid;
         request.MWSAuthToken = Token;
         request.NextToken = pToken;
         return pClientService.ListFinancialEventsByNextToken(request);
      }

      /// <summary>
      /// Helper method to execute GetServiceStatus
      /// </summary>
      private static GetServiceStatusResponse InvokeGetServiceStatus()
      {
         // Builds its own client instead of taking one as a parameter like the other Invoke
         // helpers.
         var service = CreateFinanceService();
         GetServiceStatusRequest request = new GetServiceStatusRequest { SellerId = Sellerid, MWSAuthToken = Token };
         return service.GetServiceStatus(request);
      }

      public static IEnumerable<FinancialEvents> GetFinancialEvents(DateTime? pDateFrom, DateTime? pDateTo, string pAmazonOrderId, ref bool pIsThrottleReached, IProgress<string> pProgress, ref int pCounter)
      {
         // Holds at most two entries: the first page's events, then the merged later pages if any
         // were fetched.
         List<FinancialEvents> eventsList = new List<FinancialEvents>();
         try
         {
            var client = CreateFinanceService();

            var response = ListFinancialEvents(client, pDateFrom, pDateTo, pAmazonOrderId, ref pIsThrottleReached);

            // A null Item1 means the first request was throttled; the list is then returned empty
            // with the flag already set.
            if (response.Item1 != null)
            {
               // pCounter is never reset here, so repeated calls keep adding to the caller's
               // running total.
               pCounter += response.Item1.ShipmentEventList.Count;
               if (pProgress != null)
                  pProgress.Report(GetTransactionsString(pCounter));

               var events = ListFinancialEventsByNextToken(client, response.Item2, ref pIsThrottleReached, pProgress, ref pCounter);
               // The first page is added after the later pages are fetched, yet it is still the
               // first entry of the list.
               eventsList.Add(response.Item1);
               if (events != null)
               {
                  eventsList.Add(events);
               }
            }
         }
         catch (MWSFinancesService.MWSFinancesServiceException ex)
         {
            // A finances-service exception from the first request reaches this handler, since
            // ListFinancialEvents catches only the orders exception type; on a throttle the flag
            // is set and the list gathered so far is returned.
            if (ex.Message.ToLower().Contains("throttle"))
            {
               pIsThrottleReached = true;
            }
            else
            {
               throw;
            }
         }

         return eventsList;
      }

      /// <summary>
      /// Helper method to build the progress text
      /// </summary>
      private static string GetTransactionsString(int pOrdersAndNextToken)
      {
         // The count fills the localized format string.
         return string.Format(Resources.Localization.Resources._0TransactionsHasBeenFetchedSuccessfully, pOrdersAndNextToken);
      }

      /// <summary>
      /// Generate debug output
      /// </summary>
      public static string GetExceptionMessage(MWSFinancesServiceException pEx)
      {
         // ResponseHeaderMetadata may be null; the null-conditional access then leaves RequestId
         // and Timestamp empty in the text.
         var metadata = pEx.ResponseHeaderMetadata;
         return $"RequestId: {metadata?.RequestId}{Environment.NewLine}" +
                $"Timestamp: {metadata?.Timestamp}{Environment.NewLine}" +
                $"Message: {pEx.Message}{Environment.NewLine}" +
                $"StatusCode: {pEx.StatusCode}{Environment.NewLine}" +
                $"ErrorCode: {pEx.ErrorCode}{Environment.NewLine}" +
                $"ErrorType: {pEx.ErrorType}";
      }


      /// <summary>
      /// Holds one order's fee amounts; each amount is nullable, so it can be left unset instead of
      /// being zero.
      /// </summary>
      public class ShipmentOrderFee
      {
         public string AmazonOrderId { get; set; }
         public decimal? FBAPerUnitFulfillmentFeeAmount { get; set; }
         public decimal? CommissionAmount { get; set; }
         public decimal? FixedClosingFeeAmount { get; set; }
         public decimal? GiftwrapChargebackAmount { get; set; }
         public decimal? ShippingChargebackAmount { get; set; }
         public decimal? VariableClosingFeeAmount { get; set; }
      }

   }

}
