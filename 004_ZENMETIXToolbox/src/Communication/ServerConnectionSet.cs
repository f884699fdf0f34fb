/*
 * Groups the main BMS server settings with a sorted list of extra connection settings keyed by
 * ExtensionConnections; the constructor leaves that list empty.
 */
namespace ZENMETIX.Toolbox.Communication
{
    using System.Collections.Generic;

    [System.Serializable]
    public class ServerConnectionSet
    {
        public enum ExtensionConnections { Historizing };

        protected SortedList<ExtensionConnections, ServerConnectionSettings> mExtends_;

        public ServerConnectionSet(ServerConnectionSettings bmsServerConnectionSettings)
        {
            mExtends_ = new SortedList<ExtensionConnections, ServerConnectionSettings>();
            BmsServerConnectionSettings = bmsServerConnectionSettings;
        }

        public ServerConnectionSettings BmsServerConnectionSettings { get; set; }

        public bool Identical(ServerConnectionSet other)
        {
            // The result depends only on the BMS settings; the extension list plays no part.
            return BmsServerConnectionSettings.Identical(other.BmsServerConnectionSettings);
        }
    }
}
