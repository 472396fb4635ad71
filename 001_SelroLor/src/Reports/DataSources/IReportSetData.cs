using SelroLor.DAL;

namespace SelroLor.Reports.DataSources
{
  /// <summary>
  /// Interface für das Laden der Rohdaten. So kann eigentlich wegen Kunde, Produkt, Dokument, Posten etc., eine generische Methode erstellt werden
  /// für die Kommunikation von Rohdaten zu Report und andersrum.
  /// </summary>
  public interface IReportSetData
  {
    /// <summary>
    /// Overload for one Dokument; the parameterless overload takes no source object.
    /// </summary>
    void SetData( Dokument pDokument );
    void SetData();
  }
}
