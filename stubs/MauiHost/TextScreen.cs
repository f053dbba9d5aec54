// Stands in for the platform's screen and touch: it shows the window's current page as text, one
// numbered line per visible element, and does to an element what a touch or the keyboard would
// (tap, type, pick). It walks the visual tree as the platform's renderers do; lists bound to
// ItemsSource are laid out from their items and item templates, as the platform's list views do.
using System.Collections;
using System.Reflection;
using System.Text;
using System.Windows.Input;

namespace MauiHost;

public sealed class TextScreen(HostWindow host)
{
    sealed record Line(int Depth, string Text, object Target);

    readonly List<Line> _lines = new();
    readonly Dictionary<(object List, object Item), View> _rows = new(new RowKeyComparer());
    VisualElement _focused;

    public string Render()
    {
        _lines.Clear();
        // A dialog, then a page pushed over the window, covers the page below and takes the touches.
        if (host.Pending is { } d)
        {
            _lines.Add(new(0, $"-- {d.Title} --", null));
            if (!string.IsNullOrEmpty(d.Message)) _lines.Add(new(1, d.Message, null));
            if (d.HasEntry) _lines.Add(new(1, $"[saisie {d.Placeholder}] {d.Text}", d));
            foreach (var b in d.Buttons) _lines.Add(new(1, $"[bouton] {b.Label}", b.Answer));
        }
        else if (host.Window.Navigation.ModalStack.LastOrDefault() is { } modal)
        {
            host.Show(modal);
            _lines.Add(new(0, $"-- {modal.Title} --", null));
            Walk(modal, 1);
        }
        else if (CurrentPage() is { } page)
        {
            host.Show(page);
            if (!string.IsNullOrEmpty(page.Title)) _lines.Add(new(0, $"== {page.Title} ==", null));
            Walk(page, 0);
        }
        var sb = new StringBuilder();
        for (int i = 0; i < _lines.Count; i++)
        {
            var indent = new string(' ', 2 * _lines[i].Depth);
            // A disabled element that a touch or the keyboard would reach is shown greyed out on a platform.
            var off = _lines[i].Target is VisualElement { IsEnabled: false } and not Label { GestureRecognizers.Count: 0 } ? "  (désactivé)" : "";
            sb.AppendLine($"{i + 1,4}  {indent}{_lines[i].Text.Replace("\n", "\n      " + indent)}{off}");
        }
        return sb.ToString();
    }

    Page CurrentPage()
    {
        var page = host.Window.Page;
        if (page is Shell shell)
        {
            host.Show(shell);
            return shell.CurrentPage
                ?? (shell.CurrentItem?.CurrentItem?.CurrentItem as IShellContentController)?.GetOrCreateContent();
        }
        return page is NavigationPage nav ? nav.CurrentPage : page;
    }

    void Add(int depth, string text, object target) => _lines.Add(new(depth, text, target));

    void Walk(Element e, int depth)
    {
        if (e is VisualElement { IsVisible: false })
            return;
        // Only the view's own recognizers count here. Tap recognizers set on the Spans of a
        // label's FormattedText are never offered, though a platform fires them when that span is
        // touched.
        var taps = e is View v ? v.GestureRecognizers.OfType<TapGestureRecognizer>().ToList() : [];
        string tap = taps.Count > 0 ? $"  [tap{string.Concat(taps.Select(t => Hint(t.Command, TappedField.GetValue(t) as Delegate)))}]" : "";
        switch (e)
        {
            case Label l:
                var text = Icon(l.FormattedText?.ToString() is { Length: > 0 } f ? f : l.Text);
                if (!string.IsNullOrWhiteSpace(text)) Add(depth, text.Trim() + tap, l);
                return;
            case Entry { IsPassword: true } p:
                Add(depth, $"[saisie {p.Placeholder}] {new string('*', p.Text?.Length ?? 0)}", p);
                return;
            case InputView i:
                Add(depth, $"[saisie {(i as Entry)?.Placeholder ?? (i as Editor)?.Placeholder ?? (i as SearchBar)?.Placeholder}] {i.Text}", i);
                return;
            case Button b:
                Add(depth, $"[bouton] {Icon(b.Text)}{(string.IsNullOrEmpty(b.Text) ? Hint(b.Command, null) : "")}", b);
                return;
            case ImageButton ib:
                Add(depth, $"[bouton] {Describe(ib.Source)}", ib);
                return;
            case CheckBox c:
                Add(depth, c.IsChecked ? "[x]" : "[ ]", c);
                return;
            case Switch s:
                Add(depth, s.IsToggled ? "[oui]" : "[non]", s);
                return;
            case RadioButton r:
                Add(depth, $"({(r.IsChecked ? "o" : " ")}) {r.Content}", r);
                return;
            case Picker pk:
                var items = pk.ItemsSource != null ? pk.ItemsSource.Cast<object>().Select(pk.ItemDisplayBinding != null ? ItemText(pk) : (o => o?.ToString())).ToList() : pk.Items.ToList();
                Add(depth, $"[liste {pk.Title}] {(pk.SelectedIndex >= 0 && pk.SelectedIndex < items.Count ? items[pk.SelectedIndex] : "")}   ({string.Join(" | ", items.Take(40).Select((t, n) => $"{n}:{t}"))}{(items.Count > 40 ? " ..." : "")})", pk);
                return;
            case DatePicker dp:
                Add(depth, $"[date] {dp.Date:dd/MM/yyyy}", dp);
                return;
            case TimePicker tp:
                Add(depth, $"[heure] {tp.Time:hh\\:mm}", tp);
                return;
            case Image img:
                if (taps.Count > 0) Add(depth, $"[image {Describe(img.Source)}]{tap}", img);
                return;
            case ItemsView iv:
                // Only the ItemsSource rows are listed here. The header, footer and empty view
                // that a platform draws for such a list are not shown.
                WalkItems(iv, iv.ItemsSource, iv.ItemTemplate, depth);
                return;
            case ListView lv:
                WalkItems(lv, lv.ItemsSource, lv.ItemTemplate, depth);
                return;
        }
        int first = _lines.Count;
        foreach (var child in Children(e))
            Walk(child, taps.Count > 0 ? depth + 1 : depth);
        if (taps.Count == 0)
            return;
        // A touch zone around a single text reads as that text; around more, it heads them.
        if (_lines.Count == first + 1 && _lines[first].Target is Label { GestureRecognizers.Count: 0 })
            _lines[first] = new(depth, _lines[first].Text + tap, e);
        else
            _lines.Insert(first, new(depth, $"[zone]{tap}", e));
    }

