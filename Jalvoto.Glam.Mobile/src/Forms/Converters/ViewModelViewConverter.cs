/*
 * Builds a view for a view model. It takes the first NavigationAttribute on the model's runtime
 * type and scans the exported types of every loaded assembly. It creates the first type whose full
 * name ends with the attribute's ViewName, through its parameterless constructor, and sets the
 * model as its binding context. It returns null for a null value, for a type without the
 * attribute, or when nothing matches.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Jalvoto.Glam.Mobile.Core.Attributes;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using Microsoft.Maui.Controls;

namespace Jalvoto.Glam.Mobile.Forms.Converters;

public class ViewModelViewConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value == null)
            return null;
        IBaseViewModel viewModel = value as IBaseViewModel;
        NavigationAttribute[] attributes = viewModel.GetType().GetTypeInfo().GetCustomAttributes<NavigationAttribute>().ToArray();
        if (attributes != null && attributes.Count() > 0)
        {
            foreach (var type in AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.ExportedTypes))
            {
                // This is a suffix match on the full name, so when several types end with the same
                // text, the first in assembly order wins.
                if (type.FullName.EndsWith(attributes[0].ViewName))
                {
                    ContentView ret = Activator.CreateInstance(type) as ContentView;
                    ret.BindingContext = viewModel;
                    return ret;
                }
            }
        }
        return null;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotSupportedException();
    }
}
