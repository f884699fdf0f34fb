/*
 * Creates new node identifiers of a comparable class type.
 */
using System;

namespace ZENMETIX.Toolbox.Data.Storage
{
    public interface INodeIdFactory<out TID>
        where TID : class, IComparable<TID>
    {
        TID CreateNodeId();
    }
}
