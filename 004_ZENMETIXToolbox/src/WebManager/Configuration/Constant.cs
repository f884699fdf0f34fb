using System.Xml.Serialization;

namespace ZENMETIX.Toolbox.WebManager.Configuration
{
    public class Constant
    {
        [XmlElement("name")]
        public string Name { get; set; }

        [XmlElement("value")]
        public string Value { get; set; }

        public Constant() {}

        public Constant(string name, string value)
        {
            Name = name;
            Value = value;
        }
    }
}
