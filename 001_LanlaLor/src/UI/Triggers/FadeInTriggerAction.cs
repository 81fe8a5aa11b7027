/*
 * A trigger action that animates the attached element's opacity to FadeToValue over Length
 * milliseconds when its trigger fires.
 */
using Xamarin.Forms;

namespace LanlaLor.UI.Triggers
{
    public class FadeInTriggerAction : TriggerAction<VisualElement>
    {
        public bool IsFadeOut { get; set; }
        public bool IsFadeIn { get; set; }

        /// <summary>
        /// This is the target opacity passed to FadeTo. Xamarin.Forms opacity runs from 0
        /// (transparent) to 1 (opaque).
        /// </summary>
        public double FadeToValue { get; set; }

        /// <summary>
        /// This is the animation duration in milliseconds, 200 unless it is set.
        /// </summary>
        public uint Length { get; set; } = 200;


        protected override async void Invoke(VisualElement sender)
        {
            if (IsFadeOut)
            {
                await sender.FadeTo(FadeToValue, Length);
            }
            else
            {
                await sender.FadeTo(FadeToValue, Length);
            }
        }

	
    }
}
