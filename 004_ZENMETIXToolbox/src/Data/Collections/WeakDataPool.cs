/*
 * Maps keys to weakly referenced objects in a SortedList guarded by one lock, so stored objects
 * can still be garbage-collected. Has and Get treat an entry whose object was collected as absent.
 * Get also deletes such an entry when it meets one, and Cleanup sweeps all of them at once. Add
 * overwrites existing keys, and Remove and Clear always report true.
 */
using System;
using System.Collections.Generic;

using ZENMETIX.Toolbox.Data.Values;
using ZENMETIX.Toolbox.Data.Extensions.NonGeneric;

namespace ZENMETIX.Toolbox.Data.Collections {
    /// <summary>
    /// This class implements a simple key value based datapool backend 
    /// that encapsulates the data within a thread-safe wrapper that 
    /// uses weak references to automatically clean up invalid references 
    /// </summary>
    /// <typeparam name="TKv">key data type</typeparam>
    /// <typeparam name="TVv">container data type</typeparam>
    /// <remarks>this class uses a generic based sortedList to provide fast but Thread safe backend access</remarks>
    public class WeakDataPool<TKv, TVv> where TKv : IComparable where TVv : class {
        #region private data Member

        /// <summary>
        /// lock object to make access to the data list thread-safe
        /// </summary>
        protected readonly object mLockObject_;

        /// <summary>
        /// reference list from within the properties are read
        /// </summary>
        protected readonly SortedList<TKv, WeakReference> mRefList_;

        #endregion

        /// <summary>
        /// constructor
        /// </summary>
        public WeakDataPool() {
            mLockObject_ = new object();
            mRefList_ = new SortedList<TKv, WeakReference>();
        }

        /// <summary>
        /// add command to touch an object into the pool with a given ID
        /// </summary>
        /// <param name="key">key to use for the object</param>
        /// <param name="obj">value to be stored within the pool</param>
        /// <returns>true in case operation was successful, false otherwise</returns>
        public bool Add(TKv key, TVv obj) {
            lock (mLockObject_) {
                // An existing key gets a new WeakReference, so the previous object can no longer
                // be reached through the pool.
                mRefList_[key] = new WeakReference(obj);
                return true;
            }
        }

        /// <summary>
        /// thread-safe query whether a datapool contains a value for a given key
        /// </summary>
        /// <param name="key">key to be located</param>
        /// <returns>true in case an object is assigned to the key, false otherwise</returns>
        public bool Has(TKv key) {
            lock (mLockObject_) {
                // A key whose object has been collected counts as absent, but Has does not remove
                // it.
                return mRefList_.ContainsKey(key) && mRefList_[key].Target != null;

            }
        }

        /// <summary>
        /// Removes the object wo's reference is present at key from the datapool thread safe
        /// </summary>
        /// <param name="key">key to be searched for</param>
        /// <returns>true in case the key is canceled reference was removed / not present false otherwise</returns>
        public bool Remove(TKv key) {
            lock (mLockObject_) {
                if (mRefList_.ContainsKey(key)) {
                    // The result is true whether or not the key was present.
                    mRefList_.Remove(key);
                }

                return true;
            }
        }

        /// <summary>
        /// Int getter method that retrieves the value by its key
        /// </summary>
        /// <param name="key">key value reference to the value</param>
        /// <returns>reference to the object with the corresponding key or an empty atom if not found or the weak reference is corrupt</returns> 
        public Atom<TVv> Get(TKv key) {
            lock (mLockObject_) {
                if (mRefList_.ContainsKey(key)) {
                    // weak reference may have become invalid - check for it
                    var returnValue = (TVv) mRefList_[key].Target;

                    // Target was read once into a local, which keeps the object alive from the
                    // null test until it is wrapped. A collected entry is removed on the spot, and
                    // the call falls through to an empty Atom.
                    if (returnValue == null) {
                        mRefList_.Remove(key);
                    } else {
                        return new Atom<TVv> {Value = returnValue};
                    }
                }
            }
            // Missing keys and collected keys both produce a new Atom with no value assigned.
            return new Atom<TVv>();
        }

        /// <summary>
        /// cleanup function
        /// </summary>
        /// <remarks>iterates over the current list and removes all weak references that have become invalid</remarks>
        public void Cleanup() {
            lock(mLockObject_) {
                // Keys are gathered first and removed in a second loop, because a SortedList
                // cannot be changed while it is being enumerated.
                var invalidReferences = new List<TKv>();
                foreach (var weakReference in mRefList_) {
                    if(weakReference.Value.Target == null) {
                        invalidReferences.Add(weakReference.Key);
                    }
                }
                foreach (var key in invalidReferences) {
                    mRefList_.Remove(key);
                }
            }
        }


        /// <summary>
        /// Clears the data pool
        /// </summary>
        /// <returns>true in case of success false otherwise</returns>
        public bool Clear() {
            lock (mLockObject_) {
                mRefList_.Clear();

                return true;
            }
        }
    }
}
