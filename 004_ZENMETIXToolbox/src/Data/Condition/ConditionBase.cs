/*
 * Root of the condition types: each subclass decides in Match whether a value passes.
 */
using ZENMETIX.Toolbox.Base;

namespace ZENMETIX.Toolbox.Data.Condition
{
    public abstract class ConditionBase<T> : ObjectBase
    {
        public abstract bool Match(T valueToMatch);
    }

}
