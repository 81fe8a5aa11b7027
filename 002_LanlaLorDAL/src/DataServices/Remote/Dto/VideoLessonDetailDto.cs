/*
 * Bundles one video lesson's data: the IntensiveDto, the IntensiveLessonModelDto with its lessons,
 * a subscription flag, an IntensivePriceDto and the SuperSkillDto entries.
 */
using LanlaLor.DAL.DataServices.Remote.Dto;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace LanlaLor.DAL.DataServices.Remote.Dto
{
    public class VideoLessonDetailDto
    {
        public IntensiveDto IntensiveModel { get; set; }

        public IntensiveLessonModelDto LessonModel { get; set; }

        public bool IsSubscriptionActive { get; set; }

        public IntensivePriceDto IntensivePrice { get; set; }

        public IEnumerable<SuperSkillDto> SuperSkills { get; set; }
    }
}
