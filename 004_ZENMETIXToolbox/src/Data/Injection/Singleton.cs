/*
 * Keeps one shared instance per type in a process-wide registry. The static Has, Get and Set calls
 * each take one lock and pass through to a SingeltonPolicy, which stores instances in a sorted
 * list keyed by CompareableType. When a type is missing, GetType tries a public Instance method,
 * then a public Instance property, then asks TypeKernel to build the type with no arguments. It
 * caches the first non-null result it gets. The policy registers itself under its own type when it
 * is created.
 */
namespace ZENMETIX.Toolbox.Data.Injection
{
    using System;
    using System.Collections.Generic;
    using Base;
    using Exceptions;

    public static class Singleton
    {
        public delegate T CreateSingletonDelegate<out T>();
        public interface ISingeltonCreationFactory
        {
            object CreateInstance();
        }
        public abstract class AbstractSingeltonPolicy : ObjectBase
        {
            public abstract bool HasType(Type type);
            public abstract object GetType(Type type);
            public abstract void SetType(Type type, object obj);
            /// <summary>
            /// Copies every stored entry into another policy; the target receives the same object
            /// references, not new instances.
            /// </summary>
            protected abstract void CloneSingles(AbstractSingeltonPolicy target);

            /// <summary>
            /// Registers the policy under its own runtime type, so asking the registry for the
            /// policy type returns this object; returning this lets the static field initializer
            /// chain the call.
            /// </summary>
            public virtual AbstractSingeltonPolicy Init()
            {
                SetType(GetType(), this);
                return this;
            }
        }
        public class SingeltonPolicy : AbstractSingeltonPolicy
        {
            /// <summary>
            /// One entry per type; each Type is wrapped in a CompareableType to serve as the sorted
            /// key.
            /// </summary>
            protected SortedList<CompareableType, object> mSingles_;
            protected TypeKernel mTypeKernel_;

            public SingeltonPolicy()
            {
                mSingles_ = new SortedList<CompareableType, object>();
                mTypeKernel_ = new TypeKernel();
            }

            protected override void CloneSingles(AbstractSingeltonPolicy target)
            {
                foreach (var cur in mSingles_)
                {
                    target.SetType(cur.Key.UnderlyingType, cur.Value);
                }
            }

            protected System.Reflection.MethodInfo FactoryMethod(Type type)
            {
                // GetMethod(string) finds public methods, static or instance; when the name is
                // overloaded it throws AmbiguousMatchException, which the caller's inner catch
                // swallows so the next source is tried.
                return type.GetMethod("Instance");
            }

            protected System.Reflection.PropertyInfo FactoryProperty(Type type)
            {
                return type.GetProperty("Instance");
            }

            public override bool HasType(Type type)
            {
                return mSingles_.ContainsKey(new CompareableType(type));
            }

            /// <summary>
            /// Lookup order is cache, static Instance method, static Instance property, then
            /// TypeKernel; each successful result is stored, so later calls hit the cache.
            /// </summary>
            public override object GetType(Type type)
            {
                try
                {
                    var comparableType = new CompareableType(type);
                    if (mSingles_.ContainsKey(comparableType))
                    {
                        return mSingles_[comparableType];
                    }
                    
                    // Any failure here, such as no Instance method, an instance-only method or a
                    // throwing factory, is swallowed so the property route still runs.
                    try
                    {
                        var factoryMethod = FactoryMethod(type);
                        if (factoryMethod != null)
                        {
                            // Invoked with a null target and no arguments, so only a parameterless
                            // static method can succeed.
                            object instance = factoryMethod.Invoke(null, null);
                            if (instance != null)
                            {
                                SetType(type, instance);
                                return instance;
                            }
                        }
                    }
                    catch
                    {
                    }

                    try
                    {
                        var factoryProperty = FactoryProperty(type);
                        if (factoryProperty != null)
                        {
                            object instance = factoryProperty.GetValue(null, null);
                            if (instance != null)
                            {
                                SetType(type, instance);
                                return instance;
                            }
                        }
                    }
                    catch
                    {
                    }

                    // Last resort; a null result falls through to the "No singleton registered"
                    // exception below.
                    var res = mTypeKernel_.Create(type, new object[0]);
                    if (res != null)
                    {
                        SetType(type, res);
                        return res;
                    }
                }
                catch (Exception ex)
                {
                    // Reached only by exceptions outside the two swallowing blocks, for example
                    // from the cache lookup or TypeKernel; they are logged and wrapped.
                    LogError($"SingletonPolicy->GetType , Exception: {ex}");
                    throw new SingletonException("").Chain(ex);
                }

                throw new SingletonException($"No singleton registered for: {type}");
            }

            public override void SetType(Type type, object single)
            {
                try
                {
                    // The indexer overwrites any existing entry for the type instead of throwing.
                    mSingles_[new CompareableType(type)] = single;
                }
                catch (Exception ex)
                {
                    throw new SingletonException($"Cannot set singleton for type: {type}").Chain(ex);
                }
            }
        }

        /// <summary>
        /// Declared before SingletonPolicy so both static properties exist before the first locked
        /// call.
        /// </summary>
        private static object LockObject { get; } = new object();
        private static AbstractSingeltonPolicy SingletonPolicy { get; } = new SingeltonPolicy().Init();

        public class SingletonException : ChainedException
        {
            public SingletonException(string msg) : base(msg)
            {
            }

            public SingletonException() : this("")
            {
            }
        }

        public static bool Has<T>()
        {
            lock (LockObject)
            {
                return SingletonPolicy.HasType(typeof(T));
            }
        }

        /// <summary>
        /// The check and the Set take the lock separately. If another thread registers first, Set
        /// with false keeps that entry, and Get returns whichever instance is stored. createMethod
        /// may still have run.
        /// </summary>
        public static T GetAndSetIfNotExisting<T>(CreateSingletonDelegate<T> createMethod)
        {
            if (!Has<T>())
            {
                Set(createMethod(), false);
            }

            return Singleton.Get<T>();
        }

        public static T Get<T>()
        {
            lock (LockObject)
            {
                Type type = typeof(T);
                try
                {
                    // A stored object that is not a T makes the cast throw; that exception is
                    // wrapped like any lookup failure.
                    return (T)SingletonPolicy.GetType(type);
                }
                catch (Exception ex)
                {
                    throw new SingletonException("").Chain(ex);
                }
            }
        }

        public static void Set<T>(T single, bool overrideSingle)
        {
            lock (LockObject)
            {
                Type type = typeof(T);
                try
                {
                    // With overrideSingle false, an existing entry is kept and the new value is
                    // dropped silently.
                    if (!overrideSingle && SingletonPolicy.HasType(type))
                        return;
                    SingletonPolicy.SetType(type, single);
                }
                catch (Exception ex)
                {
                    throw new SingletonException($"Can't set singleton for type: {type}").Chain(ex);
                }
            }
        }
    }
}
