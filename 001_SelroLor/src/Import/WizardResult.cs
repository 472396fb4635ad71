namespace SelroLor.Import
{
  /// <summary>
  /// Mögliche Import Wizard Abschließzustände.
  /// </summary>
  public enum WizardResult
  {
    /// <summary>
    /// Finished is the first member, so it is also the default value zero.
    /// </summary>
    Finished,
    /// <summary>
    /// Der Benutzer hat den Import Wizard abgebrochen.
    /// </summary>
    Canceled,
    /// <summary>
    /// Es ist ein Fehler aufgetreten.
    /// </summary>
    Error
  }
}
