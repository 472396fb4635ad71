/*
 * Reminder levels 1, 2 and 4, then Storniert 6 and KeineMahnung 8; zero is unnamed.
 */
namespace SelroLor.Konfig
{
  public enum MahnStatus
  {
    Zahlungserinnerung=1,
    ErsteMahnung=2,
    LetzteMahnung=4,
    Storniert=6,
    KeineMahnung=8  
  }
}
