#pragma warning disable

namespace Jalvoto.Glam.Mobile.Forms.Navigation.Admin.GestionCommunes;

[global::Microsoft.Maui.Controls.Xaml.XamlFilePathAttribute("Navigation\\Admin\\GestionCommunes\\GestionCommunesView.xaml")]
[global::Microsoft.Maui.Controls.Xaml.XamlCompilationAttribute(global::Microsoft.Maui.Controls.Xaml.XamlCompilationOptions.Compile)]
    public partial class GestionCommunesView : global::Microsoft.Maui.Controls.ContentView {
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Maui.Controls.SourceGen", "1.0.0.0")]
    private global::Syncfusion.Maui.DataGrid.SfDataGrid dataGrid;
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Maui.Controls.SourceGen", "1.0.0.0")]
    private global::Jalvoto.Glam.Mobile.Forms.Controls.DataPager dataPager;

    public GestionCommunesView() {
        InitializeComponent();
    }
}
