/*
 * Fixed sizes, offsets, marker bytes and a timeout for framing VNET telegrams.
 */
namespace ZENMETIX.Toolbox.BMS.Types
{
    public static class DataManagerDefinitions
    {
        public const short VNET_TELEGRAM_HEAD_SIZE = 7;
        public const short VNET_TELEGRAM_END_SIZE = 2;
        public const byte VNET_START_SIGN = 124;    // '|'
        public const byte VNET_END_SIGN = 126;      // '~' 
        public const short VNET_SIZE_OFFSET = 3;
        public const short VNET_COUNTER_OFFSET = 2;
        public const short VNET_VERSION_OFFSET = 1;
        /// <summary>
        /// Equals head size 7 plus end size 2, so a telegram this short has nothing between head
        /// and end.
        /// </summary>
        public const int VNET_TELEGRAM_MIN_SIZE = 9;
        public const short VNET_TELEGRAM_TIMEOUT = 60;
    }
}
