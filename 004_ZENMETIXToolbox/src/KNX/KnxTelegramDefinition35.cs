/*
 * One CSV row of a KNX telegram definition from the named .dat file, with each property bound to a
 * column index. The group address and gateway IP together form the key, and columns 2 to 7 carry
 * the ImportUpdate mark. The four flag columns are stored as nullable bools and reach the CSV
 * through string companions.
 */
using System.ComponentModel.DataAnnotations;
using ConfigImport.Attributes;
using ZENMETIX.Toolbox.Data.Extensions;

namespace ZENMETIX.Toolbox.KNX
{
    [ConfigFileNameAttribute("zenmetixTelegramDefinitions.35.dat")]
    public class KnxTelegramDefinition35 : ConfigImport.ConfigBase
    {
        [ConfigCsvAttribute(0)]
        [Key]
        public string GroupAddress { get; set; }

        [ConfigCsvAttribute(1)]
        [Key]
        public string KnxGatewayIp { get; set; }

        [ConfigCsvAttribute(2)]
        [ImportUpdate]
        public string Prio { get; set; }

        [ConfigCsvAttribute(3)]
        [ImportUpdate]
        public string DataSize { get; set; }

        [ConfigCsvAttribute(4)]
        [ImportUpdate]
        public string DataType { get; set; }

        [ConfigCsvAttribute(5)]
        [ImportUpdate]
        public string Signing { get; set; }

        [ConfigCsvAttribute(6)]
        [ImportUpdate]
        public string Unit { get; set; }

        [ConfigCsvAttribute(7)]
        [ImportUpdate]
        public string Description { get; set; }

        /// <summary>
        /// Columns 8 to 10 hold free text and, unlike columns 2 to 7, carry no ImportUpdate mark.
        /// </summary>
        [ConfigCsvAttribute(8)]
        public string Path { get; set; }

        [ConfigCsvAttribute(9)]
        public string ControlData { get; set; }

        [ConfigCsvAttribute(10)]
        public string Alias { get; set; }

        [ConfigCsvAttribute(11)]
        public string ReadOnReconnectStr
        {
            // An unset flag becomes an empty column, true becomes T and false becomes F; the
            // setter passes the column text to ToBoolOrNull.
            get
            {
                if (!ReadOnReconnect.HasValue)
                    return "";

                return ReadOnReconnect.Value ? "T" : "F";
            }
            set { ReadOnReconnect = value.ToBoolOrNull(); }
        }
        /// <summary>
        /// Has no ConfigCsv index of its own; column 11 reaches it only through ReadOnReconnectStr.
        /// </summary>
        public bool? ReadOnReconnect { get; set; }


        [ConfigCsvAttribute(12)]
        public string ReadCyclInterval { get; set; }


        /// <summary>
        /// Same T, F or empty mapping as column 11, applied to Persist.
        /// </summary>
        [ConfigCsvAttribute(13)]
        public string PersistStr
        {
            get
            {
                if (!Persist.HasValue)
                    return "";

                return Persist.Value ? "T" : "F";
            }
            set { Persist = value.ToBoolOrNull(); }
        }
        public bool? Persist { get; set; }


        /// <summary>
        /// Same T, F or empty mapping, applied to Historical.
        /// </summary>
        [ConfigCsvAttribute(14)]
        public string HistoricalStr
        {
            get
            {
                if (!Historical.HasValue)
                    return "";

                return Historical.Value ? "T" : "F";
            }
            set { Historical = value.ToBoolOrNull(); }
        }
        public bool? Historical { get; set; }


        /// <summary>
        /// Same T, F or empty mapping, applied to Synchronize.
        /// </summary>
        [ConfigCsvAttribute(15)]
        public string SynchronizeStr
        {
            get
            {
                if (!Synchronize.HasValue)
                    return "";

                return Synchronize.Value ? "T" : "F";
            }
            set { Synchronize = value.ToBoolOrNull(); }
        }
        public bool? Synchronize { get; set; }

    }
}
