/*
 * Import sources numbered 0 to 2 by order; reordering members renumbers them.
 */
namespace SelroLor.Import
{
  public enum WizardImportSource
  {
    Csv,
    Excel,
    Datanorm
  }
}
