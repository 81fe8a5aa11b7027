/*
 * Describes one store item characteristic: its CharacteristicValueDto options,
 * ParentCharacteristicValueDto pairs of characteristic and value ids, a chosen ValueId and a
 * CustomerValue string.
 */
using System.Collections.Generic;

namespace LanlaLor.DAL.DataServices.Remote.Dto.Store
{
    public class CharacteristicDto
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public IEnumerable<CharacteristicValueDto> Values { get; set; }
        public IEnumerable<ParentCharacteristicValueDto> ParentCharacteristicValues { get; set; }
        public int ValueId { get; set; }
        public string CustomerValue { get; set; }
    }
}
