using ZENMETIX.Toolbox.Data.Injection;
using ZENMETIX.Toolbox.IO.Logging;

namespace ZENMETIX.Toolbox.Enviroment
{
    /// <summary>
    /// Process wide settings of the toolbox
    /// </summary>
    public static class Globals
    {
        /// <summary>
        /// The sink of every toolbox log entry, null means no logging
        /// </summary>
        public static ILogger Logger { get; set; }

        /// <summary>
        /// The kernel used to create config objects
        /// </summary>
        public static TypeKernel DefaultTypeKernel { get; set; } = new TypeKernel();

        /// <summary>
        /// IsBackground of every thread the toolbox starts
        /// </summary>
        public static bool UseBackgroundThreads { get; set; } = true;
    }
}
