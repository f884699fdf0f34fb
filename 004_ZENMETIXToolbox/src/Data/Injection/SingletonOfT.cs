/*
 * Gives each derived type T one instance, created by Activator on the first Instance read, even
 * through a non-public constructor.
 */
namespace ZENMETIX.Toolbox.Data.Injection
{
    using System;

    public abstract class Singleton<T> where T : class
    {
        static readonly Lazy<T> sInstance__ = new Lazy<T>(CreateInstanceOfT);

        static T CreateInstanceOfT()
        {
            return Activator.CreateInstance(typeof(T), true) as T;
        }

        public static T Instance => sInstance__.Value;

        protected Singleton()
        {
        }
    }
}
