using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using renvoVo.ViewBase;

namespace renvoVo.ViewModelBase
{
    /// <summary>
    /// A view model of a view, keeping the validation errors of its properties
    /// </summary>
    public abstract class NotifyDataErrorInfoViewModelBase<TView> : ZenmetixViewModelBase, INotifyDataErrorInfo where TView : IView
    {
        private readonly Dictionary<string, List<string>> mErrors__ = new Dictionary<string, List<string>>();

        protected NotifyDataErrorInfoViewModelBase(TView view)
        {
            View = view;
        }

        protected TView View { get; }

        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        public bool HasErrors => mErrors__.Values.Any(errors => errors.Count > 0);

        public IEnumerable GetErrors(string propertyName)
        {
            return propertyName != null && mErrors__.TryGetValue(propertyName, out var errors) ? errors : null;
        }

        protected void SetError(string message, string propertyName)
        {
            if (!mErrors__.TryGetValue(propertyName, out var errors))
                mErrors__[propertyName] = errors = new List<string>();
            if (errors.Contains(message))
                return;
            errors.Add(message);
            ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));
        }

        protected void RemoveError(string message, string propertyName)
        {
            if (mErrors__.TryGetValue(propertyName, out var errors) && errors.Remove(message))
                ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));
        }
    }
}
