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
            public abstract bool HasType(Type tn);
            public abstract object GetType(Type tn);
            public abstract void SetType(Type tn, object obj);
            protected abstract void CloneSingles(AbstractSingeltonPolicy target);

            public virtual AbstractSingeltonPolicy Init()
            {
                SetType(GetType(), this);
                return this;
            }
        }
        public class SingeltonPolicy : AbstractSingeltonPolicy
        {
            protected SortedList<CompareableType, object> mSingles_;
            protected TypeKernel mTpc_;

            public SingeltonPolicy()
            {
                mSingles_ = new SortedList<CompareableType, object>();
                mTpc_ = new TypeKernel();
            }

            protected override void CloneSingles(AbstractSingeltonPolicy target)
            {
                foreach (var cur in mSingles_)
                {
                    target.SetType(cur.Key.UnderlyingType, cur.Value);
                }
            }

            protected System.Reflection.MethodInfo FactoryMethod(Type tn)
            {
                return tn.GetMethod("Instance");
            }

            protected System.Reflection.PropertyInfo FactoryProperty(Type tn)
            {
                return tn.GetProperty("Instance");
            }

            public override bool HasType(Type tn)
            {
                return mSingles_.ContainsKey(new CompareableType(tn));
            }

            public override object GetType(Type tn)
            {
                try
                {
                    var tnc = new CompareableType(tn);
                    if (mSingles_.ContainsKey(tnc))
                    {
                        return mSingles_[tnc];
                    }
                    
                    try
                    {
                        var fm = FactoryMethod(tn);
                        if (fm != null)
                        {
                            object res1 = fm.Invoke(null, null);
                            if (res1 != null)
                            {
                                SetType(tn, res1);
                                return res1;
                            }
                        }
                    }
                    catch
                    {
                    }

                    try
                    {
                        var fm = FactoryProperty(tn);
                        if (fm != null)
                        {
                            object res1 = fm.GetValue(null, null);
                            if (res1 != null)
                            {
                                SetType(tn, res1);
                                return res1;
                            }
                        }
                    }
                    catch
                    {
                    }

                    var res = mTpc_.Create(tn, new object[0]);
                    if (res != null)
                    {
                        SetType(tn, res);
                        return res;
                    }
                }
                catch (Exception ex)
                {
                    LogError($"SingletonPolicy->GetType , Exception: {ex}");
                    throw new SingletonException("").Chain(ex);
                }

                throw new SingletonException($"No singleton registered for: {tn}");
            }

            public override void SetType(Type tn, object single)
            {
                try
                {
                    mSingles_[new CompareableType(tn)] = single;
                }
                catch (Exception ex)
                {
                    throw new SingletonException($"Cannot set singleton for type: {tn}").Chain(ex);
                }
            }
        }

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
                Type tn = typeof(T);
                try
                {
                    return (T)SingletonPolicy.GetType(tn);
                }
                catch (Exception ex)
                {
                    throw new SingletonException($"").Chain(ex);
                }
            }
        }

        public static void Set<T>(T single, bool overrideSingle)
        {
            lock (LockObject)
            {
                Type tn = typeof(T);
                try
                {
                    if (!overrideSingle && SingletonPolicy.HasType(tn))
                        return;
                    SingletonPolicy.SetType(tn, single);
                }
                catch (Exception ex)
                {
                    throw new SingletonException($"Can't set singleton for type: {tn}").Chain(ex);
                }
            }
        }
    }
}
