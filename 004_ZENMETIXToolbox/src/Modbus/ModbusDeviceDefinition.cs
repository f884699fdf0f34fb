/*
 * Describes one Modbus device of xio.Modbus.DeviceDefinitions.dat as a ConfigBase record with
 * twenty fields tagged at indexes 0 to 19, keyed on Name alone. The constructor seeds Port and
 * SlaveId. IgnoreItemsQuality reaches the file as "T", "F" or "" through a text companion, and the
 * remaining fields are plain properties.
 */
using ConfigImport;
using ConfigImport.Attributes;
using ZENMETIX.Toolbox.Data.Extensions;
using System.ComponentModel.DataAnnotations;

namespace ZENMETIX.Toolbox.Modbus
{
    [ConfigFileName(key: "xio.Modbus.DeviceDefinitions.dat")]
    public class ModbusDeviceDefinition : ConfigBase
    {
        public ModbusDeviceDefinition()
        {
            // 502 is the standard Modbus TCP port, and 0 is the slave id used unless a set
            // replaces it. Both properties are nullable, so a later set can also clear them.
            Port=502;
            SlaveId = 0;
        }
        /// <summary>
        /// Name is the only Key, so two entries with the same name identify the same device.
        /// </summary>
        [ConfigCsv( fieldIndex: 0, parseMask: 0)]
        [Key]
        public string Name { get; set; }
        [ConfigCsv( fieldIndex: 1, parseMask: 0)]
        public string IpAddress { get; set; }
        [ConfigCsv( fieldIndex: 2, parseMask: 0)]
        public int? Port { get; set; }
        [ConfigCsv( fieldIndex: 3, parseMask: 0)]
        public int? SlaveId { get; set; }
        [ConfigCsv( fieldIndex: 4, parseMask: 0)]
        public string Description { get; set; }
        [ConfigCsv( fieldIndex: 5, parseMask: 0)]
        public string Endianness { get; set; }
        [ConfigCsv( fieldIndex: 6, parseMask: 0)]
        public bool? Wordswap { get; set; }
        [ConfigCsv( fieldIndex: 7, parseMask: 0)]
        public bool? DWordswap { get; set; }
        [ConfigCsv( fieldIndex: 8, parseMask: 0)]
        public bool? Bitswap { get; set; }
        [ConfigCsv( fieldIndex: 9, parseMask: 0)]
        public int? MaxParallelCommands { get; set; }
        [ConfigCsv( fieldIndex: 10, parseMask: 0)]
        public int? RequestTimeout { get; set; }
        [ConfigCsv( fieldIndex: 11, parseMask: 0)]
        public int? RetryCount { get; set; }
        [ConfigCsv( fieldIndex: 12, parseMask: 0)]
        public int? RetryTimeout { get; set; }
        [ConfigCsv( fieldIndex: 13, parseMask: 0)]
        public string WriteMode { get; set; }
        [ConfigCsv( fieldIndex: 14, parseMask: 0)]
        public string AddressMapping { get; set; }

        [ConfigCsv( fieldIndex: 15, parseMask: 0)]
        public string IgnoreItemsQualityBms
        {
            get { return IgnoreItemsQuality.HasValue ? (IgnoreItemsQuality.Value ? "T" : "F") : ""; }
            set
            {
                // Empty or null text clears IgnoreItemsQuality before ToBoolOrNull is reached, and
                // other text gets ToBoolOrNull's result. The getter maps true, false and null to
                // "T", "F" and "".
                if (value.IsNullOrEmpty())
                {
                    IgnoreItemsQuality = null;
                    return;
                }
                var val = value.ToBoolOrNull();
                IgnoreItemsQuality = val;
            }
        }
        public bool? IgnoreItemsQuality { get; set; }
        [ConfigCsv( fieldIndex: 16, parseMask: 0)]
        public bool? DeviceIdentification { get; set; }
        [ConfigCsv( fieldIndex: 17, parseMask: 0)]
        public int? RefreshInterval { get; set; }
        [ConfigCsv( fieldIndex: 18, parseMask: 0)]
        public int? TransmissionGap { get; set; }
        [ConfigCsv( fieldIndex: 19, parseMask: 0)]
        public string DeviceType { get; set; }
    }
}
