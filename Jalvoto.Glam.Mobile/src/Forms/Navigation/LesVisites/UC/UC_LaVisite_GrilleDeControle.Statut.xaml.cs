/*
 * Builds a cell template in which a centered label shows each item's Statut, passed through a
 * converter that is looked up by key, first in this view's resources and then in the
 * application's.
 */
using Microsoft.Maui.Controls;
using Jalvoto.Glam.Mobile.Forms.Controls;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.UC;

public partial class UC_LaVisite_GrilleDeControle : ContentView
{
    private DataTemplate CreateStatutCritereTemplate()
    {
        return new DataTemplate(() =>
        {
            var customEmptyLabel = new CustomEmptyLabel
            {
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            // The converter may be null if no resource matches, and the Statut value is then bound
            // without conversion.
            customEmptyLabel.SetBinding(Label.TextProperty,
                new Binding("Statut", converter: FindConverter("eStatutCritereToStringConverter")));

            return new StackLayout
            {
                VerticalOptions = LayoutOptions.Center,
                Children = { customEmptyLabel }
            };
        });
    }

    private IValueConverter FindConverter(string key)
    {
        // The short-circuit makes a local resource win over an application-wide one with the same
        // key.
        if (Resources.TryGetValue(key, out var value)
            || (Application.Current?.Resources.TryGetValue(key, out value) ?? false))
        {
            // A resource that exists under the key but is not a converter also yields null.
            return value as IValueConverter;
        }

        return null;
    }
}
