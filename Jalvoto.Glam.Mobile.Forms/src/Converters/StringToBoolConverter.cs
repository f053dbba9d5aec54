/*
 * Converts a value to true only when it is a string with at least one non-whitespace character.
 * Null, non-strings and blank strings give false, and ConvertBack throws.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Jalvoto.Glam.Mobile.Forms.Converters
{
    public class StringToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !string.IsNullOrWhiteSpace(value as string);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
