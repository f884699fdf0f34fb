/*
 * Runs a delegate over every element of a non-generic IEnumerable and treats a null sequence as
 * empty.
 */
using System;
using System.Collections;

namespace ZENMETIX.Toolbox.Data.Extensions.NonGeneric {
    /// <summary>
    /// Extension methods for IEnumerable in order to support non generic IEnumerables
    /// </summary>
    public static class EnumerablesExtensions {
        /// <summary>
        /// Extension method that executes an action delegate on all elements in the IEnumerable - safe version
        /// </summary>
        /// <typeparam name="T">data type of the items within the enumeration</typeparam>
        /// <param name="self">data stream upon which the action whill be executed</param>
        /// <param name="action">action delegate that will be executed</param>
        public static void ForEach_Safe<T>(this IEnumerable self, Action<T> action) {
            if (self == null) {
                return;
            }

            // The foreach casts each element to T, so an element of another type throws
            // InvalidCastException partway through, after earlier items have already been handled.
            foreach (T item in self) {
                action(item);
            }
        }
    }
}
