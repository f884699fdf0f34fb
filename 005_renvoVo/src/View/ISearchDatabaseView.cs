/*
 * Page view contract for the database search screen, adding only Close.
 */
using renvoVo.ViewBase;

namespace renvoVo.View
{
    public interface ISearchDatabaseView : IPageView
    {
        void Close();
    }
}
