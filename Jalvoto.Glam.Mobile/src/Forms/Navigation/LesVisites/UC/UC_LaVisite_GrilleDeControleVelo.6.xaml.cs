using Jalvoto.Glam.Models;
using Jalvoto.Glam.Moteur.Données.Modeles;
using Jalvoto.Glam.Mobile.Forms.Controls;
using Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.UC.HebergementVelo;
using Jalvoto.Glam.Mobile.Helpers;
using Jalvoto.Glam.Mobile.Services;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Mopups.Interfaces;
using Mopups.Services;
using MvvmCross.ViewModels;
using Newtonsoft.Json;
using System;
using System.Net.Http;
using Syncfusion.Maui.Core;
using Syncfusion.Maui.Inputs;

#if ANDROID
using Android.Content.Res;
using Jalvoto.Glam.Mobile.Platforms.Android;
#endif

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.UC;

public partial class UC_LaVisite_GrilleDeControleVelo : ContentView
{
    public UC_LaVisite_GrilleDeControleVelo()
    {
        InitializeComponent();

        // ✅ Synchronisation automatique des totaux au démarrage
        try
        {
            this.SynchroniserTotaux(500);
            AppLogger.LogEvenement(typeof(UC_LaVisite_GrilleDeControleVelo), "Constructeur", "Synchronisation automatique déclenchée");
        }
        catch (Exception ex)
        {
            AppLogger.LogException(typeof(UC_LaVisite_GrilleDeControleVelo), "Constructeur", ex);
        }
    }

    // Modèle de saisie du commentaire d'une ligne de la grille
    private DataTemplate CreerModeleCommentaire()
    {
        return new DataTemplate(() =>
        {
            var editeur = new Editor
            {
                FontFamily = "Inter",
                FontSize = 14d,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            editeur.SetBinding(Editor.TextProperty, new Binding("Commentaire", BindingMode.TwoWay));
            return editeur;
        });
    }
}
