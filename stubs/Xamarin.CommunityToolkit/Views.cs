// Stands in for StateLayout, StateView, LayoutState and Expander of package Xamarin.CommunityToolkit 1.x.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.UI.Views
{
    public enum LayoutState
    {
        None,
        Loading,
        Saving,
        Success,
        Error,
        Empty,
        Custom
    }

    /// <summary>A view shown in place of a layout's children while the layout's <see cref="StateLayout.CurrentState"/> equals <see cref="StateKey"/>.</summary>
    public class StateView : ContentView
    {
        public static readonly BindableProperty StateKeyProperty =
            BindableProperty.Create(nameof(StateKey), typeof(LayoutState), typeof(StateView), LayoutState.None);

        public LayoutState StateKey { get => (LayoutState)GetValue(StateKeyProperty); set => SetValue(StateKeyProperty, value); }
    }

    /// <summary>
    /// Attached to a layout: while <c>CurrentState</c> is None the layout keeps its own children; otherwise they are replaced
    /// by the <see cref="StateView"/> whose key is that state (the own children come back when no StateView has that key).
    /// </summary>
    public static class StateLayout
    {
        /// <summary>
        /// Custom is matched only by StateKey here, so a StateView keyed Custom shows for every
        /// custom state. The toolkit also compares its CurrentCustomStateKey with the StateView's
        /// CustomStateKey.
        /// </summary>
        public static readonly BindableProperty CurrentStateProperty =
            BindableProperty.CreateAttached("CurrentState", typeof(LayoutState), typeof(StateLayout), LayoutState.None,
                propertyChanged: (b, o, n) => Apply(b));

        public static readonly BindableProperty StateViewsProperty =
            BindableProperty.CreateAttached("StateViews", typeof(IList<StateView>), typeof(StateLayout), null,
                defaultValueCreator: b =>
                {
                    var views = new ObservableCollection<StateView>();
                    views.CollectionChanged += (s, e) => Apply(b);
                    return views;
                });

        static readonly BindableProperty OwnChildrenProperty =
            BindableProperty.CreateAttached("OwnChildren", typeof(List<View>), typeof(StateLayout), null);

        public static LayoutState GetCurrentState(BindableObject b) => (LayoutState)b.GetValue(CurrentStateProperty);

        public static void SetCurrentState(BindableObject b, LayoutState value) => b.SetValue(CurrentStateProperty, value);

        public static IList<StateView> GetStateViews(BindableObject b) => (IList<StateView>)b.GetValue(StateViewsProperty);

        public static void SetStateViews(BindableObject b, IList<StateView> value) => b.SetValue(StateViewsProperty, value);

        static void Apply(BindableObject b)
        {
            if (b is not Layout<View> layout)
                return;
            var state = GetCurrentState(layout);
            var stateView = state == LayoutState.None ? null : GetStateViews(layout).FirstOrDefault(v => v.StateKey == state);
            var own = (List<View>)layout.GetValue(OwnChildrenProperty);
            if (stateView != null)
            {
                if (own == null)
                    layout.SetValue(OwnChildrenProperty, layout.Children.ToList());
                if (layout.Children.Count == 1 && layout.Children[0] == stateView)
                    return;
                layout.Children.Clear();
                layout.Children.Add(stateView);
            }
            else if (own != null)
            {
                layout.ClearValue(OwnChildrenProperty);
                layout.Children.Clear();
                foreach (var view in own)
                    layout.Children.Add(view);
            }
        }
    }

    /// <summary>Shows <see cref="Header"/>, and below it <see cref="Content"/> (always its child) while <see cref="IsExpanded"/>; a tap on the header toggles.</summary>
    [ContentProperty(nameof(Content))]
    public class Expander : StackLayout
    {
        public static readonly BindableProperty HeaderProperty =
            BindableProperty.Create(nameof(Header), typeof(View), typeof(Expander), propertyChanged: (b, o, n) => ((Expander)b).OnHeaderChanged((View)o));

        public static readonly BindableProperty ContentProperty =
            BindableProperty.Create(nameof(Content), typeof(View), typeof(Expander), propertyChanged: (b, o, n) => ((Expander)b).Arrange());

        public static readonly BindableProperty IsExpandedProperty =
            BindableProperty.Create(nameof(IsExpanded), typeof(bool), typeof(Expander), false, BindingMode.TwoWay, propertyChanged: (b, o, n) => ((Expander)b).Arrange());

        readonly TapGestureRecognizer headerTap = new TapGestureRecognizer();

        public Expander()
        {
            Spacing = 0;
            headerTap.Tapped += (s, e) => IsExpanded = !IsExpanded;
        }

        public View Header { get => (View)GetValue(HeaderProperty); set => SetValue(HeaderProperty, value); }

        public View Content { get => (View)GetValue(ContentProperty); set => SetValue(ContentProperty, value); }

        public bool IsExpanded { get => (bool)GetValue(IsExpandedProperty); set => SetValue(IsExpandedProperty, value); }

        /// <summary>
        /// Nothing here reads ExpandAnimationLength or CollapseAnimationLength, so expanding and
        /// collapsing happen at once. The toolkit's Expander animates the content's height over
        /// these lengths.
        /// </summary>
        public uint ExpandAnimationLength { get; set; } = 250;

        public uint CollapseAnimationLength { get; set; } = 250;

        void OnHeaderChanged(View oldHeader)
        {
            oldHeader?.GestureRecognizers.Remove(headerTap);
            Header?.GestureRecognizers.Add(headerTap);
            Arrange();
        }

        void Arrange()
        {
            Children.Clear();
            if (Header != null)
                Children.Add(Header);
            if (Content == null)
                return;
            Content.IsVisible = IsExpanded; // kept as a child (it takes the binding context), shown only while expanded
            Children.Add(Content);
        }
    }
}
