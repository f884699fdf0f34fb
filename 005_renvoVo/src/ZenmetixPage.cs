/*
 * Base class for pages that create, load and expose their own view model once they first enter the
 * visual tree. The page's first Loaded event creates the view model through the subclass, starts
 * its Load and sets it as DataContext. When the view model reports loaded, the page raises
 * ViewModelLoaded with the view model as sender, which the hosting windows use to unlock their UI.
 * Message boxes go through the hosting IMainView. File picking is done directly with a WPF open
 * dialog.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using renvoVo.Base.Annotations;
using renvoVo.View;
using renvoVo.ViewBase;
using renvoVo.ViewModelBase;

namespace renvoVo
{
    public abstract class ZenmetixPage<T> : Page, IView, INotifyPropertyChanged where T : ZenmetixViewModelBase
    {
        
        /// <summary>
        /// Message helpers below forward to this view. The parameterless constructor leaves it null
        /// and also leaves Loaded unhooked, so no view model is created through that path.
        /// </summary>
        public IMainView MainView { get; set; }

        private string mTitle__;
        public T ViewModel
        {
            get { return mViewModel__; }
            private set
            {
                if (Equals(value, mViewModel__)) return;
                mViewModel__ = value;
                OnPropertyChanged();
            }
        }
        private T mViewModel__;

        public event EventHandler ViewModelLoaded;
        
        protected abstract T CreateViewModel();

        public event EventHandler ViewLoaded;


        protected ZenmetixPage()
        {
            
        }
        protected ZenmetixPage(IMainView mainView)
        {
            Loaded += ZenmetixPage_Loaded;
            MainView = mainView;
        }

        private void ZenmetixPage_Loaded(object sender, RoutedEventArgs e)
        {
            ViewLoaded?.Invoke(this,e);
            
            // Loaded can fire again if the page is removed and re-added to the tree. Unhooking
            // here keeps the view model from being created more than once.
            Loaded -= ZenmetixPage_Loaded;
            ViewModel = CreateViewModel();
            ViewModel.ViewModelLoaded += InternalViewModelLoaded;
            // DataContext is assigned after Load. If Load raises ViewModelLoaded synchronously,
            // listeners run before the binding context is set.
            ViewModel.Load();
            DataContext = ViewModel;
            PageLoaded();
        }

        private void InternalViewModelLoaded(object sender, EventArgs e)
        {
            // The view model, not the page, is passed as sender. The hosting window casts the
            // sender to its view-model types.
            ViewModelLoaded?.Invoke(ViewModel,e);
            // The handler unsubscribes itself, so a later loaded event from the same view model is
            // not forwarded.
            ViewModel.ViewModelLoaded -= InternalViewModelLoaded;
            ViewModel.PropertyChanged += ViewModel_PropertyChanged;
            OnViewModelLoaded();
        }

        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        protected virtual void OnViewModelLoaded()
        {
            
        }

        protected virtual void PageLoaded()
        {
        }

        public string PageTitle
        {
            get
            {
                return mTitle__;
            }
            set
            {
                // Title is written even when the value is unchanged, but PropertyChanged fires
                // only when PageTitle actually changes.
                Title = value;
                if (value == mTitle__) return;
                mTitle__ = value;
                OnPropertyChanged();
            }
        }

        public void ShowErrorMessage(string title, string message)
        {
            MainView.ShowErrorMessage(title,message);
        }

        public void ShowInfoMessage(string title, string message)
        {
            MainView.ShowInfoMessage(title,message);
        }

        public MessageBoxResult ShowYesNoQuestionMessage(string title, string message)
        {
            return MainView.ShowYesNoQuestionMessage(title,message);
        }

        
        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public string ShowFileDialog(string filter="")
        {
            // This opens in the user's Personal folder. If the user cancels or closes the dialog,
            // ShowDialog yields false or null and the method returns string.Empty rather than
            // null.
            var openFileDialog = new Microsoft.Win32.OpenFileDialog();
            openFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            openFileDialog.Filter = filter;
            var result = openFileDialog.ShowDialog();
            if (result != null && result.Value)
            {
                return openFileDialog.FileName;
            }

            return string.Empty;
        }

        /// <summary>
        /// An explicit implementation that lets callers holding only an IView set the page's
        /// FrameworkElement.DataContext, as Navigate does with null.
        /// </summary>
        object IView.DataContext
        {
            get => DataContext;
            set => DataContext = value;
        }
    }
}
