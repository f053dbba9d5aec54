/*
 * Builds the visit menu header in code as a framed grid with two columns. The left column stacks a
 * row of visit details above a navigation bar, and the right column spans both rows with a star
 * rating and two point counters. Every changing value and every tap is a binding path resolved
 * against the view's binding context, so the view keeps no state beyond its resource dictionary.
 * Colours and converters come through RessourceStatique, which depends on Resources being assigned
 * at the top of InitializeComponent.
 */
using System.Collections.Generic;
using Jalvoto.Glam.Mobile.Forms.Controls;
using Jalvoto.Glam.Mobile.Forms.Converters;
using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;
using Xamarin.Forms;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.UC {
    public partial class UC_LaVisite_Menu : ContentView {

        /// <summary>
        /// Resources is replaced before any lookup, so RessourceStatique searches this fresh
        /// dictionary first. Only intToStarConverter lives in it, so every other key, including
        /// boolToStar used by the five stars, must come from application resources.
        /// grilleClassement takes column 1 and spans both rows. In the navigation bar, the empty
        /// star column 4 takes the spare width and pushes the last button block to the right edge.
        /// The info row height 20 + 2 * 12 = 44 covers its content plus 12 units of padding top and
        /// bottom.
        /// </summary>
        private void InitializeComponent() {
            Resources = new ResourceDictionary();
            Resources.Add("intToStarConverter", new IntToStarsConverter());

            var customFrameDescriptions = new CustomFrameDescriptions {
                BackgroundColor = (Color)RessourceStatique("CouleurSeparateurBlocDescription"),
                Padding = new Thickness(0)
            };

            var grillePrincipale = new Grid { RowSpacing = 1, ColumnSpacing = 1 };
            grillePrincipale.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grillePrincipale.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            AjouterColonnes(grillePrincipale, GridLength.Star, GridLength.Auto);

            // Informations générales de la visite
            var grilleInfos = new Grid {
                HeightRequest = 20 + 2 * 12,
                Padding = new Thickness(12),
                BackgroundColor = (Color)RessourceStatique("CouleurFondBlocDescription"),
                ColumnSpacing = 20
            };
            AjouterColonnes(grilleInfos,
                GridLength.Auto, new GridLength(1), GridLength.Star, new GridLength(1),
                GridLength.Auto, new GridLength(1), GridLength.Auto, new GridLength(1), GridLength.Auto);

            grilleInfos.Children.Add(CreerElementDescription(0, "\uEA0D", "NomProprietaire", "NavigateFicheProprietaireCommand"));
            grilleInfos.Children.Add(CreerSeparateur(1));
            grilleInfos.Children.Add(CreerElementDescription(2, "\uE8EA", "Adresse", "NavigateFicheMeubleCommand"));
            grilleInfos.Children.Add(CreerSeparateur(3));
            grilleInfos.Children.Add(CreerElementDescription(4, "\uE8DC", "DateVisite", null));
            grilleInfos.Children.Add(CreerSeparateur(5));
            grilleInfos.Children.Add(CreerElementDescription(6, "\uEA11", "Generalites_Capacite", null));
            grilleInfos.Children.Add(CreerSeparateur(7));
            grilleInfos.Children.Add(CreerElementDescription(8, "\uE9AD", "Generalites_InfosMenu", null));
            grillePrincipale.Children.Add(grilleInfos);

            // Barre de navigation
            var grilleNavigation = new Grid {
                Padding = new Thickness(12),
                ColumnSpacing = 16,
                BackgroundColor = (Color)RessourceStatique("CouleurFondBlocDescription")
            };
            Grid.SetRow(grilleNavigation, 1);
            AjouterColonnes(grilleNavigation,
                GridLength.Auto, new GridLength(1), GridLength.Auto, GridLength.Auto, GridLength.Star, GridLength.Auto);

            var retour = new CustomLabelDescriptionUniconsFont { Text = "\uEBB4", FontSize = 32 };
            Grid.SetColumn(retour, 0);
            retour.GestureRecognizers.Add(CreerTap("NavigateBackCommand"));
            grilleNavigation.Children.Add(retour);
            grilleNavigation.Children.Add(CreerSeparateur(1));

            grilleNavigation.Children.Add(CreerBlocBoutons(2,
                CreerBoutonIcone("IsSuiviAdminVisible", "SuiviAdminClickCommand", "\uECA5")));

            grilleNavigation.Children.Add(CreerBlocBoutons(3,
                CreerBoutonOnglet("IsGeneraliteVisible", "GeneraliteOngletClickCommand", "NomMenuGeneralites", "Generalites_Indicateur"),
                CreerBoutonOnglet("IsLesPiecesVisible", "LesPiecesOngletClickCommand", "NomMenuPieces", "Pieces_Indicateur"),
                CreerBoutonOnglet("IsLesEquipementsVisible", "LesEquipementsOngletClickCommand", "NomMenuEquipements", "Equipements_Indicateur"),
                CreerBoutonOnglet("IsLesServicesVisible", "LesServicesOngletClickCommand", "NomMenuServices", "Services_Indicateur")));

            grilleNavigation.Children.Add(CreerBlocBoutons(5,
                CreerBoutonIcone("IsGrilleDeControleVisible", "GrilleDeControleClickCommand", "\uEBD6"),
                CreerBoutonIcone("IsResultatVisible", "ResultatClickCommand", "\uE8CA")));
            grillePrincipale.Children.Add(grilleNavigation);

            // Classement et points
            var grilleClassement = new Grid {
                Padding = new Thickness(12),
                BackgroundColor = (Color)RessourceStatique("CouleurFondBlocDescription")
            };
            Grid.SetColumn(grilleClassement, 1);
            Grid.SetRowSpan(grilleClassement, 2);

            var pileClassement = new StackLayout { VerticalOptions = LayoutOptions.Center, Spacing = 24 };

            var etoiles = new StackLayout {
                Orientation = StackOrientation.Horizontal,
                Spacing = 2,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            for (int rang = 1; rang <= 5; rang++) {
                var etoile = new SvgCachedImage { WidthRequest = 14 };
                etoile.SetBinding(CachedImage.SourceProperty,
                    new Binding("EstClassement" + rang, converter: (IValueConverter)RessourceStatique("boolToStar")));
                etoiles.Children.Add(etoile);
            }
            pileClassement.Children.Add(etoiles);

            var grillePoints = new Grid();
            AjouterColonnes(grillePoints, new GridLength(100), new GridLength(100));
            grillePoints.Children.Add(CreerBlocPoints(0, "CouleurCritereObligatoire", "Obligatoires", "NbPointsObligatoires", "NbPointsObligatoiresPossibles"));
            grillePoints.Children.Add(CreerBlocPoints(1, "CouleurCritereOptionnel", "Optionnels", "NbPointsOptionnels", "NbPointsOptionnelsPossibles"));
            pileClassement.Children.Add(grillePoints);

            grilleClassement.Children.Add(pileClassement);
            grillePrincipale.Children.Add(grilleClassement);

            customFrameDescriptions.Content = grillePrincipale;
            Content = customFrameDescriptions;
        }

        /// <summary>
        /// Looks in the view's own resources first, then in the application's. If neither has the
        /// key, it throws KeyNotFoundException carrying that key, so a missing colour stops
        /// construction.
        /// </summary>
        private object RessourceStatique(string cle) {
            if (Resources != null && Resources.TryGetValue(cle, out var valeur))
                return valeur;
            if (Application.Current != null && Application.Current.Resources.TryGetValue(cle, out valeur))
                return valeur;
            throw new KeyNotFoundException(cle);
        }

        /// <summary>
        /// Columns are appended in argument order, so each child's Grid.SetColumn index is its
        /// position in this list.
        /// </summary>
        private static void AjouterColonnes(Grid grille, params GridLength[] largeurs) {
            foreach (var largeur in largeurs)
                grille.ColumnDefinitions.Add(new ColumnDefinition { Width = largeur });
        }

        /// <summary>
        /// Only a path is stored here. The command itself is resolved against the binding context
        /// at runtime.
        /// </summary>
        private static TapGestureRecognizer CreerTap(string cheminCommande) {
            var tap = new TapGestureRecognizer();
            tap.SetBinding(TapGestureRecognizer.CommandProperty, cheminCommande);
            return tap;
        }

        private static CustomStackLayoutLigneSeparatriceDescription CreerSeparateur(int colonne) {
            var separateur = new CustomStackLayoutLigneSeparatriceDescription();
            Grid.SetColumn(separateur, colonne);
            return separateur;
        }

        /// <summary>
        /// A null command path leaves the element inert, with no hover cursor effect and no tap;
        /// the date, capacity and menu-info items are built this way.
        /// </summary>
        private static CustomStackLayoutElementDescription CreerElementDescription(int colonne, string icone, string cheminLibelle, string cheminCommande) {
            var element = new CustomStackLayoutElementDescription();
            Grid.SetColumn(element, colonne);
            if (cheminCommande != null) {
                element.SetValue(CustomStackLayoutPointerCursorEffect.ChangerCurseurAuSurvolProperty, true);
                element.GestureRecognizers.Add(CreerTap(cheminCommande));
            }
            element.Children.Add(new CustomLabelDescriptionUniconsFont { Text = icone });
            var libelle = new CustomLabelDescriptionLibelle();
            libelle.SetBinding(Label.TextProperty, cheminLibelle);
            element.Children.Add(libelle);
            return element;
        }

        /// <summary>
        /// Buttons are laid out horizontally, 1 unit apart and in argument order, inside one frame
        /// placed at the given column.
        /// </summary>
        private static CustomFrameBlocBoutonDescription CreerBlocBoutons(int colonne, params View[] boutons) {
            var pile = new StackLayout { Spacing = 1, Orientation = StackOrientation.Horizontal };
            foreach (var bouton in boutons)
                pile.Children.Add(bouton);
            var bloc = new CustomFrameBlocBoutonDescription { Content = pile };
            Grid.SetColumn(bloc, colonne);
            return bloc;
        }

        /// <summary>
        /// The selection path is bound on both the container and its icon, so the two switch their
        /// selected look together.
        /// </summary>
        private static CustomStackLayoutBoutonDescription CreerBoutonIcone(string cheminSelection, string cheminCommande, string icone) {
            var bouton = new CustomStackLayoutBoutonDescription();
            bouton.SetBinding(CustomStackLayoutBoutonDescription.EstSelectionneProperty, cheminSelection);
            bouton.GestureRecognizers.Add(CreerTap(cheminCommande));
            var icon = new CustomLabelDescriptionUniconsFont { Text = icone };
            icon.SetBinding(CustomLabelDescriptionUniconsFont.EstSelectionneProperty, cheminSelection);
            bouton.Children.Add(icon);
            return bouton;
        }

        /// <summary>
        /// Works like CreerBoutonIcone but adds a bound text label and an indicator frame whose
        /// EstComplet follows the indicator path.
        /// </summary>
        private static CustomStackLayoutBoutonDescription CreerBoutonOnglet(string cheminSelection, string cheminCommande, string cheminNom, string cheminIndicateur) {
            var bouton = new CustomStackLayoutBoutonDescription();
            bouton.SetBinding(CustomStackLayoutBoutonDescription.EstSelectionneProperty, cheminSelection);
            bouton.GestureRecognizers.Add(CreerTap(cheminCommande));
            var libelle = new CustomLabelDescriptionBouton();
            libelle.SetBinding(Label.TextProperty, cheminNom);
            libelle.SetBinding(CustomLabelDescriptionBouton.EstSelectionneProperty, cheminSelection);
            bouton.Children.Add(libelle);
            var indicateur = new CustomFrameElementComplete();
            indicateur.SetBinding(CustomFrameElementComplete.EstCompletProperty, cheminIndicateur);
            bouton.Children.Add(indicateur);
            return bouton;
        }

        /// <summary>
        /// Unlike the other builders, this one is not static, because it reads colours through
        /// RessourceStatique, which needs the instance's Resources.
        /// </summary>
        private StackLayout CreerBlocPoints(int colonne, string cleCouleur, string titre, string cheminPoints, string cheminPointsPossibles) {
            var bloc = new StackLayout { Spacing = 2 };
            Grid.SetColumn(bloc, colonne);

            var legende = new StackLayout {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Center,
                Spacing = 6
            };
            legende.Children.Add(new Frame {
                Padding = new Thickness(0),
                CornerRadius = 10f,
                WidthRequest = 10,
                HeightRequest = 10,
                BackgroundColor = (Color)RessourceStatique(cleCouleur),
                Margin = new Thickness(0, 3)
            });
            legende.Children.Add(new Label {
                Text = titre,
                FontFamily = "Inter-Medium",
                FontSize = 12,
                TextColor = (Color)RessourceStatique("CouleurTexteDescription")
            });
            bloc.Children.Add(legende);

            var compteur = new StackLayout {
                Orientation = StackOrientation.Horizontal,
                Spacing = 0,
                HorizontalOptions = LayoutOptions.Center
            };
            var points = new CustomLabelDescriptionImportant { FontSize = 20, VerticalOptions = LayoutOptions.Center };
            points.SetBinding(Label.TextProperty, cheminPoints);
            compteur.Children.Add(points);
            var pointsPossibles = new Label {
                FontFamily = "Inter-Medium",
                FontSize = 16,
                TextColor = (Color)RessourceStatique("CouleurTexteDescription"),
                VerticalOptions = LayoutOptions.Center
            };
            // The maximum is prefixed with a slash, so with 12 earned and 30 possible the pair
            // reads 12/30.
            pointsPossibles.SetBinding(Label.TextProperty, new Binding(cheminPointsPossibles, stringFormat: "/{0}"));
            compteur.Children.Add(pointsPossibles);
            bloc.Children.Add(compteur);

            return bloc;
        }
    }
}
