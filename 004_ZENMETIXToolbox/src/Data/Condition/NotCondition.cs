/*
 * Inverts the result of a wrapped condition; with no wrapped condition set, it matches everything
 * and returns true.
 */
namespace ZENMETIX.Toolbox.Data.Condition
{
    public class NotCondition<TV> : ConditionBase<TV>
    {
        public NotCondition(ConditionBase<TV> input) { Input = input; }

        public ConditionBase<TV> Input { get; set; }

        public override bool Match(TV valueToMatch)
        {
            if (Input == null) { return true; }

            return !Input.Match(valueToMatch);
        }
    }
}
