/*
 * Document kinds numbered 1 to 18 without gaps, plus Internal at 99; Alle (12) sits among the
 * concrete kinds.
 */
namespace SelroLor.Konfig
{
  public enum DokumentTyp
  {
    Angebot = 1,
    Rechnung = 2,
    Auftragsbestätigung = 3,
    Lieferschein = 4,
    Gutschrift = 5,
    Vertrag=6,
    Bestellung=7,
    Zahlungserinnerung=8,
    ErsteMahnung=9,
    LetzteMahnung=10,
    Brief=11,
    Alle=12,
    Wareneingang=13,
    OffenerAuftrag=14,
    Registrierkasse=15,
    Rechnung2=16,
    Rechnung3=17,
    Rechnung4=18,
    Internal=99    
  }
}
