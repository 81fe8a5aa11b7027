namespace LanlaLor.DAL.Enums
{
    /// <summary>
    /// Values are fixed numbers that get serialized. Month2 and Lessons2 are separate values from
    /// Month and Lessons.
    /// </summary>
    public enum SubscriptionType
    {
        Time = 0,
        Lessons = 1,
        Month = 2,
        Postpaid = 3,
        Month2 = 4,
        Lessons2 = 5,

        // Aliases the app's converters use: by period and by attended lesson.
        Monthly = Time,
        Attendance = Lessons
    }
}
