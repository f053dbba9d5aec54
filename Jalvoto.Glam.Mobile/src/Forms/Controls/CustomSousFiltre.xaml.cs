/*
 * Reusable filter view whose bindable flag shows or hides three advanced-search elements from its
 * XAML together; the flag defaults to true, so they start visible.
 */
namespace Jalvoto.Glam.Mobile.Forms.Controls;

public partial class CustomSousFiltre : ContentView
{

	public static readonly BindableProperty RechercheAvanceeVisibleProperty = BindableProperty.Create(nameof(RechercheAvanceeVisible), typeof(bool), typeof(CustomEntryField), true, BindingMode.OneWay,
				propertyChanged: RechercheAvanceeVisibleChanged);

	public bool RechercheAvanceeVisible
	{
		get => (bool)GetValue(RechercheAvanceeVisibleProperty);
		set => SetValue(RechercheAvanceeVisibleProperty, value);
	}

	private static void RechercheAvanceeVisibleChanged(BindableObject bindable, object oldValue, object newValue)
	{
		// Any non-bool value, including null, counts as false and hides all three elements.
		bool visible = newValue is bool b && b;
		(bindable as CustomSousFiltre).IconeRechercheAvancee.IsVisible = visible;
		(bindable as CustomSousFiltre).RechercheAvancee.IsVisible = visible;
		(bindable as CustomSousFiltre).RechercheAvance.IsVisible = visible;
	}

	public CustomSousFiltre()
    {
        // Builds the XAML tree and assigns the named elements that the change callback toggles.
        InitializeComponent();
    }
}
