/*
 * Three window modes, numbered 0 to 2 by their declared order.
 */
namespace SelroLor.Forms
{
  public enum EntnahmeWindowStatus
  {
    Entnahme,
    Einlage,
    Ausgabe
  }
}
