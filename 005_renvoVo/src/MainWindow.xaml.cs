/*
 * Main shell window that shows one page at a time in PageControl and sets the shared static
 * defaults that MainStandardWindow also reads. Loading follows the same sequence as
 * MainStandardWindow: after its view model loads it navigates to IDefaultView, and each navigation
 * disposes the old page view model, locks the UI with a localized "LoadModel" status and unlocks
 * when the new page's view model reports loaded. While the busy indicator is active, closing is
 * cancelled. Progress dialogs use the MahApps ShowProgressAsync dialog.
 */
using System;
using System.ComponentModel;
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
    public partial class  MainWindow : ZenmetixWindow<MainViewModel>, IMainView
    {
        private readonly string mPageTitle__;
        private readonly bool mPageTitleAlreadyTranslated__;
        /// <summary>
        /// These statics are read when a window is constructed or when its view model is created,
        /// so they must be set before that point to take effect.
        /// </summary>
        public static Visibility DefaultToLoginVisible { get; set; } = Visibility.Visible;
        public static int DefaultWindowHeight { get; set; } = 800;
        public static int DefaultWindowWidth { get; set; } = 1024;
        public static ResizeMode DefaultResizeMode { get; set; } = ResizeMode.CanResizeWithGrip;
        public static bool DefaultShowTitle { get; set; } = true;
        public static bool DefaultShowHorizontalLine { get; set; } = true;

        public static bool DefaultShowHeader { get; set;  } = true;

        public bool BackToLogin { get; set; }

        public MainWindow(string pageTitle)
        {
            // A title passed in here is marked as not yet translated. The parameterless
            // constructor instead stores the localized "PageTitle" text and marks it translated.
            mPageTitle__ = pageTitle;
            mPageTitleAlreadyTranslated__ = false;
            InitializeComponent();
            this.Width = DefaultWindowWidth;
            this.Height = DefaultWindowHeight;
            this.ResizeMode = DefaultResizeMode;
            BackToLogin = false;
        }

        public MainWindow()
        {
            mPageTitleAlreadyTranslated__ = true;
            mPageTitle__ = ZenmetixLocalization.Instance.GetLanguage("PageTitle");
            
            InitializeComponent();
            this.Width = DefaultWindowWidth;
            this.Height = DefaultWindowHeight;
            this.ResizeMode = DefaultResizeMode;
        }

        protected override void OnViewModelLoaded()
        {
            // The default page is shown only once the window's own view model has finished
            // loading.
            Navigate<IDefaultView>();
            base.OnViewModelLoaded();
        }

        protected override MainViewModel CreateViewModel()
        {
            var viewModel = new MainViewModel(this, mPageTitle__, mPageTitleAlreadyTranslated__)
            {
                ToLoginVisible = DefaultToLoginVisible
            };
            // The window's DataContext is set here, while the view model is being built.
            DataContext = viewModel;
            return viewModel;
        }

        public void Navigate<T>() where T : IView
        {
            ViewModel.CurrentViewModel?.Dispose();
            // The localized "LoadModel" text appears in the footer until UnLockUi clears it to an
            // empty string.
            LockUi(ViewModel.CurrentViewModel,ZenmetixLocalization.Instance.GetLanguage("LoadModel"));
            var view = ViewFactory.CreateView<T, IView>(this);
            // Clearing DataContext stops the page inheriting this window's MainViewModel before
            // the page sets its own.
            view.DataContext = null;

            Console.WriteLine(@"Loading viewmodel "+view.PageTitle);
            // This subscribes before setting Content, since the page raises ViewModelLoaded only
            // after it is loaded into the tree.
            view.ViewModelLoaded += Page_ViewModelLoaded;
            PageControl.Content = view;
        }

        public void ToLogin()
        {
            // The flag is set before Close. If the close is cancelled because the UI is busy,
            // BackToLogin stays true while the window remains open.
            BackToLogin = true;
            Close();
        }

        public async Task<ProgressDialogController> ShowProgress(string title, string message, bool isCancelable)
        {
            // This awaits MahApps' progress dialog on this window and hands its controller to the
            // caller, who updates and closes it.
            return await this.ShowProgressAsync(title, message, isCancelable);
        }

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
            if(viewModel != null)Console.WriteLine(@"UnlockUI..."+viewModel.GetType().Name);
            else Console.WriteLine(@"UnlockUI...");

            // The unlock goes through Dispatcher.Invoke so that view-model code running off the UI
            // thread can call it.
            Dispatcher.Invoke(() =>
            {
                IsBusy.IsActive = false;
                PageControl.IsEnabled = true;
                footerControl.Status = "";
            });
        }

        private void Page_ViewModelLoaded(object sender, EventArgs e)
        {
            ViewModel.CurrentViewModel = (ZenmetixViewModelBase)sender;
            UnLockUi((ZenmetixNotifyViewModel) sender);
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            // The busy indicator is active from each LockUi until the matching UnLockUi. For
            // example, a close during page loading is cancelled and the window stays open.
            if (IsBusy.IsActive)
            {
                e.Cancel = true;
            }
            base.OnClosing(e);
        }
    }
}
