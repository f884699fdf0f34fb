namespace renvoVo.View
{
    /// <summary>
    /// The main window without MahApps
    /// </summary>
    public interface IStandardMainView : IMainView
    {
    }
}
