/*
 * Holds one workspace command entry. ConfigImport fills each property from the settings key named
 * in its Config attribute.
 */
using System.Collections.Generic;
using ConfigImport.Attributes;

namespace ZENMETIX.Toolbox.Data.VoyagerWorkspace.Config
{
    public class XCommand
    {
        public XCommand()
        {
            // Params starts as an empty list, so callers can use it before or without an import.
            Params = new List<XCommandParam>();
        }

        [Config("name")]
        public string Name { get; set; }
        [Config("type")]
        public string Type { get; set; }
        [Config("desc")]
        public string Description { get; set; }
        [Config("branch")]
        public string Branch { get; set; }
        [Config("script")]
        public string Script { get; set; }

        [Config("params", true, true)]
        public List<XCommandParam> Params { get; protected set; }
    }
}