    /// <summary>A text drawn with an icon font (private use code points) is shown by its code points.</summary>
    static string Icon(string text) =>
        !string.IsNullOrEmpty(text) && text.All(c => c >= '\uE000' && c <= '\uF8FF')
            ? $"[icône {string.Join(" ", text.Select(c => ((int)c).ToString("X4")))}]"
            : text;

    static readonly FieldInfo TappedField = typeof(TapGestureRecognizer).GetField("Tapped", BindingFlags.Instance | BindingFlags.NonPublic);

    /// <summary>
    /// What a sighted user reads from the icon: here the name of the member the command or the
    /// handler comes from (a command property "get_AideCommand", or a method "OnAdminPanelTapped").
    /// </summary>
    static string Hint(ICommand command, Delegate handler)
    {
        var delegates = handler?.GetInvocationList().ToList() ?? [];
        if (command != null)
            delegates.AddRange(command.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
                .Select(f => f.GetValue(command)).OfType<Delegate>());
        foreach (var d in delegates)
        {
            var name = d.Method.Name;
            var lambda = System.Text.RegularExpressions.Regex.Match(name, @"^<(?:get_)?([A-Za-z]\w*)>");
            if (lambda.Success) return ": " + lambda.Groups[1].Value;
            if (!name.StartsWith('<')) return ": " + name;
        }
        return "";
    }

    static IEnumerable<Element> Children(Element e)
    {
        switch (e)
        {
            case ContentPage cp: return cp.Content != null ? [cp.Content] : [];
            case ScrollView sv: return sv.Content != null ? [sv.Content] : [];
            case Border bd: return bd.Content != null ? [bd.Content] : [];
            case Layout l: return l.Children.OfType<Element>();
            case ContentView cv when cv.ControlTemplate == null: return cv.Content != null ? [cv.Content] : [];
        }
        return ((IVisualTreeElement)e).GetVisualChildren().OfType<Element>();
    }

    void WalkItems(Element list, IEnumerable source, DataTemplate template, int depth)
    {
        if (source == null) return;
        int n = 0;
        foreach (var item in source)
        {
            // Every item gets a row, built once per list and item (matched by reference) and kept
            // for the life of this screen. A platform list builds rows only for the items in view
            // and recycles them.
            if (!_rows.TryGetValue((list, item), out var row))
            {
                var t = template is DataTemplateSelector sel ? sel.SelectTemplate(item, list) : template;
                var content = t?.CreateContent();
                row = content switch
                {
                    View view => view,
                    ViewCell cell => cell.View,
                    TextCell tc => new Label { Text = tc.Text },
                    _ => new Label { Text = item?.ToString() },
                };
                if (content is TextCell tcell) { tcell.BindingContext = item; ((Label)row).SetBinding(Label.TextProperty, new Binding(nameof(TextCell.Text), source: tcell)); }
                if (content is BindableObject bo) bo.BindingContext = item;
                row.BindingContext = item;
                row.Parent = list;
                _rows[(list, item)] = row;
            }
            var selected = list is SelectableItemsView s && (Equals(s.SelectedItem, item) || (s.SelectedItems?.Contains(item) ?? false))
                || list is ListView l && Equals(l.SelectedItem, item);
            Add(depth, $"— ligne {++n}{(selected ? " (choisie)" : "")}", new RowTarget(list, item, row, n - 1));
            Walk(row, depth + 1);
        }
    }

