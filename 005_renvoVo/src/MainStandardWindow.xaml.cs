/*
 * Hosts one page at a time inside PageControl and holds the UI locked while each page's view model
 * loads. After the window's own view model loads, it navigates to IDefaultView. Navigate disposes
 * the current page view model, locks the UI, builds the next view through ViewFactory and listens
 * for that view's ViewModelLoaded. Page_ViewModelLoaded then records the sender as
 * CurrentViewModel and unlocks. ToLogin sets BackToLogin before closing, so whoever opened the
 * window can read the flag afterwards.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shell;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using renvoVo.Localization;
using renvoVo.View;
using renvoVo.ViewBase;
using renvoVo.ViewModel;
using renvoVo.ViewModelBase;

namespace renvoVo
{
    public partial class MainStandardWindow : ZenmetixStandardWindow<MainStandardViewModel>, IStandardMainView
    {
        /// <summary>
        /// The string-argument constructor stores the given title with the flag false. The
        /// parameterless one stores the "PageTitle" localization entry with the flag true. Both
        /// values go only to the view model's constructor.
        /// </summary>
        private readonly string mPageTitle__;
        private readonly bool mPageTitleAlreadyTranslated__;

        public bool BackToLogin { get; set; }
        
        public MainStandardWindow(string pageTitle)
        {
            mPageTitle__ = pageTitle;
            mPageTitleAlreadyTranslated__ = false;
            InitializeComponent();
            // These are read from MainWindow's static defaults once, here, so changing those
            // defaults later affects only windows created afterwards.
            Width = MainWindow.DefaultWindowWidth;
            Height = MainWindow.DefaultWindowHeight;
            ResizeMode = MainWindow.DefaultResizeMode;
            BackToLogin = false;
        }

        public MainStandardWindow()
        {
            mPageTitleAlreadyTranslated__ = true;
            mPageTitle__ = ZenmetixLocalization.Instance.GetLanguage("PageTitle");

            InitializeComponent();
            Width = MainWindow.DefaultWindowWidth;
            Height = MainWindow.DefaultWindowHeight;
            ResizeMode = MainWindow.DefaultResizeMode;
        }

        /// <summary>
        /// This runs after the base class has unlocked the UI for the window's view model.
        /// Navigating first locks it again until the default page's view model reports loaded.
        /// </summary>
        protected override void OnViewModelLoaded()
        {
            Navigate<IDefaultView>();
            base.OnViewModelLoaded();
        }

        protected override MainStandardViewModel CreateViewModel()
        {
            return new MainStandardViewModel(this, mPageTitle__, mPageTitleAlreadyTranslated__)
            {
                ToLoginVisible = MainWindow.DefaultToLoginVisible
            };
        }

        public void Navigate<T>() where T : IView
        {
            // The outgoing view model is disposed before LockUi receives it, and LockUi uses it
            // only to log its type name. On the first navigation CurrentViewModel is null.
            ViewModel.CurrentViewModel?.Dispose();
            LockUi(ViewModel.CurrentViewModel);

            var view = ViewFactory.CreateView<T, IView>(this);
            // An explicit null stops the page inheriting the window's DataContext until the page
            // assigns its own view model in its Loaded handler.
            view.DataContext = null;

            Console.WriteLine(@"Loading viewmodel "+view.PageTitle);
            // The handler is attached before the view enters PageControl, because entering the
            // tree is what leads to the page's Loaded event and then to its view model's loaded
            // event.
            view.ViewModelLoaded += Page_ViewModelLoaded;
            PageControl.Content = view;
        }

        public void ToLogin()
        {
            BackToLogin = true;
            Close();
        }

        public Task<ProgressDialogController> ShowProgress(string title, string message, bool isCancelable)
        {
            throw new NotSupportedException();
        }

        public bool ShowIconOnTitleBar { get; set; }

        public override void LockUi(ZenmetixNotifyViewModel viewModel)
        {
            LockUi(viewModel, "");
        }

        public override void LockUi(ZenmetixNotifyViewModel viewModel, string message)
        {
            IsBusy.IsActive = true;
            PageControl.IsEnabled = false;
            footerControl.Status = message;

            if (viewModel != null)
                Console.WriteLine(@"LockUI..." + viewModel.GetType().Name);
            else
                Console.WriteLine(@"LockUI...");
        }

        public override void UnLockUi(ZenmetixNotifyViewModel viewModel)
        {
            if (viewModel != null) Console.WriteLine(@"UnlockUI..." + viewModel.GetType().Name);
            else Console.WriteLine(@"UnlockUI...");

            // Only the unlock is marshalled onto the window's dispatcher, so UnLockUi may be
            // called from a non-UI thread. LockUi sets the controls directly.
            Dispatcher.Invoke(() =>
            {
                IsBusy.IsActive = false;
                PageControl.IsEnabled = true;
                footerControl.Status = "";
            });
        }

        private void Page_ViewModelLoaded(object sender, EventArgs e)
        {
            // ZenmetixPage raises ViewModelLoaded with its view model as sender. The sender must
            // therefore derive from both cast types, or these casts throw.
            ViewModel.CurrentViewModel = (ZenmetixViewModelBase) sender;
            UnLockUi((ZenmetixNotifyViewModel) sender);
        }
    }
}
