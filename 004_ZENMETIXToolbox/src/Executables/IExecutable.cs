/*
 * Names an executable by its process name and its service name.
 */
namespace ZENMETIX.Toolbox.Executables
{
    public interface IExecutable
    {
        string ProcessName { get; }
        string ServiceName { get; }
    }
}
