/*
 * Eight contract billing rules numbered 100 to 107 without gaps; the default enum value zero names
 * none of them.
 */
using System;

namespace SelroLor.DAL.ViewItems
{
  /// <summary>
  /// Enum für die Abbrechnungsmethode
  /// </summary>
  public enum VertragAbbrechnungStatus {
    Monatsende=100,
    Monatsbeginn=101,
    Vertragsende=102,
    Vertragbeginn=103,
    Individuell=104,
    IndividuellEnde=105,
    Jahresende=106,
    Jahresbeginn=107
  };
}
