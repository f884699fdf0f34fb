/*
 * One mutable pair of strings, Old and New; both start null.
 */
namespace Zenmetix.Bms.Platform.WorkspaceConverter.ViewModel.WorkspaceConversion
{
    public class XLogicMap
    {
        public string Old { get; set; }
        public string New { get; set; }
    }
}
