namespace Jalvoto.Glam.Mobile;

using Microsoft.Maui.Controls;
using Serilog;
using atext;
using StaticDatas;
using Networking;
using MyResources.Language;
using Forms.Navigation.LesVisites.UC.UC_LaVisite_Page_Rapide;
using Forms.Navigation.LesVisites.UC.UC_LaVisite_Page_Rapide.Generalites;
using Forms.Navigation.LesVisites.SelectionnerMedecin;

using UCLaVisiteGeneralites = Forms.Navigation.LesVisites.UC.UC_LaVisite_Page_Rapide.Generalites.UC_LaVisite_Generalites;

/// <summary>
/// Classe principale de l'application mobile.
/// </summary>
public partial class App : Application 
{

}
