/*
 * String keys that identify the web applications.
 */
namespace ZENMETIX.Toolbox.WebManager.Configuration
{
    public static class ApplicationNames
    {
        public const string Alarms = "alarms";
        public const string Dashboard = "dashboard";
        public const string Explorer = "explorer";
        public const string Metering = "metering";
        public const string Reporting = "reporting";
        public const string Scheduler = "scheduler";
        public const string Shutter = "shutter";
        public const string Trending = "trending";
        public const string VisuManagement = "visumanagement";
        public const string Templates = "templates";
        public const string Diagnosis = "diagnosis";
        public const string Visualization = "visualization";
        public const string Xio = "xio";

        /// <summary>
        /// Holds nine of the thirteen names. Dashboard, VisuManagement, Templates and Visualization
        /// are not included.
        /// </summary>
        public static string[] All = { Scheduler, Metering, Alarms, Explorer, Reporting, Trending, Shutter, Diagnosis, Xio };
    }
}
