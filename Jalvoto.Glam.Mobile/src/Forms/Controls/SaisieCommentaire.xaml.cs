/*
 * A MAUI view built from compiled XAML that exposes one bindable command, ClickCroix, which a page
 * or view model can set through a binding.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

using MvvmCross.Commands;


namespace Jalvoto.Glam.Mobile.Forms.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SaisieCommentaire : ContentView
    {
        /// <summary>
        /// Registered with no default value, so ClickCroix reads null until it is set.
        /// </summary>
        public static readonly BindableProperty ClickCroixProperty =
            BindableProperty.Create(nameof(ClickCroix), typeof(IMvxCommand), typeof(SaisieCommentaire));
        public IMvxCommand ClickCroix
        {
            get => (IMvxCommand)GetValue(ClickCroixProperty);
            set => SetValue(ClickCroixProperty, value);
        }

        public SaisieCommentaire()
        {
            // Builds the controls declared in the paired XAML.
            InitializeComponent();
        }
    }
}
