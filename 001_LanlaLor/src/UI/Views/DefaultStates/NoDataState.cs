/*
 * This state condition is keyed "NoData". Its factory builds a full-size ContentView with a
 * centred, margined label in explicit black, showing the localised no-data text.
 */
using LanlaLor.Services.Localization;
using LanlaLor.UI.Controls;

using Xamarin.Forms;


namespace LanlaLor.UI.Views.DefaultStates
{
    public class NoDataState : StateCondition
    {
        public NoDataState()
        {
            // InsurancesViewModel assigns this exact key when the fetched list is empty.
            State = "NoData";
            ContentFunc = () => new ContentView{ VerticalOptions = LayoutOptions.FillAndExpand, HorizontalOptions = LayoutOptions.FillAndExpand,
              Content = new Label
              { Text = Tx.T("Pages_No_Data"), VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Center, Margin = 25, TextColor = Color.Black }
            };
        }
    }
}
