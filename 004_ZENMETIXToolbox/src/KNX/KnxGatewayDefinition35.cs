/*
 * Describes one gateway entry of zenmetixGatewayDefinitions.35.dat as a ConfigBase record with ten
 * fields tagged at indexes 0 to 9. Ip is the only Key, so each address identifies a single
 * gateway. GatewayType, Name, ManagementCode and DeviceAuthCode carry ImportUpdate, and the other
 * non-key fields do not.
 */
using ConfigImport;
using ConfigImport.Attributes;
using System.ComponentModel.DataAnnotations;

namespace ZENMETIX.Toolbox.KNX
{
    [ConfigFileName(key: "zenmetixGatewayDefinitions.35.dat")]
    public class KnxGatewayDefinition35 : ConfigBase
    {
        [ConfigCsv( fieldIndex: 0, parseMask: 0), Key]
        public string Ip { get; set; }
        [ConfigCsv( fieldIndex: 1, parseMask: 0), ImportUpdate]
        public string GatewayType { get; set; }
        /// <summary>
        /// Port is a plain int, not nullable, so it reads as 0 until something sets it.
        /// </summary>
        [ConfigCsv( fieldIndex: 2, parseMask: 0)]
        public int Port { get; set; }
        [ConfigCsv( fieldIndex: 3, parseMask: 0), ImportUpdate]
        public string Name { get; set; }
        [ConfigCsv( fieldIndex: 4, parseMask: 0)]
        public string Location { get; set; }
        [ConfigCsv( fieldIndex: 5, parseMask: 0)]
        public string Description { get; set; }
        [ConfigCsv( fieldIndex: 6, parseMask: 0)]
        public string Options { get; set; }
        [ConfigCsv( fieldIndex: 7, parseMask: 0), ImportUpdate]
        public string ManagementCode { get; set; }
        [ConfigCsv( fieldIndex: 8, parseMask: 0), ImportUpdate]
        public string DeviceAuthCode { get; set; }
        [ConfigCsv( fieldIndex: 9, parseMask: 0)]
        public string IndividualAddress { get; set; }

    }
}
