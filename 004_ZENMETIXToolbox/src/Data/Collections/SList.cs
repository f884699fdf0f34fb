/*
 * Wraps a List<T> behind the IList<T> interface and adds Get, a lookup driven by a caller-supplied
 * FindElementDelegate instead of by index or equality. The delegate is fixed at construction and
 * is called with each element and a search pattern of type TKt until it returns true. All IList<T>
 * members forward directly to the backing list with no extra checks and no locking, so their
 * exceptions and equality rules are those of List<T>. Get is virtual, so subclasses can replace
 * the search and keep the storage.
 */
using System.Collections;
using System.Collections.Generic;

using ZENMETIX.Toolbox.Data.Values;

namespace ZENMETIX.Toolbox.Data.Collections {
    /// <summary>
    /// generic list implementaion based o9nt he standard list implementation of .NET with search capabilities 
    /// that rely onpluggable function is provided by the framework user
    /// </summary>
    /// <typeparam name="T">type of the list elements</typeparam>
    /// <typeparam name="TKt">lookup key data type</typeparam>
    public class SList<T, TKt> : IList<T> {
        /// <summary>
        /// Definition of the search delegate used for the search function
        /// the consumer of the data structure can plug a generic function
        /// that is executed on the data in the list in order to discover whether
        /// data is a match to the searchPattern. The function can use the TKt type
        /// as search pattern and or search key basis.
        /// </summary>
        public delegate bool FindElementDelegate(T elem, TKt searchPattern);

        /// <summary>
        /// backend list to be used for the fucntionality
        /// </summary>
        protected readonly List<T> mBackEnd_;

        /// <summary>
        /// function delegate that is called by the list when searching an element - consumer controled
        /// </summary>
        protected readonly FindElementDelegate mSearchMethod_;

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="searchMethod">the function to be used for plain searches in the module</param>
        public SList(FindElementDelegate searchMethod) {
            // searchMethod is stored as given. A null delegate goes unnoticed until Get meets its
            // first element and throws NullReferenceException.
            mBackEnd_ = new List<T>();
            mSearchMethod_ = searchMethod;
        }

        #region IList<T> Members

        /// <summary>
        /// Returns an enumerator that iterates through the SList.
        /// </summary>
        /// <returns>implementated from the IEnumerable interface</returns>
        public IEnumerator<T> GetEnumerator()
        {
            // This is the backing list's own enumerator, so adding or removing items during
            // enumeration throws InvalidOperationException.
            return mBackEnd_.GetEnumerator();
        }

        /// <summary>
        ///Returns an enumerator that iterates through the SList.
        /// </summary>
        /// <returns>non generic enumerator of the backend list</returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return mBackEnd_.GetEnumerator();
        }

        /// <summary>
        /// Add Function - please refer to .NET manual for details
        /// </summary>
        /// <param name="item">element to be added</param>
        public void Add(T item) {
            mBackEnd_.Add(item);
        }

        /// <summary>
        /// Clear the list - please refer to .NET manual for details
        /// </summary>
        public void Clear() {
            mBackEnd_.Clear();
        }

        /// <summary>
        /// list containment method - please refer to .NET manual for details
        /// </summary>
        /// <param name="item">element to be checked for listcontainment</param>
        /// <returns>true in case the element is contained in list false otherwise</returns>
        public bool Contains(T item) {
            // Contains, IndexOf and Remove use the default equality of T, not the search delegate.
            return mBackEnd_.Contains(item);
        }

        /// <summary>
        /// copy to array method - please refer to .NET manual for details
        /// </summary>
        /// <param name="array">array to be copied into</param>
        /// <param name="arrayIndex">starting index</param>
        public void CopyTo(T[] array, int arrayIndex) {
            mBackEnd_.CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// remove method - please refer to .NET manual for details
        /// </summary>
        /// <param name="item">element to be removed</param>
        /// <returns>true in case the element could be removed false otherwise</returns>
        public bool Remove(T item) {
            // Only the first equal element is removed, and false means none was found.
            return mBackEnd_.Remove(item);
        }

        /// <summary>
        /// count property - please refer to .NET manual for details
        /// </summary>
        public int Count {
            get { return mBackEnd_.Count; }
        }

        /// <summary>
        /// IsReadOnly property - please refer to .NET manual for details
        /// </summary>
        public bool IsReadOnly {
            // Always writable; every mutating member changes the backing list directly.
            get { return false; }
        }

        /// <summary>
        /// index of operation - please refer to .NET manual for details
        /// </summary>
        /// <param name="item">element to look for</param>
        /// <returns>index of the element in the list if present, -1 otherwise</returns>
        public int IndexOf(T item) {
            return mBackEnd_.IndexOf(item);
        }

        /// <summary>
        /// insert method - please refer to .NET manual for details
        /// </summary>
        /// <param name="index">index where to insert</param>
        /// <param name="item">element that should be inserted</param>
        public void Insert(int index, T item) {
            // An index equal to Count appends; any other index outside 0..Count throws
            // ArgumentOutOfRangeException.
            mBackEnd_.Insert(index, item);
        }

        /// <summary>
        /// remove at index method - please refer to .NET manual for details
        /// </summary>
        /// <param name="index">index of element where to remove element</param>
        public void RemoveAt(int index) {
            mBackEnd_.RemoveAt(index);
        }

        /// <summary>
        /// this operation represents access to contents by index - please refer to .NET manual for details
        /// </summary>
        /// <param name="index">index of element to be returned</param>
        /// <returns>element at the given index</returns>
        public T this[int index] {
            // Reading or writing outside 0..Count-1 throws ArgumentOutOfRangeException from the
            // backing list.
            get { return mBackEnd_[index]; }
            set { mBackEnd_[index] = value; }
        }
        #endregion

        /// <summary>
        /// operation that retrieves a element via its search criteria - quite similar to an index operator
        /// </summary>
        /// <param name="pattern">search pattern that is used in the "selection" criterion</param>
        /// <returns>atom of T, empty in case of no element in the list is matching the criteria</returns>
        public virtual Atom<T> Get(TKt pattern) {
            // Elements are tested in list order, and the first one the delegate accepts is
            // returned in the Atom; later matches are ignored. Example: with a delegate that
            // compares a name field and items named "x", "y", "x", Get("x") yields the element at
            // index 0.
            var retValue = new Atom<T>();

            foreach (var tObj in mBackEnd_) {
                if (mSearchMethod_(tObj, pattern)) {
                    retValue.Value = tObj;

                    return retValue;
                }
            }

            // No match, or an empty list, returns the Atom exactly as constructed, with Value
            // never assigned.
            return retValue;
        }
    }
}
