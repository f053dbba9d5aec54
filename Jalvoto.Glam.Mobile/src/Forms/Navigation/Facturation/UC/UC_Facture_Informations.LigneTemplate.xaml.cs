/*
 * Builds, in code, the row view for one invoice line shown inside the invoice information view.
 * LoadDataTemplate creates a six-column, four-row grid whose cells bind to the line's own binding
 * context, while the product and visit lists and the EstModifiableHorsReglee flag are read from
 * the nearest ancestor whose binding context is a FactureViewModel. That flag swaps each editable
 * cell between a read-only label, shown when it is false, and an input or picker, shown when it is
 * true. The static helpers at the end supply the ancestor source, the flag binding and a boolean
 * inverter shared by those bindings.
 */
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Facturation;
using Jalvoto.Glam.Mobile.Forms.Controls;
using Jalvoto.Glam.Mobile.Forms.Converters;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Graphics;
using Syncfusion.Maui.Inputs;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.Facturation.UC;

public partial class UC_Facture_Informations : ContentView
{
    private sealed partial class LigneFactureTemplate
    {
        /// <summary>
        /// Returns object so the method can serve as a DataTemplate factory; each call builds a
        /// new, independent view tree for one line.
        /// </summary>
        internal object LoadDataTemplate()
        {
            var viewFactCtrInf = new Grid();
            // Columns, left to right: reference, label or product picker (star, so it takes the
            // width left after the fixed columns), quantity, unit price, amount, delete icon.
            viewFactCtrInf.ColumnDefinitions.Add(new ColumnDefinition(new GridLength(100)));
            viewFactCtrInf.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Star));
            viewFactCtrInf.ColumnDefinitions.Add(new ColumnDefinition(new GridLength(100)));
            viewFactCtrInf.ColumnDefinitions.Add(new ColumnDefinition(new GridLength(100)));
            viewFactCtrInf.ColumnDefinitions.Add(new ColumnDefinition(new GridLength(100)));
            viewFactCtrInf.ColumnDefinitions.Add(new ColumnDefinition(new GridLength(150)));
            // Rows: the line itself, its linked visits, the visit picker, then a 1-unit separator.
            viewFactCtrInf.RowDefinitions.Add(new RowDefinition(GridLength.Auto));
            viewFactCtrInf.RowDefinitions.Add(new RowDefinition(GridLength.Auto));
            viewFactCtrInf.RowDefinitions.Add(new RowDefinition(GridLength.Auto));
            viewFactCtrInf.RowDefinitions.Add(new RowDefinition(new GridLength(1)));

            // With no column or row set, the reference lands in column 0, row 0.
            var customLabelEntry = new CustomLabelEntry { HorizontalOptions = LayoutOptions.Start };
            customLabelEntry.SetBinding(Label.TextProperty, new Binding("Reference"));
            viewFactCtrInf.Children.Add(customLabelEntry);

            var customLabelEntry2 = new CustomLabelEntry { HorizontalOptions = LayoutOptions.Start };
            customLabelEntry2.SetBinding(Label.TextProperty, new Binding("LignLibelle"));
            Grid.SetColumn(customLabelEntry2, 1);
            // The inverted flag shows this label only when the line cannot be edited; the product
            // picker in the same cell uses the plain flag, so the two swap.
            customLabelEntry2.SetBinding(VisualElement.IsVisibleProperty, ModifiableBinding(BoolInverter()));
            viewFactCtrInf.Children.Add(customLabelEntry2);

            var customBorderWrappingEntry = new CustomBorderWrappingEntry { Margin = new Thickness(5) };
            Grid.SetColumn(customBorderWrappingEntry, 1);
            customBorderWrappingEntry.SetBinding(VisualElement.IsVisibleProperty, ModifiableBinding());
            var sfComboBox = new SfComboBox
            {
                Placeholder = "Sélection produit",
                DisplayMemberPath = "ProdLibelle"
            };
            // The product list comes from the FactureViewModel ancestor, but the selection is
            // bound to the line's own Produit.
            sfComboBox.SetBinding(SfComboBox.ItemsSourceProperty, new Binding("LesProduits", source: FactureSource()));
            sfComboBox.SetBinding(SfComboBox.SelectedItemProperty, new Binding("Produit"));
            customBorderWrappingEntry.Content = sfComboBox;
            viewFactCtrInf.Children.Add(customBorderWrappingEntry);

            var customLabelEntry3 = new CustomLabelEntry();
            customLabelEntry3.SetBinding(Label.TextProperty, new Binding("LignQte"));
            Grid.SetColumn(customLabelEntry3, 2);
            // Same label/input swap as column 1, here for LignQte, which the entry below also
            // binds.
            customLabelEntry3.SetBinding(VisualElement.IsVisibleProperty, ModifiableBinding(BoolInverter()));
            viewFactCtrInf.Children.Add(customLabelEntry3);

            var customBorderWrappingEntry2 = new CustomBorderWrappingEntry { Margin = new Thickness(5) };
            Grid.SetColumn(customBorderWrappingEntry2, 2);
            customBorderWrappingEntry2.SetBinding(VisualElement.IsVisibleProperty, ModifiableBinding());
            var entry = new Entry();
            entry.SetBinding(Entry.TextProperty, new Binding("LignQte"));
            customBorderWrappingEntry2.Content = entry;
            viewFactCtrInf.Children.Add(customBorderWrappingEntry2);

