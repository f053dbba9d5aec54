using Jalvoto.Glam.Mobile.Forms.Effects;
using Jalvoto.Glam.Mobile.Helpers;
#if WINDOWS
using Jalvoto.Glam.Mobile.Platforms.Windows;
#endif
using Microsoft.Maui.Controls.Xaml;
using System;

namespace Jalvoto.Glam.Mobile.Forms.Controls;
[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class CustomItemHeader : ContentView
{
    public CustomItemHeader()
    {
        InitializeComponent();
        IsClippedToBounds = false;

        // IsSelected is still false here unless set earlier, so this gives the unselected text
        // colour.
        Label.TextColor = IsSelected ? (Color)Microsoft.Maui.Controls.Application.Current.Resources["CouleurPrimaire"] : (Color)Microsoft.Maui.Controls.Application.Current.Resources["CouleurTextePrimaire"];

        TouchEffect touchEffect = new TouchEffect();
        touchEffect.TouchAction += OnTouchEffectAction;
        Effects.Add(touchEffect);
    }

    #region IsSelected
    public static readonly BindableProperty IsSelectedProperty = BindableProperty.Create("IsSelected", typeof(bool), typeof(CustomItemHeader), defaultValue: false, propertyChanged: IsSelectedChanged);
    public bool IsSelected { get => (bool)GetValue(IsSelectedProperty); set => SetValue(IsSelectedProperty, value); }
    /// <summary>
    /// Selected headers use the primary colour, others the primary text colour; both are app
    /// resources.
    /// </summary>
    static void IsSelectedChanged(BindableObject bindable, object oldValue, object newValue)
    {
        var itemHeader = bindable as CustomItemHeader;

        if (!(bool)newValue)
        {
            itemHeader.Label.TextColor = (Color)Microsoft.Maui.Controls.Application.Current.Resources["CouleurTextePrimaire"];
        }
        else
        {
            itemHeader.Label.TextColor = (Color)Microsoft.Maui.Controls.Application.Current.Resources["CouleurPrimaire"];
        }
    }
    #endregion

    /// <summary>
    /// Hover only recolours unselected items, so the selection colour is never overwritten on exit.
    /// </summary>
    void OnTouchEffectAction(object sender, TouchActionEventArgs args)
    {
        switch (args.Type)
        {
            case TouchActionType.Entered:
                if (!IsSelected)
                    Label.TextColor = (Color)Microsoft.Maui.Controls.Application.Current.Resources["CouleurPrimaire"];
                break;
            case TouchActionType.Exited:
                if (!IsSelected)
                    Label.TextColor = (Color)Microsoft.Maui.Controls.Application.Current.Resources["CouleurTextePrimaire"];
                break;
        }
    }
}
