/*
 * Submenu header that swaps its frame background and label text color when the pointer hovers over
 * it, using a TouchEffect attached at construction. The colors come from application-wide
 * resources, with white text in the non-hovered state.
 */
using Jalvoto.Glam.Mobile.Forms.Converters;
using Jalvoto.Glam.Mobile.Forms.Effects;
using Colors = Microsoft.Maui.Graphics.Colors;

namespace Jalvoto.Glam.Mobile.Forms.Controls;

public partial class CustomSubMenuItemHeader : ContentView
{
	public CustomSubMenuItemHeader()
	{
        InitializeComponent();
        // Sets the non-hovered look up front so it matches what Exited restores; the cast throws
        // if the key maps to a value that is not a Color.
        Frame.BackgroundColor = (Color)Application.Current.Resources["BoutonNavigationNonSelectionneColor"];
        Label.TextColor = Colors.White;
        TouchEffect touchEffect = new TouchEffect();
        touchEffect.TouchAction += OnTouchEffectAction;
        Effects.Add(touchEffect);
    }
    
    private void OnTouchEffectAction(object? sender, TouchActionEventArgs args)
    {
        // Any other touch action type keeps the current colors.
        switch (args.Type)
        {
        case TouchActionType.Entered:
            Frame.BackgroundColor = (Color)Application.Current.Resources["BoutonNavigationSelectionneColor"];
            Label.TextColor = (Color)Application.Current.Resources["TextColorBoutonNavigationSelectionneColor"];
            break;
        case TouchActionType.Exited:
            Frame.BackgroundColor = (Color)Application.Current.Resources["BoutonNavigationNonSelectionneColor"];
            Label.TextColor = Colors.White;
            break;
        }
    } 
}
