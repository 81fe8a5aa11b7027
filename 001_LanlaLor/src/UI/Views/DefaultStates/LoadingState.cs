/*
 * This state condition is keyed "Loading", and its factory produces a running activity indicator
 * that is 40 by 40 and coloured with MainStyle.ColorAccent.
 */
using LanlaLor.UI.Controls;
using LanlaLor.UI.Styles;

using Xamarin.Forms;


namespace LanlaLor.UI.Views.DefaultStates
{
    public class LoadingState : StateCondition
    {
        public LoadingState()
        {
            State = "Loading";
            ContentFunc = () =>
            {
                // Unlike the other states, this wrapper sets no layout options, so only the
                // indicator itself is centred within whatever space the wrapper gets.
                return new ContentView
                {
                    Content = new ActivityIndicator { IsRunning = true, VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Center, HeightRequest = 40, WidthRequest = 40, Color = MainStyle.ColorAccent }
                };
            };
        }
    }
}
