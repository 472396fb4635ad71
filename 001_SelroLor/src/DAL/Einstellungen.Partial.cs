/*
 * Holds one named setting value with an ID and a change date, and gives it ID-based identity: two
 * settings are equal when their IDs match, whatever their Name or Value.
 */
using System;
using System.Diagnostics;

namespace SelroLor.DAL
{
  [DebuggerDisplay("{Name}: {Value}")]
  public class Einstellung : IEquatable<Einstellung>
  {
    public Guid ID { get; set; }
    public DateTime? LastDateChanged { get; set; }
    public string Name { get; set; }
    public string Value { get; set; }

    #region IEquatable<Einstellung> Members

    public bool Equals(Einstellung other)
    {
      if (other == null)
        return false;
      if (ReferenceEquals(this, other))
        return true;
      return ID.Equals(other.ID);
    }

    public override bool Equals(Object obj)
    {
      if (obj == null) return false;
      if (ReferenceEquals(this, obj))
        return true;
      // The exact type check keeps a derived instance from ever equaling a base instance with the
      // same ID.
      if (obj.GetType() != GetType())
        return false;
      return Equals((Einstellung) obj);
    }

    public override int GetHashCode()
    {
      return ID.GetHashCode();
    }

    #endregion
  }
}
