// Stands in for SfTabView, SfTabItem and TabItemTappedEventArgs of package Syncfusion.Xamarin.SfTabView.
using System;
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace Syncfusion.XForms.TabView
{
    /// <summary>
    /// Drawn with plain Forms views: a row of header Buttons (one per item, text = Title) above the selected item's Content,
    /// which inherits the tab view's BindingContext. Clicking a header raises <see cref="TabItemTapped"/> and selects that tab.
    /// </summary>
    [ContentProperty(nameof(Items))]
    public class SfTabView : ContentView
    {
        public static readonly BindableProperty SelectedIndexProperty =
            BindableProperty.Create(nameof(SelectedIndex), typeof(int), typeof(SfTabView), 0, BindingMode.TwoWay,
                propertyChanged: (b, o, n) => ((SfTabView)b).ShowSelected());

        readonly StackLayout headers = new StackLayout { Orientation = StackOrientation.Horizontal };
        readonly ContentView body = new ContentView();

        public SfTabView()
        {
            Items.CollectionChanged += (s, e) =>
            {
                foreach (SfTabItem item in e.NewItems ?? Array.Empty<SfTabItem>())
                    item.PropertyChanged += (sender, args) => ShowSelected();
                Build();
            };
            base.Content = new StackLayout { Children = { headers, body } };
        }

        public event EventHandler<TabItemTappedEventArgs> TabItemTapped;

        public ObservableCollection<SfTabItem> Items { get; } = new ObservableCollection<SfTabItem>();

        public int SelectedIndex { get => (int)GetValue(SelectedIndexProperty); set => SetValue(SelectedIndexProperty, value); }

        /// <summary>
        /// VisibleHeaderCount, EnableSwiping and TabWidth are stored but read by nothing here, so
        /// headers take the Buttons' own widths and tabs cannot be changed by swiping, unlike the
        /// library, where these drive the header layout and the swipe gesture.
        /// </summary>
        public int VisibleHeaderCount { get; set; } = -1;

        public bool EnableSwiping { get; set; } = true;

        public double TabWidth { get; set; } = -1;

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            foreach (var item in Items)
                SetInheritedBindingContext(item, BindingContext);
        }

        void Build()
        {
            headers.Children.Clear();
            foreach (var item in Items)
            {
                SetInheritedBindingContext(item, BindingContext);
                var header = new Button();
                header.SetBinding(Button.TextProperty, new Binding(nameof(SfTabItem.Title), source: item));
                header.SetBinding(Button.FontSizeProperty, new Binding(nameof(SfTabItem.TitleFontSize), source: item));
                header.Clicked += (s, e) => OnHeaderTapped(item);
                headers.Children.Add(header);
            }
            ShowSelected();
        }

        void OnHeaderTapped(SfTabItem item)
        {
            var args = new TabItemTappedEventArgs { TabItem = item };
            TabItemTapped?.Invoke(this, args);
            if (!args.Cancel)
                SelectedIndex = Items.IndexOf(item);
        }

        /// <summary>The selected header takes the item's SelectionColor; only the selected item's Content is shown.</summary>
        void ShowSelected()
        {
            for (var i = 0; i < headers.Children.Count; i++)
                ((Button)headers.Children[i]).TextColor = i == SelectedIndex ? Items[i].SelectionColor : Color.Default;
            body.Content = SelectedIndex >= 0 && SelectedIndex < Items.Count ? Items[SelectedIndex].Content : null;
        }
    }

    public class SfTabItem : BindableObject
    {
        public static readonly BindableProperty TitleProperty =
            BindableProperty.Create(nameof(Title), typeof(string), typeof(SfTabItem), string.Empty);

        public static readonly BindableProperty TitleFontSizeProperty =
            BindableProperty.Create(nameof(TitleFontSize), typeof(double), typeof(SfTabItem), 14d);

        public static readonly BindableProperty SelectionColorProperty =
            BindableProperty.Create(nameof(SelectionColor), typeof(Color), typeof(SfTabItem), Color.Default);

        public static readonly BindableProperty ContentProperty =
            BindableProperty.Create(nameof(Content), typeof(View), typeof(SfTabItem));

        public string Title { get => (string)GetValue(TitleProperty); set => SetValue(TitleProperty, value); }

        public double TitleFontSize { get => (double)GetValue(TitleFontSizeProperty); set => SetValue(TitleFontSizeProperty, value); }

        public Color SelectionColor { get => (Color)GetValue(SelectionColorProperty); set => SetValue(SelectionColorProperty, value); }

        public View Content { get => (View)GetValue(ContentProperty); set => SetValue(ContentProperty, value); }
    }

    public class TabItemTappedEventArgs : EventArgs
    {
        public SfTabItem TabItem { get; set; }

        public bool Cancel { get; set; }
    }
}
