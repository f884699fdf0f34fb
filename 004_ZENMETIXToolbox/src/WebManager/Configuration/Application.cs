/*
 * Describes one web application entry: name, virtual path, icon, database flags and visibility. A
 * new entry is visible, and both database flags start false.
 */
namespace ZENMETIX.Toolbox.WebManager.Configuration
{
    public class Application
    {
        public string Name { get; set; }
        public string VirtualPath { get; set; }
        public string Icon { get; set; }
        public bool UsesDatabase { get; set; }
        public bool RequiresDatabase { get; set; }
        public bool IsVisible { get; set; }

        public Application(string name, string virtualPath, string icon)
        {
            Name = name;
            VirtualPath = virtualPath;
            Icon = icon;
            IsVisible = true;
        }
    }
}
