/*
 * Describes one device entry of zenmetixDeviceDefinitions.35.dat as a ConfigBase record with five
 * fields tagged at indexes 0 to 4. PhyiscalAddress and Ip both carry Key, so the pair together
 * identifies an entry.
 */
using ConfigImport;
using ConfigImport.Attributes;
using System.ComponentModel.DataAnnotations;

namespace ZENMETIX.Toolbox.KNX
{
    [ConfigFileName(key: "zenmetixDeviceDefinitions.35.dat")]
    public class KnxDeviceDefinition35 : ConfigBase
    {
        [ConfigCsv( fieldIndex: 0, parseMask: 0), Key]
        public string PhyiscalAddress { get; set; }
        [ConfigCsv( fieldIndex: 1, parseMask: 0), Key]
        public string Ip { get; set; }
        [ConfigCsv( fieldIndex: 2, parseMask: 0)]
        public int PollingInterval { get; set; }
        [ConfigCsv( fieldIndex: 3, parseMask: 0)]
        public string Description { get; set; }
        [ConfigCsv( fieldIndex: 4, parseMask: 0)]
        public string Alias { get; set; }

    }
}
