// Stand-in for Ookii.Dialogs.Wpf's VistaFolderBrowserDialog: hands on to WinForms' FolderBrowserDialog.
using System.Windows.Forms;

namespace Ookii.Dialogs.Wpf
{
    public class VistaFolderBrowserDialog
    {
        public string Description { get; set; } = "";

        public bool ShowNewFolderButton { get; set; } = true;

        /// <summary>
        /// The chosen folder, "" when none was chosen
        /// </summary>
        public string SelectedPath { get; set; } = "";

        public bool? ShowDialog()
        {
            using (var dialog = new FolderBrowserDialog { Description = Description, ShowNewFolderButton = ShowNewFolderButton, SelectedPath = SelectedPath })
            {
                if (dialog.ShowDialog() != DialogResult.OK)
                    return false;
                SelectedPath = dialog.SelectedPath;
                return true;
            }
        }
    }
}
