/*
 * Five integer counters for a client: homeworks, available meetings, education materials,
 * notifications and news, each defaulting to zero.
 */
namespace LanlaLor.DAL.DataObjects
{
    public class ClientIndicatorsObject
    {
        public int HomeworksCount { get; set; }
        public int AvailableMeetingsCount { get; set; }
        public int EducationMaterialsCount { get; set; }
        public int NotificationsCount { get; set; }
        public int NewsCount { get; set; }
    }
}
