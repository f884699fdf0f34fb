// Stand-in for MahApps.Metro's controls (1.x API): only the members the code calls.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://metro.mahapps.com/winfx/xaml/controls", "MahApps.Metro.Controls")]

namespace MahApps.Metro.Controls
{
    public class MetroWindow : Window
    {
        public static readonly DependencyProperty ShowIconOnTitleBarProperty = DependencyProperty.Register(
            nameof(ShowIconOnTitleBar), typeof(bool), typeof(MetroWindow), new PropertyMetadata(true));

        public bool ShowIconOnTitleBar
        {
            get => (bool)GetValue(ShowIconOnTitleBarProperty);
            set => SetValue(ShowIconOnTitleBarProperty, value);
        }
    }

    /// <summary>
    /// A busy indicator, visible only while it is active
    /// </summary>
    public class ProgressRing : ProgressBar
    {
        public static readonly DependencyProperty IsActiveProperty = DependencyProperty.Register(
            nameof(IsActive), typeof(bool), typeof(ProgressRing), new PropertyMetadata(false, OnIsActiveChanged));

        public ProgressRing()
        {
            IsIndeterminate = true;
            Height = 8;
            VerticalAlignment = VerticalAlignment.Top;
            Visibility = Visibility.Collapsed;
        }

        public bool IsActive
        {
            get => (bool)GetValue(IsActiveProperty);
            set => SetValue(IsActiveProperty, value);
        }

        private static void OnIsActiveChanged(DependencyObject ring, DependencyPropertyChangedEventArgs e)
        {
            ((ProgressRing)ring).Visibility = (bool)e.NewValue ? Visibility.Visible : Visibility.Collapsed;
        }
    }

    /// <summary>
    /// The attached text box settings; the stand-in draws no clear button
    /// </summary>
    public static class TextBoxHelper
    {
        public static readonly DependencyProperty ClearTextButtonProperty = DependencyProperty.RegisterAttached(
            "ClearTextButton", typeof(bool), typeof(TextBoxHelper), new PropertyMetadata(false));

        public static readonly DependencyProperty ButtonCommandProperty = DependencyProperty.RegisterAttached(
            "ButtonCommand", typeof(ICommand), typeof(TextBoxHelper), new PropertyMetadata(null));

        public static bool GetClearTextButton(DependencyObject obj) => (bool)obj.GetValue(ClearTextButtonProperty);

        public static void SetClearTextButton(DependencyObject obj, bool value) => obj.SetValue(ClearTextButtonProperty, value);

        public static ICommand GetButtonCommand(DependencyObject obj) => (ICommand)obj.GetValue(ButtonCommandProperty);

        public static void SetButtonCommand(DependencyObject obj, ICommand value) => obj.SetValue(ButtonCommandProperty, value);
    }
}
