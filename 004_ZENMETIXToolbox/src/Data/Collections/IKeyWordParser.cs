/*
 * Parses a stream into mutable string key/value pairs; Clone returns another parser of the same
 * interface.
 */
using System.Collections.Generic;
using System.IO;
using ZENMETIX.Toolbox.Data.Clones;
using ZENMETIX.Toolbox.Data.Values;

namespace ZENMETIX.Toolbox.Data.Collections
{
    public interface IKeyWordParser 
    {
        IEnumerable<MutableKeyValue<string, string>> Parse(Stream inStream);
        IKeyWordParser Clone();
    }
}
