/*
 * Label whose background switches between a caller-chosen selection colour and a shared resource
 * colour as its selected flag changes. A per-instance converter holds the two colours. Changing
 * the selection colour rebuilds the converter and then reapplies the current flag, so the
 * background follows both properties. The constructor builds the converter before it applies the
 * flag, because the flag callback reads it.
 */
using Jalvoto.Glam.Mobile.Forms.Converters;

namespace Jalvoto.Glam.Mobile.Forms.Controls;


public class CustomLabelCritereSelection : Label
{
    /// <summary>
    /// Built per instance by UpdateColorConverter, and it must exist before the flag callback runs.
    /// </summary>
    internal BoolToObjectConverter BoolToStyleConverter { get; set; }

    #region PROPERTIES


    public Color CouleurSelection
    {
        get { return (Color)GetValue(CouleurSelectionProperty); }
        set { SetValue(CouleurSelectionProperty, value); }
    }

    public static readonly BindableProperty CouleurSelectionProperty =
    BindableProperty.Create(nameof(CouleurSelection), typeof(Color), typeof(CustomStackLayoutBoutonDescription), null, BindingMode.TwoWay, propertyChanged: CouleurSelectionChanged);



    /// <summary>
    /// Rebuilding first and then replaying the current flag makes a new colour show at once on a
    /// label that is already selected.
    /// </summary>
    private static void CouleurSelectionChanged(BindableObject bindable, object oldValue, object newValue)
    {
        var temp = bindable as CustomLabelCritereSelection;
        temp.UpdateColorConverter();
        EstSelectionneChanged(temp, null, temp.EstSelectionne);

    }



    /// <summary>
    /// Captures the current CouleurSelection, so the converter has to be rebuilt whenever that
    /// property changes.
    /// </summary>
    private void UpdateColorConverter()
    {
        BoolToStyleConverter = new BoolToObjectConverter()
        {
            TrueObject = this.CouleurSelection,
            FalseObject = Application.Current.Resources["CouleurFondBoutonDescription"]
        };

    }



    public bool EstSelectionne
    {
        get { return (bool)GetValue(EstSelectionneProperty); }
        set { SetValue(EstSelectionneProperty, value); }
    }

    public static readonly BindableProperty EstSelectionneProperty =
    BindableProperty.Create(nameof(EstSelectionne), typeof(bool), typeof(CustomStackLayoutBoutonDescription), false, BindingMode.TwoWay, propertyChanged: EstSelectionneChanged);

    private static void EstSelectionneChanged(BindableObject bindable, object oldValue, object newValue)
    {
        var CustomLabelCritereSelection = bindable as CustomLabelCritereSelection;
        // True maps to the selection colour and false to the resource colour.
        Color resource = (Color)CustomLabelCritereSelection.BoolToStyleConverter.Convert(newValue, null, null, null);
        CustomLabelCritereSelection.BackgroundColor = resource;

    }
    #endregion

    public CustomLabelCritereSelection()
    {
        UpdateColorConverter();
        // Paints the unselected background at construction, because the default false never raises
        // the change callback.
        EstSelectionneChanged(this, EstSelectionne, false);

    }
}
