/*
 * Two flags enums describe what counts as used implicitly: which kinds of use apply, and whether
 * they cover the marked entity, its members or both. Each single value is a power of two, so
 * values combine with bitwise OR, and each Default is such a combination.
 */
namespace Zenmetix.Bms.Platform.WorkspaceConverter.ViewModel.Properties {
    using System;

    /// <summary>
    /// Indicates implicit assignment or usage of an entity
    /// </summary>
    [Flags]
    public enum ImplicitUseKindFlags
    {
        /// <summary>
        /// Default is 1 | 2 | 4 = 7, so it leaves out InstantiatedNoFixedConstructorSignature (8).
        /// </summary>
        Default = Access | Assign | InstantiatedWithFixedConstructorSignature,

        /// <summary>
        /// Only entity marked with attribute considered used
        /// </summary>
        Access = 1,

        /// <summary>
        /// Indicates implicit assignment to a member
        /// </summary>
        Assign = 2,

        /// <summary>
        /// For classes: Indicates implicit instantiation of a type with fixed constructor signature.
        /// For methods: Indicates implicit method invocation
        /// </summary>
        InstantiatedWithFixedConstructorSignature = 4,

        /// <summary>
        /// Indicates implicit instantiation of a type
        /// </summary>
        InstantiatedNoFixedConstructorSignature = 8,
    }

    /// <summary>
    /// Specify what is considered to be used implicitly
    /// </summary>
    [Flags]
    public enum ImplicitUseTargetFlags
    {
        /// <summary>
        /// Default equals Itself (1), and WithMembers is 1 | 2 = 3.
        /// </summary>
        Default = Itself,

        /// <summary>
        /// Entity marked with attribute is considered used
        /// </summary>
        Itself = 1,

        /// <summary>
        /// Members of entity marked with attribute are considered used
        /// </summary>
        Members = 2,

        /// <summary>
        /// Entity marked with attribute and all its members considered used
        /// </summary>
        WithMembers = Itself | Members
    }
}
