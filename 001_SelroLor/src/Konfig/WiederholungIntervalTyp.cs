/*
 * Repeat interval units from day to year, numbered 0 to 4.
 */
namespace SelroLor.Konfig
{
  public enum WiederholungIntervalTyp
  {
    Tag=0,
    Woche=1,
    Monat=2,
    Quartal=3,
    Jahr=4
  }
}
