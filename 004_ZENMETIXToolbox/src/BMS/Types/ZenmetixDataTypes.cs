/*
 * Byte codes for value data types, from null and empty through signed and unsigned integers,
 * floats, date, handle, strings, byte arrays and lists. The codes run without gaps from 0 to 23,
 * so a single range check covers every real type.
 */
namespace ZENMETIX.Toolbox.BMS.Types
{
    public static class ZenmetixDataTypes
    {
        public const byte VNET_DT_NULL =             0;
        public const byte VNET_DT_EMPTY =            1;
        public const byte VNET_DT_BOOL =             2;
        public const byte VNET_DT_INT8 =             3;
        public const byte VNET_DT_UINT8 =            4;
        public const byte VNET_DT_INT16 =            5;
        public const byte VNET_DT_UINT16 =           6;
        public const byte VNET_DT_INT32 =            7;
        public const byte VNET_DT_UINT32 =           8;
        public const byte VNET_DT_INT64 =            9;
        public const byte VNET_DT_UINT64 =           10;
        public const byte VNET_DT_REAL32 =           11;
        public const byte VNET_DT_REAL64 =           12;
        public const byte VNET_DT_DATE =             13;
        public const byte VNET_DT_HANDLE =           14;
        public const byte VNET_DT_WID =              15;
        public const byte VNET_DT_STR_UNICODE =      16;
        public const byte VNET_DT_BYTEARRAY =        17;
        public const byte VNET_DT_STRING_LIST =      18;
        public const byte VNET_DT_VALUE_LIST =       19;
        public const byte VNET_DT_INTEGER_LIST =     20;
        public const byte VNET_DT_DECIMAL =          21;
        public const byte VNET_DT_XTIME =            22;
        public const byte VNET_DT_XTIME_LIST =       23;
        /// <summary>
        /// One past the highest type code 23, so a code c is in range when it is below this value.
        /// </summary>
        public const byte VNET_DT_LAST =             24;

        /// <summary>
        /// Sits at 255, far outside the 0 to 24 run, so a check of c below VNET_DT_LAST excludes
        /// it.
        /// </summary>
        public const byte VNET_DT_NOT_IMPLEMENTED =  255;
    }
}
