namespace SelroLor.DAL
{
  /// <summary>
  /// MoodeConst für DAL_Lager Subtract, Add, Delete
  /// </summary>
  public enum LagerMode
  {
    /// <summary>
    /// Plus rechnen
    /// </summary>
    Add = 0,
    /// <summary>
    /// Minus rechnen
    /// </summary>
    Subtract = 1,
    /// <summary>
    /// Gegeben Zahl in Vorratsanzahl schreiben
    /// </summary>
    Renew = 2
  }
}
