namespace SelroLor.Konfig
{
  /// <summary>
  /// Values run 0 to 17 without gaps; Zahlung is zero, so a default reads as Zahlung.
  /// </summary>
  public enum BuchungTyp : int
  {
    Zahlung = 0,
    Skonto = 1,
    Gebühr = 2,
    Ausgabe = 3,
    Buchung = 4,
    Einnahme = 5,
    AusgabeNeu = 6,
    Einlage = 7,
    Entnahme = 8,
    Eröffnung = 9,
    OffeneForderung = 10,
    SonstigeEinnahme = 11,
    ZahlungGutschrift = 12,
    Bareinnahme = 13,
    EntnahmeRegKasse = 14,
    EinlageRegKasse = 15,
    AusgabeRegKasse = 16,
    AusgabeRegStorno = 17,
    Auslagen = 18,
    // Types of the other edition's expenses screen that no member above holds; nothing books
    // them here, the statement and its report still sort them.
    Kassabuch = 20,
    Bankbuch = 21,
    Transfer = 22,
    Lieferschein = 23,
    VorsteuerKorrektur = 24,
    Kreditorenzahlung = 25,
    AbschreibungStorno = 26,
    TransferUmbuchungStorno = 27,
    InVorbereitung = 28
  };
}
