using Jalvoto.Glam.Mobile.Forms.Views.Controls.Helpers;
using Jalvoto.Glam.Mobile.Helpers;
using MvvmCross.Plugin.Messenger;
using Syncfusion.Maui.Buttons;
using Syncfusion.Maui.DataGrid;
using Syncfusion.Maui.Expander;
using Syncfusion.Maui.Inputs;
using Syncfusion.Maui.Popup;
using Jalvoto.Glam.Mobile.Core.ViewModels;
using Jalvoto.Glam.Mobile.Forms.Controls;
using Jalvoto.Glam.Mobile.Forms.Fonts;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Admin.GestionCommunes;
using System.Diagnostics.CodeAnalysis;
using Jalvoto.Glam.Modele.Dto.Admin.Communes;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.Admin.GestionCommunes
{
#pragma warning disable XFC0122
#pragma warning disable XFC0106
    public partial class GestionCommunesView : ContentView
    {
    }
#pragma warning restore XFC0122 
#pragma warning restore XFC0106
}
