/*
 * Maps a requested type to a concrete type registered for it, keyed by the requested type's full
 * name. When no mapping exists, ConcreteType returns the requested type itself while ReturnDefault
 * is true, which is the default. It returns null when ReturnDefault is false.
 */
namespace ZENMETIX.Toolbox.Data.Injection
{
    using System;
    using System.Collections.Generic;

    public class TypeTransformator
    {
        public TypeTransformator()
        {
            ReturnDefault = true;
            TransformationList = new SortedList<string, Type>();
        }

        private SortedList<string, Type> TransformationList { get; }

        public bool ReturnDefault { get; set; }

        public Type ConcreteType<T>()
        {
            return ConcreteType(typeof(T));
        }

        public void Add<T, CT>()
        {
            Add(typeof(T), typeof(CT));
        }

        public void Add(Type type, Type concreteType)
        {
            // A second Add for the same source type replaces the earlier concrete type.
            TransformationList[type.FullName] = concreteType;
        }

        public void Remove<T>()
        {
            Remove(typeof(T));
        }

        public void Remove(Type type)
        {
            var tn = type.FullName;
            if (TransformationList.ContainsKey(tn))
            {
                TransformationList.Remove(tn);
            }
        }

        public Type ConcreteType(Type srcType)
        {
            var tn = srcType.FullName;
            if (TransformationList.ContainsKey(tn))
            {
                return TransformationList[tn];
            }
            
            // Example: with no mapping for an interface IFoo, ConcreteType(typeof(IFoo)) returns
            // typeof(IFoo) by default, or null after ReturnDefault is set to false.
            return !ReturnDefault ? null : srcType;
        }
    }
}
