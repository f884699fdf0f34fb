//jb-annotations-start
using System;

namespace renvoVo.Base.Annotations
{
	/// <summary>
	/// Specify how symbol (class, method, property, and so on) is used by code
	/// </summary>
	[Flags]
	public enum ImplicitUseKindFlags
	{
		/// <summary>
		/// Combines 1, 2 and 4 into 7. It leaves out InstantiatedNoFixedConstructorSignature (8),
		/// so a value of Default tested with HasFlag for that member returns false. Being a Flags
		/// enum, values can be combined, for example Access | Assign = 3.
		/// </summary>
		Default = Access | Assign | InstantiatedWithFixedConstructorSignature,

		/// <summary>Only entity marked with attribute considered used</summary>
		Access = 1,

		/// <summary> Indicates implicit assignment to a member </summary>
		Assign = 2,

		/// <summary>
		/// Indicates implicit instantiation of a type with fixed constructor signature.
		/// That means any unused constructor parameters won't be reported as such.
		/// </summary>
		InstantiatedWithFixedConstructorSignature = 4,

		/// <summary>Indicates implicit instantiation of a type</summary>
		InstantiatedNoFixedConstructorSignature = 8
	}
}
//jb-annotations-end
