/*
 * Turns an integer rating into a five-character string of filled and empty stars. ConvertBack
 * throws.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Jalvoto.Glam.Mobile.Forms.Converters
{
    public class IntToStarsConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The unboxing cast needs a boxed int; any other input type throws.
            var notationMax = (int)value;
            var ch = "";
            // Positions 1 to notationMax get a filled star and the rest an empty one. So 3 gives
            // three filled then two empty, 0 or less gives five empty, and 5 or more gives five
            // filled.
            for (int i = 1; i <= 5; i++)
            {
                if (i <= notationMax)
                {
                    ch += "★";
                }
                else
                {
                    ch += "☆";
                }
            }
            return ch;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
