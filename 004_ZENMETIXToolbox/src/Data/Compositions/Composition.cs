/*
 * Holds at most one component per concrete type, in a sorted list keyed by the type's name string
 * and created on the first add. Every member takes the same lock, so adds, lookups and removes
 * from several threads do not interleave. Adding keys by the object's runtime type, but lookups
 * key by the generic argument, so a component is found only through its exact type and not through
 * a base class or interface.
 */
using ZENMETIX.Toolbox.Data.Extensions.NonGeneric;
using System.Collections.Generic;

namespace ZENMETIX.Toolbox.Data.Compositions
{
    public class Composition<T> : Base.ObjectBase where T : class
    {
        protected object mComponentsLock_ = new object();
        /// <summary>
        /// Null until the first successful add, and null again after ClearComponents; every member
        /// checks for that.
        /// </summary>
        protected SortedList<string, T> mComponents_;

        public bool ContainsComponent<TX>() where TX : T
        {
            lock (mComponentsLock_)
            {
                if (mComponents_ == null) { return false; }
                return mComponents_.ContainsKey(typeof(TX).ToString());
            }
        }

        public bool AddComponent(T extension)
        {
            lock (mComponentsLock_)
            {
                if (extension == null) { return false; }
                // An instance may not hold itself as a component.
                if (( object )extension == this) { return false; }
                if (mComponents_ == null) { mComponents_ = new SortedList<string, T>(); }
                var key = extension.GetType().ToString();
                if (mComponents_.ContainsKey(key)) { return false; }
                mComponents_[key] = extension;
                return true;
            }
        }

        public TX GetComponent<TX>() where TX : T
        {
            lock (mComponentsLock_)
            {
                if (mComponents_ == null) { return default(TX); }

                var  key = typeof(TX).ToString();
                mComponents_.TryGetValue(key, out var ls);
                // When the key is absent, ls stays null, so the caller gets null instead of an
                // exception.
                return (TX)ls;
            }
        }


        public bool RemoveComponent<TX>() where TX : T
        {
            lock (mComponentsLock_)
            {
                if (mComponents_ == null) { return false; }

                var key = typeof(TX).ToString();
                return mComponents_.Remove(key);
            }
        }

        public void ClearComponents()
        {
            lock (mComponentsLock_) { mComponents_ = null; }
        }
    }

}
