/*
 * A stored object with a comparable class identifier and a name.
 */
using System;

namespace ZENMETIX.Toolbox.Data.Storage
{
    public interface IDataStoreObject<out TID>
        where TID : class, IComparable<TID>
    {
        TID Id { get; }
        string Name { get; }
    }
}
