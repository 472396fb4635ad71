namespace SelroLor.AppDataSettings
{
  /// <summary>
  /// Values are explicit and spaced by two, so stored numbers must keep them exactly.
  /// </summary>
  public enum VersionCodes
  {
    None = -1,
    Demo = 0,
    // the steps between carry the names the editions of other product lines give them
    Featured = 1, CD = Featured, Free = Featured,
    Standard = 2,
    Professional = 3, Magic = Professional, Mobile = Professional,
    Premium =4,
    Deluxe = 5, Profi = Deluxe, Abo = Deluxe,
    Ultimate=6
  }
}
