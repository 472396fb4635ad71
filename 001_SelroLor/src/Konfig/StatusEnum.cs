namespace SelroLor.Konfig
{
  /// <summary>
  /// Spiegelt den DataRowStatus von ADO.NET.
  /// </summary>
  internal enum StatusEnum
  {
    /// <summary>
    /// Old is zero, so a default value reads as Old.
    /// </summary>
    Old = 0,
    Added = 1,
    Modified = 2
  }
}
