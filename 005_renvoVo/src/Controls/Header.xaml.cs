/*
 * Shows Title as a translated caption. The dependency property's change callback looks up each new
 * value and puts the text into the caption label. The constructor reads three static flags on
 * MainWindow to hide the bottom line, the caption, or the whole header.
 */
using renvoVo.Localization;
using System;
using System.Windows;

namespace renvoVo.Controls
{
  public partial class Header
  {
    /// <summary>
    /// The callback does not run for the default "", so the caption stays empty until Title is set.
    /// </summary>
    public static readonly DependencyProperty TitleProperty = DependencyProperty.Register(
      "Title", typeof (string), typeof (Header), new PropertyMetadata("", PropertyChangedCallback));

    public String Title
    {
      get { return (String) GetValue(TitleProperty); }
      set { SetValue(TitleProperty, value); }
    }

    private static void PropertyChangedCallback(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
    {
      if (dependencyObject is Header header)
      {
        // A null value leaves the previous caption in place.
        if (dependencyPropertyChangedEventArgs.NewValue == null)
        {
          return;
        }
        header.HeaderCaption.Content = ZenmetixLocalization.Instance.GetLanguage(dependencyPropertyChangedEventArgs.NewValue.ToString());
      }
    }


    public Header()
    {
      InitializeComponent();

      // A thickness of zero removes the bottom line.
      if (!MainWindow.DefaultShowHorizontalLine)
        HeaderBorder.BorderThickness = new Thickness(0, 0, 0, 0);

      // Hidden keeps the caption's layout space, whereas Collapsed below removes the whole header
      // from the layout.
      if (!MainWindow.DefaultShowTitle)
        HeaderCaption.Visibility = Visibility.Hidden;

      if (!MainWindow.DefaultShowHeader)
        Visibility = Visibility.Collapsed;
    }
  }
}
