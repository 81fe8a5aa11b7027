/*
 * Describes a user profile: email and social links, name parts, country code, phone and optional
 * birthday, city, manager phones, children and a current child, plus flags for showing the store
 * menu item and the medical certificate. It extends ImageAbstract, so image members come from that
 * base type. CityId, CreatingMethod and Birthday are nullable and may be absent.
 */
using LanlaLor.DAL.DataServices.Remote.Interfaces;
using System;
using System.Collections.Generic;

namespace LanlaLor.DAL.DataObjects
{
    public class UserObject : ImageAbstract
    {
		public int Id { get; set; }
        public int? CityId { get; set; }
        public string CityName { get; set; }
		public string Email { get; set; }
		public string UrlToVk { get; set; }
		public string UrlToFb { get; set; }
		public string UrlToOk { get; set; }
		public string FirstName { get; set; }
		public string LastName { get; set; }
		public string MiddleName { get; set; }
		public string CountryIsoCode { get; set; }
		public int? CreatingMethod { get; set; }
		public string Phone { get; set; }
		public DateTime? Birthday { get; set; }		
		public IEnumerable<ManagerPhonesObject> ManagerPhones { get; set; }
		public IEnumerable<ChildObject> Children { get; set; }
		/// <summary>
		/// A separate reference; nothing here ties it to an entry in Children.
		/// </summary>
		public ChildObject CurrentChild { get; set; }
		/// <summary>
		/// Отображать пункт "Магазин" в меню.
		/// </summary>
		public bool CanSeeStoreMenuItem { get; set; }
        /// <summary>
        /// Readonly.
        /// Отображать "Медицинская справка" на карточке с данными ребёнка при регистрации заявки на мероприятие. 
        /// </summary>
        public bool ShowMedicalCert { get; set; }
    }
}
