/*
 * Builds the view for one numbered criterion: a centred StackLayout wrapping a
 * CustomFrameNumeroCritere whose number, status, result and display flags are bound by path to the
 * item's binding context.
 */
using Jalvoto.Glam.Mobile.Forms.Controls;
using Microsoft.Maui.Controls;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.UC;

public partial class UC_LaVisite_GrilleDeControleVelo : ContentView
{
    private sealed partial class NumeroCritereTemplate
    {
        /// <summary>
        /// Each call creates a new layout and frame, so no view instances are shared between items.
        /// </summary>
        internal object LoadDataTemplate()
        {
            var numeroCritere = new CustomFrameNumeroCritere();
            var stackLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            // Paths resolve at runtime against the inherited BindingContext, so a misspelt path
            // fails silently. AfficherResultat reads AfficherCouleurResultat, not a same-named
            // property.
            numeroCritere.SetBinding(CustomFrameNumeroCritere.AfficherResultatProperty, new Binding("AfficherCouleurResultat"));
            numeroCritere.SetBinding(CustomFrameNumeroCritere.StatutProperty, new Binding("Statut"));
            numeroCritere.SetBinding(CustomFrameNumeroCritere.ResultatProperty, new Binding("Resultat"));
            numeroCritere.SetBinding(CustomFrameNumeroCritere.NumeroProperty, new Binding("Numero"));
            numeroCritere.SetBinding(CustomFrameNumeroCritere.AfficherNumeroProperty, new Binding("AfficherNumero"));
            stackLayout.Children.Add(numeroCritere);

            var view = stackLayout;
            return view;
        }
    }
}
