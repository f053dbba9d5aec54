// Stand-in for Syncfusion.Maui.Expander.SfExpander (package not served here): a Header that, tapped,
// shows or hides the Content below it, raising Expanding or Collapsing first (either can be cancelled)
// and Expanded or Collapsed after.
using System.ComponentModel;
using Syncfusion.Maui.Core;

namespace Syncfusion.Maui.Expander;

/// <summary>Where the expand/collapse arrow sits in the header.</summary>
public enum ExpanderIconPosition { Start, End, None }

public class ExpandingAndCollapsingEventArgs : CancelEventArgs
{
}

public class SfExpander : VerticalStackLayout
{
    public static readonly BindableProperty HeaderProperty = BindableProperty.Create(nameof(Header), typeof(View), typeof(SfExpander), propertyChanged: (b, o, n) => ((SfExpander)b).headerHost.Content = (View)n);
    public static readonly BindableProperty ContentProperty = BindableProperty.Create(nameof(Content), typeof(View), typeof(SfExpander), propertyChanged: (b, o, n) => ((SfExpander)b).contentHost.Content = (View)n);
    public static readonly BindableProperty IsExpandedProperty = BindableProperty.Create(nameof(IsExpanded), typeof(bool), typeof(SfExpander), false, BindingMode.TwoWay, propertyChanged: (b, o, n) => ((SfExpander)b).ShowState());
    public static readonly BindableProperty HeaderIconPositionProperty = BindableProperty.Create(nameof(HeaderIconPosition), typeof(ExpanderIconPosition), typeof(SfExpander), ExpanderIconPosition.End, propertyChanged: (b, o, n) => ((SfExpander)b).ShowState());

    private readonly Grid headerRow = new();
    private readonly ContentView headerHost = new();
    private readonly ContentView contentHost = new() { IsVisible = false };
    private readonly Label icon = new() { VerticalTextAlignment = TextAlignment.Center, Margin = new Thickness(8, 0) };

    public SfExpander()
    {
        SfControl.CheckLicense();
        Spacing = 0;
        headerRow.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Auto));
        headerRow.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Star));
        headerRow.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Auto));
        headerRow.Add(headerHost, 1, 0);
        headerRow.Add(icon, 2, 0);
        headerRow.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => Toggle()) });
        Children.Add(headerRow);
        Children.Add(contentHost);
        ShowState();
    }

    public View Header { get => (View)GetValue(HeaderProperty); set => SetValue(HeaderProperty, value); }
    public View Content { get => (View)GetValue(ContentProperty); set => SetValue(ContentProperty, value); }
    public bool IsExpanded { get => (bool)GetValue(IsExpandedProperty); set => SetValue(IsExpandedProperty, value); }
    public ExpanderIconPosition HeaderIconPosition { get => (ExpanderIconPosition)GetValue(HeaderIconPositionProperty); set => SetValue(HeaderIconPositionProperty, value); }

    public event EventHandler<ExpandingAndCollapsingEventArgs> Expanding;
    public event EventHandler<ExpandingAndCollapsingEventArgs> Collapsing;
    public event EventHandler Expanded;
    public event EventHandler Collapsed;

    /// <summary>Position of the arrow; an accordion item takes its accordion's.</summary>
    private protected virtual ExpanderIconPosition IconPosition => HeaderIconPosition;

    /// <summary>A header tap: asks whether the change may happen (Expanding/Collapsing), then makes it.</summary>
    private protected void Toggle()
    {
        var expand = !IsExpanded;
        if (!CanToggle(expand))
            return;
        IsExpanded = expand;
        OnToggled(expand);
    }

    /// <summary>Raises Expanding or Collapsing; false when a handler cancels.</summary>
    private protected virtual bool CanToggle(bool expand)
    {
        var args = new ExpandingAndCollapsingEventArgs();
        (expand ? Expanding : Collapsing)?.Invoke(this, args);
        return !args.Cancel;
    }

    private protected virtual void OnToggled(bool expanded) => (expanded ? Expanded : Collapsed)?.Invoke(this, EventArgs.Empty);

    private protected void ShowState()
    {
        // The content shows and hides at once, while the library animates the change.
        contentHost.IsVisible = IsExpanded;
        icon.Text = IsExpanded ? "▲" : "▼";
        icon.IsVisible = IconPosition != ExpanderIconPosition.None;
        Grid.SetColumn(icon, IconPosition == ExpanderIconPosition.Start ? 0 : 2);
    }
}
