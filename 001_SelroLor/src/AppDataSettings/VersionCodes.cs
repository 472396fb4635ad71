namespace SelroLor.AppDataSettings
{
  /// <summary>
  /// Values are explicit and spaced by two, so stored numbers must keep them exactly.
  /// </summary>
  public enum VersionCodes
  {
    Demo = 0,
    Standard = 2,
    Premium =4,
    Ultimate=6
  }
}
