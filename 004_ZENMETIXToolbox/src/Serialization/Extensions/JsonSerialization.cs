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

            var stream1 = new MemoryStream();
            
            new DataContractJsonSerializer(self.GetType()).WriteObject(stream1, self);

            stream1.Seek(0L, SeekOrigin.Begin);

            return new StreamReader(stream1).ReadToEnd();
        }
    }
}
