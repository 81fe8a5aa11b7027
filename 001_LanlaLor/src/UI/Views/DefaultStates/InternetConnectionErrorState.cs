/*
 * This state condition is keyed "InternetConnectionError". Its factory builds a full-size
 * ContentView with a centred, margined label at font size 16, showing the localised prompt to
 * check the connection.
 */
using LanlaLor.Services.Localization;
using LanlaLor.UI.Controls;

using Xamarin.Forms;


namespace LanlaLor.UI.Views.DefaultStates
{
    public class InternetConnectionErrorState : StateCondition
    {
        public InternetConnectionErrorState()
        {
            // The state key must exactly match the string a view model assigns to State for this
            // content to be chosen.
            State = "InternetConnectionError";
            ContentFunc = () => new ContentView{ VerticalOptions = LayoutOptions.FillAndExpand, HorizontalOptions = LayoutOptions.FillAndExpand,
              Content = new Label
            {
                Text = Tx.T("CommonMessages_CheckInet"), VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Center, Margin = 25
              ,FontSize=16
            }
            };
        }
    }
}
