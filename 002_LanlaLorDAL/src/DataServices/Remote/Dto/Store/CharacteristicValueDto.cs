/*
 * One selectable value of a characteristic: ValueId and Name.
 */
namespace LanlaLor.DAL.DataServices.Remote.Dto.Store
{
    public class CharacteristicValueDto
    {
        public int ValueId { get; set; }
        public string Name { get; set; }
    }
}
