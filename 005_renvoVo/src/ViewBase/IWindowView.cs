/*
 * Extends page views with UI locking tied to a view model, optionally with a message, plus file
 * and folder pickers.
 */
using renvoVo.ViewModelBase;

namespace renvoVo.ViewBase
{
    public interface IWindowView : IPageView, IView
    {
        void LockUi(ZenmetixNotifyViewModel viewModel);

        void LockUi(ZenmetixNotifyViewModel viewModel, string message);

        void UnLockUi(ZenmetixNotifyViewModel viewModel);

        string ShowSelectFileDialog(string filters);

        string ShowDirectorySelectorDialog(string initPath);
    }
}
