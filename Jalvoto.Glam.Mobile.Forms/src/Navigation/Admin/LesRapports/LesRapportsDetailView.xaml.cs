/*
 * Code-behind for a content view whose layout lives in compiled XAML; this part only builds that
 * layout.
 */
using System.IO;                    //  Stream
using System.Text;					// StringBuilder
using System.Reflection;            //  Assembly
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Syncfusion.XForms.Buttons;
using FFImageLoading.Forms;

using Jalvoto.Glam.Mobile.Forms.Controls;
using Jalvoto.Glam.Mobile.Forms.Converters;
using Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesRapports.UC;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesRapports

{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LesRapportsDetailView : ContentView
    {
        public LesRapportsDetailView()
        {
			// Loads the XAML-defined children; anything added to this constructor must come after
			// this call, or named elements are still null.
			InitializeComponent();
		}
	} 
} 
