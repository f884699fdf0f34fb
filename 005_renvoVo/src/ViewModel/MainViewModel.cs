using System.Windows;
using renvoVo.Localization;
using renvoVo.View;
using renvoVo.ViewModelBase;

namespace renvoVo.ViewModel
{
    /// <summary>
    /// The view model of the main window: its title and the view model of the page shown
    /// </summary>
    public class MainViewModel : ZenmetixViewModelBase
    {
        private Visibility mToLoginVisible__;
        private ZenmetixViewModelBase mCurrentViewModel__;

        public MainViewModel(IMainView view, string pageTitle, bool pageTitleAlreadyTranslated)
        {
            view.PageTitle = pageTitleAlreadyTranslated ? pageTitle : ZenmetixLocalization.Instance.GetLanguage(pageTitle);
        }

        public Visibility ToLoginVisible
        {
            get => mToLoginVisible__;
            set
            {
                mToLoginVisible__ = value;
                OnPropertyChanged();
            }
        }

        public ZenmetixViewModelBase CurrentViewModel
        {
            get => mCurrentViewModel__;
            set
            {
                mCurrentViewModel__ = value;
                OnPropertyChanged();
            }
        }

        protected override bool LoadViewModel()
        {
            return true;
        }

        protected override bool UnloadViewModel()
        {
            return true;
        }
    }
}
