/*
 * Culture name constants in language-region form; constants are inlined into callers at compile
 * time.
 */
namespace SelroLor.Konfig
{
  public static class Languages
  {
    public const string De = "de-DE";
    public const string En = "en-GB";
    public const string Hu = "hu-HU";
    public const string Es = "es-ES";
  }
}
