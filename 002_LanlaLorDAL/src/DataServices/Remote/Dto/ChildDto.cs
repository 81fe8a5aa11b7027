/*
 * Profile of a child as received, with counters, medical certificate data, permission flags and
 * nested schools, subscriptions and groups.
 */
using System;
using System.Collections.Generic;

namespace LanlaLor.DAL.DataServices.Remote.Dto
{
    public class ChildDto
    {
        public long Id { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string Patronymic { get; set; }

        public string PhotoPath { get; set; }

        public string PreviewPhotoPath { get; set; }

        public long HomeWorks { get; set; }

        public long Lessons { get; set; }

        /// <summary>
        /// Nullable, so a child with no certificate end date deserializes to null rather than
        /// DateTime.MinValue.
        /// </summary>
        public DateTime? MedicalCertificateEndDate { get; set; }

        public IEnumerable<SchoolDto> Schools { get; set; }

        public IEnumerable<SubscriptionDto> AllSubscriotions { get; set; }

        public bool IsAscorbicAllowed { get; set; }

        public bool IsRevitAllowed { get; set; }

        public bool IsDeleted { get; set; }

        public string ParentName { get; set; }

        public DateTime? Birthday { get; set; }

        public bool ThereIsMedicalCertificate { get; set; }

        /// <summary>
        /// Groups is a collection rather than a bare sequence, so consumers can count it or add to
        /// it.
        /// </summary>
        public System.Collections.Generic.ICollection<GroupDto> Groups { get; set; }

        public string Location { get; set; }

        public string ConvenientTime { get; set; }

        public bool ConfirmedData { get; set; }
    }
}
