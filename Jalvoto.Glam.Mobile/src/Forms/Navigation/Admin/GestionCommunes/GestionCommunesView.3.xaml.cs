using Jalvoto.Glam.Mobile.Forms.Commons.usercontrols;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using KellermanSoftware.CompareNetObjects;
using MvvmCross.Binding.Bindings;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Jalvoto.Glam.Mobile.Forms.Utils;
using Jalvoto.Glam.Models;
using System.Net.Http;
using System.Security.Cryptography.X509Certificates;
using Jalvoto.Glam.Mobile.Forms.Commons;
using Syncfusion.Maui.Calendar;
using Microsoft.Maui.Controls;

#if WINDOWS
using Microsoft.Maui.Platform;
#endif

namespace Jalvoto.Glam.Mobile.Forms.Navigation.Admin.GestionCommunes;

public partial class GestionCommunesView : ContentView
{
}
