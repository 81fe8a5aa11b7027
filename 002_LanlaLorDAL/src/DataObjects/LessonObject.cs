/*
 * A lesson or event entry with group, school, hall, time, attendance, payment and sign-up flags,
 * and an optional label with description. HasTooltip is tied to LabelType: without a label it
 * always reads false and ignores writes.
 */
using System;
using LanlaLor.DAL.Enums;
using LanlaLor.DAL.Helpers;

namespace LanlaLor.DAL.DataObjects
{
    public class LessonObject : ObservableProperty
    {
        /// <summary>
        /// Starts true, so once LabelType has a value HasTooltip reads true until it is set false.
        /// </summary>
        private bool _hasTooltip = true;
        
        public int Id { get; set; }
        public string GroupName { get; set; }
        public string SchoolName { get; set; }
        public string SportHall { get; set; }
        public DateTime DateTime { get; set; }
        public bool IsAttended { get; set; }
        public int? LessonPlanId { get; set; }
        public bool IsLesson { get; set; }
        public bool IsPaid { get; set; }
        public bool SignedUp { get; set; }
        public string EventTypeName { get; set; }
        public bool Visited { get; set; }
        public bool CanSignedUp { get; set; }
        public bool СanBuy { get; set; }
        public LabelTypeEnum? LabelType { get; set; }
        public string LabelDescription { get; set; }
        public bool HasTooltip 
        {
            get => LabelType.HasValue ? _hasTooltip : false;
            set
            {
                // With LabelType null the write is dropped and no change is raised; for example,
                // setting false first and then assigning a label still reads true.
                if (LabelType.HasValue)
                {
                    _hasTooltip = value;
                    OnPropertyChanged(nameof(HasTooltip));
                }
            }
        }
    }
}
