namespace SelroLor.Reports.DataSources
{
  /// <summary>
  /// Implementers load all the data they need in LoadDataSource, the only member.
  /// </summary>
  public interface IReport
  {
    /// <summary>
    /// Lädt die benötigten Daten.
    /// </summary>
    void LoadDataSource();
  }
}
