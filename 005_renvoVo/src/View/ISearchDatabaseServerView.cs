/*
 * Page view contract for the database server search screen, adding only Close.
 */
using renvoVo.ViewBase;

namespace renvoVo.View
{
    public interface ISearchDatabaseServerView : IPageView
    {
        void Close();
    }
}
