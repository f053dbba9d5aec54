/*
 * Provides a content view whose child controls are declared in compiled XAML markup and built when
 * an instance is constructed.
 */
using Jalvoto.Glam.Mobile.Forms.Converters;
using Jalvoto.Glam.Mobile.Helpers;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Syncfusion.Maui.Buttons;

namespace Jalvoto.Glam.Mobile.Forms.Controls;

/// <summary>
/// CustomEntryFileUpload2
/// </summary>
[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class CustomEntryFileUpload2 : ContentView
{
    public CustomEntryFileUpload2()
    {
        // Builds the XAML-declared elements; fields for named elements stay null until this call
        // completes.
        InitializeComponent();
    }
}
