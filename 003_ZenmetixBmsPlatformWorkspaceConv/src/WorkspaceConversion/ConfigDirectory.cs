/*
 * Five internal enum values, numbered 0 to 4 in declaration order.
 */
namespace Zenmetix.Bms.Platform.WorkspaceConverter.ViewModel.WorkspaceConversion
{
    enum ConfigDirectory
    {
        ConfigFiles,
        DataFiles,
        EventFiles,
        ScriptFiles,
        ProjectFiles,

    }
}
