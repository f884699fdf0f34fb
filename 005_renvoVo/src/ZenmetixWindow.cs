using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Forms;
using MahApps.Metro.Controls;
using renvoVo.Base.Annotations;
using renvoVo.View;
using renvoVo.ViewBase;
using renvoVo.ViewModelBase;
using MessageBoxResult = System.Windows.MessageBoxResult;

namespace renvoVo
{
    public abstract class ZenmetixWindow<T> : MetroWindow, IWindowView, INotifyPropertyChanged where T : ZenmetixViewModelBase
    {
        private string mTitle__;

        public T ViewModel { get; private set; }

        public event EventHandler ViewModelLoaded;

        public event EventHandler ViewLoaded;

        protected abstract T CreateViewModel();

        protected ZenmetixWindow()
        {
            Loaded += WindowLoadedEvent;
        }


        private void WindowLoadedEvent(object sender, RoutedEventArgs e)
        {
            LockUi(ViewModel);

            ViewLoaded?.Invoke(sender, e);
            Loaded -= WindowLoadedEvent;
            ViewModel = CreateViewModel();
            DataContext = ViewModel;
            ViewModel.ViewModelLoaded += InternalViewModelLoaded;
            ViewModel.Load();
            PageLoaded();
        }

        
        public virtual void LockUi(ZenmetixNotifyViewModel viewModel)
        {
        }

        public string ShowDirectorySelectorDialog(string initPath)
        {
            var folderBrowserDialog = new FolderBrowserDialog();
            folderBrowserDialog.SelectedPath = initPath;
            if (folderBrowserDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                return folderBrowserDialog.SelectedPath;
            }

            return null;
        }

        public virtual void LockUi(ZenmetixNotifyViewModel viewModel, string message)
        {
        }

        public virtual void UnLockUi(ZenmetixNotifyViewModel viewModel)
        {
        }

        public string ShowSelectFileDialog(string filters)
        {
            var dialog = new Microsoft.Win32.SaveFileDialog
            {
                Filter = filters
            };
            var result = dialog.ShowDialog();
            if (result != null && result.Value) {
                return dialog.FileName;
            }

            return null;
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            ViewModel.PropertyChanged -= ViewModel_PropertyChanged;
            ViewModel.Dispose();
            base.OnClosing(e);
        }

        private void InternalViewModelLoaded(object sender, EventArgs e)
        {
            ViewModelLoaded?.Invoke(sender,e);
            ViewModel.ViewModelLoaded -= InternalViewModelLoaded;
            ViewModel.PropertyChanged += ViewModel_PropertyChanged;
            UnLockUi(ViewModel);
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
                Title = value;
                if (value == mTitle__) return;
                mTitle__ = value;
                OnPropertyChanged();
            }
        }

        public void ShowErrorMessage(string title, string message)
        {
            System.Windows.MessageBox.Show(message, title, MessageBoxButton.OK, MessageBoxImage.Error);
        }

        public void ShowInfoMessage(string title, string message)
        {
            System.Windows.MessageBox.Show(message, title, MessageBoxButton.OK, MessageBoxImage.Information);

        }

        public MessageBoxResult ShowYesNoQuestionMessage(string title, string message)
        {
            return System.Windows.MessageBox.Show(message, title, MessageBoxButton.YesNo, MessageBoxImage.Question);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public string ShowFileDialog(string filter = "")
        {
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

        object IView.DataContext
        {
            get => DataContext;
            set => DataContext = value;
        }
    }
}
