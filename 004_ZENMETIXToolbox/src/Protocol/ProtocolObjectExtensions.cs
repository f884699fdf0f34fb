/*
 * Adds null-tolerant helpers. SaveInitialize calls Initialize only on a non-null
 * IInitialization<T>. ObserverPattern declares observer delegates taking one or two arguments,
 * interfaces that expose them, and Fire extensions that invoke a delegate only when a handler is
 * attached.
 */
using System;

namespace ZENMETIX.Toolbox.Protocol
{
    public static class ProtocolObjectExtensions
    {
        public static T SaveInitialize<T>(this IInitialization<T> self) where T : class
        {
            // A null self gives null instead of a NullReferenceException.
            return self?.Initialize();
        }
    }

    public static class ObserverPattern
    {
	    public interface IObservable<in T>
		{
		    ObserverDelegate<T> Observer { get; }
		}

	    public delegate void ObserverDelegate<in T>(T observable);
        
        public static void Fire<T>(this ObserverDelegate<T> self, T observable)
        {
            // A null delegate means no observer is attached, so firing does nothing.
            self?.Invoke(observable);
        }

        public interface IObservable<in T, in TD>
        {
            ObserverDelegate<T, TD> Observer { get; }
        }

        public delegate void ObserverDelegate<in T, in TD>(T observable, TD data);

        public static void Fire<T,TD>(this ObserverDelegate<T,TD> self, T observable, TD data)
        {
            // Same as the one-argument Fire, but also passes data to every handler.
            self?.Invoke(observable, data);
        }
    }
}
