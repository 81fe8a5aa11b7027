/*
 * Read states NotRead 0 and Read 1, plus All as 2.
 */
namespace LanlaLor.DAL.Enums
{
    public enum NotificationStatus
    {
        NotRead = 0,
        Read = 1,
        All = 2
    }
}
