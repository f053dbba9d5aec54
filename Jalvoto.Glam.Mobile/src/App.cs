/*
 * Declares part of the MAUI application class App, nesting a private sealed helper type whose
 * parameterless constructor does nothing.
 */
using Jalvoto.Glam.Mobile.Views;
using Jalvoto.Glam.Mobile.ViewModels;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using WinRT;

namespace Jalvoto.Glam.Mobile
{
    public partial class App : Application
    {
        private sealed partial class HelperState
        {
            public HelperState()
            {
            }
        }
    }
}
