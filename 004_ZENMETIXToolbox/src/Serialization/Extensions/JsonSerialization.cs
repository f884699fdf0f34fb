/*
 * Serializes any object to JSON with DataContractJsonSerializer, using the object's runtime type;
 * null gives an empty string.
 */
using System.IO;
using System.Runtime.Serialization.Json;

namespace ZENMETIX.Toolbox.Serialization.Extensions
{
    public static class JsonSerialization
    {
        public static string JsonSerialize(this object self)
        {
            if (self == null)
            {
                return "";
            }

            var stream = new MemoryStream();
            
            new DataContractJsonSerializer(self.GetType()).WriteObject(stream, self);

            // WriteObject leaves the position at the end, so the stream is rewound before it is
            // read back.
            stream.Seek(0L, SeekOrigin.Begin);

            return new StreamReader(stream).ReadToEnd();
        }
    }
}
