/*
 * Exercises the data containers: value meta info with a range and select and enum lists, a keyed
 * pool, a list, trees with path lookup, property bags, compositions and a prefix mapping. Each
 * test builds its own instances, so tests share no state.
 */
using System.Linq;
using Xunit;
using ZENMETIX.Toolbox.Data;
using ZENMETIX.Toolbox.Data.Collections;
using ZENMETIX.Toolbox.Data.Compositions;
using ZENMETIX.Toolbox.Data.Properties;
using ZENMETIX.Toolbox.Data.Values;

namespace ZENMETIX.Toolbox.Tests
{
    /// <summary>
    /// Thread-safe containers and value holders
    /// </summary>
    public class ContainerTests
    {
        [Fact]
        public void CountsTheParsedSelectAndEnumValues()
        {
            var info = new ValueMetaInfo { Minimum = 0, Maximum = 10 };
            // The maximum is inclusive, so 10 is in range and 11 is not.
            Assert.True(info.IsInRange(10));
            Assert.False(info.IsInRange(11));

            Assert.Equal(3, info.ParseSelect("a,b,c"));
            // Without the second argument, a parse replaces the list; with true it appends. That
            // is why a, b and c are gone and d, e, f remain.
            Assert.Equal(1, info.ParseSelect("d"));
            Assert.Equal(2, info.ParseSelect("e,f", true));
            Assert.Equal(new[] { "d", "e", "f" }, info.SelectValues);

            Assert.Equal(2, info.ParseEnum("Off,On", "0,1"));
            // ParseEnum also replaces the list. After Auto/2 is parsed, Off is no longer known,
            // and its lookup returns null.
            Assert.Equal(1, info.ParseEnum("Auto", "2"));
            Assert.Equal(2, info.GetEnumValue<int>("Auto").Value);
            Assert.Null(info.GetEnumValue<int>("Off"));
        }

        [Fact]
        public void KeepsPoolsListsAndTrees()
        {
            var pool = new BaseDataPool<string, string>();
            Assert.True(pool.Add("k", "v"));
            Assert.True(pool.Has("k"));
            // Get returns a wrapper with HasValue and Value, and after Remove it holds no value.
            Assert.Equal("v", pool.Get("k").Value);
            Assert.True(pool.Remove("k"));
            Assert.False(pool.Get("k").HasValue);

            var list = new DataList<string>();
            list.Add("a");
            Assert.True(list.Has("a"));

            var tree = new Tree<string, int>();
            // With true, missing nodes along the path are created. With false, the lookup only
            // searches and returns null when a node is absent.
            var leaf = tree.Root.Get(new[] { "QualaTo", "XIO", "KNX" }, true);
            leaf.Value = 7;
            // Path lists the keys below the root down to this leaf.
            Assert.Equal(new[] { "QualaTo", "XIO", "KNX" }, leaf.Path());
            Assert.Equal(7, tree.Root.Get(new[] { "QualaTo", "XIO", "KNX" }, false).Value);
            Assert.Null(tree.Root.Get("Other", false));

            var root = new SearchableBranch();
            root.Get(new[] { "site", "building", "floor" }, true).Value = 3;
            Assert.Equal(3, root.Find("site", "building", "floor").Value.Value);
            // The search must match each level in turn, so skipping "building" fails.
            Assert.False(root.Find("site", "floor").Found);
        }

        private class SearchableBranch : TreeBranch<string, int>
        {
            /// <summary>
            /// Passing null gives a root branch without a parent.
            /// </summary>
            public SearchableBranch() : base(null)
            {
            }

            public Result Find(params string[] path) => Search(path, DefaultSearch);
        }

        [Fact]
        public void HoldsPropertiesAndComponents()
        {
            var bag = new PropertyBag<string>();
            bag.SetProperty(new Property<string>("Mode", "Auto", 4));
            Assert.True(bag.Contains("Mode"));
            Assert.Equal("Auto", bag.GetPropertyWithId(4).Value);
            var clone = bag.Clone();
            clone.GetPropertyForName("Mode").Value = "Manual";
            // Clone copies the properties themselves, so changing the clone leaves the original's
            // value as it was.
            Assert.Equal("Auto", bag.GetPropertyForName("Mode").Value);

            var composition = new Composition<object>();
            // Components are added, found and removed by their type.
            Assert.True(composition.AddComponent(new Tree<string, int>()));
            Assert.True(composition.ContainsComponent<Tree<string, int>>());
            Assert.True(composition.RemoveComponent<Tree<string, int>>());
            Assert.False(composition.ContainsComponent<Tree<string, int>>());
        }

        [Fact]
        public void MapsPathsToTheHeaviestLongestPrefix()
        {
            var mapping = new Mapping<string>();
            mapping.Add(new Mapping<string>.MappingEntry(@"QualaTo\", 1, "any"));
            mapping.Add(new Mapping<string>.MappingEntry(@"QualaTo\XIO\", 1, "xio"));
            mapping.Add(new Mapping<string>.MappingEntry(@"QualaTo\XIO\KNX\", 0, "knx"));

            // All three prefixes match. Weight is compared before length, so the XIO entry (weight
            // 1) beats the longer KNX entry (weight 0). Between the equal-weight entries, the
            // longer XIO prefix beats the shortest.
            Assert.Equal("xio", mapping.Match(@"QualaTo\XIO\KNX\GW", null).Tag);
            Assert.Equal("any", mapping.Match(@"QualaTo\Virtual", null).Tag);
            // The filter removes entries before matching, which leaves only the KNX entry.
            Assert.Equal("knx", mapping.Match(@"QualaTo\XIO\KNX\GW", entry => entry.Weight == 0).Tag);
            Assert.Null(mapping.Match("Other", null));
        }
    }
}
