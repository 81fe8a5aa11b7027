/*
 * Describes a store category that can nest: it has a nullable ParentId and a SubFiles list of
 * child categories of the same type. IsSelected alone raises a change notification.
 */
using LanlaLor.DAL.Helpers;
using System.Collections.Generic;

namespace LanlaLor.DAL.DataObjects.Store
{
    public class StoreCategoryObject : ObservableProperty
    {
		private bool _isSelected;
		public bool IsSelected
		{
			get => _isSelected;
			set
			{
				_isSelected = value;
				OnPropertyChanged(nameof(IsSelected));
			}
		}

		public int Id { get; set; }
		public string Name { get; set; }
		public int? ParentId { get; set; }
		public List<StoreCategoryObject> SubFiles { get; set; }
    }
}
