/*
 * Describes one characteristic a buyer configures on a store item, either by choosing from Values
 * or by typing a CustomerValue. PickerVisible, EntryVisible and SelectedValueIndex raise change
 * notifications through the inherited OnPropertyChanged, so bound views follow them. The remaining
 * auto-properties do not notify, so changes to them after binding go unseen.
 */
using LanlaLor.DAL.Helpers;
using System.Collections.Generic;

namespace LanlaLor.DAL.DataObjects.Store
{
    public class CharacteristicObject : ObservableProperty
    {
		private bool _pickerVisible;
		public bool PickerVisible
		{
			get => _pickerVisible;
			set
			{
				_pickerVisible = value;
				OnPropertyChanged(nameof(PickerVisible));
			}
		}

		private bool _entryVisible;
		public bool EntryVisible
		{
			get => _entryVisible;
			set
			{
				_entryVisible = value;
				OnPropertyChanged(nameof(EntryVisible));
			}
		}
		private int _selectedValueIndex;
		public int SelectedValueIndex
		{
			get => _selectedValueIndex;
			set
			{
				_selectedValueIndex = value;
				OnPropertyChanged(nameof(SelectedValueIndex));
			}
		}

		public int Id { get; set; }
		public string Name { get; set; }
		public List<CharacteristicValueObject> Values { get; set; }
		/// <summary>
		/// Links to values of other characteristics, each named by a ValueId and a
		/// CharacteristicId.
		/// </summary>
		public List<ParentCharacteristicValueObject> ParentCharacteristicValues { get; set; }
		public int ValueId { get; set; }
		public string CustomerValue { get; set; }
    }
}
