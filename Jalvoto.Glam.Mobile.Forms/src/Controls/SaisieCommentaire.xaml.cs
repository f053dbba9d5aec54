/*
 * A reusable Xamarin.Forms view whose layout comes from compiled XAML, exposing one bindable
 * MvvmCross command for a parent page to supply.
 */
using MvvmCross.Commands;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SaisieCommentaire : ContentView
    {
        /// <summary>
        /// One-way with a null default, so the command flows only from the binding source and reads
        /// null until bound.
        /// </summary>
        public static readonly BindableProperty ClickCroixProperty = BindableProperty.Create(
            "ClickCroix", typeof(IMvxCommand), typeof(SaisieCommentaire), default(IMvxCommand), BindingMode.OneWay);
        public IMvxCommand ClickCroix
        {
            get { return (IMvxCommand)GetValue(ClickCroixProperty); }
            set { SetValue(ClickCroixProperty, value); }
        }

        public SaisieCommentaire()
        {
            // Builds the child elements from the XAML markup, so nothing defined there exists
            // before this call.
            InitializeComponent();
        }
    }
}
