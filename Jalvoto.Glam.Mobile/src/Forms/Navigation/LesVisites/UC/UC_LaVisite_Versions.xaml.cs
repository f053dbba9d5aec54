/*
 * Content view whose constructor only builds the layout declared in its paired XAML markup.
 */
using MvvmCross;
using Jalvoto.Glam.Moteur.Models;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.UC;

public partial class UC_LaVisite_VersionsVelo : ContentView
{
    public UC_LaVisite_VersionsVelo()
	{
		InitializeComponent();		
	}
}
