using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesMeubles;
using Jalvoto.Glam.Mobile.Forms.Controls;
using Microsoft.Maui;
using Microsoft.Maui.Controls;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesMeubles
{
    public partial class LesMeublesView : ContentView
    {
        private sealed class BarreActionsTemplate
        {
            internal object LoadDataTemplate()
            {
                var grid = new Grid { Margin = new Thickness(0d, 5d, 0d, 0d) };
                grid.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Star));
                grid.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Star));
                grid.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Star));
                grid.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Star));

                var ajouterLabel = new CustomLabelUniconsFont();
                Grid.SetColumn(ajouterLabel, 0);
                ajouterLabel.SetBinding(VisualElement.IsVisibleProperty, ViewModelBinding("IsNotLocal"));
                ajouterLabel.SetValue(Label.TextProperty, "\uE9C1");
                ajouterLabel.SetValue(TooltipEffect.TextProperty, "Ajouter un établissement");
                ajouterLabel.SetValue(TooltipEffect.PositionProperty, TooltipPosition.Top);
                var ajouterTap = new TapGestureRecognizer();
                ajouterTap.SetBinding(TapGestureRecognizer.CommandProperty, ViewModelBinding("AjouterMeubleCommand"));
                ajouterLabel.GestureRecognizers.Add(ajouterTap);
                grid.Children.Add(ajouterLabel);

                var selectionLabel = new CustomLabelUniconsFont();
                Grid.SetColumn(selectionLabel, 1);
                selectionLabel.SetValue(Label.TextProperty, "\uE9B4");
                selectionLabel.SetValue(TooltipEffect.TextProperty, "Sélectionner plusieurs établissements");
                selectionLabel.SetValue(TooltipEffect.PositionProperty, TooltipPosition.Top);
                var selectionTap = new TapGestureRecognizer();
                selectionTap.SetBinding(TapGestureRecognizer.CommandProperty, ViewModelBinding("ActiverExtraction"));
                selectionLabel.GestureRecognizers.Add(selectionTap);
                grid.Children.Add(selectionLabel);

                var tousCheckBox = new CheckBox
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetColumn(tousCheckBox, 2);
                tousCheckBox.SetBinding(CheckBox.IsCheckedProperty, ViewModelBinding("ExtractionTous"));
                tousCheckBox.SetBinding(VisualElement.IsVisibleProperty, ViewModelBinding("ExtractionVisible"));
                grid.Children.Add(tousCheckBox);

                var extraireLabel = new CustomLabelUniconsFont();
                Grid.SetColumn(extraireLabel, 3);
                extraireLabel.SetValue(Label.TextProperty, "\uEB4D");
                extraireLabel.SetBinding(VisualElement.IsVisibleProperty, ViewModelBinding("ExtractionVisible"));
                var extraireTap = new TapGestureRecognizer();
                extraireTap.SetBinding(TapGestureRecognizer.CommandProperty, ViewModelBinding("Extraire"));
                extraireLabel.GestureRecognizers.Add(extraireTap);
                grid.Children.Add(extraireLabel);

                return grid;
            }

            private static Binding ViewModelBinding(string path)
            {
                return new Binding(path, source: new RelativeBindingSource(
                    RelativeBindingSourceMode.FindAncestorBindingContext,
                    typeof(LesMeublesViewModel)));
            }
        }
    }
}
