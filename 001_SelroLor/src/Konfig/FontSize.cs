/*
 * Three sizes with Big at zero, so the default value is Big.
 */
namespace SelroLor.Konfig
{
  public enum FontSize
  {
    Big=0,
    Middle=1,
    Small=2
  }
}
