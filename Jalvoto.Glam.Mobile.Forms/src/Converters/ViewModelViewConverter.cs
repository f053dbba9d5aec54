/*
 * Turns a view model into its view. It reads the NavigationAttribute on the view model's type,
 * then scans the exported types of every loaded assembly. The first type whose full name ends with
 * the attribute's ViewName is created and given the view model as its BindingContext. Null input,
 * no attribute or no matching type all give null.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Jalvoto.Glam.Mobile.Core.Attributes;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using Xamarin.Forms;

namespace Jalvoto.Glam.Mobile.Forms.Converters
{
    public class ViewModelViewConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return null;
            }
            var viewModel = value as IBaseViewModel;
            var navigationAttributes = viewModel.GetType().GetTypeInfo().GetCustomAttributes<NavigationAttribute>().ToArray();

            // Only the first attribute's ViewName is used. The suffix match takes whichever type
            // comes first in assembly order, so a ViewName of "Vue" would match any type name
            // ending in "Vue".
            if (navigationAttributes != null && navigationAttributes.Count() > 0)
            {
                var assemblies = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.ExportedTypes);
                foreach (var assemblyType in assemblies)
                {
                    if (assemblyType.FullName.EndsWith(navigationAttributes[0].ViewName))
                    {
                        // Activator.CreateInstance with just a type needs a public parameterless
                        // constructor on the matched view.
                        var typevue = Activator.CreateInstance(assemblyType) as ContentView;
                        typevue.BindingContext = viewModel;
                        return typevue;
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
}
