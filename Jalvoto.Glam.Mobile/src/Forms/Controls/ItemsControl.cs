/*
 * A StackLayout that builds one child view per item whenever a new ItemsSource value is set. For
 * each item, it creates content from either the selector's chosen template or ItemTemplate. That
 * content must be a ViewCell; its View gets the item as BindingContext and is added as a child. No
 * handler is attached for changes inside the collection, and setting a template after ItemsSource
 * does not rebuild the children.
 */
using System.Collections;
using Microsoft.Maui.Controls;

namespace Jalvoto.Glam.Mobile.Forms.Controls;

public class ItemsControl : StackLayout
{
    public static readonly BindableProperty ItemsSourceProperty =
        BindableProperty.Create(
            nameof(ItemsSource), typeof(IEnumerable), typeof(ItemsControl), null,
            BindingMode.OneWay, null, ItemsSourceChanged);

    public static readonly BindableProperty ItemTemplateProperty =
        BindableProperty.Create(
            nameof(ItemTemplate), typeof(DataTemplate), typeof(ItemsControl));

    public static readonly BindableProperty ItemTemplateSelectorProperty =
        BindableProperty.Create(
            nameof(ItemTemplateSelector), typeof(DataTemplateSelector), typeof(ItemsControl),
            null, BindingMode.OneWay, null, OnDataTemplateSelectorChanged);

    public IList ItemsSource
    {
        get => (IList)GetValue(ItemsSourceProperty);
        set => SetValue(ItemsSourceProperty, value);
    }

    static void ItemsSourceChanged(BindableObject bindable, object oldValue, object newValue)
    {
        var c = bindable as ItemsControl;
        // Clearing first removes the old views even when the new source is null.
        c.Children.Clear();
        if (newValue is IEnumerable items)
        {
            foreach (var item in items)
            {
                // A selector takes precedence over ItemTemplate. Items for which it returns a null
                // template are skipped.
                if (c.ItemTemplateSelector is not null)
                {
                    var template = c.ItemTemplateSelector.SelectTemplate(item, c);
                    if (template is not null)
                    {
                        var child = template.CreateContent() as ViewCell;
                        child.View.BindingContext = item;
                        c.Children.Add(child.View);
                    }
                }
                else
                {
                    // Without a selector, ItemTemplate must be set whenever there are items.
                    var child = c.ItemTemplate.CreateContent() as ViewCell;
                    child.View.BindingContext = item;
                    c.Children.Add(child.View);
                }
            }
        }
    }

    public DataTemplate ItemTemplate
    {
        get => (DataTemplate)GetValue(ItemTemplateProperty);
        set => SetValue(ItemTemplateProperty, value);
    }

    /// <summary>
    /// Setting a non-null selector while ItemTemplate is already set throws.
    /// </summary>
    protected virtual void OnDataTemplateSelectorChanged(DataTemplateSelector oldValue, DataTemplateSelector newValue)
    {
        if (ItemTemplate != null && newValue != null)
        {
            throw new ArgumentException(
                "Cannot set both ItemTemplate and ItemTemplateSelector",
                nameof(ItemTemplateSelector));
        }

        ItemTemplateSelector = newValue;
    }

    /// <summary>
    /// Bridges the static bindable-property callback to the virtual instance method, so subclasses
    /// can override it.
    /// </summary>
    private static void OnDataTemplateSelectorChanged(BindableObject bindable, object oldvalue, object newvalue)
    {
        ((ItemsControl)bindable).OnDataTemplateSelectorChanged(
            (DataTemplateSelector)oldvalue, (DataTemplateSelector)newvalue);
    }

    public DataTemplateSelector ItemTemplateSelector
    {
        get => (DataTemplateSelector)GetValue(ItemTemplateSelectorProperty);
        set => SetValue(ItemTemplateSelectorProperty, value);
    }
}
