/*
 * Copies members from another object and returns a success flag.
 */
namespace ZENMETIX.Toolbox.Data.Clones
{
    public interface ICloneMembers<in T>
    {
        bool _CloneMembers(T fromObj);
    }
}
