/*
 * Shows a form section title: setting the bindable Text property copies its value into the Titre
 * element defined in the XAML, and the constructor loads that XAML and adds vertical padding.
 */
using CommunityToolkit.Mvvm.Messaging;

namespace Jalvoto.Glam.Mobile.Forms.Controls;

public partial class CustomViewTitreSectionFormulaire : ContentView
{
  public static readonly BindableProperty TextProperty =
        BindableProperty.Create(nameof(Text), typeof(string), typeof(CustomViewTitreSectionFormulaire), default(string?), BindingMode.TwoWay, null, TextChanged);

  public string? Text
  {
    get => (string?)GetValue(TextProperty);
    set => SetValue(TextProperty, value);
  }

  /// <summary>
  /// Runs only when the value changes, so a view whose Text is never set keeps whatever Titre text
  /// the XAML gives it.
  /// </summary>
  static void TextChanged(BindableObject bindable, object? oldValue, object? newValue)
  {
    (bindable as CustomViewTitreSectionFormulaire)!.Titre.Text = newValue as string;
  }

  public CustomViewTitreSectionFormulaire()
	{
		InitializeComponent();

    Padding = new Thickness(0, 10, 0, 6);
  }
}
