using System;
using System.Collections.Generic;
using MarketplaceWebServiceOrders;
using MarketplaceWebServiceOrders.Model;
using SelroLor.AppDataSettings;

namespace SelroLor.AmazonAPI
{
   /// <summary>
   /// The marketplace's orders: those created in a date range and the items of one order, read
   /// page by page through the orders client, with the credentials, seller, marketplace and
   /// service URL of the user settings as they are at each call. A throttled request ends the
   /// reading: the caller's flag is set and what was read so far is kept.
   /// </summary>
   public static class AmazonMarketplaceApi
   {
      private static MarketplaceWebServiceOrdersClient CreateOrdersService()
      {
         var config = new MarketplaceWebServiceOrdersConfig
         {
            ServiceURL = UserSettings.AmazonServiceUrl
         };

         return new MarketplaceWebServiceOrdersClient(UserSettings.AmazonAccessKey, UserSettings.AmazonSecretKey, AmazonFinanceAPI._appName, AmazonFinanceAPI._appVersion, config);
      }

      /// <summary>
      /// All orders created from pDateFrom to pDateTo, whatever their status (the window filters
      /// them by status).
      /// </summary>
      public static IEnumerable<Order> GetOrders(DateTime pDateFrom, DateTime pDateTo, IProgress<string> pProgress, ref bool pIsThrottleReached)
      {
         var orders = new List<Order>();
         try
         {
            var client = CreateOrdersService();
            ListOrdersResult result = client.ListOrders(new ListOrdersRequest
            {
               SellerId = UserSettings.AmazonSellerID,
               MWSAuthToken = UserSettings.AmazonToken,
               MarketplaceId = new List<string> { UserSettings.AmazonMarketplaceID },
               CreatedAfter = pDateFrom,
               CreatedBefore = pDateTo,
               MaxResultsPerPage = 100
            }).ListOrdersResult;

            while (true)
            {
               orders.AddRange(result.Orders);
               pProgress?.Report(string.Format(Resources.Localization.Resources._0OrdersHaveBeenFetchedSuccessfully, orders.Count));
               if (result.NextToken == null)
               {
                  break;
               }

               result = client.ListOrdersByNextToken(new ListOrdersByNextTokenRequest
               {
                  SellerId = UserSettings.AmazonSellerID,
                  MWSAuthToken = UserSettings.AmazonToken,
                  NextToken = result.NextToken
               }).ListOrdersByNextTokenResult;
            }
         }
         catch (MarketplaceWebServiceOrdersException ex) when (ex.Message.ToLower().Contains("throttle"))
         {
            pIsThrottleReached = true;
         }

         return orders;
      }

      /// <summary>
      /// The items of one order, or null when the service throttled the request. Each order read
      /// to its end counts in pCounterFinishedOrders.
      /// </summary>
      public static IEnumerable<OrderItem> GetOrderItems(string pAmazonOrderId, ref bool pIsThrottleReached, IProgress<string> pProgress, ref int pCounterFinishedOrders)
      {
         try
         {
            var client = CreateOrdersService();
            ListOrderItemsResult result = client.ListOrderItems(new ListOrderItemsRequest
            {
               SellerId = UserSettings.AmazonSellerID,
               MWSAuthToken = UserSettings.AmazonToken,
               AmazonOrderId = pAmazonOrderId
            }).ListOrderItemsResult;

            var items = new List<OrderItem>(result.OrderItems);
            while (result.NextToken != null)
            {
               result = client.ListOrderItemsByNextToken(new ListOrderItemsByNextTokenRequest
               {
                  SellerId = UserSettings.AmazonSellerID,
                  MWSAuthToken = UserSettings.AmazonToken,
                  NextToken = result.NextToken
               }).ListOrderItemsByNextTokenResult;
               items.AddRange(result.OrderItems);
            }

            pCounterFinishedOrders++;
            pProgress?.Report(string.Format(Resources.Localization.Resources._0OrdersAndConnectedItemsAreRetrievedSuccessfully, pCounterFinishedOrders));
            return items;
         }
         catch (MarketplaceWebServiceOrdersException ex) when (ex.Message.ToLower().Contains("throttle"))
         {
            pIsThrottleReached = true;
            return null;
         }
      }
   }
}
