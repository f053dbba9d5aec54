/*
 * Builds, in code, the visual tree for a criterion-number cell: a CustomFrameNumeroCritere bound
 * to item properties, centered in a StackLayout inside a Grid.
 */
namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.UC;
using Microsoft.Maui.Controls;
using Jalvoto.Glam.Mobile.Forms.Controls;

public partial class UC_LaVisite_GrilleDeControleCHR : ContentView
{
    private sealed partial class NumeroCritereTemplate
    {
        /// <summary>
        /// Each call creates new views, so no instance is shared between callers.
        /// </summary>
        internal object LoadDataTemplate()
        {
            CustomFrameNumeroCritere frameCritere = new CustomFrameNumeroCritere();
            // These bindings have no Source, so each path resolves against whatever BindingContext
            // reaches the frame through its parents.
            frameCritere.SetBinding(CustomFrameNumeroCritere.AfficherResultatProperty, new Binding("AfficherCouleurResultat"));
            frameCritere.SetBinding(CustomFrameNumeroCritere.StatutProperty, new Binding("Statut"));
            frameCritere.SetBinding(CustomFrameNumeroCritere.ResultatProperty, new Binding("Resultat"));
            frameCritere.SetBinding(CustomFrameNumeroCritere.NumeroProperty, new Binding("Numero"));
            frameCritere.SetBinding(CustomFrameNumeroCritere.AfficherNumeroProperty, new Binding("AfficherNumero"));

            // Centering both ways keeps the stack at its content's size in the middle of the Grid
            // instead of stretching it.
            StackLayout stackCritere = new StackLayout
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            stackCritere.Children.Add(frameCritere);

            Grid grdCritere = new Grid();
            grdCritere.Children.Add(stackCritere);
            return grdCritere;
        }
    }
}
