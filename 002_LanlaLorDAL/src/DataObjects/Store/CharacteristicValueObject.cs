/*
 * One selectable value of a characteristic: its ValueId and its display name.
 */
namespace LanlaLor.DAL.DataObjects.Store
{
    public class CharacteristicValueObject
    {
		public int ValueId { get; set; }
		public string Name { get; set; }
    }
}
