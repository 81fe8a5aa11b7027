namespace LanlaLor.UI.Helpers
{
    /// <summary>
    /// Runs Command when the attached view raises the event named EventName, with CommandParameter
    /// or, when that is not set, the event args; the toolkit's behavior does exactly that.
    /// </summary>
    public class EventToCommandBehavior : Xamarin.CommunityToolkit.Behaviors.EventToCommandBehavior
    {
    }
}
