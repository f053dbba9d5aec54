/*
 * Negates a bool in both directions, and as a markup extension returns itself so XAML can use it
 * inline without a resource entry. A null or non-bool value throws on the cast.
 */
using System;
using System.Globalization;
using Microsoft.Maui.Controls;

namespace Jalvoto.Glam.Mobile.Forms.Converters;

public class BoolInverterConverter : IValueConverter, Microsoft.Maui.Controls.Xaml.IMarkupExtension
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        return !(bool)value;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        return !(bool)value;
    }

    public object ProvideValue(IServiceProvider serviceProvider)
    {
        return this;
    }
}
