/*
 * Gross or net price flag; zero, the enum default, is Unknown.
 */
using System;

namespace SelroLor.Datanorm.Enum
{
  public enum PreisKennzeichen
  {
    Unknown = 0,
    Brutto=1,
    Netto=2
  }
}
