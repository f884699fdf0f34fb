/*
 * Finds a server installation's registry root under HKEY_LOCAL_MACHINE, and reads or writes values
 * below its SYSTEM, SETUP and DIRECTORY subkeys. Create picks the root by server type, trying the
 * WOW6432Node key before the native key. GetDirectory turns a BmsDirectory member into a value
 * name through its String attribute and reads that value from DIRECTORY. The constructor is
 * protected, so instances come from Create or from subclasses.
 */
using System;
using System.Text;
using ConfigImport.Attributes;
using Microsoft.Win32;
using ZENMETIX.Toolbox.Data.Extensions;

namespace ZENMETIX.Toolbox.BMS
{
    public class ServerRegistrySettings
    {
        #region Public and Private Definitions

        public enum BmsSubServerType
        {
            Unknown,
            Platform,
            MultiProtocolServer
        }

        public enum BmsServerType
        {
            Bms2,
            Bms4
        }

        public enum Section
        {
            None,
            System,
            Setup,
            Directory
        }

        /// <summary>
        /// Each String attribute text is the registry value name read under DIRECTORY.
        /// </summary>
        public enum BmsDirectory
        {
            [String("LogFiles")] LogFiles,
            [String("ConfigFiles")] ConfigFiles,
            [String("ProjectFiles")] ProjectFiles,
            [String("DataFiles")] DataFiles
        }

        /// <summary>
        /// Every read and write in this class goes through HKEY_LOCAL_MACHINE.
        /// </summary>
        public static readonly RegistryKey BaseRegistryKey = Registry.LocalMachine;

        #endregion

        #region Construction

        protected ServerRegistrySettings(String basePath)
        {
            BasePath = basePath;
        }

        #endregion

        #region Public Funtions

        public String BasePath { get; protected set; }

        /// <summary>
        /// Returns "" when the member has no String attribute or its text is empty. A missing
        /// DIRECTORY subkey gives null.
        /// </summary>
        public String GetDirectory(BmsDirectory directory)
        {
            var attr = directory.GetEnumMemberAttribute<StringAttribute, BmsDirectory>(true);
            return attr != null && !attr.Value.IsNullOrEmpty()
                ? ReadValue<String>(Section.Directory, attr.Value)
                : "";
        }

        /// <summary>
        /// Section.None appends nothing and reads from BasePath itself. For example, BasePath "X"
        /// with Setup reads from @"X\SETUP".
        /// </summary>
        public T ReadValue<T>(Section section, String valueName)
        {
            var path = new StringBuilder();

            path.Append(BasePath);
            switch (section)
            {
                case Section.System:
                    path.Append(@"\SYSTEM");
                    break;
                case Section.Setup:
                    path.Append(@"\SETUP");
                    break;
                case Section.Directory:
                    path.Append(@"\DIRECTORY");
                    break;
            }
            
            return BaseRegistryKey.Read<T>(path.ToString(), valueName);
        }

        /// <summary>
        /// The key is opened writable, and nothing happens when it does not exist. Every value is
        /// stored as the string from ToString, whatever T is, so a null value throws.
        /// </summary>
        public void WriteValue<T>(Section section, String valueName, T value)
        {
            var path = new StringBuilder();

            path.Append(BasePath);
            switch (section)
            {
                case Section.System:
                    path.Append(@"\SYSTEM");
                    break;
                case Section.Setup:
                    path.Append(@"\SETUP");
                    break;
                case Section.Directory:
                    path.Append(@"\DIRECTORY");
                    break;
            }

            var key = BaseRegistryKey.OpenSubKey(path.ToString(), true);
            if (key != null)
                key.SetValue(valueName, value.ToString());
        }

        /// <summary>
        /// The default here is Bms2, while ConfigProvider and DataProvider default to Bms4. If
        /// neither candidate key exists, an instance is still returned, with a null BasePath.
        /// </summary>
        public static ServerRegistrySettings Create(BmsServerType type = BmsServerType.Bms2)
        {
            switch (type)
            {
                case BmsServerType.Bms2:

                    var bms2Path = BaseRegistryKey.GetFirstExistingSubKey(
                        @"SOFTWARE\WOW6432Node\QualaToAutomation\QualaToLAB\QualaTo.VOYAGER.BMS.SERVER.2.0",
                        @"SOFTWARE\QualaToAutomation\QualaToLAB\QualaTo.VOYAGER.BMS.SERVER.2.0");

                    return new ServerRegistrySettings(bms2Path);


                case BmsServerType.Bms4:

                    var bms4Path = BaseRegistryKey.GetFirstExistingSubKey(
                        @"SOFTWARE\WOW6432Node\QualaToAutomation\QualaTo\QualaToBMSCoreServer40",
                        @"SOFTWARE\QualaToAutomation\QualaTo\QualaToBMSCoreServer40");

                    return new ServerRegistrySettings(bms4Path);

            }

            // Reached only for values outside the two named members.
            return null;
        }

        #endregion
    }
}
