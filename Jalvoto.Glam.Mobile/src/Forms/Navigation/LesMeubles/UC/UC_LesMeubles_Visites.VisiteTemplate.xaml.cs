/*
 * Builds in code a cell holding two tappable icon labels in equal-width columns: one runs a
 * modify-visit command, the other a delete-visit command whose visibility is also bound. All
 * bindings use bare paths, so they resolve against whatever object becomes the cell's binding
 * context.
 */
namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesMeubles.UC;

using Jalvoto.Glam.Mobile.Forms.Controls;

public partial class UC_LesMeubles_Visites : ContentView
{
    private sealed class VisiteTemplate
    {
        /// <summary>
        /// Each call builds and returns a new view tree; nothing is cached or shared between cells.
        /// </summary>
        internal object LoadDataTemplate()
        {
            // Two star columns split the width evenly, for example 300 units becomes 150 per icon.
            var grid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };
            // With no Grid.SetColumn call, this label stays in column 0.
            var modifierLabel = new CustomLabelUniconsFont
            {
                Text = "\uE98E"
            };
            modifierLabel.SetValue(TooltipEffect.TextProperty, "Modifier la visite");
            modifierLabel.SetValue(TooltipEffect.PositionProperty, TooltipPosition.Top);
            var modifierTap = new TapGestureRecognizer();
            modifierTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("ModifierVisiteCommand"));
            modifierLabel.GestureRecognizers.Add(modifierTap);
            grid.Children.Add(modifierLabel);
            var supprimerLabel = new CustomLabelUniconsFont
            {
                Text = "\uE97A"
            };
            Grid.SetColumn(supprimerLabel, 1);
            // Only the delete icon has a visibility binding; the modify icon is always shown.
            supprimerLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("SupprimerVisiteCommandVisible"));
            supprimerLabel.SetValue(TooltipEffect.TextProperty, "Supprimer la visite");
            supprimerLabel.SetValue(TooltipEffect.PositionProperty, TooltipPosition.Top);
            var supprimerTap = new TapGestureRecognizer();
            supprimerTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("SupprimerVisiteCommand"));
            supprimerLabel.GestureRecognizers.Add(supprimerTap);
            grid.Children.Add(supprimerLabel);
            var viewCell = new ViewCell
            {
                View = grid
            };
            return viewCell;
        }
    }
}
