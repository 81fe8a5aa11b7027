/*
 * Describes one client subscription: type, start and optional end, lesson and day counters, price
 * and status flags such as credit, frozen, future and expired. EndDateTime, LessonsCount and
 * LeftLessons are nullable, while UsedLessons, UsedDays, LeftDays and Days are plain ints, so only
 * the former need null checks.
 */
using LanlaLor.DAL.Enums;
using System;

namespace LanlaLor.DAL.DataObjects
{
    public class SubscriptionObject
    {
		public int Id { get; set; }
		public SubscriptionType Type { get; set; }
		public DateTime StartDateTime { get; set; }
		public DateTime? EndDateTime { get; set; }
		public int? LessonsCount { get; set; }
		public int? LeftLessons { get; set; }
		public MoneyObject Price { get; set; }
		public bool IsOnCredit { get; set; }
		public bool IsActive { get; set; }
		public bool IsDebtPaymentEnabled { get; set; }
		public string Group { get; set; }
		public string School { get; set; }
		public bool IsFuture { get; set; }
		public bool IsExpired { get; set; }
		public int UsedLessons { get; set; }
		public int UsedDays { get; set; }
		public int LeftDays { get; set; }
		public int Days { get; set; }
		public bool IsFrozen { get; set; }
		public string Name { get; set; }
    }
}
