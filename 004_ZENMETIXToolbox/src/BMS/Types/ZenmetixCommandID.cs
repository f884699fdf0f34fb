namespace ZENMETIX.Toolbox.BMS.Types
{
    public static class ZenmetixCommandID
    {
        public const ushort VNET_TRANSACTION_OFFSET = 10000;
        // Connection Related
        public const ushort VNET_REQ_LINK = 1000;
        public const ushort VNET_RES_LINK = 1001;
        public const ushort VNET_CMD_CLIENT_PING = 1002;
        public const ushort VNET_CMD_CLIENT_PONG = 1003;
        public const ushort VNET_EVT_LOG_ERROR = 1004;
        public const ushort VNET_EVT_LOG_WARNING = 1005;
        public const ushort VNET_EVT_LOG_INFO = 1006;
        public const ushort VNET_CMD_SERVERWILLSTART = 1007;
        public const ushort VNET_CMD_SERVERWILLSTOP = 1008;
        // Client Related
        public const ushort VNET_CMD_CLIENTWILLSTART = 1007;
        public const ushort VNET_CMD_CLIENTWILLSTOP = 1008;
        public const ushort VNET_CMD_FILE_TRANSFER = 1009;          // transfer a file to or from the client/server
        public const ushort VNET_REQ_FILE = 1010;                   // request file to server
        public const ushort VNET_RES_FILE = 1011;                   // returns file from server
        public const ushort VNET_CMD_VERSION = 1012;                // client sends version informaion

        public const ushort VNET_CMD_ADD_ITEMGROUP = 2000;
        public const ushort VNET_CMD_REMOVE_ITEMGROUP = 2001;
        public const ushort VNET_CMD_ACTIVATE_ITEMGROUP = 2002;
        public const ushort VNET_CMD_DEACTIVATE_ITEMGROUP = 2003;
     
        public const ushort VNET_CMD_ADD_ITEM = 2004;
        public const ushort VNET_CMD_REMOVE_ITEM = 2005;
        public const ushort VNET_CMD_WRITE_ITEM_VALUE = 2006;       // write a single item value
        public const ushort VNET_REQ_GET_ITEM_VALUE = 2007;         // read a single item value
        public const ushort VNET_RES_GET_ITEM_VALUE = 2008;         // return value or values of a single item
        public const ushort VNET_CMD_SET_ITEM_UNCERTAIN = 2009;
        public const ushort VNET_REQ_GET_ITEM_PROPERTY_VALUE = 2010;
        public const ushort VNET_RES_GET_ITEM_PROPERTY_VALUE = 2011;
        public const ushort VNET_CMD_GET_ALL_ITEM_VALUES = 2012;    // get all variable values of server

      
        public const ushort VNET_CMD_ACTIVATE = 2013;               // start dataflow, from ACTIVE_INIT to ACTIVE
        public const ushort VNET_CMD_DEACTIVATE = 2014;             // stop dataflow, DEACTIVATE should be send at quit of the client to release the server
        public const ushort VNET_EVT_ERROR_MESSAGE = 2015;

        public const ushort VNET_REQ_GET_CLIENT_STATUS = 2016;      // request the client status to query possible problems
        public const ushort VNET_RES_GET_CLIENT_STATUS = 2017;      // e.g. full queue events are lost
        public const ushort VNET_EVT_VALUE_CHANGED = 2018;          // indicates that a value/quality has changed

 
        // v1.15.0 Change browsing position
        public const ushort VNET_REQ_CHANGE_BROWSE_POSITION = 2021;
        public const ushort VNET_RES_CHANGE_BROWSE_POSITION = 2022;

        // v1.15.0 Browsing item ids.
        public const ushort VNET_REQ_BROWSE_ITEM_IDS = 2023;
        public const ushort VNET_RES_BROWSE_ITEM_IDS = 2024;

        public const ushort VNET_REQ_ADD_ITEMS = 2025;
        public const ushort VNET_RES_ADD_ITEMS = 2026;
        public const ushort VNET_CMD_REMOVE_ITEMS = 2027;

        public const ushort VNET_REQ_WRITE_ITEM_VALUES = 2028;
        public const ushort VNET_RES_WRITE_ITEM_VALUES = 2029;

        public const ushort VNET_REQ_GET_ITEM_VALUES = 2030;
        public const ushort VNET_RES_GET_ITEM_VALUES = 2031;

        public const ushort VNET_EVT_VALUES_CHANGED = 2032;

        public const ushort VNET_REQ_QUERY_ITEM_PROPERTIES = 2033;
        public const ushort VNET_RES_QUERY_ITEM_PROPERTIES = 2034;

        public const ushort VNET_REQ_GET_ITEM_PROPERTIES = 2035;
        public const ushort VNET_RES_GET_ITEM_PROPERTIES = 2036;

        public const ushort VNET_CMD_SET_CLIENT_NAME = 2037;

        public const ushort VNET_CMD_EXECUTE_SCRIPT = 2040;

        public const ushort VNET_CMD_SET_VAR = 2041;
        public const ushort VNET_REQ_GET_VAR = 2042;
        public const ushort VNET_RES_GET_VAR = 2043;
        public const ushort VNET_CMD_CLEAR_VAR = 2044;
        public const ushort VNET_CMD_ADD_VAR_TASK = 2045;

        public const ushort VNET_CMD_SET_CLVAR = 2046;
        public const ushort VNET_REQ_GET_CLVAR = 2047;
        public const ushort VNET_RES_GET_CLVAR = 2048;
        public const ushort VNET_CMD_CLEAR_CLVAR = 2049;
        public const ushort VNET_CMD_ADD_CLVAR_TASK = 2050;

        public const ushort VNET_CMD_SET_ITEM_PROPERTY = 2051;
        public const ushort VNET_REQ_GET_ITEM_PROPERTY = 2052;
        public const ushort VNET_RES_GET_ITEM_PROPERTY = 2053;
        public const ushort VVNET_CMD_DIRECT_WRITE_ITEM_VALUE = 2054;   // write a single item value

        // NetClient
        public const ushort VNET_REQ_CHECK_PROJECT_HASH = 3001;         // check if project hash changed
        public const ushort VNET_RES_CHECK_PROJECT_HASH = 3002;         // check if project hash changed
        public const ushort VNET_REQ_PROJECT_FILE = 3003;               // transport project related file
        public const ushort VNET_RES_PROJECT_FILE = 3004;               // transport project related file
        public const ushort VNET_CMD_LOG_CLIENT_ERROR = 3005;
        public const ushort VNET_CMD_LOG_CLIENT_WARNING = 3006;
        public const ushort VNET_CMD_LOG_CLIENT_INFO = 3007;
        public const ushort VNET_CMD_LOG_CLIENT_SYSERROR = 3008;
        public const ushort VNET_CMD_LOG_CLIENT_DEBUG = 3009;

        // login actions
        public const ushort VNET_CMD_SET_USER = 3020;

        // client event
        public const ushort VNET_EVT_ERROR = 3100;                      // return client error/exception

        // WebServer
        public const ushort VNET_CMD_WEBSERVER_SYS = 4001;              // execute command on webserver

        // WebServer Database Commands
        // ***************************
        public const ushort VNET_REQ_DB_QUERY_ITEM = 4002;              // query a single item, just informations can be queried
        public const ushort VNET_RES_DB_QUERY_ITEM = 4003;
        public const ushort VNET_REQ_DB_QUERY_ITEMS = 4004;             // query multiple items, just informations can be queried
        public const ushort VNET_RES_DB_QUERY_ITEMS = 4005;

        // Module Extensions
        public const ushort VNET_MOD_EX_ENABLED  = 5000;    // Start of Module specific commands
        public const ushort VNET_MOD_EX_CMD      = 5001;
        public const ushort VNET_MOD_EX_REQ      = 5002;
        public const ushort VNET_MOD_EX_RES      = 5003;
        public const ushort VNET_MOD_EX_SRV_EVENT = 5004;
        public const ushort VNET_MOD_EX2_CMD     = 5011;
        public const ushort VNET_MOD_EX2_REQ     = 5012;
        public const ushort VNET_MOD_EX2_RES     = 5013;
        public const ushort VNET_MOD_EX2_SRV_EVENT = 5014;

        public const ushort XCMD_DirectCommand =      5100;                 // Data - directly send command to the server, without big buffers
        public const ushort XCMD_RequestSynchronization = 5001;            // request data synchronization from the server
        public const ushort XCMD_SendFullData = 5103;                      // Data - send all items
        public const ushort XCMD_SendExtFullData = 5104;                   // Data - send all items extended
        public const ushort XCMD_SendExtFullDataResponse = 5105;           // Data - send extended data sets with results
    }
}
