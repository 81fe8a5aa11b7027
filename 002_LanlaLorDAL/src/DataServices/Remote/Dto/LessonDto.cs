using LanlaLor.DAL.Enums;
using System;

namespace LanlaLor.DAL.DataServices.Remote.Dto
{
    /// <summary>
    /// A scheduled event in the child's timetable, which may or may not be a lesson.
    /// </summary>
    public class LessonDto
    {
        public int Id { get; set; }

        public string GroupName { get; set; }

        public string SchoolName { get; set; }

        public DateTime DateTime { get; set; }

        public bool IsAttended { get; set; }

        public bool IsLesson { get; set; }

        public bool IsPaid { get; set; }

        public string SportHall { get; set; }

        /// <summary>
        /// Null when no training plan is attached to the event.
        /// </summary>
        public int? LessonPlanId { get; set; }

        /// <summary>
        /// Клинет/Тестовый аккаунт записан на это мероприятие
        /// </summary>
        public bool SignedUp { get; set; }

        /// <summary>
        /// Название типа мероприятия
        /// </summary>
        public string EventTypeName { get; set; }

        /// <summary>
        /// Клиент посетил это занятие
        /// </summary>
        public bool Visited { get; set; }

        /// <summary>
        /// Есть доступные места для записи
        /// </summary>
        public bool CanSignedUp { get; set; }

        /// <summary>
        /// Мероприятие доступно для покупки
        /// </summary>
        public bool СanBuy { get; set; }

        /// <summary>
        /// Метка события
        /// </summary>
        public LabelTypeEnum? LabelType { get; set; }

        /// <summary>
        /// Описание метки события
        /// </summary>
        public string LabelDescription { get; set; }
    }
}
