/*
 * Defines a content view whose shown behaviour is building its XAML-declared layout when
 * constructed, with InitializeComponent coming from the generated partial class.
 */
using Jalvoto.Glam.Mobile.Core.DataManager;
using Jalvoto.Glam.Mobile.Core.ViewModels;
using Jalvoto.Glam.Mobile.Forms;
using Jalvoto.Glam.Mobile.Core.Moteur;
using Jalvoto.Glam.Mobile.Forms.PopupFormulaires;
using Jalvoto.Glam.Mobile.Forms.CustomCors;
using Jalvoto.Glam.Mobile.Forms.Navigation.LesTachesSpecifiques;
using Jalvoto.Glam.Mobile.Forms.Navigation.ClesNumeriques;
using Jalvoto.Glam.Mobile.Core.Services;
using Jalvoto.Glam.Mobile.Core.Tools;
using Jalvoto.Glam.Mobile.Core.DataManager.Navigation.ClesNumeriques.BEAnalyseSimple;
using Jalvoto.Glam.Mobile.Forms.UsualTools;
using Jalvoto.Glam.Mobile.Core.DataManager.Navigation.ClesNumeriques.BE_EnvironnementTravail;
using Jalvoto.Glam.Mobile.Forms.Controls;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesMeubles;
using Jalvoto.Glam.Mobile.Core.ViewModels.Sales;
using Jalvoto.Glam.Mobile.Forms.Fonts;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesMeubles.UC;

public partial class UC_LesMeubles_Complements : ContentView
{
    /// <summary>
    /// Takes no arguments, so the view can be created from XAML markup as well as from code.
    /// </summary>
    public UC_LesMeubles_Complements()
    {
        // Must run before any code uses elements named in the XAML, because it creates them and
        // assigns their fields.
        InitializeComponent();
    }
}
