/*
 * This state condition is keyed "Error". Its factory builds a ContentView that fills the available
 * space and holds a centred label with 25 units of margin, showing a localised message for an
 * unknown loading error.
 */
using LanlaLor.Services.Localization;
using LanlaLor.UI.Controls;

using Xamarin.Forms;


namespace LanlaLor.UI.Views.DefaultStates
{
    public class ErrorState : StateCondition
    {
        public ErrorState()
        {
            State = "Error";
            // Tx.T runs inside the lambda, so the text is looked up each time the factory is
            // invoked, not when the state is constructed.
            ContentFunc = () => new ContentView{ VerticalOptions = LayoutOptions.FillAndExpand, HorizontalOptions = LayoutOptions.FillAndExpand,
              Content = new Label
              {
                  Text =Tx.T("Pages_Login_Messages_UnknownErrorOnLoading"), VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Center, Margin = 25
              }
            };
        }
    }
}
