/*
 * One history record of a child's placement in a school group, with permission and closed flags
 * for that school and group.
 */
using System;

namespace LanlaLor.DAL.DataServices.Remote.Dto
{
    public class ChildGroupHistoryDto
    {
        public long Id { get; set; }

        public string SchoolName { get; set; }

        public string GroupName { get; set; }

        public int SchoolId { get; set; }

        public DateTime Added { get; set; }

        /// <summary>
        /// Nullable, unlike Added, so a record may carry no removal date.
        /// </summary>
        public DateTime? Removed { get; set; }

        public bool CanManageSchool { get; set; }

        public bool CanEditSchool { get; set; }

        public bool SchoolIsClosed { get; set; }

        public bool GroupIsClosed { get; set; }

        public string RecordAuthor { get; set; }

        public string Type { get; set; }
    }
}
