using System;

namespace LanlaLor.UI.Helpers
{
    /// <summary>
    /// Holds the switch that tells whether view animations are turned off.
    /// </summary>
    public static class ViewAnimationExtensions
    {
        public static Func<bool> IsAnimationDisabled { get; private set; }

        public static void Init(Func<bool> isAnimationDisabled)
        {
            IsAnimationDisabled = isAnimationDisabled;
        }
    }
}
