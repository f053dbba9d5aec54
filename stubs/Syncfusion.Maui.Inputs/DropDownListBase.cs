// Stand-in for Syncfusion.Maui.Inputs.DropDownControls.DropDownListBase (package Syncfusion.Maui.Inputs,
// not served here): the list of a drop-down control, built on a MAUI Picker (the list) and an Entry (the
// typed text, for editable controls). It lists ItemsSource by DisplayMemberPath, keeps SelectedItem,
// and filters the list as the text is typed where the derived control allows it.
using System.Collections.Specialized;
using Microsoft.Maui.Graphics;
using Syncfusion.Maui.Core;

namespace Syncfusion.Maui.Inputs.DropDownControls;

public abstract class DropDownListBase : ContentView
{
    public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(object), typeof(DropDownListBase), propertyChanged: OnItemsSourceChanged);
    public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(DropDownListBase), null, BindingMode.TwoWay, propertyChanged: (b, o, n) => ((DropDownListBase)b).OnSelectedItemChanged());
    public static readonly BindableProperty DisplayMemberPathProperty = BindableProperty.Create(nameof(DisplayMemberPath), typeof(string), typeof(DropDownListBase), propertyChanged: (b, o, n) => ((DropDownListBase)b).OnDisplayMemberPathChanged());
    public static readonly BindableProperty TextMemberPathProperty = BindableProperty.Create(nameof(TextMemberPath), typeof(string), typeof(DropDownListBase));
    public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(DropDownListBase), string.Empty, BindingMode.TwoWay, propertyChanged: (b, o, n) => ((DropDownListBase)b).OnTextChanged());
    public static readonly BindableProperty PlaceholderProperty = BindableProperty.Create(nameof(Placeholder), typeof(string), typeof(DropDownListBase), string.Empty, propertyChanged: (b, o, n) => ((DropDownListBase)b).OnPlaceholderChanged());

    private readonly Entry entry = new() { IsVisible = false };
    private readonly Picker picker = new();
    private List<object> items = new();
    private List<object> shownItems = new();
    private INotifyCollectionChanged observedItems;
    private bool syncing;
    private bool picking;
    private bool refreshPending;

    protected DropDownListBase()
    {
        SfControl.CheckLicense();
        picker.ItemDisplayBinding = new Binding(".");
        picker.SelectedIndexChanged += OnPickerSelectedIndexChanged;
        entry.TextChanged += (s, e) => { if (!syncing) OnTyped(e.NewTextValue); };
        Content = new Grid
        {
            Children =
            {
                new GraphicsView { Drawable = new Drawing(this), InputTransparent = true },
                new VerticalStackLayout { Children = { entry, picker } },
            },
        };
    }

    /// <summary>The items listed (any IEnumerable; INotifyCollectionChanged is followed).</summary>
    public object ItemsSource { get => GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
    public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }
    /// <summary>Member of the items shown in the list.</summary>
    public string DisplayMemberPath { get => (string)GetValue(DisplayMemberPathProperty); set => SetValue(DisplayMemberPathProperty, value); }
    /// <summary>Member of the items put in the text when one is selected (DisplayMemberPath when unset).</summary>
    public string TextMemberPath { get => (string)GetValue(TextMemberPathProperty); set => SetValue(TextMemberPathProperty, value); }
    public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
    public string Placeholder { get => (string)GetValue(PlaceholderProperty); set => SetValue(PlaceholderProperty, value); }

    /// <summary>Whether the text can be typed (the entry is shown).</summary>
    private protected virtual bool CanType => false;

    /// <summary>Whether <paramref name="itemText"/> passes the typed text; every item when filtering is off.</summary>
    private protected virtual bool Matches(string itemText, string typedText) => true;

    private protected virtual void OnSelectionChanged() { }

    /// <summary>Draws the control's frame; the list and the text are MAUI views on top.</summary>
    protected virtual void OnDraw(ICanvas canvas, RectF dirtyRect)
    {
        canvas.StrokeColor = IsEnabled ? Colors.Gray : Colors.LightGray;
        canvas.StrokeSize = 1;
        canvas.DrawRoundedRectangle(dirtyRect, 4);
    }

    /// <summary>Shows or hides the entry when the derived control's editability changes.</summary>
    private protected void UpdateEditability()
    {
        entry.IsVisible = CanType;
        ShowItems();
    }

    private protected string DisplayText(object item) => SfControl.GetPathText(item, DisplayMemberPath);

    private static void OnItemsSourceChanged(BindableObject bindable, object oldValue, object newValue)
    {
        var control = (DropDownListBase)bindable;
        if (control.observedItems != null)
            control.observedItems.CollectionChanged -= control.OnItemsChanged;
        control.observedItems = newValue as INotifyCollectionChanged;
        if (control.observedItems != null)
            control.observedItems.CollectionChanged += control.OnItemsChanged;
        control.OnItemsChanged(null, null);
    }

    private void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
        items = SfControl.ToList(ItemsSource);
        ShowItems();
    }

    private void OnDisplayMemberPathChanged()
    {
        picker.ItemDisplayBinding = new Binding(string.IsNullOrEmpty(DisplayMemberPath) ? "." : DisplayMemberPath);
        ShowItems();
    }

    private void OnPlaceholderChanged()
    {
        entry.Placeholder = Placeholder;
        picker.Title = Placeholder;
    }

    /// <summary>Lists the items that pass the typed text (all of them while the text is the selected item's).</summary>
    private void ShowItems()
    {
        // While the picker is still applying the user's pick, MAUI queues what is written to its
        // SelectedIndex and replays it afterwards as new picks: the list is refreshed once the pick is over.
        if (picking)
        {
            if (!refreshPending)
                Dispatcher.Dispatch(() => { refreshPending = false; ShowItems(); });
            refreshPending = true;
            return;
        }
        var typed = Text ?? string.Empty;
        var filtering = CanType && typed.Length > 0 && typed != SelectedText();
        shownItems = filtering ? items.Where(item => Matches(DisplayText(item), typed)).ToList() : items.ToList();
        if (SelectedItem != null && !shownItems.Contains(SelectedItem) && items.Contains(SelectedItem))
            shownItems.Insert(0, SelectedItem);
        syncing = true;
        try
        {
            picker.ItemsSource = shownItems;
            picker.SelectedIndex = SelectedItem == null ? -1 : shownItems.IndexOf(SelectedItem);
        }
        finally
        {
            syncing = false;
        }
    }

    private string SelectedText() =>
        SelectedItem == null ? null : SfControl.GetPathText(SelectedItem, string.IsNullOrEmpty(TextMemberPath) ? DisplayMemberPath : TextMemberPath);

    private void OnPickerSelectedIndexChanged(object sender, EventArgs e)
    {
        if (syncing)
            return;
        var index = picker.SelectedIndex;
        picking = true;
        try
        {
            SelectedItem = index >= 0 && index < shownItems.Count ? shownItems[index] : null;
        }
        finally
        {
            picking = false;
        }
    }

    private void OnSelectedItemChanged()
    {
        if (SelectedItem != null && CanType)
            Text = SelectedText();
        ShowItems();
        OnSelectionChanged();
    }

    private void OnTextChanged()
    {
        syncing = true;
        try
        {
            entry.Text = Text;
        }
        finally
        {
            syncing = false;
        }
        ShowItems();
    }

    /// <summary>Text typed by the user; clearing it clears the selection (a text set by a binding does not).</summary>
    private void OnTyped(string text)
    {
        Text = text;
        if (CanType && string.IsNullOrEmpty(Text) && SelectedItem != null)
            SelectedItem = null;
    }

    private sealed class Drawing : IDrawable
    {
        private readonly DropDownListBase owner;
        public Drawing(DropDownListBase owner) => this.owner = owner;
        public void Draw(ICanvas canvas, RectF dirtyRect) => owner.OnDraw(canvas, dirtyRect);
    }
}
