/*
 * Numbers client kinds, from 0 for none through 6 for a web server.
 */
namespace ZENMETIX.Toolbox.BMS.Types
{
    public enum ZenmetixClientType
    {
        VNET_CT_NONE = 0x00,

        VNET_CT_SMART_CE = 0x01,
        VNET_CT_SMART_IPHONE = 0x02,
        VNET_CT_WEB = 0x03,

        VNET_CT_NATIVE_WINDOWS = 0x04,
        VNET_CT_OPC = 0x05,
        VNET_CT_WEBSERVER = 0x06
    };
}
