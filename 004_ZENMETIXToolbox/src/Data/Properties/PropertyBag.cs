/*
 * Stores typed properties in a sorted list keyed by name, with lookup by name or id, key-filtered
 * search and per-property cloning. Both setters skip keys that HasData rejects. SetPropertyForName
 * lets a property sit under a key different from its own Name.
 */
namespace ZENMETIX.Toolbox.Data.Properties
{
    using System.Collections.Generic;
    using Clones;
    using Extensions;

    public class PropertyBag<T> : ICloneable<PropertyBag<T>>
    {
        public delegate bool SearchDelegate(string key);

        protected SortedList<string, Property<T>> mPropList_ = new SortedList<string, Property<T>>();

        public SortedList<string, Property<T>> Props => mPropList_;

        public PropertyBag<T> Clone()
        {
            var res = new PropertyBag<T>();

            // Each property is cloned, so the copy's property objects are independent even though
            // their values follow Property.Clone.
            mPropList_.ForEach_Safe(p =>
            {
                res.mPropList_[p.Key] = p.Value.Clone();
            });

            return res;
        }

        public void Clear()
        {
            mPropList_.Clear();
        }

        /// <summary>
        /// Returns a new list holding the same property objects, so changes to them show in the
        /// bag; a null delegate yields an empty list.
        /// </summary>
        public SortedList<string, Property<T>> Search(SearchDelegate searchDelegate)
        {
            var res = new SortedList<string, Property<T>>();

            if (searchDelegate != null)
            {
                foreach (var p in mPropList_)
                {
                    if (searchDelegate(p.Key))
                    {
                        res[p.Key] = p.Value;
                    }
                }
            }

            return res;
        }

        public bool Contains(params string[] names)
        {
            // A null names array gives false instead of throwing.
            return names != null && mPropList_.Keys.ContainsAllOfThem(names);
        }

        public Property<T> GetPropertyWithId(long id)
        {
            // Linear scan in key order; if several properties share an id, for example the default
            // -1, the first by name wins.
            foreach (var prop in mPropList_.Values)
            {
                if (prop.Id == id)
                {
                    return prop;
                }
            }

            return null;
        }

        public Property<T> GetPropertyForName(string name)
        {
            if (mPropList_.ContainsKey(name))
            {
                return mPropList_[name];
            }

            return null;
        }

        public void SetProperty(Property<T> prop)
        {
            // Keyed by the property's own Name, and an existing entry under that name is replaced.
            if (prop.Name.HasData())
            {
                mPropList_[prop.Name] = prop;
            }
        }

        public void SetPropertyForName(string name, Property<T> prop)
        {
            // The key need not equal prop.Name, so a later GetPropertyForName(prop.Name) may not
            // find this property.
            if (name.HasData())
            {
                mPropList_[name] = prop;
            }
        }
    }

    public class PropertyBagGeneric : PropertyBag<object>
    {
    }
}
