/*
 * Builds, in code, the visual tree for one list row: a four-column grid of tappable icon labels
 * plus an extraction checkbox. Icon glyphs, tooltips, visibility and tap commands come from
 * property paths resolved against the row's inherited BindingContext. The checkbox's container
 * instead binds to a property of the enclosing LesMeublesViewModel.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesMeubles;
using Jalvoto.Glam.Mobile.Forms.Controls;
namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesMeubles;
public partial class LesMeublesView : ContentView
{
  /// <summary>
  /// Each call returns a new Grid, so every row gets its own controls and bindings.
  /// </summary>
  private object LoadDataTemplate()
  {
    Grid grid = new Grid();
    grid.Margin = new Thickness(0.0, 5.0, 0.0, 0.0);
    // Four equal star columns: icons use columns 0 to 2, and the checkbox uses column 3.
    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

    // Local helper that captures grid. Each label gets its visibility and tap-command bindings by
    // path, so it reacts to whatever object becomes its BindingContext.
    void AddIcon(string glyph, string visibilityPath, int column, string tooltip, string commandPath)
    {
      CustomLabelUniconsFont label = new CustomLabelUniconsFont();
      label.SetBinding(VisualElement.IsVisibleProperty, new Binding(visibilityPath));
      label.SetValue(Label.TextProperty, glyph);
      Grid.SetColumn(label, column);
      label.SetValue(TooltipEffect.TextProperty, tooltip);
      label.SetValue(TooltipEffect.PositionProperty, TooltipPosition.Top);
      TapGestureRecognizer gestureRecognizer = new TapGestureRecognizer();
      gestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(commandPath));
      label.GestureRecognizers.Add(gestureRecognizer);
      grid.Children.Add(label);
    }

    // Icons come in pairs sharing one cell per column, so which icon shows depends on the two
    // visibility flags.
    AddIcon("\uEB4D", "EstOnlineActif", 0, "Mettre en mode mobile l'établissement", "RecupererOffline");
    AddIcon("\uEB5A", "EstOfflineActif", 0, "Remettre la fiche en mode central", "SynchroniserOnline");
    AddIcon("\uE98E", "EstModifiable", 1, "Modifier l'établissement", "ModifierMeubleCommand");
    // Uses the same command as the edit icon; only the glyph, tooltip and visibility flag differ.
    AddIcon("\uEBAF", "EstConsultable", 1, "Consulter l'établissement", "ModifierMeubleCommand");
    AddIcon("\uE97A", "EstSupprimable", 2, "Supprimer l'établissement", "SupprimerMeubleCommand");
    AddIcon("\uE9AC", "EstOffline", 2, "Aide", "VoirInfoExctraction");

    StackLayout stackLayout = new StackLayout();
    stackLayout.Margin = new Thickness(0.0, 5.0, 0.0, 0.0);
    // Resolves against the nearest ancestor whose BindingContext is a LesMeublesViewModel, so
    // ExtractionVisible is read from that view model rather than from the row.
    RelativeBindingSource relativeBindingSource = new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof (LesMeublesViewModel));
    stackLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("ExtractionVisible", source: relativeBindingSource));
    Grid.SetColumn(stackLayout, 3);
    CheckBox checkBox = new CheckBox();
    checkBox.SetBinding(CheckBox.IsCheckedProperty, new Binding("SelectionPourExtraction"));
    // The checkbox is also hidden when the row's EstOnlineActif is false, even if the container is
    // visible.
    checkBox.SetBinding(VisualElement.IsVisibleProperty, new Binding("EstOnlineActif"));
    stackLayout.Children.Add(checkBox);
    grid.Children.Add(stackLayout);
    return grid;
  }
}
