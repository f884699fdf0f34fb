namespace renvoVo.ViewBase
{
    /// <summary>
    /// A view shown as a page of the main window
    /// </summary>
    public interface IPageView : IView
    {
    }
}
