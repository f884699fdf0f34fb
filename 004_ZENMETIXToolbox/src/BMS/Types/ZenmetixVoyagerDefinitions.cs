namespace ZENMETIX.Toolbox.BMS.Types
{
    public static class ZenmetixVoyagerDefinitions
    {
        public const ushort VNET_MAX_WORKSPACE_COUNT = 100;     // The maximum number of Workspaces to a server
        public const uint   VNET_MAX_ITEM_COUNT =    100000;    // The maximum number of process values to a server
        public const ushort VNET_MAX_GROUP_COUNT =   1000;      // The maximum number of item groups to a server

        // handles:
        public const uint   VNET_INVALID_ITEM_HANDLE = 0;        // A zero item handle marks an invalid itemhandle
        public const ushort VNET_INVALID_GROUP_HANDLE = 0;       // A zero group handle marks an invalid grouphandle
        public const ushort VNET_GLOBAL_GROUP_HANDLE = 1;        // A group handle which addresses all groups of the client
    }
}
