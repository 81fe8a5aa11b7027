using Xamarin.Forms;

namespace LanlaLor.UI.Controls
{
    /// <summary>
    /// A toolbar item with a bindable IsVisible: it removes itself from its page's ToolbarItems
    /// while hidden and adds itself back when shown. Starts hidden.
    /// </summary>
    public class BindableToolbarItem : ToolbarItem
    {
        public static readonly BindableProperty IsVisibleProperty =
            BindableProperty.Create(nameof(IsVisible), typeof(bool), typeof(BindableToolbarItem), false,
                propertyChanged: (bindable, oldValue, newValue) => ((BindableToolbarItem)bindable).UpdateVisibility());

        private Page _page;
        private int _index;

        public bool IsVisible
        {
            get => (bool)GetValue(IsVisibleProperty);
            set => SetValue(IsVisibleProperty, value);
        }

        protected override void OnParentSet()
        {
            base.OnParentSet();
            if (_page != null || !(Parent is Page page))
                return;

            // The item keeps the page's binding context while it is out of the page's toolbar.
            _page = page;
            _index = page.ToolbarItems.IndexOf(this);
            BindingContext = page.BindingContext;
            page.BindingContextChanged += (sender, e) => BindingContext = page.BindingContext;
            // The page is still adding the item; it is taken out after that.
            Device.BeginInvokeOnMainThread(UpdateVisibility);
        }

        private void UpdateVisibility()
        {
            if (_page == null)
                return;

            if (IsVisible && !_page.ToolbarItems.Contains(this))
                _page.ToolbarItems.Insert(System.Math.Min(_index, _page.ToolbarItems.Count), this);
            else if (!IsVisible && _page.ToolbarItems.Contains(this))
                _page.ToolbarItems.Remove(this);
        }
    }
}
