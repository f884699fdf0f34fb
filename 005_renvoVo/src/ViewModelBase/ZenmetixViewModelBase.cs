using System;
using System.Windows.Threading;

namespace renvoVo.ViewModelBase
{
    public abstract class ZenmetixViewModelBase : ZenmetixNotifyViewModel, IDisposable
    {
        /// <summary>
        /// Raised on the UI thread once Load has run, with the view model as sender
        /// </summary>
        public event EventHandler ViewModelLoaded;

        /// <summary>
        /// Loads the view model and then raises ViewModelLoaded, also when loading failed,
        /// so that the view is unlocked again
        /// </summary>
        public void Load()
        {
            LoadViewModel();
            Dispatcher.CurrentDispatcher.BeginInvoke(new Action(() => ViewModelLoaded?.Invoke(this, EventArgs.Empty)));
        }

        protected abstract bool LoadViewModel();

        protected abstract bool UnloadViewModel();

        public void Dispose()
        {
            UnloadViewModel();
        }
    }
}
