/*
 * The service configuration, serialized as a "config" element with "cert" and "const" children.
 * Applications are not serialized and come from Default. Merge combines a base configuration with
 * an incoming one into a new object.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace ZENMETIX.Toolbox.WebManager.Configuration
{
    [XmlType(TypeName = "config")]
    public class ServiceConfig
    {
        [XmlElement("cert")]
        public Certificate Certificate { get; set; }

        /// <summary>
        /// Because this is ignored, a deserialized configuration ends up with the empty list made
        /// by the constructor.
        /// </summary>
        [XmlIgnore]
        public List<Application> Applications { get; set; }

        [XmlElement("const")]
        public List<Constant> Constants { get; set; }

        public ServiceConfig()
        {
            Applications = new List<Application>();
            Constants = new List<Constant>();
        }

        /// <summary>
        /// Eleven applications with five port and security constants. Dashboard is hidden and has
        /// an empty path and icon. Alarms uses the database, while Trending and Reporting require
        /// it.
        /// </summary>
        public static ServiceConfig Default()
        {
            return new ServiceConfig
            {
                Applications = new List<Application>
                {
                    new Application(ApplicationNames.Alarms, "/alarms", "alarms") { UsesDatabase = true },
                    new Application(ApplicationNames.Scheduler, "/scheduler", "scheduler"),
                    new Application(ApplicationNames.Trending, "/trending", "trending") { RequiresDatabase = true },
                    new Application(ApplicationNames.VisuManagement, "/visu-management", "visumanagement"),
                    new Application(ApplicationNames.Explorer, "/explorer", "explorer"),
                    new Application(ApplicationNames.Templates, "/templates", "templates"),
                    new Application(ApplicationNames.Shutter, "/shutter", "shutter"),
                    new Application(ApplicationNames.Reporting, "/reporting", "reporting") { RequiresDatabase = true },
                    new Application(ApplicationNames.Diagnosis, "/diagnosis", "diagnosis"),
                    new Application(ApplicationNames.Visualization, "/visualization", "visualization"),
                    new Application(ApplicationNames.Dashboard, string.Empty, string.Empty) { IsVisible = false }
                },
                Constants = new List<Constant>
                {
                    new Constant(ConstantKey.WebManagerPort, ConstantValue.WebManagerPort),
                    new Constant(ConstantKey.WebManagerSecurePort, ConstantValue.WebManagerSecurePort),
                    new Constant(ConstantKey.WebVisuPort, ConstantValue.WebVisuPort),
                    new Constant(ConstantKey.WebVisuSecurePort, ConstantValue.WebVisuSecurePort),
                    new Constant(ConstantKey.HttpSecureOnly, ConstantValue.HttpSecureOnly)
                }

            };
        }

        /// <summary>
        /// This configuration decides which constants and applications exist, and the incoming one
        /// only supplies values and the certificate. Example: with A and B here and B and C
        /// incoming, the result holds A with its own value and B with the incoming value, and C is
        /// dropped.
        /// </summary>
        public ServiceConfig Merge(ServiceConfig incomingConfiguration)
        {
            var result = new ServiceConfig();

            foreach (var existingConstant in Constants)
            {
                // The first incoming constant with the same name wins.
                var incomingConstant = incomingConfiguration.Constants.FirstOrDefault(a => a.Name == existingConstant.Name);
                result.Constants.Add(incomingConstant != null ? new Constant(incomingConstant.Name, incomingConstant.Value) : new Constant(existingConstant.Name, existingConstant.Value));
            }

            foreach (var existingApplication in Applications)
            {
                result.Applications.Add(new Application(existingApplication.Name, existingApplication.VirtualPath, existingApplication.Icon)
                {
                    UsesDatabase = existingApplication.UsesDatabase,
                    RequiresDatabase = existingApplication.RequiresDatabase,
                    IsVisible = existingApplication.IsVisible
                });
            }

            // The certificate comes only from the incoming configuration. If that has none, the
            // result has none, even when this configuration has one.
            if (incomingConfiguration.Certificate != null)
            {
                result.Certificate = new Certificate(incomingConfiguration.Certificate.SubjectName, incomingConfiguration.Certificate.StoreName);
            }

            return result;
        }
    }
}
