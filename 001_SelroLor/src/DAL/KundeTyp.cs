using System;

namespace SelroLor.DAL
{
  /// <summary>
  /// Type des Kunden
  /// </summary>
  public enum KundeTyp : int
  {
    /// <summary>
    /// Privatperson, Bargeldkunde.
    /// </summary>
    Privat = 0,
    /// <summary>
    /// Firma
    /// </summary>
    Firma = 1,
    /// <summary>
    /// Lieferant für FakturaPlusAuftrag
    /// </summary>
    Lieferant = 2
  }
}
