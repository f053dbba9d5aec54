#if ANDROID
using Android.App;
using Android.Widget;
using AndroidX.ConstraintLayout.Widget;
#elif IOS
using UIKit;
#endif
using System.Runtime.CompilerServices;
using CommunityToolkit.Mvvm.ComponentModel;
using Jalvoto.Glam.Mobile.Forms.Controls;
using Syncfusion.Maui.Charts;
using Microsoft.Maui.Controls.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.UC
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UC_LaVisite_PopupContent : ContentView
    {
        public UC_LaVisite_PopupContent()
        {
            InitializeComponent();
        }
    }
}
