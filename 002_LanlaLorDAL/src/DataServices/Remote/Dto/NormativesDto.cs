/*
 * Carries one normative measure and its chart data sets; when copied with DtoObjectMappingService,
 * properties match the target's by name, so a renamed one stays default there.
 */
using System.Collections.Generic;

namespace LanlaLor.DAL.DataServices.Remote.Dto
{
    /// <summary>
    /// A normative measure with its chart points.
    /// </summary>
    public class NormativesDto
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string Unit { get; set; }
        public string NormativeType { get; set; }
        public IEnumerable<ChartDataSetDto> ChartDataSets { get; set; }
    }
}
