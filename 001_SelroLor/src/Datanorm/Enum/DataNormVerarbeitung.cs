/*
 * Four processing kinds numbered from one; zero, the enum default, is Unknown.
 */
using System;

namespace SelroLor.Datanorm.Enum
{
  public enum DataNormVerarbeitung
  {
    Unknown = 0,
    Neuanlage=1,
    Löschung=2,
    Änderung=3,
    Artikelnummernänderung=4 
  }
}
