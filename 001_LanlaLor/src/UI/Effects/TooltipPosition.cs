/*
 * Four placement sides for a tooltip: top, bottom, left and right.
 */
namespace LanlaLor.UI.Effects
{
    public enum TooltipPosition
    {
        Top,
        Bottom,
        Left,
        Right
    }
}
