/*
 * Separator choices: all, the operating system's, or the web form.
 */
namespace ZENMETIX.Toolbox.IO
{
    public enum DirecorySeparator
    {
        All = 0x00,
        OS = 0x01,
        Web = 0x02
    }
}
