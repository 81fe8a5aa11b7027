/*
 * Four exercise stages numbered 1 to 4 in order, so 0 is unnamed.
 */
namespace LanlaLor.DAL.Enums
{
    public enum ExerciseStagesEnum
    {
        WarmUpUnit = 1,
        MainUnit = 2,
        GameUnit = 3,
        FinishUnit = 4
    }
}
