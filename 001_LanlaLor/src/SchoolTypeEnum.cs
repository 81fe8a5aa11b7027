/*
 * School kinds with explicit values that are not consecutive: 1, 2, 11 and 15.
 */
namespace LanlaLor
{
    public enum SchoolTypeEnum
    {
        Junior = 1,
        RussianBallet = 2,
        VallefenJunior = 15,
        JuniorCode = 11,
    }
}
