// Stand-in for MahApps.Metro's progress dialog (1.x API): a small window owned by the MetroWindow,
// with a message, a progress bar and, when cancelable, a cancel button.
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace MahApps.Metro.Controls.Dialogs
{
    public class MetroDialogSettings
    {
    }

    public class ProgressDialogController
    {
        private readonly Window mDialog__;
        private readonly TextBlock mMessage__;
        private readonly ProgressBar mProgress__;

        internal ProgressDialogController(MetroWindow owner, string title, string message, bool isCancelable)
        {
            mMessage__ = new TextBlock { Text = message, TextWrapping = TextWrapping.Wrap };
            mProgress__ = new ProgressBar { Height = 12, Margin = new Thickness(0, 8, 0, 8), IsIndeterminate = true };
            var panel = new StackPanel { Margin = new Thickness(12) };
            panel.Children.Add(mMessage__);
            panel.Children.Add(mProgress__);
            if (isCancelable)
            {
                var cancel = new Button { Content = "Cancel", HorizontalAlignment = HorizontalAlignment.Right, MinWidth = 75 };
                cancel.Click += (sender, e) => IsCanceled = true;
                panel.Children.Add(cancel);
            }

            mDialog__ = new Window
            {
                Title = title,
                Owner = owner,
                Content = panel,
                Width = 320,
                SizeToContent = SizeToContent.Height,
                ResizeMode = ResizeMode.NoResize,
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            };
        }

        public bool IsCanceled { get; private set; }

        public void SetProgress(double value)
        {
            mProgress__.IsIndeterminate = false;
            mProgress__.Value = value * 100;
        }

        public void SetMessage(string message)
        {
            mMessage__.Text = message;
        }

        public Task CloseAsync()
        {
            mDialog__.Close();
            return Task.CompletedTask;
        }

        internal void Show()
        {
            mDialog__.Show();
        }
    }

    public static class DialogManager
    {
        public static Task<ProgressDialogController> ShowProgressAsync(this MetroWindow window, string title, string message,
            bool isCancelable = false, MetroDialogSettings settings = null)
        {
            var controller = new ProgressDialogController(window, title, message, isCancelable);
            controller.Show();
            return Task.FromResult(controller);
        }
    }
}
