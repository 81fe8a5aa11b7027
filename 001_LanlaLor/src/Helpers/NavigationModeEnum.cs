/*
 * Four navigation modes with explicit values zero to three, Master through Root.
 */
namespace LanlaLor.Helpers
{
    public enum NavigationModeEnum
    {
        Master = 0,
        Normal = 1,
        Detail = 2,
        Root = 3,
    }
}
