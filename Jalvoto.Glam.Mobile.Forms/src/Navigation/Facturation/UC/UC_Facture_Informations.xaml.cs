/*
 * Supplies the code-behind for a Xamarin.Forms content view whose content is defined entirely in
 * its paired XAML markup; the class adds no logic beyond loading that markup.
 */
using Jalvoto.Glam.Mobile.Forms.Controls;
using Jalvoto.Glam.Mobile.Forms.ViewModels.Facturation;
using Jalvoto.Glam.Mobile.Forms.Views.Facturation;
using Jalvoto.Glam.Mobile.Forms.Navigation.Facturation.Mere;
using Jalvoto.Glam.Mobile.Forms.ViewModels.RDV;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Jalvoto.Glam.Models.ModelsFromServer.RDV;
using Jalvoto.Glam.Mobile.Forms.Views.RDV;
using Jalvoto.Glam.Mobile.Forms.ViewModels.Caisse;
using Jalvoto.Glam.Models.ModelsFromServer.Caisse;
using Jalvoto.Glam.Models.ModelsFromServer.Facturation;
using Jalvoto.Glam.Models.ModelsFromServer.Commande;
using Jalvoto.Glam.Mobile.Forms.Navigation.RDV.Mere;
using Acr.UserDialogs;
using static Jalvoto.Glam.ServGlam.ServiceGlam;
using Jalvoto.Glam.Mobile.Core;
using Jalvoto.Glam.Mobile.Forms.Views.UserControls;
using Jalvoto.Glam.Mobile.Forms.Navigation.Facturation.Pages;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.Facturation.UC
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UC_Facture_Informations : ContentView
    {
        /// <summary>
        /// Takes no arguments, so the view can be created from XAML or from code, and it holds no
        /// state of its own to set up.
        /// </summary>
        public UC_Facture_Informations()
        {
            // Builds the child elements declared in the XAML, which the Compile option turns into
            // code at build time; named elements can only be used after this call returns.
            InitializeComponent();
        }
    }
}
