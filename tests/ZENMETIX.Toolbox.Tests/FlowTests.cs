/*
 * Tests composable conditions (delegate, static, negated and list conditions joined by And/Or),
 * conditional and wrapped invocation, and the string excluder's case handling.
 */
using System;
using System.Collections.Generic;
using Xunit;
using ZENMETIX.Toolbox.Data.Condition;
using ZENMETIX.Toolbox.Data.Extensions;
using ZENMETIX.Toolbox.Data.Flow;

namespace ZENMETIX.Toolbox.Tests
{
    /// <summary>
    /// Conditions and flow helpers
    /// </summary>
    public class FlowTests
    {
        [Fact]
        public void CombinesConditions()
        {
            // The predicate receives a pair: the tested value, and the stored argument "a".
            var startsWithA = new DelegateCondition<string, string>(pair => pair.Item1.StartsWith(pair.Item2), "a");
            var any = new ListCondition<string>(EnumOperation.Or);
            any.Conditions.Add(new StaticCondition<string>(false));
            any.Conditions.Add(startsWithA);
            var all = new ListCondition<string>(EnumOperation.And);
            all.Conditions.Add(startsWithA);
            all.Conditions.Add(new NotCondition<string>(new StaticCondition<string>(false)));

            // Or needs one matching child and And needs all of them; the negated false counts as
            // true. Adding a false child breaks the And. An empty Or list still matches.
            Assert.True(any.Match("abc"));
            Assert.False(any.Match("xyz"));
            Assert.True(all.Match("abc"));
            all.Conditions.Add(new StaticCondition<string>(false));
            Assert.False(all.Match("abc"));
            Assert.True(new ListCondition<string>(EnumOperation.Or).Match("x"));
        }

        [Fact]
        public void InvokesOnlyWhenTheConditionHolds()
        {
            var calls = new List<string>();
            // The action is skipped when the condition returns false or throws, and runs when the
            // condition is null. Around with a null last step runs only the first two.
            ConditionalInvoke.Invoke(() => false, () => calls.Add("no"));
            ConditionalInvoke.Invoke(() => throw new InvalidOperationException(), () => calls.Add("thrown"));
            ConditionalInvoke.Invoke(null, () => calls.Add("null"));
            ConditionalInvoke.Around(() => calls.Add("before"), () => calls.Add("body"), null);

            Assert.Equal(new[] { "null", "before", "body" }, calls);
            // The function form returns default 0 when skipped. Around<int> runs its steps in
            // order: (1 + 1) = 2, 2 * 3 = 6, 6 * 2 = 12.
            Assert.Equal(0, ConditionalInvoke.Invoke(() => false, () => 5));
            Assert.Equal(12, ConditionalInvoke.Around<int>(v => v + 1, v => v * 3, v => v * 2, 1));
            Assert.Equal(4, DispatchExtension.Dispatch(() => 4));
        }

        [Fact]
        public void ExcludesListedStrings()
        {
            // false makes matching case-insensitive, so "TEMP" is excluded. Setting MatchCase to
            // true then requires the exact case.
            var excluder = new StringExcluder(new List<string> { "Temp" }, false);
            Assert.True(excluder.Exclude("TEMP"));
            excluder.MatchCase = true;
            Assert.False(excluder.Exclude("TEMP"));
            Assert.True(excluder.Exclude("Temp"));
        }
    }
}
