using Jalvoto.Glam.Mobile.Forms.Controls;
using Jalvoto.Glam.Mobile.Forms.Effects;
using Jalvoto.Glam.Mobile.Helpers;
#if WINDOWS
using Jalvoto.Glam.Mobile.Platforms.Windows;
#endif
using System;

namespace Jalvoto.Glam.Mobile.Forms.Controls
{
    /// <summary>
    /// Icon label drawn in the Unicons font that takes the selection colour while the pointer is
    /// over it and returns to CouleurBase when it leaves.
    /// </summary>
    public class CustomLabelUniconsFont : Label
    {
        #region CouleurSelection
        public static readonly BindableProperty CouleurSelectionProperty = BindableProperty.Create("CouleurSelection", typeof(Color), typeof(CustomLabelUniconsFont));
        public Color CouleurSelection { get => (Color)GetValue(CouleurSelectionProperty); set => SetValue(CouleurSelectionProperty, value); }
        #endregion

        #region CouleurBase
        public static readonly BindableProperty CouleurBaseProperty = BindableProperty.Create("CouleurBase", typeof(Color), typeof(CustomLabelUniconsFont), propertyChanged: CouleurBaseChanged);
        public Color CouleurBase { get => (Color)GetValue(CouleurBaseProperty); set => SetValue(CouleurBaseProperty, value); }
        /// <summary>
        /// Setting CouleurBase also paints the text at once, so the resting colour needs no
        /// separate TextColor assignment.
        /// </summary>
        static void CouleurBaseChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var label = bindable as CustomLabelUniconsFont;
            label.TextColor = (Color)newValue;
        }
        #endregion

        #region AutoriserHover
        public static readonly BindableProperty AutoriserHoverProperty = BindableProperty.Create("AutoriserHover", typeof(bool), typeof(CustomLabelUniconsFont), defaultValue: true);
        public bool AutoriserHover { get => (bool)GetValue(AutoriserHoverProperty); set => SetValue(AutoriserHoverProperty, value); }
        #endregion

        public CustomLabelUniconsFont()
        {
#if WINDOWS
            this.SetCustomCursor(Jalvoto.Glam.Mobile.Helpers.CursorIcon.Hand, Microsoft.Maui.Controls.Application.Current?.MainPage?.Handler?.MauiContext);
#endif

            TouchEffect touchEffect = new TouchEffect();
            touchEffect.TouchAction += OnTouchEffectAction;
            Effects.Add(touchEffect);

            // Reads the app resource dictionary, so Application.Current and the "CouleurPrimaire"
            // key must exist before the first label is built.
            CouleurSelection = (Color)Application.Current.Resources["CouleurPrimaire"];
            FontSize = 20;
            FontFamily = "Unicons";

            HorizontalOptions = LayoutOptions.Center;
            VerticalOptions = LayoutOptions.Center;
        }

        void OnTouchEffectAction(object sender, TouchActionEventArgs args)
        {
            // When hover is disabled, pointer events leave TextColor as it is.
            if (AutoriserHover)
            {
                switch (args.Type)
                {
                    case TouchActionType.Entered:
                        this.TextColor = CouleurSelection;
                        break;
                    case TouchActionType.Exited:
                        // Exit restores CouleurBase, not the colour before entry, so a TextColor
                        // set directly is lost after the first hover.
                        this.TextColor = CouleurBase;
                        break;
                }
            }
        }
    }
}
