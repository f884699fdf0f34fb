/*
 * Keeps weak references to objects in a list guarded by one lock, so the list itself never keeps
 * an object alive. Add wraps each object in a new WeakReference. Has, Remove, GetList and ForEach
 * read Target and compare or skip entries whose object has been collected. Collected entries are
 * not pruned automatically: they stay in mRefList_ until Remove(null) or Clear drops them.
 */
using System;
using System.Collections.Generic;

using ZENMETIX.Toolbox.Data.Extensions.NonGeneric;

namespace ZENMETIX.Toolbox.Data.Collections {
    /// <summary>
    /// Generic datastructure that encapsulates the basic List interface in line with Thread-Safety and weak referencing system
    /// </summary>
    /// <typeparam name="TVv">container data type</typeparam>
    public class WeakDataList<TVv> where TVv : class {
        #region private data member

        /// <summary>
        /// object used to synchronize the pool for thread-safety
        /// </summary>
        protected readonly object mLockObject_;

        /// <summary>
        /// reference list that contains the data entries from the pool
        /// </summary>
        protected readonly List<WeakReference> mRefList_;
        #endregion

        /// <summary>
        /// constructor
        /// </summary>
        public WeakDataList() {
            mLockObject_ = new object();
            mRefList_ = new List<WeakReference>();
        }

        /// <summary>
        /// thread-safe Add method to touch in new values to the datapool
        /// </summary>
        /// <param name="obj">value to be stored within the pool</param>
        /// <returns>true in case the value could be registered false otherwise</returns>
        public bool Add(TVv obj) {
            lock (mLockObject_) {
                // Every call adds a new entry, so an object added twice is stored twice.
                mRefList_.Add(new WeakReference(obj));
                return true;
            }
        }

        /// <summary>
        /// thread safe query whether a given entry is present or not
        /// </summary>
        /// <param name="obj">value that should be checked for</param>
        /// <returns>true in case the value is found false otherwise</returns>
        public bool Has(TVv obj) {
            lock (mLockObject_) {
                foreach (var refObj in mRefList_) {
                    // Target is compared by reference. Has(null) is true as soon as any entry's
                    // object has been collected.
                    if (refObj.Target == obj) {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// thread-safe method to removes an entry from the data-pool
        /// </summary>
        /// <param name="obj">value to removed from the data pull</param>
        /// <returns>true in case the value could be removed false otherwise</returns>
        /// <remarks>this method is Thread-Safe</remarks>
        public bool Remove(TVv obj) {
            lock (mLockObject_) {
                // Matches are gathered first and removed afterwards, because removing from
                // mRefList_ while enumerating it throws InvalidOperationException. Every entry for
                // the object is removed, not only the first.
                var objsToRemove = new List<WeakReference>();
                foreach (var refObj in mRefList_) {
                    if (refObj.Target == obj) {
                        objsToRemove.Add(refObj);
                    }
                }
                foreach (var weakRef in objsToRemove) {
                    mRefList_.Remove(weakRef);
                }
                return true;
            }
        }

        /// <summary>
        /// thread-safe method to request the pool in form of a list object - side-effect free
        /// </summary>
        /// <returns>list of items present with the pool</returns>
        public List<TVv> GetList() {
            lock (mLockObject_) {
                var retValue = new List<TVv>();
                foreach (var weakRef in mRefList_) {
                    // Only live targets are returned. The returned List is built here and holds
                    // strong references to its items for as long as the caller keeps it.
                    if (weakRef.Target != null) {
                        retValue.Add((TVv) weakRef.Target);
                    }
                }
                return retValue;
            }
        }

        /// <summary>
        /// performs the action passed during call on the datastream - actions are performed on a thread-save manner
        /// </summary>
        /// <param name="action">action delegate to be executed e.g. closures</param>
        public void ForEach(Action<TVv> action) {
            // ReSharper disable once InconsistentlySynchronizedField
            lock(mLockObject_) {
                // action runs while the lock is held, so other threads calling any member of this
                // list wait until every item has been visited, and collected entries are skipped.
                // An action that calls Add, Remove or Clear on this same list changes mRefList_
                // during the loop, which then throws InvalidOperationException.
                foreach (var weakObj in mRefList_) {
                    if (weakObj.Target != null) {
                        action((TVv) weakObj.Target);
                    }
                }
            }
        }
        
        /// <summary>
        /// thread-safe method to clear the pool
        /// </summary>
        /// <returns>true in case the operation was successful false otherwise</returns>
        public bool Clear() {
            lock (mLockObject_) {
                mRefList_.Clear();

                return true;
            }
        }
    }
}
