using renvoVo.ViewBase;

namespace Zenmetix.Bms.Platform.WorkspaceConverter.View
{
    /// <summary>
    /// The converter page, as its view model sees it
    /// </summary>
    public interface IWorkspaceConverterView : IPageView
    {
        /// <summary>
        /// The chosen folder, null when none was chosen
        /// </summary>
        string ShowDirectoryDialog();

        /// <summary>
        /// Lets the user save a copy of the file, true if it was saved
        /// </summary>
        bool SaveFile(string path);

        /// <summary>
        /// Asks for the VNET password and PIN
        /// </summary>
        (string Password, string Pin) GetVoyageServerProperties();
    }
}
