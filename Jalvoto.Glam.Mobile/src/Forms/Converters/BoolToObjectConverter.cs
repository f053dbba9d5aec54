/*
 * Binding converter that maps true to TrueObject and false to FalseObject. Both are bindable
 * properties, so they can be set or bound from XAML. Convert passes null through as null and
 * throws on any other non-bool value.
 */
using System;
using System.Globalization;
using Microsoft.Maui.Controls;

namespace Jalvoto.Glam.Mobile.Forms.Converters;

internal class BoolToObjectConverter : BindableObject, IValueConverter
{
    public static readonly BindableProperty FalseObjectProperty = BindableProperty.Create(
        propertyName: "TrueObject",
        returnType: typeof(object),
        declaringType: typeof(BoolToObjectConverter),
        defaultValue: default(object));

    public static readonly BindableProperty TrueObjectProperty = BindableProperty.Create(
        propertyName: "FalseObject",
        returnType: typeof(object),
        declaringType: typeof(BoolToObjectConverter),
        defaultValue: default(object));

    public object FalseObject
    {
        get { return GetValue(FalseObjectProperty); }
        set { SetValue(FalseObjectProperty, value); }
    }

    public object TrueObject
    {
        get { return GetValue(TrueObjectProperty); }
        set { SetValue(TrueObjectProperty, value); }
    }

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value == null)
            return null;
        return (bool)value ? TrueObject : FalseObject;
    }

    /// <summary>
    /// Compares by reference, so only the exact object stored in TrueObject gives true; an equal
    /// but separately boxed value, or any other object, gives false.
    /// </summary>
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        return value == TrueObject ? true : false;
    }
}
