/*
 * XML-serializable record naming a certificate by subject and store.
 */
using System.Xml.Serialization;

namespace ZENMETIX.Toolbox.WebManager.Configuration
{
    public class Certificate
    {
        [XmlElement("subject")]
        public string SubjectName { get; set; }

        [XmlElement("storename")]
        public string StoreName { get; set; }

        /// <summary>
        /// Needed by XmlSerializer, which creates the object before filling its properties.
        /// </summary>
        public Certificate() {}

        public Certificate(string subjectName, string storeName)
        {
            SubjectName = subjectName;
            StoreName = storeName;
        }
    }
}
