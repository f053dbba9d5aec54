using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Jalvoto.Glam.Mobile.Forms.Controls;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesProprietaires {
    public partial class LesProprietairesView : ContentView {
        private sealed partial class ActionsPrestataireTemplate {
            internal object LoadDataTemplate() {
                Grid gridLaVisiteGeneralites = new Grid() {
                    Margin = new Thickness(0d, 5d, 0d, 0d),
                };
                gridLaVisiteGeneralites.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Star });
                gridLaVisiteGeneralites.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Star });
                gridLaVisiteGeneralites.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Star });

                gridLaVisiteGeneralites.Children.Add(CreerIcone("\uEB4D", "EstOnlineActif", null, "Mettre la fiche en mode mobile", "RecupererOffline"));
                gridLaVisiteGeneralites.Children.Add(CreerIcone("\uEB5A", "EstOfflineActif", null, "Remettre la fiche en mode central", "SynchroniserOnline"));
                gridLaVisiteGeneralites.Children.Add(CreerIcone("\uE98E", "EstModifiable", 1, "Modifier le prestataire", "ModifierContactCommand"));
                gridLaVisiteGeneralites.Children.Add(CreerIcone("\uEBAF", "EstConsultable", 1, "Consulter le prestataire", "ModifierContactCommand"));
                gridLaVisiteGeneralites.Children.Add(CreerIcone("\uE97A", "EstSupprimable", 2, "Supprimer le prestataire", "SupprimerContactCommand"));
                gridLaVisiteGeneralites.Children.Add(CreerIcone("\uE9AC", "EstOffline", 2, "Aide", "VoirInfoExctraction"));

                return gridLaVisiteGeneralites;
            }

            private static CustomLabelUniconsFont CreerIcone(string icone, string cheminVisibilite, int? colonne, string infoBulle, string cheminCommande) {
                CustomLabelUniconsFont label = new CustomLabelUniconsFont();
                label.SetBinding(VisualElement.IsVisibleProperty, new Binding(cheminVisibilite));
                label.Text = icone;
                if (colonne.HasValue) {
                    label.SetValue(Grid.ColumnProperty, colonne.Value);
                }
                label.SetValue(TooltipEffect.TextProperty, infoBulle);
                label.SetValue(TooltipEffect.PositionProperty, TooltipPosition.Top);

                TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer();
                tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(cheminCommande));
                label.GestureRecognizers.Add(tapGestureRecognizer);

                return label;
            }
        }
    }
}
