/*
 * Turns an eGrilleVisite value into its display-name string for bindings. Any other value,
 * including null, becomes an empty string, and converting back throws.
 */
using System;
using System.Globalization;
using Jalvoto.Glam.Models.Enums;
using Jalvoto.Glam.Models.Extensions;
using Microsoft.Maui.Controls;

namespace Jalvoto.Glam.Mobile.Forms.Converters;

internal class EnumToStringConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value is eGrilleVisite e)
            return e.ToDisplayNameString();
        return "";
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotSupportedException();
    }
}
