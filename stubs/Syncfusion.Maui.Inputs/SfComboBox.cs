// Stand-in for Syncfusion.Maui.Inputs.SfComboBox (package not served here): a drop-down list
// (DropDownListBase) whose text can be typed when IsEditable, filtering the list as typed when
// IsFilteringEnabled, with SelectedValue read through SelectedValuePath.
using Syncfusion.Maui.Core;
using Syncfusion.Maui.Inputs.DropDownControls;

namespace Syncfusion.Maui.Inputs;

/// <summary>How typed text is matched against the items.</summary>
public enum ComboBoxTextSearchMode { StartsWith, Contains }

public class SfComboBox : DropDownListBase
{
    public static readonly BindableProperty IsEditableProperty = BindableProperty.Create(nameof(IsEditable), typeof(bool), typeof(SfComboBox), false, propertyChanged: (b, o, n) => ((SfComboBox)b).UpdateEditability());
    public static readonly BindableProperty IsFilteringEnabledProperty = BindableProperty.Create(nameof(IsFilteringEnabled), typeof(bool), typeof(SfComboBox), false);
    public static readonly BindableProperty TextSearchModeProperty = BindableProperty.Create(nameof(TextSearchMode), typeof(ComboBoxTextSearchMode), typeof(SfComboBox), ComboBoxTextSearchMode.StartsWith);
    public static readonly BindableProperty SelectedValuePathProperty = BindableProperty.Create(nameof(SelectedValuePath), typeof(string), typeof(SfComboBox), propertyChanged: (b, o, n) => ((SfComboBox)b).OnSelectionChanged());
    public static readonly BindableProperty SelectedValueProperty = BindableProperty.Create(nameof(SelectedValue), typeof(object), typeof(SfComboBox), null, BindingMode.TwoWay, propertyChanged: (b, o, n) => ((SfComboBox)b).OnSelectedValueChanged());

    private bool settingValue;

    public bool IsEditable { get => (bool)GetValue(IsEditableProperty); set => SetValue(IsEditableProperty, value); }
    public bool IsFilteringEnabled { get => (bool)GetValue(IsFilteringEnabledProperty); set => SetValue(IsFilteringEnabledProperty, value); }
    public ComboBoxTextSearchMode TextSearchMode { get => (ComboBoxTextSearchMode)GetValue(TextSearchModeProperty); set => SetValue(TextSearchModeProperty, value); }
    /// <summary>Member of the selected item given as SelectedValue.</summary>
    public string SelectedValuePath { get => (string)GetValue(SelectedValuePathProperty); set => SetValue(SelectedValuePathProperty, value); }
    /// <summary>SelectedValuePath of SelectedItem; setting it selects the item that has this value.</summary>
    public object SelectedValue { get => GetValue(SelectedValueProperty); set => SetValue(SelectedValueProperty, value); }

    private protected override bool CanType => IsEditable;

    private protected override bool Matches(string itemText, string typedText) =>
        !IsFilteringEnabled
        || (TextSearchMode == ComboBoxTextSearchMode.Contains
            ? itemText.Contains(typedText, StringComparison.CurrentCultureIgnoreCase)
            : itemText.StartsWith(typedText, StringComparison.CurrentCultureIgnoreCase));

    private protected override void OnSelectionChanged()
    {
        if (settingValue)
            return;
        settingValue = true;
        try
        {
            SelectedValue = SelectedItem == null ? null : SfControl.GetPathValue(SelectedItem, SelectedValuePath);
        }
        finally
        {
            settingValue = false;
        }
    }

    private void OnSelectedValueChanged()
    {
        if (settingValue)
            return;
        settingValue = true;
        try
        {
            SelectedItem = SelectedValue == null
                ? null
                : SfControl.ToList(ItemsSource).FirstOrDefault(item => Equals(SfControl.GetPathValue(item, SelectedValuePath), SelectedValue));
        }
        finally
        {
            settingValue = false;
        }
    }
}
