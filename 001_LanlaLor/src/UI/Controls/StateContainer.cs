/*
 * Swaps its Content for the view that belongs to the current State string. The view is chosen
 * again whenever State changes or the Conditions collection changes.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;

namespace LanlaLor.UI.Controls
{
    /// <summary>
    /// Shows the content of the condition whose State equals State (bound to the view model's
    /// State); an unknown state shows nothing.
    /// </summary>
    [ContentProperty(nameof(Conditions))]
    public class StateContainer : ContentView
    {
        public static readonly BindableProperty StateProperty =
            BindableProperty.Create(nameof(State), typeof(string), typeof(StateContainer), null,
                propertyChanged: (b, o, n) => ((StateContainer)b).ShowState());

        public StateContainer()
        {
            var conditions = new ObservableCollection<StateCondition>();
            // Conditions added from XAML after State is set still take effect, because each change
            // of the collection picks the view again.
            conditions.CollectionChanged += (s, e) => ShowState();
            Conditions = conditions;
        }

        public string State
        {
            get => (string)GetValue(StateProperty);
            set => SetValue(StateProperty, value);
        }

        public ObservableCollection<StateCondition> Conditions { get; }

        private void ShowState()
        {
            // With duplicate states the first condition wins; a null State matches a condition
            // whose State is null.
            var condition = Conditions?.FirstOrDefault(c => c.State == State);
            // Content takes precedence; otherwise ContentFunc is called again on every
            // re-evaluation, building a new view each time.
            Content = condition == null ? null : condition.Content ?? condition.ContentFunc?.Invoke();
        }
    }
}