    static Func<object, string> ItemText(Picker pk) => o =>
    {
        var probe = new Label { BindingContext = o };
        probe.SetBinding(Label.TextProperty, pk.ItemDisplayBinding is Binding b ? new Binding(b.Path, b.Mode, b.Converter, b.ConverterParameter, b.StringFormat) : pk.ItemDisplayBinding);
        return probe.Text;
    };

    static string Describe(ImageSource s) => s switch
    {
        FileImageSource f => f.File,
        UriImageSource u => u.Uri?.ToString(),
        _ => "image",
    };

    sealed record RowTarget(Element List, object Item, View Row, int Index);

    object Target(int n) =>
        n >= 1 && n <= _lines.Count ? _lines[n - 1].Target : throw new ArgumentException($"pas de ligne {n}");

    /// <summary>What a touch on the element does.</summary>
    public void Tap(int n)
    {
        var target = Target(n);
        if (target is VisualElement { IsEnabled: false })
        {
            Console.WriteLine("[hôte] élément désactivé : la touche est sans effet");
            return;
        }
        if (target is not InputView) Unfocus();
        switch (target)
        {
            case Action answer: answer(); break;
            // Only Clicked and the Command run on this touch. The Pressed and Released events that
            // a platform raises around a touch on a Button or ImageButton are not raised here.
            case Button b when b.IsEnabled: b.SendClicked(); break;
            case ImageButton ib when ib.IsEnabled: ((IButton)ib).Clicked(); break;
            case CheckBox c when c.IsEnabled: c.IsChecked = !c.IsChecked; break;
            case Switch s when s.IsEnabled: s.IsToggled = !s.IsToggled; break;
            case RadioButton r when r.IsEnabled: r.IsChecked = true; break;
            case InputView i: Focus(i); break;
            case RowTarget row: TapRow(row); break;
            case View v: SendTaps(v); break;
            default: Console.WriteLine("[hôte] rien à toucher sur cette ligne"); break;
        }
    }

    static void SendTaps(View v)
    {
        if (!v.IsEnabled) return;
        // Every tap recognizer fires on one touch here, whatever its NumberOfTapsRequired or
        // Buttons, unlike a platform. The null position function makes the event's GetPosition
        // return null, where a platform gives the touch point.
        foreach (var t in v.GestureRecognizers.OfType<TapGestureRecognizer>())
            SendTapped.Invoke(t, [v, null]);
    }

    // What the platform's gesture handler calls on a tap (internal in MAUI, so by reflection).
    static readonly MethodInfo SendTapped = typeof(TapGestureRecognizer).GetMethod("SendTapped", BindingFlags.Instance | BindingFlags.NonPublic);

    static void TapRow(RowTarget row)
    {
        switch (row.List)
        {
            case SelectableItemsView s when s.SelectionMode == SelectionMode.Single:
                s.SelectedItem = row.Item;
                break;
            case SelectableItemsView s when s.SelectionMode == SelectionMode.Multiple:
                if (!s.SelectedItems.Remove(row.Item)) s.SelectedItems.Add(row.Item);
                break;
            case ListView l:
                l.SelectedItem = row.Item;
                l.NotifyRowTapped(row.Index, null);
                break;
        }
        SendTaps(row.Row);
    }

    /// <summary>What typing into the element does: it takes the focus, then the text.</summary>
    public void Type(int n, string text)
    {
        switch (Target(n))
        {
            case InputView i:
                Focus(i);
                // The whole text is set at once, so TextChanged fires once with all of it and
                // Completed never fires. Typing on a platform changes the text key by key and
                // raises Completed on the return key.
                i.Text = text;
                break;
            case HostWindow.Dialog d:
                d.Text = text;
                break;
            case DatePicker dp:
                dp.Date = DateTime.Parse(text, System.Globalization.CultureInfo.GetCultureInfo("fr-FR"));
                break;
            default:
                Console.WriteLine("[hôte] cette ligne ne prend pas de texte");
                break;
        }
    }

    /// <summary>What choosing the i-th entry of a list does.</summary>
    public void Pick(int n, int index)
    {
        Unfocus();
        var target = Target(n);
        if (target is Picker p)
            p.SelectedIndex = index;
        else
            Console.WriteLine("[hôte] cette ligne n'est pas une liste");
    }

    void Focus(VisualElement e)
    {
        if (_focused == e) return;
        Unfocus();
        _focused = e;
        ((IView)e).IsFocused = true;
    }

    /// <summary>A touch elsewhere takes the focus away from the entry that had it.</summary>
    void Unfocus()
    {
        if (_focused != null) ((IView)_focused).IsFocused = false;
        _focused = null;
    }

    sealed class RowKeyComparer : IEqualityComparer<(object, object)>
    {
        public bool Equals((object, object) a, (object, object) b) => ReferenceEquals(a.Item1, b.Item1) && ReferenceEquals(a.Item2, b.Item2);
        public int GetHashCode((object, object) k) => HashCode.Combine(System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(k.Item1), System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(k.Item2));
    }
}
