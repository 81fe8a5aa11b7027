// Stands in for a phone's screen and touch input: prints the visible page as numbered text and types, taps, picks and goes back on it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Input;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace HeadlessPlatform
{
    public sealed partial class HeadlessPhone
    {
        sealed class Item
        {
            public string Line;
            public bool Enabled = true;
            public Action Tap;
            public Action<string> Type;
            public Action<int> Pick;
        }

        const string Help = "commands: screen | type N text | tap N | pick N I | answer X | back | menu";
        readonly StringBuilder _sb = new StringBuilder();
        readonly HashSet<Element> _seen = new HashSet<Element>();
        readonly ConditionalWeakTable<ItemsView, Dictionary<object, View>> _itemViews = new ConditionalWeakTable<ItemsView, Dictionary<object, View>>();
        readonly ConditionalWeakTable<Cell, object> _appeared = new ConditionalWeakTable<Cell, object>();
        readonly ConditionalWeakTable<ItemsView, StrongBox<int>> _thresholdCount = new ConditionalWeakTable<ItemsView, StrongBox<int>>();
        List<Item> _items = new List<Item>();
        List<Item> _building;
        int _quiet;
        bool _bullet;
        string _lastText;

        /// <summary>Creates the app on the UI thread, starts it (OnStart) and shows its MainPage.</summary>
        public T Load<T>(Func<T> createApp) where T : Application => Run(() =>
        {
            var app = createApp();
            app.SendStart();
            Refresh();
            return app;
        });

        /// <summary>The visible page as text; actionable elements are numbered for Type/Tap/Pick.</summary>
        public string Screen() => Run(() =>
        {
            Refresh();
            _sb.Clear();
            _seen.Clear();
            _lastText = null;
            _building = new List<Item>();
            _quiet = 0;
            lock (_notices)
            {
                _notices.RemoveAll(n => n.Until < DateTime.UtcNow || n.SeenAt >= 0 && n.SeenAt < _actions);
                foreach (var n in _notices)
                {
                    if (n.SeenAt < 0) n.SeenAt = _actions;
                    _sb.Append("(").Append(n.Text).AppendLine(")");
                }
            }
            lock (_overlays)
                foreach (var line in _overlays.Select(o => o()).Where(l => l != null)) _sb.Append("(").Append(line).AppendLine(")");
            var app = Application.Current;
            var top = app == null ? null : TopPage(app);
            HeadlessDialog dialog;
            lock (_dialogs) dialog = _dialogs.LastOrDefault();
            if (dialog != null) RenderDialog(dialog);
            else if (top == null) _sb.AppendLine("(blank screen)");
            else RenderPage(top, new List<Page>());
            _items = _building;
            return _sb.ToString();
        });

        void RenderDialog(HeadlessDialog d)
        {
            _sb.AppendLine($"+-- {d.Kind.ToString().ToLowerInvariant()} --");
            if (!string.IsNullOrEmpty(d.Title)) _sb.AppendLine("| " + d.Title);
            if (!string.IsNullOrEmpty(d.Message)) _sb.AppendLine("| " + d.Message);
            if (d.Kind == DialogKind.Prompt)
                _sb.AppendLine($"| input ({d.Placeholder}): \"{d.InitialValue}\"  -- 'answer <text>' to enter it, 'back' to cancel");
            foreach (var b in d.Buttons)
                Act(0, "| " + b, () => Complete(d, d.Kind == DialogKind.Prompt ? (b == d.Buttons[0] ? d.InitialValue ?? "" : null) : b));
            _sb.AppendLine("+--");
        }

        void RenderPage(Page page, List<Page> chain)
        {
            if (page == null) return;
            chain.Add(page);
            switch (page)
            {
                case FlyoutPage flyout:
                    if (flyout.IsPresented)
                    {
                        _sb.AppendLine("-- menu --");
                        RenderPage(flyout.Flyout, new List<Page>());
                        _sb.AppendLine("-- page --");
                    }
                    else _sb.AppendLine("(menu: 'menu' opens it)");
                    RenderPage(flyout.Detail, chain);
                    return;
                case NavigationPage nav:
                    RenderPage(nav.CurrentPage, chain);
                    return;
                case MultiPage<Page> tabs:
                    foreach (var child in tabs.Children)
                        Act(0, "tab: " + child.Title + (child == tabs.CurrentPage ? " (selected)" : ""), () => tabs.CurrentPage = child);
                    RenderPage(tabs.CurrentPage, chain);
                    return;
            }
            var bar = !(page.Parent is NavigationPage) || NavigationPage.GetHasNavigationBar(page);
            if (bar && !string.IsNullOrEmpty(page.Title)) _sb.AppendLine($"== {page.Title} ==");
            if (bar && NavigationPage.GetTitleView(page) is View titleView) Render(titleView, 0);
            foreach (var item in chain.SelectMany(p => p.ToolbarItems))
                Act(0, "toolbar: " + (item.Text ?? ImageName(item.IconImageSource)), () => ((IMenuItemController)item).Activate(), item.IsEnabled);
            if (page.IsBusy) _sb.AppendLine("(busy)");
            foreach (var child in Children(page)) Render(child, 0);
        }

        // ---- elements ----

        void Line(int depth, string text)
        {
            if (_quiet > 0 || string.IsNullOrWhiteSpace(text)) return;
            Indent(depth).AppendLine(text);
            _lastText = text.Trim();
        }

        StringBuilder Indent(int depth)
        {
            _sb.Append(' ', depth * 2);
            if (_bullet) { _sb.Append("• "); _bullet = false; }
            return _sb;
        }

        void Act(int depth, string text, Action tap = null, bool enabled = true, Action<string> type = null, Action<int> pick = null)
        {
            _building.Add(new Item { Line = text, Enabled = enabled, Tap = tap, Type = type, Pick = pick });
            Indent(depth).Append('[').Append(_building.Count).Append("] ").Append(text).AppendLine(enabled ? "" : " (disabled)");
        }

        static IEnumerable<Element> Children(Element e)
        {
            IEnumerable<Element> kids = e.LogicalChildren;
            if (e is Grid)
                kids = kids.OrderBy(k => Grid.GetRow(k)).ThenBy(k => Grid.GetColumn(k));
            var content = e is ItemsView ? null : e.GetType().GetProperty("Content")?.GetValue(e) as View;
            return content != null && !kids.Contains(content) ? kids.Append(content) : kids;
        }

        static Action Gesture(View view)
        {
            var taps = view?.GestureRecognizers.OfType<TapGestureRecognizer>().ToList();
            if (taps == null || taps.Count == 0) return null;
            // Every TapGestureRecognizer on the view fires once for a single tap, so
            // NumberOfTapsRequired is ignored: a recognizer meant for a double tap reacts to one
            // tap here, while Xamarin.Forms on a device waits for the required number of taps.
            return () => { foreach (var t in taps) t.SendTapped(view); };
        }

        void Render(Element e, int d)
        {
            // The whole visible tree is printed, with no viewport or scrolling, so content a phone
            // would keep off the display inside a ScrollView or a long list shows here all at
            // once.
            if (!(e is VisualElement ve) || !_seen.Add(e) || !ve.IsVisible) return;
            if (!ve.IsPlatformEnabled) EnableTree(ve);
            var view = e as View;
            var tap = Gesture(view);
            var on = ve.IsEnabled;
            switch (e)
            {
                case Label l:
                    var text = LabelText(l);
                    if (tap != null) Act(d, string.IsNullOrEmpty(text) ? "(tap)" : text, tap, on);
                    else Line(d, text);
                    foreach (var span in l.FormattedText?.Spans ?? Enumerable.Empty<Span>())
                    {
                        var spanTaps = span.GestureRecognizers.OfType<TapGestureRecognizer>().ToList();
                        if (spanTaps.Count > 0) Act(d + 1, "link: " + span.Text, () => spanTaps.ForEach(t => t.SendTapped(l)), on);
                    }
                    return;
                case Button b:
                    Act(d, $"[ {Transform(b.Text, b.TextTransform)} ]", b.SendClicked, on);
                    return;
                case ImageButton ib:
                    Act(d, $"[ {ImageName(ib.Source)} ]", ib.SendClicked, on);
                    return;
                case Entry entry:
                    // Typing assigns the whole string to Text in one step. MaxLength and
                    // IsReadOnly, which the platform renderers apply on a device, have no effect
                    // here, and the keyboard's Completed event is not raised.
                    Act(d, $"{(entry.IsPassword ? "password" : "entry")} {Caption(entry.Placeholder)}: \"{(entry.IsPassword ? new string('*', entry.Text?.Length ?? 0) : entry.Text)}\"", tap, on, s => entry.Text = s);
                    return;
                case Editor editor:
                    Act(d, $"editor {Caption(editor.Placeholder)}: \"{editor.Text}\"", tap, on, s => editor.Text = s);
                    return;
                case SearchBar search:
                    Act(d, $"search {search.Placeholder}: \"{search.Text}\"", tap, on, s => { search.Text = s; search.OnSearchButtonPressed(); });
                    return;
                case Switch sw:
                    Act(d, "switch: " + (sw.IsToggled ? "on" : "off"), () => sw.IsToggled = !sw.IsToggled, on);
                    return;
                case RadioButton rb:
                    Act(d, $"radio ({(rb.IsChecked ? "x" : " ")}) {rb.Content}".TrimEnd(), () => rb.IsChecked = true, on);
                    return;
                case CheckBox cb:
                    Act(d, $"checkbox [{(cb.IsChecked ? "x" : " ")}]", () => cb.IsChecked = !cb.IsChecked, on);
                    return;
                case Picker p:
                    var options = string.Join(", ", p.Items.Select((o, i) => $"{i}:{o}"));
                    Act(d, $"picker {p.Title}: {(p.SelectedIndex >= 0 && p.SelectedIndex < p.Items.Count ? p.Items[p.SelectedIndex] : "-")} | {options}",
                        tap, on, pick: i => p.SelectedIndex = Check(i, p.Items.Count));
                    return;
                case DatePicker dp:
                    Act(d, "date: " + dp.Date.ToString(string.IsNullOrEmpty(dp.Format) ? "d" : dp.Format), tap, on,
                        s => dp.Date = DateTime.Parse(s, CultureInfo.CurrentCulture));
                    return;
                case TimePicker tp:
                    Act(d, "time: " + tp.Time, tap, on, s => tp.Time = TimeSpan.Parse(s, CultureInfo.InvariantCulture));
                    return;
                case Slider sl:
                    Act(d, $"slider: {sl.Value} ({sl.Minimum}..{sl.Maximum})", tap, on, s => sl.Value = double.Parse(s, CultureInfo.InvariantCulture));
                    return;
                case Stepper st:
                    Act(d, $"stepper: {st.Value} ({st.Minimum}..{st.Maximum})", tap, on, s => st.Value = double.Parse(s, CultureInfo.InvariantCulture));
                    return;
                case ActivityIndicator ai:
                    if (ai.IsRunning) Line(d, "(loading...)");
                    return;
                case WebView web:
                    RenderWeb(web, d);
                    return;
                case ListView lv:
                    RenderListView(lv, d);
                    return;
                case ItemsView iv:
                    RenderItemsView(iv, d);
                    return;
                case Image img:
                    if (tap != null) Act(d, $"(image {ImageName(img.Source)})", tap, on);
                    else if (Picture(img.Source) is string picture) Line(d, "picture: " + picture);
                    return;
            }
            if (e.GetType().Assembly != typeof(View).Assembly && RenderOther(view, d, tap, on)) return;
            if (tap != null)
            {
                Act(d, "(tap) " + (Summary(e) ?? Describe(e)), tap, on);
                _quiet++;
                foreach (var child in Children(e)) Render(child, d + 1);
                _quiet--;
                return;
            }
            foreach (var child in Children(e)) Render(child, d);
        }

        /// <summary>Controls from other libraries (stand-ins, the app's own): shown through Text, Command, IsChecked and Value.</summary>
        bool RenderOther(View view, int d, Action tap, bool on)
        {
            var type = view.GetType();
            var text = type.GetProperty("Text")?.PropertyType == typeof(string) ? (string)type.GetProperty("Text").GetValue(view) : null;
            if (type.GetProperty("Pins")?.GetValue(view) is IEnumerable pins) // a map: its pins, the selected one marked
            {
                var selected = type.GetProperty("SelectedPin")?.GetValue(view);
                Line(d, "map");
                foreach (var pin in pins)
                    Line(d + 1, $"pin {pin.GetType().GetProperty("Label")?.GetValue(pin)} | {pin.GetType().GetProperty("Address")?.GetValue(pin)}{(Equals(pin, selected) ? " (selected)" : "")}");
                return true;
            }
            var command = type.GetProperty("Command")?.GetValue(view) as ICommand;
            var check = type.GetProperty("IsChecked");
            var value = type.GetProperty("Value");
            if (check != null && check.CanWrite && (check.PropertyType == typeof(bool) || check.PropertyType == typeof(bool?)))
            {
                var state = check.GetValue(view) as bool?;
                Act(d, $"checkbox [{(state == true ? "x" : state == null ? "-" : " ")}] {text}", () =>
                {
                    check.SetValue(view, state != true);
                    tap?.Invoke();
                }, on);
                return true;
            }
            if (command != null)
            {
                Act(d, string.IsNullOrEmpty(text) ? $"({type.Name})" : $"[ {text} ]", () =>
                {
                    var parameter = type.GetProperty("CommandParameter")?.GetValue(view);
                    if (command.CanExecute(parameter)) command.Execute(parameter);
                    tap?.Invoke();
                }, on);
                return true;
            }
            if (value != null && value.CanWrite && value.PropertyType == typeof(double) && type.GetProperty("Minimum") != null)
            {
                Act(d, $"{type.Name}: {value.GetValue(view)} ({type.GetProperty("Minimum").GetValue(view)}..{type.GetProperty("Maximum")?.GetValue(view)})",
                    tap, on, s => value.SetValue(view, double.Parse(s, CultureInfo.InvariantCulture)));
                return true;
            }
            if (text == null && type.GetProperty("Source")?.GetValue(view) is object source && (source is string || source is Uri))
            {
                Line(d, $"{type.Name}: {source}");
                return true;
            }
            if (text == null) return false;
            if (tap != null) Act(d, text, tap, on);
            else Line(d, text);
            return true;
        }

        void Row(View view, int d, Action tap, string fallback)
        {
            if (view == null) { if (tap != null) Act(d, "• " + fallback, tap); else Line(d, "• " + fallback); return; }
            if (!view.IsVisible) return;
            if (!view.IsPlatformEnabled) EnableTree(view);
            if (tap == null)
            {
                _bullet = _quiet == 0;
                Render(view, d);
                _bullet = false;
                return;
            }
            Act(d, "• " + (Summary(view) ?? fallback), tap);
            _quiet++;
            Render(view, d + 1);
            _quiet--;
        }

        void RenderListView(ListView lv, int d)
        {
            RenderPart(lv.HeaderElement, lv.Header, d);
            var items = lv.TemplatedItems;
            for (var i = 0; i < items.Count; i++)
            {
                var cell = items[i];
                var index = i;
                if (!_appeared.TryGetValue(cell, out _))
                {
                    _appeared.Add(cell, null);
                    // Each cell raises ItemAppearing only the first time it is rendered, because
                    // _appeared remembers it for the cell's lifetime; on a device, ListView raises
                    // it again whenever the cell scrolls back into view.
                    lv.SendCellAppearing(cell);
                }
                Action tap = () => lv.NotifyRowTapped(index, cell);
                switch (cell)
                {
                    case ViewCell vc: Row(vc.View, d, tap, cell.BindingContext?.ToString()); break;
                    case TextCell tc: Act(d, "• " + string.Join(" | ", new[] { tc.Text, tc.Detail }.Where(t => !string.IsNullOrEmpty(t))), tap); break;
                    case SwitchCell sc: Act(d, $"• {sc.Text}: {(sc.On ? "on" : "off")}", () => sc.On = !sc.On); break;
                    case EntryCell ec: Act(d, $"• {ec.Label} ({ec.Placeholder}): \"{ec.Text}\"", tap, type: s => ec.Text = s); break;
                    default: Act(d, "• " + cell.BindingContext, tap); break;
                }
            }
            RenderPart(lv.FooterElement, lv.Footer, d);
        }

        void RenderPart(Element element, object value, int d)
        {
            if (element is View v) Render(v, d);
            else if (value is string s) Line(d, s);
        }

        void RenderItemsView(ItemsView iv, int d)
        {
            var items = iv.ItemsSource?.Cast<object>().ToList() ?? new List<object>();
            var views = _itemViews.GetOrCreateValue(iv);
            foreach (var key in views.Keys.Where(k => !items.Contains(k == NullItem ? null : k)).ToList())
            {
                iv.RemoveLogicalChild(views[key]);
                views.Remove(key);
            }
            var structured = iv as StructuredItemsView;
            if (structured != null) RenderPart(ItemsViewPart(iv, structured.Header, structured.HeaderTemplate), structured.Header, d);
            if (items.Count == 0)
                RenderPart(ItemsViewPart(iv, iv.EmptyView, iv.EmptyViewTemplate), iv.EmptyView, d);
            if (iv is CarouselView carousel)
            {
                if (items.Count > 0)
                {
                    var pos = Math.Max(0, Math.Min(carousel.Position, items.Count - 1));
                    Act(d, $"carousel {pos + 1}/{items.Count}", pick: i => carousel.Position = Check(i, items.Count));
                    Row(ItemView(iv, items[pos]), d + 1, null, items[pos]?.ToString());
                }
            }
            else
            {
                var selectable = iv as SelectableItemsView;
                foreach (var it in items)
                {
                    Action tap = null;
                    if (selectable?.SelectionMode == SelectionMode.Single) tap = () => selectable.SelectedItem = it;
                    else if (selectable?.SelectionMode == SelectionMode.Multiple)
                        tap = () =>
                        {
                            var selected = selectable.SelectedItems.ToList();
                            if (!selected.Remove(it)) selected.Add(it);
                            selectable.UpdateSelectedItems(selected);
                        };
                    var marked = selectable != null && (Equals(selectable.SelectedItem, it) || selectable.SelectedItems?.Contains(it) == true);
                    Row(ItemView(iv, it), d, tap, (marked ? "(selected) " : "") + it);
                }
            }
            if (structured != null) RenderPart(ItemsViewPart(iv, structured.Footer, structured.FooterTemplate), structured.Footer, d);
            var seen = _thresholdCount.GetOrCreateValue(iv);
            // The threshold event fires whenever a threshold of zero or more is set and the item
            // count differs from the count last seen, because every item counts as on screen;
            // Xamarin.Forms raises it only when scrolling nears the end. Example: 20 items fires
            // it, a redraw with 20 does not, and a load up to 40 fires it again.
            if (iv.RemainingItemsThreshold >= 0 && items.Count > 0 && seen.Value != items.Count)
            {
                seen.Value = items.Count;
                iv.SendRemainingItemsThresholdReached();
            }
        }

        View ItemsViewPart(ItemsView iv, object value, DataTemplate template)
        {
            if (value == null && template == null) return null;
            if (template == null && !(value is View)) return null;
            var views = _itemViews.GetOrCreateValue(iv);
            var key = new PartKey(value, template);
            if (!views.TryGetValue(key, out var view))
            {
                view = value as View ?? Content(template, value, iv);
                if (view != null && template != null) view.BindingContext = value;
                if (view?.Parent == null && view != null) iv.AddLogicalChild(view);
                views[key] = view;
            }
            return view;
        }

        sealed class PartKey
        {
            readonly object _value, _template;
            public PartKey(object value, object template) { _value = value; _template = template; }
            public override bool Equals(object o) => o is PartKey k && Equals(k._value, _value) && Equals(k._template, _template);
            public override int GetHashCode() => (_value?.GetHashCode() ?? 0) ^ (_template?.GetHashCode() ?? 0);
        }

        static View Content(DataTemplate template, object item, BindableObject container)
        {
            var content = template.SelectDataTemplate(item, container)?.CreateContent();
            return content as View ?? (content as ViewCell)?.View;
        }

        static readonly object NullItem = new object();

        View ItemView(ItemsView iv, object item)
        {
            // A null item (e.g. a carousel's closing card) is drawn by the template with no binding context, as a phone does.
            if (item == null && iv.ItemTemplate == null) return null;
            var views = _itemViews.GetOrCreateValue(iv);
            if (!views.TryGetValue(item ?? NullItem, out var view))
            {
                view = iv.ItemTemplate == null ? new Label { Text = item.ToString() } : Content(iv.ItemTemplate, item, iv);
                if (view != null)
                {
                    view.BindingContext = item;
                    iv.AddLogicalChild(view);
                }
                views[item ?? NullItem] = view;
            }
            return view;
        }

        void RenderWeb(WebView web, int d)
        {
            HookWebView(web);
            var st = _web.GetOrCreateValue(web);
            Line(d, "web: " + (st.Url ?? (web.Source == null ? "(blank)" : "(loading)")) + (string.IsNullOrEmpty(st.Title) ? "" : " - " + st.Title));
            // Page text longer than 600 characters is cut to its first 600, followed by "...",
            // where a phone would show the whole page for scrolling.
            if (!string.IsNullOrEmpty(st.Text)) Line(d + 1, st.Text.Length > 600 ? st.Text.Substring(0, 600) + "..." : st.Text);
            foreach (var (text, href) in st.Links)
            {
                Act(d + 1, $"link: {text} -> {href}", () =>
                {
                    var url = Uri.TryCreate(new Uri(st.Url ?? "about:blank"), href, out var u) ? u.AbsoluteUri : href;
                    _ = Navigate(web, url);
                });
            }
        }

        string Summary(Element e)
        {
            var texts = new List<string>();
            void Walk(Element x)
            {
                if (x is VisualElement v && !v.IsVisible) return;
                string t = x switch
                {
                    Label l => LabelText(l),
                    Button b => b.Text,
                    Entry en => en.Text,
                    View o when o.GetType().Assembly != typeof(View).Assembly && o.GetType().GetProperty("Text")?.PropertyType == typeof(string)
                        => (string)o.GetType().GetProperty("Text").GetValue(o),
                    _ => null
                };
                if (!string.IsNullOrWhiteSpace(t)) texts.Add(t.Trim());
                foreach (var c in Children(x)) Walk(c);
            }
            Walk(e);
            var s = string.Join(" | ", texts);
            return s.Length == 0 ? null : s;
        }

        // An entry without a placeholder is named by the text shown just above it, as a person reads it.
        string Caption(string placeholder) => string.IsNullOrEmpty(placeholder) ? _lastText : placeholder;

        static string Describe(Element e) =>
            e.GetType().GetProperty("Source")?.GetValue(e) is ImageSource source ? "image " + ImageName(source) : e.GetType().Name;

        static string LabelText(Label l)
        {
            var text = l.FormattedText != null ? string.Concat(l.FormattedText.Spans.Select(s => s.Text)) : l.Text;
            return Transform(text, l.TextTransform);
        }

        static string Transform(string text, TextTransform transform) =>
            text == null ? null : transform == TextTransform.Uppercase ? text.ToUpper() : transform == TextTransform.Lowercase ? text.ToLower() : text;

        static string ImageName(ImageSource source) => source switch
        {
            FileImageSource f => f.File,
            UriImageSource u => u.Uri?.ToString(),
            FontImageSource _ => "icon",
            null => "image",
            _ => source.GetType().Name
        };

        // A content picture: an address, a file on the device, or SVG the app drew; null for the app's own resource icons.
        static string Picture(ImageSource source) => source switch
        {
            UriImageSource u when u.Uri?.Scheme != "resource" => u.Uri?.ToString(),
            FileImageSource f when f.File?.TrimStart().StartsWith("<") == true => "SVG drawn by the app, " + System.Text.RegularExpressions.Regex.Match(f.File, "viewBox=\"[^\"]*\"").Value,
            FileImageSource f when System.IO.Path.IsPathRooted(f.File) => f.File,
            _ => null
        };

        static int Check(int index, int count) =>
            index >= 0 && index < count ? index : throw new InvalidOperationException($"choose 0..{count - 1}");

        // ---- commands ----

        Item Get(int n)
        {
            if (_items.Count == 0) Screen();
            if (n < 1 || n > _items.Count) throw new InvalidOperationException($"no element {n} on the screen");
            var item = _items[n - 1];
            _actions++;
            if (!item.Enabled) throw new InvalidOperationException($"element {n} ({item.Line}) is disabled");
            return item;
        }

        /// <summary>Number of the first actionable element whose screen line contains text (a fresh screen is drawn).</summary>
        public int Find(string text)
        {
            var screen = Screen();
            var i = _items.FindIndex(it => it.Line.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0);
            return i >= 0 ? i + 1 : throw new InvalidOperationException($"nothing actionable shows \"{text}\":\n{screen}");
        }

        public void Tap(int n) => Run(() =>
        {
            var item = Get(n);
            (item.Tap ?? throw new InvalidOperationException($"element {n} ({item.Line}) can't be tapped")).Invoke();
        });

        public void Type(int n, string text) => Run(() =>
        {
            var item = Get(n);
            (item.Type ?? throw new InvalidOperationException($"element {n} ({item.Line}) takes no text")).Invoke(text);
        });

        public void Pick(int n, int index) => Run(() =>
        {
            var item = Get(n);
            (item.Pick ?? throw new InvalidOperationException($"element {n} ({item.Line}) has nothing to pick")).Invoke(index);
        });

        /// <summary>The phone's back button: dialog, popup, modal page, then the navigation stack. False when the app would close.</summary>
        public bool Back() => Run(() =>
        {
            _actions++;
            HeadlessDialog dialog;
            lock (_dialogs) dialog = _dialogs.LastOrDefault();
            if (dialog != null)
            {
                Complete(dialog, null);
                return true;
            }
            var app = Application.Current;
            if (app == null) return false;
            var popups = PopupNavigation.Instance.PopupStack;
            if (popups.Count > 0)
            {
                if (!popups[popups.Count - 1].SendBackButtonPressed()) PopupNavigation.Instance.PopAsync();
                return true;
            }
            var modal = app.NavigationProxy.ModalStack;
            if (modal.Count > 0)
            {
                if (!modal[modal.Count - 1].SendBackButtonPressed()) app.NavigationProxy.PopModalAsync();
                return true;
            }
            var menu = _shown.OfType<FlyoutPage>().LastOrDefault(f => f.IsPresented);
            if (menu != null)
            {
                menu.IsPresented = false;
                return true;
            }
            if (app.MainPage?.SendBackButtonPressed() == true) return true;
            // On the first page the app is not closed: a notice is shown and false returned,
            // whereas Android would finish the activity here.
            Notice("back on the first page: the app would close");
            return false;
        });

        /// <summary>Opens the side menu (the Master of the visible MasterDetailPage).</summary>
        public void Menu() => Run(() =>
        {
            _actions++;
            Refresh();
            var flyout = _shown.OfType<FlyoutPage>().LastOrDefault() ?? throw new InvalidOperationException("this screen has no menu");
            flyout.IsPresented = true;
        });

        /// <summary>Runs one command line (screen, type N text, tap N, pick N I, answer X, back, menu) and returns the screen after it.</summary>
        public string Execute(string commandLine)
        {
            var line = (commandLine ?? "").Trim();
            var parts = line.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            var cmd = parts.Length == 0 ? "screen" : parts[0].ToLowerInvariant();
            try
            {
                switch (cmd)
                {
                    case "screen": return Screen();
                    case "type": Type(int.Parse(parts[1]), parts.Length > 2 ? parts[2] : ""); break;
                    case "tap": Tap(int.Parse(parts[1])); break;
                    case "pick": Pick(int.Parse(parts[1]), int.Parse(parts[2])); break;
                    case "answer": Answer(line.Length > 6 ? line.Substring(7) : ""); break;
                    case "back": Back(); break;
                    case "menu": Menu(); break;
                    default: return Help;
                }
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
            {
                return "! " + Help;
            }
            catch (InvalidOperationException e)
            {
                return "! " + e.Message;
            }
            catch (Exception e)
            {
                Error(e);
            }
            WaitIdle();
            return Screen();
        }
    }
}
