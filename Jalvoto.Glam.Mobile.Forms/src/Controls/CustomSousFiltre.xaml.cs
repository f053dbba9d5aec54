using System;

using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomSousFiltre : ContentView
    {
        #region DONNEES DE LIAISON

        /// <summary>
        /// La propriété de liaison du Boolean si le champs de RechercheAvancee doit être visible
        /// </summary>
        public static readonly BindableProperty RechercheAvanceeVisibleProperty = BindableProperty.Create(
                  propertyName: nameof(RechercheAvanceeVisible),
                  returnType: typeof(bool),
                  declaringType: typeof(CustomEntryField),
                  defaultValue: true,
                  defaultBindingMode: BindingMode.OneWay,
                  propertyChanged: RechercheAvanceeVisibleChanged);
        /// <summary>
        /// On sait que le champs de RechercheAvancee doit être visible
        /// </summary>
        public bool RechercheAvanceeVisible
        {
            // Returns true until a value is set.
            get { return (bool)GetValue(RechercheAvanceeVisibleProperty); }
            // The callback runs only when the value changes. Assigning true while the property
            // still holds its default never calls it, so both controls keep the visibility given
            // in the XAML.
            set { SetValue(RechercheAvanceeVisibleProperty, value); }
        }

        /// <summary>
        ///  La méthode qui applique la visibilité de la recherche avancée
        /// </summary>
        private static void RechercheAvanceeVisibleChanged(BindableObject bindable, object oldValue, object newValue)
        {
            //Le wrapper du Boolean
            bool loginVisible = (newValue is Boolean) ? (Boolean)newValue : false;
            //On set sa position à visible sur les deux controls
            (bindable as CustomSousFiltre).IconeRechercheAvancee.IsVisible = loginVisible;
            (bindable as CustomSousFiltre).RechercheAvancee.IsVisible = loginVisible;
        }
        #endregion

        /// <summary>
        /// Initalisation , pas de divergence que le CustomedControl pour l'instant
        /// </summary>
        public CustomSousFiltre()
        {
            // InitializeComponent creates IconeRechercheAvancee and RechercheAvancee, which the
            // property-changed callback sets directly, so it must run before
            // RechercheAvanceeVisible is assigned.
            InitializeComponent();
        }





    }

}
