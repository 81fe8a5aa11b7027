using System;
using Xamarin.Forms;

namespace LanlaLor.UI.Controls
{
    /// <summary>
    /// What a StateContainer shows for one State: Content, or a fresh view from ContentFunc.
    /// </summary>
    [ContentProperty(nameof(Content))]
    public class StateCondition : View
    {
        public string State { get; set; }

        public View Content { get; set; }

        public Func<View> ContentFunc { get; set; }
    }
}
