/*
 * Pairs a ValueId with a CharacteristicId, both ints.
 */
namespace LanlaLor.DAL.DataServices.Remote.Dto.Store
{
    public class ParentCharacteristicValueDto
    {
        public int ValueId { get; set; }
        public int CharacteristicId { get; set; }
    }
}
