/*
 * Contract states use the gapped codes 1, 4 and 6; zero names none.
 */
namespace SelroLor.DAL.ViewItems
{
 public enum VertragStatus
  {
    Aktiv = 1,
    Beendet = 4,
    Storniert = 6
  };
}
