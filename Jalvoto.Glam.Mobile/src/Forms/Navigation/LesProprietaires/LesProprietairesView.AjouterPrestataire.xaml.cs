/*
 * Builds in code the content of a template nested in LesProprietairesView: one icon-font label
 * that can be tapped to add an entry. Both its visibility and its tap command come from the
 * nearest ancestor whose binding context is a LesProprietairesViewModel, not from the template's
 * own item.
 */
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesProprietaires;
using Jalvoto.Glam.Mobile.Forms.Controls;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesProprietaires;

public partial class LesProprietairesView : ContentView
{
    private sealed partial class AjouterPrestataireTemplate
    {
        internal object LoadDataTemplate()
        {
            var ajouterLabel = new CustomLabelUniconsFont
            {
                Margin = new Thickness(0, 5, 0, 0),
                Text = "\ue9c1"
            };

            // The label is hidden unless the ancestor view model's IsNotLocal is true.
            ajouterLabel.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("IsNotLocal",
                    source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(LesProprietairesViewModel))));
            ajouterLabel.SetValue(TooltipEffect.TextProperty, "Ajouter un prestataire");
            ajouterLabel.SetValue(TooltipEffect.PositionProperty, TooltipPosition.Top);

            var tapGestureRecognizer = new TapGestureRecognizer();
            // A tap runs AjouterProprietaireCommand on that same ancestor view model, with no
            // command parameter.
            tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty,
                new Binding("AjouterProprietaireCommand",
                    source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(LesProprietairesViewModel))));
            ajouterLabel.GestureRecognizers.Add(tapGestureRecognizer);

            // Each call builds a new label, so every templated item gets its own label and
            // recognizer.
            return ajouterLabel;
        }
    }
}
