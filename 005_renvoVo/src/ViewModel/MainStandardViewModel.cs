using renvoVo.View;

namespace renvoVo.ViewModel
{
    /// <summary>
    /// The view model of the main window without MahApps
    /// </summary>
    public class MainStandardViewModel : MainViewModel
    {
        public MainStandardViewModel(IStandardMainView view, string pageTitle, bool pageTitleAlreadyTranslated)
            : base(view, pageTitle, pageTitleAlreadyTranslated)
        {
        }
    }
}
