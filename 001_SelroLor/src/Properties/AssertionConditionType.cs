/*
 * Condition kinds numbered 0 to 3 for JetBrains annotation attributes; the using directive serves
 * only the SuppressMessage attribute.
 */
using System.Diagnostics.CodeAnalysis;

namespace SelroLor.Properties
{
    /// <summary>
    /// JetBrains ReSharper "Contract" attribute.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1717:OnlyFlagsEnumsShouldHavePluralNames", Justification = "ReSharper")]
    public enum AssertionConditionType
    {
        IS_TRUE = 0,
        IS_FALSE = 1,
        IS_NULL = 2,
        IS_NOT_NULL = 3
    }
}
