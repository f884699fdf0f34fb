/*
 * Command parameter definition that also carries a configured string value.
 */
using ConfigImport.Attributes;


namespace ZENMETIX.Toolbox.Data.VoyagerWorkspace.Config
{
   public class XCommandParam : XCommandParamDefinition
   {
      [Config("value")]
      public string Value { get; set; }
   }
}
