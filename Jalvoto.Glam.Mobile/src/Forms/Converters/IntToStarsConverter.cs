/*
 * Renders an integer score as five star characters, filled up to the score and hollow after it; a
 * non-int value throws on the unboxing cast.
 */
using System;
using System.Globalization;
using Microsoft.Maui.Controls;

namespace Jalvoto.Glam.Mobile.Forms.Converters;

public class IntToStarsConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        var note = (int)value;
        var stars = "";
        // The result is always five characters: 3 gives ★★★☆☆, 0 or less gives all hollow, and 5
        // or more gives all filled.
        for (var i = 1; i <= 5; i++)
        {
            if (i <= note)
            {
                stars += "★";
            }
            else
            {
                stars += "☆";
            }
        }
        return stars;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotSupportedException();
    }
}
