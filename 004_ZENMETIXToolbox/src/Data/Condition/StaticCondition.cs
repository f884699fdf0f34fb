/*
 * Returns the fixed Result for every value, ignoring what the value is.
 */
namespace ZENMETIX.Toolbox.Data.Condition
{
    public class StaticCondition<TV> : ConditionBase<TV>
    {
        public StaticCondition(bool res) { Result = res; }

        public bool Result { get; set; }

        public override bool Match(TV valueToMatch) { return Result; }
    }
}
