// Stands in for SfTreeView of package Syncfusion.Xamarin.SfTreeView.
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using Syncfusion.TreeView.Engine;
using Xamarin.Forms;

namespace Syncfusion.XForms.TreeView
{
    public enum ItemTemplateContextType
    {
        Item,
        Node
    }

    public enum SelectionMode
    {
        None,
        Single,
        SingleDeselect,
        Multiple,
        Extended
    }

    /// <summary>
    /// Drawn with plain Forms views: a StackLayout holding one row per node, every level shown, children indented under their
    /// parent. A row is <see cref="ItemTemplate"/>'s view (a ViewCell's View) bound to the node (or to the item, per
    /// <see cref="ItemTemplateContextType"/>). Children are read from the property named <see cref="ChildPropertyName"/>.
    /// With <see cref="CheckBoxMode.Recursive"/> ticking a node ticks its children and sets its ancestors (all/none/some ticked);
    /// <see cref="CheckedItems"/> holds the data items of the ticked nodes.
    /// </summary>
    public class SfTreeView : ContentView
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(SfTreeView), propertyChanged: OnItemsSourceChanged);

        public static readonly BindableProperty ChildPropertyNameProperty =
            BindableProperty.Create(nameof(ChildPropertyName), typeof(string), typeof(SfTreeView), propertyChanged: (b, o, n) => ((SfTreeView)b).Build());

        public static readonly BindableProperty ItemTemplateProperty =
            BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(SfTreeView), propertyChanged: (b, o, n) => ((SfTreeView)b).Build());

        public static readonly BindableProperty CheckedItemsProperty =
            BindableProperty.Create(nameof(CheckedItems), typeof(ObservableCollection<object>), typeof(SfTreeView),
                defaultValueCreator: b => new ObservableCollection<object>(), propertyChanged: (b, o, n) => ((SfTreeView)b).TickFromCheckedItems());

        readonly StackLayout rows = new StackLayout();
        bool updating;

        public SfTreeView()
        {
            Content = rows;
        }

        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }

        public string ChildPropertyName { get => (string)GetValue(ChildPropertyNameProperty); set => SetValue(ChildPropertyNameProperty, value); }

        public DataTemplate ItemTemplate { get => (DataTemplate)GetValue(ItemTemplateProperty); set => SetValue(ItemTemplateProperty, value); }

        public ObservableCollection<object> CheckedItems { get => (ObservableCollection<object>)GetValue(CheckedItemsProperty); set => SetValue(CheckedItemsProperty, value); }

        public CheckBoxMode CheckBoxMode { get; set; }

        public ItemTemplateContextType ItemTemplateContextType { get; set; }

        /// <summary>
        /// Stored but read by nothing: rows do not react to taps, so no node is ever selected,
        /// unlike the library, where tapping a row selects it according to this mode.
        /// </summary>
        public SelectionMode SelectionMode { get; set; } = SelectionMode.Single;

        public ObservableCollection<TreeViewNode> Nodes { get; } = new ObservableCollection<TreeViewNode>();

        static void OnItemsSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var tree = (SfTreeView)bindable;
            if (oldValue is INotifyCollectionChanged oldItems)
                oldItems.CollectionChanged -= tree.OnItemsChanged;
            if (newValue is INotifyCollectionChanged newItems)
                newItems.CollectionChanged += tree.OnItemsChanged;
            tree.Build();
        }

        void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e) => Build();

        void Build()
        {
            Nodes.Clear();
            rows.Children.Clear();
            foreach (var item in ItemsSource ?? Enumerable.Empty<object>())
                Add(item, null);
            TickFromCheckedItems();
        }

        void Add(object item, TreeViewNode parent)
        {
            var node = new TreeViewNode { Content = item, ParentNode = parent, Level = parent == null ? 0 : parent.Level + 1 };
            node.PropertyChanged += OnNodeChanged;
            (parent?.ChildNodes ?? Nodes).Add(node);
            // A row is added for every node at once and none can be collapsed, whereas the library
            // shows a node's children only after that node is expanded.
            rows.Children.Add(CreateRow(node));
            var children = string.IsNullOrEmpty(ChildPropertyName) ? null : item?.GetType().GetProperty(ChildPropertyName)?.GetValue(item) as IEnumerable;
            foreach (var child in children ?? Enumerable.Empty<object>())
                Add(child, node);
        }

        View CreateRow(TreeViewNode node)
        {
            var template = ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(node.Content, this) : ItemTemplate;
            var content = template?.CreateContent();
            var view = content as View ?? (content as ViewCell)?.View ?? new Label { Text = node.Content?.ToString() };
            view.BindingContext = ItemTemplateContextType == ItemTemplateContextType.Node ? node : node.Content;
            return new ContentView { Padding = new Thickness(20 * node.Level, 0, 0, 0), Content = view };
        }

        void OnNodeChanged(object sender, PropertyChangedEventArgs e)
        {
            if (updating || e.PropertyName != nameof(TreeViewNode.IsChecked))
                return;
            updating = true;
            var node = (TreeViewNode)sender;
            if (CheckBoxMode == CheckBoxMode.Recursive)
            {
                if (node.IsChecked != null)
                    TickDescendants(node, node.IsChecked);
                for (var parent = node.ParentNode; parent != null; parent = parent.ParentNode)
                    parent.IsChecked = parent.ChildNodes.All(c => c.IsChecked == true) ? true
                        : parent.ChildNodes.All(c => c.IsChecked == false) ? false : null;
            }
            var checkedItems = CheckedItems;
            foreach (var each in AllNodes(Nodes))
            {
                var listed = checkedItems.Contains(each.Content);
                if (each.IsChecked == true && !listed)
                    checkedItems.Add(each.Content);
                else if (each.IsChecked != true && listed)
                    checkedItems.Remove(each.Content);
            }
            updating = false;
        }

        static void TickDescendants(TreeViewNode node, bool? value)
        {
            foreach (var child in node.ChildNodes)
            {
                child.IsChecked = value;
                TickDescendants(child, value);
            }
        }

        /// <summary>Nodes whose item is in <see cref="CheckedItems"/> are ticked, the others not.</summary>
        void TickFromCheckedItems()
        {
            updating = true;
            foreach (var node in AllNodes(Nodes))
                node.IsChecked = CheckedItems?.Contains(node.Content) == true;
            updating = false;
        }

        static IEnumerable<TreeViewNode> AllNodes(IEnumerable<TreeViewNode> nodes) =>
            nodes.SelectMany(n => new[] { n }.Concat(AllNodes(n.ChildNodes)));
    }
}
