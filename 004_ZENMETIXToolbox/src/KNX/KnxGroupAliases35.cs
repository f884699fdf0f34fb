/*
 * Describes one group alias of zenmetixGroupAliases.35.dat as a ConfigBase record. MainGroup,
 * MiddleGroup and GatewayIp together form the key, and all four fields carry ImportUpdate.
 * MiddleGroup is nullable, so a key can lack a middle group.
 */
using ConfigImport;
using ConfigImport.Attributes;
using System.ComponentModel.DataAnnotations;

namespace ZENMETIX.Toolbox.KNX
{
    [ConfigFileName(key: "zenmetixGroupAliases.35.dat")]
    public class KnxGroupAliases35 : ConfigBase
    {
        [ConfigCsv( fieldIndex: 0, parseMask: 0), ImportUpdate, Key]
        public int MainGroup { get; set; }
        [ConfigCsv( fieldIndex: 1, parseMask: 0), ImportUpdate, Key]
        public int? MiddleGroup { get; set; }
        [ConfigCsv( fieldIndex: 2, parseMask: 0), ImportUpdate, Key]
        public string GatewayIp { get; set; }
        [ConfigCsv( fieldIndex: 3, parseMask: 0), ImportUpdate]
        public string Name { get; set; }

    }
}
