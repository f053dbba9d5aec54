/*
 * Builds the visit menu view in code. The view is a bordered grid with two columns. The left
 * column holds a header row of descriptive fields separated by thin lines, plus a tab bar. The
 * right column spans both rows and shows the ranking and the points. Every text, selection state
 * and tap command is a binding by property name, so all values come from the view's
 * BindingContext. Colours are looked up once, while the view is built, through RessourceStatique.
 */
using Jalvoto.Glam.Mobile.Forms.Controls;
using Jalvoto.Glam.Mobile.Forms.Converters;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.UC;

public partial class UC_LaVisite_Menu : ContentView
{
    /// <summary>
    /// Resources is replaced first, so it holds only the converter, and every colour key falls
    /// through to the application's dictionary. The border's background is the separator colour and
    /// the grid spacing is 1, so the 1-unit gaps between the blocks show as separator lines.
    /// </summary>
    private void InitializeComponent()
    {
        Resources = new ResourceDictionary();
        Resources.Add("intToStarConverter", new IntToStarsConverter());

        var bordure = new CustomBorderDescriptions();
        bordure.SetValue(VisualElement.BackgroundColorProperty, RessourceStatique("CouleurSeparateurBlocDescription"));
        bordure.SetValue(Border.PaddingProperty, new Thickness(0));

        var grille = new Grid { RowSpacing = 1, ColumnSpacing = 1 };
        grille.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
        grille.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
        grille.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
        grille.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

        // En-tête : propriétaire, adresse, date, capacité, menu
        var grid_Header = new Grid
        {
            MinimumHeightRequest = 43,
            Padding = new Thickness(12),
        };
        grid_Header.SetValue(VisualElement.BackgroundColorProperty, RessourceStatique("CouleurFondBlocDescription"));
        grid_Header.ColumnSpacing = 20;
        grid_Header.IsVisible = true;
        AjouterColonnes(grid_Header,
            GridLength.Auto, new GridLength(1), GridLength.Star, new GridLength(1),
            GridLength.Auto, new GridLength(1), GridLength.Auto, new GridLength(1), GridLength.Auto);

        var grp_NavigateProprietaire = new CustomStackLayoutElementDescription();
        grp_NavigateProprietaire.SetValue(CustomStackLayoutPointerCursorEffect.ChangerCurseurAuSurvolProperty, true);
        AjouterCommande(grp_NavigateProprietaire, "NavigateFicheProprietaireCommand");
        grp_NavigateProprietaire.Children.Add(new CustomLabelDescriptionUniconsFont { Text = "\uEA0D" });
        var lbl_NomProprietaire = new CustomLabelDescriptionLibelle();
        lbl_NomProprietaire.SetBinding(Label.TextProperty, new Binding("NomProprietaire"));
        lbl_NomProprietaire.MinimumWidthRequest = 100;
        grp_NavigateProprietaire.Children.Add(lbl_NomProprietaire);
        grid_Header.Children.Add(grp_NavigateProprietaire);

        var vl_separateurProprietaire = new CustomStackLayoutLigneSeparatriceDescription();
        Grid.SetColumn(vl_separateurProprietaire, 1);
        grid_Header.Children.Add(vl_separateurProprietaire);

        var grp_NavigateMeuble = new CustomStackLayoutElementDescription();
        Grid.SetColumn(grp_NavigateMeuble, 2);
        grp_NavigateMeuble.SetValue(CustomStackLayoutPointerCursorEffect.ChangerCurseurAuSurvolProperty, true);
        AjouterCommande(grp_NavigateMeuble, "NavigateFicheMeubleCommand");
        grp_NavigateMeuble.Children.Add(new CustomLabelDescriptionUniconsFont { Text = "\uE8EA" });
        var lbl_Adresse = new CustomEmptyLabel();
        lbl_Adresse.SetBinding(Label.TextProperty, new Binding("Adresse"));
        lbl_Adresse.SetValue(Label.TextColorProperty, RessourceStatique("CouleurTexteDescriptionLibelle"));
        lbl_Adresse.FontFamily = "Inter-Medium";
        lbl_Adresse.FontSize = 12;
        lbl_Adresse.VerticalTextAlignment = TextAlignment.Center;
        lbl_Adresse.HorizontalTextAlignment = TextAlignment.Center;
        lbl_Adresse.MaximumHeightRequest = 40;
        lbl_Adresse.HorizontalOptions = LayoutOptions.StartAndExpand;
        grp_NavigateMeuble.Children.Add(lbl_Adresse);
        grid_Header.Children.Add(grp_NavigateMeuble);

        var vl_ligneSeparatriceDateVisite = new CustomStackLayoutLigneSeparatriceDescription();
        Grid.SetColumn(vl_ligneSeparatriceDateVisite, 3);
        grid_Header.Children.Add(vl_ligneSeparatriceDateVisite);

        var vl_DateVisite = new CustomStackLayoutElementDescription();
        Grid.SetColumn(vl_DateVisite, 4);
        vl_DateVisite.Children.Add(new CustomLabelDescriptionUniconsFont { Text = "\uE8DC" });
        var lbl_DateVisite = new CustomLabelDescriptionLibelle();
        lbl_DateVisite.SetBinding(Label.TextProperty, new Binding("DateVisite"));
        vl_DateVisite.Children.Add(lbl_DateVisite);
        grid_Header.Children.Add(vl_DateVisite);

        var vl_ligneSeparatriceCapacite = new CustomStackLayoutLigneSeparatriceDescription();
        Grid.SetColumn(vl_ligneSeparatriceCapacite, 5);
        grid_Header.Children.Add(vl_ligneSeparatriceCapacite);

        var vl_Capacite = new CustomStackLayoutElementDescription();
        Grid.SetColumn(vl_Capacite, 6);
        vl_Capacite.Children.Add(new CustomLabelDescriptionUniconsFont { Text = "\uEA11" });
        var lbl_Capacite = new CustomLabelDescriptionLibelle();
        lbl_Capacite.SetBinding(Label.TextProperty, new Binding("Generalites_Capacite"));
        vl_Capacite.Children.Add(lbl_Capacite);
        grid_Header.Children.Add(vl_Capacite);

        var vl_ligneSeparatriceMenu = new CustomStackLayoutLigneSeparatriceDescription();
        Grid.SetColumn(vl_ligneSeparatriceMenu, 7);
        grid_Header.Children.Add(vl_ligneSeparatriceMenu);

        var vl_InfosMenu = new CustomStackLayoutElementDescription();
        Grid.SetColumn(vl_InfosMenu, 8);
        vl_InfosMenu.Children.Add(new CustomLabelDescriptionUniconsFont { Text = "\uE9AD" });
        var lbl_InfosMenu = new CustomLabelDescriptionLibelle();
        lbl_InfosMenu.SetBinding(Label.TextProperty, new Binding("Generalites_InfosMenu"));
        vl_InfosMenu.Children.Add(lbl_InfosMenu);
        grid_Header.Children.Add(vl_InfosMenu);

        grille.Children.Add(grid_Header);

        // Barre des onglets
        var grid_Onglets = new Grid { Padding = new Thickness(12) };
        Grid.SetRow(grid_Onglets, 1);
        grid_Onglets.ColumnSpacing = 16;
        grid_Onglets.SetValue(VisualElement.BackgroundColorProperty, RessourceStatique("CouleurFondBlocDescription"));
        AjouterColonnes(grid_Onglets,
            GridLength.Auto, new GridLength(1), GridLength.Auto, GridLength.Auto, GridLength.Star, GridLength.Auto);

        var btn_NavigateBack = new CustomLabelDescriptionUniconsFont { Text = "\uEBB4" };
        Grid.SetColumn(btn_NavigateBack, 0);
        btn_NavigateBack.FontSize = 32;
        AjouterCommande(btn_NavigateBack, "NavigateBackCommand");
        grid_Onglets.Children.Add(btn_NavigateBack);

        var vl_separateurRetour = new CustomStackLayoutLigneSeparatriceDescription();
        Grid.SetColumn(vl_separateurRetour, 1);
        grid_Onglets.Children.Add(vl_separateurRetour);

        var frm_SuiviAdmin = new CustomFrameBlocBoutonDescription();
        Grid.SetColumn(frm_SuiviAdmin, 2);
        var sl_SuiviAdmin = new StackLayout { Spacing = 1, Orientation = StackOrientation.Horizontal };
        sl_SuiviAdmin.Children.Add(CreerOngletIcone("IsSuiviAdminVisible", "SuiviAdminClickCommand", "\uECA5"));
        frm_SuiviAdmin.Content = sl_SuiviAdmin;
        grid_Onglets.Children.Add(frm_SuiviAdmin);

        var frm_Onglets = new CustomFrameBlocBoutonDescription();
        Grid.SetColumn(frm_Onglets, 3);
        var sl_Onglets = new StackLayout { Spacing = 1, Orientation = StackOrientation.Horizontal };
        sl_Onglets.Children.Add(CreerOnglet("IsGeneraliteVisible", "GeneraliteOngletClickCommand", "NomMenuGeneralites", "Generalites_Indicateur"));
        sl_Onglets.Children.Add(CreerOnglet("IsLesPiecesVisible", "LesPiecesOngletClickCommand", "NomMenuPieces", "Pieces_Indicateur"));
        sl_Onglets.Children.Add(CreerOnglet("IsLesEquipementsVisible", "LesEquipementsOngletClickCommand", "NomMenuEquipements", "Equipements_Indicateur"));
        sl_Onglets.Children.Add(CreerOnglet("IsLesServicesVisible", "LesServicesOngletClickCommand", "NomMenuServices", "Services_Indicateur"));
        frm_Onglets.Content = sl_Onglets;
        grid_Onglets.Children.Add(frm_Onglets);

        var frm_Resultat = new CustomFrameBlocBoutonDescription();
        Grid.SetColumn(frm_Resultat, 5);
        var sl_Resultat = new StackLayout { Spacing = 1, Orientation = StackOrientation.Horizontal };
        sl_Resultat.Children.Add(CreerOngletIcone("IsGrilleDeControleVisible", "GrilleDeControleClickCommand", "\uEBD6"));
        sl_Resultat.Children.Add(CreerOngletIcone("IsResultatVisible", "ResultatClickCommand", "\uE8CA"));
        frm_Resultat.Content = sl_Resultat;
        grid_Onglets.Children.Add(frm_Resultat);

        grille.Children.Add(grid_Onglets);

        // Classement et points
        var grid_Points = new Grid { Padding = new Thickness(12) };
        Grid.SetColumn(grid_Points, 1);
        Grid.SetRowSpan(grid_Points, 2);
        grid_Points.SetValue(VisualElement.BackgroundColorProperty, RessourceStatique("CouleurFondBlocDescription"));

        var sl_Points = new StackLayout { VerticalOptions = LayoutOptions.Center, Spacing = 24 };

        var sl_Classement = new StackLayout
        {
            Orientation = StackOrientation.Horizontal,
            Spacing = 2,
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Center,
        };
        var lbl_Classement = new CustomEmptyLabel();
        lbl_Classement.SetBinding(Label.TextProperty, new Binding("ClassementString"));
        lbl_Classement.TextColor = Colors.White;
        lbl_Classement.FontSize = 18;
        sl_Classement.Children.Add(lbl_Classement);
        sl_Points.Children.Add(sl_Classement);

        var grid_Criteres = new Grid();
        grid_Criteres.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(100) });
        grid_Criteres.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(100) });
        grid_Criteres.Children.Add(CreerBlocPoints("CouleurCritereObligatoire", "Obligatoires", "NbPointsObligatoires", "NbPointsObligatoiresPossibles"));
        var sl_Optionnels = CreerBlocPoints("CouleurCritereOptionnel", "Optionnels", "NbPointsOptionnels", "NbPointsOptionnelsPossibles");
        Grid.SetColumn(sl_Optionnels, 1);
        grid_Criteres.Children.Add(sl_Optionnels);
        sl_Points.Children.Add(grid_Criteres);

        grid_Points.Children.Add(sl_Points);
        grille.Children.Add(grid_Points);

        bordure.SetValue(Border.ContentProperty, grille);
        Content = bordure;
    }

    /// <summary>
    /// Adds the columns in argument order, so each child's column index is its argument position.
    /// For example, the header's nine widths give columns 0 to 8, and the odd indices are the
    /// 1-unit separator columns.
    /// </summary>
    private static void AjouterColonnes(Grid grille, params GridLength[] largeurs)
    {
        foreach (var largeur in largeurs)
            grille.ColumnDefinitions.Add(new ColumnDefinition { Width = largeur });
    }

    /// <summary>
    /// Each call creates its own recognizer whose Command is bound by name to the view's
    /// BindingContext.
    /// </summary>
    private static void AjouterCommande(View vue, string commande)
    {
        var tap = new TapGestureRecognizer();
        tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(commande));
        vue.GestureRecognizers.Add(tap);
    }

    /// <summary>
    /// The same visibility property drives the selection state of both the container and the label,
    /// so the two stay in step. The indicateur property drives the completion marker.
    /// </summary>
    private static CustomStackLayoutBoutonDescription CreerOnglet(string visibilite, string commande, string nomMenu, string indicateur)
    {
        var onglet = new CustomStackLayoutBoutonDescription();
        onglet.SetBinding(CustomStackLayoutBoutonDescription.EstSelectionneProperty, new Binding(visibilite));
        AjouterCommande(onglet, commande);

        var libelle = new CustomLabelDescriptionBouton();
        libelle.SetBinding(Label.TextProperty, new Binding(nomMenu));
        libelle.SetBinding(CustomLabelDescriptionBouton.EstSelectionneProperty, new Binding(visibilite));
        onglet.Children.Add(libelle);

        var complet = new CustomFrameElementComplete();
        complet.SetBinding(CustomFrameElementComplete.EstCompletProperty, new Binding(indicateur));
        onglet.Children.Add(complet);
        return onglet;
    }

    /// <summary>
    /// Same as CreerOnglet, but shows a glyph and has no completion marker.
    /// </summary>
    private static CustomStackLayoutBoutonDescription CreerOngletIcone(string visibilite, string commande, string glyphe)
    {
        var onglet = new CustomStackLayoutBoutonDescription();
        onglet.SetBinding(CustomStackLayoutBoutonDescription.EstSelectionneProperty, new Binding(visibilite));
        AjouterCommande(onglet, commande);

        var icone = new CustomLabelDescriptionUniconsFont { Text = glyphe };
        icone.SetBinding(CustomLabelDescriptionUniconsFont.EstSelectionneProperty, new Binding(visibilite));
        onglet.Children.Add(icone);
        return onglet;
    }

    /// <summary>
    /// This is an instance method because it reads colours through RessourceStatique. With points
    /// 12 and pointsPossibles 20, the value row reads "12/20" because of the "/{0}" format on the
    /// second label.
    /// </summary>
    private StackLayout CreerBlocPoints(string couleurCritere, string titre, string points, string pointsPossibles)
    {
        var bloc = new StackLayout { Spacing = 2 };

        var sl_Titre = new StackLayout
        {
            Orientation = StackOrientation.Horizontal,
            HorizontalOptions = LayoutOptions.Center,
            Spacing = 6,
        };
        // A corner radius equal to the 10-unit width turns the frame into a small coloured dot.
        var pastille = new Frame
        {
            Padding = new Thickness(0),
            CornerRadius = 10f,
            WidthRequest = 10,
            HeightRequest = 10,
        };
        pastille.SetValue(VisualElement.BackgroundColorProperty, RessourceStatique(couleurCritere));
        pastille.Margin = new Thickness(0, 3);
        sl_Titre.Children.Add(pastille);
        var lbl_Titre = new CustomEmptyLabel
        {
            Text = titre,
            FontFamily = "Inter-Medium",
            FontSize = 12,
        };
        lbl_Titre.SetValue(Label.TextColorProperty, RessourceStatique("CouleurTexteDescription"));
        sl_Titre.Children.Add(lbl_Titre);
        bloc.Children.Add(sl_Titre);

        var sl_Valeurs = new StackLayout
        {
            Orientation = StackOrientation.Horizontal,
            Spacing = 0,
            HorizontalOptions = LayoutOptions.Center,
        };
        var lbl_Points = new CustomLabelDescriptionImportant();
        lbl_Points.SetBinding(Label.TextProperty, new Binding(points));
        lbl_Points.FontSize = 20;
        lbl_Points.VerticalOptions = LayoutOptions.Center;
        lbl_Points.SetValue(Label.TextColorProperty, RessourceStatique("CouleurTexteDescription"));
        lbl_Points.FontFamily = "Inter-Bold";
        sl_Valeurs.Children.Add(lbl_Points);

        var lbl_PointsPossibles = new CustomEmptyLabel();
        lbl_PointsPossibles.SetBinding(Label.TextProperty, new Binding(pointsPossibles, stringFormat: "/{0}"));
        lbl_PointsPossibles.FontFamily = "Inter-Medium";
        lbl_PointsPossibles.FontSize = 16;
        lbl_PointsPossibles.SetValue(Label.TextColorProperty, RessourceStatique("CouleurTexteDescription"));
        lbl_PointsPossibles.VerticalOptions = LayoutOptions.Center;
        sl_Valeurs.Children.Add(lbl_PointsPossibles);
        bloc.Children.Add(sl_Valeurs);

        return bloc;
    }

    /// <summary>
    /// Looks in the view's own resources first, then in the application's. It returns null when
    /// neither holds the key.
    /// </summary>
    private object? RessourceStatique(string cle)
    {
        if (Resources != null && Resources.TryGetValue(cle, out var valeur))
            return valeur;
        if (Application.Current != null && Application.Current.Resources.TryGetValue(cle, out valeur))
            return valeur;
        return null;
    }
}
