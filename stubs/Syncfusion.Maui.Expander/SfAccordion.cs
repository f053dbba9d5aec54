// Stand-in for Syncfusion.Maui.Accordion.SfAccordion and AccordionItem (package Syncfusion.Maui.Expander,
// not served here). SfAccordion is a vertical layout of AccordionItems (filled through BindableLayout);
// tapping an item's header raises the accordion's Expanding or Collapsing (cancellable), then shows or
// hides the item's content; with ExpandMode Single or SingleOrNone opening an item closes the others.
using System.ComponentModel;
using Syncfusion.Maui.Core;
using Syncfusion.Maui.Expander;

namespace Syncfusion.Maui.Accordion;

/// <summary>How many items may be open: exactly one, at most one, at least one, or any.</summary>
public enum AccordionExpandMode { Single, SingleOrNone, Multiple, MultipleOrNone }

public class ExpandingAndCollapsingEventArgs : CancelEventArgs
{
    internal ExpandingAndCollapsingEventArgs(int index) => Index = index;

    /// <summary>Position of the item among the accordion's items.</summary>
    public int Index { get; }
}

public class ExpandedAndCollapsedEventArgs : EventArgs
{
    internal ExpandedAndCollapsedEventArgs(int index) => Index = index;

    public int Index { get; }
}

public class SfAccordion : VerticalStackLayout
{
    public static readonly BindableProperty ExpandModeProperty = BindableProperty.Create(nameof(ExpandMode), typeof(AccordionExpandMode), typeof(SfAccordion), AccordionExpandMode.Single);
    public static readonly BindableProperty HeaderIconPositionProperty = BindableProperty.Create(nameof(HeaderIconPosition), typeof(ExpanderIconPosition), typeof(SfAccordion), ExpanderIconPosition.End, propertyChanged: (b, o, n) => ((SfAccordion)b).ShowItems());
    public static readonly BindableProperty ItemSpacingProperty = BindableProperty.Create(nameof(ItemSpacing), typeof(double), typeof(SfAccordion), 0d, propertyChanged: (b, o, n) => ((SfAccordion)b).Spacing = (double)n);

    public SfAccordion() => SfControl.CheckLicense();

    public AccordionExpandMode ExpandMode { get => (AccordionExpandMode)GetValue(ExpandModeProperty); set => SetValue(ExpandModeProperty, value); }
    public ExpanderIconPosition HeaderIconPosition { get => (ExpanderIconPosition)GetValue(HeaderIconPositionProperty); set => SetValue(HeaderIconPositionProperty, value); }
    /// <summary>Space between the items.</summary>
    public double ItemSpacing { get => (double)GetValue(ItemSpacingProperty); set => SetValue(ItemSpacingProperty, value); }

    public event EventHandler<ExpandingAndCollapsingEventArgs> Expanding;
    public event EventHandler<ExpandingAndCollapsingEventArgs> Collapsing;
    public event EventHandler<ExpandedAndCollapsedEventArgs> Expanded;
    public event EventHandler<ExpandedAndCollapsedEventArgs> Collapsed;

    private IEnumerable<AccordionItem> Items => Children.OfType<AccordionItem>();

    protected override void OnChildAdded(Element child)
    {
        base.OnChildAdded(child);
        if (child is AccordionItem item)
            item.Refresh();
    }

    private void ShowItems()
    {
        foreach (var item in Items)
            item.Refresh();
    }

    internal bool CanToggle(AccordionItem item, bool expand)
    {
        var index = Items.ToList().IndexOf(item);
        // Single and Multiple keep at least one item open.
        if (!expand && ExpandMode is AccordionExpandMode.Single or AccordionExpandMode.Multiple
            && !Items.Any(other => other != item && other.IsExpanded))
            return false;
        var args = new ExpandingAndCollapsingEventArgs(index);
        (expand ? Expanding : Collapsing)?.Invoke(this, args);
        return !args.Cancel;
    }

    internal void OnToggled(AccordionItem item, bool expanded)
    {
        if (expanded && ExpandMode is AccordionExpandMode.Single or AccordionExpandMode.SingleOrNone)
            foreach (var other in Items.Where(other => other != item && other.IsExpanded).ToList())
                other.IsExpanded = false;
        var index = Items.ToList().IndexOf(item);
        (expanded ? Expanded : Collapsed)?.Invoke(this, new ExpandedAndCollapsedEventArgs(index));
    }
}

/// <summary>One item of an SfAccordion: a Header that shows or hides the Content.</summary>
public class AccordionItem : SfExpander
{
    private SfAccordion Accordion => Parent as SfAccordion;

    private protected override ExpanderIconPosition IconPosition => Accordion?.HeaderIconPosition ?? HeaderIconPosition;

    private protected override bool CanToggle(bool expand) => Accordion?.CanToggle(this, expand) ?? base.CanToggle(expand);

    private protected override void OnToggled(bool expanded)
    {
        if (Accordion != null)
            Accordion.OnToggled(this, expanded);
        else
            base.OnToggled(expanded);
    }

    internal void Refresh() => ShowState();
}
