/*
 * Each member's value equals the count in its name; Unknown is zero.
 */
using System;

namespace SelroLor.Datanorm.Enum
{
  /// <summary>
  /// Die Datanorm
  /// </summary>
  public enum DataNormMengenEinheit
  {
    Unknown = 0,
    Per1 = 1,
    Per10 = 10,
    Per100 = 100,
    Per1000 = 1000
  }
}
