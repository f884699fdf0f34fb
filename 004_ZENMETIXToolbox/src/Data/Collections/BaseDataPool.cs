/*
 * Holds keyed object references in a SortedList guarded by one lock, so keys stay in ascending
 * order and each call is atomic with respect to the others. Add inserts or overwrites, and Has and
 * Remove test for and drop a key. Get wraps a found value in a new Atom and returns an Atom with
 * no value assigned for a missing key. GetDataList passes the values through Clone while the lock
 * is held. Remove and Clear always report true.
 */
using System.Collections.Generic;

using ZENMETIX.Toolbox.Data.Extensions;
using ZENMETIX.Toolbox.Data.Values;

namespace ZENMETIX.Toolbox.Data.Collections {
    /// <summary>
    /// This class implements a simple string based value based datapool backend 
    /// that encapsulates the data within a thread-safe wrapper
    /// </summary>
    /// <typeparam name="TKey">key data type</typeparam>
    /// <typeparam name="TValue">container data type</typeparam>
    /// <remarks>this class uses a string based sortedList to provide fast but Thread safe backend access</remarks>
    public class BaseDataPool<TKey,TValue> where TKey : System.IComparable where TValue : class {
        #region private data Member

        /// <summary>
        /// lock object to make access to the data list thread-safe
        /// </summary>
        protected readonly object mLockObject_;

        /// <summary>
        /// reference list from within the properties are read
        /// </summary>
        protected readonly SortedList<TKey, TValue> mRefList_;

        #endregion

        /// <summary>
        /// constructor
        /// </summary>
        public BaseDataPool() {
            mLockObject_ = new object();
            mRefList_ = new SortedList<TKey, TValue>();
        }

        /// <summary>
        /// add command to touch an object into the pool with a given ID
        /// </summary>
        /// <param name="key">key to use for the object</param>
        /// <param name="obj">value to be stored within the pool</param>
        /// <returns>true in case operation was successful, false otherwise</returns>
        public bool Add(TKey key, TValue obj) {
            lock (mLockObject_) {
                // The indexer inserts a new key or replaces the value of an existing one, so
                // adding twice with the same key keeps only the last object. A null key throws
                // ArgumentNullException from the SortedList.
                mRefList_[key] = obj;

                return true;
            }
        } 

        /// <summary>
        /// thread-safe query whether the datapool contains a value for a given key
        /// </summary>
        /// <param name="key">key to be located</param>
        /// <returns>true in case the key is present, false otherwise</returns>
        public bool Has(TKey key) {
            lock (mLockObject_) {
                return mRefList_.ContainsKey(key);
            }
        }

        /// <summary>
        /// Removes the object wo's reference is present at key from the datapool thread safe
        /// </summary>
        /// <param name="key">key to be searched for</param>
        /// <returns>true in case the key is canceled reference was removed / not present false otherwise</returns>
        public bool Remove(TKey key) {
            lock (mLockObject_) {
                // The result is true whether the key existed or not, so callers cannot learn from
                // it whether anything was removed.
                if (mRefList_.ContainsKey(key)) {
                    mRefList_.Remove(key);
                }

                return true;
            }
        }

        /// <summary>
        /// Int getter method that retrieves the value by its key
        /// </summary>
        /// <param name="key">key value reference to the value</param>
        /// <returns>reference to the object with the corresponding key / empty reference</returns> 
        public Atom<TValue> Get(TKey key) {
            lock (mLockObject_) {
                // The check and the read happen under the same lock, so no other thread can remove
                // the key between them. A stored null produces an Atom whose Value was assigned
                // null.
                if (mRefList_.ContainsKey(key)) {
                    var a = new Atom<TValue>();
                    a.Value = mRefList_[key];

                    return a;
                }
            }
            // A missing key reaches this line after the lock is released and returns a fresh Atom
            // with no value assigned.
            return new Atom<TValue>();
        }


        /// <summary>
        /// returns the whole datalist as an iterator - thread safe
        /// </summary>
        /// <returns>iterator with all the current value members</returns>
        public IEnumerable<TValue> GetDataList() {
            lock (mLockObject_) {
                // Values is a live view of the SortedList, which is why it goes through Clone
                // before the lock is released.
                return mRefList_.Values.Clone();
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
