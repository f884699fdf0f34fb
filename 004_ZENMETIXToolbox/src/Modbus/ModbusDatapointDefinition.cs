/*
 * Describes one Modbus datapoint of xio.Modbus.DatapointDefinitions.dat as a ConfigBase record
 * keyed on DeviceName, DatapointTypeStr and Address together. The type is kept in the file as text
 * and exposed as ModbusDatapointType by matching the enum's Description attributes. Persistent and
 * ReadOnReconnect are nullable bools with "T"/"F"/"" text companions, while the other bool? fields
 * are tagged directly.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using ConfigImport;
using ConfigImport.Attributes;
using ZENMETIX.Toolbox.Data.Enumeration;
using ZENMETIX.Toolbox.Data.Extensions;

namespace ZENMETIX.Toolbox.Modbus
{
    [ConfigFileName(key: "xio.Modbus.DatapointDefinitions.dat")]
    public class ModbusDatapointDefinition : ConfigBase
    {
        public enum ModbusDatapointType
        {
            [Description("discrete input")]
            DiscreteInput,
            [Description("coil")]
            Coil,
            [Description("input register")]
            InputRegister,
            [Description("holding register")]
            HoldingRegister,
            Invalid
        }

        [ConfigCsv( fieldIndex: 0, parseMask: 0), Key]
        public string DeviceName { get; set; }
        [ConfigCsv( fieldIndex: 1, parseMask: 0), Key]
        public string DatapointTypeStr { get; set; }

        public ModbusDatapointType DatapointType
        {
            get
            {
                ModbusDatapointType type;
                // The text is parsed afresh on every read and not cached, and any text
                // TryParseDescription rejects yields Invalid instead of an exception.
                if (!EnumHelper.TryParseDescription(DatapointTypeStr, true, out type))
                {
                    type = ModbusDatapointType.Invalid;
                }

                return type;
            }
            // Setting the type writes the member's description into DatapointTypeStr, which is the
            // part of the key that is actually stored.
            set { DatapointTypeStr = EnumHelper.GetEnumDescription(value); }
        }
        [ConfigCsv( fieldIndex: 2, parseMask: 0)]
        [Key]
        public int Address { get; set; }

        [ConfigCsv( fieldIndex: 3, parseMask: 0)]
        [ImportUpdate]
        public string DataType { get; set; }
        [ConfigCsv( fieldIndex: 4, parseMask: 0)]
        [ImportUpdate]
        public int? Size { get; set; }
        [ConfigCsv( fieldIndex: 5, parseMask: 0)]
        public string Description { get; set; }
        [ConfigCsv( fieldIndex: 6, parseMask: 0)]
        public int PollingInterval { get; set; }

        [ConfigCsv( fieldIndex: 7, parseMask: 0)]
        public string PersistentBms
        {
            get { return Persistent.HasValue ? (Persistent.Value ? "T" : "F") : ""; }
            set
            {
                // Empty or null text clears the flag here, before ToBoolOrNull is reached. Other
                // text gets ToBoolOrNull's result, and the getter then writes "T", "F" or "" back.
                if (value.IsNullOrEmpty())
                {
                    Persistent = null;
                    return;
                }
                var val = value.ToBoolOrNull();
                Persistent = val;
            }
        }

        /// <summary>
        /// Not tagged ConfigCsv, so it reaches the file only through PersistentBms.
        /// </summary>
        public bool? Persistent { get; set; }

        /// <summary>
        /// Historical through BitSwap are nullable bools with no text companion, so this class does
        /// not decide how their text is read.
        /// </summary>
        [ConfigCsv( fieldIndex: 8, parseMask: 0)]
        public bool? Historical { get; set; }

        [ConfigCsv( fieldIndex: 9, parseMask: 0)]
        public bool? Synchronize { get; set; }

        [ConfigCsv( fieldIndex: 10, parseMask: 0)]
        public bool? WordSwap { get; set; }

        [ConfigCsv( fieldIndex: 11, parseMask: 0)]
        public bool? DWordSwap { get; set; }

        [ConfigCsv( fieldIndex: 12, parseMask: 0)]
        public bool? BitSwap { get; set; }

        [ConfigCsv( fieldIndex: 13, parseMask: 0)]
        public string ReadOnReconnectBms
        {
            get { return ReadOnReconnect.HasValue ? (ReadOnReconnect.Value ? "T" : "F") : ""; }
            set
            {
                // Same handling as PersistentBms: empty or null text clears ReadOnReconnect before
                // ToBoolOrNull is reached.
                if (value.IsNullOrEmpty())
                {
                    ReadOnReconnect = null;
                    return;
                }
                var val = value.ToBoolOrNull();
                ReadOnReconnect = val;
            }
        }

        public bool? ReadOnReconnect { get; set; }

        [ConfigCsv( fieldIndex: 14, parseMask: 0)]
        public string WriteMode { get; set; }
    }
}
