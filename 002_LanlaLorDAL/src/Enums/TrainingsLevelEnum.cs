/*
 * Three training levels ranked 1 to 3, so 0 is unnamed.
 */
namespace LanlaLor.DAL.Enums
{
    public enum TrainingsLevelEnum
    {
        Beginner = 1,
        Medium = 2,
        High = 3
    }
}
