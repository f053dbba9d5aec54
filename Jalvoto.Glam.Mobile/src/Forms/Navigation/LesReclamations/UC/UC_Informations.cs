/*
 * A MAUI ContentView whose layout is declared in XAML and compiled ahead of time; the constructor
 * builds it.
 */
using System;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesReclamations;
using Microsoft.Maui.Controls;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesReclamations.UC
{
	[global::Microsoft.Maui.Controls.Xaml.XamlCompilationAttribute(global::Microsoft.Maui.Controls.Xaml.XamlCompilationOptions.Compile)]
	public partial class UC_Informations : global::Microsoft.Maui.Controls.ContentView
	{
		public UC_Informations()
		{
			// Creates the XAML-declared child elements, so code that uses them must come after
			// this call.
			InitializeComponent();
		}
		
		private async void Calendar_Clicked(object? sender, EventArgs e)
		{
		}
	}
}
