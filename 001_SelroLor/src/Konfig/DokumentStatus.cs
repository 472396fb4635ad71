/*
 * Each Gesperrt member equals its plain counterpart plus ten, e.g. Bezahlt 4 becomes 14.
 */
namespace SelroLor.Konfig
{
  public enum DokumentStatus
  {
    Offen = 1,
    Fällig = 2,
    Bezahlt = 4,
    Storniert = 6,
    GesperrtOffen = 11,
    GesperrtFällig = 12,
    GesperrtBezahlt = 14,
    GesperrtStorniert = 16,
    Red = 100,
    Yellow = 101,
    Deleted = 200
  }
}
