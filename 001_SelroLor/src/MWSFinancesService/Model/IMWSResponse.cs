/*
 * Response contract adding read-write header metadata; distinct from the Orders namespace's
 * same-named interface.
 */
namespace MWSFinancesService.Model {
  // mws response marker

  public interface IMWSResponse : MWSClientCsRuntime.IMwsObject {

    ResponseHeaderMetadata ResponseHeaderMetadata
    {set;get ;}
  }
}
