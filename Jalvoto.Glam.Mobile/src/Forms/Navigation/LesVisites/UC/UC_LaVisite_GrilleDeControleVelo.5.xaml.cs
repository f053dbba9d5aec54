/*
 * Builds the cell template for the status column of a bike control grid and holds the status lists
 * this view offers. The template shows a centred label bound to each row's Statut value through a
 * converter. The converter is found by resource key, searched first up this control's parent chain
 * and then in the application resources.
 */
using Jalvoto.Glam.Moteur.Models.Donnees.Authentification;
using Jalvoto.Glam.Moteur.Models.Donnees.LesVisites.Lits;
using Jalvoto.Glam.Moteur.Models.Donnees.Metier.Batiments;
using Jalvoto.Glam.Moteur.Models.Donnees.Metier.Lits;
using Jalvoto.Glam.Mobile.Forms.Controls;
using Jalvoto.Glam.Mobile.Forms.ViewModel.Navigation.LesVisites.UC;
using Jalvoto.Glam.Mobile.Helpers;
using Jalvoto.Glam.Mobile.MyUserControl;
using Jalvoto.Glam.Moteur.Models.Donnees.LesVisites;
using Jalvoto.Glam.Moteur.Models.Donnees.LesVisites.Generalites;
using Jalvoto.Glam.Moteur.Models.Donnees.LesVisites.GrilleDeControleHebergementVelo;
using Jalvoto.Glam.Moteur.Models.Donnees.Metier.Parc;
using Syncfusion.Maui.DataGrid;
using Microsoft.Maui.Controls;

using Syncfusion.Maui.Inputs;
using Syncfusion.Maui.Popup;
using CommunityToolkit.Maui.Core.Extensions;
using Microsoft.Maui.Controls.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.UC;

public partial class UC_LaVisite_GrilleDeControleVelo : ContentView
{
    #region methodes

    private DataTemplate CreerModeleStatut()
    {
        // The factory runs each time a cell is created, so the converter lookup below happens
        // then, with whatever parents the control has at that point.
        return new DataTemplate(() =>
        {
            var conteneur = new StackLayout
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };

            var libelle = new CustomEmptyLabel
            {
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            // If no converter is found, the binding gets a null converter and the raw Statut value
            // is shown unconverted.
            libelle.SetBinding(Label.TextProperty,
                new Binding("Statut", converter: TrouverConvertisseur("eStatutCritereToStringConverter")));

            conteneur.Children.Add(libelle);
            return conteneur;
        });
    }

    private IValueConverter TrouverConvertisseur(string cle)
    {
        // The nearest dictionary wins: a key defined on this control shadows the same key on a
        // page or the application.
        for (Element element = this; element != null; element = element.Parent)
        {
            // A resource under that key that is not an IValueConverter yields null, and the search
            // stops there.
            if (element is VisualElement visuel && visuel.Resources.TryGetValue(cle, out var valeur))
                return valeur as IValueConverter;
        }

        if (Application.Current != null && Application.Current.Resources.TryGetValue(cle, out var ressource))
            return ressource as IValueConverter;

        return null;
    }

    #endregion

    /// <summary>
    /// These are plain auto-properties, so assigning a new sequence raises no property-change
    /// notification.
    /// </summary>
    public IEnumerable<EStatutCritere?> ListeStatutVieillissement { get; set; }
    public IEnumerable<EStatutCritere?> ListeStatutNormalBon { get; set; }
    public IEnumerable<EStatutCritere?> ListeStatutControleQualite { get; set; }
    public IEnumerable<EStatutCritere?> ListeStatutVolumeGarage { get; set; }
}
