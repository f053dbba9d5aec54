/*
 * Loads one visit with a fixed Guid from the API, builds a VisiteMoteur from it and opens it in
 * navigation. The constructor starts ChargerVisite, which pushes a BaseNavigationView with
 * AccueilViewModel, goes to the home page, then pushes one showing ResultatVisite2022ViewModel.
 * Button_Clicked builds the same VisiteMoteur but pushes a TestView instead.
 */
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Moteur.Helpers;
using Jalvoto.Glam.Moteur.Models;
using Jalvoto.Glam.Moteur.XML;
using Jalvoto.Glam.Mobile.Core.Services.Manager;
using Jalvoto.Glam.Mobile.Core.ViewModels;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesVisites;
using Jalvoto.Glam.Mobile.Forms.Navigation;
using Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites;
using Jalvoto.Glam.Mobile.Forms.Pages;
using Microsoft.Maui.Controls.Xaml;

using Omu.ValueInjecter;

namespace Jalvoto.Glam.Mobile.Navigation.LesVisites;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class TmpView 
{
    public TmpView()
	{
		InitializeComponent();
        // ChargerVisite is async void, so the constructor returns at its first await, and the page
        // exists before the visit arrives.
        ChargerVisite();
    }

    private async void Button_Clicked(object sender, EventArgs e)
    {
        try
        {
        var apiVisiteManager = new ApiVisiteManager();
        var ApiMeubleManager = new ApiMeubleManager();
        Visite visite = await apiVisiteManager.GetVisite(new Guid("48eeaea3-b8e9-4c03-5197-08db93235a81"));
        VisiteMoteur visiteMoteur = new VisiteMoteur();
        var optionsChanel = XMLHelper.DeserializeXML<VisiteDonnees>(visite.VisiDonnees as string);
        visiteMoteur = visiteMoteur.InjectFrom(visite) as VisiteMoteur;
        visiteMoteur.Donnees = optionsChanel;
        Meuble meuble = visite.Meuble;
        if(meuble == null)
        {
            meuble = await ApiMeubleManager.GetMeuble(visite.MeubleID);
        }
        visiteMoteur.Meuble = meuble;
        visiteMoteur.MeubleID = meuble.MeubleID;
        visiteMoteur.MeubleIDProvisoire = meuble.MeubleIDProvisoire;
        await Navigation.PushAsync(new TestView(visiteMoteur));
        }
        catch (Exception)
        {
        }
    }

    private async void ChargerVisite()
    {
        try
        {
            var apiVisiteManager = new ApiVisiteManager();
            var ApiMeubleManager = new ApiMeubleManager();
            Visite visite = await apiVisiteManager.GetVisite(new Guid("48eeaea3-b8e9-4c03-5197-08db93235a81"));
            VisiteMoteur visiteMoteur = new VisiteMoteur();
            // VisiDonnees is taken as an XML string and deserialized into VisiteDonnees; a value
            // that is not a string reaches the deserializer as null through the as cast.
            var optionsChanel = XMLHelper.DeserializeXML<VisiteDonnees>(visite.VisiDonnees as string);
            // InjectFrom copies same-named properties from visite onto visiteMoteur and returns
            // that target, so the cast yields the same object. Donnees is set afterwards from the
            // parsed XML.
            visiteMoteur = visiteMoteur.InjectFrom(visite) as VisiteMoteur;
            visiteMoteur.Donnees = optionsChanel;
            Meuble meuble = visite.Meuble;
            // When the visit arrives without its furniture object, that object is fetched by
            // MeubleID, and both identifiers on visiteMoteur are then read from it.
            if (meuble == null)
            {
                meuble = await ApiMeubleManager.GetMeuble(visite.MeubleID);
            }
            visiteMoteur.Meuble = meuble;
            visiteMoteur.MeubleID = meuble.MeubleID;
            visiteMoteur.MeubleIDProvisoire = meuble.MeubleIDProvisoire;
            ApplicationViewModel.Instance.BaseNavigationViewModel.NavigationViewModel = new AccueilViewModel();
            await Navigation.PushAsync(new BaseNavigationView());
            await ApplicationViewModel.Instance.NaviguerVersHomePage();
            ApplicationViewModel.Instance.BaseNavigationViewModel.NavigationViewModel = new ResultatVisite2022ViewModel(visiteMoteur);
            await Navigation.PushAsync(new BaseNavigationView());
        }
        catch (Exception)
        {
        }
    }
}
