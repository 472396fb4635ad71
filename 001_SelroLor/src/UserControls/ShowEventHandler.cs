/*
 * Event signature taking the sender and a ShowEventsArgs payload.
 */
namespace SelroLor.UserControls
{
  public delegate void ShowEventHandler( object pSender, ShowEventsArgs pE );
}
