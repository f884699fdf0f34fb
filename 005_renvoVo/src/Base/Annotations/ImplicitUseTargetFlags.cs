//jb-annotations-start
using System;

namespace renvoVo.Base.Annotations
{
	[Flags]
	public enum ImplicitUseTargetFlags
	{
		/// <summary>
		/// Refers to Itself, which is declared below it, so Default equals 1.
		/// </summary>
		Default = Itself,
		Itself = 1,

		/// <summary>Members of entity marked with attribute are considered used</summary>
		Members = 2,

		/// <summary>
		/// Equals 3, covering the marked entity and its members.
		/// </summary>
		WithMembers = Itself | Members
	}
}
//jb-annotations-end
