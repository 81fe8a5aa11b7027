/*
 * Pairs a characteristic name with its value, both as strings.
 */
namespace LanlaLor.DAL.DataServices.Remote.Dto.Store
{
    public class ItemCharacteristicValueDto
    {
        public string Name { get; set; }
        public string Value { get; set; }
    }
}
