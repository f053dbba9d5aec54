namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesProprietaires.UC {
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class UC_Onglet_CommandesFactures : global::Xamarin.Forms.ContentView {
        
        public UC_Onglet_CommandesFactures() {
            this.InitializeComponent();
        }
    }
}
