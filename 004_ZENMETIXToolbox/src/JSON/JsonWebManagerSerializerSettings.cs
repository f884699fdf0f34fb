/*
 * Same preset as the base settings, except that the default contract resolver keeps property names
 * in their declared casing.
 */
using Newtonsoft.Json.Serialization;

namespace ZENMETIX.Toolbox.JSON
{
    public class JsonWebManagerSerializerSettings : JsonSerializerSettings
    {
        public JsonWebManagerSerializerSettings(bool useUtcTime = true, bool useStringEnumConverter = true)
            : base(useUtcTime, useStringEnumConverter)
        {
            ContractResolver = new DefaultContractResolver();
        }
    }
}
