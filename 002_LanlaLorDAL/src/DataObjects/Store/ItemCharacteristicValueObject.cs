/*
 * A characteristic already applied to an item, as a name and value string pair.
 */
namespace LanlaLor.DAL.DataObjects.Store
{
    public class ItemCharacteristicValueObject
    {
		public string Name { get; set; }
		public string Value { get; set; }
    }
}
