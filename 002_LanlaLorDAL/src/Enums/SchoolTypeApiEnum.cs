/*
 * Sparse codes for school types, from 0 to 35 with gaps. Names shared with SchoolTypeEnum have the
 * same numbers. Codes 9, 12, 15 and 16 are absent here, so casting one of them yields an unnamed
 * value.
 */
namespace LanlaLor.DAL.Enums
{
    public enum SchoolTypeApiEnum
    {
        Football = 0,
        Ballet = 1,
        Swimming = 4,
        EmotionalIntellect = 7,
        DemoFootball = 8,
        JuniorCode = 10,
        English = 11,
        Spartak = 13,
        Acting = 14,
        BloggersSchool = 17,
        EGESchool = 18,
        Mathematics = 20,
        GetEnglish = 21,
        ErminSwimmingSchool = 23,
        MartialArtsSchool = 25,
        TalentTheatreStudioNetwork = 26,
        EnterpriseFactory = 27,
        IXRITOR = 28,
        SELREVIK = 29,
        BELTANO = 30,
        SYVAREL = 31,
        DanceUsp = 32,
        FirstStepBasket = 33,
        Pelrerix = 34,
        OBVAZO = 35,
    }
}
