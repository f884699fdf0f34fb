/*
 * Contract for the login screen, which navigates to database searches or the main view.
 */
using renvoVo.ViewBase;

namespace renvoVo.View
{
    public interface ILoginPageView : IWindowView
    {
        void ShowSearchDatabaseServerWindow();

        void ShowSearchDatabaseWindow();

        void ShowMain();
    }
}
