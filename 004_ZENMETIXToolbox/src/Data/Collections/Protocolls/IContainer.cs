/*
 * Set-like container; Add's flag asks for a check for existing elements first.
 */
namespace ZENMETIX.Toolbox.Data.Collections.Protocolls
{
    public interface IContainer<in TV>
    {
        bool Contains(TV elem);
        bool Add(TV elem, bool checkExisting);
        bool Remove(TV elem);
    }
}
