/*
 * Holds a user profile: photos, city, children as ChildDto, contact and social links, name parts,
 * country code, birthday, manager phones as ManagerPhonesDto and two visibility flags.
 */
using LanlaLor.DAL.Enums;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace LanlaLor.DAL.DataServices.Remote.Dto
{
    public class UserDto
    {
        public int Id { get; set; }
        public string PhotoPath { get; set; }
        public string PreviewPhotoPath { get; set; }
        /// <summary>
        /// CityId, CreatingMethod and Birthday are nullable, so null marks an absent value distinct
        /// from 0 or a real date.
        /// </summary>
        public int? CityId { get; set; }
        public string CityName { get; set; }
        public IEnumerable<ChildDto> Children { get; set; }

        public string Email { get; set; }

        public string UrlToVk { get; set; }
        public string UrlToOk { get; set; }
        public string UrlToFb { get; set; }
        public string LastName { get; set; }
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string CountryIsoCode { get; set; }
        /// <summary>
        /// CreatingMethod is a bare nullable int, not an enum, so its values carry no names in
        /// code.
        /// </summary>
        public int? CreatingMethod { get; set; }
        public string Phone { get; set; }
        public DateTime? Birthday { get; set; }
        public IEnumerable<ManagerPhonesDto> ManagerPhones { get; set; }
        public bool CanSeeStoreMenuItem { get; set; }
        public bool ShowMedicalCert { get; set; }
    }
}
