namespace SelroLor.DAL
{
  /// <summary>
  /// Base of the entities that soft delete through Status. DELETED is the 200 that the other
  /// soft deletes write too, so the lists that hide deleted rows hide these as well.
  /// </summary>
  public abstract class ModelBase<T>
  {
    public enum ModelStatus
    {
      NORMAL = 0,
      DELETED = 200
    }
  }
}
