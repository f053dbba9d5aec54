/*
 * Declares a private sealed nested class inside the partial application class and gives it a
 * public parameterless constructor with an empty body; the nullable directive below turns off
 * nullable reference warnings for the rest of the file.
 */
using Jalvoto.Glam.Exception;
using Jalvoto.Glam.Mobile.Extension;
using Jalvoto.Glam.Mobile.View_Model.Fields.Entry;
using Jalvoto.Glam.Mobile.View_Model.Fields.Label;
using Jalvoto.Glam.Mobile.View_Model.Fields.Picker;
using Jalvoto.Generique;
using MvvmCross;
using Jalvoto.Glam.Mobile.View_Model;
using Jalvoto.Glam.Mobile.View_Model.Fields.Checkbox;
using Jalvoto.Glam.Models.Data;
using Jalvoto.Glam.Models.Data.Liste;
using Jalvoto.Glam.Mobile.Exceptions;
using Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.Vues.UC_LaVisite_Generalites;
using Jalvoto.Glam.Mobile.Hybrid.Assistant;
using Jalvoto.Glam.Mobile.Vtable.Fields.Entry;
using Jalvoto.Glam.Mobile.Vtable.Fields.Label;
using Jalvoto.Glam.Mobile.Vtable.Fields.Picker;
using Jalvoto.Glam.Mobile.Vtable.Fields.Switch;
using Jalvoto.Glam.Mobile.Vtable.Image;
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.Data.Type;
using Jalvoto.Glam.Moteur.Moteur;
using Jalvoto.Glam.Moteur.Moteur.Condition;
using CommunityToolkit.Maui.Views;
using Microsoft.Maui.Controls.Shapes;
using Syncfusion.Maui.Calendar;
using Syncfusion.Maui.Core;
using CommunityToolkit.Maui.Alerts;
using CommunityToolkit.Maui.Core;

# nullable disable

namespace Jalvoto.Glam.Mobile;

public partial class App : Application
{
    private sealed partial class ad
    {
        /// <summary>
        /// The body sets nothing and runs no steps. Because the enclosing class is private, only
        /// code inside the application class can call this constructor.
        /// </summary>
        public ad()
        {
        }
    }
}
