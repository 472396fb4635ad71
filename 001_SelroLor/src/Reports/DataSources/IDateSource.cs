using System;

namespace SelroLor.Reports.DataSources
{
  /// <summary>
  /// Interface für die Eingrenzung nach Datum.
  /// </summary>
  public interface IDateSource
  {
    /// <summary>
    /// Gibt den Maximalen Datums Wert zurück.
    /// </summary>
    /// <returns>Maximaler Datums Wert.</returns>
    DateTime? GetMaxDate();

    /// <summary>
    /// Gibt den Minimalen Datums Wert zurück.
    /// </summary>
    /// <returns>Minimaler Datums Wert.</returns>
    DateTime? GetMinDate();
  }
}
