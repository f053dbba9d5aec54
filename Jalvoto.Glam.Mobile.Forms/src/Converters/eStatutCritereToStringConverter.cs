/*
 * Shows an eStatutCritere value as text through ToDisplayNameString. Any other input, including
 * null, gives an empty string, and ConvertBack throws.
 */
using System;
using System.Globalization;
using Jalvoto.Glam.Models.Enums;
using Jalvoto.Glam.Models.Extensions;
using Xamarin.Forms;

namespace Jalvoto.Glam.Mobile.Forms.Converters
{
	public class eStatutCritereToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is eStatutCritere)
            {
                return ((eStatutCritere)value).ToDisplayNameString();
            }
            return string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
