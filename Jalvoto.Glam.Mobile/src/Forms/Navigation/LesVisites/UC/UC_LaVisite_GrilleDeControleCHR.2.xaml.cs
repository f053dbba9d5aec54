/*
 * Part of a ContentView whose constructor here does nothing beyond building its XAML-declared
 * layout.
 */
using Jalvoto.Glam.Mobile.Immouvable.Controls;
using Jalvoto.Glam.Mobile.Polymorphe.Modal.LavisitePage.CHR;
using static Jalvoto.Glam.Mobile.Helpers.BorderlessEntryRender;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.UC;

public partial class UC_LaVisite_GrilleDeControleCHR : ContentView
{

    #region "Constructors"

    public UC_LaVisite_GrilleDeControleCHR()
	{
		// Named XAML elements stay null until this generated call has built them.
		this.InitializeComponent();
    }

    #endregion /"Constructors"
}
