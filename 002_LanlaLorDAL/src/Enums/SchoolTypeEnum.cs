/*
 * School type codes from 0 to 16, with 2, 3, 5 and 6 unused. SchoolTypeApiEnum's codes above 16 do
 * not appear.
 */
namespace LanlaLor.DAL.Enums
{
    public enum SchoolTypeEnum
    {
        Football = 0,
        Ballet = 1,
        Swimming = 4,
        EmotionalIntellect = 7,
        DemoFootball = 8,
        Solbenix = 9,
        JuniorCode = 10,
        English = 11,
        Triathlon = 12,
        Spartak = 13,
        Acting = 14,
        FightingPandas = 15,
        DalmeTix = 16,
    }
}
