/*
 * Response contract adding read-write header metadata to IMwsObject's serialisation methods.
 */
namespace MarketplaceWebServiceOrders.Model {
  // mws response marker

  public interface IMWSResponse : MWSClientCsRuntime.IMwsObject {

    ResponseHeaderMetadata ResponseHeaderMetadata
    {set;get ;}
  }
}
