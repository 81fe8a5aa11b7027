/*
 * Describes one subscription: type, start time and optional end, lesson and day counters, a
 * MoneyDto price, status flags, and group and school names.
 */
using LanlaLor.DAL.Enums;
using System;

namespace LanlaLor.DAL.DataServices.Remote.Dto
{
    public class SubscriptionDto
    {
        public int Id { get; set; }
        public SubscriptionType Type { get; set; }
        public DateTime StartDateTime { get; set; }
        /// <summary>
        /// EndDateTime, LessonsCount and LeftLessons are nullable, while UsedLessons, UsedDays,
        /// LeftDays and Days are plain ints defaulting to 0; nothing here keeps these counters
        /// consistent with each other.
        /// </summary>
        public DateTime? EndDateTime { get; set; }
        public int? LessonsCount { get; set; }
        public int? LeftLessons { get; set; }
        public MoneyDto Price { get; set; }
        public bool IsOnCredit { get; set; }
        public bool IsActive { get; set; }
        public bool IsDebtPaymentEnabled { get; set; }
        public string Group { get; set; }
        public string School { get; set; }
        public bool IsFuture { get; set; }
        public bool IsExpired { get; set; }
        public bool IsFrozen { get; set; }
        public int UsedLessons { get; set; }
        public int UsedDays { get; set; }
        public int LeftDays { get; set; }
        public int Days { get; set; }
    }
}
