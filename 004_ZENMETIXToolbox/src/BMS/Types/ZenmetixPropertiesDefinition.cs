/*
 * Describes item properties: their value types and options, and their access rights. PropertyType
 * couples a type with an option that only a date type may keep. PropertyAccessHandler turns one
 * packed byte into admin and user access and reports the entry for its current context.
 */
namespace ZENMETIX.Toolbox.BMS.Types
{
    public static class ZenmetixPropertiesDefinition
    {
        public class PropertyType
        {
            protected EnumPropertyType mType_;

            protected EnumPropertyTypeOptions mOption_;

            public EnumPropertyType Type
            {
                set
                {
                    mType_ = value;
                }
                get
                {
                    return mType_;
                }
            }

            /// <summary>
            /// Keeps the given option only while Type is already DATE and stores SIMPLE otherwise,
            /// so Type must be set first; changing Type later leaves the stored option as it was.
            /// </summary>
            public EnumPropertyTypeOptions Option
            {
                set
                {
                    if(Type == EnumPropertyType.ZENMETIX_PROP_DT_DATE)
                    {
                        mOption_ = value;
                    }
                    else
                    {
                        mOption_ = EnumPropertyTypeOptions.ZENMETIX_DT_OPT_SIMPLE;
                    }
                }
                get
                {
                    return mOption_;
                }
            }

            /// <summary>
            /// mOption_ is not set here, so it starts at the enum default of 0, which is UNDEF.
            /// </summary>
            public PropertyType()
            {
                Type = EnumPropertyType.ZENMETIX_PROP_DT_UNDEF;
            }
        }

        /// <summary>
        /// Holds one access level per context in a sorted list; both start at None until Parse
        /// runs.
        /// </summary>
        public class PropertyAccessHandler
        {
            protected System.Collections.Generic.SortedList<EnumPropAccessContext, EnumPropAccess> mAccessData_;
            protected EnumPropAccessContext mContext_ = EnumPropAccessContext.Admin;
            public PropertyAccessHandler()
            {
                mAccessData_ = new System.Collections.Generic.SortedList<EnumPropAccessContext, EnumPropAccess>();
                mAccessData_[EnumPropAccessContext.Admin] = EnumPropAccess.None;
                mAccessData_[EnumPropAccessContext.User] = EnumPropAccess.None;
            }
            /// <summary>
            /// Low two bits give admin access and bits 2 and 3 give user access; higher bits are
            /// ignored. User access is capped at admin access by numeric minimum. Example: 13 gives
            /// admin 13 % 4 = 1 (Read) and user (13 &gt;&gt; 2) % 4 = 3 (ReadWrite), so the user
            /// gets Read. Returns this so the call can be chained.
            /// </summary>
            public PropertyAccessHandler Parse( byte data )
            {
                int adminAccess = data % 4;
                int userAccess = (data >> 2) % 4;
                int effectiveUserAccess = System.Math.Min(adminAccess, userAccess);

                mAccessData_[EnumPropAccessContext.Admin] = ZENMETIX.Toolbox.Data.Conversion.Converter.ConvertTo<EnumPropAccess>(adminAccess);
                mAccessData_[EnumPropAccessContext.User] = ZENMETIX.Toolbox.Data.Conversion.Converter.ConvertTo<EnumPropAccess>(effectiveUserAccess);
                return this;
            }
            /// <summary>
            /// Returns the entry for mContext_, which starts as Admin.
            /// </summary>
            public EnumPropAccess Access
            {
                get
                {
                    return mAccessData_[mContext_];
                }
            }
        }

        public enum EnumPropAccessContext
        {
            User = 0,
            Admin = 1
        };

        /// <summary>
        /// The values 0 to 3 match the two-bit fields read by Parse, and ReadWrite equals Read plus
        /// Write.
        /// </summary>
        public enum EnumPropAccess
        {
            None = 0,
            Read = 1,
            Write = 2,
            ReadWrite = 3
        };
        
        public enum EnumPropertyType
        {
            ZENMETIX_PROP_DT_UNDEF = 0x00,
            ZENMETIX_PROP_DT_BOOL = 0x01,
            ZENMETIX_PROP_DT_BYTE = 0x02,
            ZENMETIX_PROP_DT_INTEGER = 0x03,
            ZENMETIX_PROP_DT_NUMBER = 0x04,
            ZENMETIX_PROP_DT_TIME = 0x05,
            ZENMETIX_PROP_DT_DATE = 0x06,
            ZENMETIX_PROP_DT_STRING = 0x07,
            ZENMETIX_PROP_DT_ITEMID = 0x08,
            ZENMETIX_PROP_DT_COLOR = 0x09,
            ZENMETIX_PROP_DT_VARIANT = 0x0A,
            ZENMETIX_PROP_DT_WEEKDAYS = 0x0B,
            ZENMETIX_PROP_DT_MONTHS = 0x0C,
            ZENMETIX_PROP_DT_STRING_LIST = 0x0D,
            ZENMETIX_PROP_DT_WID = 0x0E,
            ZENMETIX_PROP_DT_NUMBER_LIST = 0x0F,
            ZENMETIX_PROP_DT_ITEMID_LIST = 0x10,

            ZENMETIX_PROP_DT_LIST = 0x64,

            ZENMETIX_PROP_DT_LIST_INTEGER = 0x67,
            ZENMETIX_PROP_DT_LIST_NUMBER = 0x68,
            ZENMETIX_PROP_DT_LIST_STRING = 0x6B,
            ZENMETIX_PROP_DT_LIST_ITEMID = 0x6C,
            ZENMETIX_PROP_DT_LIST_XLINK = 0x6D,

            ZENMETIX_PROP_DT_XDICTIONARY = 0x6E,

            ZENMETIX_PROP_DT_LIST_PAIR = 0xAA
        };

        public enum EnumPropertyTypeOptions
        {
            ZENMETIX_DT_OPT_UNDEF = 0x00,
            ZENMETIX_DT_OPT_SIMPLE = 0x01,
            ZENMETIX_DT_OPT_MINMAX = 0x02,
            ZENMETIX_DT_OPT_ENUM = 0x03,
            ZENMETIX_DT_OPT_SELECT = 0x04,
        };
    };
}
