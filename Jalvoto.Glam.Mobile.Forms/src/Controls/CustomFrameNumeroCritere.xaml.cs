/*
 * A criterion tile that paints its label box from the criterion's status and its frame background
 * from whether the result is shown and what it is. Changing Statut, Resultat or AfficherResultat
 * runs one shared callback that recomputes both colors, and the constructor applies them once
 * after the XAML is loaded. Most colors come from keys in the application's resource dictionary.
 */
using Jalvoto.Glam.Models.Enums;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomFrameNumeroCritere : ContentView
    {
        /// <summary>
        /// Numero and AfficherNumero have no change callback, so setting them never recolors the
        /// tile.
        /// </summary>
        public static readonly BindableProperty NumeroProperty =
            BindableProperty.Create(nameof(Numero), typeof(int), typeof(CustomFrameNumeroCritere), default(int), BindingMode.TwoWay);

        public static readonly BindableProperty AfficherNumeroProperty =
            BindableProperty.Create(nameof(AfficherNumero), typeof(bool), typeof(CustomFrameNumeroCritere), true, BindingMode.TwoWay);

        public static readonly BindableProperty AfficherResultatProperty =
            BindableProperty.Create(nameof(AfficherResultat), typeof(bool), typeof(CustomFrameNumeroCritere), true, BindingMode.TwoWay, propertyChanged: StatutOuResultatChanged);

        public static readonly BindableProperty ResultatProperty =
            BindableProperty.Create(nameof(Resultat), typeof(bool?), typeof(CustomFrameNumeroCritere), null, BindingMode.TwoWay, propertyChanged: StatutOuResultatChanged);

        public static readonly BindableProperty StatutProperty =
            BindableProperty.Create(nameof(Statut), typeof(eStatutCritere), typeof(CustomFrameNumeroCritere), eStatutCritere.NonConcerne, BindingMode.TwoWay, propertyChanged: StatutOuResultatChanged); 

        public CustomFrameNumeroCritere()
        {
            // InitializeComponent must run first because it creates BoxEtiquette and FrameCritere,
            // which the recolor below writes to.
            InitializeComponent();
            // The change callbacks do not fire for default values, so without this call a fresh
            // tile with status NonConcerne would keep its initial colors.
            UpdateBoutonCommentaire();
        }

        #region Extra methods

        /// <summary>
        /// Hiding the result takes priority over the result itself; for example, AfficherResultat
        /// false with Resultat true still gives CouleurCritereNonAffiche.
        /// </summary>
        private Color GetFrameCritereBackGroundColor()
        {
            if (AfficherResultat == false)
                return (Color)Application.Current.Resources["CouleurCritereNonAffiche"];

            if (Resultat == true)
                return (Color)Application.Current.Resources["CouleurCritereOK"];
            else if (Resultat == false)
                return (Color)Application.Current.Resources["CouleurCritereNOK"];

            // Reached when the result is shown but Resultat is null, giving the default Color
            // value.
            return default;
        }

        private Color GetBoxEtiquetteColor()
        {
            switch (Statut)
            {
                // Both mandatory statuses share one color; any status not listed falls to gray.
                case eStatutCritere.Obligatoire:
                case eStatutCritere.ObligatoireAvecCommentaire:
                    return (Color)Application.Current.Resources["CouleurCritereObligatoire"];
                case eStatutCritere.Optionnel:
                    return (Color)Application.Current.Resources["CouleurCritereOptionnel"];
                case eStatutCritere.NonConcerne:
                    return Color.DarkGray;
                default:
                    return Color.Gray;
            }
        }

        public bool AfficherResultat
        {
            get { return (bool)GetValue(AfficherResultatProperty); }
            set { SetValue(AfficherResultatProperty, value); }
        }

        public bool? Resultat
        {
            get { return (bool?)GetValue(ResultatProperty) ?? default; }
            set { SetValue(ResultatProperty, value); }
        }

        public eStatutCritere Statut
        {
            get { return (eStatutCritere)GetValue(StatutProperty); }
            set { SetValue(StatutProperty, value); }
        }

        public int Numero
        {
            get { return (int)GetValue(NumeroProperty); }
            set { SetValue(NumeroProperty, value); }
        }

        public bool AfficherNumero
        {
            get { return (bool)GetValue(AfficherNumeroProperty); }
            set { SetValue(AfficherNumeroProperty, value); }
        }

        private void UpdateBoutonCommentaire()
        {
            BoxEtiquette.Color = GetBoxEtiquetteColor();

            // NonConcerne overrides the result-based background, so such a criterion is light gray
            // whatever its result.
            FrameCritere.BackgroundColor = Statut == eStatutCritere.NonConcerne ? Color.LightGray : GetFrameCritereBackGroundColor();
        }

        /// <summary>
        /// Registered for exactly the three properties that affect colors; old and new values are
        /// ignored because both colors are recomputed from the current properties.
        /// </summary>
        private static void StatutOuResultatChanged(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as CustomFrameNumeroCritere).UpdateBoutonCommentaire();
        }
        #endregion
    }
}
