/*
 * Maps a bool binding value to one of two configurable Visibility values and back again. Because
 * ProvideValue returns the instance itself, XAML can create it inline as a binding's converter.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace renvoVo.Converter
{
  public class BooleanToVisibilityConverter : MarkupExtension, IValueConverter
  {
    public Visibility FalseConstant { get; set; } = Visibility.Collapsed;

    /// <summary>
    /// Left unset, this is Visibility.Visible, the enum's default value.
    /// </summary>
    public Visibility TrueConstant { get; set; }

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      if (value is bool val)
      {
        return val ? TrueConstant : FalseConstant;
      }
      // Any value that is not a bool, null included, reaches this throw.
      throw new ArgumentNullException("Value cannot be null!");
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      if (value is Visibility val)
      {
        // Any Visibility other than TrueConstant maps to false; with the defaults, Hidden gives
        // false.
        return val == TrueConstant;
      }
      throw new ArgumentNullException("Value cannot be null!");
    }

    public override object ProvideValue(IServiceProvider serviceProvider)
    {
      return this;
    }
  }
}
