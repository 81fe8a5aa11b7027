/*
 * References a value of another characteristic by its ValueId and CharacteristicId.
 */
namespace LanlaLor.DAL.DataObjects.Store
{
    public class ParentCharacteristicValueObject
    {
		public int ValueId { get; set; }
		public int CharacteristicId { get; set; }
    }
}
