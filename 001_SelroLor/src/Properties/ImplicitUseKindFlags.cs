using System;

namespace SelroLor.Properties
{
    /// <summary>
    /// Literal defining what kind of usage is marked to control unused symbol inspection. 
    /// </summary>
    [Flags]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1717:OnlyFlagsEnumsShouldHavePluralNames", Justification = "JetBrains ReSharper")]
    public enum ImplicitUseKindFlags
    {
        /// <summary>
        /// Default combines Access, Assign and InstantiatedWithFixedConstructorSignature, 1 | 2 | 4
        /// giving 7, and leaves out InstantiatedNoFixedConstructorSignature (8). An enum member may
        /// refer to members declared after it, so this order is valid.
        /// </summary>
        Default = Access | Assign | InstantiatedWithFixedConstructorSignature,
        /// <summary>
        /// Only entity marked with attribute considered used.
        /// </summary>
        Access = 1,
        /// <summary>
        /// Indicates implicit assignment to a member.
        /// </summary>
        Assign = 2,
        /// <summary>
        /// Indicates implicit instantiation (e.g. using dependency injection or reflection) of a class by using constructor with specified signature.
        /// </summary>
        InstantiatedWithFixedConstructorSignature = 4,
        /// <summary>
        /// Indicates implicit instantiation of a class with any constructor 
        /// </summary>
        InstantiatedNoFixedConstructorSignature = 8
    }
}
