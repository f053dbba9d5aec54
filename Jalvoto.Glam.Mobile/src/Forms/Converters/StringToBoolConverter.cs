/*
 * Returns true when the value is a string with at least one non-whitespace character. Null,
 * non-strings, empty strings and blank strings give false. It converts one way only.
 */
using System;
using System.Globalization;
using Microsoft.Maui.Controls;

namespace Jalvoto.Glam.Mobile.Forms.Converters;

public class StringToBoolConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        return !string.IsNullOrWhiteSpace(value as string);
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotSupportedException();
    }
}
