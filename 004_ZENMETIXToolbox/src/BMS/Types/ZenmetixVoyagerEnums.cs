/*
 * Access rights where ReadWrite equals Read plus Write, browse directions, and browse filter
 * kinds.
 */
namespace ZENMETIX.Toolbox.BMS.Types
{
    public enum VNetAccessRights
    {
        Read = 1,
        Write = 2,
        ReadWrite = 3
    }

    public enum VNetBrowseDirection
    {
        Up = 1,
        Down = 2,
        To = 3
    }

    public enum VNetBrowseFilterType
    {
        Branch = 1,
        Leaf = 2,
        Flat = 3
    }
}
