//jb-annotations-start

namespace renvoVo.Base.Annotations
{
	/// <summary>
	/// Specifies the condition for a value
	/// </summary>
	public enum AssertionConditionType
	{
		/// <summary>
		/// Values are set explicitly, so reordering the members keeps their numbers.
		/// </summary>
		IS_TRUE = 0,

		IS_FALSE = 1,

		IS_NULL = 2,

		IS_NOT_NULL = 3,
	}
}
//jb-annotations-end
