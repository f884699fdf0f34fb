/*
 * Maps types to creation callbacks keyed by each type's full name and runs the matching callback
 * on request. Add replaces any earlier callback for the same name. Remove ignores types that are
 * not registered. Create throws when nothing matches.
 */
namespace ZENMETIX.Toolbox.Data.Injection
{
    using System;
    using System.Collections.Generic;

    public class TypeCreateDispatcher
    {
        public delegate object TypeCreationDelegate(Type typeToCreate, object[] additionalParameters);

        protected SortedList<string, TypeCreationDelegate> _creatorList;

        public TypeCreateDispatcher()
        {
            _creatorList = new SortedList<string, TypeCreationDelegate>();
        }

        public void Add<T>(TypeCreationDelegate creator)
        {
            Add(typeof(T), creator);
        }

        public void Add(Type type, TypeCreationDelegate creator)
        {
            // Keyed by FullName, so types with equal full names from different assemblies share
            // one slot; a generic type parameter has a null FullName and makes the indexer throw.
            _creatorList[type.FullName] = creator;
        }

        public void Remove<T>()
        {
            Remove(typeof(T));
        }

        public void Remove(Type type)
        {
            var tn = type.FullName;
            if (_creatorList.ContainsKey(tn))
            {
                _creatorList.Remove(tn);
            }
        }

        public bool Handles<T>()
        {
            return Handles(typeof(T));
        }

        public bool Handles(Type type)
        {
            return _creatorList.ContainsKey(type.FullName);
        }

        public T Create<T>(object[] additionalParameters)
        {
            // Throws if the callback returns an object that cannot be cast to T.
            return (T)Create(typeof(T), additionalParameters);
        }

        public object Create(Type type, object[] additionalParameters)
        {
            var tn = type.FullName;
            if (!_creatorList.ContainsKey(tn))
            {
                throw new Exception($"TypeCreateDispatcher has no Creator for Type: {tn}");
            }

            // The callback gets the requested type and the extra parameters unchanged, so one
            // delegate can serve several registered types.
            return _creatorList[tn](type, additionalParameters);
        }
    }
}
