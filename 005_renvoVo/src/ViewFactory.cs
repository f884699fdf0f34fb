using System;
using System.Collections.Generic;

namespace renvoVo
{
    /// <summary>
    /// Maps view keys, mostly interfaces, to the types that implement them
    /// </summary>
    public static class ViewFactory
    {
        private static readonly Dictionary<Type, Type> Pages = new Dictionary<Type, Type>();

        /// <summary>
        /// The implementation need not implement the key
        /// </summary>
        public static void AddPage(Type key, Type implementation)
        {
            Pages[key] = implementation;
        }

        /// <summary>
        /// Creates the type registered for TKey with the constructor that takes the args
        /// </summary>
        public static TResult CreateView<TKey, TResult>(params object[] args)
        {
            return (TResult)Activator.CreateInstance(Pages[typeof(TKey)], args);
        }
    }
}
