/*
 * Builds the content for one criterion number cell in the control grid: a custom number frame
 * whose properties are bound to the current item's fields, centred inside a stack layout.
 */
using Microsoft.Maui.Controls;
using Jalvoto.Glam.Mobile.Forms.Controls;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.UC
{
    public partial class UC_LaVisite_GrilleDeControle : ContentView
    {
        private sealed partial class NumeroCritereTemplate
        {
            /// <summary>
            /// Creates new controls on every call, so no control instance is shared between items.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var numeroCritere = new CustomFrameNumeroCritere();
                var layout = new StackLayout
                {
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center
                };

                // These string paths resolve against the BindingContext the frame inherits from
                // its layout, so that data object needs properties with these exact names.
                numeroCritere.SetBinding(CustomFrameNumeroCritere.AfficherResultatProperty, "AfficherCouleurResultat");
                numeroCritere.SetBinding(CustomFrameNumeroCritere.StatutProperty, "Statut");
                numeroCritere.SetBinding(CustomFrameNumeroCritere.ResultatProperty, "Resultat");
                numeroCritere.SetBinding(CustomFrameNumeroCritere.NumeroProperty, "Numero");
                numeroCritere.SetBinding(CustomFrameNumeroCritere.AfficherNumeroProperty, "AfficherNumero");

                layout.Children.Add(numeroCritere);

                return layout;
            }
        }
    }
}
