using renvoVo.ViewBase;

namespace renvoVo.View
{
    /// <summary>
    /// The page the main window shows first
    /// </summary>
    public interface IDefaultView : IPageView
    {
    }
}
