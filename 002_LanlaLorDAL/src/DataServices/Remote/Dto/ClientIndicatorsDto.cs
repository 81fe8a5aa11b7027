/*
 * Five integer counters for a client: homeworks, meetings, materials, notifications and news.
 */
namespace LanlaLor.DAL.DataServices.Remote.Dto
{
    public class ClientIndicatorsDto
    {
        public int HomeworksCount { get; set; }

        public int AvailableMeetingsCount { get; set; }

        public int EducationMaterialsCount { get; set; }

        public int NotificationsCount { get; set; }

        public int NewsCount { get; set; }
    }
}
