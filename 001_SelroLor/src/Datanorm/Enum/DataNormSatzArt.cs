using System;

namespace SelroLor.Datanorm.Enum
{
  /// <summary>
  /// Numeric values do not follow letter order: P is 3, before C and D.
  /// </summary>
  public enum DataNormSatzArt
  {
    Unknown = 0,
    Vorlaufsatz=1, //A
    Hauptsatz=2, //B
    Hauptsatz2=3, //P
    Warengruppe=4, //C
    Dimensionssatz=5 //D
  }
}
