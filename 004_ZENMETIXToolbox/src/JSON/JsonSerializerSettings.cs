/*
 * Newtonsoft settings preset that writes camelCase property names and leaves out null values.
 * Dates are handled as UTC unless local time is requested. Enums are written as camelCase text
 * unless that converter is switched off.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;

namespace ZENMETIX.Toolbox.JSON
{
    public class JsonSerializerSettings : Newtonsoft.Json.JsonSerializerSettings
    {
        public JsonSerializerSettings(bool useUtcTime = true, bool useStringEnumConverter = true)
        {
            ContractResolver = new CamelCasePropertyNamesContractResolver();
            NullValueHandling = NullValueHandling.Ignore;

            DateTimeZoneHandling = useUtcTime ? DateTimeZoneHandling.Utc : DateTimeZoneHandling.Local;

            if (useStringEnumConverter)
            {
                var converter = new StringEnumConverter()
                {
                    CamelCaseText = true
                }; 
                Converters.Add(converter);
            }
        }
    }
}
