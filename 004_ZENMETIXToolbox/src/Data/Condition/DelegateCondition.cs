/*
 * Lets a caller-supplied delegate decide a match: Match packs the value and the stored Pattern
 * into one tuple and returns the delegate's answer.
 */
using ZENMETIX.Toolbox.Base.Delegates;
using System;

namespace ZENMETIX.Toolbox.Data.Condition
{
    public class DelegateCondition<TV, TP> : ConditionBase<TV>
    {
        public TP Pattern { get; set; }

        public GenericDelegate<bool, Tuple<TV, TP>> ConditionDelegate { get; set; }

        public DelegateCondition(GenericDelegate<bool, Tuple<TV, TP>> conditionDelegate, TP pattern)
        {
            Pattern              = pattern;
            ConditionDelegate = conditionDelegate;
        }

        public override bool Match(TV valueToMatch)
        {
            // ConditionDelegate must be set before Match is called, because it is invoked without
            // a null check.
            return ConditionDelegate(new Tuple<TV, TP>(valueToMatch, Pattern));
        }
    }



}
