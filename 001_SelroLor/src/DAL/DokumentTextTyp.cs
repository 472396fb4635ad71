/*
 * Numbers five kinds of document text, starting at one, not zero.
 */
namespace SelroLor.DAL
{
  public enum DokumentTextTyp
  {
    Kopftext = 1,
    Haupttext = 2,
    Extratext = 3,
    Schlusstext=4,
    EMail=5
  }
}
