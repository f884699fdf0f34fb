/*
 * Shows a list of strings that is loaded in the background, lets the user narrow it by typed text,
 * and keeps the clicked entry in SelectedValue. The constructor takes the load task, and the
 * Loaded handler awaits it, storing the full list in mAllValues__ and showing it through Values.
 * Filter text reaches the Filter property only on Enter or on clear, because the XAML binding is
 * Explicit. A non-empty filter swaps Values for a filtered copy built on a background task, while
 * an empty one restores mAllValues__. OK and double-click only close the window; the selection is
 * already bound into SelectedValue.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using MahApps.Metro.Controls;
using renvoVo.Base.Annotations;
using renvoVo.Localization;
using renvoVo.WPF;

namespace renvoVo.Controls
{
    /// <summary>
    /// Interaction logic for SelectIFilterItemWindow.xaml
    /// </summary>
    public partial class SelectIFilterItemWindow : MetroWindow, INotifyPropertyChanged
    {
        /// <summary>
        /// The full unfiltered list, which stays null until the load task has completed in the
        /// Loaded handler.
        /// </summary>
        private ObservableCollection<string> mAllValues__;

        private string mFilter__;

        /// <summary>
        /// Backing field of Values; it holds either mAllValues__ itself or a filtered copy of it.
        /// </summary>
        private ObservableCollection<string> mValues__;
        /// <summary>
        /// Supplied by the caller and awaited once, when the window first loads.
        /// </summary>
        private readonly Task<IList<string>> mLoadStrings__;

        public ObservableCollection<string> Values
        {
            get => mValues__;
            private set
            {
                // Setting the same collection again raises no change notification.
                if (Equals(value, mValues__))
                    return;
                mValues__ = value;
                OnPropertyChanged();
            }
        }

        public string SelectedValue { get; set; }
        
        public string Filter
        {
            get => mFilter__;
            set
            {
                if (value == mFilter__)
                    return;
                mFilter__ = value;

                // An empty filter shows the full list again without starting a task.
                if (value == string.Empty)
                {
                    Values = mAllValues__;
                    // The caller name makes this notify "Filter".
                    OnPropertyChanged();

                    return;
                }

                // The task keeps its own filter, waits for the list to load and drops its result
                // when a newer filter has been set. Both sides are lower-cased, so the filter
                // "Ab" keeps "cAB" and "xaby" but drops "ba".
                var filter = value;
                Task filterTask = new Task(() =>
                {
                    var values = ListToObservable(
                        mLoadStrings__.Result.Where(a => a.ToLower().Contains(filter.ToLower()))
                            .ToList());
                    if (filter != mFilter__)
                        return;
                    Values = values;

                    OnPropertyChanged();
                });
                filterTask.Start();
            }
        }

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        /// <summary>
        /// The progress ring stays active until the load task finishes in the Loaded handler.
        /// </summary>
        public SelectIFilterItemWindow(Task<IList<string>> loadStrings)
        {
            ClearCommand = new DelegateCommand(ClearCommandAction);
            this.InitializeComponent();
            this.mLoadStrings__ = loadStrings;
            IsBusy.IsActive = true;
            this.Title = ZenmetixLocalization.Instance.GetLanguage("SelectWindow");
            this.Loaded += SelectIFilterItemWindow_Loaded;
        }

        /// <summary>
        /// The handler unsubscribes itself so that a later Loaded event does not reload the list.
        /// </summary>
        private async void SelectIFilterItemWindow_Loaded(object sender, RoutedEventArgs e)
        {
            mAllValues__ = ListToObservable(await mLoadStrings__);
            Values = mAllValues__;
            Loaded -= SelectIFilterItemWindow_Loaded;
            IsBusy.IsActive = false;
        }

        public ICommand ClearCommand { get; set; }

        /// <summary>
        /// Makes the window its own DataContext so the XAML bindings resolve against its
        /// properties. At this point mAllValues__ is still null.
        /// </summary>
        public override void BeginInit()
        {
            Values = mAllValues__;
            this.DataContext = this;
            base.BeginInit();
        }

        private ObservableCollection<T> ListToObservable<T>(IList<T> list)
        {
            return new ObservableCollection<T>(list);
        }

        /// <summary>
        /// The clear button sets Filter to empty, which restores the full list. It then pushes the
        /// box text to the source, because the Explicit binding would not do so by itself.
        /// </summary>
        private void ClearCommandAction(object e)
        {
            Filter = string.Empty;
            filterTextBox.GetBindingExpression(System.Windows.Controls.TextBox.TextProperty)?.UpdateSource();
        }

        private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// With the Explicit binding, filtering runs only when Return is pressed.
        /// </summary>
        private void UIElement_OnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Return)
                return;
            filterTextBox.GetBindingExpression(System.Windows.Controls.TextBox.TextProperty)?.UpdateSource();
        }

        /// <summary>
        /// The SelectedItem binding has already stored the clicked entry in SelectedValue.
        /// </summary>
        private void Control_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            this.Close();
        }
    }
}
