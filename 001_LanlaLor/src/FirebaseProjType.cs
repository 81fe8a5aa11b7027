/*
 * Two project kinds with explicit numeric values one and two.
 */
namespace LanlaLor
{
    public enum FirebaseProjType
    {
        DravaRex = 1,
        DravaRex2 = 2,
    }
}
