namespace SelroLor.DAL
{
  /// <summary>
  /// Status of a Position; a null Status is a normal line. A deleted line keeps its row and is
  /// left out of the totals, so Deleted and Removed are one value.
  /// </summary>
  public enum PositionStatus
  {
    Mengenkorrektur = 1,
    Deleted = 200,
    Removed = Deleted
  }
}
