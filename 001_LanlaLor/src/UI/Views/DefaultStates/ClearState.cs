/*
 * This state condition is keyed "Clear", and its content factory builds a bare BoxView as
 * placeholder content.
 */
using LanlaLor.UI.Controls;
using Xamarin.Forms;


namespace LanlaLor.UI.Views.DefaultStates
{
    public class ClearState : StateCondition
    {
        public ClearState()
        {
            State = "Clear";
            ContentFunc =  () => new BoxView();
        }
    }
}
