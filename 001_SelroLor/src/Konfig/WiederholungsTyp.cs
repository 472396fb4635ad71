/*
 * Four repetition modes numbered 0 to 3; zero, the default, is BisAnzahl.
 */
namespace SelroLor.Konfig
{
  public enum WiederholungsTyp
  {
    BisAnzahl=0,
    BisDatum=1,
    Vertrag=2,
    Endlos=3
  }
}