            // Column 3 has no read-only label, so the unit price cell is empty when the line is
            // not modifiable.
            var customBorderWrappingEntry3 = new CustomBorderWrappingEntry { Margin = new Thickness(5) };
            Grid.SetColumn(customBorderWrappingEntry3, 3);
            customBorderWrappingEntry3.SetBinding(VisualElement.IsVisibleProperty, ModifiableBinding());
            var entry2 = new Entry();
            entry2.SetBinding(Entry.TextProperty, new Binding("LignPUHT"));
            customBorderWrappingEntry3.Content = entry2;
            viewFactCtrInf.Children.Add(customBorderWrappingEntry3);

            var customLabelEntry4 = new CustomLabelEntry { VerticalTextAlignment = TextAlignment.Center };
            // The amount has no input and no flag binding, so it shows in every state.
            customLabelEntry4.SetBinding(Label.TextProperty, new Binding("LignMontantTTC"));
            Grid.SetColumn(customLabelEntry4, 4);
            viewFactCtrInf.Children.Add(customLabelEntry4);

            var customLabelUniconsFont = new CustomLabelUniconsFont { Text = "\ue97a" };
            // The delete icon is hidden when the line is not modifiable, which also removes the
            // tap target.
            customLabelUniconsFont.SetBinding(VisualElement.IsVisibleProperty, ModifiableBinding());
            Grid.SetColumn(customLabelUniconsFont, 5);
            var tapGestureRecognizer = new TapGestureRecognizer();
            // The command is resolved on the line's context, so each row deletes itself.
            tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("SupprimerLigne"));
            customLabelUniconsFont.GestureRecognizers.Add(tapGestureRecognizer);
            viewFactCtrInf.Children.Add(customLabelUniconsFont);

            var stackLayout = new StackLayout();
            // Row 1 of column 1 lists the visits already linked to the line.
            stackLayout.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("LesVisites"));
            Grid.SetColumn(stackLayout, 1);
            Grid.SetRow(stackLayout, 1);
            // Repeats the visit template once for each visit linked to the line. An empty list shows
            // nothing.
            var dataTemplate = new DataTemplate(new FactureTemplates.VisiteTemplate().LoadDataTemplate);
            BindableLayout.SetItemTemplate(stackLayout, dataTemplate);
            viewFactCtrInf.Children.Add(stackLayout);

            var customBorderWrappingEntry4 = new CustomBorderWrappingEntry { Margin = new Thickness(5) };
            // The border and its inner stack both bind IsEnabled and IsVisible to the same flag,
            // so the visit picker is hidden and disabled together.
            customBorderWrappingEntry4.SetBinding(VisualElement.IsEnabledProperty, ModifiableBinding());
            customBorderWrappingEntry4.SetBinding(VisualElement.IsVisibleProperty, ModifiableBinding());
            Grid.SetColumn(customBorderWrappingEntry4, 1);
            Grid.SetRow(customBorderWrappingEntry4, 2);
            var stackLayout2 = new StackLayout();
            stackLayout2.SetBinding(VisualElement.IsEnabledProperty, ModifiableBinding());
            stackLayout2.SetBinding(VisualElement.IsVisibleProperty, ModifiableBinding());
            Grid.SetColumn(stackLayout2, 1);
            Grid.SetRow(stackLayout2, 2);
            var sfComboBox2 = new SfComboBox
            {
                Placeholder = "Sélection visite",
                DisplayMemberPath = "Denomination"
            };
            // Choices come from the invoice's LesVisitesAAfficher, while the selection is bound to
            // the line's VisiteSelectionnee.
            sfComboBox2.SetBinding(SfComboBox.ItemsSourceProperty, new Binding("LesVisitesAAfficher", source: FactureSource()));
            sfComboBox2.SetBinding(SfComboBox.SelectedItemProperty, new Binding("VisiteSelectionnee"));
            stackLayout2.Children.Add(sfComboBox2);
            customBorderWrappingEntry4.Content = stackLayout2;
            viewFactCtrInf.Children.Add(customBorderWrappingEntry4);

            // The 1-unit row spanning all six columns draws a light grey rule under each line.
            var stackLayout3 = new StackLayout
            {
                Background = new SolidColorBrush(new Color(0.91764706f, 0.92156863f, 0.92941177f, 1f))
            };
            Grid.SetRow(stackLayout3, 3);
            Grid.SetColumnSpan(stackLayout3, 6);
            viewFactCtrInf.Children.Add(stackLayout3);

            return viewFactCtrInf;
        }

        /// <summary>
        /// Walks up the visual tree to the first ancestor whose BindingContext is a
        /// FactureViewModel; bindings using it resolve only once the row sits under such an
        /// ancestor.
        /// </summary>
        private static RelativeBindingSource FactureSource() =>
            new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(FactureViewModel));

        /// <summary>
        /// With no converter the target gets the raw flag; with BoolInverter it gets the negation,
        /// e.g. false becomes true for the read-only labels.
        /// </summary>
        private static Binding ModifiableBinding(IValueConverter converter = null) =>
            new Binding("EstModifiableHorsReglee", converter: converter, source: FactureSource());

        /// <summary>
        /// ProvideValue is called directly with a null service provider to get the converter
        /// instance for use in code; each call creates a new converter.
        /// </summary>
        private static IValueConverter BoolInverter() =>
            (IValueConverter)((IMarkupExtension)new BoolInverterConverter()).ProvideValue(null);
    }
}
