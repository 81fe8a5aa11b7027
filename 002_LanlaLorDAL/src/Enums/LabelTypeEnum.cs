/*
 * Label kinds from 0 to 3, plus None at -1.
 */
namespace LanlaLor.DAL.Enums
{
    public enum LabelTypeEnum
    {
        None = -1,
        SkipValidReason = 0,
        SkipInvalidReason = 1,
        Confirm = 2,
        SkipNotIndividualDay = 3
    }
}
