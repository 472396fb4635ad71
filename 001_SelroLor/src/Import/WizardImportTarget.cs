namespace SelroLor.Import
{ /// <summary>
  /// Aktuell mögliche Ziele des Imports.
  /// </summary>
  public enum WizardImportTarget
  {
    /// <summary>
    /// Values are explicit, so reordering the members keeps their stored numbers.
    /// </summary>
    Kunden = 0,
    Produkte = 1,
    Dokumente = 2,
    BMDExport = 3
  }
}
