/*
 * Holds a child's record: name parts, counters for home works and lessons, optional dates,
 * permission and state flags, free-text location and convenient time, and lists of subscriptions,
 * schools and groups. It derives from ImageAbstract.
 */
using System;
using System.Collections.Generic;
using LanlaLor.DAL.DataServices.Remote.Interfaces;

namespace LanlaLor.DAL.DataObjects
{
    public class ChildObject : ImageAbstract
    {
        public long Id { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Patronymic { get; set; }
        public long HomeWorks { get; set; }
        public long Lessons { get; set; }
        /// <summary>
        /// Null when no end date is set; ThereIsMedicalCertificate is a separate flag and is not
        /// derived from this date.
        /// </summary>
        public DateTime? MedicalCertificateEndDate{ get; set; }

        /// <summary>
        /// None of the three lists has an initializer, so each starts as null until assigned.
        /// </summary>
        public List<SubscriptionObject> AllSubscriotions { get; set; }
        public List<SchoolObject> Schools { get; set; }
        public List<GroupObject> Groups { get; set; }
        public bool IsAscorbicAllowed { get; set; }
        public bool IsRevitAllowed { get; set; }
        public string ParentName { get; set; }
        public DateTime? Birthday { get; set; }
        public bool ThereIsMedicalCertificate { get; set; }
        public bool IsDeleted { get; set; }
        public string Location { get; set; }
        public string ConvenientTime { get; set; }
        public bool ConfirmedData { get; set; }
    }
}
