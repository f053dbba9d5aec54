/*
 * Loads the view's XAML, then hands its grid to shared helpers in DataGridMultiLineHelpers: one
 * sets up its cell renderers and another answers its row-height queries.
 */
using Syncfusion.Maui.Buttons;
using Syncfusion.Maui.DataGrid;
using System.CodeDom.Compiler;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui;
using Microsoft.Maui.Graphics;
using Syncfusion.Maui.Core;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.UC
{
    [global::Microsoft.Maui.Controls.Xaml.XamlCompilationAttribute(global::Microsoft.Maui.Controls.Xaml.XamlCompilationOptions.Compile)]
    public partial class UC_LaVisite_GrilleDeControleCHR : Microsoft.Maui.Controls.ContentView
    {
        public UC_LaVisite_GrilleDeControleCHR()
        {
            // Must run first, since GrilleControle is created from the XAML here and the next
            // lines would fail without it.
            InitializeComponent();
            Jalvoto.Glam.Mobile.Forms.Controls.DataGridMultiLineHelpers.ConfigureMultiLineRenderers(GrilleControle);
            // QueryRowHeight fires when the grid asks for a row's height, so the shared handler
            // sets each row's height.
            GrilleControle.QueryRowHeight += Jalvoto.Glam.Mobile.Forms.Controls.DataGridMultiLineHelpers.HandleQueryRowHeight;
        }
    }
}
