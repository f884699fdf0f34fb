/*
 * Base contract for all views. It offers error, info and yes/no message boxes, a file dialog, and
 * load events for the view and its view model. It also exposes a page title and a data context.
 */
using System;
using System.Windows;

namespace renvoVo.ViewBase
{
    public interface IView
    {
        void ShowErrorMessage(string title, string message);

        void ShowInfoMessage(string title, string message);

        MessageBoxResult ShowYesNoQuestionMessage(string title, string message);

        /// <summary>
        /// The filter defaults to an empty string.
        /// </summary>
        string ShowFileDialog(string filter = "");

        event EventHandler ViewModelLoaded;

        event EventHandler ViewLoaded;
         string PageTitle { get; set; }

        object DataContext { get; set; }
    }
}
