/*
 * Navigation actions numbered implicitly from 0 in declared order, so inserting a member shifts
 * every later value.
 */
namespace SelroLor.UserControls
{
  public enum ControlAction
  {
    ActionNeu, 
    ActionAlle, 
    ActionOpen, 
    ActionLetzte, 
    ActionKundeId,
    ActionBackWithSelectedKunde, 
    ActionBackWithSelectedProdukt, 
    ActionNeuWithSelectedKunde,
    ActionAlleLieferanten,
    ActionErinnerungen,
    ActionLetzteKunde,
    ActionLetzteKundeDruck,
    SettingsFreieFelder
  }
}
