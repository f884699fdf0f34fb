/*
 * Contract for the main window. It mirrors standard window members (state and closing events,
 * activation, showing, hiding, taskbar, icon and resources) and adds navigation to page views, a
 * return to login, and a MahApps progress dialog. That dialog's controller is returned to the
 * caller.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shell;
using MahApps.Metro.Controls.Dialogs;
using renvoVo.ViewBase;

namespace renvoVo.View
{
    public interface IMainView : IWindowView
    {
        #region Base Window Functions

        event EventHandler StateChanged;

        event CancelEventHandler Closing;

        bool Activate();

        void Show();

        void Hide();

        void Close();

        /// <summary>
        /// T must implement IView, so only view types can be navigated to.
        /// </summary>
        void Navigate <T>() where T : IView;

        bool? ShowDialog();

        void ToLogin();

        /// <summary>
        /// The returned controller drives the dialog's progress and closing.
        /// </summary>
        Task<ProgressDialogController> ShowProgress(string title, string message, bool isCancelable);

        #endregion

        TaskbarItemInfo TaskbarItemInfo { get; }

        WindowState WindowState { get; set; }
        
        object FindResource(object resourceKey);

        bool ShowInTaskbar { get; set; }

        ImageSource Icon { get; set; }

        bool ShowIconOnTitleBar { get; set; }
    }
}
