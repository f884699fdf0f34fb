/*
 * Process states, with Indeterminate when neither running nor stopped.
 */
namespace ZENMETIX.Toolbox.Executables
{
    public enum ExecutableStatus
    {
        Running,
        Stopped,
        Indeterminate
    }
}
