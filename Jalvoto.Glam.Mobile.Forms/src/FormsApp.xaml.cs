/*
 * Holds the list cell templates that the app's screens share, as static fields of the Forms
 * application class. Each template object is created once and then reused by every list that
 * refers to it. Every template except the empty one comes from one generic helper. That helper
 * wraps a newly built instance of the given view in a ViewCell each time a list asks for a cell,
 * so rows never share a view object.
 */
using Xamarin.Forms;
using Jalvoto.Glam.Mobile.Forms.Helpers.TypeEtapeDescente;
using Jalvoto.Glam.Mobile.Core.ViewModels.Control;
using Jalvoto.Glam.Mobile.Forms.Navigation.LesMeubles.UC;
using Jalvoto.Glam.Moteur.Services;
using Jalvoto.Glam.Mobile.Forms.Navigation.LesReclamations.UC;
using PropertyChanged;
using Jalvoto.Glam.Mobile.Core.Resources;
using System.Resources;
using Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesGrillesTarifaires.UC;
using Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.UC;
using Jalvoto.Glam.Mobile.Forms.Navigation.Header;
using Jalvoto.Glam.Mobile.Core.ViewModels.Mere;
using Jalvoto.Glam.Mobile.Core.ViewModels.Figures;
using Jalvoto.Glam.Mobile.Forms.Navigation.LesRendez_vous.UC;
using Jalvoto.Glam.Mobile.Forms.Navigation.LesFacons.UC;
using Jalvoto.Glam.Mobile.Forms.Navigation.LesFacons.Pages.Facon;
using Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesParametrages.UC;
using static Jalvoto.Glam.Mobile.Core.ViewModels.ControlObligatoireDependance.EnumarationManagementControleObligatoireDependance;
using static Jalvoto.Glam.Moteur.Models.FiabiliteStat.EnumerationManagementFiabiliteInt;
using Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesParametrages.Detail.UC;
using static Jalvoto.Glam.Mobile.Core.ViewModels.Visites.VisiteVM;
using Jalvoto.Glam.Mobile.Forms.Navigation.LesMeubles.Pages;
using static Jalvoto.Glam.Mobile.Forms.Helpers.Libelle;
using static Jalvoto.Glam.Mobile.Forms.Helpers.CheminImage;
using Jalvoto.Glam.Mobile.Forms.Navigation.LesFacons.VisualiserPhoto.Pages;
using Jalvoto.Glam.Mobile.Forms.Navigation.SelectionFacon.Page;
using Jalvoto.Glam.Mobile.Forms.Navigation.LesRendez_vous.Pages;

using MvvmCross.Forms.Views;
using MvvmCross.Presenters.Attributes;

namespace Jalvoto.Glam.Mobile.Forms
{
    [Xamarin.Forms.Xaml.XamlFilePath("FormsApp.xaml")]
    [Xamarin.Forms.Xaml.XamlCompilation(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class FormsApp : Xamarin.Forms.Application
    {
        // Cellules de liste partagées par les écrans de l'application
        internal static readonly DataTemplate TemplateNavigationElement = CreerTemplate<global::Jalvoto.Glam.Mobile.Forms.Navigation.Header.UC_Navigation_Element>();
        /// <summary>
        /// These fields are set once, in the order written, when a static member of FormsApp is
        /// first used. The DataTemplate objects are shared, and only the cells they produce are new
        /// for each row.
        /// </summary>
        internal static readonly DataTemplate TemplateQuestionOuiNon = CreerTemplate<global::Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.UC.UC_QuestionOuiNon>();
        internal static readonly DataTemplate TemplateCritereSurface = CreerTemplate<global::Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.UC.UC_CritereSurface>();

        // Cellules des critères d'une visite
        internal static readonly DataTemplate TemplateCritereComplexeEtatProprete = CreerTemplate<global::Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.UC.UC_CritereComplexeEtatProprete>();
        internal static readonly DataTemplate TemplateCritereVide = CreerTemplate<global::Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.UC.UC_CritereVide>();
        internal static readonly DataTemplate TemplateCritereOuiNonComposite = CreerTemplate<global::Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.UC.UC_CritereOuiNonComposite>();
        internal static readonly DataTemplate TemplateCritereOuiNonElementComposite = CreerTemplate<global::Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.UC.UC_CritereOuiNonElementComposite>();
        internal static readonly DataTemplate TemplateCritereOuiNon = CreerTemplate<global::Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.UC.UC_CritereOuiNon>();
        internal static readonly DataTemplate TemplateCritereOuiNonNa = CreerTemplate<global::Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.UC.UC_CritereOuiNonNa>();
        internal static readonly DataTemplate TemplateCritereMajeurMineur = CreerTemplate<global::Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.UC.UC_CritereMajeurMineur>();
        internal static readonly DataTemplate TemplateCritereCombo = CreerTemplate<global::Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.UC.UC_CritereCombo>();
        /// <summary>
        /// This uses the same view type as TemplateCritereSurface, but it is a separate
        /// DataTemplate instance, so a reference comparison between the two templates tells them
        /// apart.
        /// </summary>
        internal static readonly DataTemplate TemplateCritereSurfaceSelecteur = CreerTemplate<global::Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.UC.UC_CritereSurface>();

        // Cellules des listes de pièces, meubles, grilles, réclamations et paramétrages
        internal static readonly DataTemplate TemplatePiecesChapitres = CreerTemplate<global::Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.UC.UC_LaVisite_Pieces_Chapitres>();
        internal static readonly DataTemplate TemplateListePiecesAInspecter = CreerTemplate<global::Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.UC.UC_ListePiecesAInspecter>();
        internal static readonly DataTemplate TemplateMeuble = CreerTemplate<global::Jalvoto.Glam.Mobile.Forms.Navigation.LesMeubles.UC.UC_Meuble>();
        internal static readonly DataTemplate TemplateGrillesTarifaire = CreerTemplate<global::Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesGrillesTarifaires.UC.UC_GrillesTarifaire>();
        /// <summary>
        /// This one is built without the helper because there is no view type to create. Its
        /// ViewCell gets no View, so a row using this template shows no content.
        /// </summary>
        internal static readonly DataTemplate TemplateCelluleVide = new DataTemplate(() => new ViewCell());
        internal static readonly DataTemplate TemplateReclamation = CreerTemplate<global::Jalvoto.Glam.Mobile.Forms.Navigation.LesReclamations.UC.UC_Reclamation>();
        internal static readonly DataTemplate TemplateParametrage = CreerTemplate<global::Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesParametrages.UC.UC_Parametrage>();

        /// <summary>
        /// The View constraint lets the new instance be assigned to ViewCell.View. The new()
        /// constraint lets it be created without arguments, so any view passed here needs a public
        /// parameterless constructor.
        /// </summary>
        private static DataTemplate CreerTemplate<TVue>() where TVue : Xamarin.Forms.View, new()
        {
            // This lambda is the DataTemplate's factory, which Xamarin.Forms calls whenever a list
            // needs a new cell. For example, if three UC_Meuble cells are created, three calls
            // produce three separate ViewCell and UC_Meuble pairs, each bound to its own item.
            return new DataTemplate(() => new ViewCell { View = new TVue() });
        }
    }
}
