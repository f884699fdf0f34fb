/*
 * Tests collection, numeric, bit, date, drawing and reflection extension methods by checking small
 * worked values.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Xunit;
using ZENMETIX.Toolbox.Data.Extensions;

namespace ZENMETIX.Toolbox.Tests
{
    /// <summary>
    /// Collection, math, date and reflection extensions
    /// </summary>
    public class ExtensionTests
    {
        [Fact]
        public void WorksOnCollections()
        {
            // AddElements returns the list itself, so its result can be asserted and reused
            // directly.
            var list = new List<int> { 1 }.AddElements(2, 3);
            Assert.Equal(new[] { 1, 2, 3 }, list);
            Assert.True(list.ContainsOneOfThem(9, 3));
            Assert.False(list.ContainsAllOfThem(1, 9));
            Assert.Equal(3, list.GetLast());
            // The longest fitting candidate wins: "abc" beats "ab" as a prefix, and ".txt" beats
            // "txt" as a suffix.
            Assert.Equal("abc", "abcdef".BestMatching(new[] { "ab", "abc", "x" }));
            Assert.Equal(".txt", "report.txt".BestMatchingEnd(new[] { "txt", ".txt" }));

            // Clone returns a separate list, so adding to the copy leaves the original at three
            // items.
            var clone = list.Clone();
            clone.Add(4);
            Assert.Equal(3, list.Count);
        }

        [Fact]
        public void ComparesAndSetsBits()
        {
            Assert.True(5.Between(1, 10));
            // ToRange clamps 15 to the upper bound 10. SetBit at index 0 turns 4 (binary 100) into
            // 5 (binary 101), and both the false overload and ClearBit turn 5 back into 4.
            Assert.Equal(10, 15.ToRange(1, 10));
            Assert.Equal(7, 3.Max(7));
            Assert.Equal(5, 4.SetBit((ushort)0));
            Assert.Equal(4, 5.SetBit(false, (ushort)0));
            Assert.Equal(4, 5.ClearBit((ushort)0));
            Assert.True(4.GetBit((ushort)2));
            // The tuple range includes its upper bound, 5. CalculatePercentages gives 50 * 50 /
            // 100 = 25.0.
            Assert.True(Tuple.Create(1, 5).InRange(5));
            Assert.Equal(25.0, 50.0.CalculatePercentages(50));
        }

        [Fact]
        public void ReplacesDateAndTimeSections()
        {
            var date = new DateTime(2026, 12, 18, 0, 0, 0);
            // ReplaceTimeSection keeps the date and sets the time of day to 13:30.
            Assert.Equal(new DateTime(2026, 12, 18, 13, 30, 0), date.ReplaceTimeSection(new TimeSpan(13, 30, 0)));
            Assert.Equal(4, date.WeekDayOffset(DayOfWeek.Monday));
            // Expand returns the bounding box of both rectangles, (0,0,20,20). SetColorValueGreen
            // changes only the green channel.
            Assert.Equal(new Rectangle(0, 0, 20, 20), new Rectangle(0, 0, 10, 10).Expand(new Rectangle(10, 10, 10, 10)));
            Assert.Equal(Color.FromArgb(255, 1, 9, 3), Color.FromArgb(255, 1, 2, 3).SetColorValueGreen(9));
        }

        /// <summary>
        /// A serializable node type with a recursive child list, used to give DeepClone a tree to
        /// copy.
        /// </summary>
        [Serializable]
        public class Node
        {
            public string Name;
            public List<Node> Children = new List<Node>();
        }

        [Fact]
        public void ClonesAndReflectsObjects()
        {
            var tree = new Node { Name = "root" };
            tree.Children.Add(new Node { Name = "child" });

            // DeepClone copies nested nodes too, so renaming the copy's child leaves the original
            // child unchanged.
            var copy = (Node)tree.DeepClone();
            copy.Children[0].Name = "changed";

            Assert.Equal("child", tree.Children[0].Name);
            // Equal but distinct objects stay distinct in the copy
            var versions = (List<Version>)new List<Version> { new Version(1, 0), new Version(1, 0) }.DeepClone();
            Assert.NotSame(versions[0], versions[1]);
            // GetGenericType yields the type argument, which is int for List<int>.
            Assert.Equal(typeof(int), typeof(List<int>).GetGenericType());
            Assert.NotNull(typeof(ExtensionTests).GetMethod(nameof(ClonesAndReflectsObjects)).GetCustomAttributes(typeof(FactAttribute), false).FirstOrDefault());
        }
    }
}
