/*
 * Keeps a list of object references behind a single lock, so Add, Has, Remove, GetList and Clear
 * can be called from several threads. Every member holds mLockObject_ for its whole operation.
 * GetList hands out the result of Clone on the inner list, so callers never enumerate mRefList_
 * outside the lock. Entries may repeat, membership is tested by reference identity, and Add,
 * Remove and Clear always return true.
 */
using System.Collections.Generic;

using ZENMETIX.Toolbox.Data.Extensions;

namespace ZENMETIX.Toolbox.Data.Collections {
    /// <summary>
    /// Generic datastructure that encapsulates the basic List interface in line with Thread-Safety
    /// </summary>
    /// <typeparam name="TVv">container data type</typeparam>
    public class DataList<TVv> where TVv : class {
        #region private data member

        /// <summary>
        /// object used to synchronize the pool for thread-safety
        /// </summary>
        protected readonly object mLockObject_;

        /// <summary>
        /// reference list that contains the data entries from the pool
        /// </summary>
        protected readonly List<TVv> mRefList_;
        #endregion

        /// <summary>
        /// constructor
        /// </summary>
        public DataList() {
            mLockObject_ = new object();
            mRefList_ = new List<TVv>();
        }

        /// <summary>
        /// thread-safe Add method to touch in new values to the datapool
        /// </summary>
        /// <param name="obj">value to be stored within the pool</param>
        /// <returns>true in case the value could be registered false otherwise</returns>
        public bool Add(TVv obj) {
            // Duplicates and null are accepted, so the same reference can be stored several times.
            lock (mLockObject_) {
                mRefList_.Add(obj);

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
                foreach (var data in mRefList_) {
                    // With TVv constrained to class, == compares references, so an equal but
                    // distinct object is not found.
                    if (data == obj) {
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
                // Only the first matching entry is removed. The loop breaks right after Remove
                // because enumerating a List after changing it throws InvalidOperationException.
                // The method returns true whether or not anything was found.
                foreach (var data in mRefList_) {
                    if (data == obj) {
                        mRefList_.Remove(data);
                        break;
                    }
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
                var retValue = mRefList_.Clone();

                return retValue; // clone is performed to protect the contents of the pool
            }
        }


        /// <summary>
        /// Performs a cleanup - currently nothing to do
        /// </summary>
        public void Cleanup() {
        }

        /// <summary>
        /// thread-safe method to clear the pool
        /// </summary>
        /// <returns>true in case the operation was successful false otherwise</returns>
        public bool Clear() {
            lock(mLockObject_) {
                mRefList_.Clear(); // clear contents / remove reference

                return true;
            }
        }
    }
}
