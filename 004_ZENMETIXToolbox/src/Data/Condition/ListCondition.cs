/*
 * Combines child conditions with And or Or, stopping at the first result that settles the outcome;
 * an empty list matches every value.
 */
using ZENMETIX.Toolbox.Data.Extensions;
using System.Collections.Generic;

namespace ZENMETIX.Toolbox.Data.Condition
{
    public class ListCondition<TV> : ConditionBase<TV>
    {
        public List<ConditionBase<TV>> Conditions { get; private set; }

        public EnumOperation Operation { get; set; }

        public ListCondition(EnumOperation operation)
        {
            Operation  = operation;
            Conditions = new List<ConditionBase<TV>>();
        }

        public override bool Match(TV valueToMatch)
        {
            if (Conditions.Count < 1) { return true; }

            foreach (var condition in Conditions)
            {
                if (condition.Match(valueToMatch))
                {
                    if (Operation == EnumOperation.Or) { return true; }
                }
                else
                {
                    if (Operation == EnumOperation.And) { return false; }
                }
            }

            // Reaching this line means there was no early exit. Under And every child matched, so
            // the result is true; under Or, or any other operation, the result is false. Example:
            // Or over [false, false] gives false.
            return Operation == EnumOperation.And;
        }

    }

}
